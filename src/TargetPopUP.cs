using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup shown when a level opens: the level number and the coins to earn.
/// </summary>
public class TargetPopUP : MonoBehaviour {

	public Text levelText, targetText;

	public void setTargetDisplay(int level, int targetCoins) {
		levelText.text = "Level " + level;
		targetText.text = targetCoins.ToString ();
	}
}
