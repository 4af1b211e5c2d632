/*
 * Runs the turn timer HUD. The first StartCountDown plays an intro with both player names and a
 * five-second countdown, while later calls only flash the Msj text; both paths end by recording
 * StartTime and setting running. While running, Update shows the seconds left of a 30-second turn
 * and, when time runs out, stops and lets the server advance the turn. The yaMsj flag chooses
 * which intro msj plays.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HUDController : MonoBehaviour {
	public Text Timer;
	public float StartTime;
	public float time;
	public bool running = false;

    private bool yaMsj = false;
    void Start()
    {
        GameManager.setInvasorRPC(ServerLogic.vsNombre);
    }

	void Update () {
		if (running)
        {
            // The HUD buttons are re-enabled every frame while the timer runs.
            GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().enableHUD();
			// time is minus the elapsed seconds, and the cast truncates toward zero: after 12.4 s,
			// time is -12.4 and 18 is shown.
			time = StartTime - Time.time;
			Timer.text = (30 + (int)time).ToString();
			// Ends at 30 s elapsed; only the server calls nextTurn, and clients just stop.
			if (time <= -30)
            {
				running = false;
                if (GameObject.Find("InventarioAndroid(Clone)") && GameObject.Find("InventarioAndroid(Clone)").GetComponent<Canvas>().enabled)
                { 
                    GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().state = true;
                }

                if (Network.isServer)
                {
                    Camera.main.GetComponent<ServerLogic>().nextTurn();    
                }
			}
		}
	}
	
	public void StartCountDown(){
        // Stopping first keeps Update from counting during the intro; msj sets running again when
        // it is done.
        running = false;
        StartCoroutine(msj());
	}

    public IEnumerator time5()
    {
        // Shows 5 down to 1, one second each.
        for (int i = 5; i > 0; i--)
        {
            transform.FindChild("Black").transform.FindChild("time").GetComponent<Text>().text = i.ToString();
            yield return new WaitForSeconds(1.0f);
        }
        // "go!" shows for the second after 1, then the countdown panel is hidden.
        transform.FindChild("Black").transform.FindChild("time").GetComponent<Text>().text = "go!";
        yield return new WaitForSeconds(1.0f);
        
        this.transform.FindChild("Black").gameObject.SetActive(false);

        this.transform.FindChild("Text").gameObject.SetActive(true);
        this.transform.FindChild("Image").gameObject.SetActive(true);
        StartTime = Time.time;
        running = true;
    }

    public IEnumerator msj()
    {
        // yaMsj is set once the first intro's three animations finish and the countdown has
        // started, so every later call takes the shorter else branch.
        if (!yaMsj)
        {
            string Usuario = PlayerConfig.getIns().usuarioNombre;
            string UsuarioVS = PlayerConfig.getIns().usuarioVsNombre;
            Debug.Log("-----------------------: " + Usuario + " " + UsuarioVS);
            
            Vector3 scale1 = transform.FindChild("Black").transform.FindChild("MsjP1").transform.localScale;
            Vector3 scale2 = transform.FindChild("Black").transform.FindChild("MsjP2").transform.localScale;
            Vector3 vsScale = transform.FindChild("Black").transform.FindChild("Msj").transform.localScale;
            
            // The names start at 5x and the vs text at 10x their layout scale, fully transparent,
            // and then shrink back toward 1x.
            transform.FindChild("Black").transform.FindChild("MsjP1").transform.localScale = scale1 * 5f;
            transform.FindChild("Black").transform.FindChild("MsjP2").transform.localScale = scale2 * 5f;
            transform.FindChild("Black").transform.FindChild("Msj").transform.localScale = vsScale * 10f;
            
            transform.FindChild("Black").transform.FindChild("MsjP1").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0f); 
            transform.FindChild("Black").transform.FindChild("MsjP2").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0f);
            transform.FindChild("Black").transform.FindChild("Msj").GetComponent<Text>().color = new Color(1f, 1f, 1f, 0f);

            transform.FindChild("Black").transform.FindChild("MsjP1").GetComponent<Text>().text = Usuario;
            transform.FindChild("Black").transform.FindChild("MsjP2").GetComponent<Text>().text = UsuarioVS;


            this.transform.FindChild("Black").gameObject.SetActive(true);

            // About 41 steps of 0.1 from 5 down to 1. Alpha is 1 - time/5, so the name ends near
            // scale 1 with alpha about 0.8, not fully opaque.
            for (float time = 5f; time >= 1f; time -= 0.1f)
            {          
                transform.FindChild("Black").transform.FindChild("MsjP1").transform.localScale = scale1 * time;
                transform.FindChild("Black").transform.FindChild("MsjP1").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f - (time/5f));
                yield return new WaitForSeconds(0.001f);
            }

            // The vs text takes about 91 steps and ends near alpha 0.9.
            for (float time = 10f; time >= 1f; time -= 0.1f)
            {
                transform.FindChild("Black").transform.FindChild("Msj").transform.localScale = vsScale * time;
                transform.FindChild("Black").transform.FindChild("Msj").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f - (time / 10f));
                yield return new WaitForSeconds(0.0001f);
            }

            for (float time = 5f; time >= 1f; time -= 0.1f)
            {
                transform.FindChild("Black").transform.FindChild("MsjP2").transform.localScale = scale2 * time;
                transform.FindChild("Black").transform.FindChild("MsjP2").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f - (time/5f));
                yield return new WaitForSeconds(0.001f);
            }


            StartCoroutine(time5());
            yaMsj = true;
        }
        else
        {
            // On later turns this fades in the Msj child directly under this object, not the one
            // under Black, over about 34 steps. It holds for 0.5 s, fades out, then starts the
            // timer without a countdown.
            for (float time = 0; time <= 1f; time += 0.03f)
            {
                transform.FindChild("Msj").GetComponent<Text>().color = new Color(1f, 1f, 1f, time);
                yield return new WaitForSeconds(0.0001f);
            }

            yield return new WaitForSeconds(0.5f);

            for (float time = 1; time >= 0f; time -= 0.04f)
            {
                transform.FindChild("Msj").GetComponent<Text>().color = new Color(1f, 1f, 1f, time);
                yield return new WaitForSeconds(0.0001f);
            }

            StartTime = Time.time;
            running = true;
        }
        

    }
	
	public void StopCountDown(){
		running = false;
	}
}
