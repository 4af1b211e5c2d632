using UnityEngine;
using System.Collections;

public class PascuaCloudController : MonoBehaviour {

	private Vector2 uvOffset = Vector2.zero;
	public Vector2 uvAnimationRate = new Vector2( 0.5f, 0.0f );

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void LateUpdate()
	{
        // The offset grows without bound; the texture is expected to wrap so the scroll repeats.
        uvOffset += (uvAnimationRate * Time.deltaTime);
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", uvOffset );
	}

	public IEnumerator FadeIn(){
		for (int i = 0; i < 300; i++) {
			yield return new WaitForSeconds(0.01f);
			// 300 steps of at least 10 ms each take about 3 s or more; the last alpha is 1.
			this.GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,GetComponent<Renderer>().material.color.g,GetComponent<Renderer>().material.color.b, Mathf.Lerp(0f,1f, (i+1)/300.0f));
		}
	}

    public IEnumerator FadeOut()
    {
		for (int i = 0; i < 300; i++) {
			yield return new WaitForSeconds(0.01f);
			this.GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,GetComponent<Renderer>().material.color.g,GetComponent<Renderer>().material.color.b, Mathf.Lerp(1f,0f, (i+1)/300.0f));
		}
	}
}
