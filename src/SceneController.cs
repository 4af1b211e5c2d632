/*
 * Runs a challenge scene. Start reads the active challenge number from RetosController, waits one
 * second, then sets up the level from that challenge's saved progress: the HUD timer, the spawn
 * counts and the spawns themselves. Update then checks every frame for loss and win, sets the
 * shared win and lose flags, and plays the matching sound once through the Reproducido latch.
 * Challenge 0 spawns columns and teddies and is won when TeddyRescued reaches TeddiestoSpawn.
 * Challenge 1 hands level setup to SpawnPlants. Challenge 2 drops Tako players on a timer, spawns
 * sharks, and lets keys or UI buttons raise or lower the tide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SceneController : MonoBehaviour {
	
	//player
	public PlayerController jugador;
	/// <summary>
	/// Index 0 is instantiated at the teddy spawn points, and index 1 is used both for falling Tako
	/// players and for columns, so the array needs at least two entries.
	/// </summary>
	public GameObject[] playersPrefab;
	
	//intrucciones de los retos
	public List<Sprite> Intruccs;
	
	//indica ganador o perdedor
	public bool win,lose;	
	
	//para contar los teddies 
	public int TeddyRescued;
	
	//bool para reproducir victoria o derrota
	private bool Reproducido;
	
	//nivel actual de la escena
	private int level;
	
	//objetos para las restos
	private int starTakosFallen = 3;							//takitos que caen al iniciar
	private int qTakosPerTime = 6;								//cuantos tacos caen por segundo
	/// <summary>
	/// Seconds LanzarTakos waits between drops after the first burst. Challenge 2 overwrites it per
	/// level with 20, 10 or 5.
	/// </summary>
	private int frecuencyTakosFallen = 20;						//segundos que transcurren entre generacion de takitos
	private int currentReto = -1;								//reto actual
	/// <summary>
	/// Caps how many of the six teddy points spawnTedies uses, and is the win target for challenge
	/// 0.
	/// </summary>
	private int TeddiestoSpawn = 3;								//num teddis a generar en el nivel
	/// <summary>
	/// Passed to RaftController. When its takitosSalvados reaches this value, Update calls Stop.
	/// </summary>
	private int TakitosToRescued = 10;							//takitos a rescatar
	
	public Transform Shark;
	private bool onGeiser;
	
	/// <summary>
	/// Held-button state that the four public On... methods set and clear. While a flag is true,
	/// Update starts a tide coroutine every frame.
	/// </summary>
	private bool OnShift;
	private bool OnControl;
	// Use this for initialization
	void Start () {
		
		TeddyRescued = 0;
		win = false;
		lose =false;
		
		// The challenge number is cached once here, while parts of Update read numReto live
		// instead. Start needs a RetosController in the scene, or this lookup throws.
		currentReto = FindObjectOfType<RetosController>().numReto;
		
		StartCoroutine (loadNiveles ());
		
		
	}
	
	IEnumerator loadNiveles(){
		// Setup runs one second after Start, so the HUD, raft, plant spawner and player clone
		// looked up below must exist by then.
		yield return new WaitForSeconds (1.0F);

		//Cargar el nivel indicado
		if (currentReto == 0) {
			// Progress values 0, 1 and 2 map to levels 1, 2 and 3, and any other value gets the
			// level 3 settings. For example, niveles[0] == 1 gives 150 s, 4 teddies, and columns 1
			// and 2.
			switch (FindObjectOfType<RetosController>().niveles[0]){
			case 0:
				print("Nivel 1");
				level = 1;
				TeddiestoSpawn = 3;
				FindObjectOfType<HudControllerRetos>().setTime(150.0F);
				spawnColumns();
				spawnTedies();
				break;
			case 1:
				print("Nivel 2");
				FindObjectOfType<HudControllerRetos>().setTime(150.0F);
				level = 2;
				TeddiestoSpawn = 4;
				spawnColumns();
				spawnTedies();
				break;
			case 2:
				print("Nivel 3");
				TeddiestoSpawn = 6;
				FindObjectOfType<HudControllerRetos>().setTime(120.0F);
				level = 3;
				spawnColumns();
				spawnTedies();
				break;
				
			default:
				print("Nivel desconocido "+FindObjectOfType<RetosController>().niveles[FindObjectOfType<RetosController>().numReto]);
				TeddiestoSpawn = 6;
				FindObjectOfType<HudControllerRetos>().setTime(120.0F);
				level = 3;
				spawnColumns();
				spawnTedies();
				break;
			}
		}

		if (currentReto == 1) {
			// The progress value picks the timer and the two SpawnPlants arguments. For example, 1
			// gives 90 s and SpawnPlants(1, 2.5).
			switch (FindObjectOfType<RetosController>().niveles[1]){
			case 0:
				print("Nivel 1");
				FindObjectOfType<HudControllerRetos>().setTime(90.0F);
				level = 1;
				FindObjectOfType<ActivarDisparosCharlesWinston>().SpawnPlants(0,1.5f);
				break;
			case 1:
				print("Nivel 2");
				level = 2;
				FindObjectOfType<HudControllerRetos>().setTime(90.0F);
				FindObjectOfType<ActivarDisparosCharlesWinston>().SpawnPlants(1,2.5F);
				break;
			case 2:
				print("Nivel 3");
				FindObjectOfType<HudControllerRetos>().setTime(75.0F);
				level = 3;
				FindObjectOfType<ActivarDisparosCharlesWinston>().SpawnPlants(2,1.3F);
				break;
				
			default:
				print("Nivel desconocido "+FindObjectOfType<RetosController>().niveles[FindObjectOfType<RetosController>().numReto]);
				FindObjectOfType<HudControllerRetos>().setTime(75.0F);
				level = 3;
				FindObjectOfType<ActivarDisparosCharlesWinston>().SpawnPlants(2,1f);
				break;
			}
		}

		if (currentReto == 2) {
			// Reworks the existing player clone, found by name: it gets a new weapon, its UI and
			// turn indicator are hidden, and it is shrunk. The PhysicsConfig values set next are
			// static fields, so every other reader sees them too.
			GameObject.Find("PlayerTako(Clone)").GetComponent<PlayerController>().setWeapon("UltraMasterDuster");
			GameObject.Find("PlayerTako(Clone)").transform.FindChild("UI").gameObject.SetActive(false);
			GameObject.Find("PlayerTako(Clone)").transform.FindChild("Indicador").transform.FindChild("indicador turno-05").gameObject.SetActive(false);
			GameObject.Find("PlayerTako(Clone)").transform.localScale = new Vector3(0.105F,0.105F,1.5F);

			PhysicsConfig.jumpForce = 5.0F;
			PhysicsConfig.horizontalSpeed = 1.5F;
			PhysicsConfig.verticalSpeed = 1.0F;

			// For example, niveles[2] == 1 gives 150 s, 15 takitos to rescue, a drop every 10 s,
			// and a first shark at 40 s followed by one every 50 s.
			switch (FindObjectOfType<RetosController>().niveles[2]){
			case 0:
				print("Nivel 1");
				level = 1;
				FindObjectOfType<HudControllerRetos>().setTime(180.0F);
				TakitosToRescued = 10;
				frecuencyTakosFallen = 20;
				FindObjectOfType<RaftController>().SetNumTakosRescued(TakitosToRescued);
				StartCoroutine(LanzarTakos());
				// InvokeRepeating calls by method name, so spanwShark must keep exactly this name.
				InvokeRepeating("spanwShark",40.0F,90.0F);
				break;
			case 1:
				print("Nivel 2");
				FindObjectOfType<HudControllerRetos>().setTime(150.0F);
				level = 2;
				TakitosToRescued = 15;
				frecuencyTakosFallen = 10;
				FindObjectOfType<RaftController>().SetNumTakosRescued(TakitosToRescued);
				StartCoroutine(LanzarTakos());
				InvokeRepeating("spanwShark",40.0F,50.0F);
				break;
			case 2:
				print("Nivel 3");
				FindObjectOfType<HudControllerRetos>().setTime(120.0F);
				level = 3;
				TakitosToRescued = 30;
				frecuencyTakosFallen = 5;
				FindObjectOfType<RaftController>().SetNumTakosRescued(TakitosToRescued);
				StartCoroutine(LanzarTakos());
				InvokeRepeating("spanwShark",40.0F,30.0F);
				break;
				
			default:
				print("Nivel desconocido "+FindObjectOfType<RetosController>().niveles[FindObjectOfType<RetosController>().numReto]);
				FindObjectOfType<HudControllerRetos>().setTime(120.0F);
				level = 3;
				TakitosToRescued = 30;
				frecuencyTakosFallen = 5;
				FindObjectOfType<RaftController>().SetNumTakosRescued(TakitosToRescued);
				StartCoroutine(LanzarTakos());
				InvokeRepeating("spanwShark",40.0F,30.0F);
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Any exception in these checks counts as a loss, except in challenge 1 (see the catch).
		// For example, if the object tagged Player is gone, FindWithTag returns null and
		// GetComponent throws.
		try{
			if (FindObjectOfType<RetosController> ().numReto != 2) {
				// The player stays disabled until the HUD reports startTime. Challenge 1 is exempt
				// and is never disabled here.
				if(!FindObjectOfType<HudControllerRetos> ().startTime){
					//desabilitar el player 
					if(FindObjectOfType<RetosController> ().numReto != 1){
					GameObject.FindWithTag("Player").GetComponent<PlayerController>().enabled = false;
					}
				}
				else
				{
					GameObject.FindWithTag("Player").GetComponent<PlayerController>().enabled = true;
					
					//perdio
					if(FindObjectOfType<PlayerController>().targetVida <= 0)
					{
						if(FindObjectOfType<RetosController>().numReto == 0){
							GameObject.FindWithTag("Player").GetComponent<PlayerController>().enabled = false;
						}
						
						FindObjectOfType<HudControllerRetos>().timerEnd();
						lose = true;
						if(!Reproducido){
							FindObjectOfType<HudControllerRetos>().GetComponent<AudioSource>().PlayOneShot(FindObjectOfType<HudControllerRetos>().loseSound);
							Reproducido = true;
							win = false;
						}
					}
				}
			}
			else
			{
				//aguas
				try{
					// In challenge 2 a loss is detected by the player clone no longer existing:
					// Find returns null, GetComponent throws, and the catch marks the loss once.
					PlayerController player = GameObject.Find("PlayerTako(Clone)").GetComponent<PlayerController>();
					
				}catch(System.Exception ex){
					if(!lose){
						lose = true;
						win = false;
						print("Perdio");
						FindObjectOfType<HudControllerRetos>().timerEnd();
						if(!Reproducido){
							FindObjectOfType<HudControllerRetos>().GetComponent<AudioSource>().PlayOneShot(FindObjectOfType<HudControllerRetos>().loseSound);
							Reproducido = true;
							
						}
					}
				}
			}
		}catch(System.Exception e){
			// In challenge 1 exceptions are ignored, so a missing player never ends the level
			// through this path.
			if(FindObjectOfType<RetosController>().numReto != 1){
				win = false;
				FindObjectOfType<HudControllerRetos>().timerEnd();
				lose = true;
				print(e.Message);
				if(!Reproducido){
					FindObjectOfType<HudControllerRetos>().GetComponent<AudioSource>().PlayOneShot(FindObjectOfType<HudControllerRetos>().loseSound);
					Reproducido = true;
				}
			}
		}
		
		
		//Colocar comportamientos de gae y tai
		if (currentReto == 0)
		{
			
			FindObjectOfType<HudControllerRetos>().activaVidaUI();
			// The check is for equality, and it only counts if Reproducido is still false, so a
			// loss sound played earlier blocks the win.
			if(TeddyRescued == TeddiestoSpawn){
				if(!Reproducido)
				{
					FindObjectOfType<HudControllerRetos>().GetComponent<AudioSource>().PlayOneShot(FindObjectOfType<HudControllerRetos>().winSound);
					Reproducido = true;
					win = true;
				}
			}
			
		}

		if (currentReto == 1) {
			FindObjectOfType<HudControllerRetos>().activaVidaUI();

		}
		
		//Colocar comportamientos de aguas
		if (currentReto == 2)
		{
			if(lose != true){
				// The win guard makes Stop run once, since Stop sets win to true.
				if(FindObjectOfType<RaftController>().takitosSalvados >= TakitosToRescued && win != true){
					Stop();
				}
				
				if(lose != true){
					GameObject.Find("PlayerTako(Clone)").layer = 8;
				}
				
				
				// Casts a ray down from highLim, as long as the distance from highLim to lowLim
				// plus 5. For example, limits 1.2 apart give a ray 6.2 long. While the ray hits a
				// Geiser, the vertical speed is negated again every frame.
				Vector3 puntoAlto = GameObject.Find("PlayerTako(Clone)").transform.FindChild("highLim").transform.position;
				Vector3 puntoBajo = GameObject.Find("PlayerTako(Clone)").transform.FindChild("lowLim").transform.position;
				float distance = Mathf.Abs (puntoAlto.y - puntoBajo.y);
				RaycastHit2D hit = Physics2D.Raycast (puntoAlto, -Vector2.up, distance + 5);
				if (hit.collider != null && hit.transform.tag == "Geiser") {
					print ("Estoy en el Geiser");
					onGeiser = true;
					GameObject.Find ("PlayerTako(Clone)").GetComponent<PlayerController> ().speed = new Vector2 (GameObject.Find ("PlayerTako(Clone)").GetComponent<PlayerController> ().speed.x, -GameObject.Find ("PlayerTako(Clone)").GetComponent<PlayerController> ().speed.y);
				}
				
				
				
				// A new ElevaMarea or BajaMarea coroutine starts every frame the key is held.
				if (Input.GetKey (KeyCode.LeftShift)) {
					StartCoroutine (GameObject.Find ("Atlantis").GetComponent<AtlantisController> ().ElevaMarea (0.03F));
					
				} 
				if (Input.GetKey (KeyCode.LeftControl)) {
					StartCoroutine (GameObject.Find ("Atlantis").GetComponent<AtlantisController> ().BajaMarea (0.03F));
				}
			}

		}
		// The button flags work in any challenge and even after a loss, unlike the keys above.
		if (OnShift) {
			StartCoroutine (GameObject.Find ("Atlantis").GetComponent<AtlantisController> ().ElevaMarea (0.03F));
		}
		if (OnControl) {
			StartCoroutine (GameObject.Find("Atlantis").GetComponent<AtlantisController>().BajaMarea (0.03F));
		}
	}

	public void OnkeyShift(){
		OnShift = true;
	}

	public void OnkeyUpShift(){
		OnShift = false;
	}

	public void OnKeyControl(){
		OnControl = true;
	}

	public void OnKeyUpControl(){
		OnControl = false;
	}
	//finalizar tiempo 
	public void Stop(){
		
		// Marks the win and stops the HUD timer. No sound plays here.
		win = true;
		lose = false;
		FindObjectOfType<HudControllerRetos>().pararTiempo = true;
	}
	
	
	/// <summary>
	/// Drops starTakosFallen players 0.2 s apart, then one every frecuencyTakosFallen seconds until
	/// the HUD reports endtime. endtime is checked only before each wait, so one more drop can
	/// follow the end.
	/// </summary>
	IEnumerator LanzarTakos(){
		
		for (int i = 0; i < starTakosFallen; i++) {
			yield return new WaitForSeconds(0.2F);
			spawnTakos();
		}
		
		while(!FindObjectOfType<HudControllerRetos>().endtime){
			yield return new WaitForSeconds(frecuencyTakosFallen);
			spawnTakos();
			
		}
	}
	public void spawnTakos(){
		
		//instanciar jugador
		PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Tako;
		// The Tako avatar is set in PlayerConfig before the prefab is created.
		GameObject player = Instantiate(playersPrefab[1]);
		
		// Level 0 uses a narrower, higher x range. Levels 1 to 4 share x in [-17.47, 17.89] at y
		// 9.21. Any other level keeps the prefab's position.
		switch (level) {
		case 0:
			player.transform.localPosition = new Vector2 (Random.Range (-4.47f, 5.89f), 13.21f);
			break;
		case 1:
			player.transform.localPosition = new Vector2 (Random.Range (-17.47f, 17.89f), 9.21f);
			
			break;
		case 2:
			player.transform.localPosition = new Vector2 (Random.Range (-17.47f, 17.89f), 9.21f);
			break;
		case 3:
			player.transform.localPosition = new Vector2 (Random.Range (-17.47f, 17.89f), 9.21f);
			break;
		case 4:
			player.transform.localPosition = new Vector2 (Random.Range (-17.47f, 17.89f), 9.21f);
			break;
		}
		
		player.transform.FindChild ("UI").gameObject.SetActive (false);
		player.GetComponent<PlayerController>().setLevel(FindObjectOfType<GameManager> ().level).enabled = true;
		
		
		
	}
	
	
	/// <summary>
	/// Uses the six named points in order and stops after TeddiestoSpawn. For example, 4 uses
	/// points 1 to 4. A missing point object makes .transform throw.
	/// </summary>
	public void spawnTedies(){
		//Generar Teddies en sus posiciones
		List<Transform> localizaciones = new List<Transform>();
		localizaciones.Add(GameObject.Find("SpawnTeddies1").transform);
		localizaciones.Add(GameObject.Find("SpawnTeddies2").transform);
		localizaciones.Add(GameObject.Find("SpawnTeddies3").transform);
		localizaciones.Add(GameObject.Find("SpawnTeddies4").transform);
		localizaciones.Add(GameObject.Find("SpawnTeddies5").transform);
		localizaciones.Add(GameObject.Find("SpawnTeddies6").transform);
		int count = 0;
		foreach(Transform t in localizaciones){
			if (count >= TeddiestoSpawn)
				break;
			
			Instantiate(playersPrefab[0],t.position,t.rotation);
			count ++;
		}
	}
	public void spawnColumns(){
		List<Transform> localizaciones = new List<Transform>();
		
		localizaciones.Add(GameObject.Find("SpawnColumn1").transform);
		int count = 0;
		// Level 1 gets SpawnColumn1 only, level 2 gets columns 1 and 2, level 3 gets all three.
		if (level >= 2) {
			localizaciones.Add (GameObject.Find ("SpawnColumn2").transform);
		}


		if (level == 3) {
			localizaciones.Add (GameObject.Find ("SpawnColumn3").transform);
		}

		// count numbers the columns in list order. The second gets velocity 15 and rango 6, the
		// third velocity 20, and the first keeps the prefab values.
		foreach(Transform t in localizaciones){

			GameObject columna = Instantiate(playersPrefab[1],t.position,t.rotation);
			count ++;
			if(count == 2){
				columna.GetComponent<ColumnController>().velocity = 15F;
				columna.GetComponent<ColumnController>().rango = 6F;
			}
			
			if(count == 3){
				columna.GetComponent<ColumnController>().velocity = 20F;
			}
			
		}
	}
	
	
	//reiniciar nivel
	
	public void Reiniciar(){
		// Scene names are "Reto" plus numReto + 1. For example, challenge 2 reloads "Reto3".
		int numEscena = FindObjectOfType<RetosController>().numReto + 1 ;
		Application.LoadLevelAsync("Reto" + numEscena); 	
	}
	
	public void Salir(){
		//poner main menu
		PlayerConfig.getIns().action = "Menu";
		StartCoroutine (carga ());
	}
	IEnumerator carga(){
		yield return new WaitForSeconds (1.0F);
		Application.LoadLevelAsync ("Loading");
	}

	private void spanwShark(){
		StartCoroutine (CreaSharks());
	}

	IEnumerator CreaSharks(){
		// At level 3 the shark's speed is set to 1.0. The 6 s wait after spawning holds nothing
		// back, since the coroutine just ends.
		Transform sh = Instantiate (Shark, GameObject.Find ("SharkPos1").transform.position, GameObject.Find ("SharkPos1").transform.rotation);
		if (level == 3) {
			sh.GetComponent<SharkController> ().speed = 1.0f;
		}
		yield return new WaitForSeconds (6.0f);
	}

	/// <summary>
	/// Builds text such as "Teddies: 2/4" in HUDRetos/UI/Value, for TeddyRescued 2 and
	/// TeddiestoSpawn 4.
	/// </summary>
	public void SetNumTeddiesRescued(){
		string textTeddies = "Teddies: ";
		FindObjectOfType<HudControllerRetos>().activaVidaUI();
		GameObject.Find ("HUDRetos").transform.FindChild ("UI").transform.FindChild ("Value").gameObject.SetActive (true);
		GameObject.Find ("HUDRetos").transform.FindChild ("UI").transform.FindChild ("Value").transform.GetComponent<Text> ().text = textTeddies + TeddyRescued.ToString () + "/" +TeddiestoSpawn.ToString ();
	}
}
