/*
 * Sets culling distances for chosen layers on the camera, so objects on those layers stop
 * rendering beyond them.
 */
using UnityEngine;

public class LayerCullDistance : MonoBehaviour
{
	int edificios_layer = 8;
	int objetos_layer=11;
	int road_layers = 9;
	int flora_layers=10;
	int chunck_layers=13;
	
	// Use this for initialization
	void Start()
	{
		// There is one slot per Unity layer. Layers left at 0 use the camera's far clip plane.
		var distances = new float[32];
		
		distances[edificios_layer] = 100;
		distances[flora_layers] = 75;
		distances[objetos_layer] = 75;
		distances[road_layers] = 110;
		distances[chunck_layers] = 135;
		camera.layerCullDistances = distances;
		camera.layerCullSpherical = true;
	}
	
}
