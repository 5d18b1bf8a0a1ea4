using System.Collections.Generic;
using UnityEngine;

public class ControladorAudio : MonoBehaviour
{
	/// <summary>
	/// The order of these values matters. Init gives the i-th configured clip the i-th value,
	/// starting at ARRANQUE.
	/// </summary>
	public enum NOMBRES_CLIPS_AUDIO
	{
		ARRANQUE, BOTON_CLIC, CERRAR_PUERTA, CRASH, MONEDAS_CHOQUE, MUSICA_ESPERANDO_PACIENTE, MUSICA_LLEVANDO_PACIENTE,
		SIRENA, START, SONIDO_MONEDAS, SPLASH_AGUA, RING_PHONE, MONEDAS_PERDIO
	}

	static AudioSource oneShot;
	static AudioSource loop;
	
	static Dictionary<NOMBRES_CLIPS_AUDIO, AudioClip> clipsAudio = new Dictionary<NOMBRES_CLIPS_AUDIO, AudioClip>();
	static readonly string pathAudio = CadenaMensajes.nombrePathAudio;

	void Awake()
	{
		Init();
	}

	static void Init ()
	{
		// The clip count comes from config. A count above the number of enum values yields keys
		// with no name, and a count below it leaves later names missing. The dictionary is static,
		// so the clips of the level loaded before are dropped first.
		clipsAudio.Clear();
		int cantClips = int.Parse(ConfigSingleton.Instance.option[ConfigSingleton.CANT_CLIPS_AUDIO]);
		string nombre = string.Empty;
		NOMBRES_CLIPS_AUDIO indice = NOMBRES_CLIPS_AUDIO.ARRANQUE;
		for(int i = 0; i < cantClips; i++)
		{
			nombre = pathAudio + ConfigSingleton.Instance.option[CadenaMensajes.nombreBaseAudio+i];
			clipsAudio.Add(indice, Resources.Load<AudioClip>(nombre));
			++indice;
		}
	}
	
	public static AudioClip ObtenerAudioClip(NOMBRES_CLIPS_AUDIO nombre)
	{
		// This loads on demand if called before any Awake.
		if(clipsAudio.Count == 0)
			Init();
		return clipsAudio[nombre];
	}
}
