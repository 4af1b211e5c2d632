/*
 * Places armGif half a second after PlaceGif, treating pos and scale as fractions added to fixed
 * base values set in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScalePosControl : MonoBehaviour
{
    public Transform armGif;

    public Vector2 pos;
    public Vector2 scale;

    Vector2 posCtrl;
    Vector2 scaleCtrl;

    // Use this for initialization
    void Start()
    {

        posCtrl.x = 6.200001f;
        posCtrl.y = 0.5999985f;

        scaleCtrl.x = 0.4503526f;
        scaleCtrl.y = 0.6756717f;
    }

    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        // Example: scale.x 0.5 gives 0.4503526 × 1.5 ≈ 0.6755, while 0 keeps the base value; z is
        // left as it is.
        armGif.localScale = new Vector3(scaleCtrl.x + scaleCtrl.x * scale.x, scaleCtrl.y + scaleCtrl.y * scale.y, armGif.localScale.z);
        armGif.localPosition = new Vector3(posCtrl.x + posCtrl.x * pos.x, posCtrl.y + posCtrl.y * pos.y, armGif.localPosition.z);
    }


    public void PlaceGif()
    {
        StartCoroutine(wait());
    }

}
