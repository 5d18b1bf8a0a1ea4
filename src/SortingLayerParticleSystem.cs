using UnityEngine;

/// <summary>
/// At start, moves this object's particle renderer to the named sorting layer.
/// </summary>
public class SortingLayerParticleSystem : MonoBehaviour {


    public string sortingLayer = "Foreground";
	// Use this for initialization
	void Start () {
        particleSystem.renderer.sortingLayerName = sortingLayer;
	}
	
}
