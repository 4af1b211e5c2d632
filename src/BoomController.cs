using UnityEngine;
using GAF.Core;
using GAFInternal.Core;

/// <summary>
/// Tints the explosion material and removes the object as soon as its first child's GAF clip stops.
/// </summary>
public class BoomController : MonoBehaviour {
    public Material boomMat;

	// Use this for initialization
	void Start () {

        transform.GetChild(0).GetComponent<GAFMovieClip>().on_stop_play += onStop;
	}
	
	// Update is called once per frame
	void Update () {


	}

    /// <summary>
    /// boomMat is a shared material asset, so the color applies to everything using it.
    /// </summary>
    public void setColor(Color color)
    {
        boomMat.color = color;
    }

    public void onStop(IGAFMovieClip obj)
    {
        Destroy(gameObject);
    }
}
