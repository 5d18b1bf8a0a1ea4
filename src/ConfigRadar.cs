/*
 * Serializable settings for one radar entry: texture name, reference, visibility flags and a
 * default 45-by-45 size.
 */
using UnityEngine;

[System.Serializable]
public class ConfigRadar {

	public string nombreTexturaObjeto;
	public NombresReferencias.NOMBRES_REFERENCIAS nombreReferenciaObjeto;
	public bool esObjetoCreadoDinamicamente = false;
	public bool mostrarObjeto = true;
	public Vector2 sizeRelativoObjeto = new Vector2(45f, 45f);
	public bool debeDibujarSiempreObjeto = true;

}
