using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The animal shop's coin and gem labels and the level result: stars, the result panel, the coins
/// banked, and on a first clear the next main level and the level's unlocks.
/// </summary>
public class AnimalGameUI : MonoBehaviour
{
    public static AnimalGameUI instance;
    public AnimalShopGamemanager gm;
    public AnimalShopDBMS db;
    public Text totalCoins;
    public Text totalGems;
    public Text levelCoinsText;
    public GameObject levelCompletePanel;
    public GameObject levelFailedPanel;
    public GameObject[] stars;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        displayTotaCoinsAndGems();
    }

    public void checkIslevelSuccess()
    {
        gm.doGameOverOperations();
        int level = db.currentPlayingLevel;
        levelCoinsText.text = gm.gainedCoins.ToString();
        gm.updateCoins();
        PlayerPrefs.Save();
        if (gm.isTargetReached)
        {
            GameSoundController.instance.playGameWinSound();
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(i < gm.totalStarsGained);
            }
            // Only a better result replaces the level's saved stars.
            if (db.getLevelCurrentStar(level) < gm.totalStarsGained)
            {
                db.updateStars(level, gm.totalStarsGained);
            }
            if (level == db.mainLevel)
            {
                gm.anmlUnlock.levelCompleted(level);
                db.updateMainTable(db.mainLevel + 1);
            }
            levelCompletePanel.SetActive(true);
            gm.chekctUpdateItem();
        }
        else
        {
            GameSoundController.instance.playGameLostSound();
            levelFailedPanel.SetActive(true);
        }
        displayTotaCoinsAndGems();
    }

    public void displayTotaCoinsAndGems()
    {
        totalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        totalGems.text = PlayerPrefs.GetInt("TotalGems").ToString();
    }
}
