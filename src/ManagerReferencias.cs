using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene objects by reference name. Several objects may share a name; a single lookup gives the
/// latest registered.
/// </summary>
public class ManagerReferencias : Singleton<ManagerReferencias>
{
	private Dictionary<NombresReferencias.NOMBRES_REFERENCIAS, List<GameObject>> referencias =
		new Dictionary<NombresReferencias.NOMBRES_REFERENCIAS, List<GameObject>>();

	public void AgregarReferencia(NombresReferencias.NOMBRES_REFERENCIAS nombre, GameObject objeto)
	{
		if(!referencias.ContainsKey(nombre))
		{
			referencias.Add(nombre, new List<GameObject>());
		}
		referencias[nombre].Add(objeto);
	}

	/// <summary>
	/// Null when nothing is registered under the name.
	/// </summary>
	public GameObject ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS nombre)
	{
		if(!referencias.ContainsKey(nombre) || referencias[nombre].Count == 0)
		{
			return null;
		}
		return referencias[nombre][referencias[nombre].Count - 1];
	}

	/// <summary>
	/// A new list, empty when nothing is registered under the name.
	/// </summary>
	public List<GameObject> ObtenerMultiplesReferencias(NombresReferencias.NOMBRES_REFERENCIAS nombre)
	{
		if(!referencias.ContainsKey(nombre))
		{
			return new List<GameObject>();
		}
		return new List<GameObject>(referencias[nombre]);
	}

	/// <summary>
	/// Forgets every object under the name.
	/// </summary>
	public void EliminarReferencia(NombresReferencias.NOMBRES_REFERENCIAS nombre)
	{
		referencias.Remove(nombre);
	}
}
