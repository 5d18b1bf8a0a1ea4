using UnityEngine;

public class MusicManager : MonoBehaviour {

	private fade_volumen_global fade;

	private AudioSource audioSource;
	private AudioClip clip;

	private bool debeHacerPlayDespDeFade;
	private string claveVolumen = "VOLUMEN";

	// Use this for initialization
	void Awake () {
	
		// Update reads this field every frame, so the fade component must sit on the same object.
		fade = GetComponent <fade_volumen_global>();

		//Cargar volumen.
		if( PlayerPrefs.HasKey( claveVolumen ) ){
			// The saved value is the listener volume as last stored by GuardarVolumen.
			AudioListener.volume = PlayerPrefs.GetFloat( claveVolumen );
		}
		else{
			AudioListener.volume = 1.0f;
		}
	}


	public void PlayMusicaConFadeInGlobal( float duracion, bool playDesdeElPrincipio ) {

		fade = GetComponent <fade_volumen_global>();		
		if(playDesdeElPrincipio) {
		GetComponent <AudioSource>().Play();	
		}

		GetComponent<fade_volumen_global>().PlayFadeGlobalVolume(duracion, fade_volumen_global.TIPO_FADE.FADE_IN );
	}
	
	public void PlayMusicaConFadeOutGlobal( float duracion, bool playDesdeElPrincipio) {

		fade = GetComponent <fade_volumen_global>();
		if(playDesdeElPrincipio) {
		GetComponent <AudioSource>().Play();	
		}

		GetComponent<fade_volumen_global>().PlayFadeGlobalVolume(duracion, fade_volumen_global.TIPO_FADE.FADE_OUT);
	}
	
	void Update() {		
		// Re-enables the fader every frame, so its own switch-off at the end of a fade lasts at
		// most one frame.
		if(!fade.enabled) {fade.enabled =true;}		
	}


	public void CambiarVolumenGlobal( float volumenNuevo ) {
		AudioListener.volume = volumenNuevo;
	}

	public void GuardarVolumen() {
		// Save writes to disk at once, so the setting survives a crash or kill.
		PlayerPrefs.SetFloat( claveVolumen, AudioListener.volume );
		PlayerPrefs.Save();
	}

	
	//Cambiar musica
	public void CambiarAudioClip( AudioClip nuevoClip, bool debeHacerPlay ) {

		//GURADAR VALOR DEBEHACERPLAY
		debeHacerPlayDespDeFade = debeHacerPlay;

		audioSource = GetComponent<AudioSource>();
		clip = nuevoClip;

		//HACEMOS EL FADEOUT
		GetComponent<fade_volumen_global>().PlayFadeGlobalVolume( 0.6f , fade_volumen_global.TIPO_FADE.FADE_OUT );
		// The delay matches the 0.6 second fade out so the clip swaps once the volume is down;
		// change both together.
		Invoke("HacerCambioClip", 0.6f);
	}


	//Llama a esta funcion para cambiar el clip una vez el fade out ha terminado.
	private void HacerCambioClip() {

		//Cambiamos el clip
		audioSource.Stop();//Me obliga a hacerlo.
		// The listener was paused by the fade out, and the fade in below unpauses it.
		audioSource.clip = clip;

		//Comprobamos la bandera de debeHacerPlay.
		if(debeHacerPlayDespDeFade) { audioSource.Play(); }

		//HACEMOS FADE IN.
		GetComponent <fade_volumen_global>().PlayFadeGlobalVolume( 0.4f, fade_volumen_global.TIPO_FADE.FADE_IN );


	}


}
