/*
 * Repeatedly moves a button toward its parent's origin and back along the line through its start
 * position, scaling x and y by the same fraction. The loop starts from Start and keeps going while
 * the object exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OpcionesBAnim : MonoBehaviour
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
        for (int i = 0; i < 2; i--)
        {
            float accx = 5f;
            // The step starts at 0.0005 and shrinks to 0.0001, slowing the approach; posDesfase.x
            // is the only limit and posDesfase.y is not read.
            for (float j = 0; j <= posDesfase.x; j += (0.0001f * accx))
            {
                yield return new WaitForSeconds(0.0001f);
                currentlocalPos.x = localPos.x - (localPos.x * j);
                // Example: start (100, 50) and j 0.2 give (80, 40).
                currentlocalPos.y = localPos.y - (localPos.y * j);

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
                currentlocalPos.y = localPos.y - (localPos.y * j);

                button.localPosition = new Vector3(currentlocalPos.x, currentlocalPos.y, button.localPosition.z);
                // Stops the return after about 590 steps, when accx reaches 60.
                if (accx >= 60f) { break; }
                accx += (0.1f);
            }
        }

    }

}
