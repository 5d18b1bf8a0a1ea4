/*
 * Keeps one static AudioSource loaded with a click clip from Resources; PlaySoundOnClick restarts
 * it, so Start must have run first.
 */
using UnityEngine;

public class ManagerSoundClick : MonoBehaviour {

    static AudioSource sonido;
    static AudioClip clip;
    private static readonly string pathAudio = CadenaMensajes.nombrePathAudio + "BUTTON Clean Tap (mono)";
    void Start()
    {
        sonido = gameObject.AddComponent("AudioSource") as AudioSource;
        clip = Resources.Load<AudioClip>(pathAudio);
        sonido.loop = false;
        sonido.playOnAwake = false;
        sonido.clip = clip;
    }
    public static void PlaySoundOnClick()
    {
        // Stopping first makes rapid clicks restart the sound from the beginning.
        if (sonido.isPlaying)
        {
            sonido.Stop();
        }
        sonido.Play();
    }
}
