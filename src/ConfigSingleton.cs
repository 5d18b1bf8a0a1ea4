/*
 * Holds one lazily created, process-wide dictionary of level options, plus the string keys used to
 * look entries up in it. The dictionary stays null until a caller assigns it through option.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigSingleton {

	/// <summary>
	/// The option getter hands back this same dictionary object, so every caller reads and changes
	/// one shared instance.
	/// </summary>
	private Dictionary<string, string> leveloptions = null;
	//Singlenton
	private static ConfigSingleton instance;

	public static ConfigSingleton Instance {
		get {
			// Created on first access to Instance.
			if (instance == null) {
				instance = new ConfigSingleton ();
			}
			return ConfigSingleton.instance;
		}

	}


	private ConfigSingleton () {

	}

	public Dictionary<string, string> option {
		get {
			return leveloptions;
		}
		set {
			leveloptions = value;
		}


	}


	public static readonly string CANT_MODELOS_ENFERMOS = "CANT_MODELOS_ENFERMOS";
	/// <summary>
	/// Unlike the other keys, its value is not its own name, and it ends with an underscore.
	/// </summary>
	public static readonly string NOMBRE_BASE_OPCION_MODELO = "MODELO_";

	public static readonly string NOMBRE_CALLE_GPS = "NOMBRE_CALLE_GPS";
	public static readonly string CANT_ENFERMOS_EN_NIVEL = "CANT_ENFERMOS_EN_NIVEL";
	public static readonly string ENFERMOS_NECESARIOS_SALVAR = "ENFERMOS_NECESARIOS_SALVAR";
	public static readonly string TIEMPO_MAX_VIDA_ENFERMO = "TIEMPO_MAX_VIDA_ENFERMO";
	public static readonly string TIEMPO_MIN_VIDA_ENFERMO = "TIEMPO_MIN_VIDA_ENFERMO";
	public static readonly string TIEMPO_ESPERA_SPAWN = "TIEMPO_ESPERA_SPAWN";
	public static readonly string DINERO_QUE_DA_ENFERMO_SALVADO = "DINERO_QUE_DA_ENFERMO_SALVADO";
	public static readonly string CANT_CLIPS_AUDIO = "CANT_CLIPS_AUDIO";
}
