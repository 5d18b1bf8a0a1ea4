/*
 * Keeps one static AudioSource, made in Awake, that static calls use to play clips looked up by
 * name; each new request stops whatever clip is still playing.
 */
using UnityEngine;

public class AudioOneShot : MonoBehaviour {


	private static AudioSource audioSourceOneShot;


	// Use this for initialization
	void Awake () {

				audioSourceOneShot = gameObject.AddComponent ("AudioSource") as AudioSource;

				audioSourceOneShot.loop = false;
				audioSourceOneShot.playOnAwake = false;
	
	}
	

	public static void PlayOneShot ( ControladorAudio.NOMBRES_CLIPS_AUDIO nombreClip ) {
	
		if( audioSourceOneShot.isPlaying ) { audioSourceOneShot.Stop(); }

		audioSourceOneShot.clip = ControladorAudio.ObtenerAudioClip( nombreClip );
		audioSourceOneShot.Play();
		
	}


	public static float DuracionClipActual() {
		// Gives the length of the clip assigned most recently.
		return audioSourceOneShot.clip.length;
	}
}
