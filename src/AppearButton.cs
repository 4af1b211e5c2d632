/*
 * Each frame while hudEnabled is true, shows the up and down buttons exactly when the jump button
 * is inactive; with hudEnabled false the three buttons keep whatever state they had.
 */
using UnityEngine;

public class AppearButton : MonoBehaviour {
	public Transform JumpButton;
	public Transform UpButton;
	public Transform DownButton;
    public bool hudEnabled = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (hudEnabled)
        {
            if (JumpButton.gameObject.activeSelf)
            {
                UpButton.gameObject.SetActive(false);
                DownButton.gameObject.SetActive(false);
            }
            else
            {
                UpButton.gameObject.SetActive(true);
                DownButton.gameObject.SetActive(true);
            }
        }
	}
}
