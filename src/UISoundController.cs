using UnityEngine;

/// <summary>
/// The menu's sounds, played through GameSoundController, which follows the SC preference.
/// </summary>
public class UISoundController : MonoBehaviour {

    // The menu's background music starts with the menu.
    void Start () {
        GameSoundController.instance.playBGM();
    }

    public void playLoadingSound() {
        GameSoundController.instance.playLoadingSound();
    }
}
