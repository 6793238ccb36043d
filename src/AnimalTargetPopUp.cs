using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's target popup, shown when the scene opens; its Play button starts the level.
/// </summary>
public class AnimalTargetPopUp : MonoBehaviour
{
    public Text levelText;
    public Text targetText;

    public void setTargetDisplay(int level, int targetCoins)
    {
        levelText.text = "Level " + level;
        targetText.text = targetCoins.ToString();
    }
}
