/*
 * OutLogin dismisses the login panel in a coroutine. An optional exit button slides up-left and
 * hides, and the panel then shrinks to nothing and is deactivated. Its scale and the button
 * position are restored afterwards, so the next opening starts from the original layout.
 */
using UnityEngine;
using System.Collections;

public class LoadLogin : MonoBehaviour {
	
	public Transform loginTransform;
	public Transform LoginButtonSalir;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator loginAnimating ()
	{		
		Vector3 currentLoginScale = loginTransform.localScale;
		Vector3 logPosition = Vector3.zero;
        		
        loginTransform.localScale = currentLoginScale;
		
		if (LoginButtonSalir)
        {
            logPosition= LoginButtonSalir.localPosition;
            LoginButtonSalir.gameObject.SetActive(true);
			for (int i=0; i<=20; i++)
			{
				yield return new WaitForSeconds (0.001f);
				// The offsets grow with i, so over 21 steps the button moves 21 units left and 21
				// units up in total.
				LoginButtonSalir.localPosition = new Vector3 (LoginButtonSalir.localPosition.x-i/10.0f, LoginButtonSalir.localPosition.y+i/10.0f, LoginButtonSalir.localPosition.z);
			}
			LoginButtonSalir.gameObject.SetActive(false);
		}

        // Float steps of 0.1 may not land exactly on 0, so the scale is forced to zero afterwards.
        for (float i = 1f; i >= 0f; i -= 0.1f)
        {
            yield return new WaitForSeconds(.02f);
            loginTransform.localScale = new Vector3(currentLoginScale.x * i, currentLoginScale.y * i, currentLoginScale.z * i);
        }
		
		loginTransform.localScale = Vector3.zero;
		loginTransform.gameObject.SetActive(false);
		if (LoginButtonSalir)
			LoginButtonSalir.localPosition = logPosition;
		loginTransform.localScale = currentLoginScale;
	}
    public void OutLogin()
    {
        StartCoroutine(loginAnimating());
    }
	
}
