using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds a listener to this object's Button that plays the shared click sound through
/// ManagerSoundClick on every click.
/// </summary>
public class SoundClickButton : Singleton<SoundClickButton> {

    // Use this for initialization
    void Start()
    {
        Button b = GetComponent<Button>();
        b.onClick.AddListener(delegate
        {
            PlaySoundOnClick();
        });
    }

    void PlaySoundOnClick()
    {
        ManagerSoundClick.PlaySoundOnClick();
    }
}
