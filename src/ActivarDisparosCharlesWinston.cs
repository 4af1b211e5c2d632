/*
 * Runs a timed plant-dropping challenge and ends it when a weapon hits this object. Start builds
 * sixteen spawn markers. Once the player clone appears, Update arms the level and then polls the
 * HUD timer through VerifyState. SpawnPlants starts two repeating spawners, and the second one
 * aims by nivelRetoPlantas. Near the end of the clock VerifyState stops the spawners and gives the
 * player the final weapon; a weapon trigger then plays a chain of explosions and calls the
 * manager's FinishLevel.
 */
using UnityEngine;
using System;


public class ActivarDisparosCharlesWinston : MonoBehaviour {

	public GameObject Plant;
	public GameObject Plant2;
	public Transform ShootPosition;
	bool ActiveShooting;
	bool ActiveFallingDown;
	bool ActiveWeapon;
	bool ActiveWeaponAlways;
    bool inicio = true;
	public Color color;

	/// <summary>
	/// Sixteen empty markers, index 0 to 15, each at the x of scene object "SapwnPoint"+i and at y
	/// 9; Start needs all sixteen scene points to exist.
	/// </summary>
	GameObject[] SpawnPositions;
    public int nivelRetoPlantas;

	// Use this for initialization
	void Start () {
        SpawnPositions = new GameObject[16];

       for (int i = 0; i < 16; i++)
       {

            SpawnPositions[i] = new GameObject();
           SpawnPositions[i].transform.position =  new Vector3(GameObject.Find("SapwnPoint" + i).transform.position.x, 9, 0);
        }

        
    }
	
	// Update is called once per frame
	void Update () {
        // Runs once. On the first frame the player clone exists, it gets control and is marked as
        // having fired, and ResetLevel is scheduled 7 s later to switch on VerifyState polling.
        if (inicio && GameObject.Find("PlayerPerro(Clone)"))
        {
            Invoke("ResetLevel",7);
            GameObject.Find("PlayerPerro(Clone)").GetComponent<PlayerController>().enabled = true;
            GameObject.Find("PlayerPerro(Clone)").GetComponent<PlayerController>().hasFired = true;
            inicio = false;
        }
        

        if (ActiveWeapon) {
			VerifyState ();
		}
		
	}

    public void SpawnPlants(int nivel,float timetoSpawnAndFall) {
       
      

            nivelRetoPlantas = nivel;
            // The first spawner starts 7 s after the call and the second at 11 s; both repeat
            // every timetoSpawnAndFall seconds until StopCreation cancels them.
            InvokeRepeating("CreatePlant", 7, timetoSpawnAndFall);
         
                InvokeRepeating("CreatePlant2", 11, timetoSpawnAndFall);
           
        

    }

	public void CreatePlant(){

		Instantiate (Plant, ShootPosition.position,Quaternion.Euler(new Vector3(0,0,90)));
	
	}
    public void CreatePlant2()
    {
        // Levels other than 0, 1 and 2 spawn nothing.
        switch (nivelRetoPlantas)
        {
            
            case 0:
                // Integer Random.Range excludes its maximum, so the index is 5 to 14 of the
                // sixteen markers.
                int randomIndex = UnityEngine.Random.Range(5, SpawnPositions.Length - 1);

                Vector3 SpawnPositiones = SpawnPositions[randomIndex].transform.position;
                Instantiate(Plant2, SpawnPositiones, Quaternion.Euler(new Vector3(0, 0, -90)));
                break;
            case 1:
                try
                {
                    // Drops at y 9 within 4 units either side of the player. When the player clone
                    // is gone, Find returns null, the access throws, and the catch only prints.
                    Vector3 SpawnPositiones1 = new Vector3(UnityEngine.Random.Range(GameObject.Find("PlayerPerro(Clone)").transform.position.x - 4, GameObject.Find("PlayerPerro(Clone)").transform.position.x + 4),9,0);
                    Instantiate(Plant2, SpawnPositiones1, Quaternion.Euler(new Vector3(0, 0, -90)));

                }
                catch (Exception)
                {

                    print("ya perdiste");
                }
                
                
                break;
            case 2:
                try
                {
                    // Same as level 1 with a window of 3 units, so drops land closer to the
                    // player.
                    Vector3 SpawnPositiones2 = new Vector3(UnityEngine.Random.Range(GameObject.Find("PlayerPerro(Clone)").transform.position.x - 3, GameObject.Find("PlayerPerro(Clone)").transform.position.x + 3), 9, 0);
                    Instantiate(Plant2, SpawnPositiones2, Quaternion.Euler(new Vector3(0, 0, -90)));

                }
                catch (Exception)
                {

                    print("ya perdiste");
                }
                
              
                break;

        }
    }

	public void VerifyState(){

		var minutes = GameObject.Find ("HUDRetos").GetComponent<HudControllerRetos> ().minutes;
		var seconds = GameObject.Find ("HUDRetos").GetComponent<HudControllerRetos> ().seconds;
		// A timer at 0:00 or below ends the round through the HUD.
		if (minutes == 0 && seconds <= 0) {

			GameObject.Find ("HUDRetos").GetComponent<HudControllerRetos> ().timerEnd ();

		} else if (minutes == 0 && seconds <= 15) {
            // In the last 15 seconds the player may fire again with "U-Xplode" and spawning stops.
            // Clearing ActiveWeapon makes this branch run once, because Update stops calling
            // VerifyState.
            if (GameObject.Find("PlayerPerro(Clone)"))
            {
                GameObject.Find("PlayerPerro(Clone)").GetComponent<PlayerController>().hasFired = false;
                GameObject.Find("PlayerPerro(Clone)").GetComponent<PlayerController>().setWeapon("U-Xplode");
            }
           
            StopCreation();
          
            ActiveWeapon = false;
            GameObject.Find("Sounds").GetComponent<SoundManger>().PlaySound(2);
            // Scheduled after StopCreation's CancelInvoke, so this call is not cancelled by it.
            Invoke("NextSound", 1.5f);
        }

		
	}

	public void SetActiveShootingValue(bool activeShootingValue){

		ActiveShooting = activeShootingValue;

	}

	public bool GetActiveShootingValue(){

		return ActiveShooting;

	}

	public void StopCreation(){

		ActiveShooting = false;
		ActiveFallingDown = false;
		// CancelInvoke with no arguments drops every pending Invoke on this component: the
		// repeating spawners and any ResetLevel, explosion or FinishLevel call still waiting.
		CancelInvoke ();

	}

	void OnTriggerEnter2D(Collider2D col)
	{

		// On a weapon hit: an explosion here, the weapon removed, the scene stopped, then
		// explosions at 0.4, 0.8, 1.2, 1.6 and 2.0 s and FinishLevel at 2.4 s.
		if (col.gameObject.tag == "Weapon") {
           
          
                GameObject boom = Instantiate (Resources.Load<GameObject> ("Boom"), 
                              new Vector3 (transform.position.x, transform.position.y, 2), Quaternion.identity);
                boom.GetComponent<BoomController> ().setColor(color);
                GameManager.insBoom (transform.position,color);
                Destroy (col.gameObject);
                FindObjectOfType<SceneController> ().Stop ();
                Invoke ("ShowExplotions1", 0.4f);
                Invoke ("ShowExplotions2", 0.8f);
                Invoke ("ShowExplotions3", 1.2f);
                Invoke ("ShowExplotions4", 1.6f);
                Invoke ("ShowExplotions1", 2f);
                Invoke ("FinishLevel", 2.4f);
           
            
 

		}

	}

	/// <summary>
	/// Offset 2 units left and used twice in the chain, at 0.4 s and 2.0 s. Each ShowExplotions
	/// method passes the unoffset position to GameManager.insBoom.
	/// </summary>
	void ShowExplotions1(){


		GameObject  boom = Instantiate (Resources.Load<GameObject> ("Boom"), 
			new Vector3 (transform.position.x-2, transform.position.y, 2), Quaternion.identity);
        boom.GetComponent<BoomController> ().setColor(color);
        GameManager.insBoom (transform.position,color);

	}
	/// <summary>
	/// Offset 1 left and 0.5 down.
	/// </summary>
	void ShowExplotions2(){


		GameObject boom = Instantiate (Resources.Load<GameObject> ("Boom"), 
			new Vector3 (transform.position.x -1, transform.position.y-0.5f, 2), Quaternion.identity);
        boom.GetComponent<BoomController> ().setColor(color);
        GameManager.insBoom (transform.position,color);
	}
	/// <summary>
	/// Offset 1 left and 0.5 up.
	/// </summary>
	void ShowExplotions3(){


		GameObject boom = Instantiate (Resources.Load<GameObject> ("Boom"), 
			new Vector3 (transform.position.x-1, transform.position.y + 0.5f, 2), Quaternion.identity);
        boom.GetComponent<BoomController> ().setColor(color);
        GameManager.insBoom (transform.position,color);
	}
	void ShowExplotions4(){


		GameObject boom = Instantiate (Resources.Load<GameObject> ("Boom"), 
             new Vector3 (transform.position.x, transform.position.y, 2), Quaternion.identity);
        boom.GetComponent<BoomController> ().setColor(color);
        GameManager.insBoom (transform.position,color);
	}

	public void FinishLevel(){
       
        GameObject.Find ("RetoManager").GetComponent<Reto2Manager> ().FinishLevel ();
	
	
	}

	void ShowVictoryMesage(){

		GameObject.Find ("HUDRetos").GetComponent<HudControllerRetos> ().timerEnd ();

	}
	/// <summary>
	/// Setting ActiveWeapon makes Update start polling VerifyState.
	/// </summary>
	public void ResetLevel(){
		
		ActiveShooting = true;
		ActiveFallingDown = true;
		ActiveWeapon = true;
		ActiveWeaponAlways = false;

	}

	public void ActivateFallingDown(){

		ActiveFallingDown = true;

	}
    /// <summary>
    /// Plays clip 3 and leaves the sound source looping.
    /// </summary>
    public void NextSound()
    {

        GameObject.Find("Sounds").GetComponent<SoundManger>().PlaySound(3);
        GameObject.Find("Sounds").GetComponent<SoundManger>().Loopeable();
    }

}
