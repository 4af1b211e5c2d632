/*
 * A dust puff effect that destroys its own object when the GAF movie clip on its first child
 * stops; setColor tints the boomMat material, or sets it to white when no color is given.
 */
using UnityEngine;
using GAF.Core;
using GAFInternal.Core;

public class PolvoController : MonoBehaviour {
    public Material boomMat;
	// Use this for initialization
	void Start () {
	    transform.GetChild(0).GetComponent<GAFMovieClip>().on_stop_play += onStop;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setColor(Color color)
    {
        boomMat.color = color;
    }

    public void setColor()
    {
        boomMat.color = Color.white;
    }

    public void onStop(IGAFMovieClip obj)
    {
        Destroy(gameObject);
    }
}
