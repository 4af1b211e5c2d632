/*
 * Drives the main camera for a 2D side view. Each LateUpdate first keeps the view inside four
 * level boundary markers read at Start. It then either glides to and follows the active player or,
 * while the HUD's touchScreen flag is on, lets the player pan with one finger and pinch-zoom with
 * two. GoToPlayerExactly supplies the clamped target point for both the gliding coroutine and the
 * per-frame follow, and the goingToPlayer/canMove pair keeps the two from running at once. Update
 * separately plays a short random shake started by DoShake and restores the saved pose when it
 * ends.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {
	private GameManager manager;
	
	//new zoom/center logic
	public float maxZoom = 4f;
	public float minZoom = 10.2f;
	public float maxZoomXOfsset = 3.9f;
	public float minZoomXOfsset = 14f;
	public float minZoomYOfsset = 6.2f;
	public float maxZoomYOfsset = 0f;
	public float zoomSpeed = 0.01f;
	
	//shake
	public bool Shaking;
	/// <summary>
	/// DoShake sets intensity 0.35 and decay 0.02, so Update jitters for about 18 frames (0.35,
	/// 0.33 ... 0.01) before the intensity reaches zero or below and the saved pose is restored.
	/// </summary>
	private float ShakeDecay;
	private float ShakeIntensity;
	private Vector3 OriginalPos;
	private Quaternion OriginalRot;
	/// <summary>
	/// The player the camera last began gliding to; when the manager's active player differs from
	/// this, a new glide starts.
	/// </summary>
	private GameObject lastActivePlayer;
	/// <summary>
	/// goingToPlayer is true while the GoToPlayer coroutine runs; canMove turns true only when it
	/// finishes, and it gates the per-frame follow.
	/// </summary>
	private bool goingToPlayer;
	private bool canMove;

    //fullscreen
    private bool onFullScreen;

    //aspect
    private float Aspect = 0;
    private float InitialScreenWidth = 0;
    private float InitialScreenHeight = 0;
    private float InitialOrthographicSize = 0;

    //movement limits
    private float LimitUpY = 0;
    /// <summary>
    /// World coordinates of the LimitUp, LimitDown, LimitRight and LimitLeft markers; every clamp
    /// keeps the camera's half-view inside these values.
    /// </summary>
    private float LimitDownY = 0;
    private float LimitRightX = 0;
    private float LimitLeftX = 0;

    void Start()
    {
    	// GameManager must sit on the same object as this camera, because LateUpdate asks it for
    	// the active player every frame.
    	manager = this.GetComponent<GameManager>();
        Shaking = false;
        InitialScreenWidth = Screen.width;
        InitialScreenHeight = Screen.height;
        Aspect = InitialScreenWidth / InitialScreenHeight;
        InitialOrthographicSize = Camera.main.orthographicSize;
        // These are lookups by name, so all four marker objects must exist and be active when
        // Start runs.
        LimitUpY = GameObject.Find("LimitUp").transform.position.y;
        LimitDownY = GameObject.Find("LimitDown").transform.position.y;
        LimitRightX = GameObject.Find("LimitRight").transform.position.x;
        LimitLeftX = GameObject.Find("LimitLeft").transform.position.x;
    }

    void Update()
    {
        // The flag is consumed once: the toggle runs, then the flag is cleared so the resolution
        // is not flipped again next frame.
        if (onFullScreen)
        {
            ToggleFullScreen();
            onFullScreen = false;
        }

        // Each shake frame offsets the position by a random point within a sphere of radius
        // ShakeIntensity around the saved position. It nudges each saved rotation component by up
        // to 0.2 times the intensity, then shrinks the intensity by the decay.
        if (ShakeIntensity > 0)
        {
            this.transform.position = OriginalPos + UnityEngine.Random.insideUnitSphere * ShakeIntensity;
            
            this.transform.rotation = new Quaternion(
            OriginalRot.x + UnityEngine.Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
            OriginalRot.y + UnityEngine.Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
            OriginalRot.z + UnityEngine.Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
            OriginalRot.w + UnityEngine.Random.Range(-ShakeIntensity, ShakeIntensity) * .2f);

            ShakeIntensity -= ShakeDecay;
        }
        else if (Shaking)
        {
            // Runs once after the intensity is spent: it snaps back to the pose saved by DoShake
            // and lets a new shake start.
            Shaking = false;
            this.transform.position = OriginalPos;
            this.transform.rotation = OriginalRot;
        }
    }

    public void ToggleFullScreen()
    {
        // Fullscreen switches to a 960x600 window; windowed mode switches to fullscreen at the
        // monitor's current resolution.
        if (Screen.fullScreen)
        {
            Screen.SetResolution(960, 600, false);
        }
        else
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
    }


	void LateUpdate(){
		// Clamping first means the follow and touch code below start from a position already
		// inside the level limits.
		VerifyCamera();

		// Automatic camera work runs only when there is an active player and the HUD is not in
		// touch-scroll mode; the HUD(Clone) object must exist for this lookup.
		if (manager.getActivePlayer() != null && !GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().touchScreen)
        {
				// A new active player starts one glide. !goingToPlayer stops a second coroutine
				// from starting mid-glide, and canMove is cleared so the follow below waits until
				// the glide ends.
				if(lastActivePlayer != manager.getActivePlayer() && !goingToPlayer){
					canMove = false;
					goingToPlayer = true;
					StartCoroutine(GoToPlayer(manager.getActivePlayer()));
					lastActivePlayer = manager.getActivePlayer();
				}

            if (canMove) {
				// After the glide, the camera keeps easing toward a local player except while it
				// is in the Reposo, Apuntando or Sacando states; in those states the view stays
				// put.
				if(lastActivePlayer.tag == "Player" && lastActivePlayer.GetComponent<PlayerController>().getState()!=PlayerState.Reposo && lastActivePlayer.GetComponent<PlayerController>().getState()!=PlayerState.Apuntando && lastActivePlayer.GetComponent<PlayerController>().getState()!=PlayerState.Sacando){
					GoToPlayer2(lastActivePlayer);
				}
				// Remote players report their state as a string, so the same three states are
				// matched by substring.
				if(lastActivePlayer.tag == "RemotePlayer" && !lastActivePlayer.GetComponent<RemotePlayerController>().getState().Contains("Reposo") && !lastActivePlayer.GetComponent<RemotePlayerController>().getState().Contains("Sacando") && !lastActivePlayer.GetComponent<RemotePlayerController>().getState().Contains("Apuntando")){
					GoToPlayer2(lastActivePlayer);
				}
			}
		}


        if (Input.touchCount > 0)
        {
            // Lifting the first finger ends touch-scroll mode, so the follow logic takes the
            // camera back on the next frame.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().touchScreen = false;
            }
        }

        if (GameObject.Find("HUD(Clone)") && GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().touchScreen && Input.touchCount > 0)
        {
            // touches[0] is read before the one- or two-finger checks; the block runs only while a
            // finger is down.
            float deltaX = Input.touches[0].deltaPosition.x;
            float deltaY = Input.touches[0].deltaPosition.y;

            // One finger pans by a quarter of the finger's pixel delta on each axis, so dragging 8
            // px right moves the camera 2 units right. Together the four sign checks simply add
            // the delta, since a zero delta adds nothing.
            if (Input.touchCount == 1)
            {
                if (deltaX < 0)
                {
                    this.transform.position = new Vector3(this.transform.position.x + (deltaX / 4f), this.transform.position.y, this.transform.position.z);
                }
                if (deltaX > 0)
                {
                    this.transform.position = new Vector3(this.transform.position.x + (deltaX / 4f), this.transform.position.y, this.transform.position.z);
                }
                if (deltaY < 0)
                {
                    this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + (deltaY / 4f), this.transform.position.z);
                }
                if (deltaY > 0)
                {
                    this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + (deltaY / 4f), this.transform.position.z);
                }
            }

            // Two-finger zoom is skipped while ButtonInventory.isUsingHUD is set.
            if (
                Input.touchCount == 2 &&
                !GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>().isUsingHUD
                )
            {
                //ZOOM!!!
                Touch fingerOne = Input.GetTouch(0);
                Touch fingerTwo = Input.GetTouch(1);

                //previous position of each finger
                Vector2 fingerOnePreviousPosition = fingerOne.position - fingerOne.deltaPosition;
                Vector2 fingerTwoPreviousPosition = fingerTwo.position - fingerTwo.deltaPosition;

                //magnitude of the two vectors
                float deltaPositionMagnitude = (fingerOnePreviousPosition - fingerTwoPreviousPosition).magnitude;
                float currentPositionMagnitude = (fingerOne.position - fingerTwo.position).magnitude;

                //substracting the magnitudes produces our diff, the zoomSpeed controls the speed, we clamp it between the min and max zoom
                float zoomDelta = deltaPositionMagnitude - currentPositionMagnitude;

                // Fingers moving together give a positive delta and shrink the size; spreading
                // them gives a negative delta and enlarges it. Example: fingers going from 300 px
                // apart to 200 px give zoomDelta 100, and with zoomSpeed 0.01 the size drops by 1
                // before clamping.
                Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize - (zoomDelta * zoomSpeed), maxZoom, minZoom);

                //lets set the position
                float newXLimit = Mathf.Lerp(minZoomXOfsset, maxZoomXOfsset, (Camera.main.orthographicSize - maxZoom) / (minZoom - maxZoom));
                // t runs from 0 at size maxZoom to 1 at size minZoom, so with the default fields
                // the pan half-ranges shrink from 14 and 6.2 to 3.9 and 0. At size 7.1, t is 0.5,
                // so x is held within ±8.95 and y within ±3.1.
                float newYLimit = Mathf.Lerp(minZoomYOfsset, maxZoomYOfsset, (Camera.main.orthographicSize - maxZoom) / (minZoom - maxZoom));

                this.transform.position = new Vector3(
                    Mathf.Clamp(this.transform.position.x, -newXLimit, newXLimit),
                    Mathf.Clamp(this.transform.position.y, -newYLimit, newYLimit),
                    this.transform.position.z
                    );

            }

            //level limits

            Vector3 pTopLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
            // Viewport corners (0,0), (1,0) and (1,1) give the world width and height of the view;
            // half of each is how far the view reaches from the camera's center.
            Vector3 pTopRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane));

            Vector3 pDownRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));

            float WidthOfCamera = (pTopRight - pTopLeft).magnitude;
            float heightOfCamera = (pDownRight - pTopRight).magnitude;

            float centerDistanceX = WidthOfCamera / 2;
            float centerDistanceY = heightOfCamera / 2;

            float FinalX = this.transform.position.x;
            float FinalY = this.transform.position.y;

            // The later check on each axis wins, so a view wider or taller than the limit span is
            // placed against the right or upper limit. Example: with half-height 5, LimitDownY -8
            // and camera y -4, the bottom edge is -9, below -8, so y becomes -3.
            if (this.transform.position.x - centerDistanceX < LimitLeftX)
            {
                FinalX = LimitLeftX + centerDistanceX;
            }

            if (this.transform.position.x + centerDistanceX > LimitRightX)
            {
                FinalX = LimitRightX - centerDistanceX;
            }


            if (this.transform.position.y - centerDistanceY < LimitDownY)
            {
                FinalY = LimitDownY + centerDistanceY;
            }

            if (this.transform.position.y + centerDistanceY > LimitUpY)
            {
                FinalY = LimitUpY - centerDistanceY;
            }

            //And finally we need to reposition the camera so that it stays in that limits!
            this.transform.position = new Vector3(
                FinalX,
                FinalY,
                this.transform.position.z
                );
        }

	}

	/// <summary>
	/// The call is ignored while a shake is running, so the saved pose stays the one from before
	/// the first shake; otherwise it captures the pose that Update will restore.
	/// </summary>
	public void DoShake()
    {
        if (!Shaking)
        {
            OriginalPos = this.transform.position;
            OriginalRot = this.transform.rotation;

            ShakeIntensity = 0.35f;
            ShakeDecay = 0.02f;

            Shaking = true;
        }
    }
	
	//movimientos de camara
	private IEnumerator GoToPlayer(GameObject target){
		// The target is computed once, with the view size at the start, so it does not track a
		// player who moves during the glide.
		Vector3 targetPos = GoToPlayerExactly(target);
		// There are 100 steps of at least one frame each. Step i moves i/100 of the remaining gap,
		// so step 0 does nothing and step 99 covers 99% of what is left. The size eases toward
		// maxZoom+1 (5 with the defaults) the same way.
		for (int i=0;i<100;i++){
			this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(targetPos.x,targetPos.y,this.transform.position.z), i/100f);
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, maxZoom+1, i/100f);
			yield return new WaitForSeconds(0.001f);
		}
		// Clearing goingToPlayer and setting canMove hands control to GoToPlayer2 in LateUpdate.
		goingToPlayer = false;
		canMove = true;
	}

	private void GoToPlayer2 (GameObject target){
		// Each call closes a Time.deltaTime fraction of the gap to the clamped player point, and
		// of the size gap to maxZoom+1. At 60 fps that is about 1/60 per frame, which gives a
		// lagging follow rather than a snap.
		Vector3 targetPos = GoToPlayerExactly(target);
		this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(targetPos.x,targetPos.y,this.transform.position.z), Time.deltaTime);
		Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, maxZoom+1, Time.deltaTime);
	}

	private Vector3 GoToPlayerExactly(GameObject target){
		// Returns the player's x and y pushed inward so that the current view's half-width and
		// half-height stay within the limits. It keeps the camera's own z and does not move the
		// camera.
		Vector3 pTopLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
		Vector3 pTopRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane));
		Vector3 pDownRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));

		float WidthOfCamera = (pTopRight - pTopLeft).magnitude;
		float heightOfCamera = (pDownRight - pTopRight).magnitude;

		float centerDistanceX = WidthOfCamera/2;
		float centerDistanceY = heightOfCamera/2;

		float FinalX = target.transform.position.x;
		float FinalY = target.transform.position.y;

		if (target.transform.position.x - centerDistanceX < LimitLeftX){
			FinalX = LimitLeftX+ centerDistanceX;
		}

		if (target.transform.position.x + centerDistanceX > LimitRightX){
			FinalX = LimitRightX- centerDistanceX;
			
		}

		
		if (target.transform.position.y - centerDistanceY< LimitDownY){
			FinalY = LimitDownY + centerDistanceY;
		}
		
		if (target.transform.position.y + centerDistanceY > LimitUpY){
			FinalY = LimitUpY - centerDistanceY;
		}
		
		//And finally we need to reposition the camera so that it stays in that limits!
		Vector3 newPosition = new Vector3(
					FinalX,
					FinalY,
					this.transform.position.z
					);
		return newPosition;
	}

	public void VerifyCamera(){
		Vector3 pTopLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
		Vector3 pTopRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane));
		Vector3 pDownRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
		float WidthOfCamera = (pTopRight - pTopLeft).magnitude;
		float heightOfCamera = (pDownRight - pTopRight).magnitude;
		float centerDistanceX = WidthOfCamera / 2;
		float centerDistanceY = heightOfCamera / 2;

		float FinalX = this.transform.position.x;
		float FinalY = this.transform.position.y;

		if (this.transform.position.x - centerDistanceX < LimitLeftX){
			FinalX = LimitLeftX+ centerDistanceX;
		}

		if (this.transform.position.x + centerDistanceX > LimitRightX){
			FinalX = LimitRightX- centerDistanceX;
		}

		if (this.transform.position.y - centerDistanceY < LimitDownY){
			FinalY = LimitDownY + centerDistanceY;
		}
		
		if (this.transform.position.y + centerDistanceY > LimitUpY){
			FinalY = LimitUpY - centerDistanceY;
		}

		//And finally we need to reposition the camera so that it stays in that limits!
		Vector3 newPosition = new Vector3(
			FinalX,
			FinalY,
			this.transform.position.z
			);
		this.transform.position = newPosition;


		// Pins InventarioAndroid(Clone) 2 units in from the view's viewport-x-0 edge and at its
		// viewport-y-1 edge, keeping the object's own z; that object must exist.
		GameObject.Find("InventarioAndroid(Clone)").transform.position = new Vector3(
			transform.position.x-(centerDistanceX-2),
			transform.position.y+centerDistanceY,
			GameObject.Find("InventarioAndroid(Clone)").transform.position.z);
	}
}
