/*
 * Runs the match on the server. It spawns four local and four opponent players at distinct random
 * spawn points. Once all remote players exist, it builds a turn queue of "team:index" strings that
 * alternate teams, with a coin flip deciding which team starts. Each turn sends the queue head as
 * the controlled player and moves it to the back. removePlayer deletes entries, and Update ends
 * the match when one team has none left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ServerLogic : MonoBehaviour {

	public GameObject[] SpawnPoints;
	/// <summary>
	/// Players per team; it is also the remote-player count that Update waits for.
	/// </summary>
	private int playerCount=4;
	/// <summary>
	/// Turn queue; its head is the next player to play.
	/// </summary>
	private List<string> turns = new List<string>();
	private bool allSpawned;
	/// <summary>
	/// Set through setServerLost; it makes the next nextTurn skip one extra entry.
	/// </summary>
	private bool serverLostTurn;
	private int turnsPassedPowerUp;
	private int turnsToEffectPowerUp;
	private int turnsPassed=0;
	private int turnsToEffect = 0;
	public static string vsNombre="Otro";
	private GameObject sellos;
	/// <summary>
	/// Marks spawn points already taken, so no two players get the same one.
	/// </summary>
	private int[] used;
	private GameManager manager;

	private Canvas espera;

	private void OnEnable()
	{
		this.espera=Instantiate(Resources.Load<GameObject>("EsperaJugador")).GetComponent<Canvas>();
		sellos = Instantiate(Resources.Load<GameObject>("Sellos"));
		// Integer Random.Range excludes the maximum, so each threshold is 10 to 19 turns.
		this.turnsToEffect=UnityEngine.Random.Range(10,20);
		this.turnsToEffectPowerUp = UnityEngine.Random.Range(10,20);
		used = new int[SpawnPoints.Length];
		this.manager = this.GetComponent<GameManager>();
		for(int i=0;i<this.playerCount;i++)
		{
			// Draws an index from 0 to 15 and keeps redrawing until it hits a free point.
			int r = UnityEngine.Random.Range(0,16);
			while(used[r]==1)
			{
				r=UnityEngine.Random.Range(0,16);
			}
			used[r]=1;
			manager.SpawnLocalPlayer(false,SpawnPoints[r].transform.position,PlayerConfig.getIns().selectedPlayer);
		}
		for(int i=0;i<this.playerCount;i++)
		{
			int r = UnityEngine.Random.Range(0,16);
			while(used[r]==1)
			{
				r=UnityEngine.Random.Range(0,16);
			}
			used[r]=1;
			manager.SpawnOponentPlayer(SpawnPoints[r].transform.position);
		}
	}

	void Update () {
		// Runs once, when remotePlayers reaches playerCount.
		if(GameManager.remotePlayers.Count==playerCount && !this.allSpawned)
		{

			this.espera.enabled=false;
			int roll = UnityEngine.Random.Range(0,100);
			// Coin flip. Under 50, team 1 starts and the queue is 1:0, 2:0, 1:1, 2:1 … 2:3;
			// otherwise team 2 comes first in each pair.
			if(roll<50)
			{

				for(int i=0;i<this.playerCount;i++)
				{
					this.turns.Add("1:"+i);
					this.turns.Add("2:"+i);
				}
			}
			else
			{
				for(int i=0;i<this.playerCount;i++)
				{
					this.turns.Add("2:"+i);
					this.turns.Add("1:"+i);
				}
			}

			// The first turn sends the head and moves it to the back, so 1:0, 2:0, … becomes 2:0,
			// …, 1:0.
			GameManager.sendControlledPlayer(int.Parse(turns[0].Split(":".ToCharArray())[0]),int.Parse(turns[0].Split(":".ToCharArray())[1]));
			this.turns.Add(this.turns[0]);
			this.turns.RemoveAt(0);

			GameManager.sendTimerStart();
			this.allSpawned=true;
		}
		if (allSpawned && this.turns.Count != 0) {

			// X[0] is the team digit. With no team 2 entries left, a consecutive win is counted,
			// the first and second wins start their coroutines, sendDerrota goes out and the next
			// level is scheduled. Clearing turns stops this from firing again.
			if (!turns.Exists (X => X [0] == '2')) {
					PlayerConfig.getIns().consecutiveWins++;
					if (PlayerConfig.getIns().consecutiveWins == 1)
					{
						this.sellos.transform.FindChild("Invasor").gameObject.SetActive(true);
						StartCoroutine (PlayerConfig.getIns ().invasion ());
					}
					else if (PlayerConfig.getIns().consecutiveWins == 2)
					{
						StartCoroutine (PlayerConfig.getIns ().conquista ());
					}

					GameManager.sendDerrota ();
					StartCoroutine (WaitToNextLevel ());
					turns.Clear ();
			} 

			else if (!turns.Exists (X => X [0] == '1')) {
					GameManager.sendGanada ();
					PlayerConfig.getIns().consecutiveLooses++;
					if (PlayerConfig.getIns().consecutiveLooses == 1)
					{
						this.sellos.transform.FindChild("Invadido").gameObject.SetActive(true);
					}
					StartCoroutine( PlayerConfig.getIns().derrota());
					StartCoroutine (WaitToNextLevel ());
					turns.Clear ();
			}
		}
	}

	public void nextTurn()
	{
		// After the match has ended and the queue is cleared, this does nothing.
		if (turns.Count != 0) {
			this.turnsPassed++;
			this.turnsPassedPowerUp++;
			// The counters reset to 0 after firing but the thresholds stay, so each effect repeats
			// at the same interval.
			if(this.turnsPassed>=this.turnsToEffect)
			{
				Effect();
				this.turnsPassed=0;
			}

			if(this.turnsPassedPowerUp>= this.turnsToEffectPowerUp)
			{
				GameManager.insPowerUp();
				this.turnsPassedPowerUp=0;
			}
			GameManager.sendControlledPlayer (int.Parse (turns [0].Split (":".ToCharArray ()) [0]), int.Parse (turns [0].Split (":".ToCharArray ()) [1]));
			this.turns.Add (this.turns [0]);
			this.turns.RemoveAt (0);

			// The flag is cleared and one more entry is skipped through recursion. Only the inner
			// call starts the timer.
			if(this.serverLostTurn)
			{
				this.serverLostTurn=false;
				this.nextTurn();
			}
			else{
				GameManager.sendTimerStart ();
			}
		}
	}

	public void countdownEnded()
	{
		GameManager.nextTurn ();
	}

	public void setServerLost(bool lost)
	{
		this.serverLostTurn=lost;
	}

	public void removePlayer(int team, int index)
	{
		// Removes the exact "team:index" entry; a missing entry leaves the queue unchanged.
		this.turns.Remove(team+":"+index);
	}

	public IEnumerator WaitToNextLevel()
	{
		// Network messages are paused while the result panel shows for 6 seconds.
		Network.isMessageQueueRunning=false;
		this.sellos.transform.FindChild ("Panel").gameObject.SetActive (true);
		if(PlayerConfig.getIns().consecutiveWins==2){
			this.sellos.transform.FindChild("Conquista").gameObject.SetActive(true);
		}
		else if (PlayerConfig.getIns().consecutiveLooses==2)
			   {
			this.sellos.transform.FindChild("Conquistado").gameObject.SetActive(true);
		}

		yield return new WaitForSeconds (6f);
		// Two wins, two losses, or one of each lead to the menu; any other result goes on to the
		// asteroid.
		if (PlayerConfig.getIns ().consecutiveWins == 2) {
			GameManager.sendGoToMenu ();
		} else if (PlayerConfig.getIns ().consecutiveLooses == 2) {
			GameManager.sendGoToMenu ();
		} else if (PlayerConfig.getIns ().consecutiveWins == 1 && PlayerConfig.getIns ().consecutiveLooses == 1) {
			GameManager.sendGoToMenu ();
		} else {
			GameManager.sendGoToAsteroid ();
		}
	}

	void Effect()
	{
		// Each map object found runs its effect locally and also sends it to the other peer.
		if(GameObject.Find("Atlantis")){
			GameManager.sendSinkUnsink();
			GameObject.Find("Atlantis").GetComponent<AtlantisController>().SinkUnsink();
		}
		
		if(GameObject.Find("Pascua")){
			GameManager.sendErupt();
			GameObject.Find("Pascua").GetComponent<PascuaController>().Erupt();
		}

		if(GameObject.Find("Sahara")){
			GameManager.sendSaharaStorm();
			GameObject.Find("Sahara").GetComponent<PascuaController>().Erupt();
		}
	}
}
