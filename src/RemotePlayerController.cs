/*
 * Mirrors a player controlled on the other peer. RPC handlers receive position, animation, aim,
 * life, skin, reticle and combo-wheel state, and each one is dropped unless its ID matches the one
 * set by setID. Incoming animation names drive the Spine skeleton. The last name also picks which
 * aim bone spine_UpdateB turns to the received rotation after each skeleton update. Hit_U-Xplode
 * moves the player in front of the camera on track 2 and blocks position and animation updates
 * until that track completes and restores it.
 */
using UnityEngine;
using Spine;

public class RemotePlayerController : MonoBehaviour {
	public SkeletonAnimation spine;
	public PlayerAvatar playerType;
	public TextMesh lifemesh;
	public GameObject UI;
	/// <summary>
	/// Every [RPC] handler compares against this key and drops messages carrying another ID, so
	/// setID must run before state arrives.
	/// </summary>
	private int playerId;
	public GameObject reticle;
	private bool lastReticleState;
	/// <summary>
	/// Aim bones for this avatar. The meaning of each index differs per avatar, and spine_UpdateB
	/// and reset select by those indices.
	/// </summary>
	private Bone[] huesosApuntar;
	/// <summary>
	/// Aim angle from sendAimRotation, written onto the chosen bone after each skeleton update.
	/// reset puts it back to that bone's setup rotation.
	/// </summary>
	private float rotation;
	private int lastV;
	public float scaleZoom;
	public float scaleNoZoom;
	private float startScale;
	/// <summary>
	/// Last animation name applied. It is used to skip repeats and, by substring, to pick the aim
	/// bone.
	/// </summary>
	private string lastAnimSate=string.Empty;
	/// <summary>
	/// True from toTheWall until track 2 completes; while it is set, position and animation
	/// messages are ignored.
	/// </summary>
	private bool tothewall;
	/// <summary>
	/// Life shown in lifemesh. Each new value is compared with it to catch the step from above 0 to
	/// 0 or below.
	/// </summary>
	private int vida=100;
	// The player whose turn it was when this one's life reached 0 here: its Profe passes that turn only.
	public GameObject deathTurn;
	private string lastSkin=string.Empty;
	/// <summary>
	/// Position saved by toTheWall; the player reappears 25 units above it.
	/// </summary>
	private Vector3 lastPos=Vector3.zero;
	private bool lastcomboState;
	public GameObject Combo;
	private string lastComboAnim=string.Empty;


	// Use this for initialization
	void Start () {
		// Complete handles the one-shot animations on tracks 2 and 3, and UpdateB applies the aim
		// rotation.
		this.spine.state.Complete+=state_Complete;
	
		spine.UpdateB+=spine_UpdateB;
		this.Combo = this.transform.FindChild("Combo").gameObject;
		this.startScale = this.transform.localScale.x;
		// Each avatar gets its own bone list, and each name must exist in that skeleton.
		// spine_UpdateB and sendPlayerAnimState build the same lists lazily if they are still
		// null.
		if (playerType == PlayerAvatar.Spartan){
			huesosApuntar=new Bone[2];
			huesosApuntar [0] = spine.skeleton.FindBone ("pecho_apuntar");
			huesosApuntar [1] = spine.skeleton.FindBone ("Spartan_escudo");
		}
		if (playerType == PlayerAvatar.Perro){
			huesosApuntar=new Bone[3];
			huesosApuntar [0] = spine.skeleton.FindBone ("manga 2");
			huesosApuntar [1] = spine.skeleton.FindBone ("Pecho");
			huesosApuntar [2] = spine.skeleton.FindBone ("SpartanKick_Escudo");
		}
		if (playerType == PlayerAvatar.Foca){
			huesosApuntar=new Bone[6];
			huesosApuntar [0] = spine.skeleton.FindBone ("Brazo");
			huesosApuntar [1] = spine.skeleton.FindBone ("Brazo 2");
			huesosApuntar [2] = spine.skeleton.FindBone ("pecho_apuntar");
			huesosApuntar [3] = spine.skeleton.FindBone ("Cuello");
			huesosApuntar [4] = spine.skeleton.FindBone ("Apuntar_MrPina");
			huesosApuntar [5] = spine.skeleton.FindBone ("Escudo");
		}
		this.lifemesh.text="100";
		// Life text and UI sprite are coloured by peer role: red on a client, blue on the server.
		if(!Network.isServer)
		{
			this.lifemesh.color=Color.red;
			UI.GetComponentInChildren<SpriteRenderer>().color = new Color(1f,.3137255f,.3137255f);
		}
		else
		{
			this.lifemesh.color=Color.blue;
			UI.GetComponentInChildren<SpriteRenderer>().color = new Color(.3137255f,.74509805f,1f);
		}
	}

	void state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Track 2 only carries Hit_U-Xplode from toTheWall. When it completes, the start scale
		// comes back, the player is placed 25 units above where it stood, tothewall is cleared so
		// remote updates resume, and the idle loop starts.
		if(trackIndex==2)
		{
			this.transform.localScale = new Vector3(this.startScale,this.startScale,this.startScale);
			this.transform.position = this.lastPos+Vector3.up*25;
			this.tothewall=false;
			spine.state.ClearTracks();
			spine.skeleton.SetToSetupPose();
			spine.state.SetAnimation(0,"Reposo",true);
		}
		// Track 3 carries Hit_Proton; when it completes, the player goes back to the idle loop on
		// track 0.
		if(trackIndex==3)
		{
			spine.state.ClearTracks();
			spine.skeleton.SetToSetupPose();
			spine.state.SetAnimation(0,"Reposo",true);
		}
	}

	/// <summary>
	/// Runs after each skeleton update, so the rotation written here overrides whatever the
	/// animation posed for that bone this frame.
	/// </summary>
	void spine_UpdateB ()
	{
		if( huesosApuntar== null ){
			
			if (playerType == PlayerAvatar.Spartan){
				huesosApuntar=new Bone[2];
				huesosApuntar [0] = spine.skeleton.FindBone ("pecho_apuntar");
				huesosApuntar [1] = spine.skeleton.FindBone ("Spartan_escudo");
			}
			if (playerType == PlayerAvatar.Perro){
				huesosApuntar=new Bone[3];
				huesosApuntar [0] = spine.skeleton.FindBone ("manga 2");
				huesosApuntar [1] = spine.skeleton.FindBone ("Pecho");
				huesosApuntar [2] = spine.skeleton.FindBone ("SpartanKick_Escudo");
			}
			if (playerType == PlayerAvatar.Foca){
				huesosApuntar=new Bone[6];
				huesosApuntar [0] = spine.skeleton.FindBone ("Brazo");
				huesosApuntar [1] = spine.skeleton.FindBone ("Brazo 2");
				huesosApuntar [2] = spine.skeleton.FindBone ("pecho_apuntar");
				huesosApuntar [3] = spine.skeleton.FindBone ("Cuello");
				huesosApuntar [4] = spine.skeleton.FindBone ("Apuntar_MrPina");
				huesosApuntar [5] = spine.skeleton.FindBone ("Escudo");
			}
			
		}
		
		Bone mainAimBone=null;
		Bone secundaryAimBone = null;
		
		
		// The bone is chosen from substrings of the last animation name, and the order of the
		// tests decides ties. For Foca, for example, a name containing both U- and Rifle gets
		// index 2.
		if(playerType== PlayerAvatar.Perro)
		{
			if (lastAnimSate.Contains("U-")||lastAnimSate.Contains("Rifle")||lastAnimSate.Contains("Mrpina")||lastAnimSate.Contains("UltraMasterDuster")||lastAnimSate.Contains("MasterDuster")||lastAnimSate.Contains("Phyton")){
				mainAimBone =  huesosApuntar[1];
			}
			else if (lastAnimSate.Contains("Spartan")){
				mainAimBone =  huesosApuntar[2];
			}
			else
				mainAimBone = huesosApuntar [0];
		}
		
		if (playerType == PlayerAvatar.Spartan){
			mainAimBone = huesosApuntar[0];
			if(lastAnimSate.Contains("Spartan"))
				mainAimBone = huesosApuntar[1];
		}
		
		
		if(playerType== PlayerAvatar.Foca)
		{
			if (lastAnimSate.Contains("U-")||lastAnimSate.Contains("UltraMasterDuster")){
				mainAimBone =  huesosApuntar[2];
			}
			else if (lastAnimSate.Contains("Rifle")){
				mainAimBone =  huesosApuntar[3];
			}
			else if (lastAnimSate.Contains("BumbaGun")){
				mainAimBone =  huesosApuntar[0];
			}
			else if (lastAnimSate.Contains("Mrpina")){
				mainAimBone =  huesosApuntar[4];
			}
			else if (lastAnimSate.Contains("Spartan")){
				mainAimBone =  huesosApuntar[5];
			}
			else
			{
				// In the default Foca pose both arms turn together by the same angle.
				mainAimBone = huesosApuntar [0];
				secundaryAimBone  = huesosApuntar [1];
			}
		}

		
		mainAimBone.Rotation = rotation;
		if(secundaryAimBone!=null)
			secundaryAimBone.Rotation = rotation;
	}
	
	void Update () {
		// rotation.y is a quaternion component, which is 0 when the player is not turned about Y.
		// The UI is turned to 0 or 180 to match, so it faces the same way as the body.
		if(this.transform.rotation.y==0){
			TransformExtensions.SetRotY(UI.transform,0);
		}
		else
			TransformExtensions.SetRotY(UI.transform,180);
	}

	/// <summary>
	/// Clears all tracks and returns to the setup pose, then resets rotation to the setup angle of
	/// the bone chosen from lastAnimSate. sendPlayerAnimState calls this before it updates
	/// lastAnimSate, so the previous animation's bone is used.
	/// </summary>
	public void reset()
	{
		spine.state.ClearTracks();
		spine.skeleton.SetToSetupPose();
		Bone mainAimBone=null;
		
		
		if(playerType== PlayerAvatar.Perro)
		{
			if (lastAnimSate.Contains("U-")||lastAnimSate.Contains("Rifle")||lastAnimSate.Contains("Mrpina")||lastAnimSate.Contains("UltraMasterDuster")||lastAnimSate.Contains("MasterDuster")||lastAnimSate.Contains("Phyton")){
				mainAimBone =  huesosApuntar[1];
			}
			else if (lastAnimSate.Contains("Spartan")){
				mainAimBone =  huesosApuntar[2];
			}
			else
				mainAimBone = huesosApuntar [0];
		}
		
		if (playerType == PlayerAvatar.Spartan){
			mainAimBone = huesosApuntar[0];
			if(lastAnimSate.Contains("Spartan"))
				mainAimBone = huesosApuntar[1];
		}
		
		
		if(playerType== PlayerAvatar.Foca)
		{
			if (lastAnimSate.Contains("U-")||lastAnimSate.Contains("UltraMasterDuster")){
				mainAimBone =  huesosApuntar[2];
			}
			else if (lastAnimSate.Contains("Rifle")){
				mainAimBone =  huesosApuntar[3];
			}
			else if (lastAnimSate.Contains("BumbaGun")){
				mainAimBone =  huesosApuntar[0];
			}
			else if (lastAnimSate.Contains("Mrpina")){
				mainAimBone =  huesosApuntar[4];
			}
			else if (lastAnimSate.Contains("Spartan")){
				mainAimBone =  huesosApuntar[5];
			}
			else
			{
				mainAimBone = huesosApuntar [0];
			}
		}
		
		rotation = mainAimBone.Data.Rotation ;
		
	}

	[RPC]
	private void sendPlayerPos(Vector3 pos, int ID)
	{
		// Ignored during the wall animation so that the camera-centred placement from toTheWall is
		// not overwritten.
		if(!this.tothewall)
		if(ID == this.playerId)
		this.transform.position=pos;
	}	

	[RPC]
	private void sendReticleState(bool state, Vector3 pos, int ID)
	{
		if(ID == this.playerId)
		{
			// Activation toggles only when the state changes; the position follows every message.
			if(state!=this.lastReticleState){
				this.reticle.SetActive(state);
				this.lastReticleState=state;
			}
			this.reticle.transform.position=pos;
		}
	}

	[RPC]
	private void insBullet(int id)
	{
	}

	[RPC]
	private void sendPlayerAnimState(string animName, bool looped, int ID)
	{
		// Repeats of the last name and the name Nada are dropped, as is everything during the wall
		// animation.
		if(!this.tothewall)
		if(ID == this.playerId && animName!=this.lastAnimSate && animName!="Nada")
		{
			if( huesosApuntar== null ){
				
				if (playerType == PlayerAvatar.Spartan){
					huesosApuntar=new Bone[2];
					huesosApuntar [0] = spine.skeleton.FindBone ("pecho_apuntar");
					huesosApuntar [1] = spine.skeleton.FindBone ("Spartan_escudo");
				}
				if (playerType == PlayerAvatar.Perro){
					huesosApuntar=new Bone[3];
					huesosApuntar [0] = spine.skeleton.FindBone ("manga 2");
					huesosApuntar [1] = spine.skeleton.FindBone ("Pecho");
					huesosApuntar [2] = spine.skeleton.FindBone ("SpartanKick_Escudo");
				}
				if (playerType == PlayerAvatar.Foca){
					huesosApuntar=new Bone[6];
					huesosApuntar [0] = spine.skeleton.FindBone ("Brazo");
					huesosApuntar [1] = spine.skeleton.FindBone ("Brazo 2");
					huesosApuntar [2] = spine.skeleton.FindBone ("pecho_apuntar");
					huesosApuntar [3] = spine.skeleton.FindBone ("Cuello");
					huesosApuntar [4] = spine.skeleton.FindBone ("Apuntar_MrPina");
					huesosApuntar [5] = spine.skeleton.FindBone ("Escudo");
				}
				
			}

			this.reset();
			// Hit, _Sacando and _Disparo animations play once; all others loop.
			if(animName.Contains("Hit_")||animName.Contains("_Sacando")||animName.Contains("_Disparo"))
			{
				spine.loop=false;
			}
			else
			{
				spine.loop=true;
			}

			// Some hits skip AnimationName and call SetAnimation directly. Hit_UltraMasterDuster
			// and Hit_Proton first set Nada and the setup pose. Hit_Proton goes on track 3, so
			// state_Complete can return to idle.
			if(animName=="Hit_U-Surprise")
			{
				spine.state.SetAnimation(0, animName, true);
			}
			
			else if(animName=="Hit_U-Xplode")
			{
				// Routed through toTheWall, which sets tothewall, so later messages are ignored
				// until track 2 completes.
				this.toTheWall();
			}
			else if(animName=="Hit_UltraMasterDuster")
			{
				spine.AnimationName = "Nada";
				spine.skeleton.SetToSetupPose();
				spine.state.SetAnimation(0, animName, false);
			}
			else if(animName=="Hit_Mrpina")
			{
				spine.loop = true;
				spine.AnimationName = animName;
			}
			else if(animName=="Hit_Proton")
			{
				spine.AnimationName = "Nada";
				spine.skeleton.SetToSetupPose();
				spine.state.SetAnimation(3, animName, false);
			}
			else
			{
				spine.AnimationName = animName;
			}
			
			// Idle and scared walk are also forced onto track 0 as loops after the AnimationName
			// assignment above.
			if(animName=="Reposo")
			{
				spine.state.SetAnimation(0,animName,true);
			}
			
			if(animName=="Caminata_Asustado")
			{
				spine.state.SetAnimation(0,animName,true);
			}
			// Stored even for the special hits, so an immediate repeat of the same hit is dropped.
			lastAnimSate=animName;
		}
	}	
	
	/// <summary>
	/// Centres the player on the camera, scales it for the current zoom and plays the blast on
	/// track 2. state_Complete undoes all three.
	/// </summary>
	public void toTheWall()
	{
		
			this.tothewall=true;
			spine.AnimationName = "Nada";
			spine.skeleton.SetToSetupPose();
			spine.state.SetAnimation(2, "Hit_U-Xplode", false);
			this.lastPos = this.transform.position;
			this.transform.position = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,this.transform.position.z);
			// An orthographicSize of 4 gives scaleZoom and 10.2 gives scaleNoZoom. Mathf.Lerp
			// clamps t, so sizes outside that range stay at the ends. Example: size 7.1 gives t =
			// 3.1/6.2 = 0.5, the midpoint.
			float normalizado = Mathf.Lerp(this.scaleZoom,this.scaleNoZoom,(Camera.main.orthographicSize-4)/6.2f);
			this.transform.localScale = new Vector3(normalizado,normalizado,normalizado);
	}
	
	[RPC]
	private void sendAimRotation(float rot, int ID)
	{
		// Only stored here; it is applied on the next skeleton update.
		if(ID == this.playerId)
			this.rotation=rot;
	}
	
	
	
	[RPC]
	private void sendRenderState(bool state, int ID)
	{
		if(ID == this.playerId){
			this.GetComponent<Renderer>().enabled=state;
		}
		
	}	
	[RPC]
	private void sendVida(int v, int ID)
	{
		// A value equal to lastV is ignored. deathTurn is set only when life drops from above 0 to
		// 0 or below, and it takes the player active at that moment. Example: 30 then -10 records
		// it, and a later -20 does not replace it.
		if(ID==this.playerId)
			{
			if (v != lastV) {
				if (v <= 0 && vida > 0)
					deathTurn = Camera.main.GetComponent<GameManager>().getActivePlayer();
				this.vida = v;
				this.lifemesh.text = this.vida.ToString ();
				lastV = vida;
			}
		}
	}
	
	[RPC]
	private void sendSkin(string name,int ID)
	{
		// The skin is set only when it changes.
		if(name!=this.lastSkin && ID==this.playerId){
			spine.skeleton.SetSkin (name);
			this.lastSkin=name;
		}
	}
	
	public void setID(int ID)
	{
		this.playerId=ID;
	}
	
	public int getID()
	{
		return this.playerId;
	}
	
	public void hideReticle()
	{
		this.reticle.SetActive (false);
	}

	public string getState()
	{
		return this.lastAnimSate;
	}
	[RPC]
	private void sendComboRenderState(bool st, int ID)
	{
		// Applied only when the state changes; appear runs on each change from hidden to shown,
		// with this avatar type.
		if(this.lastcomboState != st && ID==this.playerId)
		{
			this.Combo.GetComponent<Renderer>().enabled = st;
			if(st)
			{
				Combo.GetComponent<ComboController>().appear(playerType);
			}
			this.lastcomboState=st;
		}
	}
	
	[RPC]
	private void sendComboRotation(float rot, int ID)
	{
		if(ID == this.playerId)
		{
			this.Combo.GetComponent<ComboController>().setWheelRot(rot);
		}
	}

	[RPC]
	private void sendComboAnim(string anim, int ID)
	{
		// The combo animation is set only when the name changes.
		if(this.lastComboAnim!=anim && ID == this.playerId )
		{
			this.Combo.GetComponent<SkeletonAnimation>().AnimationName=anim;
			this.lastComboAnim = anim;
		}
	}
}
