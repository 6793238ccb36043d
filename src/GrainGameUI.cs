using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin and gem labels and the level result: banks the coins, saves the stars and the main
/// level, and shows the won or failed panel.
/// </summary>
public class GrainGameUI : MonoBehaviour {

    public static GrainGameUI instance;
    public GrainShopGameManager gmmngr;
    public GrainShopDBMS db;

    public Text totalCoins, totalGems;
    public GameObject levelCompletePanel, levelFailedPanel;
    public GameObject[] stars;
    public Text gainedCoinsText;

    void Awake() {
        instance = this;
    }

    void Start() {
        displayTotaCoinsAndGems();
    }

    public void displayTotaCoinsAndGems() {
        totalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        totalGems.text = PlayerPrefs.GetInt("TotalGems").ToString();
    }

    /// <summary>
    /// A level is won when the coin target is reached. Stars are saved only when more than the
    /// level's best, winning the latest level opens the next one (40 is the last), and a won level
    /// offers an upgrade. The earned coins are banked either way.
    /// </summary>
    public void checkIslevelSuccess() {
        // The bonus offers leave the sounds paused when they are declined.
        GameSoundController.instance.unpassSounds();
        gmmngr.updateCoins();
        displayTotaCoinsAndGems();
        gainedCoinsText.text = gmmngr.gainedCoins.ToString();
        if (gmmngr.isTargetReached) {
            if (db.getLevelCurrentStar(db.currentPlayingLevel) < gmmngr.totalStarsGained) {
                db.updateStars(db.currentPlayingLevel, gmmngr.totalStarsGained);
            }
            if (db.currentPlayingLevel == db.mainLevel && db.mainLevel < 40) {
                db.updateMainTable(db.mainLevel + 1);
                db.mainLevel++;
            }
            for (int i = 0; i < stars.Length; i++) {
                stars[i].SetActive(i < gmmngr.totalStarsGained);
            }
            GameSoundController.instance.playGameWinSound();
            levelCompletePanel.SetActive(true);
            gmmngr.doGameOverOperations();
            gmmngr.chekctUpdateItem();
        } else {
            GameSoundController.instance.playGameLostSound();
            levelFailedPanel.SetActive(true);
            gmmngr.doGameOverOperations();
        }
    }
}
