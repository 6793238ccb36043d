using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Applies stored unlock counts to the shop, unlocks the trees a first win of a level brings, and
/// shows the first-play help of a level before its customers come.
/// </summary>
public class FruitUnlock : MonoBehaviour
{
    public FruitProductController prdCtrl;
    public FruitShopDBMS db;
    public GameObject[] totalNoOfPlaces;
    public List<string> itemName = new List<string>();
    public List<int> noOfUnlocked = new List<int>();

    public GameObject serveHelp, cutterHelp;

    public void initializeUnlockValues()
    {
        for (int i = 0; i < itemName.Count; i++)
        {
            assaignUnlockValues(itemName[i], noOfUnlocked[i]);
        }
    }

    public void assaignUnlockValues(string name, int noOfUnlocked)
    {
        switch (name)
        {
            case "Table":
                // Each unlocked table place hides its lock and can hold a fruit.
                for (int i = 0; i < noOfUnlocked; i++)
                {
                    totalNoOfPlaces[i].SetActive(false);
                }
                prdCtrl.noOfFreePlaceUnlocked = noOfUnlocked;
                break;
        }
    }

    //call to unlock the trees of the fruit the cutter takes from the next main level
    public void levelCompleted(int level)
    {
        switch (level)
        {
            case 6:
                db.setUpdateStatusOfAnimal("Trees", "Unlock", "TreeName", "Mango", "Id", 0, 1);
                break;
            case 17:
                db.setUpdateStatusOfAnimal("Trees", "Unlock", "TreeName", "Banana", "Id", 0, 1);
                break;
        }
    }

    //check whether to show a help first or not
    public bool showUnlockPanel(int currentLevel)
    {
        bool makeCustomerActive = true;
        switch (currentLevel)
        {
            case 1:
                if (getHelpId("FH1") == 0)
                {
                    makeCustomerActive = false;
                    setHelpId("FH1");
                    serveHelp.SetActive(true);
                }
                break;
            case 2:
                if (getHelpId("FH2") == 0)
                {
                    makeCustomerActive = false;
                    setHelpId("FH2");
                    cutterHelp.SetActive(true);
                }
                break;
        }
        return makeCustomerActive;
    }

    public void setHelpId(string id)
    {
        PlayerPrefs.SetInt(id, 1);
    }

    public int getHelpId(string id)
    {
        return PlayerPrefs.GetInt(id);
    }

    public void closeHelpWindow()
    {
        FruitShopGameManager.instance.enableCustomers();
    }
}
