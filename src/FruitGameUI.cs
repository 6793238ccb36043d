using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level end screen of the fruit shop: banks the level's coins, saves stars and the reached level,
/// and shows the result; also keeps the coin and gem labels.
/// </summary>
public class FruitGameUI : MonoBehaviour
{
    public static FruitGameUI instance;
    public FruitShopDBMS db;
    public FruitUnlock fruitUnlock;
    public GameObject levelCompletePanel;
    public GameObject levelFailedPanel;
    public GameObject[] stars;
    public Text levelCoins;
    public Text totalCoins;
    public Text totalGems;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        displayTotaCoinsAndGems();
    }

    /// <summary>
    /// The level is won only when the coin target is reached; the stars of a won level are saved when
    /// they beat the saved ones, and a first win of the highest level reached opens the next one.
    /// </summary>
    public void checkIslevelSuccess()
    {
        FruitShopGameManager gm = FruitShopGameManager.instance;
        // The offers pause every sound; the result is heard.
        GameSoundController.instance.unPauseGameSounds();
        gm.updateCoins();
        levelCoins.text = gm.gainedCoins.ToString();
        if (gm.isTargetReached)
        {
            for (int i = 0; i < gm.totalStarsGained; i++)
            {
                stars[i].SetActive(true);
            }
            int level = db.currentPlayingLevel;
            if (db.getLevelCurrentStar(level) < gm.totalStarsGained)
            {
                db.updateStars(level, gm.totalStarsGained);
            }
            if (level == db.mainLevel && db.mainLevel < 40)
            {
                fruitUnlock.levelCompleted(level);
                db.updateMainTable(db.mainLevel + 1);
                db.mainLevel++;
            }
            GameSoundController.instance.playGameWinSound();
            levelCompletePanel.SetActive(true);
        }
        else
        {
            GameSoundController.instance.playGameLostSound();
            levelFailedPanel.SetActive(true);
        }
        displayTotaCoinsAndGems();
        gm.doGameOverOperations();
        gm.chekctUpdateItem();
    }

    public void displayTotaCoinsAndGems()
    {
        totalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        totalGems.text = PlayerPrefs.GetInt("TotalGems").ToString();
    }
}
