/*
 * Pulses the brightness of the child lens flare along a sine wave.
 */
using UnityEngine;

public class LightAmbulance : MonoBehaviour 
{
	LensFlare flare;
	public bool iniciaEncendido;
	
	float cronometro;
	float newIntensity;

	public float rotSpeed = 16;                     
	public float rotOffset = 5.8f;
	public float maxIntensity = 0.4f;

	void Start()
	{
		flare = GetComponentInChildren<LensFlare>();

		if(iniciaEncendido == true)
		{
			// Starting the clock at 1 shifts this light's pulse phase by rotSpeed radians.
			cronometro = 1;
		}
	}

	void Update () 
	{
		cronometro += Time.deltaTime;
		newIntensity = Mathf.Sin (cronometro * rotSpeed + 
		                          (rotOffset * Mathf.Deg2Rad)) * maxIntensity;                           
		// Clamping sends the negative half of the sine to 0, so the flare is dark for half of each
		// cycle. At the default rotSpeed a cycle lasts about 2π/16 ≈ 0.39 s.
		flare.brightness = Mathf.Clamp (newIntensity, 0, maxIntensity);
	}
}
