using UnityEngine;

/// <summary>
/// Drives the first-play help screens of the flower shop and its tutorial pointer icons.
/// </summary>
public class FlowerUnlock : MonoBehaviour {

    public GameObject flowerHelp, bokehHelp, basketBokehHelp, flowerVaseBokehHelp;
    //pointer icons: 1 on the enter-farm button, 2 on the back-to-shop button
    public GameObject helpIcon1, helpIcon2;

    //check whether to show unlock ui or not
    public bool showUnlockPanel(int currentLevel) {
        bool makeCustomerActive = true;
        switch(currentLevel) {
            case 1:
                if (getHelpId("FLH1") == 0) {
                    makeCustomerActive = false;
                    setHelpId("FLH1");
                    flowerHelp.SetActive(true);
                    helpIcon1.SetActive(true);
                }
                break;
            case 2:
                if (getHelpId("FLH2") == 0) {
                    makeCustomerActive = false;
                    setHelpId("FLH2");
                    bokehHelp.SetActive(true);
                }
                break;
            case 9:
                if (getHelpId("FLH9") == 0) {
                    makeCustomerActive = false;
                    setHelpId("FLH9");
                    basketBokehHelp.SetActive(true);
                }
                break;
            case 18:
                if (getHelpId("FLH18") == 0) {
                    makeCustomerActive = false;
                    setHelpId("FLH18");
                    flowerVaseBokehHelp.SetActive(true);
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
        flowerHelp.SetActive(false);
        bokehHelp.SetActive(false);
        basketBokehHelp.SetActive(false);
        flowerVaseBokehHelp.SetActive(false);
        FlowerShopGameManager.instance.enableCustomers();
    }
    /// <summary>
    /// Hides a pointer icon once its step is done; leaving the shop for the farm moves the pointer
    /// on to the back-to-shop button.
    /// </summary>
    public void disabelIcon(int iconNo, string reason) {
        print(reason);
        if (iconNo == 1 && helpIcon1.activeSelf) {
            helpIcon1.SetActive(false);
            helpIcon2.SetActive(true);
        }
    }
}
