/*
 * Runs a two-peer, turn-based match on Unity's legacy networking, and also a single-player local
 * development mode. Start clears player objects left in the static lists, creates the HUD, and
 * then either enables server logic, creates the client stamp UI, or spawns one challenge player.
 * Most features come as a pair: a public static sender that acts on this peer and sends an RPC
 * through the shared netView, and an [RPC] receiver that repeats the effect on the other peer.
 * Receivers find a player by indexing localPlayers with the ID the sender read from its mirror.
 * Turn changes go from nextTurn to the server's ServerLogic and come back to every peer as
 * controlledPlayer. CleanScene and CleanSceneClient stop the message queue, drop buffered RPCs and
 * empty the shared collections before a scene change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Players whose physics this peer simulates. SpawnLocalPlayer gives each one ID =
	/// localPlayers.Count before adding it, so ID and list index match (first player ID 0 at index
	/// 0). RPC receivers depend on that when they index this list by ID.
	/// </summary>
	public static List<GameObject> localPlayers = new List<GameObject>();
	/// <summary>
	/// Mirrors of the other peer's players, added by SpawnNetworkPlayer in arrival order.
	/// controlledPlayer and insProfeRPC index it directly, so its order must follow the owner's
	/// localPlayers order.
	/// </summary>
	public static List<GameObject> remotePlayers = new List<GameObject>();
	
	/// <summary>
	/// The instance set in Start, so static methods can reach activePlayer and start coroutines.
	/// </summary>
	private static GameManager reference;
	
	/// <summary>
	/// Indexed by (int)PlayerAvatar; RemotePrefabs is indexed by the type number that arrives in
	/// SpawnNetworkPlayer.
	/// </summary>
	public GameObject[] PlayerPrefabs;
	public GameObject[] RemotePrefabs;
	public GameObject level;
	/// <summary>
	/// Spine animation for the screen drops. screenDropsRPC shows it and controlledPlayer hides it
	/// after a turn.
	/// </summary>
	public SkeletonAnimation waterDrops;
	/// <summary>
	/// The manager's own NetworkView. Every static sender routes its RPC through it, so it is null
	/// until Start has run.
	/// </summary>
	public static NetworkView netView;

	private HUDController hud;
	/// <summary>
	/// Bullet mirrors keyed by the sender's bullet id. insBulletID fills it, updateBulletPosID
	/// moves the entries and controlledPlayer empties it each turn. Dictionary.Add throws on a
	/// repeated key, so ids must be unique within a turn.
	/// </summary>
	private static Dictionary<int, GameObject> autoBullets = new Dictionary<int, GameObject>();
	private static AudioSource audioSource;
	
	/// <summary>
	/// The single mirror for bullets sent without an id. A second insBullet overwrites this
	/// reference, and every destruction or explosion RPC destroys the current one.
	/// </summary>
	private GameObject remoteBullet;
	/// <summary>
	/// Set by controlledPlayer to an entry of either list; canPassTurn tests which list holds it.
	/// </summary>
	private GameObject activePlayer;
	public bool localDevelop = true;
	private bool waterDropsOn;
	private GameObject sellos;
	/// <summary>
	/// Turns left before the drops fade. screenDropsRPC resets it to 1 and controlledPlayer
	/// decrements it.
	/// </summary>
	private int waterDropsTurns = 1;

	void Start()
	{
		// These three statics are assigned first because every static helper uses them.
		audioSource = GetComponent<AudioSource>();
		reference = this;

		netView = GetComponent<NetworkView>();

		// The terrain component receives the level before it is enabled.
		GetComponent<TerrainDestruction>().setLevel(level).enabled = true;

		Instantiate(Resources.Load<GameObject>("Abandonar"));
		Instantiate(Resources.Load<GameObject>("InventarioAndroid"));

		// The static lists outlive scene loads, so players from an earlier match are destroyed and
		// the lists emptied before anything new is spawned.
		if(localPlayers.Count != 0)
		{
			foreach(GameObject player in localPlayers)
				GameObject.Destroy(player);
			localPlayers.Clear();
		}

		if(remotePlayers.Count != 0)
		{
			foreach(GameObject player in remotePlayers)
				GameObject.Destroy(player);
			remotePlayers.Clear();
		}

		if(localPlayers.Count != 0)
		{
			foreach(GameObject player in localPlayers)
				GameObject.Destroy(player);
			localPlayers.Clear();
		}

		if(remotePlayers.Count != 0)
		{
			foreach(GameObject player in remotePlayers)
				Destroy(player);
			remotePlayers.Clear();
		}

        // Sending on group 0 is off during setup. The networked branch turns it back on; local
        // development mode leaves it off.
        Network.SetSendingEnabled(0, false);

        if (!localDevelop)
        {
            hud = Instantiate(Resources.Load<GameObject>("HUD")).GetComponent<HUDController>();
            
            // restore RPC msg queue and let different network gamemode shaggy stuff happen
            Network.isMessageQueueRunning = true;
            Network.SetSendingEnabled(0, true);
            
            // Only the server runs ServerLogic. Clients instead create the Sellos object, which
            // sendDerrotaRPC and sendGanadaRPC later rely on.
            if (Network.isServer)
                GetComponent<ServerLogic>().enabled = true;
            else
            {
				sellos = Instantiate(Resources.Load<GameObject>("Sellos"));
            }
        }
        else
        {    
            SpawnLocalDevPlayer(true);

           
            hud = Instantiate(Resources.Load<GameObject>("HUD")).GetComponent<HUDController>();
        }
	}

	/// <summary>
	/// Chooses avatar, weapon, position and, in challenge mode, physics tuning from
	/// RetosController.numReto. Cases 0, 1 and 2 are handled; any other value spawns nothing. The
	/// player is never added to localPlayers, so helpers that loop over that list skip it, and
	/// SceneController.jugador receives its PlayerController.
	/// </summary>
	void SpawnLocalDevPlayer(bool controlled)
	{
		RetosController controller = FindObjectOfType<RetosController>();

		switch(controller.numReto)
		{
		case 0:
			// selectedPlayer is written first because the prefab index is read back from it on the
			// next line.
			PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Foca;
			GameObject foca = Instantiate(PlayerPrefabs[(int)PlayerConfig.getIns().selectedPlayer]);
			
			// localPlayers.Count is 0 here because Start has just emptied the list, so the ID
			// passed is 0.
			foca.GetComponent<PlayerController>().setLevel(level).setControlled(controlled, localPlayers.Count).enabled = true;

            foca.GetComponent<PlayerController>().setWeapon("U-Xplode");

            // Hides the turn indicator, since no other player takes turns here.
            foca.transform.FindChild("Indicador").transform.FindChild("indicador turno-05").gameObject.SetActive(false);
			
			foca.transform.position = new Vector3(-14.91f, -1.5f, 0);
			foca.GetComponent<Collider2D>().enabled = false;

			// PhysicsConfig values are static, so these settings apply to every player until
			// something else overwrites them.
			if(RetosController.modoRetos)
			{
                PhysicsConfig.jumpForce = 3.0f;
                PhysicsConfig.horizontalSpeed = 0.35f;
                PhysicsConfig.verticalSpeed = 0.30f;
			}

			FindObjectOfType<SceneController>().jugador = foca.GetComponent<PlayerController>();
			break;
		case 1:
			PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Perro;

			// Spawned 15 units to the right of this manager's x, at y 0.
			GameObject perro = Instantiate(PlayerPrefabs[(int)PlayerConfig.getIns().selectedPlayer],
			                new Vector3(transform.position.x + 15, 0, 0), Quaternion.identity);
			
			perro.GetComponent<PlayerController>().setLevel(level).setControlled(controlled, localPlayers.Count).enabled = true;

			perro.transform.FindChild("UI").gameObject.SetActive(false);
			perro.transform.FindChild("Indicador").transform.FindChild("indicador turno-05").gameObject.SetActive(false);

			if(RetosController.modoRetos)
			{
				perro.transform.localScale *= 1.5f;
				PhysicsConfig.jumpForce = 3.7f;
                PhysicsConfig.horizontalSpeed = 0.60f;
                PhysicsConfig.verticalSpeed = 0.55f;
			}
			FindObjectOfType<SceneController>().jugador = perro.GetComponent<PlayerController>();
			break;
		case 2:
			PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Tako;
			GameObject tako = Instantiate(PlayerPrefabs[(int)PlayerConfig.getIns().selectedPlayer]);
			
			tako.GetComponent<PlayerController>().setLevel(level).setControlled(controlled, localPlayers.Count).enabled = true;
            
			tako.GetComponent<PlayerController>().setWeapon("UltraMasterDuster");

			tako.transform.FindChild("UI").gameObject.SetActive(false);
			tako.transform.FindChild("Indicador").transform.FindChild("indicador turno-05").gameObject.SetActive(false);

			if(RetosController.modoRetos)
			{
				tako.transform.localScale *= 1.5f;
                PhysicsConfig.jumpForce = 5.0f;
                PhysicsConfig.horizontalSpeed = 1.5f;
                PhysicsConfig.verticalSpeed = 1.0f;
			}

			FindObjectOfType<SceneController>().jugador = tako.GetComponent<PlayerController>();
			break;
		}
	}

	/// <summary>
	/// Creates one player this peer controls. A view ID is allocated before instantiation so the
	/// same ID can be attached here and sent to the other peer.
	/// </summary>
	public void SpawnLocalPlayer(bool controlled, Vector3 pos, PlayerAvatar type)
	{
		NetworkViewID newView = Network.AllocateViewID();

		//instantiate prefab
		GameObject localPlayer = Instantiate(PlayerPrefabs[(int)type], pos, Quaternion.identity);

		//init netview
		localPlayer.AddComponent<NetworkView>().viewID = newView;
		
		//init controller
		localPlayer.GetComponent<PlayerController>().setLevel(level).setControlled(controlled, localPlayers.Count).enabled = true;

		// OthersBuffered makes the server keep this call and replay it to peers that connect
		// later. CleanScene removes such buffered calls through RemoveRPCs. The ID sent is the
		// index this player is about to take in localPlayers.
		if (Network.peerType != NetworkPeerType.Disconnected) {
			netView.RPC("SpawnNetworkPlayer", RPCMode.OthersBuffered, newView, Network.player, localPlayers.Count, (int)type);
		}

		localPlayers.Add(localPlayer);
	}

	/// <summary>
	/// Only the server sends this; on a client the call does nothing. The receiving peer spawns the
	/// player as its own local player, using its own selectedPlayer.
	/// </summary>
	public void SpawnOponentPlayer(Vector3 pos)
	{
		if (Network.peerType == NetworkPeerType.Server)
		{
			netView.RPC("SpawnOponentPlayerRPC", RPCMode.OthersBuffered, pos.x, pos.y);
		}
	}
	
	[RPC]
	void SpawnNetworkPlayer(NetworkViewID nID, NetworkPlayer player, int ID, int type)
	{
		GameObject remotePlayer = GameObject.Instantiate(RemotePrefabs[type]);
		
		remotePlayer.AddComponent<NetworkView>().viewID = nID;
		// Stores the owner's list index, so calls such as bulletHit can send it back and the owner
		// can index localPlayers with it.
		remotePlayer.GetComponent<RemotePlayerController>().setID(ID);

		remotePlayers.Add(remotePlayer);
	}

	[RPC]
	void SpawnOponentPlayerRPC(float posX, float posY)
	{
		SpawnLocalPlayer(false, new Vector3(posX, posY), PlayerConfig.getIns().selectedPlayer);
	}

	/// <summary>
	/// Server-side callback when a client leaves: the match is closed, the host unregistered, the
	/// scene cleared, and the Menu scene loaded.
	/// </summary>
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		Network.Disconnect();
		MasterServer.UnregisterHost();
		CleanScene();
		
		Application.LoadLevel("Menu");
	}
	
	/// <summary>
	/// Client-side counterpart: the scene is cleared and the Menu scene loaded.
	/// </summary>
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		CleanScene();
		
		Application.LoadLevel("Menu");
	}
	
	/// <summary>
	/// Receiver for the radius overload of sendDestructionInfo. It removes the mirrored bullet and
	/// carves the same terrain as the sender.
	/// </summary>
	[RPC]
	void destroyLevel(float posx, float posy, float uvx, float uvy, int blastRad)
	{
		GameObject.Destroy(remoteBullet);
		remoteBullet = null;
		TerrainDestruction.DestroyRadius(new Vector2(posx, posy), new Vector2(uvx, uvy), blastRad);
	}

	[RPC]
	void destroyLevelLaserVertical(float uvx, float uvy)
	{
		GameObject.Destroy(remoteBullet);
		remoteBullet = null;
		TerrainDestruction.DestroyLaserVertical(new Vector2(uvx, uvy));
	}

	/// <summary>
	/// Receiver for the single-argument sendDestructionInfo, which updatePlant also uses.
	/// </summary>
	[RPC]
	void destroyLevelSquare(float uvx,float uvy)
	{
		GameObject.Destroy(remoteBullet);
		remoteBullet = null;
		TerrainDestruction.DestroySquare(new Vector2(uvx, uvy));
	}

	[RPC]
	void destroyLevelLaserHorizontal(float uvx, float uvy, bool right)
	{
		GameObject.Destroy(remoteBullet);
		remoteBullet = null;
		TerrainDestruction.DestroyLaserHorizontal(new Vector2(uvx, uvy), right);
	}
	
	//	sends physical explosion feedback to all clients registered in local players list
	[RPC]
	void updateExplosion(float posX, float posY, int blastRad, int blastForce, string name)
	{
		// Runs on the peer that did not fire. It repeats the damage and knockback of
		// updateExplosionPhysics on this peer's players only, because each peer simulates only its
		// own.
		if (remoteBullet != null)
		{
			GameObject.Destroy(remoteBullet);
			remoteBullet = null;
		}
	
		// name must end in "(Clone)", which is stripped to find the weapon entry; for example
		// "U-Xplode(Clone)" becomes "U-Xplode".
		string weapon = name.Remove(name.Length - "(Clone)".Length);
		SoundManager.PlayExplosion();

		foreach (GameObject player in localPlayers) 
		{
			// blastRad * 2 is integer math before the float division, so a radius of 150 gives a
			// reach of 3.0 world units.
			if (Vector3.Distance(player.transform.position, new Vector3(posX, posY)) <= blastRad * 2 / 100f) 
			{	
				audioSource.clip = WeaponController.weapons[weapon].hit;
				audioSource.Play();

				player.GetComponent<PlayerController>().doDamage(WeaponController.weapons[weapon].damage);		
				
				// The check uses the full object name. Names containing "U-" push the player to
				// the wall and those containing "Mr" call mrPina. Any other weapon knocks the
				// player diagonally upward, away from the blast.
				if (name.Contains("U-"))
				player.GetComponent<PlayerController>().toTheWall();
				else if (name.Contains("Mr"))
				player.GetComponent<PlayerController>().mrPina();
				else
				{
					// Example: blast at x 2, player at x 3, so the velocity is (0.5, 0.5) ×
					// blastForce, up and to the right. A player exactly at the blast's x is pushed
					// left.
					if(posX < player.transform.position.x)
						player.GetComponent<PlayerController>().setSpeed(new Vector3(0.5f, 0.5f) * WeaponController.weapons[weapon].blastForce);
					else
						player.GetComponent<PlayerController>().setSpeed(new Vector3(-0.5f, 0.5f) * WeaponController.weapons[weapon].blastForce);
					
					player.GetComponent<PlayerController>().setState(PlayerState.Freefall);
				}
					
			}
		}
	}

	[RPC]
	void insBullet(string name)
	{
		// The copy is purely visual. Removing BulletBehaviour and Rigidbody2D means it only
		// follows updateBulletPos. The "RemoteBullet" tag keeps it out of the "Bullet" searches in
		// canPassTurn and controlledPlayer. It waits at a fixed spot until the first position
		// update arrives.
		remoteBullet = Instantiate(WeaponController.weapons[name].Bullet, new Vector3(25,15,0), Quaternion.identity);
		remoteBullet.tag = "RemoteBullet";
		Destroy(remoteBullet.GetComponent<BulletBehaviour>());
		Destroy(remoteBullet.GetComponent<Rigidbody2D>());
	}

	[RPC]
	void updateBulletPos(float x, float y, float rotX, float rotY, float rotZ)
	{
		// Position updates that arrive before insBullet, or after the mirror is destroyed, are
		// dropped.
		if (remoteBullet != null)
		{
			remoteBullet.transform.position = new Vector3(x,y);
			remoteBullet.transform.rotation = Quaternion.Euler(rotX, rotY, rotZ);
		}
	}

	[RPC]
	void updateBulletPosID(float x, float y, int id)
	{
		// Ids with no mirror are ignored.
		if(autoBullets.ContainsKey(id))
		{
			autoBullets[id].transform.position = new Vector3(x, y, 0);
		}
	}

	/// <summary>
	/// Sent unbuffered to Others, so peers that join later never receive it.
	/// </summary>
	public static void instantiateBullet(string name)
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("insBullet", RPCMode.Others, name);
		}
	}

	[RPC]
	void insBulletID(string name, int id)
	{
		GameObject bullet = Instantiate(WeaponController.weapons[name].Bullet, new Vector3(25,15,-0.1f), Quaternion.identity);
		Destroy(bullet.GetComponent<BulletBehaviour>());
		Destroy(bullet.GetComponent<Rigidbody2D>());
		bullet.tag = "RemoteBullet";
		autoBullets.Add(id, bullet);
	}

	public static void instantiateBulletID(string name, int id)
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("insBulletID", RPCMode.Others, name, id);
		}
	}

	/// <summary>
	/// The rotation travels as Euler angles and is rebuilt on the receiver with Quaternion.Euler.
	/// </summary>
	public static void sendBulletPos(Vector2 pos, Quaternion rot)
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("updateBulletPos", RPCMode.Others, pos.x, pos.y, rot.eulerAngles.x, rot.eulerAngles.y, rot.eulerAngles.z);
		}
	}

	public static void sendBulletPosID(Vector2 pos, int id)
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("updateBulletPosID", RPCMode.Others, pos.x, pos.y, id);
		}
	}

	public static void sendDestructionInfo(Vector2 pos, Vector2 uvs, int blastRad)
	{
        if(Network.peerType != NetworkPeerType.Disconnected)
        {
            //send level to destroy
            netView.RPC("destroyLevel", RPCMode.Others, pos.x, pos.y, uvs.x, uvs.y, blastRad);
        }
	}

	/// <summary>
	/// vert picks the vertical or the horizontal laser RPC; right is used only in the horizontal
	/// case.
	/// </summary>
	public static void sendDestructionInfo(Vector2 uvs, bool vert, bool right)
	{
		if(vert)
		{
			if(Network.peerType != NetworkPeerType.Disconnected)
			{
				netView.RPC("destroyLevelLaserVertical", RPCMode.Others, uvs.x, uvs.y);
			}
		}
		else
		{
			if(Network.peerType != NetworkPeerType.Disconnected)
			{
				netView.RPC("destroyLevelLaserHorizontal", RPCMode.Others, uvs.x, uvs.y, right);
			}
		}
	}

	public static void sendDestructionInfo(Vector2 uvs)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("destroyLevelSquare", RPCMode.Others, uvs.x, uvs.y);
		}
	}

	/// <summary>
	/// The firing peer sends updateExplosion first, then applies the same damage, sound and
	/// knockback to its own localPlayers. The other peer's players are handled by the receiver on
	/// their owner.
	/// </summary>
	public static void updateExplosionPhysics(int blastRadius, int blastForce, Vector3 pos, string name)
	{
        //Physic feedback
        if (Network.peerType != NetworkPeerType.Disconnected) {
			netView.RPC("updateExplosion", RPCMode.Others, pos.x, pos.y, blastRadius, blastForce, name);
		}
			
       string weapon = name.Remove(name.Length - "(Clone)".Length);
	   SoundManager.PlayExplosion();

        foreach (GameObject player in localPlayers) {
			if (Vector3.Distance(player.transform.position, pos) <= blastRadius * 2 / 100f) {					
				player.GetComponent<PlayerController>().doDamage(WeaponController.weapons[weapon].damage);		
				
				audioSource.clip = WeaponController.weapons[weapon].hit;
				audioSource.Play();

				if (name.Contains("U-"))
					player.GetComponent<PlayerController>().toTheWall();
				else if (name.Contains("Mr"))
					player.GetComponent<PlayerController>().mrPina();
				else {
					if (pos.x < player.transform.position.x)
						player.GetComponent<PlayerController>().setSpeed(new Vector3(0.5f, 0.5f) * WeaponController.weapons[weapon].blastForce);
					else
						player.GetComponent<PlayerController>().setSpeed(new Vector3(-0.5f, 0.5f) * WeaponController.weapons[weapon].blastForce);
					
					player.GetComponent<PlayerController>().setState(PlayerState.Freefall);
				}
			}
        }
	}

	[RPC]
	void setDancingRPC(float posX, float posY, int blastRad)
	{
		{
			// Receiver for setDancing: this peer's players within reach are damaged and set
			// dancing.
			if (remoteBullet != null)
			{
				GameObject.Destroy(remoteBullet);
				remoteBullet = null;
			}
			
			foreach (GameObject player in localPlayers)
			{
				if (Vector3.Distance(player.transform.position, new Vector3(posX, posY)) <= blastRad * 2 / 100f)
				{
					player.GetComponent<PlayerController>().doDamage(WeaponController.weapons["U-Surprise"].damage);
					player.GetComponent<PlayerController>().setDancing();
				}
			}
		}
	}

	/// <summary>
	/// Counts players in reach from both lists, but only changes local ones; the RPC handles the
	/// rest on their owner. If anyone was hit, the hit sound plays on both peers and the turn
	/// passes after a 3-second wait. Otherwise the turn passes at once.
	/// </summary>
	public static void setDancing(int blastRadius, Vector3 pos)
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("setDancingRPC", RPCMode.Others, pos.x, pos.y, blastRadius);
		}
		
		int count = 0;

		foreach (GameObject player in localPlayers)
		{
			if (Vector3.Distance(player.transform.position, pos) <= blastRadius * 2 / 100f)
			{
				count++;
				
				player.GetComponent<PlayerController>().setDancing();
				player.GetComponent<PlayerController>().doDamage(WeaponController.weapons["U-Surprise"].damage);
			}
		}

		foreach (GameObject player in remotePlayers)
		{
			if (Vector3.Distance(player.transform.position, pos) <= blastRadius * 2 / 100f)
			{
				count++;
			}
		}
		
		if(count != 0)
		{
			audioSource.clip = WeaponController.weapons["U-Surprise"].hit;
			audioSource.Play();

			sendSound("U-Surprise", 2);

			// A static method cannot start a coroutine, so the instance saved in Start runs it.
			reference.StartCoroutine(reference.WaitForDancers());
		}
		else
		{
			nextTurn();
		}
	}

	IEnumerator WaitForDancers()
	{
		yield return new WaitForSeconds(3);
		nextTurn();
	}

	[RPC]
	void updateMelee(int id, float dirx, float diry, float posX, float posY)
	{
		// The position is applied only when both coordinates are non-zero.
		if (posX != 0 && posY != 0)
			localPlayers[id].transform.position = new Vector3(posX, posY, localPlayers[id].transform.position.z);
		
		localPlayers[id].GetComponent<PlayerController>().setFreeFall();
		localPlayers[id].GetComponent<PlayerController>().setSpeed(new Vector3(dirx, diry));
		localPlayers[id].GetComponent<PlayerController>().doDamage(WeaponController.weapons["SpartanKick"].damage);
	}

	/// <summary>
	/// The tag decides the path. A "Player" is moved, launched and damaged here. A "RemotePlayer"
	/// is forwarded by ID to its owner, which runs updateMelee. Any other tag does nothing.
	/// </summary>
	public static void updateMeleePhysics(GameObject player, Vector3 dir, Vector3 firePos)
	{
		if (player.tag == "Player") {
			if (firePos != Vector3.zero)
				player.transform.position = firePos;
	
			player.GetComponent<PlayerController>().setSpeed(new Vector3(dir.x, dir.y));
			player.GetComponent<PlayerController>().setFreeFall();
			player.GetComponent<PlayerController>().doDamage(WeaponController.weapons["SpartanKick"].damage);
		} else if(Network.peerType != NetworkPeerType.Disconnected && player.tag == "RemotePlayer") {
			netView.RPC("updateMelee", RPCMode.Others, player.GetComponent<RemotePlayerController>().getID(), dir.x, dir.y, firePos.x, firePos.y);
		}
	}

	[RPC]
	void updateBluff(int id, int dir, float timeout)
	{
		localPlayers[id].GetComponent<PlayerController>().setConstantSpeedWTimeOut(dir, timeout);
	}

	/// <summary>
	/// Only forwards to the owner; the caller must apply the effect to a local player itself.
	/// </summary>
	public static void updateBluffPhysics(int id, int dir, float timeout)
	{
		if (Network.peerType != NetworkPeerType.Disconnected) {
			netView.RPC("updateBluff", RPCMode.Others, id, dir, timeout);
		}
	}

	/// <summary>
	/// Sinking switches this peer's players to underwater gravity; riseAtlantis switches them back.
	/// Remote mirrors are left to their owner.
	/// </summary>
	void sinkAtlantis()
	{
		GameObject.Find("Atlantis").GetComponent<AtlantisController>().Sink();

        foreach(GameObject player in localPlayers)
        {
            player.GetComponent<PlayerController>().setGravity(PhysicsConfig.underWaterGravity);
        }
	}

	void riseAtlantis()
	{
		GameObject.Find("Atlantis").GetComponent<AtlantisController>().Unsink();

        foreach(GameObject player in localPlayers)
        {
            player.GetComponent<PlayerController>().setGravity(PhysicsConfig.gravity);
        }
	}

	[RPC]
	void spawnTestlaRPC(float x, float y)
	{
		Instantiate(Resources.Load<GameObject>("Tesla"), new Vector3(x,y), Quaternion.identity);
	}

	public static void spawnTesla(Vector3 position)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("spawnTestlaRPC", RPCMode.Others, position.x, position.y);
	}

	public static void spawnThaitan(Vector3 position, bool isLookingRight)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("spawnThai", RPCMode.Others, position.x, position.y, isLookingRight);
	}

	[RPC]
	void spawnThai(float x, float y, bool isLookingRight)
	{
		GameObject thai = Instantiate(Resources.Load<GameObject>("Thaitan"), new Vector3(x,y), Quaternion.identity);
		// The copy is created not working, and only then is addListener called.
		thai.GetComponent<ThaitanBehaviour>().setNotWorking().addListener();
	}

	public static void DestroyBullet()
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("destroyBullet", RPCMode.Others);
	}

	[RPC]
	void destroyBullet()
	{
		if (remoteBullet)
			GameObject.Destroy(remoteBullet);
	}

	[RPC]
	void StartTimer()
	{
		hud.StartCountDown();
	}

	[RPC]
	void stopTimerNow()
	{
		hud.StopCountDown();
	}

	/// <summary>
	/// RPCMode.All runs the receiver on the sender too, so both HUDs stop together. sendTimerStart
	/// and setInvasorRPC work the same way. Nothing happens while disconnected.
	/// </summary>
	public static void stopTimer()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("stopTimerNow", RPCMode.All);
	}

	[RPC]
	void setInvasor(string otherUser)
	{
		PlayerConfig.getIns().usuarioVsNombre = otherUser;
	}

	public static void setInvasorRPC(string usuarioInvasor)
	{
		print ("Se envio el nombre de usuario");
        if (Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("setInvasor", RPCMode.All, usuarioInvasor);
	}

	public static void sendTimerStart()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("StartTimer", RPCMode.All);
		}
	}

	/// <summary>
	/// A client's nextTurn sends this to the server, where ServerLogic advances the turn.
	/// </summary>
	[RPC]
	public void restartTimerNow()
	{
		// acknowledge new turn from server-side
		
		if (Network.isServer)
		{
			GetComponent<ServerLogic>().nextTurn();
		}
	}
	
	/// <summary>
	/// Outside challenge mode, every local player holding an absorbed shot fires it, and then every
	/// local player is reset. A client then asks the server to advance; a server advances its own
	/// ServerLogic. In challenge mode the players are only reset.
	/// </summary>
	public static void nextTurn()
	{
        if(!RetosController.modoRetos)
        {
            foreach (GameObject localPlayer in localPlayers)
            {
                if (localPlayer.GetComponent<PlayerController>().getHasAbsorved())
                {
                    localPlayer.GetComponent<PlayerController>().fireAbsorved();
                }
            }

            foreach (GameObject localPlayer in localPlayers)
            {
                localPlayer.GetComponent<PlayerController>().reset();
            }
	
            if (Network.peerType != NetworkPeerType.Disconnected && Network.isClient)
            {
                netView.RPC("restartTimerNow", RPCMode.Server);
            }

            if (Network.isServer)
            {
                Camera.main.GetComponent<ServerLogic>().nextTurn();
            }
        }
        else
        {
			foreach(GameObject localPLayer in localPlayers)
			{
				localPLayer.GetComponent<PlayerController>().reset();
			}
        }
	}

	/// <summary>
	/// Sent to All, so it runs on both peers. It clears per-turn state, notifies bullets and
	/// players that the turn passed, and takes control from every local player. Team 1 belongs to
	/// the server and team 2 to the client. Example: team 2, index 1 gives the client control of
	/// localPlayers[1], while the server sets activePlayer to remotePlayers[1].
	/// </summary>
	[RPC]
	public void controlledPlayer(int team, int index)
	{
		foreach (KeyValuePair<int, GameObject> kvp in autoBullets)
		{
			GameObject.Destroy(kvp.Value);
		}
		autoBullets.Clear();
		
		// After screenDropsRPC sets the counter to 1, the next turn decrements it to 0 and the
		// turn after that hides the drops. While the drops are off the counter keeps falling below
		// zero until screenDropsRPC resets it.
		if ((waterDropsTurns == 0) && waterDropsOn)
		{
			waterDrops.AnimationName = "desaparicion";
			waterDropsOn = false;
		}
		else
		{
			waterDropsTurns--;
		}

		foreach(GameObject bullet in GameObject.FindGameObjectsWithTag("Bullet"))
		{
			// Only this peer's live bullets carry the "Bullet" tag; mirrors are tagged
			// "RemoteBullet".
			bullet.GetComponent<BulletBehaviour>().OnTurnedPassed();
		}
		
		foreach (GameObject player in localPlayers)
		{
			player.GetComponent<PlayerController>().turnPassed();
		}
		
		foreach(GameObject player in localPlayers)
		{
			player.GetComponent<PlayerController>().setControlled(false, -1);
		}
		
		if ((team == 1 && Network.isServer) || (team == 2 && Network.isClient))
		{
			activePlayer = localPlayers[index];
			localPlayers[index].GetComponent<PlayerController>().setControlled(true, -1);
		}
		else if ((team == 1 && Network.isClient) || (team == 2 && Network.isServer))
		{
			activePlayer = remotePlayers[index];
		}
	}

	/// <summary>
	/// Goes to All, so the sender also runs controlledPlayer.
	/// </summary>
	public static void sendControlledPlayer(int team, int playerIndex)
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("controlledPlayer", RPCMode.All, team, playerIndex);
		}
	}

	/// <summary>
	/// Returns null until the first controlledPlayer has run.
	/// </summary>
	public GameObject getActivePlayer()
	{
		return activePlayer;
	}

	/// <summary>
	/// Whether the Profe's exit or a player leaving the map passes the turn: not in the other side's
	/// turn (that side passes it), nor while a burst shell (a bullet left without its body) is still
	/// waiting to pass it.
	/// </summary>
	public static bool canPassTurn()
	{
		// A missing Rigidbody2D converts to false, so one body-less "Bullet" blocks the turn pass.
		foreach (GameObject bullet in GameObject.FindGameObjectsWithTag("Bullet"))
		{
			if (!bullet.GetComponent<Rigidbody2D>())
				return false;
		}
		// Requires Start to have set reference. Before any turn is assigned, activePlayer is null
		// and the result is true unless remotePlayers holds a null entry.
		return !remotePlayers.Contains(reference.activePlayer);
	}

	[RPC]
	void hadesFallingRPC(int id)
	{
		localPlayers[id].GetComponent<PlayerController>().setHadesFalling();
	}

	/// <summary>
	/// setStinky, setTurnLost, setSpit, setAbsorver and powerUp follow the same split. A "Player"
	/// is affected here; a "RemotePlayer" is forwarded by ID to its owner, which indexes
	/// localPlayers.
	/// </summary>
	public static void HadesFalling(GameObject player)
	{
		if(player.tag == "Player")
		{
			player.GetComponent<PlayerController>().setHadesFalling();
		}

		if(player.tag == "RemotePlayer" && Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("hadesFallingRPC", RPCMode.Others, player.GetComponent<RemotePlayerController>().getID());
		}
	}

	[RPC]
	void setStinkyRPC(int id)
	{
		localPlayers[id].GetComponent<PlayerController>().setStinking();
	}

	public static void setStinky(GameObject player)
	{
		if(player.tag == "Player")
		{
			player.GetComponent<PlayerController>().setStinking();
		}

		if(player.tag == "RemotePlayer" && Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("setStinkyRPC", RPCMode.Others, player.GetComponent<RemotePlayerController>().getID());
		}
	}

	[RPC]
	void setConfusedRPC(int id)
	{
		localPlayers[id].GetComponent<PlayerController>().setConfused();
		localPlayers[id].GetComponent<SkeletonAnimation>().loop = false;
		localPlayers[id].GetComponent<SkeletonAnimation>().AnimationName = "Hit_XTR-5";
		localPlayers[id].GetComponent<PlayerController>().doDamage(WeaponController.weapons["Machete"].damage);
	}

	/// <summary>
	/// Unlike its siblings, the else branch forwards any tag other than "Player". Such objects must
	/// therefore have a RemotePlayerController.
	/// </summary>
	public static void setConfused(GameObject player)
	{
		if(player.tag == "Player")
		{
			player.GetComponent<PlayerController>().setConfused();
			player.GetComponent<SkeletonAnimation>().loop = false;
			player.GetComponent<SkeletonAnimation>().AnimationName = "Hit_XTR-5";
			player.GetComponent<PlayerController>().doDamage(WeaponController.weapons["Machete"].damage);
		}
		else if(Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("setConfusedRPC", RPCMode.Others, player.GetComponent<RemotePlayerController>().getID());
		}
	}

	/// <summary>
	/// Puts the terrain back when the application quits.
	/// </summary>
	public void OnApplicationQuit()
	{
		TerrainDestruction.RestoreLevel();
	}

	[RPC]
	void screenDropsRPC()
	{
		// Works as relay and receiver. setScreenDrops sends only, so the sender sees drops through
		// an echo. Peer A calls it; B, whose drops are off, echoes back and turns them on. A
		// receives the echo, echoes again and turns them on. B then has drops on and sends nothing
		// more.
		if(Network.peerType != NetworkPeerType.Disconnected && !waterDropsOn)
		{
			netView.RPC("screenDropsRPC", RPCMode.Others);
		}

		if(!waterDropsOn)
		{
			waterDrops.skeleton.SetToSetupPose();
			waterDrops.state.ClearTracks();
			
			waterDropsOn = true;
			waterDropsTurns = 1;
			
			// On the level named Atlantis_PL the drops appear only while its parent's
			// AtlantisController is not underwater; on any other level they always appear.
			if(level.name == "Atlantis_PL" && !level.transform.parent.gameObject.GetComponent<AtlantisController>().isUnderWater)
			{
				waterDrops.AnimationName = "aparicion";
			}
			else
			{
				if(level.name != "Atlantis_PL")
					waterDrops.AnimationName = "aparicion";
			}
		}
	}

	public static void setScreenDrops()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("screenDropsRPC", RPCMode.Others);
	}

	[RPC]
	void teslaRPC()
	{
		// Receiver: a thunder visual and electrification for each of this peer's players.
		// fireTesla draws thunder only over remote mirrors, so each struck player shows thunder on
		// both peers but is electrified only by its owner.
		foreach(GameObject player in localPlayers)
		{
			insThunder(player);
			
			player.GetComponent<PlayerController>().electrify();
		}
	}

	public static void fireTesla()
	{
		foreach(GameObject player in remotePlayers)
		{
			insThunder(player);
		}

		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("teslaRPC", RPCMode.Others);
	}

	[RPC]
	void protonElectRPC(int id)
	{
		localPlayers[id].GetComponent<PlayerController>().electrify();
	}

	public static void protonElect(int id)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("protonElectRPC", RPCMode.Others, id);
	}

	public static void insThunder(GameObject player)
	{
		// The bolt spawns 19.5 units above the player.
		Instantiate(Resources.Load<GameObject>("Rayo Vertical"), player.transform.position + Vector3.up * 19.5f, Quaternion.identity);
	}

	[RPC]
	void setTurnLostRPC(int id)
	{
		localPlayers[id].GetComponent<PlayerController>().setTurnLost();
	}

	public static void setTurnLost(GameObject player)
	{
		if(player.tag == "Player")
		{
			player.GetComponent<PlayerController>().setTurnLost();
		}

		if(player.tag == "RemotePlayer" && Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("setTurnLostRPC", RPCMode.Others, player.GetComponent<RemotePlayerController>().getID());
		}
	}

	[RPC]
	void setBlindRPC(int id)
	{
		Instantiate(Resources.Load<GameObject>("Polvo"), localPlayers[id].transform.position, Quaternion.identity).GetComponent<PolvoController>().setColor();
		localPlayers[id].GetComponent<PlayerController>().setBlind();
		localPlayers[id].GetComponent<PlayerController>().doDamage(WeaponController.weapons["MasterDuster"].damage);
	}

	public static void setBlind(GameObject player)
	{
		// The dust visual is created for any tag and mirrored through insPolvoRPC. Only a "Player"
		// is blinded and damaged here; a "RemotePlayer" is forwarded to its owner.
		insPolvo(player);
		if(player.tag == "Player")
		{
			player.GetComponent<PlayerController>().setBlind();
			player.GetComponent<PlayerController>().doDamage(WeaponController.weapons["MasterDuster"].damage);
		}

		if(player.tag == "RemotePlayer" && Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("setBlindRPC", RPCMode.Others, player.GetComponent<RemotePlayerController>().getID());
		}
	}

	[RPC]
	void insPolvoRPC(Vector3 pos)
	{
		Instantiate(Resources.Load<GameObject>("Polvo"), pos, Quaternion.identity).GetComponent<PolvoController>().setColor();
	}

	public static void insPolvo(GameObject player)
	{
		Instantiate(Resources.Load<GameObject>("Polvo"), player.transform.position, Quaternion.identity).GetComponent<PolvoController>().setColor();

		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("insPolvoRPC", RPCMode.Others, player.transform.position);
	}

	[RPC]
	void bulletHitRPC(int id, string name, float posX)
	{
		localPlayers[id].GetComponent<PlayerController>().doDamage(WeaponController.weapons[name].damage);

		// -1000 means no shot position. Otherwise the player turns to face the shooter (rotation
		// 180 when the shot is to its left, 0 when to its right); an equal x leaves the rotation
		// as it was.
		if(posX != -1000)
		{
			if(posX < localPlayers[id].transform.position.x)
			{
				localPlayers[id].transform.SetRotY(180);
			}
			
			if(posX > localPlayers[id].transform.position.x)
			{
				localPlayers[id].transform.SetRotY(0);
			}
		}

		SkeletonAnimation anim = localPlayers[id].GetComponent<SkeletonAnimation>();

		anim.AnimationName = "Nada";
		anim.skeleton.SetToSetupPose();
		// Only non-"XTR-5" weapons set track 100 to "Hit_" + name. Splash weapons then overwrite
		// that track with "Hit_XTR-5"; every other weapon also plays "Hit_" + name on track 110.
		// Example: "XTR-5" plays only on track 110.
		if(name != "XTR-5")
		anim.state.SetAnimation(100, "Hit_" + name, false);

		if(name.Contains("Splash"))
			anim.state.SetAnimation(100, "Hit_XTR-5", false);
		else
			anim.state.SetAnimation(110, "Hit_" + name, false);

		audioSource.clip = WeaponController.weapons[name].hit;
		audioSource.Play();
	}


	public static void bulletHit(GameObject player, string name, float posX)
	{
		string weapon;
		
		// Any name containing "XTR" maps to "XTR-5"; any other name must end in "(Clone)". The
		// stripped name is what goes to the receiver, which looks it up directly.
		if(name.Contains("XTR"))
			weapon = "XTR-5";
		else
            weapon = name.Remove(name.Length - "(Clone)".Length);
		
		if(player.tag == "Player")
		{
			player.GetComponent<PlayerController>().doDamage(WeaponController.weapons[weapon].damage);

			if(posX != -1000)
			{
				if(posX < player.transform.position.x)
				{
					player.transform.SetRotY(180);
				}

				if(posX > player.transform.position.x)
				{
					player.transform.SetRotY(0);
				}
			}

			SkeletonAnimation anim = player.GetComponent<SkeletonAnimation>();
			
			anim.skeleton.SetToSetupPose();
			if(weapon != "XTR-5")
			anim.state.SetAnimation(100, "Hit_" + weapon, false);

			if(weapon.Contains("Splash"))
				anim.state.SetAnimation(100, "Hit_XTR-5", false);
			else
				anim.state.SetAnimation(110, "Hit_" + weapon, false);
			
			audioSource.clip = WeaponController.weapons[weapon].hit;
			audioSource.Play();
		}
		if(player.tag == "RemotePlayer" && Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("bulletHitRPC", RPCMode.Others, player.GetComponent<RemotePlayerController>().getID(), weapon,posX);
		}
	}

	/// <summary>
	/// Finds the nearest local player and the nearest remote player within rad * 2 / 100. A remote
	/// player counts only when strictly closer than the nearest local one. Example: rad 100 gives a
	/// reach of 2; a local player at 1.5 and a remote at 1.0 picks the remote one, while a tie goes
	/// to the local player.
	/// </summary>
	public static void updatePlant(int rad, Vector3 position, Vector2 uvs)
	{
		int localIndex = -1;
		int remoteIndex = -1;
		float localDist = float.MaxValue;
		float remoteDist = float.MaxValue;
		
		for(int i = 0; i < localPlayers.Count; i++)
		{
			float dist = Vector3.Distance(localPlayers[i].transform.position, position);
			if(dist <= rad * 2 / 100f && dist < localDist)
			{
				localDist = dist;
				localIndex = i;
			}
		}
		
		for(int i = 0; i < remotePlayers.Count; i++)
		{
			float dist = Vector3.Distance(remotePlayers[i].transform.position, position);
			if(dist <= rad * 2 / 100f && dist < remoteDist && dist < localDist)
			{
				remoteDist = dist;
				remoteIndex = i;
			}
		}
		
		SoundManager.PlayExplosion();
		sendSoundManager("Explosion");

		if (localIndex != -1 && remoteIndex == -1) 
		{
			RaycastHit info;
			// The terrain square under the chosen player is found by casting forward, and its
			// texture coordinate is carved here and on the other peer.
			Physics.Raycast(localPlayers[localIndex].transform.position, Vector3.forward, out info);

			TerrainDestruction.DestroySquare(info.textureCoord);
			sendDestructionInfo(info.textureCoord);

			localPlayers[localIndex].GetComponent<PlayerController>().plantEaten();
			localPlayers[localIndex].GetComponent<PlayerController>().doDamage(WeaponController.weapons["U-Plant"].damage);

			if(Network.peerType != NetworkPeerType.Disconnected)
			{
				// The ground plant object is spawned only on the other peer. Each of this method's
				// branches shows it on the peer that does not own the eaten player.
				netView.RPC("insPlant", RPCMode.Others, localPlayers[localIndex].transform.position.x, localPlayers[localIndex].transform.position.y);
			}
		}
		else if(remoteIndex != -1)
		{
			RaycastHit info;
			Physics.Raycast(remotePlayers[remoteIndex].transform.position, Vector3.forward, out info);

			TerrainDestruction.DestroySquare(info.textureCoord);
			sendDestructionInfo(info.textureCoord);

			if(Network.peerType != NetworkPeerType.Disconnected)
			{
				// The owner applies damage and then sends insPlant back to this peer.
				netView.RPC("updatePlantRPC", RPCMode.Others, remotePlayers[remoteIndex].GetComponent<RemotePlayerController>().getID());
			}
		}
	}

	[RPC]
	void updatePlantRPC(int id)
	{
		localPlayers[id].GetComponent<PlayerController>().doDamage(WeaponController.weapons["U-Plant"].damage);
		localPlayers[id].GetComponent<PlayerController>().plantEaten();

		if(Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("insPlant", RPCMode.Others, localPlayers[id].transform.position.x, localPlayers[id].transform.position.y);
		}
	}
	
	[RPC]
	void insPlant(float posX, float posY)
	{
		Vector3 pos = new Vector3(posX, posY, -0.1f);
		Instantiate(Resources.Load<GameObject>("U-Plant Piso"), pos, Quaternion.identity);
	}

	[RPC]
	void setAbsorvedRPC(int id, float posX)
	{
		localPlayers[id].GetComponent<PlayerController>().absorved(posX);
		localPlayers[id].GetComponent<PlayerController>().doDamage(WeaponController.weapons["UltraMasterDuster"].damage);
	}

	public static void setAbsorver(GameObject player, float posX)
	{
		if(player.tag == "Player")
		{
			player.GetComponent<PlayerController>().absorved(posX);
			player.GetComponent<PlayerController>().doDamage(WeaponController.weapons["UltraMasterDuster"].damage);
		}
		
		if(player.tag == "RemotePlayer" && Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("setAbsorvedRPC", RPCMode.Others, player.GetComponent<RemotePlayerController>().getID(), posX);
		}
	}
	
	[RPC]
	void insSplashRPC(float posX, float posY)
	{
		Instantiate(Resources.Load<GameObject>("SplashPantalla"), new Vector3(posX, posY, -2), Quaternion.identity);
	}
	
	public static void insSplash(Vector3 target)
	{
		Instantiate(Resources.Load<GameObject>("SplashPantalla"), new Vector3(target.x, target.y, -2), Quaternion.identity);
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("insSplashRPC", RPCMode.Others, target.x, target.y);
	}

	[RPC]
	void insBoomRPC(float posX, float posY, float r, float g, float b, float a)
	{
		GameObject boom = Instantiate(Resources.Load<GameObject>("Boom"), new Vector3(posX, posY, 2), Quaternion.identity);
		boom.GetComponent<BoomController>().setColor(new Color(r, g, b, a));
	}
	
	/// <summary>
	/// Only sends; the caller shows its own copy. The receiver places it at z 2.
	/// </summary>
	public static void insBoom(Vector3 position, Color color)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("insBoomRPC", RPCMode.Others, position.x, position.y, color.r, color.g, color.b, color.a);
	}

	[RPC]
	void spitRPC(int id)
	{
		localPlayers[id].GetComponent<PlayerController>().spit();
	}

	public static void setSpit(GameObject absorvedPlayer)
	{
		if(absorvedPlayer.tag == "Player")
		{
			absorvedPlayer.GetComponent<PlayerController>().spit();
		}

		if(absorvedPlayer.tag == "RemotePlayer" && Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("spitRPC", RPCMode.Others, absorvedPlayer.GetComponent<RemotePlayerController>().getID());
		}
	}

	[RPC]
	void restoreGravityRPC()
	{
		foreach(GameObject player in localPlayers)
		{
			player.GetComponent<PlayerController>().restoreGravity();
		}
	}

	/// <summary>
	/// Applies to this peer's players and asks the other peer to do the same for its own.
	/// </summary>
	public static void restoreGravity()
	{
		foreach(GameObject player in localPlayers)
		{
			player.GetComponent<PlayerController>().restoreGravity();
		}

		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("restoreGravityRPC", RPCMode.Others);
	}

	[RPC]
	void insProfeRPC(int id)
	{
		// Here the id indexes remotePlayers, because the sender passes its own player's ID, which
		// matches the mirror's position in the receiver's list.
		GameObject target = remotePlayers[id];

		// The Profe appears at y 11, 2.5 units left of the target; a target at (3, -4) gives (0.5,
		// 11).
		Instantiate(Resources.Load<GameObject>("Profe"), target.transform.position + Vector3.up * (11 - target.transform.position.y) + Vector3.right * -2.5f, Quaternion.identity).GetComponent<ProfeController>().setTarget(target).setRemote();
	}

	public static void insProfe(GameObject player)
	{
		Instantiate(Resources.Load<GameObject>("Profe"), player.transform.position + Vector3.up * (11 - player.transform.position.y) + Vector3.right * -2.5f, Quaternion.identity).GetComponent<ProfeController>().setTarget(player);

		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("insProfeRPC", RPCMode.Others, player.GetComponent<PlayerController>().getID());
	}

	[RPC]
	void removePLayerLogicRPC(int id)
	{
		// The server records a removal for team 2, the client side; removePlayer uses team 1 for
		// the server's own players.
		Camera.main.GetComponent<ServerLogic>().removePlayer(2, id);
	}

	[RPC]
	void removePLayerRPC(int id)
	{
		remotePlayers[id].SetActive(false);
	}

	/// <summary>
	/// target must carry a PlayerController, so it must be one of this peer's players. It is
	/// deactivated rather than destroyed, which keeps every list index valid, and the other peer
	/// deactivates its mirror the same way.
	/// </summary>
	public static void removePlayer(GameObject target)
	{
		if(Network.isServer)
			Camera.main.GetComponent<ServerLogic>().removePlayer(1, target.GetComponent<PlayerController>().getID());
		else if(Network.isClient && Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("removePLayerLogicRPC", RPCMode.Server, target.GetComponent<PlayerController>().getID());

		target.SetActive(false);

		if(Network.peerType != NetworkPeerType.Disconnected)
		{
			netView.RPC("removePLayerRPC", RPCMode.Others, target.GetComponent<PlayerController>().getID());
		}
	}

	public static void DestroyTesla()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("destroyTeslaRPC", RPCMode.Others);
	}

	[RPC]
	void destroyTeslaRPC()
	{
		// Finds the instance by its clone name, so only the first object with that name is
		// destroyed.
		GameObject.Destroy(GameObject.Find("Tesla(Clone)"));
	}

	public static void DestroyThaitan()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("destroyThaitanRPC", RPCMode.Others);
	}

	[RPC]
	void destroyThaitanRPC()
	{
		GameObject.Destroy(GameObject.Find("Thaitan(Clone)"));
	}

	[RPC]
	void fireProtonRPC(float posX, float posY, bool right)
	{
		GameObject proton = Instantiate(WeaponController.weapons["Proton"].Bullet, new Vector3(posX, posY), Quaternion.identity);
		// The copy is set to not working, so it only shows the shot moving in the given direction.
		proton.GetComponent<ProtonBulletBehaviour>().setDir(right).setWorking(false);
	}

	public static void fireProton(Vector3 point, bool isLookingRight)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("fireProtonRPC", RPCMode.Others, point.x, point.y, isLookingRight);
	}

	[RPC]
	void sendSoundRPC(string weapon, int index)
	{
		// Index 1 plays the weapon's firing sound; any other index plays its hit sound.
		if(index == 1)
		{
			audioSource.clip = WeaponController.weapons[weapon].disparo;			
		}
		else
		{
			audioSource.clip = WeaponController.weapons[weapon].hit;
		}

		audioSource.Play();
	}

	public static void sendSound(string arma, int index)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("sendSoundRPC", RPCMode.Others, arma, index);
	}

	[RPC]
	void sendSoundManagerRPC(string sonido)
	{
		// Unknown sound keys are ignored.
		switch(sonido)
		{
			case "NauseaTako": { SoundManager.PlayNauseaTako();	} break;
			case "NauseaPerro": { SoundManager.PlayNauseaPerro();	} break;
			case "NauseaFoca": { SoundManager.PlayNauseaFoca();	} break;
			case "Explosion": { SoundManager.PlayExplosion();	} break;
			case "Sacar1": { SoundManager.PlaySacada1();	} break;
			case "Sacar2": { SoundManager.PlaySacada2();	} break;
			case "SpartanEquip": { SoundManager.PlaySpartanEquip();	} break;
			case "Ground": { SoundManager.PlayGroundHit();	} break;
			case "Salto": { SoundManager.PlaySalto();	} break;
		}
	}

	public static void sendSoundManager(string sonido)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("sendSoundManagerRPC", RPCMode.Others, sonido);
	}

	[RPC]
	void sendDerrotaRPC()
	{
		// The receiving peer records a loss. It relies on sellos, which Start creates only on
		// clients. The first loss shows "Invadido" and the second "Conquistado"; after that only
		// the panel appears.
		PlayerConfig.getIns().consecutiveLooses ++;
		
		(sellos.transform.FindChild("Panel")).gameObject.SetActive(true);
		if(PlayerConfig.getIns().consecutiveLooses == 1)
			(sellos.transform.FindChild("Invadido")).gameObject.SetActive(true);
		else if(PlayerConfig.getIns().consecutiveLooses == 2)
			(sellos.transform.FindChild("Conquistado")).gameObject.SetActive(true);
		
		StartCoroutine(PlayerConfig.getIns().derrota());
	}
	
	public static void sendDerrota()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("sendDerrotaRPC", RPCMode.Others);
	}
	
	[RPC]
	void sendGanadaRPC()
	{
		PlayerConfig.getIns().consecutiveWins ++;
		
		(sellos.transform.FindChild("Panel")).gameObject.SetActive(true);
		// The receiving peer records a win. The first win shows "Invasor" and starts invasion, the
		// second shows "Conquista" and starts conquista, and later wins only show the panel.
		if(PlayerConfig.getIns().consecutiveWins == 1)
		{
			(sellos.transform.FindChild("Invasor")).gameObject.SetActive(true);
			StartCoroutine(PlayerConfig.getIns().invasion());
		}
		else if(PlayerConfig.getIns().consecutiveWins == 2)
		{
			(sellos.transform.FindChild("Conquista")).gameObject.SetActive(true);
			StartCoroutine(PlayerConfig.getIns().conquista());
		}
	}
	
	public static void sendGanada()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("sendGanadaRPC", RPCMode.Others);
	}

	[RPC]
	void sendGoToMenuRPC()
	{
		Network.Disconnect();
		CleanSceneClient();
		
		PlayerConfig.getIns().action = "Menu";
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// The RPC goes out before Disconnect so it can still be delivered. This side then cleans up,
	/// unregisters from the master server and loads the Loading scene with action "Menu".
	/// </summary>
	public static void sendGoToMenu()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("sendGoToMenuRPC", RPCMode.Others);

		Network.Disconnect();
		CleanScene();
		
		MasterServer.UnregisterHost();
		PlayerConfig.getIns().action = "Menu";
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// The message queue stops first, so no RPC is dispatched into objects being destroyed.
	/// RemoveRPCs drops the buffered calls for each player view and the manager view so they are
	/// not replayed, and then the shared collections are emptied. Every listed player must carry a
	/// NetworkView, as SpawnLocalPlayer and SpawnNetworkPlayer give them. CleanSceneClient performs
	/// the same steps.
	/// </summary>
	public static void CleanScene()
	{
		Network.isMessageQueueRunning = false;

		foreach(GameObject g in localPlayers)
		{
			Network.RemoveRPCs(g.GetComponent<NetworkView>().viewID);
			Destroy(g);
		}
		
		foreach(GameObject g in remotePlayers)
		{
			Network.RemoveRPCs(g.GetComponent<NetworkView>().viewID);
			Destroy(g);
		}

		Network.RemoveRPCs(netView.viewID);
		
		localPlayers.Clear();
		remotePlayers.Clear();
		autoBullets.Clear();
		
		Network.SetSendingEnabled(0, false);
	}

	public static void CleanSceneClient()
	{
		Network.isMessageQueueRunning = false;

		foreach(GameObject g in localPlayers)
		{
			Network.RemoveRPCs(g.GetComponent<NetworkView>().viewID);
			Destroy(g);
		}
		
		foreach(GameObject g in remotePlayers)
		{
			Network.RemoveRPCs(g.GetComponent<NetworkView>().viewID);
			Destroy(g);
		}

		Network.RemoveRPCs(netView.viewID);
		
		localPlayers.Clear();
		remotePlayers.Clear();
		autoBullets.Clear();
		
		Network.SetSendingEnabled(0, false);
	}

	/// <summary>
	/// Unlike sendGoToMenu, this leaves the connection open. It cleans the scene and loads the
	/// Loading scene with action "Asteroide".
	/// </summary>
	public static void sendGoToAsteroid()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("sendGoToAsteroidRPC", RPCMode.Others);


		CleanScene();

		PlayerConfig.getIns().action = "Asteroide";
		Application.LoadLevel("Loading");
	}

	[RPC]
	void sendGoToAsteroidRPC()
	{
		CleanSceneClient();
		
		PlayerConfig.getIns().action = "Asteroide";
		Application.LoadLevel("Loading");
	}

	[RPC]
	void DestroyBulletIDRPC(int id)
	{
		// The indexer throws for an unknown id. The entry stays in the dictionary until
		// controlledPlayer clears it.
		GameObject.Destroy(autoBullets[id]);
	}

	public static void DestroyBulletID(int id)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("DestroyBulletIDRPC", RPCMode.Others, id);
	}

	[RPC]
	void sendSinkUnsinkRPC()
	{
		GameObject.Find("Atlantis").GetComponent<AtlantisController>().SinkUnsink();
	}

	public static void sendSinkUnsink()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("sendSinkUnsinkRPC", RPCMode.Others);
	}

	[RPC]
	void sendEruptRPC()
	{
		GameObject.Find("Pascua").GetComponent<PascuaController>().Erupt();
	}

	public static void sendErupt()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("sendEruptRPC", RPCMode.Others);
	}

	[RPC]
	void insPowerUpRPC(float posX)
	{
		Instantiate(Resources.Load<GameObject>("PowerUp"), new Vector3(posX, 11, -0.1f), Quaternion.identity);
	}

	public static void insPowerUp()
	{
		// Random.Range with floats includes both ends, so x lies in [-19, 19]; the same x is sent
		// to the other peer.
		float posX = Random.Range(-19f, 19f);
		Instantiate(Resources.Load<GameObject>("PowerUp"), new Vector3(posX, 14, -0.1f), Quaternion.identity);

		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("insPowerUpRPC", RPCMode.Others, posX);
	}

	[RPC]
	public void powerUpRPC(int id)
	{
		localPlayers[id].GetComponent<PlayerController>().RestoreHealth();
	}

	public static void powerUp(GameObject player)
	{
		if(player.tag == "Player")
		{
			player.GetComponent<PlayerController>().RestoreHealth();
		}

		if(player.tag == "RemotePlayer")
		{
			if(Network.peerType != NetworkPeerType.Disconnected)
				netView.RPC("powerUpRPC", RPCMode.Others, player.GetComponent<RemotePlayerController>().getID());
		}
	}

	[RPC]
	void insRayoHadesRPC(Vector3 pos)
	{
		Instantiate(Resources.Load<GameObject>("RayoHades"), pos + Vector3.up * 50, Quaternion.identity);
	}

	public static void insRayoHades(Vector3 position)
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("insRayoHadesRPC", RPCMode.Others, position);
	}

	[RPC]
	void insChicleRPC(Vector3 pos)
	{
		Instantiate(Resources.Load<GameObject>("ChicleBumbaRifle"), pos, Quaternion.identity);
	}

	public static void insChicle(GameObject player)
	{
		// Spawned 0.14 units behind the player along its right axis. The sender computes the
		// position and sends it, so both peers use the same point.
		Instantiate(Resources.Load<GameObject>("ChicleBumbaRifle"), player.transform.position - player.transform.right * 0.14f, Quaternion.identity);

		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("insChicleRPC", RPCMode.Others, player.transform.position - player.transform.right * 0.14f);
	}

	[RPC]
	void sendSaharaStormRPC()
	{
		// The Sahara object uses the same PascuaController as the Pascua level; Erupt triggers its
		// storm.
		GameObject.Find("Sahara").GetComponent<PascuaController>().Erupt();
	}

	public static void sendSaharaStorm()
	{
		if(Network.peerType != NetworkPeerType.Disconnected)
			netView.RPC("sendSaharaStormRPC", RPCMode.Others);
	}
}
