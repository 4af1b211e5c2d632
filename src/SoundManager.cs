/*
 * Static sound player: Awake stores the scene instance and copies each inspector clip into a
 * static field, so the static Play methods can be called from anywhere without a reference. Every
 * Play method runs the same search over a shared pool of AudioSources, playing its clip on the
 * first idle source and, when all are busy, adding a new source to the manager's GameObject. The
 * pool only grows within a scene. Play calls made before Awake find a null clip, and creating a
 * source then fails because reference is still null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	/// <summary>
	/// The single live manager; new sources are attached to its GameObject. A second SoundManager's
	/// Awake would replace it and all static clips.
	/// </summary>
	private static SoundManager reference;

	public AudioClip exp;
	private static AudioClip stExp;

	public AudioClip sacar;
	private static AudioClip stSacar;
	public AudioClip sacar2;
	private static AudioClip stSacar2;

	public AudioClip spartanEquip;
	private static AudioClip stSpartanEquip;

	public AudioClip nauseaTAKO;
	private static AudioClip stNauseaTAKO;
	public AudioClip nauseaFOCA;
	private static AudioClip stNauseaFOCA;
	public AudioClip nauseaPerro;
	private static AudioClip stNauseaPerro;
	public AudioClip fallPerro;
	private static AudioClip stFallPerro;
	public AudioClip fallTako;
	private static AudioClip stFallTako;
	public AudioClip fallFoca;
	private static AudioClip stFallFoca;

	public AudioClip groundHit;
	private static AudioClip stGroundHit;

	public AudioClip salto;
	private static AudioClip stSalto;

	/// <summary>
	/// Static, so it outlives scene loads while the sources in it may not; Start empties it.
	/// </summary>
	private static List<AudioSource> audioSources = new List<AudioSource>();

	void Awake(){
		SoundManager.reference = this;

		// The first source, with the same 500 minimum distance and 0.75 volume that every later
		// source gets.
		AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
		aSource.minDistance = 500;
		aSource.volume = 0.75f;

		audioSources.Add (aSource);

		// Copied into statics because static methods cannot read instance fields.
		SoundManager.stExp = exp;
		SoundManager.stSacar = sacar;
		SoundManager.stSacar2 = sacar2;

		SoundManager.stNauseaTAKO = nauseaTAKO;
		SoundManager.stNauseaPerro = nauseaPerro;
		SoundManager.stNauseaFOCA = nauseaFOCA;

		SoundManager.stSpartanEquip = spartanEquip;

		SoundManager.stFallFoca = fallFoca;
		SoundManager.stFallTako = fallTako;
		SoundManager.stFallPerro = fallPerro;

		SoundManager.stGroundHit = groundHit;

		SoundManager.stSalto = salto;
	}

	void Start(){
		// Runs after Awake, so this also removes the source Awake just added from the list; the
		// component stays on the GameObject, and the first Play call after Start adds a fresh
		// source.
		audioSources.Clear ();
	}

	public static void PlayExplosion(){
		bool foundEmpty = false;
		// Linear scan taking the first idle source. Example: with two sources, the first playing
		// and the second idle, the clip goes to the second and no source is added.
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stExp);
				foundEmpty = true;
				break;
			}
		}

		// All sources busy, or the list empty: grow the pool by one and play on the new source, so
		// a pool of n busy sources becomes n+1.
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);

			aSource.PlayOneShot(stExp);
		}
	}

	/// <summary>
	/// Same pool search and growth as PlayExplosion, with stSalto.
	/// </summary>
	public static void PlaySalto(){
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stSalto);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stSalto);
		}
	}

	/// <summary>
	/// Same pattern with stSpartanEquip.
	/// </summary>
	public static void PlaySpartanEquip(){
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stSpartanEquip);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stSpartanEquip);
		}
	}

	/// <summary>
	/// Same pattern with stSacar; PlaySacada2 below uses stSacar2.
	/// </summary>
	public static void PlaySacada1(){
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stSacar);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stSacar);
		}
	}

	public static void PlaySacada2(){
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stSacar2);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stSacar2);
		}
	}

	/// <summary>
	/// The three nausea methods differ only in their clip: stNauseaTAKO, stNauseaPerro and
	/// stNauseaFOCA.
	/// </summary>
	public static void PlayNauseaTako(){
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stNauseaTAKO);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stNauseaTAKO);
		}
	}

	public static void PlayNauseaPerro(){
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stNauseaPerro);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stNauseaPerro);
		}
	}

	public static void PlayNauseaFoca(){
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stNauseaFOCA);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stNauseaFOCA);
		}
	}

	/// <summary>
	/// The fall methods follow the same search and growth steps with stFallTako, stFallFoca and
	/// stFallPerro.
	/// </summary>
	public static void PlayTakoFall () {
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stFallTako);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stFallTako);
		}
	}

	public static void PlayFocaFall () {
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stFallFoca);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stFallFoca);
		}
	}

	public static void PlayPerroFall () {
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stFallPerro);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stFallPerro);
		}
	}

	/// <summary>
	/// Same pattern with stGroundHit; changing the source settings means editing Awake and each of
	/// the twelve Play methods.
	/// </summary>
	public static void PlayGroundHit(){
		bool foundEmpty = false;
		for (int i = 0; i < audioSources.Count; i++) {
			if(!audioSources[i].isPlaying){
				audioSources[i].PlayOneShot(stGroundHit);
				foundEmpty = true;
				break;
			}
		}
		
		if (!foundEmpty) {
			AudioSource aSource = reference.gameObject.AddComponent<AudioSource>();
			aSource.minDistance = 500;
			aSource.volume = 0.75f;
			audioSources.Add (aSource);
			
			aSource.PlayOneShot(stGroundHit);
		}
	}
}
