/*
 * Runs a raft that collects passengers and ferries them off screen. Collisions seat up to ten
 * tagged passengers at child points under "Target". Once the raft rises to y 8.56, RescatarTakitos
 * pushes it left to x -23.85, counts and removes the passengers, updates the HUD and lowers the
 * tide through AtlantisController. fadeinRaft returns the raft to its start and fades it in.
 * RaftExplota, started from the shark, drops the passengers back into play and resets the raft.
 * The toLeave, Leaving and resetting flags keep Update from restarting these coroutines while one
 * runs.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using UnityEngine.UI;

public class RaftController : MonoBehaviour
{
    private bool hasHit;
    /// <summary>
    /// Number of seats; the child points "point0" onward must cover every index below it.
    /// </summary>
    private int capacity = 10;
    Vector3 pisoCollider;
    Vector3 pisoColliderLeft;
    Vector3 pisoColliderRight;
    /// <summary>
    /// Index of the next free seat, from 0 to capacity; set back to 0 whenever the passengers are
    /// removed.
    /// </summary>
    int posRaft;
    Vector3[] positions;
    float RaftSpeed = 200f;
    private System.Collections.Generic.List<Transform> takitosRescued;
    bool toLeave;
    bool Leaving;
    /// <summary>
    /// Respawn point 27 units left of where the raft starts.
    /// </summary>
    Vector3 RaftPositionInicial;
    /// <summary>
    /// Running total of passengers delivered across all trips.
    /// </summary>
    public int takitosSalvados;
    int aRescatar;
    bool resetting;
    public AudioClip golpeteo;
    public AudioClip leave;
    bool reproducido;
    private Vector3 scaleRaftInicial;


    void Start()
    {
        scaleRaftInicial = this.transform.localScale;

        takitosRescued = new System.Collections.Generic.List<Transform>();
        hasHit = false;
        positions = new Vector3[capacity];
        RaftPositionInicial = new Vector3(transform.position.x - 27, transform.position.y, transform.position.z);
       StartCoroutine(fadeinRaft());

    }

    void Update()
    {


        // A height of 8.56 starts the trip. toLeave and Leaving stop a second RescatarTakitos from
        // starting on later frames.
        if (this.transform.position.y >= 8.56f && !toLeave && ! Leaving)
        {
            toLeave = true;
            StartCoroutine(RescatarTakitos());
        }

        // Past x 24 this fires every frame; the else branch of fadeinRaft ignores the repeats
        // while resetting is set.
        if (transform.position.x >= 24 && !Leaving) {
			
			StartCoroutine(fadeinRaft());

		}



    }

    public void SetNumTakosRescued(int toRescued) {
       
		var missionText = "Takos: ";

		aRescatar = toRescued;

		// Shows the life UI, then swaps its Health element for Value text such as "Takos: 3/10"
		// for 3 saved of 10 to rescue.
		FindObjectOfType<HudControllerRetos>().activaVidaUI();
		GameObject.Find("HUDRetos").transform.FindChild("UI").transform.FindChild("Health").gameObject.SetActive(false);
		GameObject.Find("HUDRetos").transform.FindChild("UI").transform.FindChild("Value").gameObject.SetActive(true);
		GameObject.Find("HUDRetos").transform.FindChild("UI").transform.FindChild("Value").transform.GetComponent<Text>().text = missionText + takitosSalvados.ToString() + "/" + toRescued.ToString();

	}
    void OnCollisionEnter2D(Collision2D col)
    {
		if (col.collider.tag != "Water") {
			GetComponent<AudioSource>().PlayOneShot (golpeteo);
		}


        // Seat positions are re-read from the child points on each collision, so they follow the
        // raft's current placement.
        for (int i = 0; i < capacity; i++)
        {
            positions[i] = transform.FindChild("point" + i).position;
        }
        if(col.collider.tag =="Takito" || col.collider.tag =="RemotePlayer" || col.collider.name == "Takito(Clone)")
        {

            // With all seats taken, further passengers are ignored and keep their own physics.
            if(posRaft < capacity)
            {



                // Seating makes the passenger passive: no control, scared animation, no collider,
                // kinematic body, the raft's rotation, parented to Target and snapped to its seat.
                col.transform.GetComponent<PlayerController>().enabled = false;
                col.transform.GetComponent<SkeletonAnimation>().AnimationName = "Asustado";
				col.collider.enabled = false;
				col.rigidbody.isKinematic = true;
				col.transform.rotation = this.transform.rotation;
				col.transform.SetParent(this.transform.FindChild("Target").transform);
                col.transform.position = positions[posRaft];
                takitosRescued.Add(col.transform);
                posRaft++;
            }

            else
            {
                
            }
        }
       
    }

    public IEnumerator RescatarTakitos()
    {
        Leaving = true;
        float pos = transform.position.x;
        while (Leaving)
        {
            print("Leaving");

            // reproducido is only ever set to true, so the looping leave clip is started on the
            // first trip only.
            if (!reproducido) {

                GetComponent<AudioSource> ().clip = leave;
                GetComponent<AudioSource> ().loop = true;
                GetComponent<AudioSource> ().Play ();
                reproducido = true;

            }
            // An impulse of 200 toward the raft's local left every 0.2 s. The raft keeps speeding
            // up until it passes x -23.85, where it is frozen.
            this.gameObject.transform.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(-RaftSpeed, 0), ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.2f);

            if (this.transform.position.x <= -23.85f)
            {
                Leaving = false;
                this.gameObject.transform.GetComponent<Rigidbody2D>().isKinematic = true;
                this.gameObject.transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            }


        }


        // Passengers are counted only after the trip ends; then they are destroyed and the seats
        // reset.
        takitosSalvados = takitosSalvados + takitosRescued.Count;
        print("Takos Rescatados: " + takitosSalvados);

        SetNumTakosRescued (aRescatar);
        foreach (Transform t in takitosRescued)
        {

            Destroy(t.gameObject);
        }

        takitosRescued.Clear();
        posRaft = 0;
        yield return new WaitForSeconds(1f);
        print("Bajando la Marea..");
        StartCoroutine(GameObject.Find("Atlantis").GetComponent<AtlantisController>().CameraShake());
		StartCoroutine(GameObject.Find("Atlantis").GetComponent<AtlantisController>().AutoBajaMarea(0.05f));

        yield return new WaitForSeconds(4f);
        // toLeave is still true here, and the coroutine reads it before its first yield, so
        // fadeinRaft takes its quick branch; toLeave is cleared right after.
        StartCoroutine(fadeinRaft());
        toLeave = false;



    }

    /// <summary>
    /// Two paths: with toLeave set, reset and fade in at once; otherwise run a full reset,
    /// guarded by resetting while it runs.
    /// </summary>
    IEnumerator fadeinRaft()
    {
        if (toLeave)
        {

            posRaft = 0;
			transform.FindChild("Target").DetachChildren ();
            foreach (Transform t in takitosRescued)
            {
                Destroy(t.gameObject);
            }
			StartCoroutine(GameObject.Find("Atlantis").GetComponent<AtlantisController>().AutoBajaMarea(0.05f));
            GetComponent<SpriteRenderer>().color = new Color(this.GetComponent<SpriteRenderer>().color.r,this.GetComponent<SpriteRenderer>().color.g,this.GetComponent<SpriteRenderer>().color.b,0);
            this.transform.position = RaftPositionInicial;
            print("Se seteo la posicion original");
            this.transform.eulerAngles = new Vector3(0, 0, 0);
            yield return new WaitForSeconds(1);

            float i = 0;

            // Alpha rises by 0.1 every 0.2 s, about two seconds in all; the line after the loop
            // sets it to exactly 1.
            while (i < 1)
            {
                yield return new WaitForSeconds(0.2f);
                GetComponent<SpriteRenderer>().color = new Color(this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, i);
                i += 0.1f;
            }
            GetComponent<SpriteRenderer>().color = new Color(this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, 1);

            this.transform.GetComponent<Rigidbody2D>().isKinematic = false;
            // Only this branch re-enables the collider that fadeOutRaft disables.
            this.transform.GetComponent<Collider2D>().enabled = true;
        }
        else 
        {
            // resetting is cleared at the end, so Update's calls while this reset runs do nothing.
            if (!resetting)
            {
                resetting = true;

                foreach (Transform t in takitosRescued)
                {
                    Destroy(t.gameObject);

                }
                takitosRescued.Clear();
                posRaft = 0;
                // Full reset timeline: 1 s, the tide lowers, 4 s, a move to the start, 1 s, then
                // the two-second fade.
                yield return new WaitForSeconds(1f);
                print("Bajando la Marea..");
				StartCoroutine(GameObject.Find("Atlantis").GetComponent<AtlantisController>().AutoBajaMarea(0.05f));
                yield return new WaitForSeconds(4f);
                print("Marea Abajo");

                GetComponent<SpriteRenderer>().color = new Color(this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, 0);
                this.transform.position = RaftPositionInicial;
                this.transform.eulerAngles = new Vector3(0, 0, 0);
                yield return new WaitForSeconds(1);

                float i = 0;

                while (i < 1)
                {
                    yield return new WaitForSeconds(0.2f);
                    GetComponent<SpriteRenderer>().color = new Color(this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, i);
                    i += 0.1f;

                }
                GetComponent<SpriteRenderer>().color = new Color(this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, 1);
                this.transform.GetComponent<Rigidbody2D>().isKinematic = false;
                resetting = false;
            }
        }
    
    }

    IEnumerator fadeOutRaft()
    {
        float i = 0;

        while (i < 1)
        {
            yield return new WaitForSeconds(0.0001f);
            // Squashes the raft: at i 0.5 the width is 1.1 and the height 0.6 of the starting
            // scale. The tiny waits make each step last about one frame.
            transform.localScale = new Vector3(scaleRaftInicial.x + (i*0.2f)*scaleRaftInicial.x, scaleRaftInicial.y - (i*0.8f)*scaleRaftInicial.y, scaleRaftInicial.z);
            i += 0.1f;

        }

        i = 1;

        // Alpha falls by 0.1 per step until it goes below zero, then is set to exactly 0.
        while (i >= 0)
        {
            yield return new WaitForSeconds(0.001f);
            GetComponent<SpriteRenderer>().color = new Color(this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, i);
            i -= 0.1f;

        }

        GetComponent<SpriteRenderer>().color = new Color(this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, 0);

        this.GetComponent<Collider2D>().enabled = false;
        this.GetComponent<Rigidbody2D>().isKinematic = true;
        // The raft is parked hidden and non-colliding at x -30 until fadeinRaft moves it.
        this.transform.position = new Vector3(-30, transform.position.y, transform.position.z);
        print("Posicion lejos y kenematica activada");

    }

    public void ExecuteRaftExplota() {

        StartCoroutine(RaftExplota());

    }

    public IEnumerator RaftExplota() {

        print("Se ejecuto");
        var i = 0;
        // Each passenger drops to its seat's x, 3 units below the raft. The list never holds more
        // than capacity entries, so i stays inside positions.
        foreach (Transform t in takitosRescued) {

            t.position = new Vector3(positions[i].x, this.transform.position.y - 3, 0);
            t.GetComponent<Rigidbody2D>().isKinematic = false;
            t.rotation = Quaternion.Euler(Vector3.zero);
            t.GetComponent<PlayerController>().enabled = true;
            t.GetComponent<SkeletonAnimation>().AnimationName = "Asustado";
            t.GetComponent<Collider2D>().enabled = true;
            i++;
        }
        this.transform.FindChild("Target").DetachChildren();
        // Clearing the list before fadeinRaft keeps its quick branch from destroying the released
        // passengers.
        takitosRescued.Clear();
        StartCoroutine(fadeOutRaft());
        toLeave = true;
        yield return new WaitForSeconds(1);
        // After 1 s the squash is undone. fadeinRaft takes its quick branch because toLeave is
        // true, then moves the raft back and fades it in.
        this.transform.localScale = scaleRaftInicial;
        StartCoroutine(fadeinRaft());


        toLeave = false;



    }
}
