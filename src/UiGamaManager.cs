/*
 * Drives the main menu of a shop-based level game: it seeds first-run PlayerPrefs flags, shows
 * coin and gem totals, and moves between shop panels and level panels through the shared
 * PanelAnimation instance. The shopIndex field (1 to 5) picks which of the five level databases a
 * level choice, a "next level" press or a return from gameplay acts on. It also loads the matching
 * scene by build index behind a loading screen. Unlocking shops, in-app purchase buttons, rating
 * and offer popups, a first-run guided hint and an Android video call hang off the same
 * PlayerPrefs keys. Awake must seed those keys before Start reads them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class UiGamaManager : MonoBehaviour
{

    /// <summary>
    /// Static handle to the menu manager; it is assigned in Start, not Awake, so it is unset until
    /// this component's Start has run.
    /// </summary>
    public static UiGamaManager instance;

    public InApp_NoAds inApp;
    public UISoundController uiSc;
    /// <summary>
    /// Holds the shared coin and gem totals used by every shop unlock and purchase, and the level
    /// progress for shop 1; db1 to db4 hold level progress for shops 2 to 5.
    /// </summary>
    public UiDatabase db;
    public AnimalUiDatabase db1;
    public FruitUiDatabase db2;
    public FlowerUiDatabase db3;
    public GrainUiDatabase db4;

    /// <summary>
    /// Selected shop, 1 to 5; levelButtonClicked, levelNextButton, checkReturnHome and enterShop
    /// each switch on it, and any other value makes those switches do nothing.
    /// </summary>
    public int shopIndex;
    /// <summary>
    /// Copy of the current shop's mainLevel, stored by enterShop so levelBack can decide whether to
    /// go home or reopen the shop.
    /// </summary>
    public int levelCount;
    public GameObject nativeAdds;
    public bool isGameLoaded;

    /// <summary>
    /// Image whose fillAmount shows scene-loading progress from 0 to 1.
    /// </summary>
    public Image loader;

    public GameObject waterFlowParticles;

    public GameObject background;
    public GameObject trees;
    public GameObject vegShop, animalShop, fruitShop, flowerShop, grainShop, rewardShop;
    public GameObject levelBackButton;
    public GameObject updatePanel, updateHelpPanel;
    public GameObject animalUpdatePanel, animalShopPanel;
    public GameObject fruitUpdatePanel, fruitShopUnlock;
    public GameObject flowerUpdatePanel, flowerShopUnlockPanel;
    public GameObject grainUpdatePanel, grainShopUnlockPanel;
    public Sprite playbutton;
    public GameObject animalShopPlayButton, fruitShopPlayButton, flowerShopPlayButton, grainShopPlayButton;
    public GameObject levelPanel;
    public GameObject loadingPanel;

    public Text totalCoinsText;
    public Text totalGemsText;
    public GameObject rewardsHelpScreen;

    // Popups
    public GameObject welcomePanel;
    public GameObject exitPanel;
    public GameObject gemsErrorPopUp;
    public GameObject coinsErrorPopUp;
    public GameObject networkErrorPopUp;
    public GameObject rateUsPanel;

    public GameObject downloadPanel;
    public Image downloadFiller;
    public Text downloadPercent;

    public GameObject levelOffers;

    public Button newGameButton;

    // Help aCharacters
    public GameObject helpCahracter;
    public Text helpCharacterText;

    // level popup 
    public Text levelPurchseCionsText, levelPurchseGemsText;
    public Text levelOldPriceText, levelNewPriceText;
    public Text levelDescText;


    /// <summary>
    /// setKey writes a value only when the key is missing, so these are first-run defaults and
    /// never overwrite saved progress or unlock flags.
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        setKey("Welcome", 0);
        setKey("Local", 0);
        setKey("RatingLevel", 0);
        setKey("RHome", 0);
        setKey("AnimalShop", 0);
        setKey("FruitShop", 0);
        setKey("FlowerShop", 0);
        setKey("GrainShop", 0);
        setKey("ThreeCustomers", 3);
        setKey("ThirtySeconds", 3);
    }

    // Use this for initialization
    void Start()
    {
        instance = this;

		// Hooks the new-game button, sets play sprites for shops already unlocked, then shows
		// totals; enableWelcome and checkReturnHome come last because they may open panels over
		// the menu.
		newGameButtonClick (newGameButton);
         setPlayShopSprite("AnimalShop", animalShopPlayButton);
        setPlayShopSprite("FruitShop", fruitShopPlayButton);
        setPlayShopSprite("FlowerShop", flowerShopPlayButton);
        setPlayShopSprite("GrainShop", grainShopPlayButton);
        assaignCoinsAndGems();
        enableWelcome();
        checkReturnHome();

    }

    // Update is called once per frame
    void Update()
    {
        // Back key toggles the exit panel, but opens it only while the home background is visible
        // and the more-games view is not showing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!exitPanel.activeInHierarchy && background.activeInHierarchy && !MoreGames.instance.MoreGamesShown)
            {
                exitPanel.SetActive(true);
            }
            else if (exitPanel.activeInHierarchy)
            {
                exitPanel.SetActive(false);
            }

        }

    }

    // Set Shop Index
    public void setShopIndex(int value)
    {
        shopIndex = value;
    }


    // Button click of specific level
    public void levelButtonClicked(int level)
    {
        // Analytics
        string eventName = "LevelClick";
        // Analytics event carrying both the shop index and the chosen level.
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("Scene", shopIndex);
        eventValues.Add("Level", level);
        Analytics.CustomEvent(eventName, eventValues);

        helpCahracter.SetActive(false);
        // The scene loaded has the same build index as shopIndex, so shop and scene order must
        // stay aligned; an index outside 1 to 5 logs the event and hides the helper but loads
        // nothing.
        switch (shopIndex)

        {

            case 1:
                db.updateCurrentPlayingLevel(level);
                StartCoroutine(loadGameScene(1));
                break;
            case 2:
                db1.updateCurrentPlayingLevel(level);
                StartCoroutine(loadGameScene(2));
                break;
            case 3:
                db2.updateCurrentPlayingLevel(level);
                StartCoroutine(loadGameScene(3));
                break;
            case 4:
                db3.updateCurrentPlayingLevel(level);
                StartCoroutine(loadGameScene(shopIndex));
                break;
            case 5:
                db4.updateCurrentPlayingLevel(level);
                StartCoroutine(loadGameScene(shopIndex));
                break;

        }
    }

    /// <summary>
    /// Same routing as levelButtonClicked, but plays each database's mainLevel instead of a chosen
    /// level and sends no analytics event.
    /// </summary>
    public void levelNextButton()
    {
        helpCahracter.SetActive(false);
        switch (shopIndex)
        {

            case 1:
                db.updateCurrentPlayingLevel(db.mainLevel);
                StartCoroutine(loadGameScene(1));
                break;
            case 2:
                db1.updateCurrentPlayingLevel(db1.mainLevel);
                StartCoroutine(loadGameScene(2));
                break;
            case 3:
                db2.updateCurrentPlayingLevel(db2.mainLevel);
                StartCoroutine(loadGameScene(3));
                break;
            case 4:
                db3.updateCurrentPlayingLevel(db3.mainLevel);
                StartCoroutine(loadGameScene(shopIndex));
                break;
            case 5:
                db4.updateCurrentPlayingLevel(db4.mainLevel);
                StartCoroutine(loadGameScene(shopIndex));
                break;

        }
    }

    public void loadGame(int index)
    {

        StartCoroutine(loadGameScene(index));
    }

    /// <summary>
    /// Shows the loading panel for a fixed 3 seconds, then loads the scene asynchronously with
    /// activation held back so the bar can fill before the switch.
    /// </summary>
    public IEnumerator loadGameScene(int index)
    {
        // Forces a collection and yields one frame so the panel changes below are drawn before the
        // slower steps.
        System.GC.Collect();
        yield return null;
        levelPanel.SetActive(false);
        loadingPanel.SetActive(true);
        uiSc.playLoadingSound();
        yield return new WaitForSeconds(3);
        AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(index);
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            // While activation is disabled, Unity stops progress at 0.9, so dividing by 0.9 maps
            // it to a full bar; for example 0.45 becomes a fill of 0.5 and 0.9 becomes 1.
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            loader.fillAmount = progress;
            // Once loading reaches the 0.9 hold point, waits one second on a full bar, then lets
            // the scene activate; the loop keeps yielding until isDone turns true.
            if (ao.progress >= 0.9f)
            {
                yield return new WaitForSeconds(1);
                ao.allowSceneActivation = true;

            }
            yield return null;
        }
    }

    // return To home 
    public void checkReturnHome()
    {

        // RHome holds the index of the shop to reopen, written outside this class; 0 or any value
        // outside 1 to 5 leaves the home screen as it is.
        switch (PlayerPrefs.GetInt("RHome"))
        {

            case 1:
                background.SetActive(false);
                shopIndex = 1;
                // Resets the flag before entering the shop, so a later plain start goes to the
                // home screen.
                PlayerPrefs.SetInt("RHome", 0);
                enterShop();
                // Only the shop 1 return path checks for the rating prompt; every path checks for
                // level offers.
                showRating(db.mainLevel);
                enableOffers(db.mainLevel);
                break;

            case 2:
                background.SetActive(false);
                shopIndex = 2;
                PlayerPrefs.SetInt("RHome", 0);
                enterShop();
                enableOffers(db1.mainLevel);
                break;

            case 3:
                background.SetActive(false);
                shopIndex = 3;
                PlayerPrefs.SetInt("RHome", 0);
                enterShop();
                enableOffers(db2.mainLevel);
                break;

            case 4:
                background.SetActive(false);
                shopIndex = 4;
                PlayerPrefs.SetInt("RHome", 0);
                enterShop();
                enableOffers(db3.mainLevel);
                break;

            case 5:
                background.SetActive(false);
                shopIndex = 5;
                PlayerPrefs.SetInt("RHome", 0);
                enterShop();
                enableOffers(db4.mainLevel);
                break;
        }
    }

    /************************************
     * QUIT - COMMAND
     * **********************************/
    public void quitGame()
    {
        // Writes pending PlayerPrefs first, because killing the process skips any later save.
        PlayerPrefs.Save();
        System.Diagnostics.Process.GetCurrentProcess().Kill();
        Application.Quit();
    }

    public void showMoreGames()
    {
        MoreGames.instance.ShowMoreGames();
    }

    // assaing text 
    public void assaignCoinsAndGems()
    {
        // Both totals come from db, so coins and gems are shared across all shops.
        totalCoinsText.text = db.totalCoins.ToString();
        totalGemsText.text = db.totalGems.ToString();
    }

    public void gemsButtonclick(int no_Of_gems)
    {

        // Purchases start only when the device reports reachability; otherwise the network error
        // popup opens through PanelAnimation, which needs the panel assigned before doEnable.
        if (InternetStatus())
        {
            inApp.purchaseGems(no_Of_gems);
        }
        else
        {
            PanelAnimation.instace.assaignEnablePanel(networkErrorPopUp);
            PanelAnimation.instace.doEnable();
        }
    }

    public void coinsButtonclick(int no_Of_Coins)
    {
        if (InternetStatus())
        {
            inApp.purchaseCoins(no_Of_Coins);
        }
        else
        {
            PanelAnimation.instace.assaignEnablePanel(networkErrorPopUp);
            PanelAnimation.instace.doEnable();
        }
    }

    // check Internet
    public static bool InternetStatus()
    {
        // Reports only whether a network route exists as far as the device knows; it does not test
        // a live connection.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    // buy coins after purchasing
    public void buyCoins(int no_Of_Coins)
    {
        // Credits the total through db; the totals text is not refreshed in this method.
        db.buyCoins(no_Of_Coins);
    }

    // buy gems after purchasing
    public void buyGems(int no_Of_Gems)
    {
        db.buyGems(no_Of_Gems);
    }

    public void gemsAndCoinsClose()
    {

    }

    /// <summary>
    /// Adds the listener only when ReadAllPackages.Instance exists; each call adds one more
    /// listener, so calling it twice would make one click run OpenNewGame twice.
    /// </summary>
    public void newGameButtonClick(Button newGameButton)
    {
		if (null != ReadAllPackages.Instance) {
			newGameButton.onClick.AddListener (ReadAllPackages.Instance.OpenNewGame);
		}
    }

    /// <summary>
    /// Runs only while the shop is locked (flag 0); an unlocked shop ignores the press.
    /// </summary>
    public void animalShopUnlock()
    {
        if (PlayerPrefs.GetInt("AnimalShop") == 0)
        {
            // Needs both 15000 coins and 40 gems; both are spent and the flag saved before the
            // shop is marked open.
            if (db.totalCoins >= 15000 && db.totalGems >= 40)
            {
                db.useCoins(15000);
                db.useGems(40);
                PlayerPrefs.SetInt("AnimalShop", 1);
                GameEvents.instance.unlockShop("AnimalShop");
                animalShopPanel.SetActive(false);
                // Unlike the other three shops, the animal shop opens its level panel straight
                // away and starts no bundle download.
                PanelAnimation.instace.assaignEnablePanel(levelPanel);
                PanelAnimation.instace.doEnable();
                setPlayShopSprite("AnimalShop", animalShopPlayButton);

            }
            else if (db.totalCoins < 15000)
            {
                PanelAnimation.instace.assaignEnablePanel(coinsErrorPopUp);
                PanelAnimation.instace.doEnable();

            }
            else
            {
                PanelAnimation.instace.assaignEnablePanel(gemsErrorPopUp);
                PanelAnimation.instace.doEnable();

            }
        }
    }

    /// <summary>
    /// Same price and error order as animalShopUnlock; on success it hides the unlock panel and
    /// starts this shop's asset bundle download instead of opening the level panel.
    /// </summary>
    public void FruitShopUnlock()
    {
        if (PlayerPrefs.GetInt("FruitShop") == 0)
        {
            if (db.totalCoins >= 15000 && db.totalGems >= 40)
            {
                db.useCoins(15000);
                db.useGems(40);
                PlayerPrefs.SetInt("FruitShop", 1);
                GameEvents.instance.unlockShop("FruitShop");
                fruitShopUnlock.SetActive(false);
                AssetBundleManager.bundleManagerInstance.DownloadAsset(3);
                setPlayShopSprite("FruitShop", fruitShopPlayButton);


            }
            else if (db.totalCoins < 15000)
            {
                PanelAnimation.instace.assaignEnablePanel(coinsErrorPopUp);
                PanelAnimation.instace.doEnable();

            }
            else
            {
                PanelAnimation.instace.assaignEnablePanel(gemsErrorPopUp);
                PanelAnimation.instace.doEnable();

            }
        }
    }

    /// <summary>
    /// Same unlock flow as FruitShopUnlock, with its own flag, panel, bundle and play button.
    /// </summary>
    public void flowerShopUnlock()
    {
        if (PlayerPrefs.GetInt("FlowerShop") == 0)
        {
            if (db.totalCoins >= 15000 && db.totalGems >= 40)
            {
                db.useCoins(15000);
                db.useGems(40);
                PlayerPrefs.SetInt("FlowerShop", 1);
                GameEvents.instance.unlockShop("FlowerShop");
                flowerShopUnlockPanel.SetActive(false);
                AssetBundleManager.bundleManagerInstance.DownloadAsset(1);
                setPlayShopSprite("FlowerShop", flowerShopPlayButton);


            }
            else if (db.totalCoins < 15000)
            {
                PanelAnimation.instace.assaignEnablePanel(coinsErrorPopUp);
                PanelAnimation.instace.doEnable();

            }
            else
            {
                PanelAnimation.instace.assaignEnablePanel(gemsErrorPopUp);
                PanelAnimation.instace.doEnable();

            }
        }
    }
    /// <summary>
    /// Same unlock flow as FruitShopUnlock, with its own flag, panel, bundle and play button.
    /// </summary>
    public void grainShopUnlock()
    {
        if (PlayerPrefs.GetInt("GrainShop") == 0)
        {
            if (db.totalCoins >= 15000 && db.totalGems >= 40)
            {
                db.useCoins(15000);
                db.useGems(40);
                PlayerPrefs.SetInt("GrainShop", 1);
                GameEvents.instance.unlockShop("GrainShop");
                grainShopUnlockPanel.SetActive(false);
                AssetBundleManager.bundleManagerInstance.DownloadAsset(2);
                setPlayShopSprite("GrainShop", grainShopPlayButton);

            }
            else if (db.totalCoins < 15000)
            {
                PanelAnimation.instace.assaignEnablePanel(coinsErrorPopUp);
                PanelAnimation.instace.doEnable();

            }
            else
            {
                PanelAnimation.instace.assaignEnablePanel(gemsErrorPopUp);
                PanelAnimation.instace.doEnable();

            }
        }
    }

    // show rating

    public void showRating(int currentLevel)
    {
        print("CurrentLevel" + currentLevel);
        // Runs only while FFRateUs is 0 and the level is a multiple of 5.
        if (PlayerPrefs.GetInt("FFRateUs") == 0 && (currentLevel % 5) == 0)
        {
            // RatingLevel 0 means no prompt yet, so any multiple of 5 shows it; after that it
            // shows only when the level equals the stored next level. At level 10 with RatingLevel
            // 10, the panel shows and RatingLevel becomes 15.
            if (PlayerPrefs.GetInt("RatingLevel") == 0)
            {
                rateUsPanel.SetActive(true);
                PlayerPrefs.SetInt("RatingLevel", currentLevel + 5);
            }
            else if (PlayerPrefs.GetInt("RatingLevel") == currentLevel)
            {
                rateUsPanel.SetActive(true);
                PlayerPrefs.SetInt("RatingLevel", currentLevel + 5);
            }
        }
    }


    public void stopDownload()
    {

        AssetBundleManager.bundleManagerInstance.stopDownload();
    }

    /// <summary>
    /// Opens the right panel for the selected shop: the unlock panel while locked, the progress
    /// panel once mainLevel is above 1, otherwise the level panel.
    /// </summary>
    public void enterShop()
    {
        switch (shopIndex)
        {
            case 1:
                levelCount = db.mainLevel;
                if (db.mainLevel > 1)
                {
                    PanelAnimation.instace.enablePanel = updatePanel;
                    PanelAnimation.instace.doEnable();
                }
                else
                {
                    PanelAnimation.instace.enablePanel = levelPanel;
                    PanelAnimation.instace.doEnable();
                    // First entry into shop 1 also points the helper at the vegetable shop and
                    // sets Welcome to 1, so the hint appears once.
                    if (getValue("Welcome") == 0)
                    {
                        enableHelpCharacter(vegShop, 350, -130, 0, "Tap here to play..!!");
                        PlayerPrefs.SetInt("Welcome", 1);

                    }
                }
                break;

            case 2:
                levelCount = db1.mainLevel;
                // The animal shop needs no download, so once unlocked it only picks between the
                // progress panel and the level panel.
                if (PlayerPrefs.GetInt("AnimalShop") == 0)
                {
                    PanelAnimation.instace.assaignEnablePanel(animalShopPanel);
                    PanelAnimation.instace.doEnable();
                }
                else if (db1.mainLevel > 1)
                {
                    PanelAnimation.instace.enablePanel = animalUpdatePanel;
                    PanelAnimation.instace.doEnable();
                }
                else
                {
                    PanelAnimation.instace.enablePanel = levelPanel;
                    PanelAnimation.instace.doEnable();
                }
                break;
            case 3:
                levelCount = db2.mainLevel;
                if (PlayerPrefs.GetInt("FruitShop") == 0)
                {


                    // While the fruit shop is locked, only the unlock panel opens and no bundle
                    // download starts.
                    PanelAnimation.instace.assaignEnablePanel(fruitShopUnlock);
                    PanelAnimation.instace.doEnable();
                }
                else if (db2.mainLevel > 1)
                {
                    print("Main Level Greater");
                    // In both unlocked branches the panel is assigned to PanelAnimation and the
                    // bundle download starts; doEnable is not called here.
                    PanelAnimation.instace.enablePanel = fruitUpdatePanel;
                    AssetBundleManager.bundleManagerInstance.DownloadAsset(3);
                }
                else
                {
                    print("is");
                    PanelAnimation.instace.enablePanel = levelPanel;
                    AssetBundleManager.bundleManagerInstance.DownloadAsset(3);
                }
                break;

            case 4:
                levelCount = db3.mainLevel;
                if (PlayerPrefs.GetInt("FlowerShop") == 0)
                {


                    PanelAnimation.instace.assaignEnablePanel(flowerShopUnlockPanel);
                    PanelAnimation.instace.doEnable();
                }
                else if (db3.mainLevel > 1)
                {
                    // The progress branch also sets the play sprite directly, besides assigning
                    // the panel and starting the download.
                    PanelAnimation.instace.assaignEnablePanel(flowerUpdatePanel);
                    AssetBundleManager.bundleManagerInstance.DownloadAsset(1);
                    flowerShopPlayButton.GetComponent<Image>().sprite = playbutton;
                }
                else
                {
                    PanelAnimation.instace.enablePanel = levelPanel;
                    AssetBundleManager.bundleManagerInstance.DownloadAsset(1);
                }
                break;

            case 5:
                levelCount = db4.mainLevel;
                if (PlayerPrefs.GetInt("GrainShop") == 0)
                {


                    PanelAnimation.instace.assaignEnablePanel(grainShopUnlockPanel);
                    PanelAnimation.instace.doEnable();
                }
                else if (db4.mainLevel > 1)
                {
                    // Mirrors the flower shop case with the grain panel, bundle and play button.
                    PanelAnimation.instace.assaignEnablePanel(grainUpdatePanel);
                    AssetBundleManager.bundleManagerInstance.DownloadAsset(2);
                    grainShopPlayButton.GetComponent<Image>().sprite = playbutton;
                }
                else
                {
                    PanelAnimation.instace.enablePanel = levelPanel;
                    AssetBundleManager.bundleManagerInstance.DownloadAsset(2);
                }
                break;

        }
    }


    /// <summary>
    /// levelCount comes from the last enterShop call; at 1 or less there is no progress panel to go
    /// back to, so the home background is shown instead.
    /// </summary>
    public void levelBack()
    {
        if (levelCount <= 1)
        {
            PanelAnimation.instace.assaignDisablePanel(levelPanel);
            PanelAnimation.instace.doDisable();
            background.SetActive(true);
        }
        else
        {
            PanelAnimation.instace.assaignDisablePanel(levelPanel);
            PanelAnimation.instace.doDisable();
            // With progress, closing the level panel reopens the shop so its progress panel shows
            // again.
            enterShop();
        }
    }

    public void enableWelcome()
    {
        // Shows the welcome panel only on a fresh start: Welcome still 0 and shop 1 at level 1 or
        // below.
        if (getValue("Welcome") == 0 && db.mainLevel <= 1)
        {
            welcomePanel.SetActive(true);
        }
    }

    public void closeWelcome()
    {
        welcomePanel.SetActive(false);
        // After the welcome closes, the helper points at the vegetable shop and the other shops
        // and menu buttons are disabled, leaving that shop as the one to pick.
        enableHelpCharacter(vegShop, 0, 100, 0, "Select your shop..!!");
        lockAllShops();
    }

    public void enableHelpCharacter(GameObject refObj, float x, float y, float z, string info)
    {
        // Copies the target's local position and then adds the offset, so the helper lands in the
        // right place only when it shares a parent space with the target. For example, (0, 100, 0)
        // places it 100 units above the shop.
        helpCahracter.transform.localPosition = refObj.transform.localPosition;
        helpCahracter.transform.localPosition = new Vector3(helpCahracter.transform.localPosition.x + x, helpCahracter.transform.localPosition.y + y, helpCahracter.transform.localPosition.z + z);
        helpCharacterText.text = info;
        helpCahracter.SetActive(true);
    }

    public void lockAllShops()
    {
        animalShop.GetComponent<Button>().interactable = false;
        fruitShop.GetComponent<Button>().interactable = false;
        flowerShop.GetComponent<Button>().interactable = false;
        grainShop.GetComponent<Button>().interactable = false;
        rewardShop.GetComponent<Button>().interactable = false;
        levelBackButton.GetComponent<Button>().interactable = false;
        // The coin and gem buttons sit on the parent of each total's text, so the Button is read
        // from there.
        totalCoinsText.transform.parent.transform.GetComponent<Button>().interactable = false;
        totalGemsText.transform.parent.transform.GetComponent<Button>().interactable = false;
        animalShopPlayButton.GetComponent<Button>().interactable = false;
        fruitShopPlayButton.GetComponent<Button>().interactable = false;
        flowerShopPlayButton.GetComponent<Button>().interactable = false;
        grainShopPlayButton.GetComponent<Button>().interactable = false;
    }

    public void setValue(string id, int value)
    {
        PlayerPrefs.SetInt(id, value);
    }

    public int getValue(string id)
    {
        // PlayerPrefs returns 0 for a missing key, so an unset flag reads the same as a stored 0.
        return PlayerPrefs.GetInt(id);
    }

    public void setKey(string id, int value)
    {
        // Saves right after writing so the default survives even if the app is closed before a
        // later save.
        if (!PlayerPrefs.HasKey(id))
        {
            PlayerPrefs.SetInt(id, value);
            PlayerPrefs.Save();
        }
    }

    public void setPlayShopSprite(string shopName, GameObject playObj)
    {
        // Switches to the play sprite only when the shop flag is 1; a locked shop keeps whatever
        // sprite it already had.
        if (getValue(shopName) == 1)
        {
            playObj.GetComponent<Image>().sprite = playbutton;
        }
    }

    public void enableOffers(int currentLevel)
    {
        // Offers appear only at levels 9, 18, 27 and 36, and only while the network is reachable;
        // initializeLevelOffers runs before the panel is shown.
        if (currentLevel == 9 || currentLevel == 18 || currentLevel == 27 || currentLevel == 36)
        {
            if (InternetStatus())
            {

                Offers.instance.initializeLevelOffers();
                levelOffers.SetActive(true);
            }
        }
    }


    // preview video
    public void watchPreviewVideo(int id)
    {

        // Ids 2 to 5 each pass a fixed video id to PlayVideo; any other id does nothing.
        switch (id)
        {
            case 2:
                PlayVideo("--ioXKpIwf0");
                break;
            case 3:
                PlayVideo("7e5WswKiRcI");
                break;
            case 4:
                PlayVideo("YAM6ALi5k-Q");
                break;
            case 5:
                PlayVideo("EtSIe8kKgHo");
                break;

        }
    }

    public void PlayVideo(string videoId)
    {
        // Calls an Android plugin through JNI, passing Unity's current activity and the video id;
        // the using blocks release the Java references, and AndroidJavaClass works only on an
        // Android player.
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.outthinking.NativePlugin"))
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            javaClass.CallStatic("openYoutube", activity, videoId);
        }
    }
}
