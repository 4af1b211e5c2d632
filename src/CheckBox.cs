/*
 * Toggles a settings checkbox button between checked and empty art and writes the matching flag
 * into LoginGetDataUser.Settings, picked by the button's GameObject name. Start sets the sound and
 * music flags to true and then calls cheked once to apply the starting state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckBox : MonoBehaviour 
{
	public Sprite CheckboxEmpty;
	public Sprite CheckboxChecked;

	public Sprite CheckboxEmptyHover;
	public Sprite CheckboxCheckedHover;
	private Button ChheckBox;
	public bool ischecked;
	private SpriteState st;
	public AudioSource opcionesSound;
	public AudioClip sonidoCambio;
	// Use this for initialization
	void Start () 
	{
		ChheckBox = gameObject.GetComponent<Button>();
		st = new SpriteState();
		FindObjectOfType<LoginGetDataUser>().Settings[0]= true;
		FindObjectOfType<LoginGetDataUser>().Settings[1]= true;
		cheked();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void cheked()
	{
		opcionesSound.PlayOneShot(sonidoCambio); 

		// ischecked describes the state to apply now and is flipped at the end, so each click
		// alternates branches; starting true, the first call shows the checked sprite and the next
		// shows the empty one.
		if(ischecked)
		{
			ChheckBox.image.sprite = CheckboxChecked;
			st.highlightedSprite = CheckboxCheckedHover;
			st.pressedSprite = CheckboxCheckedHover;
			ChheckBox.spriteState = st;

			// Settings slots: 0 sound, 1 music, 2 intro, 3 full screen.
			switch(gameObject.name)
			{
				case "SonidoButton":
				FindObjectOfType<LoginGetDataUser>().Settings[0]= true;
				break;
				case "MusicaButton":
				FindObjectOfType<LoginGetDataUser>().Settings[1]= true;
				break;
				case "IntroButton":
				FindObjectOfType<LoginGetDataUser>().Settings[2]= true;
				break;
				case "FullScreen":
				FindObjectOfType<LoginGetDataUser>().Settings[3]= true;
				// The checked FullScreen box sets windowed mode, and the empty one sets full
				// screen.
				Screen.fullScreen = false;
				break;
				default:
				break;
			}
			ischecked = false;
		}
		else
		{
			ChheckBox.image.sprite = CheckboxEmpty;
			st.highlightedSprite = CheckboxEmptyHover;
			st.pressedSprite = CheckboxEmptyHover;
			ChheckBox.spriteState = st;
			switch(gameObject.name)
			{
				case "SonidoButton":
				FindObjectOfType<LoginGetDataUser>().Settings[0]= false;
				// Only the empty branch writes PlayerPrefs, storing 1 under the button's key.
				PlayerPrefs.SetInt("sonido",1);
				break;
				case "MusicaButton":
				FindObjectOfType<LoginGetDataUser>().Settings[1]= false;
				PlayerPrefs.SetInt("musica",1);
				break;
				case "IntroButton":
				FindObjectOfType<LoginGetDataUser>().Settings[2]= false;
				PlayerPrefs.SetInt("intro",1);
				break;
				case "FullScreen":
				FindObjectOfType<LoginGetDataUser>().Settings[3]= false;
				PlayerPrefs.SetInt("fullscreen", 1);
				Screen.fullScreen = true;
				break;
				default:
				break;
			}
			ischecked = true;
		}
	}
}
