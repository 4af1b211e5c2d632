/*
 * On start, reads the saved challenge index and begins loading the matching challenge scene
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadLevelButton : MonoBehaviour {
	public GameObject LoadingMessage;
    private int level;
    public Sprite[] sprites;



    
	// Use this for initialization
	void Start () {
        // GetInt yields 0 when the key is missing, so that case loads Reto1; values other than 0,
        // 1 or 2 load nothing.
        level = PlayerPrefs.GetInt("levelReto");

        switch (level)
        {
            case 0:
                CargarNiveles("Reto1");
                break;
            case 1:
                CargarNiveles("Reto2");
                break;
            case 2:
                CargarNiveles("Reto3");
                break;
        } 

	}

	
    

	
	// Update is called once per frame
	void Update () {
	
	}

	public void CargarNiveles(string levelName){
		Application.LoadLevelAsync (levelName);
	}
}
