using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the level result, saves stars and progress, banks the coins and keeps the coin and gem
/// labels up to date.
/// </summary>
public class FlowerGameUI : MonoBehaviour {
    public static FlowerGameUI instance;
    public FlowerShopGameManager gm;
    public FlowerShopDBMS db;
    public GameObject levelCompletePanel, levelFailedPanel;
    public GameObject[] stars;
    public Text totalCoins, totalGems, gainedCoinsText;

    void Awake() {
        instance = this;
    }
    void Start() {
        displayTotaCoinsAndGems();
    }
    /// <summary>
    /// Called once the level has ended and the stars are counted. Only a reached target wins; the
    /// earned coins are banked either way.
    /// </summary>
    public void checkIslevelSuccess() {
        gainedCoinsText.text = gm.gainedCoins.ToString();
        gm.updateCoins();
        displayTotaCoinsAndGems();
        if (gm.isTargetReached) {
            GameSoundController.instance.playGameWinSound();
            for (int i = 0; i < stars.Length; i++) {
                stars[i].SetActive(i < gm.totalStarsGained);
            }
            if (gm.totalStarsGained > db.getLevelCurrentStar(db.currentPlayingLevel)) {
                db.updateStars(db.currentPlayingLevel, gm.totalStarsGained);
            }
            // Finishing the newest level opens the next one, up to level 40.
            if (db.currentPlayingLevel == db.mainLevel && db.mainLevel < 40) {
                db.updateMainTable(db.mainLevel + 1);
                db.mainLevel++;
            }
            levelCompletePanel.SetActive(true);
            gm.doGameOverOperations();
            gm.chekctUpdateItem();
        } else {
            GameSoundController.instance.playGameLostSound();
            levelFailedPanel.SetActive(true);
            gm.doGameOverOperations();
        }
    }
    public void displayTotaCoinsAndGems() {
        totalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        totalGems.text = PlayerPrefs.GetInt("TotalGems").ToString();
    }
}
