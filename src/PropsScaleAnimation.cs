/*
 * Makes the object pulse by growing and shrinking its scale each frame between the start y scale
 * plus and minus rango.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropsScaleAnimation : MonoBehaviour
{
    Transform toScaler;
    public float rango = 0.5f;
    public float incremento = 3f;
    float max;
    float min;
    float scaleActualx;
    float scaleActualz;
    float scaleActualy;
    // Use this for initialization
    void Start ()
	{
        toScaler = transform;
        
        // The default 3 becomes 0.003 per frame, so with rango 0.5 one swing from start to max
        // takes about 167 frames.
        incremento = incremento / 1000f;
        toScaler.localScale = new Vector3(toScaler.localScale.x, toScaler.localScale.y, toScaler.localScale.z);
        max = toScaler.localScale.y + rango;
        min = toScaler.localScale.y - rango;
        scaleActualy = toScaler.localScale.y;
        scaleActualx = toScaler.localScale.x;
        scaleActualz = toScaler.localScale.z;
        
    }
	
	// Update is called once per frame
	void Update ()
	{

        if (scaleActualy >= max) { incremento = -incremento; }

        if (scaleActualy <= min) { incremento = -incremento; }

        scaleActualy += incremento;
        scaleActualz += incremento;
        // All axes get the same absolute step, so only y is checked against the bounds.
        scaleActualx += incremento;

        toScaler.localScale = new Vector3(scaleActualx, scaleActualy, scaleActualz);
        transform.localScale = toScaler.localScale;
    }
}
