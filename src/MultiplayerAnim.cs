/*
 * Slides a button's local x toward its parent's origin and back in a loop started from Start,
 * easing out on the way in and speeding up on the way back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerAnim : MonoBehaviour
{

    public Transform button;
    Vector2 currentlocalPos;
    Vector2 localPos;
    public Vector2 posDesfase;


    // Use this for initialization
    void Start()
    {
        localPos.x = button.localPosition.x;
        localPos.y = button.localPosition.y;
        currentlocalPos = localPos;

        StartCoroutine(anim());
    }

    // Update is called once per frame
    void Update()
    {
	}

    IEnumerator anim()
    {
        float aux = 1f;
        // i only counts down, so it stays below 2 and the cycle keeps repeating.
        for (int i = 0; i < 2; i--)
        {
            float accx = 10f;
            // The step starts at 0.002 and shrinks by 0.00001 per step to 0.0002; each
            // WaitForSeconds yields at least one frame.
            for (float j = 0; j <= posDesfase.x; j += (0.0002f * accx))
            {
                yield return new WaitForSeconds(0.0001f);
                // j is a fraction of the start x: with localPos.x 200 and j 0.1 the button sits at
                // 180.
                currentlocalPos.x = localPos.x - (localPos.x * j);
                button.localPosition = new Vector3(currentlocalPos.x, currentlocalPos.y, button.localPosition.z);
                if (accx <= 1f)
                {
                    aux -= (0.05f);
                    accx = 1f;
                }
                else { accx -= 0.05f; }
            }
            
            accx = 1.0001f;
            for (float j = posDesfase.x; j >= 0; j -= (0.0001f * accx))
            {
                yield return new WaitForSeconds(0.0001f);
                currentlocalPos.x = localPos.x - (localPos.x * j);
                button.localPosition = new Vector3(currentlocalPos.x, currentlocalPos.y, button.localPosition.z);
                // Caps the return at about 590 steps, as accx climbs from 1.0001 to 60 by 0.1.
                if (accx >= 60f) { break; }
                accx += (0.1f);
            }
        }
        
    }
}
