/*
 * Runs once at start to prepare every object registered as LEVEL for distance culling, then
 * removes itself. For each level it classifies the hierarchy by child names. It then gives the
 * matching pieces an enlarged trigger BoxCollider and a ControladorOnTriggerCiudad, which later
 * switches their content on and off as the player enters and leaves. Levels built with combined
 * meshes also lose the renderer and filter of every other descendant, and their trigger box goes
 * on the parent of each combined mesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Este script lo que hace es añadir a cada chunk un box collider ampliado (según la estimacion del tamaño del nivel) y un 
/// ControladorOnTriggerCiudad, asi cuando el jugador no esta dentro de esa area puede desactivarse su contenido evitando
/// renderizar cosas que no se verán
/// </summary>
public class ControladorVisibilidadCiudad : MonoBehaviour
{
	enum TIPO_NIVEL
	{
		CON_RENDERERS_EN_CHUNK,
		CON_MESH_COMBINER,
		SIN_NINGUNO_ANTERIOR,
	}
	
	/// <summary>
	/// Shared across instances and -1 until computed. With a far plane of 500 it becomes 1020, and
	/// that amount is added to every axis of each trigger box.
	/// </summary>
	static float maxDistVisibilidad = -1;
	static readonly string nombreABuscar = "chunk";
	static readonly string nombreABuscarSecundario = "Combined mesh";

	TIPO_NIVEL tipoNivel;
	static Vector3 offsetBoxCollider;
	BoxCollider box;

	void Start()
	{
		if(maxDistVisibilidad == -1)
		{
			Camera camara = Singleton<ManagerReferencias>.Instance.
				ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.CAMARA_JUEGO).GetComponent<Camera>();
			
			maxDistVisibilidad = (camara.farClipPlane+10)*2;
			offsetBoxCollider = new Vector3(maxDistVisibilidad, maxDistVisibilidad, maxDistVisibilidad);
		}

		List<GameObject> listadoMultiple = Singleton<ManagerReferencias>.
			Instance.ObtenerMultiplesReferencias(NombresReferencias.NOMBRES_REFERENCIAS.LEVEL);

		for(int i = 0; i < listadoMultiple.Count; i++)
		{
			// Index 0 is the level root itself, so every loop over this array starts at 1.
			Transform[] listadoObjetosEnNivel = listadoMultiple[i].GetComponentsInChildren<Transform>();
			DeterminarTipoNivel(listadoObjetosEnNivel);

			switch(tipoNivel)
			{
				case TIPO_NIVEL.CON_MESH_COMBINER:
					for(int j = 1; j < listadoObjetosEnNivel.Length; j++)
					{
						if(listadoObjetosEnNivel[j].gameObject.name.Contains(nombreABuscarSecundario))
						{
							CalcularBoxColliderMeshCombiner(listadoObjetosEnNivel[j].gameObject);
						}
						else
						{
							MeshRenderer mrs = listadoObjetosEnNivel[j].gameObject.GetComponent<MeshRenderer>();
							if(mrs != null)
							{
								// Destroy takes effect at the end of the frame, so the loop keeps
								// walking the array it already fetched.
								GameObject.Destroy(mrs);
							}
							GameObject.Destroy(listadoObjetosEnNivel[j].gameObject.GetComponent<MeshFilter>());
						}
					}
				break;
			
				case TIPO_NIVEL.CON_RENDERERS_EN_CHUNK:
					for(int j = 1; j < listadoObjetosEnNivel.Length; j++)
					{
						if(listadoObjetosEnNivel[j].gameObject.name.Contains(nombreABuscar))
						{
							CalcularBoxColliderMeshRendererEnChunk(listadoObjetosEnNivel[j].gameObject);
						}
					}
				break;

				case TIPO_NIVEL.SIN_NINGUNO_ANTERIOR:
					//no hace nada si ya tienen su integracion la estructura de niveles anteriores (OPTIMIZADO)
				break;
			}
		}

		//hacemos que este script se autodestruya pues ya está todo integrado en el nivel
		GameObject.Destroy(this);
	}

	/// <summary>
	/// Stops at the first descendant in hierarchy order that is either a "chunk" with a
	/// MeshRenderer or a "Combined mesh"; a "chunk" without a renderer is passed over. If none
	/// matches, the level is marked to be left untouched.
	/// </summary>
	void DeterminarTipoNivel (Transform[] listadoDeObjetosEnNivel)
	{
		bool terminar = false;
		for(int j = 1; j < listadoDeObjetosEnNivel.Length; j++)
		{
			if(terminar)
			{
				return;
			}
			if(listadoDeObjetosEnNivel[j].gameObject.name.Contains(nombreABuscar))
			{
				if(listadoDeObjetosEnNivel[j].gameObject.GetComponent<MeshRenderer>() != null)
				{
					tipoNivel = TIPO_NIVEL.CON_RENDERERS_EN_CHUNK;
					terminar = true;
					continue;
				}
			}
			else if(listadoDeObjetosEnNivel[j].gameObject.name.Contains(nombreABuscarSecundario))
			{
				tipoNivel = TIPO_NIVEL.CON_MESH_COMBINER;
				terminar = true;
				continue;
			}
		}
		if(!terminar)
		{
			tipoNivel = TIPO_NIVEL.SIN_NINGUNO_ANTERIOR;
		}
	}

	void CalcularBoxColliderMeshRendererEnChunk (GameObject go)
	{
		box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size += offsetBoxCollider;
		go.AddComponent<ControladorOnTriggerCiudad>();
	}

	/// <summary>
	/// The BoxCollider added here is sized to the object's mesh, then enlarged. Its size and centre
	/// are copied or merged into the parent's trigger, and this temporary box is destroyed.
	/// </summary>
	void CalcularBoxColliderMeshCombiner (GameObject go)
	{
		box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size += offsetBoxCollider;

		BoxCollider boxPadre;
		if(go.transform.parent.gameObject.GetComponent<ControladorOnTriggerCiudad>() == null)
		{
			boxPadre = go.transform.parent.gameObject.AddComponent<BoxCollider>();
			boxPadre.size = box.size;
			boxPadre.center = box.center;

			boxPadre.isTrigger = true;
			go.transform.parent.gameObject.AddComponent<ControladorOnTriggerCiudad>();
		}
		else
		{
			boxPadre = go.transform.parent.gameObject.GetComponent<BoxCollider>();
			// Merging only grows x and y, taking that axis's centre from the larger box, while z
			// keeps the first combined mesh's value. For example, with the parent 1040 wide and a
			// new box 1100 wide, the width becomes 1100.
			if(box.size.x > boxPadre.size.x)
			{
				boxPadre.center = new Vector3(box.center.x, boxPadre.center.y, boxPadre.center.z);
				boxPadre.size = new Vector3(box.size.x, boxPadre.size.y, boxPadre.size.z);
			}
			if(box.size.y > boxPadre.size.y)
			{
				boxPadre.center = new Vector3(boxPadre.center.x, box.center.y, boxPadre.center.z);
				boxPadre.size = new Vector3(boxPadre.size.x, box.size.y, boxPadre.size.z);
			}
		}
		
		GameObject.Destroy(box);
	}
}
