/*
 * Controls the combo weapon's aiming wheel, a Spine skeleton that is a child of a player. appear
 * shows it with a per-avatar aim animation, Update turns the wheel from the vertical axis, getAim
 * stores the shot direction, and fire starts a non-looping shot animation. When a Disparo
 * animation ends, the local copy spawns and pushes the bullet and plays its sound. Every copy
 * hides itself a second later, returning the parent to Reposo.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class ComboController : MonoBehaviour {

	private Bone wheel;
    private SkeletonAnimation spine;
    /// <summary>
    /// Set only by getAim; the bullet impulse uses whatever direction getAim last stored, or
    /// Vector3.zero if it never ran.
    /// </summary>
    private Vector3 dir;

	// Use this for initialization
	void Start () {
        spine = this.GetComponent<SkeletonAnimation>();
		wheel = spine.skeleton.FindBone("bone");
        // The shot is released through this End handler; fire only changes the animation.
        spine.state.End += state_End;
	}

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex).animation.name.Contains("Disparo"))
        {
            // Copies whose parent name contains Remote only play the animation; the bullet is
            // spawned on the local side.
            if(!transform.parent.name.Contains("Remote"))
            {
                GameManager.instantiateBullet("Combo");
                Bone aim = spine.skeleton.FindBone("bone8");
				Vector3 finalVect = transform.TransformPoint(new Vector3(aim.WorldX, aim.WorldY, 0));
                GameObject bullet = Instantiate(WeaponController.weapons["Combo"].Bullet, finalVect, Quaternion.identity);
                // Because dir is normalized, the impulse has a magnitude of 50.
                bullet.GetComponent<Rigidbody2D>().AddForce(dir * 10f * 5f, ForceMode2D.Impulse);
                transform.parent.gameObject.GetComponent<AudioSource>().clip = WeaponController.weapons["Combo"].disparo;
                transform.parent.gameObject.GetComponent<AudioSource>().Play();
                GameManager.sendSound("Combo", 1);

            }
            StartCoroutine(Wait1s());
        }
        
    }

    IEnumerator Wait1s()
    {
        yield return new WaitForSeconds(1f);
        dissappear();
    }
	
	// Update is called once per frame
	void Update () {
		float mov = Input.GetAxis("Vertical");
		// The wheel angle is held within 20 to 140: at 139.5 with input 1 it becomes 140, not
		// 140.5.
		if(wheel.Rotation+mov>140){
			wheel.Rotation=140;
		}else if(wheel.Rotation+mov<20){
			wheel.Rotation=20;
		}else{
			wheel.Rotation += mov;
		}
	}

	public void appear (PlayerAvatar type){
        // Resets the wheel to the bone's setup rotation so each appearance starts from the same
        // angle; an avatar outside the three cases keeps the current animation.
        wheel.rotation = wheel.Data.rotation;
        Instantiate(Resources.Load<GameObject>("Polvo"), transform.position + Vector3.up * 0.5f, Quaternion.identity).GetComponent<PolvoController>().setColor(new Color(0.3019608f, 0.4f, 0.5686275f));
        switch (type)
        {
            case PlayerAvatar.Tako:
                spine.AnimationName = "Combo_Apuntar_Tako";
                break;
            case PlayerAvatar.Perro:
                spine.AnimationName = "Combo_Apuntar_Perro";
                break;
            case PlayerAvatar.Foca:
                spine.AnimationName = "Combo_Apuntar_Foca";
                break;
        }
        GetComponent<Renderer>().enabled = true;
	}
	
	public void dissappear(){
        Instantiate(Resources.Load<GameObject>("Polvo"), transform.position, Quaternion.identity).GetComponent<PolvoController>().setColor(new Color(0.3019608f, 0.4f, 0.5686275f));
        this.GetComponent<Renderer>().enabled = false;
        this.transform.parent.GetComponent<Renderer>().enabled = true;
        this.transform.parent.GetComponent<SkeletonAnimation>().loop = true;
        this.transform.parent.GetComponent<SkeletonAnimation>().AnimationName = "Reposo";
    }
	
	public float wheelRot (){
		return wheel.rotation;
	}
	
	public void setWheelRot (float rot){
		wheel.rotation = rot;
	}
	
	public Vector3 getAim (){
		Bone push = spine.skeleton.FindBone("bone7");
		Bone aim = spine.skeleton.FindBone("bone13");

		Vector3 pushPos = transform.TransformPoint(new Vector3(push.WorldX, push.WorldY, 0));
        Vector3 aimPos = transform.TransformPoint(new Vector3(aim.WorldX, aim.WorldY, 0));

		dir = (aimPos-pushPos).normalized;
		// The muzzle point is 3.5 units from bone7 toward bone13.
		return pushPos + dir * 3.5f;
	}
	
	public bool fire(PlayerAvatar type){
		// Returns true only on the frame the left button goes down; the bullet appears later, when
		// the animation ends.
		if(Input.GetMouseButtonDown(0)){
            spine.loop = false;
            switch (type)
            {
                case PlayerAvatar.Tako:
                    spine.AnimationName = "Combo_Disparo_Tako";
                    break;
                case PlayerAvatar.Perro:
                    spine.AnimationName = "Combo_Disparo_Perro";
                    break;
                case PlayerAvatar.Foca:
                    spine.AnimationName = "Combo_Disparo_Foca";
                    break;
            }
            return true;
		}
		return false;
	}
	
	public string getAnimName (){
		// Returns an empty string when track 0 has no current animation.
		if(spine.state.GetCurrent(0)!=null){
			return spine.state.GetCurrent(0).animation.name;
		}
		return "";
	}
}
