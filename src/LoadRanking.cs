/*
 * RankingsIn plays two sounds and opens the ranking panel. When LoginGetDataUser reports ranking
 * data, it rebuilds four lists from pipe-separated rows and writes them by position into the Text
 * and Image arrays. Rankingsout plays the press sound and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadRanking : MonoBehaviour {
	
	public Transform RankingTransform;
	public List<string> Usernames;
	public List<string> Conquistas;
	public List<string> Derrotas;
	public List<string> PersoPref;

	public List<Sprite> PersoPrefImages;

	public Text[] UsernameTexts;
	public Text[] ConquistasTexts;
	public Text[] DerrotasTexts;
	public Image[] PersonImage;
	
	public AudioClip SoundPressed;
	public AudioClip SoundIntroSettings;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void RankingsIn ()
	{
		FindObjectOfType<AudioSource>().PlayOneShot (SoundPressed);
		FindObjectOfType<AudioSource>().PlayOneShot (SoundIntroSettings);
		RankingTransform.gameObject.SetActive (true);
		int i = 0;
		char[] delimiterChars = {'|'};
		// Only Usernames is checked, but all four lists are cleared together so they stay the same
		// length.
		if (Usernames != null) {
			Usernames.Clear();
			PersoPref.Clear();
			Conquistas.Clear();
			Derrotas.Clear();
			}
		if(FindObjectOfType<LoginGetDataUser> ().UserRanking){
			foreach (string userData in FindObjectOfType<LoginGetDataUser> ().UsersRankingData) {
				// The first row is skipped. Later rows split on '|' into field 0 for the name, 1
				// for the character code, 2 for conquests and 4 for defeats.
				if (i!=0) {
					string[] substrings=userData.Split(delimiterChars);
					Usernames.Add (substrings [0]);
					PersoPref.Add (substrings [1]);
					Conquistas.Add (substrings [2]);
					Derrotas.Add (substrings [4]);	
				}
				i++;
			}	
		
			
			i=0;
			foreach (string username in Usernames)
				{
				// Entries are written by index, so each UI array needs at least as many slots as
				// there are rows.
				UsernameTexts [i].text = username;
				i++;
				}
			i = 0;
			foreach (string conquistas in Conquistas)
				{
					ConquistasTexts[i].text = "Conquistas: " + conquistas;
					i++;
				}
			i = 0;
			foreach (string derrotas in Derrotas)
				{
					DerrotasTexts[i].text = "Derrotas: " + derrotas;
					i++;
				}
			i=0;
			foreach(string personaje in PersoPref){
				// Codes 0 and 2 both use the first sprite, 1 the second and 3 the third; any other
				// code leaves the sprite unchanged.
				switch(personaje){
				case "0":
					PersonImage[i].sprite = PersoPrefImages[0];
					break;
				case "1":
					PersonImage[i].sprite = PersoPrefImages[1];
					break;
				case "2":
					PersonImage[i].sprite = PersoPrefImages[0];
					break;
				case "3":
					PersonImage[i].sprite = PersoPrefImages[2];
					break;
				default:
					break;

				}
				i++;
			}
		}
		
	}
	
	public void Rankingsout ()
	{
		FindObjectOfType<AudioSource>().PlayOneShot (SoundPressed);
		RankingTransform.gameObject.SetActive (false);
	}
}
