using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The unlock popup of a locked plant slot: shows the slot's price and, on confirm, pays it and
/// unlocks the slot.
/// </summary>
public class GrainLand : MonoBehaviour {

    public static GrainLand instance;
    public GrainShopDBMS db;

    public GameObject unlockPopup;
    public Text reqCoinsText, reqGemsText;

    // The slot last tapped, stored by GrainTreeUnlock.
    public int plantId;
    public GameObject plant;
    public string plantName = string.Empty;

    public int plant_Unlock_Coins, plant_Unlock_Gems;

    void Awake()
    {
        instance = this;
    }

    public void returnReqCoinsandGems()
    {
        int[] values = db.getPlantUnlockCoinsAndGems(plantName, plantId);
        plant_Unlock_Coins = values[0];
        plant_Unlock_Gems = values[1];
        reqCoinsText.text = plant_Unlock_Coins.ToString();
        reqGemsText.text = plant_Unlock_Gems.ToString();
    }

    /// <summary>
    /// Charges the coins and gems only after the database and the slot are unlocked. When the
    /// check fails, checkCoinsAndGems has already shown the error popup.
    /// </summary>
    public void unlockPlant()
    {
        if (checkCoinsAndGems())
        {
            db.setUpdateStatusOfAnimal("Grains", "Unlock", "GrainName", plantName, "Id", plantId, 1);
            GrainController.instance.enableGrainPlant(plantName, plantId);
            useCoinsAndGems();
            unlockPopup.SetActive(false);
        }
    }

    /// <summary>
    /// Gems are checked before coins, as in the upgrade panel, so when both are short only the gems
    /// error popup is shown.
    /// </summary>
    public bool checkCoinsAndGems()
    {
        if (PlayerPrefs.GetInt("TotalGems") < plant_Unlock_Gems)
        {
            GrainShopGameManager.instance.gemsErrorPopup.SetActive(true);
            return false;
        }
        if (PlayerPrefs.GetInt("TotalCoins") < plant_Unlock_Coins)
        {
            GrainShopGameManager.instance.coinsErrorPopup.SetActive(true);
            return false;
        }
        return true;
    }

    public void useCoinsAndGems()
    {
        PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") - plant_Unlock_Gems);
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - plant_Unlock_Coins);
        PlayerPrefs.Save();
        GrainGameUI.instance.displayTotaCoinsAndGems();
    }
}
