/*
 * Greys out and disables every accessory button at start, then polls each frame until
 * LoginGetDataUser reports accessories loaded and, once only, unlocks the buttons whose flag is
 * set while the rest stay grey.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivaButtonAccesorios : MonoBehaviour {

    public Button[] accesorios;
    /// <summary>
    /// Read by index in step with accesorios, so it needs at least as many entries as there are
    /// buttons.
    /// </summary>
    List<bool> accActives;

    private bool entre;

	// Use this for initialization
	void Start () {
        foreach (Button acc in accesorios)
        {
            acc.image.color = new Color32(50, 50, 50, 255);
            acc.enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(FindObjectOfType<LoginGetDataUser>().AccesoriosCargados && !entre)
        {
            accActives = FindObjectOfType<LoginGetDataUser>().boolAcc;
            for(int i = 0; i < accesorios.Length;i++)
            {
                if (accActives[i])
                {
                    accesorios[i].enabled = true;
                    accesorios[i].image.color = new Color32(255, 255, 255, 255);
                }
                else { accesorios[i].enabled = false; }
            }
            entre = true;
        }
	}
}
