/*
 * Moves its object vertically and turns it into a colored explosion when it touches the object
 * named "TerrenoCollider".
 */
using UnityEngine;

public class PlanMovement : MonoBehaviour {

    public float speedY = 0.1f;

    public Color color;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // speedY is in units per second because it is scaled by frame time; its sign picks up or
        // down.
        transform.position += new Vector3(0, speedY * Time.deltaTime, 0);	

	}

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name == "TerrenoCollider") {
        
   
               
            GameObject boom = Instantiate (Resources.Load<GameObject> ("Boom"), 
                new Vector3 (transform.position.x, transform.position.y, 2), Quaternion.identity);
            boom.GetComponent<BoomController> ().setColor(color);
            GameManager.insBoom (transform.position,color);
            Destroy (this.gameObject);

        }

    }
}
