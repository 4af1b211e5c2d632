/*
 * Asset describing one weapon's settings; ComboBulletBehaviour reads blastRadius and blastForce
 * from the entry keyed Combo.
 */
using UnityEngine;

public class WeaponData : ScriptableObject {
	/// <summary>
	/// new hides Object.name, so this serialized field is separate from the asset's own name.
	/// </summary>
	public new string name;
	public string description;
	public WeaponType type;
	public GameObject Bullet;
	public int damage;
	public int blastRadius;
	public int blastForce;
	public int semiShotCount;
	public int autoShotCount;
	public int burstShots;
	public int meleeRange;
	public int meleeForce;
	public float bluffTimeOut;
	public int bluffRadious;
	public float aimOffsetTako;
	public float aimOffsetPerro;
	public float aimOffsetFoca;
	public AudioClip disparo;
	public AudioClip hit;
}
