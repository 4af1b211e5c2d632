/*
 * Fills a static lookup, shared by every instance, of WeaponData assets from a Resources "Weapons"
 * folder keyed by asset name, loading only while it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponController : MonoBehaviour {

	public static Dictionary<string,WeaponData> weapons = new Dictionary<string, WeaponData>();
	
	void Awake () {
		if (weapons.Count == 0) {
			WeaponData[] objs = Resources.LoadAll<WeaponData>("Weapons");
			for (int i = 0; i < objs.Length; i++) {
				weapons.Add(objs[i].name,objs[i]);
			}
		}
		
	}
	
}
