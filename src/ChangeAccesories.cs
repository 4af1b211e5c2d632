/*
 * Lets a UI button put one accessory on the currently chosen character and manages the colour-edit
 * buttons tied to it. Start and Update read the character from the Socket's ChosenCharacter again
 * every frame and take that character's accessory list, so accesories follows whichever character
 * is shown and is null when none is. Selecting an accessory hides all others, shows the chosen
 * one, plays a short animation, records it in ChosenCharacter and hides the edit buttons.
 * activeEditColorButton then reopens the group matching this button's GameObject name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeAccesories : MonoBehaviour 
{

	public Transform Socket;
	public Animator Anima;
	public Transform EditButtons;
	private Transform Personaje;
	public List<Transform> accesories;
	public bool titles;
	public List<Sprite> titlesImages;
	public ComprarAccesorio ca;
	public int AccesorioViewIndex;
	public AudioClip SoundPressed;
	// Use this for initialization
	void Start () 
	{
		Personaje = Socket.GetComponent<ChosenCharacter>().character;

		if(Personaje)
		{
			// The list reference is taken from the character's component, so both hold the same
			// list.
			accesories = Personaje.GetComponent<AccesoriesOnChange>().accesories;
		}
		else
		{
			accesories = null;
		}
		if(EditButtons)
		{
			// GetComponentsInChildren includes EditButtons itself and, by default, only active
			// objects, so the container and every active descendant end up hidden.
			Transform [] lista = EditButtons.GetComponentsInChildren<Transform>();
			
			foreach(Transform son in lista)
			{
				son.gameObject.SetActive(false);	
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		Personaje = Socket.GetComponent<ChosenCharacter>().character;
		if(Personaje)
		{
			accesories = Personaje.GetComponent<AccesoriesOnChange>().accesories;
		}
		else
		{
			accesories = null;
		}
	}

	IEnumerator ActivaAnima()
	{
		if(Anima)
		{
			Anima.SetBool("IsChanging",true);
			yield return new WaitForSeconds(0.5f);
			Anima.SetBool("IsChanging",false);
		}
	}

	public void setActiveAccesorio(int value)
	{
		// Plays on the first AudioSource found in the scene.
		FindObjectOfType<AudioSource>().PlayOneShot(SoundPressed);
		if(ca!=null)
		{
			ca.indexAccesorioView = AccesorioViewIndex;
		}
		if(titles)
		{
			ReplaceTitle rt = FindObjectOfType<ReplaceTitle>();
			// value indexes both titlesImages and accesories, so it must be in range for both when
			// titles is set; value 2 shows the third title and the third accessory.
			rt.imageTitle = titlesImages[value];
			rt.activeImage = true;
		}
		// Uses the character cached by the last Start or Update; with no character, only the
		// sound, purchase index and title change.
		if(Personaje)
		{
			disablesAccesories();
			Transform accesorio = accesories[value];
			accesorio.gameObject.SetActive(true);
			StartCoroutine(ActivaAnima());
			FindObjectOfType<ChosenCharacter>().accesorie = accesorio.gameObject;
			// Hides the colour-edit buttons after each change, so they have to be reopened through
			// activeEditColorButton.
			disableAllButtonColors();
		}
	}

	public void disablesAccesories()
	{
		foreach(Transform acc in accesories)
		{
			acc.gameObject.SetActive(false);
		}
	}
	
	public void disableAllButtonColors()
	{
		if(EditButtons)
		{
			Transform [] lista = EditButtons.GetComponentsInChildren<Transform>();
			
			foreach(Transform son in lista)
			{
				son.gameObject.SetActive(false);	
			}
		}

		if(FindObjectOfType<SliderChangeHUe>())
		{
			FindObjectOfType<SliderChangeHUe>().disable();
		}
	}
	
	public void activeEditColorButton()
	{
		if(EditButtons)
		{
			EditButtons.gameObject.SetActive(true);
			// Each known name maps to one child group of EditButtons, from Towdy at 0 to Kenyans
			// at 9. The group and its first two children are turned back on because
			// disableAllButtonColors deactivated each of them. Any other name only shows the
			// container.
			switch(this.gameObject.name)
			{
			case "Towdy":
				EditButtons.GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(0).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(0).GetChild(1).gameObject.SetActive(true);
				break;
			case "Mechahed":
				EditButtons.GetChild(1).gameObject.SetActive(true);
				EditButtons.GetChild(1).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(1).GetChild(1).gameObject.SetActive(true);
				break;
			case "Chullo":
				EditButtons.GetChild(2).gameObject.SetActive(true);
				EditButtons.GetChild(2).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(2).GetChild(1).gameObject.SetActive(true);
				break;
			case "Bompier":
				EditButtons.GetChild(3).gameObject.SetActive(true);
				EditButtons.GetChild(3).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(3).GetChild(1).gameObject.SetActive(true);
				break;
			case "Cap":
				EditButtons.GetChild(4).gameObject.SetActive(true);
				EditButtons.GetChild(4).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(4).GetChild(1).gameObject.SetActive(true);
				break;
			case "Afrojackson":
				EditButtons.GetChild(5).gameObject.SetActive(true);
				EditButtons.GetChild(5).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(5).GetChild(1).gameObject.SetActive(true);
				break;
			case "Spartan":
				EditButtons.GetChild(6).gameObject.SetActive(true);
				EditButtons.GetChild(6).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(6).GetChild(1).gameObject.SetActive(true);
				break;
			case "Roshis":
				EditButtons.GetChild(7).gameObject.SetActive(true);
				EditButtons.GetChild(7).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(7).GetChild(1).gameObject.SetActive(true);
				break;
			case "Charles":
				EditButtons.GetChild(8).gameObject.SetActive(true);
				EditButtons.GetChild(8).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(8).GetChild(1).gameObject.SetActive(true);
				break;
			case "Kenyans":
				EditButtons.GetChild(9).gameObject.SetActive(true);
				EditButtons.GetChild(9).GetChild(0).gameObject.SetActive(true);
				EditButtons.GetChild(9).GetChild(1).gameObject.SetActive(true);
				break;
			default:
				break;
			}
		}
	}
}
