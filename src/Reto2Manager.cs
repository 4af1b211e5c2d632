/*
 * Stages the challenge's camera and sounds and switches between the intact and destroyed Charles
 * Winston objects. Start shows a close shot. ChangePositionCamera then zooms out after 9 s and
 * picks up the spawned player. Update ends the HUD timer whenever that player is inactive.
 */
using UnityEngine;
using System.Collections;

public class Reto2Manager : MonoBehaviour {

    public GameObject CharlesWinston;
    public GameObject CharlesWinstonDestroyed;
    public GameObject Player;
    bool IniLevel;

	// Use this for initialization
	void Start () {
	
        Camera.main.transform.position = new Vector3(-7.52f,-7.97f,-10);
        Camera.main.orthographicSize = 2;
        StartCoroutine(waitforSound());

        StartCoroutine(ChangePositionCamera());
		
	}

    IEnumerator waitforSound(){
        // After 6 s clip 0 plays, and NextSound plays clip 1 1.5 s later.
        yield return new WaitForSeconds(6);
        print("Sonido risas");
        GameObject.Find("Sounds").GetComponent<SoundManger>().PlaySound(0);
        Invoke("NextSound",1.5f);
    
    }
	
	// Update is called once per frame
	void Update () {
        if (Player && !Player.activeSelf)
        {

            GameObject.Find("HUDRetos").GetComponent<HudControllerRetos>().timerEnd();
        }
    }

    public void FinishLevel(){
		CharlesWinston.SetActive (false);
		CharlesWinstonDestroyed.SetActive (true);
	}

	public void ResetLEvel(){
		CharlesWinston.SetActive (true);
		CharlesWinstonDestroyed.SetActive (false);
		Player.SetActive (true);
		// Placed 15 units right of the camera's current x, before the camera is moved back below.
		Player.transform.position = new Vector3 (Camera.main.transform.position.x + 15, 0, 0);
		Player.transform.rotation = Quaternion.identity;
        Camera.main.transform.position = new Vector3(-7.52f, -7.97f, -10);
        Camera.main.orthographicSize =2;
        StartCoroutine(ChangePositionCamera());
        Invoke ("ActiveLevel", 2);
	}

    public IEnumerator ChangePositionCamera()
    {
        yield return new WaitForSeconds(9);
        Camera.main.transform.position = new Vector3(4, -3, -10);
        yield return new WaitForSeconds(0.5f);

		// Size grows from 2.2 to about 10.2 in steps of 0.03, roughly 267 steps; the tiny wait
		// makes each step take about one frame.
		float i = 2.2f;
        while (i <= 10.2f)
        {
			Camera.main.orthographicSize = i;
            yield return new WaitForSeconds (0.00007F);
			i += 0.03f;
        }


        Camera.main.transform.position = new Vector3(3, -3, -10);
        yield return new WaitForSeconds(0.5f);

        Player = GameObject.Find("PlayerPerro(Clone)");
        
    }
	public void ActiveLevel(){

		IniLevel = true;

	}
    public void NextSound()
    {

        GameObject.Find("Sounds").GetComponent<SoundManger>().PlaySound(1);
    }
}
