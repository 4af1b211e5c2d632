using UnityEngine;
/// <summary>
/// SceneNumber picks the panel opened at start: 1 settings, 2 ranking, 3 credits, 4 shop.
/// </summary>
public class StartOptions : MonoBehaviour {
	
	public GameObject opciones;
	public int SceneNumber =1;
	// Use this for initialization
	void Start () {
		if (SceneNumber == 1) {
			
			opciones.GetComponent<LoadSettings> ().SettingsIn ();
			
		} 
		if (SceneNumber == 2) {
			LoadRanking();
			Invoke("LoadRanking", 3); //vuelvo a cargar el ranking en caso de que haya internet
		}
		if (SceneNumber == 3) {
			opciones.GetComponent<LoadCreditos> ().CreditosIn();
		}
		if (SceneNumber == 4) {
			
			// Both the Load and LoadTienda components must be on opciones for the shop to open.
			opciones.GetComponent<Load>().LoadTienda();
			opciones.GetComponent<LoadTienda>().LoadTienda2();
		}
	}
	
	void LoadRanking()
	{
		opciones.GetComponent<LoadRanking> ().RankingsIn();	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
