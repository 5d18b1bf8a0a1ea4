/*
 * Lazily builds one shared game environment whose scene manager is loaded from the "GameConfig"
 * configuration.
 */
using UnityEngine;


public class SMGameEnvironment {

	private static SMGameEnvironment instance;
	private SMSceneManager sceneManager;

	public SMGameEnvironment () {
		sceneManager = new SMSceneManager(SMSceneConfigurationLoader.LoadActiveConfiguration ("GameConfig"));
		// Level progress needs the manager's ConfigurationName, so it is attached after the
		// manager is built.
		sceneManager.LevelProgress = new SMLevelProgress(sceneManager.ConfigurationName);
	}

	public static SMGameEnvironment Instance {
		get {
			if (instance == null) {
				instance = new SMGameEnvironment ();
			}
			return SMGameEnvironment.instance;
		}
	}

	public SMSceneManager SceneManager {
		get {
			return sceneManager;
		}
	}
}
