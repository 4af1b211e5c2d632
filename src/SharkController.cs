/*
 * Moves a shark to the raft's Target point, then up toward "SharkPos2", and triggers the raft's
 * explosion on its first hit. The shark destroys itself after 6 s.
 */
using UnityEngine;

public class SharkController : MonoBehaviour {

     float startTime;
     float journeyLength;
     public Transform incialPosition;
     public Transform botePosicion;
    public float speed = 0.5f;
    bool levantarVuelo;
    bool calculoDistanciaABote;
    bool calculoDistanciaATop;
    bool desdeDerecha = true;
    public AudioClip masticando;
    bool Comiobote;
    // Use this for initialization
    void Start () {
        // This is the shark's own transform, so each Lerp starts from its current position.
        incialPosition = this.transform;
        botePosicion = GameObject.Find("Raft").transform.FindChild("Target").transform;
        journeyLength = Vector3.Distance(GameObject.Find("SharkPos1").transform.position, botePosicion.position);
        Destroy(this.gameObject, 6f);

    }
	
	// Update is called once per frame
	void Update () {
        come();

        if ((transform.position.y - botePosicion.position.y) <= 0.5f)
        {
            // Once within 0.5 of the target's height the shark switches to rising, and the flag
            // never clears.
            levantarVuelo = true;
        }
  
    }


    public void come() {
       
        if(!levantarVuelo){

            if (!calculoDistanciaABote)
            {
                // Distance and start time are taken once per phase. For example, speed 0.5 over 5
                // units gives a fraction of 0.2 after 2 s.
                journeyLength = Vector3.Distance(this.transform.position, botePosicion.position);
                calculoDistanciaABote = true;
                startTime = Time.time;
                GetComponent<AudioSource>().PlayOneShot(masticando);

            }
            // Lerp clamps the fraction to 1. Because it starts from the current position, each
            // frame covers a growing share of the remaining gap.
            float distCovered = (Time.time - startTime) * speed;

            // Fraction of journey completed = current distance divided by total distance.
            float fracJourney = distCovered / journeyLength;

            // Set our position as a fraction of the distance between the markers.
            transform.position = Vector3.Lerp(incialPosition.position, botePosicion.position, fracJourney);


        }
        else {
            Vector3 nuevaPOsicionTop = GameObject.Find("SharkPos2").transform.position;
            if (!calculoDistanciaATop)
            {
                journeyLength = Vector3.Distance(this.transform.position, nuevaPOsicionTop);
                calculoDistanciaATop = true;
                startTime = Time.time;
            }

            float distCovered = (Time.time - startTime) * speed;
            float fracJourney = distCovered / journeyLength;
            // Set our position as a fraction of the distance between the markers.
            transform.position = Vector3.Lerp(transform.position, nuevaPOsicionTop, fracJourney);


        }
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        // Comiobote makes later hits on the raft do nothing.
        if(col.collider.tag =="Raft" && !Comiobote)
        {

            col.gameObject.GetComponent<RaftController>().ExecuteRaftExplota();
            Comiobote = true;

        }
    }
}
