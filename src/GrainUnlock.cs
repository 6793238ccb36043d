using UnityEngine;

/// <summary>
/// Shows the help of a level on its first play, starts the customers when it closes, and hides
/// the tutorial pointer icons.
/// </summary>
public class GrainUnlock : MonoBehaviour {

    public GameObject wheatHelp, sunflowerHelp, sauceHelp, coffeeHelp, popcornHelp;
    /// <summary>
    /// Pointer icons by number; 1 points at the enter-farm button.
    /// </summary>
    public GameObject[] helpIcons;

    //check whether to show unlock ui or not
    public bool showUnlockPanel(int currentLevel) {

        bool makeCustomerActive = true;
        switch(currentLevel) {
            case 1:
                if (getHelpId("GH1") == 0) {
                    makeCustomerActive = false;
                    setHelpId("GH1");
                    wheatHelp.SetActive(true);
                    helpIcons[1].SetActive(true);
                }
                break;
            case 3:
                if (getHelpId("GH3") == 0) {
                    makeCustomerActive = false;
                    setHelpId("GH3");
                    sunflowerHelp.SetActive(true);
                }
                break;
            case 5:
                if (getHelpId("GH5") == 0) {
                    makeCustomerActive = false;
                    setHelpId("GH5");
                    sauceHelp.SetActive(true);
                }
                break;
            case 7:
                if (getHelpId("GH7") == 0) {
                    makeCustomerActive = false;
                    setHelpId("GH7");
                    coffeeHelp.SetActive(true);
                }
                break;
            case 10:
                if (getHelpId("GH10") == 0) {
                    makeCustomerActive = false;
                    setHelpId("GH10");
                    popcornHelp.SetActive(true);
                }
                break;
        }
        return makeCustomerActive;
    }

    public void setHelpId(string id) {
        PlayerPrefs.SetInt(id,1);
    }
    public int getHelpId(string id) {
        return PlayerPrefs.GetInt(id);
    }

    /// <summary>
    /// The help's close button: the level clock and the customers start only now.
    /// </summary>
    public void closeHelpWindow() {
        wheatHelp.SetActive(false);
        sunflowerHelp.SetActive(false);
        sauceHelp.SetActive(false);
        coffeeHelp.SetActive(false);
        popcornHelp.SetActive(false);
        GrainShopGameManager.instance.enableCustomers();
    }

    public void disabelIcon(int iconNo, string reason) {
        print(reason);
        helpIcons[iconNo].SetActive(false);
    }
}
