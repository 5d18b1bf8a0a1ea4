using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posts notifications by name. A post reaches every listener registered under that name through
/// its SendMessage, so each behaviour on the listener's object with a method of that name gets it,
/// with the sender as argument or without one.
/// </summary>
public class ManagerNotificaciones : Singleton<ManagerNotificaciones>
{
	private Dictionary<string, List<Component>> listeners = new Dictionary<string, List<Component>>();

	public void AddListener(Component listener, string nombreNotificacion)
	{
		if(!listeners.ContainsKey(nombreNotificacion))
		{
			listeners.Add(nombreNotificacion, new List<Component>());
		}
		if(!listeners[nombreNotificacion].Contains(listener))
		{
			listeners[nombreNotificacion].Add(listener);
		}
	}

	public void RemoveListener(Component listener, string nombreNotificacion)
	{
		if(listeners.ContainsKey(nombreNotificacion))
		{
			listeners[nombreNotificacion].Remove(listener);
		}
	}

	public void PostNotification(Component sender, string nombreNotificacion)
	{
		if(!listeners.ContainsKey(nombreNotificacion))
		{
			return;
		}
		// The post walks a copy, so a handler may add or remove listeners, or post, meanwhile; a
		// listener removed or destroyed since is skipped.
		List<Component> receptores = new List<Component>(listeners[nombreNotificacion]);
		for(int i = 0; i < receptores.Count; i++)
		{
			if(receptores[i] != null && listeners[nombreNotificacion].Contains(receptores[i]))
			{
				receptores[i].SendMessage(nombreNotificacion, sender);
			}
		}
	}
}
