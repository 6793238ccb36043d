using UnityEngine;

/// <summary>
/// The menu's sounds, played through GameSoundController, which follows the SC preference.
/// </summary>
public class UISoundController : MonoBehaviour {

    public void playLoadingSound() {
        GameSoundController.instance.playLoadingSound();
    }
}
