/*
 * Removes an effect after its animation: when the GAF clip on the first child stops, waits delay
 * seconds and destroys this object, and objects whose name contains Hades restore gravity at once.
 */
using UnityEngine;
using System.Collections;
using GAF.Core;
using GAFInternal.Core;

public class AutoDestroyGaf : MonoBehaviour {

    public float delay;

	void Start ()
    {
        this.transform.GetChild(0).GetComponent<GAFMovieClip>().on_stop_play += AutoDestroyGaf_on_stop_play;
	}

    void AutoDestroyGaf_on_stop_play(IGAFMovieClip obj)
    {
        if(gameObject.name.Contains("Hades"))
        {
            GameManager.restoreGravity();
        }
        StartCoroutine(delayCo());
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private IEnumerator delayCo()
    {
        yield return new WaitForSeconds(delay);
        Destroy(this.gameObject);
    }
}
