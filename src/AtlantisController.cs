/*
 * Floods and drains the scene by writing one water level, a fraction from 0 to 1, into the
 * _YCutOff material property of backgroundUnderwater, playableGround and caustics, and by moving
 * frontier's y to the matching point between -10.2 and 10.2. Sink, Unsink and SinkUnsink run a
 * full timed sweep alongside a camera shake, guarded by isUnderWater. ElevaMarea, BajaMarea and
 * AutoBajaMarea instead step a separate stored level, nivel, by 0.01, and the caller must start
 * them with StartCoroutine. The full sweeps neither read nor update nivel.
 */
using UnityEngine;
using System.Collections;
using System;

public class AtlantisController : MonoBehaviour
{
	/// <summary>
	/// Flipped before the sweep runs, so a second Sink during a running sink is ignored, while
	/// SinkUnsink starts the opposite sweep even if the first is still running.
	/// </summary>
	public bool isUnderWater;
	public GameObject caustics;
	public GameObject frontier;
	public GameObject background;
	public GameObject backgroundUnderwater;
	public GameObject playableGround;
    /// <summary>
    /// Level used by the step routines, starting at 0; ElevaMarea caps it at 0.9196078 and the
    /// lowering routines floor it at 0.
    /// </summary>
    private float nivel;

    /// <summary>
    /// While one step routine waits out its delay, this stays set and further ElevaMarea or
    /// BajaMarea calls change no level.
    /// </summary>
    public bool subirAgua;

    /// <summary>
    /// Float, so i / steps divides as floats; with 100, a sweep makes 100 waits of 0.03 s and the
    /// shake 25 waits of 0.12 s, both about 3 s.
    /// </summary>
    public float steps = 100;

	void Update()
	{
	}

	public void SinkUnsink()
	{
		if (!isUnderWater) {
			isUnderWater = true;
			StartCoroutine (CameraShake());
			StartCoroutine(Sinking());
		} else if (isUnderWater) {
			isUnderWater = false;

			StartCoroutine(CameraShake());
			StartCoroutine(Unsinking());
		}
	}

    public void Sink()
    {
        if (!isUnderWater)
        {
            isUnderWater = true;
            StartCoroutine(CameraShake());
            StartCoroutine(Sinking());
        }
    }

    public void Unsink()
    {
        if (isUnderWater)
        {
            isUnderWater = false;

            StartCoroutine(CameraShake());
            StartCoroutine(Unsinking());
        }
    }


	/// <summary>
	/// Shows the underwater sprites first, then raises the level from 0 to (steps-1)/steps, 0.99
	/// for 100 steps.
	/// </summary>
	IEnumerator Sinking()
	{
		caustics.GetComponent <SpriteRenderer> ().enabled = true;
		backgroundUnderwater.GetComponent <SpriteRenderer> ().enabled = true;
		for (int i=0; i<steps; i++)
		{
            backgroundUnderwater.GetComponent<Renderer>().material.SetFloat("_YCutOff", i / steps);
            playableGround.GetComponent<Renderer>().material.SetFloat("_YCutOff", i / steps);
            caustics.GetComponent<Renderer>().material.SetFloat("_YCutOff", i / steps);
            // At i 50 of 100, y is Lerp(-10.2, 10.2, 0.5) = 0.
            frontier.transform.position =   new Vector3(frontier.transform.position.x, Mathf.Lerp(-10.2f, 10.2f, i / steps), frontier.transform.position.z);
			yield return new WaitForSeconds(0.03f);
		}
	}

    public IEnumerator ElevaMarea(float delaySeconds)
    {
        caustics.GetComponent<SpriteRenderer>().enabled = true;
        backgroundUnderwater.GetComponent<SpriteRenderer>().enabled = true;

        // Skipped while another step's delay is pending, though the sprites above are still
        // enabled.
        if (!subirAgua)
        {
            subirAgua = true;
            nivel = nivel + 0.01f;
            nivel = Mathf.Min(nivel, 0.9196078f);
            backgroundUnderwater.GetComponent<Renderer>().material.SetFloat("_YCutOff", nivel);
            playableGround.GetComponent<Renderer>().material.SetFloat("_YCutOff", nivel);
            caustics.GetComponent<Renderer>().material.SetFloat("_YCutOff", nivel);
            frontier.transform.position = new Vector3(frontier.transform.position.x, Mathf.Lerp(-10.2f, 10.2f, nivel), frontier.transform.position.z);
            yield return new WaitForSeconds(delaySeconds);
            subirAgua = false;
        }
    }

    public IEnumerator BajaMarea(float delaySeconds)
    {

        caustics.GetComponent<SpriteRenderer>().enabled = true;
        backgroundUnderwater.GetComponent<SpriteRenderer>().enabled = true;

        if (!subirAgua)
        {
            subirAgua = true;
            nivel = nivel - 0.01f;
            nivel = Mathf.Max(nivel, 0);
            backgroundUnderwater.GetComponent<Renderer>().material.SetFloat("_YCutOff", nivel);
            playableGround.GetComponent<Renderer>().material.SetFloat("_YCutOff", nivel);
            caustics.GetComponent<Renderer>().material.SetFloat("_YCutOff", nivel);
            frontier.transform.position = new Vector3(frontier.transform.position.x, Mathf.Lerp(-10.2f, 10.2f, nivel), frontier.transform.position.z);
            yield return new WaitForSeconds(delaySeconds);
            subirAgua = false;
        }
    }

    public IEnumerator AutoBajaMarea(float delaySeconds)
    {
        caustics.GetComponent<SpriteRenderer>().enabled = true;
        backgroundUnderwater.GetComponent<SpriteRenderer>().enabled = true;

        // Runs 100 steps regardless of subirAgua; from the cap of about 0.92 the level reaches 0
        // after 92 steps and the rest hold it there.
        for (int i = 0; i < 100;i++)
        {
            subirAgua = true;
            nivel = nivel - 0.01f;
            nivel = Mathf.Max(nivel, 0);
            backgroundUnderwater.GetComponent<Renderer>().material.SetFloat("_YCutOff", nivel);
            playableGround.GetComponent<Renderer>().material.SetFloat("_YCutOff", nivel);
            caustics.GetComponent<Renderer>().material.SetFloat("_YCutOff", nivel);
            frontier.transform.position = new Vector3(frontier.transform.position.x, Mathf.Lerp(-10.2f, 10.2f, nivel), frontier.transform.position.z);
            yield return new WaitForSeconds(delaySeconds);
            subirAgua = false;
        }
    }


	IEnumerator Unsinking()
	{
		// Runs steps+1 times, from i = steps down to 0, so the level goes from exactly 1 to
		// exactly 0 before the sprites are hidden.
		for (int i=(int) steps; i>=0; i--)
		{
			backgroundUnderwater.GetComponent <Renderer> ().material.SetFloat ("_YCutOff", i / steps);
			playableGround.GetComponent <Renderer> ().material.SetFloat ("_YCutOff", i / steps);
            caustics.GetComponent<Renderer>().material.SetFloat("_YCutOff", i / steps);
            frontier.transform.position = new Vector3(frontier.transform.position.x, Mathf.Lerp(-10.2f, 10.2f, i / steps), frontier.transform.position.z);
			yield return new WaitForSeconds(0.03f);
		}
		caustics.GetComponent <SpriteRenderer> ().enabled = false;
		backgroundUnderwater.GetComponent <SpriteRenderer> ().enabled = false;
	}

	public IEnumerator CameraShake()
	{
		float shakeDir = -0.05f;
		// (int)steps is divided as integers: 100 gives 25 steps.
		for (int i=0; i<(int)steps/4; i++)
		{
			int parity = i & 1;
			// Each odd step draws a new offset and the even step after it moves by its negation,
			// so pairs cancel; the camera ends at its start only when the step count is odd, as 25
			// is.
			if (parity == 1)
			{
				shakeDir = UnityEngine.Random.Range(0.01f, 0.1f);
			}

			
			// Trace: i 0 moves the camera -0.15 and flips to 0.05; i 1 draws r and moves 3r; i 2
			// moves -3r.
			Camera.main.transform.Translate(Vector3.right * shakeDir * 3);
			background.transform.Translate(new Vector3(-shakeDir, shakeDir, 0));
			backgroundUnderwater.transform.Translate(new Vector3(-shakeDir, shakeDir, 0));
			shakeDir *= -1;
			yield return new WaitForSeconds(0.12f);
		}
		// Backgrounds are reset to the origin; the camera takes back the first step, the only one
		// without a swing back.
		Camera.main.transform.Translate(Vector3.right * 0.05f * 3);
		background.transform.position = Vector3.zero;
		backgroundUnderwater.transform.position = Vector3.zero;
	}

}
