using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Applies the stored unlock counts (Unlock table) to the shop, shows a level's help before its
/// customers come, and shows or hides the help hints of the shop and the farm.
/// </summary>
public class UnlockTable : MonoBehaviour {

	public static UnlockTable instance;
	public ShopTable shopTable;

	//names of the Unlock rows; DatabaseManagement.unlockItems adds each one's count to unlockItemStatus
	public List<string> unlockItemName = new List<string>();
	public List<int> unlockItemStatus = new List<int>();

	//levels that open with a help panel, and that help's text
	public int[] helpLevels;
	public string[] helpTexts;
	public GameObject helpPanel;
	public Text helpText;

	//hints by id; each has a Text child
	public GameObject[] helpIcons, farmHelpIcons;

	void Awake () {
		// Set in Awake, because DatabaseManagement.Start already uses it.
		instance = this;
	}

	public void unlockAllitems() {
		for (int i = 0; i < unlockItemName.Count; i++) {
			switch (unlockItemName [i]) {
			case "Table":
				// The first NoUnlocked tables are set out, and their seats are free.
				for (int j = 0; j < unlockItemStatus [i]; j++) {
					shopTable.tables [j].SetActive (true);
					shopTable.noOfSeatsFree [j] = false;
				}
				break;
			}
		}
	}

	//true when the level can start at once; false while its help shows, whose close starts it
	public bool showUnlockPanel(int level) {
		int index = System.Array.IndexOf (helpLevels, level);
		if (index >= 0 && PlayerPrefs.GetInt ("VegHelp" + level) == 0) {
			PlayerPrefs.SetInt ("VegHelp" + level, 1);
			helpText.text = helpTexts [index];
			helpPanel.SetActive (true);
			return false;
		}
		return true;
	}

	public void closeHelpWindow() {
		helpPanel.SetActive (false);
		Gamemanager.instance.enableCustomers ();
	}

	//after a harvest the way back to the shop is shown
	public void showEnterShopHelp() {
		Gamemanager.instance.jumpToShopButton.SetActive (true);
	}

	public void enableHelpIcon(int iconId, Vector3 position, float offsetX, float offsetY, float offsetZ, string text, string helpName) {
		showIcon (helpIcons [iconId], position, offsetX, offsetY, offsetZ, text);
	}

	public void enableFarmHelpIcon(int iconId, Vector3 position, float offsetX, float offsetY, float offsetZ, string text, string helpName) {
		showIcon (farmHelpIcons [iconId], position, offsetX, offsetY, offsetZ, text);
	}

	//Vector3.one keeps the hint where the scene has it
	public void showIcon(GameObject icon, Vector3 position, float offsetX, float offsetY, float offsetZ, string text) {
		if (position != Vector3.one) {
			icon.transform.localPosition = new Vector3 (position.x + offsetX, position.y + offsetY, position.z + offsetZ);
		}
		icon.transform.GetChild (0).GetComponent<Text> ().text = text;
		icon.SetActive (true);
	}

	public void disabelIcon(int iconId, string helpName) {
		helpIcons [iconId].SetActive (false);
	}

	public void disabelFarmIcon(int iconId, string helpName) {
		farmHelpIcons [iconId].SetActive (false);
	}
}
