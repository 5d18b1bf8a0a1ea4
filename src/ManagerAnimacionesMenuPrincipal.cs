/*
 * Holds the fade components of the menu, settings and exit panels. Each "In" call cancels any
 * pending hide, activates the panel and plays the forward fade. Each "Out" call plays the reverse
 * fade and hides the panel once the fade has had tiempoDuracion to finish.
 */
using UnityEngine;

public class ManagerAnimacionesMenuPrincipal : MonoBehaviour {

    public GameObject panelMenu;
    AnimacionFadeGUI fadeMenu;

    public GameObject panelSettings;
    AnimacionFadeGUI fadeSettings;

    public GameObject panelExit;
    AnimacionFadeGUI fadeExit;

	// Use this for initialization
	void Start () {
        fadeMenu = panelMenu.GetComponent<AnimacionFadeGUI>();
        fadeSettings = panelSettings.GetComponent<AnimacionFadeGUI>();
        fadeExit = panelExit.GetComponent<AnimacionFadeGUI>();
        // Settings and exit panels start hidden, and only the menu is visible.
        DesactivarExit();
        DesactivarSettings();
	}
	#region Funciones Publicas
	public void FadeMenuIn()
	{
		fadeMenu.Reset ();
	}
	public void FadeMenuOut()
	{
		fadeMenu.ResetReversa ();
	}
    public void FadeSettingsIn()
    {
        // Cancelling here stops a quick Out-then-In sequence from hiding the panel that was just
        // shown.
        CancelInvoke("DesactivarSettings");
        panelSettings.SetActive(true);
        fadeSettings.Reset();
    }
    public void FadeSettingsOut()
    {
        fadeSettings.ResetReversa();
        Invoke("DesactivarSettings", fadeSettings.tiempoDuracion);
    }
	public void FadeExitIn()
	{
        CancelInvoke("DesactivarExit");
        panelExit.SetActive(true);
		fadeExit.Reset ();
	}
    public void FadeExitOut()
    {
        fadeExit.ResetReversa();
        Invoke("DesactivarExit", fadeExit.tiempoDuracion);
    }
    #endregion

    public void FadeMenuSALIRJUEGO()
    {
        fadeMenu.gameObject.SetActive(false);
    }
	public void FadeExitSALIRJUEGO()
    {
        fadeExit.gameObject.SetActive(false);
    }
    void DesactivarExit()
    {
        panelExit.SetActive(false);
    }
    void DesactivarSettings()
    {
        panelSettings.SetActive(false);
    }
}
