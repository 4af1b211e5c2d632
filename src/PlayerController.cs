/*
 * Drives one turn-based player character. Each physics tick it samples the level sprite's texture
 * alpha under five child probe points to decide grounding, wall stops and step-ups, adds its own
 * speed to the transform, reads HUD buttons for walking, jumping and aiming, and picks a Spine
 * animation from a PlayerState. Firing looks up the equipped weapon's WeaponType in
 * WeaponController.weapons and calls one Fire* method, which spawns bullets, sets hasFired and
 * often stops the GameManager timer. Status effects are turn counters that setControlled and
 * turnPassed count down at turn changes, and Spine completion callbacks in End_Anim restore the
 * state and spawn the Profe once life is 0. When networked, changed values go to other peers as
 * RPCs, checked against cached last* fields so that only changes are sent.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Collections;
using Spine;

/// <summary>
/// Start expects these children on the same transform: lowLim, highLim, forwardLow, backTopLim,
/// forwardHigh, reticle, PowerLoad, Combo, Indicador and the three *-Scratch clips. It also expects
/// a LineRenderer, a SkeletonAnimation and an AudioSource, and a NetworkView when networked; most
/// of these are used with no null check.
/// </summary>
public class PlayerController : MonoBehaviour {
	/// <summary>
	/// Static copy of isControlled that Start and every Update overwrite, so with several instances
	/// it holds the value of whichever instance ran last; NextTurn reads it before passing the
	/// turn.
	/// </summary>
	public static bool isControlled2 = false;
	// The frame of the last Tab pass: a player handed the turn by it in that frame keeps it.
	static int tabFrame = -1;

    /// <summary>
    /// Uniform scale captured in Start from the x axis; End_Anim writes it back on all three axes
    /// when the track 2 animation ends, undoing the enlargement applied by toTheWall.
    /// </summary>
    private float startScale;
    /// <summary>
    /// toTheWall blends from scaleZoom to scaleNoZoom by (orthographicSize − 4) / 6.2, which
    /// Mathf.Lerp clamps to 0..1: size 4 or less gives scaleZoom, 10.2 or more gives scaleNoZoom,
    /// and 7.1 lands exactly halfway.
    /// </summary>
    public float scaleNoZoom;
    public float scaleZoom;
    public PlayerAvatar playerType;
	public TextMesh lifeText;
	public GameObject level;
	/// <summary>
	/// Target life: doDamage lowers it and RestoreHealth sets it back to 100. vida chases it one
	/// point per Update frame, so a 30-point hit counts down over 30 frames; the value may go below
	/// zero.
	/// </summary>
	public int targetVida = 100;
	/// <summary>
	/// Displayed life, written into lifeText. The death checks in Update, End_Anim, TimeOut and
	/// PINATIME all test this value, so a player counts as dead only once the count-down has
	/// reached 0, not when the damage is dealt.
	/// </summary>
	private int vida = 100;
	// The player whose turn it was when this one's life reached 0: its Profe passes that turn only.
	public GameObject deathTurn;
	/// <summary>
	/// Key into WeaponController.weapons, looked up on every tick the player is controlled, so it
	/// must name a registered weapon whenever isControlled is true; setControlled sets it to
	/// "XTR-5" at each handover and setWeapon changes it.
	/// </summary>
	public string equippedWeapon = string.Empty;
	/// <summary>
	/// Velocity in units per second, added to the position at the end of each FixedUpdate; ground
	/// friction, wall stops, step-ups, jumps and setSpeed all write it.
	/// </summary>
	public Vector2 speed = Vector2.zero;
	/// <summary>
	/// Position saved by toTheWall before the player is moved to the camera centre; when track 2
	/// ends the player reappears 25 units above it and falls back.
	/// </summary>
	Vector3 lastPos = Vector3.zero;
    /// <summary>
    /// Texture of the level sprite. Probes turn a hit's textureCoord (0..1) into pixels by
    /// multiplying by width and height and treat alpha above 0 as solid; on a 2048×1024 texture,
    /// coord (0.5, 0.25) reads pixel (1024, 256).
    /// </summary>
    Texture2D levelTexture;
    public GameObject UI;
	/// <summary>
	/// Horizontal input: −1, 0 or 1 from the HUD for the controlled player, or dir × 2 from
	/// dirTimeout. Its sign sets the facing, and any non-zero value hides the reticle, blocks
	/// aiming and selects the walking state.
	/// </summary>
	private float h;
	/// <summary>
	/// Acceleration added to speed.y on ungrounded ticks. Start swaps in space gravity when an
	/// Asteroide object exists, setGravity replaces it, and setHadesFalling sets it to 0 until
	/// restoreGravity.
	/// </summary>
	private float gravity = PhysicsConfig.gravity;
	
	/// <summary>
	/// Turn ownership: gates HUD movement, jumping, firing, the Tab key and the turn indicator. It
	/// also puts the object on layer 11 while controlled with the inventory closed, and on layer 8
	/// otherwise.
	/// </summary>
	public bool isControlled;
	private bool isLookingRight = true;
	private bool invAlreadyOpen = false;
	private bool isGrounded = false;
	private bool isJumping = false;
	/// <summary>
	/// Set while a shot is being charged or fired. Walking and jumping require it to be false, and
	/// FireAutomatic uses it to tell a new volley from one already running.
	/// </summary>
	private bool isGoingToFire = false;
	private bool isConfused = false;
	/// <summary>
	/// Set when a firing animation other than XTR-5's completes, or directly by Screen and Burst
	/// weapons. While it holds, a grounded idle player goes to Reposo instead of back to Apuntando.
	/// </summary>
	private bool regainControl = false;
	/// <summary>
	/// Ends firing for the turn. FixedUpdate calls Fire for Semi_Automatic and Burst weapons until
	/// shotsFired reaches semiShotCount, and for every other type only while this is false;
	/// setControlled and reset clear it.
	/// </summary>
	public bool hasFired = false;
	/// <summary>
	/// Cleared by MeleeAttack and set again by Fire once the HUD touch is released, so one held
	/// touch gives exactly one melee swing.
	/// </summary>
	private bool canFire = true;
	/// <summary>
	/// Marks that setSpeed wrote the speed since the last grounded tick, so friction skips zeroing
	/// it once; this is what lets a knock-back launch a grounded player.
	/// </summary>
	private bool speedChanged = false;
    
    /// <summary>
    /// Beam drawn for the FuzzRifle from its muzzle bone to the first solid pixel or player; turned
    /// off on movement, re-equipping, reset and turn handover.
    /// </summary>
    private LineRenderer laser;


    //Absorv
    private bool isBlind = false;
	/// <summary>
	/// Set by plantEaten and cleared only through setNotEaten. While it is set the reticle stays
	/// hidden and Update does not spawn the Profe, even at zero life.
	/// </summary>
	private bool isEaten = false;
	/// <summary>
	/// Guards absorved so its hit animation starts only once per capture; spit clears it.
	/// </summary>
	private bool hasBeenAbsorved = false;
	/// <summary>
	/// True while this player holds absorvedPlayer; the next melee swing or a fireAbsorved call
	/// launches that player and clears it.
	/// </summary>
	private bool hasAbsorved = false;
	/// <summary>
	/// Set by spit; while it is true FixedUpdate rotates the body to point along its velocity, and
	/// setControlled clears it at the next handover.
	/// </summary>
	private bool spitted = false;
    /// <summary>
    /// The five probe children are ray origins cast along +z into the level: highLim stops falls
    /// and jumps, lowLim decides grounding, forwardLow triggers step-ups, and forwardHigh and
    /// backTopLim detect walls.
    /// </summary>
    private Transform lowLim;
    private Transform highLim;
    private Transform forwardLow;
    private Transform backTopLim;
    private Transform forwardHigh;
    private GameObject absorvedPlayer;
    /// <summary>
    /// Set by setNoCol. While it is true FixedUpdate skips ground detection, gravity and friction
    /// entirely, and nothing in this class clears it.
    /// </summary>
    private bool nocol = false;

	//Stink
	private int lostTurns = 0;
	/// <summary>
	/// setTurnLost sets lostTurns, declared just above, to 1, and the next setControlled(true)
	/// spends it to skip the turn. setConfused sets this counter to 1; the next setControlled(true)
	/// lowers it to 0 and the call after that clears isConfused, so swapped controls last through
	/// one controlled turn.
	/// </summary>
	private int confusedturns = 1;
	/// <summary>
	/// Blindness follows the same pattern: setBlind sets isBlind and this counter to 1, the next
	/// setControlled(true) counts it down to 0, and the following setControlled clears isBlind.
	/// While blind, the reticle is not shown.
	/// </summary>
	private int blindTurns = 1;
	/// <summary>
	/// setStinking deals EggTimer damage at once and sets this counter to 2. Each turnPassed deals
	/// the damage again and counts down, so one stink hits three times before moscas is hidden.
	/// </summary>
	private int stinkingTurns = 2;
    /// <summary>
    /// Scratch clips keyed by weapon name. Any equippedWeapon containing "U-" is used as a key
    /// here, so such weapon names must be one of the three added in Start.
    /// </summary>
    public Dictionary<string,GameObject> scratchs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Created on the first setStinking and reused afterwards; it is shown and hidden rather than
	/// destroyed.
	/// </summary>
	private GameObject moscas;
	private bool isStinking = false;

	//Timer
	private float startTime;
	/// <summary>
	/// After a jump resets startTime, lowLim hits are ignored for this many seconds so the player
	/// can leave the ground: a jump at t = 10.00 cannot land before 10.15.
	/// </summary>
	private float timeToDetect = 0.15f;

	//Reticle
	private GameObject reticle;
	/// <summary>
	/// World point chosen by an Aimed weapon through a held touch. Vector3.zero means no point has
	/// been chosen, so FireAimed does not fire until a touch has hit a collider.
	/// </summary>
	private Vector3 aimedTarget;

	//Power
	private GameObject PowerBar;
	/// <summary>
	/// Child created in Start whose local z angle is the aim bone's rotation plus the weapon's
	/// offset for the avatar. Its right vector places the reticle, and its rotation orients spawned
	/// bullets.
	/// </summary>
	private GameObject aimRot;
	/// <summary>
	/// Projectile charge: +0.025 per held tick, clamped to 0..3.5, so a full charge takes 140
	/// ticks. The impulse is direction × power × 5, so 70 ticks give power 1.75, an impulse of 8.75
	/// and a half-full power bar.
	/// </summary>
	private float power = 0;

	//UI
	private GameObject abandonar;
	private GameObject indicador;
    
    // Weapons Variables
	private int shotsFired = 0;

	// SPINE
	private int ID;
	private SkeletonAnimation spine;
	/// <summary>
	/// Aim bones looked up by name in Start: two for Tako, three for Perro and six for Foca. Fire
	/// picks one by index per weapon, and reset returns each one to its setup rotation.
	/// </summary>
	private Bone[] huesosApuntar;
	private Bone aimBone;
	/// <summary>
	/// Indexed by (int)state when a new state starts on track 0, so these names must follow the
	/// order of the first six PlayerState values that reach that branch.
	/// </summary>
	private string[] animNames = {"Reposo","Caminata","Salto_Up","Salto_Down","Asustado","Caminata_Asustado"};
	/// <summary>
	/// setHadesFalling sets this together with turnsToRespawn = 2 and zero gravity, and turnPassed
	/// counts down and respawns the player at 0. While it is set, setControlled grants no control
	/// and leaving the play area does not remove the player.
	/// </summary>
	private bool hadesFalling = false;
	private int turnsToRespawn;

	//State
	private PlayerState state;
	/// <summary>
	/// Tracks are cleared and restarted only when state and lastState differ. Hit reactions set
	/// both together after starting their own track, so FixedUpdate neither clears that track nor
	/// overrides the Hit state.
	/// </summary>
	private PlayerState lastState;

    //Inventory
    private InventorySystemAndroid inventory;

    /// <summary>
    /// Lets the scratch clip of a U- weapon play only once per aim; moving or equipping a weapon
    /// resets it.
    /// </summary>
    private bool scratchPlayed = false;
    private AudioSource source;
    /// <summary>
    /// Gravity saved by setHadesFalling; restoreGravity writes it back only while gravity is still
    /// 0.
    /// </summary>
    private float lastGravity;
    /// <summary>
    /// Held for the length of a FireBurst volley, so the coroutines FixedUpdate starts on each tick
    /// return at once until the volley ends.
    /// </summary>
    private bool isFiring = false;
    private RaycastHit hitRight;
    /// <summary>
    /// Set by SpawnProfe and never cleared in this class, so the death checks here spawn the Profe
    /// at most once per instance.
    /// </summary>
    private bool profeSpawned = false;
    /// <summary>
    /// Stops track 50 completions, which recur on every loop, from starting PINATIME twice, and
    /// holds off the landing animation meanwhile; PINATIME and setControlled clear it.
    /// </summary>
    private bool pinaCoRun = false;
    /// <summary>
    /// The same guard for the TimeOut started from track 100; TimeOut clears it when it runs.
    /// </summary>
    private bool timeOutRun = false;

    //Combo
    private GameObject Combo;

    //Port Networking
    AudioClip scratch;
    /// <summary>
    /// Last values sent over the network; FixedUpdate sends an RPC only when the current value
    /// differs from these, then stores it. One animation-name cache serves the AnimationName check
    /// and every track check, so it holds whichever name was sent last.
    /// </summary>
    private Vector3 lastPosRPC = Vector3.zero;
    private bool lastReticleState = false;
    private bool lastRenderState = false;
    private bool lastComboRenderState = false;
    private float lastComboRotation = 0;
    private string lastComboAnim = string.Empty;
    private float lastPlayerAim = 0;
    private int lastPlayerVida = 0;
    private string lastPLayerAnim = string.Empty;

// Special methods
	void Start () {
        // Resolves children and components, registers the player with GameManager.localPlayers
        // when offline, chooses the aim bones, hooks the Spine and scratch callbacks, sets
        // gravity, tints the UI and applies the skin. level must already be set, because its
        // sprite texture is read here.
        lowLim = this.transform.FindChild("lowLim");
        highLim = this.transform.FindChild("highLim");
        forwardLow = this.transform.FindChild("forwardLow");
        backTopLim = this.transform.FindChild("backTopLim");
        forwardHigh = this.transform.FindChild("forwardHigh");
        laser = GetComponent<LineRenderer>();
		laser.enabled = false;
		aimRot = new GameObject("aimRotation");
		reticle = transform.FindChild ("reticle").gameObject;
		PowerBar = transform.FindChild("PowerLoad").gameObject;
		spine = GetComponent<SkeletonAnimation> ();
		aimRot.transform.position = transform.position;
		aimRot.transform.parent = transform;
		startTime = Time.time;
		// Only a player that is controlled when Start runs looks up the inventory here;
		// setControlled looks it up later for the others.
		if (isControlled) {
			inventory = GameObject.Find ("InventarioAndroid(Clone)").GetComponent<InventorySystemAndroid> ();
			abandonar = GameObject.Find ("Abandonar(Clone)");
		}
		if (Network.peerType == NetworkPeerType.Disconnected) {
			GameManager.localPlayers.Add (this.gameObject);
		}
        levelTexture = level.GetComponent<SpriteRenderer>().sprite.texture;
		startScale = transform.localScale.x;
        source = GetComponent<AudioSource>();
        Combo = transform.FindChild("Combo").gameObject;
        scratch = Resources.Load<AudioClip>("Scratch");
        indicador = transform.FindChild("Indicador").gameObject;

        // The aim bone sets differ per avatar, and the indexes Fire uses into huesosApuntar depend
        // on this order.
        if (playerType == PlayerAvatar.Tako)
        {
            huesosApuntar = new Bone[2];
            huesosApuntar[0] = spine.skeleton.FindBone("pecho_apuntar");
            huesosApuntar[1] = spine.skeleton.FindBone("Spartan_escudo");
        }
        if (playerType == PlayerAvatar.Perro)
        {
            huesosApuntar = new Bone[3];
            huesosApuntar[0] = spine.skeleton.FindBone("manga 2");
            huesosApuntar[1] = spine.skeleton.FindBone("Pecho");
            huesosApuntar[2] = spine.skeleton.FindBone("SpartanKick_Escudo");
        }
        if (playerType == PlayerAvatar.Foca)
        {
            huesosApuntar = new Bone[6];
            huesosApuntar[0] = spine.skeleton.FindBone("Brazo");
            huesosApuntar[1] = spine.skeleton.FindBone("Brazo 2");
            huesosApuntar[2] = spine.skeleton.FindBone("pecho_apuntar");
            huesosApuntar[3] = spine.skeleton.FindBone("Cuello");
            huesosApuntar[4] = spine.skeleton.FindBone("Apuntar_MrPina");
            huesosApuntar[5] = spine.skeleton.FindBone("Escudo");
        }
        // Each completed animation, looping or not, calls End_Anim with its track index; that
        // callback drives most returns to Reposo and most of the death checks.
        spine.state.Complete += new Spine.AnimationState.CompleteDelegate(End_Anim);
        spine.UpdateB += new SkeletonAnimation.UpdateBones(UpdateBones);
        scratchs.Add("U-Surprise", transform.FindChild("U-Surprise-Scratch").gameObject);
        scratchs.Add("U-Xplode", transform.FindChild("U-Xplode-Scratch").gameObject);
        scratchs.Add("U-Plant", transform.FindChild("U-Plant-Scratch").gameObject);
        // Whenever a scratch clip stops, PlayerController_on_stop_play plays the weapon's draw and
        // aim animations.
        foreach (KeyValuePair<string,GameObject> scr in scratchs)
        {
            scr.Value.GetComponent<GAF.Core.GAFMovieClip>().on_stop_play += PlayerController_on_stop_play;
        }
        // Physics2D.gravity is global, so the last player to start sets it for everything; with an
        // Asteroide present it becomes −9.81 / 2.5 = −3.924.
        if (GameObject.Find("Asteroide"))
        {
            gravity = PhysicsConfig.spaceGravity;
            Physics2D.gravity = new Vector2(0, -9.81f) / (2.5f);
        }
        else
        {
            gravity = PhysicsConfig.gravity;
            Physics2D.gravity = new Vector2(0, -9.81f);
        }

        // Colour channels run 0..1, so 255/255, 80/255, 80/255 gives a red tint on the server, and
        // 80/255, 190/255, 255/255 gives a blue one anywhere else, including offline.
        if (UI.activeSelf==true)
        {
            if(Network.isServer)
            {
                lifeText.color = new Color(255.0f/255, 80.0f/ 255, 80.0f/ 255);
                UI.GetComponentInChildren<SpriteRenderer>().color = new Color(255.0f / 255, 80.0f / 255, 80.0f / 255);
            }
            else
            {
                lifeText.color = new Color(80.0f / 255, 190.0f / 255, 255.0f / 255);
                UI.GetComponentInChildren<SpriteRenderer>().color = new Color(80.0f / 255, 190.0f / 255, 255.0f / 255);
            }
        }
        if (!RetosController.modoRetos)
        {
            // With no accessory name set the "default" skin is used. Otherwise the skin name is
            // the avatar prefix plus the accessory name, for example "Foca_" + name.
            if (PlayerConfig.getIns().info.accesorieName == "")
            {
                spine.skeleton.SetSkin("default");
            }
            else
            {
                switch (playerType)
                {
                    case PlayerAvatar.Tako:
                        spine.skeleton.SetSkin("Tako_" + PlayerConfig.getIns().info.accesorieName);
                        break;
                    case PlayerAvatar.Foca:
                        spine.skeleton.SetSkin("Foca_" + PlayerConfig.getIns().info.accesorieName);
                        break;
                    case PlayerAvatar.Perro:
                        spine.skeleton.SetSkin("Perro_" + PlayerConfig.getIns().info.accesorieName);
                        break;
                }

            }

            // Buffered, so peers that join later also receive the skin; the message carries the
            // current ID.
            GetComponent<NetworkView>().RPC("sendSkin", RPCMode.OthersBuffered, spine.skeleton.skin.name, ID);
        }
        isControlled2 = isControlled;
    }

    /// <summary>
    /// Passes the turn only when the last instance to write isControlled2 was controlled.
    /// </summary>
    public static void NextTurn()
    {
        if(isControlled2)
        {
            GameManager.nextTurn();
        }
    }

    /// <summary>
    /// The steps run in this order: ground probes and gravity, HUD movement, facing, walking with
    /// wall and step checks, airborne wall stop, Tab, jump, reticle, firing, state choice,
    /// animation change, inventory, Escape, position update, UI flip and network sync. Later steps
    /// read what earlier ones wrote in the same tick.
    /// </summary>
    void FixedUpdate () {
        RaycastHit leftDown = new RaycastHit();
        RaycastHit rightDown = new RaycastHit();
        Physics.Raycast(lowLim.position, Vector3.forward, out leftDown);
        Physics.Raycast(highLim.position, Vector3.forward,out rightDown);
        Physics.Raycast(forwardLow.position, Vector3.forward, out hitRight);
        RaycastHit backTop = new RaycastHit();
        RaycastHit forwardHighh = new RaycastHit();
        Physics.Raycast(backTopLim.position, Vector3.forward, out backTop);
        Physics.Raycast(forwardHigh.position, Vector3.forward, out forwardHighh);
        // Pixel lookup: textureCoord (0.25, 0.5) on a 1024×512 texture gives pixel (256, 256); the
        // casts to int truncate.
        Vector2 uv = rightDown.textureCoord;
        uv.x *= levelTexture.width;
        uv.y *= levelTexture.height;
        if (!nocol)
        {
            // A solid pixel under highLim zeroes vertical speed and ends the jump, whatever lowLim
            // reports; missing every collider here clears isGrounded.
            if (rightDown.collider != null)
            {
                if(levelTexture.GetPixel((int)uv.x, (int)uv.y).a > 0)
                {
                    speed.y = 0;
                    isJumping = false;
                }
            }
            else
            {
                isGrounded = false;
            }

            uv = leftDown.textureCoord;
            uv.x *= levelTexture.width;
            uv.y *= levelTexture.height;
            if (leftDown.collider != null)
            {
                // Grounding needs a solid pixel under lowLim and at least timeToDetect seconds
                // since the last jump or Start.
                if (levelTexture.GetPixel((int)uv.x, (int)uv.y).a > 0 && Time.time-startTime>=timeToDetect)
                {
                    isJumping = false;
                    isGrounded = true;
                }
                else
                {
                    isGrounded = false;
                }
            }
            else
            {
                isGrounded = false;
            }
            if(!isGrounded)
            {
                // While airborne, speed.y changes by gravity × deltaTime per tick but never falls
                // below −maxFallSpeed; with gravity −20 and a 0.02 s step it would drop 0.4 per
                // tick.
                speed.y = Mathf.Max(speed.y + gravity * Time.deltaTime, -PhysicsConfig.maxFallSpeed);
            }
            else if(isGrounded)//Ground Friction
            {   
                // Friction: a grounded player stops dead on each tick unless setSpeed wrote the
                // speed since the previous tick; skipping that one tick lets the new speed carry
                // the player off the ground.
                if(!speedChanged)
                {
                    speed.y = 0;
                    speed.x = 0;
                }
                speedChanged = false;
            }
        }

        //Walk
        if (isControlled)
        {
            // Only the controlled player reads the HUD arrows. Other players keep whatever h was
            // last set, which is how dirTimeout moves them.
            indicador.SetActive(true);
            if (GameObject.Find("HUD(Clone)"))
            {
                if (!isConfused)
                {
                    if (GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().movementToRight)
                    {
                        h = 1.0f;
                    }
                    else if (GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().movementToLeft)
                    {
                        h = -1.0f;
                    }
                    else
                    {
                        h = 0.0f;
                    }
                }
                else
                {
                    // Confusion swaps left and right, so pressing right gives h = −1.
                    if (GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().movementToRight)
                    {
                        h = -1.0f;
                    }
                    else if (GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().movementToLeft)
                    {
                        h = 1.0f;
                    }
                    else
                    {
                        h = 0.0f;
                    }
                }
            }

            
        }
        else
        {
            indicador.SetActive(false);
        }

        // Facing flips the whole transform through its Y rotation; h = 0 keeps the last facing.
        if (h > 0 ) {
			isLookingRight = true;
			transform.SetRotY(0.0f);			
		}
		if (h < 0 ) {
			isLookingRight = false;
			transform.SetRotY(180.0f);
		}
	
		//walk and stop
		if (isGrounded && !isJumping && h != 0 && !isGoingToFire) {
            //Just stop in wall

            bool forwardHighSolid = false;
            // Walking applies only while grounded, not jumping, moving and not charging a shot;
            // three probes are read before speed.x is set.
            bool backTopSolid = false;
            uv = forwardHighh.textureCoord;
            uv.x *= levelTexture.width;
            uv.y *= levelTexture.height;
            if (levelTexture.GetPixel((int)uv.x, (int)uv.y).a > 0)
            {
                forwardHighSolid = true;
            }
            uv = backTop.textureCoord;
            uv.x *= levelTexture.width;
            uv.y *= levelTexture.height;
            if (levelTexture.GetPixel((int)uv.x, (int)uv.y).a > 0)
            {
                backTopSolid = true;
            }
            // A solid pixel at forwardLow gives an upward speed, which lifts the player over small
            // steps while walking.
            uv = hitRight.textureCoord;
            uv.x *= levelTexture.width;
            uv.y *= levelTexture.height;
            if (levelTexture.GetPixel((int)uv.x, (int)uv.y).a > 0)
            {
                speed.y = PhysicsConfig.verticalSpeed;
            }

            // A solid pixel at backTopLim or forwardHigh stops both axes; the check below may then
            // restore the horizontal speed.
            if (backTopSolid || forwardHighSolid)
            {
                speed = Vector2.zero;

            }

            // Walking continues only when the back-top probe is clear or the way is free. A hit at
            // the forward-high probe alone (forwardHighSolid without backTopSolid) leaves the player stopped.
            if((backTopSolid && h<0) || (backTopSolid && h > 0) || (!forwardHighSolid && !backTopSolid))
            {
                // Walking speed is h × horizontalSpeed, so h = 2 from dirTimeout walks twice as
                // fast.
                speed.x = h * PhysicsConfig.horizontalSpeed;
            }            
		}
		
        //Walk and hit the wall
        if(isJumping && !isGrounded)
        {
            //Just stop in wall
            bool tempIsHitting = false;
            // During a jump, a solid pixel at forwardHigh cancels horizontal speed, so the player
            // drops beside the wall instead of moving into it.
            uv = forwardHighh.textureCoord;
            uv.x *= levelTexture.width;
            uv.y *= levelTexture.height;
            if (levelTexture.GetPixel((int)uv.x, (int)uv.y).a > 0)
            {
                tempIsHitting = true;
            }
            
            if (tempIsHitting)
            {
                speed.x = 0;
            }
        }

        // Only the first controlled instance to see Tab in a frame passes the turn.
        if (isControlled && Input.GetKeyDown(KeyCode.Tab) && tabFrame != Time.frameCount)
        {
            tabFrame = Time.frameCount;
            GameManager.nextTurn();
        }

        //Jump
        if (GameObject.Find("HUD(Clone)") && isControlled && isGrounded && !isJumping && GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().movementToJump && !isGoingToFire)
        {
            //Don´t jump if it is hitting a wall
            bool isHitting = false;
            uv = forwardHighh.textureCoord;
            uv.x *= levelTexture.width;
            uv.y *= levelTexture.height;
            if (levelTexture.GetPixel((int)uv.x, (int)uv.y).a > 0)
            {
                isHitting = true;
            }
			// Restarting startTime reopens the grounding delay. Horizontal jump speed is half the
			// jump force in the facing direction, so jumpForce 8 gives a speed of (±4, 8).
			startTime = Time.time;
			speed.y = PhysicsConfig.jumpForce;
			speed.x = isLookingRight?PhysicsConfig.jumpForce:-PhysicsConfig.jumpForce;
			speed.x/=2;
			isJumping = true;
            SoundManager.PlaySalto();
            GameManager.sendSoundManager("Salto");
        }
        //Reticle Visibility
        if (isControlled)
        {
            // The reticle shows only while the player stands still with the weapon unfired, is not
            // blind or eaten, and holds neither a Drop weapon nor the FuzzRifle, whose laser takes
            // its place.
            if (h == 0.0f && speed.y == 0.0f && !hasFired && !isBlind && WeaponController.weapons[equippedWeapon].type != WeaponType.Drop && !isEaten && equippedWeapon != "FuzzRifle")
            {
                reticle.SetActive(true);
            }
            else if (h != 0.0f || speed.y != 0.0f || WeaponController.weapons[equippedWeapon].type == WeaponType.Drop)
            {
                // Moving hides the reticle and the laser and rewinds a U- weapon's scratch clip to
                // frame 0, so the clip plays again at the next aim.
                if (equippedWeapon.Contains("U-"))
                {
                    scratchPlayed = false;
                    scratchs[equippedWeapon].GetComponent<GAF.Core.GAFMovieClip>().gotoAndStop(0);
                }
                reticle.SetActive(false);
                laser.enabled = false;
            }
        }


		//Fire
		if (isControlled && !inventory.getIsOpen ()) {
            // Layer 11 while the controlled player can fire, layer 8 otherwise.
            gameObject.layer = 11;
			// Semi_Automatic and Burst keep firing until shotsFired reaches semiShotCount,
			// whatever hasFired says. A Burst weapon then falls to the else branch, where hasFired
			// stops it.
			if ((WeaponController.weapons [equippedWeapon].type == WeaponType.Semi_Automatic ||
				WeaponController.weapons [equippedWeapon].type == WeaponType.Burst) &&
				shotsFired != WeaponController.weapons [equippedWeapon].semiShotCount) {
				Fire (h);
			} else if (WeaponController.weapons [equippedWeapon].type != WeaponType.Semi_Automatic) {
				if (!hasFired) {
					Fire (h);
				}
			}
		} else {
            gameObject.layer = 8;
		}

		//State and animation
		if (state != PlayerState.Hit && state != PlayerState.Sacando) {
			//Apuntando
			if (h == 0.0f && isControlled && !regainControl && state != PlayerState.Apuntando && WeaponController.weapons[equippedWeapon].type != WeaponType.Drop && WeaponController.weapons [equippedWeapon].type != WeaponType.Combo && state!=PlayerState.Freefall) {
                
				// Entering Apuntando clears every track and sets AnimationName to "Nada", leaving
				// the skeleton in setup pose so Fire can play the weapon's draw animation.
				state = PlayerState.Apuntando;
				
                spine.skeleton.SetToSetupPose();
                spine.state.ClearTracks();
				spine.AnimationName = "Nada";
			}
            // Combo weapons skip Apuntando and idle in Reposo.
            if (h == 0.0f && isControlled && !regainControl && isGrounded && WeaponController.weapons[equippedWeapon].type == WeaponType.Combo)
            {
                state = PlayerState.Reposo;
            }
			//Reposo despues de fire
			if (h == 0.0f && isControlled && regainControl && isGrounded) {
				state = PlayerState.Reposo;
			}

            //Freefall
            if (h == 0.0f && isControlled && isGrounded && state == PlayerState.Freefall && !pinaCoRun && spine.state.GetCurrent(50)==null)
            {
                // Landing from free fall plays the landing animation looping on track 50. Its
                // first completion starts PINATIME, which returns the player to Reposo after 3 s.
                SoundManager.PlayGroundHit();
                GameManager.sendSoundManager("Ground");
                spine.skeleton.SetToSetupPose();
                spine.state.ClearTracks();
                spine.state.SetAnimation(50, "Caida_Perpendicular", true);
            }

			//Reposo
			if (h == 0.0f && !isControlled || (h == 0.0f && isControlled && WeaponController.weapons [equippedWeapon].type == WeaponType.Drop)) {
				// && binds tighter than ||, so this reads as (idle and not controlled) or (idle,
				// controlled and holding a Drop weapon).
				state = PlayerState.Reposo;
			}
			//Caminando
			if (h != 0.0f && state != PlayerState.Asustado && state != PlayerState.Caminata_Asustado) {
				state = PlayerState.Caminando;

			} 
			//Salto down
			if (!isGrounded && isJumping && speed.y < 0) {
				state = PlayerState.Salto_Down;
			} 
			//Salto up
			if (!isGrounded && isJumping && speed.y > 0) {
				state = PlayerState.Salto_Up;
			} 
            //freefall
            if (!isGrounded && !isJumping && speed.y < -5)
            {
                // A fall faster than 5 units per second without a jump counts as free fall, for
                // example after being knocked off a ledge.
                state = PlayerState.Freefall;
            }
		}



		//Animation
		if (lastState != state) {
			// A state change clears all tracks. Asustado plays once on track 5 and its completion
			// moves the player to Caminata_Asustado, while ordinary states loop their animNames
			// entry on track 0.
			spine.state.ClearTracks ();
			spine.skeleton.SetToSetupPose ();

			if (state != PlayerState.Apuntando && state != PlayerState.Hit) {
				spine.loop = true;
			}
            if(state==PlayerState.Asustado)
            {
                spine.state.SetAnimation(5, "Asustado", false);

            }
            else if (state != PlayerState.Apuntando && state != PlayerState.Hit && state!=PlayerState.Sacando && state!=PlayerState.Freefall)
            {
                spine.state.SetAnimation(0, animNames[(int)state], true);
            }
            else if(state==PlayerState.Freefall)
            {
                spine.AnimationName = "Nada";
                spine.skeleton.SetToSetupPose();
                // Free fall plays an avatar-specific loop; in retos mode Tako plays none.
                switch (playerType)
                {
                    case PlayerAvatar.Tako:
                        if (!RetosController.modoRetos)
                        {
                            SoundManager.PlayTakoFall();
                            spine.state.SetAnimation(0, "Tako_Freefall", true);
                        }
                        break;
                    case PlayerAvatar.Foca:
                        SoundManager.PlayFocaFall();
                        spine.state.SetAnimation(0, "Foca_Freefall", true);
                        break;
                    case PlayerAvatar.Perro:
                        SoundManager.PlayPerroFall();
                        spine.state.SetAnimation(0, "Perro_Freefall", true);
                        break;
                }
            }
			lastState = state;
        }

		//Inventory Opening
		if (GameObject.Find("HUD(Clone)")) {
			// The HUD inventory button sets state, which is cleared after use so one press toggles
			// the inventory once; retos mode ignores the button.
			if (GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().state && !invAlreadyOpen && isControlled) 
			{
                if (!RetosController.modoRetos)
                {
                    inventory.OpenClose();
                    invAlreadyOpen = true;
                    GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().state = false;
                }
			}else if(GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().state && invAlreadyOpen && isControlled && !RetosController.modoRetos) {
				inventory.OpenClose();
				invAlreadyOpen = false;
				GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().state = false;
			}
		}

		//Menu Abandoner
		if (Input.GetKeyDown(KeyCode.Escape)) {
            
			// Escape shows the Abandonar canvas and hides the HUD; in retos mode it also sets
			// retosEnable. Both objects must exist when Escape is pressed.
			if (RetosController.modoRetos)
            {
                PlayerConfig.retosEnable = true;
                GameObject.Find("Abandonar(Clone)").GetComponent<Canvas>().enabled = true;
                GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().disableHUD();
            }
            else
            {
                GameObject.Find("Abandonar(Clone)").GetComponent<Canvas>().enabled = true;
                GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().disableHUD();
            }
		}
		//Move Horizontally
        transform.SetPosY(transform.position.y + speed.y * (Time.smoothDeltaTime));
        // Position advances by speed × smoothDeltaTime, so speed.x = 4 over 0.02 s moves the
        // player 0.08 units.
        transform.SetPosX(transform.position.x + speed.x * (Time.smoothDeltaTime));

        if (spitted)
        {
            // Atan2 of (−vy, vx): moving right and level gives 0°, and moving right and down at
            // equal rates (1, −1) gives 45°.
            float angle = Mathf.Atan2(-speed.y, speed.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        
            // The UI child's Y rotation is set from the facing on every tick.
            if (isLookingRight)
            {
                UI.transform.SetRotY(0.0f);
            }
            else
            {
                UI.transform.SetRotY(180.0f);
            }
        lifeText.text = vida.ToString();

        // Runs only when networked with a NetworkView present; each block sends a value only when
        // it differs from its cache.
        if(Network.peerType!=NetworkPeerType.Disconnected && GetComponent<NetworkView>()!=null)
        {
            if (lastReticleState != reticle.activeSelf)
            {
                GetComponent<NetworkView>().RPC("sendReticleState", RPCMode.Others, reticle.activeSelf, reticle.transform.position, ID);
                lastReticleState = reticle.activeSelf;
            }
            if (lastPosRPC != transform.position)
            {
                GetComponent<NetworkView>().RPC("sendPlayerPos", RPCMode.Others, transform.position, ID);
                lastPosRPC = transform.position;
            }
            if (lastRenderState != GetComponent<Renderer>().enabled)
            {
                GetComponent<NetworkView>().RPC("sendRenderState", RPCMode.Others, GetComponent<Renderer>().enabled, ID);
                lastRenderState = GetComponent<Renderer>().enabled;
            }
            if (lastComboRenderState != Combo.GetComponent<Renderer>().enabled)
            {
                GetComponent<NetworkView>().RPC("sendComboRenderState", RPCMode.Others, Combo.GetComponent<Renderer>().enabled, ID);
                lastComboRenderState = Combo.GetComponent<Renderer>().enabled;
            }
            // The combo wheel's rotation and animation are synced only while the combo is visible.
            if(Combo.GetComponent<Renderer>().enabled)
            {
                if(lastComboRotation!= Combo.GetComponent<ComboController>().wheelRot())
                {
                    GetComponent<NetworkView>().RPC("sendComboRotation", RPCMode.Others, Combo.GetComponent<ComboController>().wheelRot(), ID);
                    lastComboRotation = Combo.GetComponent<ComboController>().wheelRot();
                }
                if(lastComboAnim != Combo.GetComponent<ComboController>().getAnimName())
                {
                    GetComponent<NetworkView>().RPC("sendComboAnim", RPCMode.Others, Combo.GetComponent<ComboController>().getAnimName(), ID);
                    lastComboAnim = Combo.GetComponent<ComboController>().getAnimName();
                }
            }

            if(lastPlayerVida!=vida)
            {
                GetComponent<NetworkView>().RPC("sendVida", RPCMode.Others, vida, ID);
                lastPlayerVida = vida;
            }
 
            if(spine.AnimationName!=null && lastPLayerAnim != spine.AnimationName)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.AnimationName, spine.loop, ID);
                lastPLayerAnim = spine.AnimationName;
            }
            // Tracks 0, 2, 5, 10, 12, 20, 40, 50, 100 and 110 are checked in that order. When two
            // tracks change in the same tick, each send updates the cache before the next
            // comparison.
            if (spine.state.GetCurrent(0) != null && lastPLayerAnim != spine.state.GetCurrent(0).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(0).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(0).Animation.Name;
            }
            if (spine.state.GetCurrent(2) != null && lastPLayerAnim != spine.state.GetCurrent(2).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(2).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(2).Animation.Name;
            }
            if (spine.state.GetCurrent(5) != null && lastPLayerAnim != spine.state.GetCurrent(5).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(5).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(5).Animation.Name;
            }
            if (spine.state.GetCurrent(10) != null && lastPLayerAnim != spine.state.GetCurrent(10).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(10).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(10).Animation.Name;
            }
            if (spine.state.GetCurrent(12) != null && lastPLayerAnim != spine.state.GetCurrent(12).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(12).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(12).Animation.Name;
            }
            if (spine.state.GetCurrent(20) != null && lastPLayerAnim != spine.state.GetCurrent(20).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(20).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(20).Animation.Name;
            }
            if (spine.state.GetCurrent(40) != null && lastPLayerAnim != spine.state.GetCurrent(40).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(40).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(40).Animation.Name;
            }
            if (spine.state.GetCurrent(50) != null && lastPLayerAnim != spine.state.GetCurrent(50).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(50).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(50).Animation.Name;
            }
            if (spine.state.GetCurrent(100) != null && lastPLayerAnim != spine.state.GetCurrent(100).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(100).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(100).Animation.Name;
            }
            if (spine.state.GetCurrent(110) != null && lastPLayerAnim != spine.state.GetCurrent(110).Animation.Name)
            {
                GetComponent<NetworkView>().RPC("sendPlayerAnimState", RPCMode.Others, spine.state.GetCurrent(110).Animation.Name, spine.loop, ID);
                lastPLayerAnim = spine.state.GetCurrent(110).Animation.Name;
            }

            // The value sent is the aim transform's angle minus the weapon's avatar offset, that
            // is, the bone rotation as localEulerAngles reports it in 0..360: a bone at −30 with
            // offset 10 reads 340 − 10 = 330.
            if (isControlled && h == 0 && !hasFired)
            {
                switch(playerType)
                {
                    case PlayerAvatar.Tako:
                        if(lastPlayerAim!=aimRot.transform.localEulerAngles.z - WeaponController.weapons[equippedWeapon].aimOffsetTako)
                        {
                            GetComponent<NetworkView>().RPC("sendAimRotation", RPCMode.Others, aimRot.transform.localEulerAngles.z - WeaponController.weapons[equippedWeapon].aimOffsetTako, ID);
                            lastPlayerAim = aimRot.transform.localEulerAngles.z - WeaponController.weapons[equippedWeapon].aimOffsetTako;
                        }
                        break;
                    case PlayerAvatar.Perro:
                        if (lastPlayerAim != aimRot.transform.localEulerAngles.z - WeaponController.weapons[equippedWeapon].aimOffsetPerro)
                        {
                            GetComponent<NetworkView>().RPC("sendAimRotation", RPCMode.Others, aimRot.transform.localEulerAngles.z - WeaponController.weapons[equippedWeapon].aimOffsetPerro, ID);
                            lastPlayerAim = aimRot.transform.localEulerAngles.z - WeaponController.weapons[equippedWeapon].aimOffsetPerro;
                        }
                        break;
                    case PlayerAvatar.Foca:
                        if (lastPlayerAim != aimRot.transform.localEulerAngles.z - WeaponController.weapons[equippedWeapon].aimOffsetFoca)
                        {
                            GetComponent<NetworkView>().RPC("sendAimRotation", RPCMode.Others, aimRot.transform.localEulerAngles.z - WeaponController.weapons[equippedWeapon].aimOffsetFoca, ID);
                            lastPlayerAim = aimRot.transform.localEulerAngles.z - WeaponController.weapons[equippedWeapon].aimOffsetFoca;
                        }
                        break;
                }
            }
        }   
    }

	void Update(){
		// vida steps one point per frame toward targetVida, so going from 100 to 70 takes 30
		// frames.
		if (vida != targetVida){
			if(vida<targetVida)
				vida++;
			if (vida > targetVida)
				vida--;
			lifeText.text = vida.ToString ();
		}
        //Profe
        if (vida <= 0 && !profeSpawned && isGrounded && !isEaten)
        {
            // Spawns the Profe once life has counted down to 0, but only while the player is
            // grounded and not eaten.
            SpawnProfe();
        }
        //Salir del área de juego
        if (this.transform.position.x >= 22.0f || this.transform.position.x <= -22.0f || this.transform.position.y<=-30.0f)
		{
			// Leaving x in (−22, 22), or reaching y ≤ −30, removes the player and may pass the
			// turn; during a Hades fall the player may leave the area.
			if(!hadesFalling)
			{
				GameManager.removePlayer(this.gameObject);
				if (GameManager.canPassTurn())
					GameManager.nextTurn();
			}
		}
        // Refreshes the static copy on every frame.
        isControlled2 = isControlled;
	}

	void UpdateBones(){
	}

// Custom methods
    #region Fire

    /*
    * This method tries to fire, no matters which weapon is used.
    */
    public void Fire(float h) {
		// Aiming and firing happen only while standing still and outside a jump.
		if (h == 0.0f && !isJumping) {
			float orientation = 0;
			if (GameObject.Find ("HUD(Clone)")) {
				// Up gives +1 and down −1 degree per tick; confusion swaps the two.
				if (!isConfused) {
					if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().movementToUp) {
						orientation = 1.0f;
					} else if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().movementToDown) {
						orientation = -1.0f;
					} else {
						orientation = 0.0f;
					}
				}else {
					if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().movementToUp) {
						orientation = -1.0f;
					} else if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().movementToDown) {
						orientation = 1.0f;
					} else {
						orientation = 0.0f;
					}
				}
			}
			//Angulo de apuntar
			if (orientation != 0 && 
				WeaponController.weapons [equippedWeapon].type != WeaponType.Screen &&
				WeaponController.weapons [equippedWeapon].type != WeaponType.Drop &&
				WeaponController.weapons [equippedWeapon].type != WeaponType.Static &&
				WeaponController.weapons [equippedWeapon].type != WeaponType.Combo &&
				WeaponController.weapons [equippedWeapon].type != WeaponType.Aimed) 
			{
				// Each aim branch adds orientation to one bone and clamps it to a per-weapon
				// range: Tako at 39.5 pressing up would reach 40.5, which is clamped to 40.
				if (playerType == PlayerAvatar.Tako) {
					aimBone = huesosApuntar [0];
					if (equippedWeapon == "SpartanKick") {
						aimBone = huesosApuntar [1];
						if (aimBone.Rotation + orientation > 40) {
							aimBone.Rotation = 40;
						} else if (aimBone.Rotation + orientation < -75) {
							aimBone.Rotation = -75;
						} else {
							aimBone.Rotation += orientation;
						}
					}else if(equippedWeapon != "Machete"){
						if (aimBone.Rotation + orientation > 40) {
							aimBone.Rotation = 40;
						} else if (aimBone.Rotation + orientation < -75) {
							aimBone.Rotation = -75;
						} else {
							aimBone.Rotation += orientation;
						}
					}
				}
				// Foca uses a different bone for each weapon group; Machete rotates no bone.
				if (playerType == PlayerAvatar.Foca) {
                    if (equippedWeapon.Contains("U-") || equippedWeapon=="UltraMasterDuster")
                    {
                        aimBone = huesosApuntar[2];
                        if (aimBone.Rotation + orientation > 120)
                        {
                            aimBone.Rotation = 120;
                        }
                        else if (aimBone.Rotation + orientation < 10)
                        {
                            aimBone.Rotation = 10;
                        }
                        else
                        {
                            aimBone.Rotation += orientation;
                        }
                    }
                    else if (equippedWeapon =="FuzzRifle" || equippedWeapon=="BumbaRifle") {
						aimBone = huesosApuntar [3];
						if (aimBone.Rotation + orientation > 90) {
							aimBone.Rotation = 90;
						} else if (aimBone.Rotation + orientation < -40) {
							aimBone.Rotation = -40;
						} else {
							aimBone.Rotation += orientation;
						}
					} else if (equippedWeapon == "BumbaGun") {
						aimBone = huesosApuntar [0];
						if (aimBone.Rotation + orientation > -20) {
							aimBone.Rotation = -20;
						} else if (aimBone.Rotation + orientation < -110) {
							aimBone.Rotation = -110;
						} else {
							aimBone.Rotation += orientation;
						}
					} else if (equippedWeapon == "Mrpina") {
						aimBone = huesosApuntar [4];
						if (aimBone.Rotation + orientation > 50) {
							aimBone.Rotation = 50;
						} else if (aimBone.Rotation + orientation < -40) {
							aimBone.Rotation = -40;
						} else {
							aimBone.Rotation += orientation;
						}
					} else if (equippedWeapon == "SpartanKick") {
						aimBone = huesosApuntar [5];
						if (aimBone.Rotation + orientation > 40) {
							aimBone.Rotation = 40;
						} else if (aimBone.Rotation + orientation < -75) {
							aimBone.Rotation = -75;
						} else {
							aimBone.Rotation += orientation;
						}
					}else if(equippedWeapon!="Machete"){//default
						// Foca's default weapons turn two bones together, keeping the second equal
						// to the first within −120..−20.
						aimBone = huesosApuntar [0];
						Bone secondAimBone = huesosApuntar [1];
						if (aimBone.Rotation + orientation > -20) {
							aimBone.Rotation = secondAimBone.Rotation = -20;
						} else if (aimBone.Rotation + orientation < -120) {
							aimBone.Rotation = secondAimBone.Rotation = -120;
						} else {
							aimBone.Rotation += orientation;
							secondAimBone.Rotation = aimBone.Rotation;
						}
					}
				} 
				if (playerType == PlayerAvatar.Perro) {
                    // The Perro weapons listed here share bone 1; Mrpina gets a range of −70..40,
                    // and the rest −50..55.
                    if (equippedWeapon.Contains("U-") || equippedWeapon == "FuzzRifle" || equippedWeapon=="Mrpina" || equippedWeapon == "UltraMasterDuster" || equippedWeapon == "MasterDuster" || equippedWeapon == "BumbaRifle" || equippedWeapon == "Phyton") {
						aimBone = huesosApuntar [1];
						switch(equippedWeapon){
							case "U-Plant":
							case "U-Xplode":
							case "U-Surprise":
							case "FuzzRifle":
                            case "UltraMasterDuster":
                            case "MasterDuster":
                            case "BumbaRifle":
                            case "Phyton":
                                if (aimBone.Rotation + orientation > 55)
                                {
                                    aimBone.Rotation = 55;
                                }
                                else if (aimBone.Rotation + orientation < -50)
                                {
                                    aimBone.Rotation = -50;
                                }
                                else
                                {
                                    aimBone.Rotation += orientation;
                                }
                                break;
							case "Mrpina":
								if (aimBone.Rotation + orientation > 40) {
									aimBone.Rotation = 40;
								} else if (aimBone.Rotation + orientation < -70) {
									aimBone.Rotation = -70;
								} else {
									aimBone.Rotation += orientation;
								}
								break;
						}
					} else if (equippedWeapon == "SpartanKick") {
						aimBone = huesosApuntar [2];
						if (aimBone.Rotation + orientation > 40) {
							aimBone.Rotation = 40;
						} else if (aimBone.Rotation + orientation < -75) {
							aimBone.Rotation = -75;
						} else {
							aimBone.Rotation += orientation;
						}
					} else if(equippedWeapon != "Machete") {
						// Perro's default range lies entirely below zero, from −170 to −90.
						aimBone = huesosApuntar [0];
						if (aimBone.Rotation + orientation > -90) {
							aimBone.Rotation = -90;
						} else if (aimBone.Rotation + orientation < -170) {
							aimBone.Rotation = -170;
						} else {
							aimBone.Rotation += orientation;
						}
					}
				}
			} else if (orientation == 0) {
				// With no aim input, Static and Screen weapons hide the reticle.
				if (WeaponController.weapons [equippedWeapon].type == WeaponType.Static ||
					WeaponController.weapons [equippedWeapon].type == WeaponType.Screen) {
					reticle.SetActive (false);
				}
			}
			// The aimBone field keeps the last bone aimed with, so the aim transform follows it even on
			// ticks with no up or down input. It is null until the first aim input.
			if (aimBone != null) {
				// The aim transform's local z angle becomes the bone rotation plus the weapon's
				// offset for this avatar.
				switch (playerType) {
				case PlayerAvatar.Tako:
					aimRot.transform.localEulerAngles = new Vector3 (0, 0, aimBone.rotation + WeaponController.weapons[equippedWeapon].aimOffsetTako);
					break;
				case PlayerAvatar.Perro:
					aimRot.transform.localEulerAngles = new Vector3 (0, 0, aimBone.rotation + WeaponController.weapons[equippedWeapon].aimOffsetPerro);
						break;
				case PlayerAvatar.Foca:
					aimRot.transform.localEulerAngles = new Vector3 (0, 0, aimBone.rotation + WeaponController.weapons[equippedWeapon].aimOffsetFoca);
						break;
				}

			}
			//Reticle Position

			if (WeaponController.weapons [equippedWeapon].type == WeaponType.Combo) {
				// Combo aims at the ComboController's point, and Aimed weapons place the reticle
				// in FireAimed; every other type puts it 3.5 units along the aim direction.
				reticle.transform.position = Combo.GetComponent<ComboController> ().getAim ();
			} else if (WeaponController.weapons [equippedWeapon].type != WeaponType.Aimed) {
				reticle.transform.position = transform.position+(aimRot.transform.right*3.5f);
			}

			//Power Load
			PowerBar.GetComponent<SpriteRenderer>().material.SetFloat("_CutOff",Mathf.Lerp(0,1,power/3.5f));

			//Arma que se saca/ se usa y no esta bien explicado
			if (state == PlayerState.Apuntando) {
				// On the first aim, a U- weapon plays its scratch clip once, and the clip's stop
				// callback then plays the draw animation. Other weapons play equippedWeapon +
				// "_Sacando" directly, except Tesla, Thaitan and Combo, which get none here.
				spine.loop = false;
				if (equippedWeapon.Contains ("U-")) {
					if (!scratchPlayed) {
						spine.AnimationName = "Nada";
						spine.skeleton.SetToSetupPose ();
						scratchs [equippedWeapon].GetComponent<GAF.Core.GAFMovieClip>().play ();
						source.clip = scratch;
						source.Play ();

						scratchPlayed = true;
					}
				} else {
					if (equippedWeapon != "Tesla" && equippedWeapon != "Thaitan" && equippedWeapon!= "Combo") {
						spine.AnimationName = equippedWeapon + "_Sacando";
					}
				}
			}
			// Each firing method is called on every tick and checks the HUD touch itself.
			// Automatic and Burst start a new coroutine on each tick and rely on isGoingToFire and
			// isFiring to keep only one volley running.
			if (canFire) {
				//Switch Weapon Types
				switch (WeaponController.weapons [equippedWeapon].type) {
				case WeaponType.Projectile:
					FireProjectile ();
					break;
				case WeaponType.Melee:
					MeleeAttack ();
					break;
				case WeaponType.Automatic:
					StartCoroutine (FireAutomatic ());
					break;
				case WeaponType.Semi_Automatic:
					FireSemiAuto ();
					break;
				case WeaponType.Aimed:
					FireAimed ();
					break;
				case WeaponType.Drop:
					FireDrop ();
					break;
				case WeaponType.Screen:
					FireToScreen ();
					break;
				case WeaponType.Static:
					FireStatic ();
					break;
				case WeaponType.Burst:
					StartCoroutine (FireBurst ());
					break;
                case WeaponType.Combo:
                    hasFired = Combo.GetComponent<ComboController>().fire(playerType);
                    break;
                default :
                    break;
				}
			}
			// Releasing the touch rearms canFire after a melee swing.
			if(GameObject.Find("HUD(Clone)") && !GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().keeptouch)
			{
				canFire = true;
			}
		}
	}

    /*
    * This method fires when the weapon type is Semi_Automatic
    */
    private void FireSemiAuto() {
		// FuzzRifle: the laser is redrawn on every tick this method runs, before the shot check
		// below.
		if (equippedWeapon == "FuzzRifle") {//LASER
			if(!laser.enabled){
				laser.enabled = true;
				reticle.SetActive (false);
			}
			RaycastHit hit;
			Bone punta = spine.skeleton.FindBone ("Punta_" + equippedWeapon);
			Vector3 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX,punta.WorldY));
			Vector3 laserPoint = fireSocket;
			laser.SetPosition (0, new Vector3 (laserPoint.x, laserPoint.y,1.0f));

			// Walks from the muzzle toward the reticle in steps of 1% of the muzzle-to-reticle
			// offset, casting along +z at each point, until the ray meets a solid terrain pixel or
			// a player; with the reticle 3.5 units away, each step is 0.035 units.
			while(Physics.Raycast(laserPoint,Vector3.forward,out hit))
			{
				if((hit.transform.tag == "CollisionGraphic" && TerrainDestruction.CheckPixel(hit.textureCoord)) || hit.transform.tag == "Player" || hit.transform.tag == "RemotePlayer")
				{
					laser.SetPosition (1, new Vector3 (hit.point.x, hit.point.y,1.0f));
					break;
				}else{
					laserPoint += (reticle.transform.position - fireSocket)*0.01f;
				}
			}
			// If the last cast met no collider, the end point is the muzzle-to-reticle offset
			// scaled by 600.
			if (hit.collider == null) {
				laser.SetPosition (1, new Vector3 ((reticle.transform.position - fireSocket).x, (reticle.transform.position - fireSocket).y,1.0f) * 600.0f);
			}
		}
		// Every tick with the touch held outside the HUD fires one bullet and counts it.
		if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD) {
			isGoingToFire = true;

			GameManager.instantiateBullet (equippedWeapon);

			Bone punta = spine.skeleton.FindBone ("Punta_" + equippedWeapon);
			Vector3 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX,punta.WorldY));
			GameObject bullet = Instantiate (WeaponController.weapons[equippedWeapon].Bullet, fireSocket, aimRot.transform.rotation); 
			// Bullets get an impulse of 50 along the unit direction to the reticle; a BumbaGun
			// bullet gets none here, and the turn timer is stopped instead.
			Vector2 dir = (reticle.transform.position - fireSocket).normalized;
			                     
			if (equippedWeapon != "BumbaGun") {
				spine.loop = false;
				spine.AnimationName = equippedWeapon + "_Disparo";
                bullet.GetComponent<Rigidbody2D>().AddForce(dir * 10 * 5, ForceMode2D.Impulse);
            }
            else
            {
                spine.loop = false;
                spine.AnimationName = equippedWeapon + "_Disparo";
                GameManager.stopTimer();
            }

			source.clip = WeaponController.weapons [equippedWeapon].disparo;
			source.Play ();
			GameManager.sendSound(equippedWeapon, 1);

			shotsFired++;
			isGoingToFire = false;
			// Reaching semiShotCount ends firing for the turn and hides the reticle and the laser.
			if (shotsFired == WeaponController.weapons [equippedWeapon].semiShotCount) {
				hasFired = true;
				reticle.SetActive (false);
				laser.enabled = false;
			}
		}
	}

    /*
    * This method fires when the weapon type is Static
    */
    private void FireStatic() {
		// One bullet spawns at the muzzle with no force applied; a Proton bullet is told the
		// facing direction.
		if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD) {
			spine.loop = false;
			spine.AnimationName = equippedWeapon + "_Disparo";

			GameManager.instantiateBullet (equippedWeapon);

			Bone punta = spine.skeleton.FindBone ("Punta_" + equippedWeapon);
			Vector3 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX,punta.WorldY));
			if (equippedWeapon == "Proton") {
                Instantiate(WeaponController.weapons[equippedWeapon].Bullet, fireSocket, Quaternion.identity).GetComponent<ProtonBulletBehaviour>().setDir(isLookingRight);
			} else {
				Instantiate (WeaponController.weapons [equippedWeapon].Bullet, fireSocket, Quaternion.identity);
			}

			source.clip = WeaponController.weapons [equippedWeapon].disparo;
			source.Play ();
			GameManager.sendSound(equippedWeapon, 1);
			hasFired = true;
		}
	}

    /*
    * This method fires when the weapon type is Screen
    */
    private void FireToScreen() {
		// Only Wash has an effect, the screen drops. Any Screen weapon ends firing and sets
		// regainControl.
		if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD) {
			switch (equippedWeapon) {
			case "Wash":
				GameManager.setScreenDrops ();
				source.clip = WeaponController.weapons [equippedWeapon].disparo;
				source.Play ();
				GameManager.sendSound(equippedWeapon, 1);
				break;
			}
			regainControl = true;
			hasFired = true;
		}
	}

    /*
    * This method fires when the weapon type is Drop
    */
    private void FireDrop() {
		// Sets Sacando in both state and lastState so the state machine leaves track 10 alone.
		// When that animation ends, End_Anim spawns the bullet and returns the player to Reposo.
		if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD) {
			state = PlayerState.Sacando;
			lastState = state;
			spine.AnimationName = "Nada";
			spine.skeleton.SetToSetupPose ();
			SoundManager.PlaySacada1();
            GameManager.sendSoundManager("Sacar1");
            spine.state.SetAnimation (10, equippedWeapon + "_Sacando", false);

			hasFired = true;
		}
	}

    /*
    * This method fires when the weapon type is Aimed
    */
    private void FireAimed() {
		RaycastHit hit;
		// Casts from the pointer's world position along +z.
		Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector3.forward,out hit);
		if (equippedWeapon != "Thaitan" && equippedWeapon != "Tesla") {
			// A held touch on any collider stores the hit point. Once a point is stored, a held
			// touch fires a bullet that is given that point as its target, and stops the turn
			// timer.
			if (hit.collider != null && GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD) {
				aimedTarget = hit.point;
				reticle.transform.position = aimedTarget;
			}
			if (aimedTarget != Vector3.zero && GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD) {
				spine.loop = false;
				spine.AnimationName = equippedWeapon + "_Disparo";
				source.clip = WeaponController.weapons [equippedWeapon].disparo;
				source.Play ();
				GameManager.sendSound(equippedWeapon, 1);
				Bone punta = spine.skeleton.FindBone ("Punta_" + equippedWeapon);
				Vector3 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX,punta.WorldY));

				GameManager.instantiateBullet (equippedWeapon);
				//instanciacion con validacion de objetivo
				GameObject bullet = Instantiate (WeaponController.weapons [equippedWeapon].Bullet, fireSocket, aimRot.transform.rotation); 
				bullet.GetComponent<HadesBulletBehaviour> ().setTarget (aimedTarget);
				GameManager.stopTimer ();
				hasFired = true;
			}
		} else if (equippedWeapon == "Thaitan" || equippedWeapon == "Tesla") {
			// For Thaitan and Tesla the reticle follows the pointer. It turns red where
			// TerrainDestruction.CheckPixel returns true, and no shot is made there; it is white
			// elsewhere, where a held touch places the bullet at the hit point one unit lower in
			// z.
			if (hit.collider != null) {
				reticle.transform.position = hit.point;
                
                if (TerrainDestruction.CheckPixel(hit.textureCoord) ) {
					reticle.GetComponent<Renderer> ().material.color = Color.red;
				} else {
					reticle.GetComponent<Renderer> ().material.color = Color.white;
					if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch) {

						GameManager.instantiateBullet (equippedWeapon);
						Instantiate (WeaponController.weapons [equippedWeapon].Bullet, hit.point - Vector3.forward, Quaternion.identity);
						hasFired = true;
					}
				}
			}
		}
	}

    /*
    * This method fires when the weapon type is Automatic
    */
    private IEnumerator FireAutomatic () {
		// Starts only on a held touch with no volley running. The next call finds isGoingToFire
		// set and ends firing for the turn, while the running volley keeps spawning bullets.
		if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !isGoingToFire && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD) {
			spine.loop = true;
			spine.state.SetAnimation (0,equippedWeapon + "_Disparo", true);
			isGoingToFire = true;
			if (equippedWeapon.Contains ("XTR")) {//XTR
				// XTR: autoShotCount bullets, each tagged with its index i. Every shot is followed
				// by a 0.18 s wait, so six shots take 1.08 s before TimeOut starts its 3 s wait.
				for (int i = 0; i < WeaponController.weapons [equippedWeapon].autoShotCount; i++) {
					source.clip = WeaponController.weapons [equippedWeapon].disparo;
					source.Play ();
					GameManager.sendSound(equippedWeapon, 1);
					GameManager.instantiateBulletID (equippedWeapon, i);

					Bone punta = spine.skeleton.FindBone ("Punta_" + equippedWeapon);
					Vector3 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX,punta.WorldY));
					GameObject bullet = Instantiate (WeaponController.weapons [equippedWeapon].Bullet, fireSocket, aimRot.transform.rotation); 
					bullet.GetComponent<BulletBehaviour> ().setID (i);
					Vector2 dir = (reticle.transform.position - fireSocket).normalized;
					bullet.GetComponent<Rigidbody2D> ().AddForce (dir * 10 * 5, ForceMode2D.Impulse);
					yield return new WaitForSeconds (0.18f);
				}
				StartCoroutine (TimeOut ());
			} else {
				Bone punta = spine.skeleton.FindBone ("Punta_" + equippedWeapon);
				Vector3 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX,punta.WorldY));

				source.clip = WeaponController.weapons [equippedWeapon].disparo;
				source.Play ();
				GameManager.sendSound(equippedWeapon, 1);

				// Other automatic weapons cast an instant 2D ray of 25 units toward the reticle.
				// If the first collider is a player, it gets the chicle, a lost turn and a
				// bulletHit reported as "BumbaRifle(Clone)".
				RaycastHit2D hit = Physics2D.Raycast (fireSocket, (reticle.transform.position - fireSocket).normalized, 25.0f);
				if (hit.collider != null) {
					if (hit.collider.tag == "Player" || hit.collider.tag == "RemotePlayer") {
						GameManager.insChicle (hit.collider.gameObject);
						GameManager.setTurnLost (hit.collider.gameObject);
						GameManager.bulletHit (hit.collider.gameObject, "BumbaRifle(Clone)", transform.position.x);
					}
				}
			}
		} else if(isGoingToFire){
			// Ending a volley sets hasFired, so FixedUpdate stops calling Fire.
			isGoingToFire = false;
			hasFired = true;
			reticle.SetActive (false);
		}
	}

    /*
    * This method fires when the weapon type is Burst
    */
    private IEnumerator FireBurst(){
		if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD && !isFiring) {
            isFiring = true;
			spine.state.SetAnimation (0,equippedWeapon + "_Disparo",false);
			// Shots in this burst are the shots left, capped at burstShots: with semiShotCount 6,
			// 4 already fired and burstShots 3, Clamp(2, 0, 3) gives 2.
			int shotsTofire = Mathf.Clamp(WeaponController.weapons[equippedWeapon].semiShotCount - shotsFired,0,WeaponController.weapons[equippedWeapon].burstShots);  
			for(int i=0;i<shotsTofire;i++){
				source.clip = WeaponController.weapons [equippedWeapon].disparo;
				source.Play ();
				GameManager.sendSound(equippedWeapon, 1);
				// Bullet IDs continue from shotsFired, so the numbering carries across bursts
				// within a turn.
				GameManager.instantiateBulletID (equippedWeapon, shotsFired);

				Bone punta = spine.skeleton.FindBone ("Punta_" + equippedWeapon);
				Vector3 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX,punta.WorldY));
				GameObject bullet = Instantiate (WeaponController.weapons [equippedWeapon].Bullet, fireSocket, aimRot.transform.rotation); 
				bullet.GetComponent<BulletBehaviour> ().setID (shotsFired);
				Vector2 dir = (reticle.transform.position - fireSocket).normalized;
				bullet.GetComponent<Rigidbody2D> ().AddForce (dir * 10 * 5, ForceMode2D.Impulse);
				shotsFired++;
				// Shots are 0.2333 s apart.
				yield return new WaitForSeconds (0.2333f);
			}
            isFiring = false;
			// Once all semiShotCount shots are spent, firing ends for the turn.
			if (shotsFired == WeaponController.weapons [equippedWeapon].semiShotCount) {
				regainControl = true;
				hasFired = true;
				reticle.SetActive (false);
			}
		}
	}

    /*
    * This method fires when the weapon type is Melee
    */
    void MeleeAttack() {
		// meleeRange is in hundredths of a unit: 150 puts the reticle 1.5 units out, which is also
		// the length of the hit ray.
		reticle.transform.position = transform.position+aimRot.transform.right*WeaponController.weapons[equippedWeapon].meleeRange/100.0f;
		if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD) {
			// canFire stays false until the touch is released, so each press swings once.
			canFire = false;
			spine.loop = false;
			if(equippedWeapon!="Phyton")
			{
				spine.AnimationName = equippedWeapon + "_Disparo";
			}
			isGoingToFire = true;
			RaycastHit2D[] hits;

			Vector3 fireSocket;
			// The ray starts at the weapon's muzzle bone. Spartan weapons use the avatar's shield
			// bone instead, Phyton uses the U-Xplode muzzle, and Machete starts one unit above the
			// player's position.
			if (equippedWeapon != "Machete") {
				if (equippedWeapon != "Phyton") {
					if (!equippedWeapon.Contains ("Spartan")) {
						Bone punta = spine.skeleton.FindBone ("Punta_" + equippedWeapon);
						 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX, punta.WorldY));
					} else {
						Bone escudo = null;

						if (playerType == PlayerAvatar.Tako) {
							escudo = spine.skeleton.FindBone ("Spartan_escudo");
						} else if (playerType == PlayerAvatar.Perro) {
							escudo = spine.skeleton.FindBone ("SpartanKick_Escudo");
						} else if (playerType == PlayerAvatar.Foca) {
							escudo = spine.skeleton.FindBone ("Escudo");
						}
						 fireSocket = this.transform.TransformPoint (new Vector3 (escudo.WorldX, escudo.WorldY));
					}
				} else {
					Bone bocaPhyton = spine.skeleton.FindBone ("Punta_U-Xplode");
					 fireSocket = this.transform.TransformPoint (new Vector3 (bocaPhyton.WorldX, bocaPhyton.WorldY));
				}
			} else {
				fireSocket = this.transform.position + Vector3.up;//lo dejo con +up 
			}
			hits = Physics2D.RaycastAll (fireSocket, (reticle.transform.position - fireSocket).normalized, WeaponController.weapons [equippedWeapon].meleeRange / 100.0f);
			// Without a held player, every player the ray crosses, other than this one, takes the
			// effect; UltraMasterDuster captures only the first.
			if (!hasAbsorved) {
				foreach (RaycastHit2D hit in hits) {
                    if (hit.collider.tag == "RemotePlayer" || (hit.collider.tag == "Player" && hit.collider.gameObject != this.gameObject))
                    {
                        source.clip = WeaponController.weapons[equippedWeapon].disparo;
                        source.Play();
                        GameManager.sendSound(equippedWeapon, 1);
						switch (equippedWeapon) {
						case "Machete":// confunde
							GameManager.setConfused (hit.collider.gameObject);
							hasFired = true;
							break;
						case "SpartanKick":// dispara y usa fisica
							GameManager.updateMeleePhysics (hit.collider.gameObject, (isLookingRight ? new Vector3 (0.5f, 1, 0) : new Vector3 (-0.5f, 1, 0)) * WeaponController.weapons[equippedWeapon].meleeForce, Vector3.zero);
							hasFired = true;
							break;
						case "MasterDuster":
							GameManager.setBlind (hit.collider.gameObject);
							hasFired = true;
							break;
						case "UltraMasterDuster":
							if (!hasAbsorved) {
								GameManager.setAbsorver (hit.collider.gameObject, transform.position.x);
								hasAbsorved = true;
								isGoingToFire = false;
								absorvedPlayer = hit.collider.gameObject;
								if (!RetosController.modoRetos)
								{
									// Outside retos mode the captured player is pinned at the
									// reticle with its Rigidbody2D gravity turned off.
									absorvedPlayer.transform.position = reticle.transform.position;
									absorvedPlayer.GetComponent<Rigidbody2D>().gravityScale = 0;
								}
							}
							break;
						}
					}
				}
			} else {
				// While holding a player, the swing launches it toward the reticle at meleeForce,
				// doubled for Takito, instead of hitting anything.
				if (hasAbsorved) {
					if (absorvedPlayer.name.Contains("Takito")) {
						GameManager.updateMeleePhysics (absorvedPlayer, (reticle.transform.position - fireSocket).normalized * WeaponController.weapons[equippedWeapon].meleeForce*2, fireSocket);
					} else {
						GameManager.updateMeleePhysics (absorvedPlayer, (reticle.transform.position - fireSocket).normalized * WeaponController.weapons[equippedWeapon].meleeForce, fireSocket);
					}
					GameManager.setSpit (absorvedPlayer);
					source.clip = WeaponController.weapons [equippedWeapon].hit;
					source.Play ();
					GameManager.sendSound(equippedWeapon, 2);
					absorvedPlayer = null;
					hasFired = true;
					hasAbsorved = false;
				}
			}

			// A capture leaves hasFired false so the player can swing again to spit; in retos mode
			// melee never ends firing.
			if (!hasAbsorved) {
				hasFired = true;
			}

            if (RetosController.modoRetos)
            {
                hasFired = false;
            }
			isGoingToFire = false;
			reticle.SetActive (false);
		}
	}
    #endregion

    #region Absorv Methods
    /// <summary>
    /// Reports whether this player currently holds a captured player.
    /// </summary>
    public bool getHasAbsorved(){
		return hasAbsorved;
	}
	/// <summary>
	/// Launches the held player without a swing, from the UltraMasterDuster muzzle, using the
	/// equipped weapon's meleeForce.
	/// </summary>
	public void fireAbsorved(){
		Bone punta = spine.skeleton.FindBone ("Punta_UltraMasterDuster");
		Vector3 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX,punta.WorldY));
		GameManager.updateMeleePhysics (absorvedPlayer, (reticle.transform.position - fireSocket).normalized * WeaponController.weapons[equippedWeapon].meleeForce, fireSocket);
		GameManager.setSpit(absorvedPlayer);
		absorvedPlayer = null;
		hasAbsorved = false;
	}
    #endregion
    
    #region Projectile Fire
      private void FireProjectile() {
		// Holding the touch charges power; a touch event or a full charge fires the shot.
		if (GameObject.Find ("HUD(Clone)") && GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().keeptouch && !GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().isUsingHUD) {
			isGoingToFire = true;
			power += 0.025f;
		} 
		power = Mathf.Clamp (power, 0.0f, 3.5f);
		if (GameObject.Find ("HUD(Clone)")) {
			if (GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().touch || power >= 3.5f) {
				spine.loop = false;
				Bone punta;
				if (equippedWeapon != "Phyton") {
					spine.AnimationName = equippedWeapon + "_Disparo";
					punta = spine.skeleton.FindBone ("Punta_" + equippedWeapon);
				} else {
					punta = spine.skeleton.FindBone ("Punta_U-Xplode");
				}
				source.clip = WeaponController.weapons [equippedWeapon].disparo;
				source.Play ();
				GameManager.sendSound(equippedWeapon, 1);
				//instanciacion con validacion de objetivo
				GameManager.instantiateBullet (equippedWeapon);

				Vector3 fireSocket = this.transform.TransformPoint (new Vector3 (punta.WorldX,punta.WorldY));
				GameObject bullet = Instantiate (WeaponController.weapons [equippedWeapon].Bullet, fireSocket, aimRot.transform.rotation); 

				Vector2 dir = (reticle.transform.position - fireSocket).normalized;

				// The impulse is direction × power × 5, so a full 3.5 charge gives 17.5. The
				// charge and the power bar are reset after the shot.
				bullet.GetComponent<Rigidbody2D> ().AddForce (dir * power * 5, ForceMode2D.Impulse);
				isGoingToFire = false;
				power = 0.0f;
				PowerBar.GetComponent<SpriteRenderer>().material.SetFloat("_CutOff",power);
				GameManager.stopTimer ();
				reticle.SetActive (false);
				hasFired = true;
			}
		}
	}
    #endregion

    #region Default Methods
    /// <summary>
    /// Clears the firing flags and the charge and returns the aim bones to their setup rotations.
    /// Unlike setControlled, it keeps the weapon, the shot count and the status effects.
    /// </summary>
    public void reset(){
		isGoingToFire = false;
		regainControl = false;
		hasFired = false;
		power = 0.0f;
		if (reticle != null) {
			reticle.SetActive (false);
		}
		spine.skeleton.SetToSetupPose ();
		foreach (Bone b in huesosApuntar) {
			b.Rotation = b.Data.Rotation;
		}
		laser.enabled = false;
	}
	/// <summary>
	/// Fluent setter; it must run before Start, which reads level's sprite.
	/// </summary>
	public PlayerController setLevel(GameObject lvl){
		this.level = lvl;
		return this;
	}
	/// <summary>
	/// z is ignored. speedChanged keeps this speed through the next grounded tick.
	/// </summary>
	public void setSpeed(Vector3 dir){
		speedChanged = true;
		speed.x = dir.x;
		speed.y = dir.y;
	}
	/// <summary>
	/// Takes control away and plays the scared animation while dirTimeout walks the player; control
	/// is not given back here.
	/// </summary>
	public void setConstantSpeedWTimeOut(int dir,float timeout){
		state = PlayerState.Asustado;
		isControlled = false;
		StartCoroutine (dirTimeout(dir,timeout));
	}
	/// <summary>
	/// h = dir × 2 walks the player at twice the normal speed for timeout seconds, then stops and
	/// idles.
	/// </summary>
	private IEnumerator dirTimeout(int dir, float timeout){
		h = dir*2;
		yield return new WaitForSeconds (timeout);
		h = 0;
		state = PlayerState.Reposo;
	}
	/// <summary>
	/// Called at a handover. Returns null when a lost turn is spent, and this otherwise.
	/// </summary>
	public PlayerController setControlled(bool state, int id){
		// A Hades fall or a pending lost turn leaves isControlled unchanged.
		if (!hadesFalling && lostTurns==0) {
			isControlled = state;
		}
		if(state && lostTurns!=0)
		{
			// Spending the lost turn: a client stops the timer and passes the turn; otherwise the
			// ServerLogic on the main camera is told the server lost its turn. Nothing below runs
			// in that case.
			lostTurns--;
			if (Network.isClient) {
				GameManager.stopTimer ();
				GameManager.nextTurn ();
			} else {
				Camera.main.GetComponent<ServerLogic>().setServerLost(true);
			}
			return null;
		}
		// Effect counters: a flag clears on any call that reaches this point with its counter at
		// 0, and counters drop only on calls that give control.
		if (blindTurns == 0) {
			isBlind = false;
		}
		if (state && blindTurns != 0) {
			blindTurns--;
		}
		if (confusedturns == 0) {
			isConfused = false;
		}
		if (state && confusedturns != 0) {
			confusedturns--;
		}
		// An active combo is dismissed at every handover.
		if (Combo != null)
        {
            if (Combo.GetComponent<Renderer>().enabled == true)
                Combo.GetComponent<ComboController>().dissappear();
            
		}
		// Per-turn reset: each turn starts with XTR-5 equipped, no charge and nothing fired.
		spitted = false;
		hasFired = false;
		regainControl = false;
		shotsFired = 0;
		h = 0;
		pinaCoRun = false;
		power = 0;
		equippedWeapon = "XTR-5";
		if (reticle != null) {
			reticle.SetActive (false);
		}
		if (laser != null) {
			laser.enabled = false;
		}
		if (spine != null) {
			this.state = PlayerState.Reposo;
			spine.skeleton.SetToSetupPose ();
			spine.loop = true;
		}
		// An id of −1 keeps the current ID.
		if (id != -1) {
			ID = id;
		}
		// Binds the inventory to this player whenever it gains control.
		if (state) {
			if (!inventory) {
				inventory = GameObject.Find ("InventarioAndroid(Clone)").GetComponent<InventorySystemAndroid> ();
			}
			inventory.setPlayer (this.gameObject);
		}
		return this;
	}
	/// <summary>
	/// Writes state directly; FixedUpdate starts its animation on the next tick if it differs from
	/// lastState.
	/// </summary>
	public void setState(PlayerState st){
		state = st;
	}
    #endregion

    #region Turn Passed
    /// <summary>
    /// Counts down the Hades fall and the stink at each turn change.
    /// </summary>
    public void turnPassed(){
		if (hadesFalling) {
			// turnsToRespawn starts at 2, so the player respawns on the second turnPassed.
			turnsToRespawn--;
			if (turnsToRespawn == 0) {
				hadesFalling = false;
				HadesFallSpawn ();
				restoreGravity ();
			}
		}
		if(isStinking)
		{
			stinkingTurns--;
			state = PlayerState.Hit;
			lastState = state;
			spine.AnimationName = "Nada";
			spine.skeleton.SetToSetupPose ();
			spine.state.SetAnimation (20,"Hit_EggTimer",false);
			// Stink damage repeats the hit from setStinking, animation and sound included.
			doDamage (WeaponController.weapons["EggTimer"].damage);
			switch (playerType)
			{
			case PlayerAvatar.Tako:
				SoundManager.PlayNauseaTako();
                    GameManager.sendSoundManager("NauseaTako");
				break;
			case PlayerAvatar.Foca:
				SoundManager.PlayNauseaFoca();
                    GameManager.sendSoundManager("NauseaFoca");
                    break;
			case PlayerAvatar.Perro:
				SoundManager.PlayNauseaPerro();
                    GameManager.sendSoundManager("NauseaPerro");
				break;
			}
			if(stinkingTurns==0)
			{
				isStinking = false;
				moscas.SetActive(false);
			}
		}
	}
	public void setNoCol(){
		nocol = true;
	}
    #endregion

    #region HadesFall
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the start x is an integer from
    /// −20 to 19.
    /// </summary>
    private void HadesFallSpawn(){
		bool isSpawning = false;
		RaycastHit hit;
		Vector3 pos = new Vector3 (Random.Range(-20,20),10.24f);
		while (!isSpawning) {
			Physics.Raycast(pos,Vector3.forward,out hit);
			// Scans down from y 10.24 in 0.1 steps until the ray along +z meets a solid
			// CollisionGraphic pixel, moving to a new column below −10.24. The player is then put
			// at y 10.24 above that point with zero vertical speed, and falls onto the ground
			// found.
			if (hit.transform.tag == "CollisionGraphic" && TerrainDestruction.CheckPixel (hit.textureCoord) ) {
				speed.y = 0;
				transform.position = new Vector3 (hit.point.x, 10.24f, 0);
				isSpawning = true;
			} else {
				pos -= Vector3.up * 0.1f;
				if (pos.y <= -10.24f) {
					pos = new Vector3 (Random.Range (-20, 20), 10.24f);
				}
			}
		}
	}
    #endregion

    #region Utilities methods
    /// <summary>
    /// Deals Tesla damage and plays the hit animation on track 40; End_Anim returns the player to
    /// Reposo when it ends.
    /// </summary>
    public void electrify(){
		doDamage (WeaponController.weapons["Tesla"].damage);
		state = PlayerState.Hit;
		lastState = state;
		spine.AnimationName = "Nada";
		spine.skeleton.SetToSetupPose ();
		source.clip = WeaponController.weapons ["Tesla"].hit;
		source.Play ();
		GameManager.sendSound ("Tesla", 1);
		spine.state.SetAnimation (40, "Hit_Proton", false);
	}

    #endregion

    #region _ANIMCallback
    /// <summary>
    /// After the scratch clip stops, the draw animation plays on track 0 and the aim animation is
    /// queued after it with a 0.5 delay; the clip is rewound 0.2 s later.
    /// </summary>
    void PlayerController_on_stop_play(GAFInternal.Core.IGAFMovieClip obj)
    {
        spine.AnimationName = equippedWeapon + "_Sacando";
        spine.state.AddAnimation(0, equippedWeapon + "_Apuntando", false,0.5f);
        StartCoroutine(WaitTo(0.2f));
    }
    private IEnumerator WaitTo(float time)
    {
        yield return new WaitForSeconds(time);
		scratchs [equippedWeapon].GetComponent<GAF.Core.GAFMovieClip>().gotoAndStop(0);
    }
    /// <summary>
    /// Dispatches on the finished track's index; a track with no branch below is only checked for a
    /// _Disparo name.
    /// </summary>
    void End_Anim(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        string animName = state.GetCurrent(trackIndex).Animation.Name;
        // Any finished shooting animation except XTR-5's gives control back.
        if (animName.Contains("_Disparo") && !animName.Contains("XTR-5"))
        {
            regainControl = true;
        }
        // Track 2 ends toTheWall: sorting order and scale are restored, and the player drops from
        // 25 units above where it stood.
        if(trackIndex == 2)
        {
            isGrounded = false;
            GetComponent<Renderer>().sortingOrder = 0;
            transform.localScale = new Vector3(startScale, startScale, startScale);
            transform.position = lastPos + Vector3.up * 25.0f;
            this.state = PlayerState.Reposo;
            //If die.
            if (vida <= 0 && !profeSpawned && isGrounded)
            {
                SpawnProfe();
            }
        }
        // Track 5 is Asustado; when it ends the player walks scared.
        if(trackIndex == 5)
        {
            this.state = PlayerState.Caminata_Asustado;
            //If die.
            if (vida <= 0 && !profeSpawned && isGrounded)
            {
                SpawnProfe();
            }
        }
        // The Drop weapon's bullet spawns 0.5 units along the local right and up axes, so it
        // appears ahead of the facing side.
        if(trackIndex==10)
        {
            source.clip = WeaponController.weapons[equippedWeapon].disparo;
            source.Play();
            GameManager.sendSound(equippedWeapon, 1);
            GameManager.instantiateBullet(equippedWeapon);
            Instantiate(WeaponController.weapons[equippedWeapon].Bullet, transform.position + transform.right * 0.5f + transform.up * 0.5f, Quaternion.identity);
            //Sacar
            this.state = PlayerState.Reposo;
            //If die.
            if (vida <= 0 && !profeSpawned && isGrounded)
            {
                SpawnProfe();
            }
        }
        // Track 12 is the absorption hit; the player stays hidden until spit shows it again.
        if(trackIndex == 12)
        {
            GetComponent<Renderer>().enabled = false;
            //If die.
            if (vida <= 0 && !profeSpawned && isGrounded)
            {
                SpawnProfe();
            }
        }
        // Track 20 is the stink hit, which starts the 3 s PINATIME wait.
        if(trackIndex == 20)
        {
            StartCoroutine(PINATIME());
        }
        if(trackIndex == 40)
        {
            this.state = PlayerState.Reposo;
        }
        if(trackIndex == 50 && !pinaCoRun)
        {
            StartCoroutine(PINATIME());
            pinaCoRun = true;
        }
        // Track 100 starts TimeOut once; timeOutRun blocks repeats until it has run.
        if(trackIndex ==100 && !hadesFalling && !timeOutRun)
        {
            timeOutRun = true;
            StartCoroutine(TimeOut());
            //If die.
            if (vida <= 0 && !profeSpawned && isGrounded)
            {
                SpawnProfe();
            }
        }
        // Track 110 returns the player to Reposo.
        if(trackIndex == 110)
        {
            this.state = PlayerState.Reposo;
            //If die.
            if (vida <= 0 && !profeSpawned && isGrounded)
            {
                SpawnProfe();
            }
        }

    }
    /// <summary>
    /// Ends the turn 3 s after an XTR volley or a track-100 animation, unless a later hit still
    /// plays on track 100 (its own TimeOut ends the turn then).
    /// </summary>
    private IEnumerator TimeOut(){
        yield return new WaitForSeconds(3.0f);
        timeOutRun = false;
        state = PlayerState.Reposo;
        //If die.
        if (vida <= 0 && !profeSpawned && isGrounded)
        {
            SpawnProfe();
        }
        if (spine.state.GetCurrent(100) == null)
            GameManager.nextTurn();
    }
    /// <summary>
    /// After 3 s, returns the player to Reposo, allows another track 50 wait and runs the death
    /// check.
    /// </summary>
    private IEnumerator PINATIME()
    {
        yield return new WaitForSeconds(3.0f);
        state = PlayerState.Reposo;
        pinaCoRun = false;
        //If die.
        if (vida <= 0 && !profeSpawned && isGrounded)
        {
            SpawnProfe();
        }
    }
    #endregion

    /// <summary>
    /// Enables the fire area in any case, but changes the weapon only for the controlled player;
    /// while Combo is equipped the weapon cannot be changed here.
    /// </summary>
    public void setWeapon(string name){
        if (GameObject.Find("HUD(Clone)"))
        {
            GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().enableFireArea();

        }
  
		if (isControlled) {        
            if (equippedWeapon != "Combo") { 
                SoundManager.PlaySacada2();
                GameManager.sendSoundManager("Sacar2");
                if (name == "Combo")
                {
                    laser.enabled = false;
                    spine.skeleton.SetToSetupPose();
                    equippedWeapon = name;
                    GetComponent<Renderer>().enabled = false;
                    // Combo hides the player's renderer and shows the combo for this avatar.
                    Combo.GetComponent<ComboController>().appear(playerType);
                }
                else
                {
                    if (name == "SpartanKick")
                    {
                        SoundManager.PlaySpartanEquip();
                        GameManager.sendSoundManager("SpartanEquip");
                    }
                    if (laser != null)
                    {
                        laser.enabled = false;
                    }
                    if (spine != null)
                    {
                        spine.skeleton.SetToSetupPose();
                        spine.state.ClearTracks();
                    }
                    scratchPlayed = false;
                    equippedWeapon = name;
                }

                if (GameObject.Find("HUD(Clone)"))
                {
                    // Hades enables the second fire area, and every other weapon disables it.
                    if (name == "Hades")
                    {
                        Debug.Log("Hades seleccionado");
                        GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().enableFireArea2();
                    }
                    else
                    {
                        GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().disableFireArea2();
                    }
                }
            }
			// Choosing a weapon marks the inventory as closed, so the next HUD press opens it.
			invAlreadyOpen = false;

		}
	}
	public bool getIsLookingRight(){
		return isLookingRight;
	}
	public int getID(){
		return ID;
	}
	public PlayerState getState(){
		return state;
	}
	/// <summary>
	/// Saves the gravity, stops falling and schedules a respawn after two turnPassed calls.
	/// </summary>
	public void setHadesFalling(){
		lastGravity = gravity;
		gravity = 0;
		hadesFalling = true;
		turnsToRespawn = 2;
	}
	/// <summary>
	/// Only writes back while gravity is 0, so a setGravity during the fall is kept.
	/// </summary>
	public void restoreGravity(){
		if (gravity == 0) {
			gravity = lastGravity;
		}
	}
	/// <summary>
	/// The next setControlled(true) spends this to skip the turn.
	/// </summary>
	public void setTurnLost(){
		lostTurns = 1;
	}
	public void setBlind(){
		isBlind = true;
		blindTurns = 1;
	}
	public void setStinking(){
		
		isStinking = true;
		stinkingTurns = 2;
		if (moscas == null) {
			// The flies are spawned at z −0.2 and given this transform to follow.
			moscas = Instantiate (Resources.Load<GameObject>("Moscas"), new Vector3 (0, 0, -0.2f), Quaternion.identity);
			moscas.GetComponent<MoscasController> ().setTarget (transform);
		}
		state = PlayerState.Hit;
		lastState = state;
		spine.AnimationName = "Nada";
		spine.skeleton.SetToSetupPose ();
		spine.state.SetAnimation (20,"Hit_EggTimer",false);
		doDamage (WeaponController.weapons["EggTimer"].damage);
		switch (playerType)
		{
		case PlayerAvatar.Tako:
			SoundManager.PlayNauseaTako();
                GameManager.sendSoundManager("NauseaTako");
			break;
		case PlayerAvatar.Foca:
			SoundManager.PlayNauseaFoca();
                GameManager.sendSoundManager("NauseaFoca");
                break;
		case PlayerAvatar.Perro:
			SoundManager.PlayNauseaPerro();
                GameManager.sendSoundManager("NauseaPerro");
			break;
		}
		moscas.SetActive (true);
	}
	public void setConfused(){
		confusedturns = 1;
		isConfused = true;
	}
	public void doDamage(int cant){
		// deathTurn is recorded only on the hit that brings a positive targetVida to 0 or below:
		// at 30, a 30-point hit records it, and later hits leave it unchanged.
		if (targetVida > 0 && targetVida <= cant)
			deathTurn = Camera.main.GetComponent<GameManager>().getActivePlayer();
		targetVida -= cant;
	}
	public void setDancing(){
		state = PlayerState.Hit;
		lastState = state;
		spine.AnimationName = "Nada";
		spine.skeleton.SetToSetupPose ();
		spine.state.SetAnimation (0, "Hit_U-Surprise",true);
		StartCoroutine (Dancing ());
	}
	public void toTheWall(){
		// Moves the player in front at the camera centre, scales it for the zoom and plays the
		// track 2 hit; its end brings the player back.
		GetComponent<Renderer>().sortingOrder = 20;
		lastPos = transform.position;
		transform.position = new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y,transform.position.z);
		float zoomScale = Mathf.Lerp (scaleZoom,scaleNoZoom,(Camera.main.orthographicSize-4)/6.2f);
		transform.localScale = new Vector3 (zoomScale,zoomScale,zoomScale);
		state = PlayerState.Hit;
		lastState = state;
		spine.AnimationName = "Nada";
		spine.skeleton.SetToSetupPose ();
		spine.state.SetAnimation (2, "Hit_U-Xplode",false);

	}
	/// <summary>
	/// Loops the hit on track 50; its first completion starts PINATIME.
	/// </summary>
	public void mrPina(){
		state = PlayerState.Hit;
		lastState = state;
		spine.AnimationName = "Nada";
		spine.skeleton.SetToSetupPose ();
		spine.state.SetAnimation (50, "Hit_Mrpina",true);
	}
	/// <summary>
	/// Hides the player and spawns the U-Plant floor object, which is given this player.
	/// </summary>
	public void plantEaten(){
		isEaten = true;
		GetComponent<Renderer>().enabled = false;
		reticle.SetActive (false);
		GameObject pisoPlanta = Instantiate (Resources.Load<GameObject> ("U-Plant Piso"), transform.position, Quaternion.identity);
		pisoPlanta.GetComponent<UPlantPiso> ().setPlayer (this.gameObject);

	}
	/// <summary>
	/// When posX lies on the side the player faces, flips the model's Y rotation, then plays the
	/// track 12 hit once per capture.
	/// </summary>
	public void absorved(float posX){
		if (!hasBeenAbsorved) {
			if (isLookingRight) {
				if (posX > transform.position.x) {
					transform.SetRotY (180.0f);	
				}
			}
			if (!isLookingRight) {
				if (posX < transform.position.x) {
					transform.SetRotY (0.0f);	
				}
			}
			state = PlayerState.Hit;
			lastState = state;
			spine.AnimationName = "Nada";
			spine.skeleton.SetToSetupPose ();
			spine.state.SetAnimation (12, "Hit_UltraMasterDuster",false);
			hasBeenAbsorved = true;
		}
	}
	/// <summary>
	/// Shows the player again, turns on velocity-facing rotation and allows a new capture.
	/// </summary>
	public void spit(){
		spitted = true;
		GetComponent<Renderer>().enabled = true;
		hasBeenAbsorved = false;
	}
	public void setFreeFall(){
		state = PlayerState.Freefall;
		switch (playerType) {
		case PlayerAvatar.Tako:
			SoundManager.PlayTakoFall ();
			// A Takito plays Asustado instead of the Tako free-fall loop.
			if (!name.Contains ("Takito")) {
				spine.state.SetAnimation (0, "Tako_Freefall", true);
			} else {
				spine.state.SetAnimation (0, "Asustado", true);
			}
			break;
		case PlayerAvatar.Foca:
			SoundManager.PlayFocaFall ();
			spine.state.SetAnimation (0, "Foca_Freefall", true);
			break;
		case PlayerAvatar.Perro:
			SoundManager.PlayPerroFall ();
			spine.state.SetAnimation (0, "Perro_Freefall", true);
			break;
		}
	}
	/// <summary>
	/// Ends a dance after 3 s by returning the player to Reposo.
	/// </summary>
	IEnumerator Dancing(){
		yield return new WaitForSeconds (3.0f);
		state = PlayerState.Reposo;
	}
	public void setGravity(float g){
        // Underwater gravity sets the global Physics2D gravity to −9.81 / 1.5 = −6.54; any other
        // value restores −9.81, replacing the asteroid setting from Start.
        if(g==PhysicsConfig.underWaterGravity)
        {
            Physics2D.gravity = new Vector2(0, -9.81f) / 1.5f;

        }else
        {
            Physics2D.gravity = new Vector2(0, -9.81f);
        }
		gravity = g;
	}
    /// <summary>
    /// Stops the timer for a turn the Profe will pass (the turn of the death while it is still on, or
    /// the dead player's own turn), and hands death handling to GameManager. The flag prevents a second spawn.
    /// </summary>
    public void SpawnProfe()
    {
        // The flag is set first, so no death check that runs while the spawn happens can trigger a
        // second one.
        profeSpawned = true;
        GameObject activePlayer = Camera.main.GetComponent<GameManager>().getActivePlayer();
        if (deathTurn == activePlayer || gameObject == activePlayer)
            GameManager.stopTimer();
        GameManager.insProfe(this.gameObject);
    }
    /// <summary>
    /// vida then climbs one point per frame to 100.
    /// </summary>
    public void RestoreHealth()
    {
        targetVida = 100;
    }
    public void setNotEaten()
    {
        isEaten = false;
    }

    //Port Networking
    [RPC]
    void sendPlayerPos(Vector3 pos, int ID)
    {
    }
    /// <summary>
    /// NetworkView.RPC finds these methods by name and signature. Here the bodies are empty, so a
    /// peer running this class ignores the calls.
    /// </summary>
    [RPC]
    void insBullet(int id)
    {
    }
    [RPC]
    void sendReticleState(bool state, Vector3 pos, int ID)
    {

    }
    [RPC]
    void sendWeaponGraphicState(bool state, string name, Vector3 pos, Quaternion rot, int ID)
    {
    }
    [RPC]
    void sendPlayerAnimState(string state, bool loop, int ID)
    {
    }
    [RPC]
    void sendAimRotation(float rot, int ID)
    {
    }
    [RPC]
    void sendRenderState(bool state, int ID)
    {
    }
    [RPC]
    void sendVida(int v,int ID)
    {
    }
    [RPC]
    void sendSkin(string name,int ID)
    {
    }
    [RPC]
    void sendComboRenderState(bool st,int ID)
    {
    }
    [RPC]
    void sendComboRotation(float rot, int ID)
    {
    }
    [RPC]
    void sendComboAnim(string anim, int ID)
    {
    }
}
