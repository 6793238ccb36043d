using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The vegetable shop's screens: the level target popup, the coin and gem labels and the level
/// result (success with its stars, or failed).
/// </summary>
public class FarmGameUI : MonoBehaviour {

	public static FarmGameUI instance;

	public GameObject targetPopUp;
	public GameObject levelSuccessPanel, levelFailedPanel;
	public GameObject[] stars;
	public Text totalCoins, totalGems;
	public Text gainedCoinsText;

	void Awake () {
		// Set in Awake, because DatabaseManagement.Start shows the target popup through it.
		instance = this;
	}

	void Start () {
		displayTotaCoinsAndGems ();
	}

	//true while the pointer is over a UI element, so taps and drags there leave the farm alone
	public bool isUiElement() {
		PointerEventData pointerEventData = new PointerEventData (EventSystem.current);
		pointerEventData.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> raycastResultList = new List<RaycastResult> ();
		EventSystem.current.RaycastAll (pointerEventData, raycastResultList);
		return raycastResultList.Count > 0;
	}

	//level end, after Gamemanager.starsChecking: banks the coins, saves the stars and raises the
	//main level on a first clear, then shows the result and offers an upgrade
	public void checkIslevelSuccess() {
		Gamemanager gm = Gamemanager.instance;
		DatabaseManagement db = gm.db;
		gm.updateCoins ();
		gainedCoinsText.text = gm.gainedCoins.ToString ();
		if (gm.isTargetReached) {
			if (db.getLevelCurrentStar (db.currentPlayingLevel) < gm.totalStarsGained) {
				db.updateStars (db.currentPlayingLevel, gm.totalStarsGained);
			}
			// The last level is 40, so the main level stops there.
			if (db.currentPlayingLevel == db.mainLevel && db.mainLevel < 40) {
				db.mainLevel++;
				db.UpdateMainTable ("Levels", db.mainLevel);
			}
			for (int i = 0; i < stars.Length; i++) {
				stars [i].SetActive (i < gm.totalStarsGained);
			}
			levelSuccessPanel.SetActive (true);
			GameSoundController.instance.playGameWinSound ();
			gm.chekctUpdateItem ();
		} else {
			levelFailedPanel.SetActive (true);
			GameSoundController.instance.playGameLostSound ();
		}
		displayTotaCoinsAndGems ();
	}

	public void displayTotaCoinsAndGems() {
		totalCoins.text = PlayerPrefs.GetInt ("TotalCoins").ToString ();
		totalGems.text = PlayerPrefs.GetInt ("TotalGems").ToString ();
	}
}
