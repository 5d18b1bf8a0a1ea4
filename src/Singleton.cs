using UnityEngine;

/// <summary>
/// Base of the scene-wide managers. Instance gives the scene's live instance, and makes one on a new
/// GameObject when there is none. Other instances are left alone, so several objects may carry the
/// same component.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instancia;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so after a scene load the new scene's
			// instance is looked up, or made, again.
			if(instancia == null)
			{
				// AddComponent attaches the component before its Awake runs, so an Awake that asks
				// for Instance finds the instance being made here.
				instancia = (T)FindObjectOfType(typeof(T));
				if(instancia == null)
				{
					instancia = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instancia;
		}
	}
}
