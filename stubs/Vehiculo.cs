// Stand-in for the vehicle physics asset (CarControl, CarSound, CarVisuals, CarSettings,
// CarAntiRollBar, CamSmoothFollow): behaviours that the game switches on and off and whose inputs it
// sets. No car is simulated; the host's move command stands in for driving.
using UnityEngine;

public class CarControl : MonoBehaviour
{
    public float motorInput;
    public float brakeInput;
    public bool readUserInput = true;
}

public class CarSound : MonoBehaviour
{
    public int currentGear;
    /// <summary>The engine's sound sources of the car.</summary>
    public AudioSource[] audioSources = new AudioSource[0];

    public void ActivarListadoAudioSources(bool activar)
    {
        foreach (AudioSource source in audioSources) source.enabled = activar;
    }
}

public class CarVisuals : MonoBehaviour { }

public class CarSettings : MonoBehaviour { }

public class CarAntiRollBar : MonoBehaviour { }

/// <summary>Keeps the camera behind its target and looking at it, so it goes down with a sinking car.</summary>
public class CamSmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 6f;
    public float height = 3f;

    void LateUpdate()
    {
        if (!target) return;
        transform.position = target.position - target.forward * distance + Vector3.up * height;
        transform.LookAt(target.position);
    }
}
