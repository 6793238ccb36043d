/*
 * Runs one level of the flower shop scene: a per-frame coroutine counts real clock time down to
 * levelEndDate and, at zero, either ends the level or pauses it to offer a 30-second extension.
 * Pausing records the moment and resuming moves the deadline later by the paused span, so the
 * level clock follows DateTime.Now rather than Time.timeScale. Coins earned in the level build up
 * in gainedCoins, fill a progress bar and are compared with db.levelTarget to set stars before
 * FlowerGameUI judges success. Saved coins, gems and the two booster counters live in PlayerPrefs,
 * while shop upgrade items are read from and written to db. Leaving the level shows a loading
 * panel for six seconds, then loads the next scene asynchronously.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class FlowerShopGameManager : MonoBehaviour
{
    /// <summary>
    /// updateNames and updateState are read in parallel, so index i of each describes the same
    /// upgrade item; any removal must be made at the same index in both.
    /// </summary>
    public List<string> updateNames = new List<string>();
    public List<int> updateState = new List<int>();
    /// <summary>
    /// Holds indices into updateNames and updateState, not names, for items whose coin and gem cost
    /// the player can currently afford.
    /// </summary>
    public List<int> readytoUpdateItems=new List<int>();
    public FlowerShopDBMS db;
    public FlowerShop flowerShop;
    public FlowerController flowerCtrl;
    public FlowerUnlock flowerUnlock;
    public InApp_NoAds InApp;
    public NativeAdds nativeAdds;
    /// <summary>
    /// Set in Awake, so other scripts can reach this manager once their own Start runs.
    /// </summary>
    public static FlowerShopGameManager instance;
    public Camera mainCamera;
    public Camera secondCamera;
    public GameObject flowerCanvas;
    public GameObject shopCanvas;
    public GameObject targetPopUpPanel;
    public GameObject coinsParent;

    [HideInInspector]
    public bool isGameOver, isGameStarted, isGamePaused;
    [HideInInspector]
    public bool flowerDrag;
    [HideInInspector]
    public bool isTargetReached;
    [HideInInspector]
    public bool isAllCustomerServed;
    [HideInInspector]
    public bool isTimeReached;

    public GameObject fallingCoins, coinsBar, coinsTarget, jumpToFarmButton, jumpToShopButton, pauseButton, inHandObject;
    public GameObject pausePopUp,flowerTreeGrowPopUp,flowerStatusPopUp,currentPopUp,storageErrorPopUp;

    TimeSpan tsp;
    DateTime date2;
    DateTime date;
    /// <summary>
    /// The moment of the last pause; resumeGameTime subtracts it from the current time to find how
    /// long to push the deadline back.
    /// </summary>
    public DateTime gamePauseDate;
    public GameObject displayCollectText;

    public Text displayScoreText;

    [HideInInspector]
    public int noOfCustomerMissed, gainedCoins;

    [HideInInspector]
    public int totalStarsGained;

    /// <summary>
    /// levelEndDate is the wall-clock deadline of the level; enableCustomers sets it,
    /// resumeGameTime shifts it later, and add30Seconds resets it to 30 seconds from now.
    /// </summary>
    public DateTime levelStartDate, levelEndDate,gameResumeDate;
    TimeSpan levelTimeSpan;

    /// <summary>
    /// Denominator of the time bars; starts at db.levelTime and grows by 30 with each extension so
    /// the bar stays in proportion.
    /// </summary>
    public float lvlReqSeconds;
    public int currentConsumeTime;

    public UnityEngine.UI.Image oneStarFiller, shopLeveltimeFiller, farmLevelTimeFiller, loader;

    [HideInInspector]
    public int oneStarTarget;

    public GameObject table, logoLodingPanel,updatePanel,donePanel;

    public Image newUpdateImage ;
    public GameObject fx ;
    public Text informationTitleText;
    public Text reqCoins;
    public Text reqGems;
    public string currentButtonID;
    public GameObject coinsErrorPopup;
    public GameObject gemsErrorPopup;
    public GameObject coinsPanel;
    public GameObject gemsPanel;
    public Text threeCustomerCount;
    public Text timeBonusCount;
    public GameObject cus3AddPanel, add30secPanel;
    public GameObject purchaseCustomersPanel,purchaseTimePanel;
    public int reqUpdateCoins;
    public int reqUpdateGems;
    public int totalCoins;
    public int totalGems;
    /// <summary>
    /// Sets the frame pacing and publishes the singleton before any Start runs. While vSyncCount is
    /// nonzero, Unity ignores targetFrameRate on platforms that honor vSync.
    /// </summary>
    void Awake()
    {
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 60;
        instance = this;
    }
    void Start()
    {
        // Shop notifications are cancelled before the new set is registered, in that order.
        Notification.instance.cancelShopNofications();
        Notification.instance.registerShopNotifications("FlowerShop");
        StartCoroutine(updateCoroutine());
    }
    /// <summary>
    /// Checks once per frame (yield null) and only while the level is running and unpaused. Because
    /// the remaining time comes from DateTime.Now, it keeps falling even if Time.timeScale is zero,
    /// which is why pausing must also shift levelEndDate.
    /// </summary>
    IEnumerator updateCoroutine()
    {
        while (!isGameOver)
        {
            if (isGameStarted && !isGameOver && !isGamePaused)
            {
                // Example: with a 90-second level, 30 seconds after the start the span is 60
                // seconds and each time bar is filled to 60/90, about 0.67.
                levelTimeSpan = levelEndDate - DateTime.Now;
                levelTimeFiller(levelTimeSpan.TotalSeconds);
                // The cast truncates toward zero, so 12.8 seconds left gives 12 and -0.3 gives 0.
                currentConsumeTime = (int)(levelTimeSpan.TotalSeconds);

               
                // Reaching zero ends the level, or offers 30 more seconds while the target is not
                // reached. The offer pauses the game, so this loop waits until it is taken or declined.
                if (levelTimeSpan.TotalSeconds <= 0)
                {
                    check30SecNeed();
                }
                
            }
            yield return null;
        }
        yield return null;
    }
    /// <summary>
    /// Copies the target and time limit from db before customers can appear, so score text and bars
    /// have their denominators. The target panel fades at speed 2, about half a second from full
    /// alpha. The level clock starts here only when showUnlockPanel returns true.
    /// </summary>
    public void gameStart()
    {
        GameSoundController.instance.playBGM();
        doDisable(targetPopUpPanel, 2);
        oneStarTarget = db.levelTarget;
        lvlReqSeconds = db.levelTime;
        bool makeCustomerActive=flowerUnlock.showUnlockPanel(db.currentPlayingLevel);
        if (makeCustomerActive)
        {
            enableCustomers();
        }
    }
    /// <summary>
    /// levelFailedNextButton writes 4 to RHome, and this line then overwrites it with 0. The home
    /// scene loads at least six seconds later, so the 0 is the value it finds.
    /// </summary>
    public void homeButton()
    {
        GameSoundController.instance.buttonClick();
        Time.timeScale = 1;
        GameSoundController.instance.unpassSounds();
        levelFailedNextButton();
        PlayerPrefs.SetInt("RHome", 0);//Replay
    }
    public void storageButtn()
    {
    }
    /// <summary>
    /// Saves flower data first, then reloads the scene at the current build index.
    /// </summary>
    public void reload()
    {
        GameSoundController.instance.buttonClick();
        Time.timeScale = 1;
        GameSoundController.instance.unpassSounds();
        saveToDatabase();
        StartCoroutine(replayGame());

    }
    public void nextButtonClicked()
    {
        GameSoundController.instance.buttonClick();
        Time.timeScale = 1;
        saveToDatabase();
        // Level 40 is the cap: finishing it leaves the current level at 40 instead of advancing.
        if (db.currentPlayingLevel != 40)
        {
            db.updateCurrentLevel(db.currentPlayingLevel + 1);
        }
        PlayerPrefs.SetInt("RHome", 4);//Next
        StartCoroutine(returnToHomeScene());
    }
    public void levelFailedNextButton()
    {
        GameSoundController.instance.buttonClick();
        Time.timeScale = 1;
        saveToDatabase();
        PlayerPrefs.SetInt("RHome", 4);//Next
        StartCoroutine(returnToHomeScene());
    }
    /// <summary>
    /// Time.timeScale must be 1 here because WaitForSeconds counts scaled time and would never
    /// finish at 0. With allowSceneActivation false, Unity holds progress at 0.9, so dividing by
    /// 0.9 maps loading onto the bar's full range: progress 0.45 fills it halfway. After reaching
    /// 0.9 it waits one more second, then lets the scene at build index 0 activate.
    /// </summary>
    public IEnumerator returnToHomeScene()
    {
        
        Caching.CleanCache();
        GC.Collect();
        Time.timeScale = 1;
        table.SetActive(false);
        logoLodingPanel.SetActive(true);
        GameSoundController.instance.playLoadingSound();
        yield return new WaitForSeconds(6);
        AsyncOperation ao = SceneManager.LoadSceneAsync(0);
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            loader.fillAmount = progress;
            if (ao.progress >= 0.9f)
            {
                yield return new WaitForSeconds(1);
                ao.allowSceneActivation = true;
            }
            yield return null;
        }

    }
    /// <summary>
    /// Same loading sequence as returnToHomeScene, but it reloads the active scene. It does not
    /// reset Time.timeScale itself; reload sets it to 1 before starting this.
    /// </summary>
    public IEnumerator replayGame()
    {
        table.SetActive(false);
        logoLodingPanel.SetActive(true);
        GameSoundController.instance.playLoadingSound();
        yield return new WaitForSeconds(6);
        AsyncOperation ao = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            loader.fillAmount = progress;
            if (ao.progress >= 0.9f)
            {
                yield return new WaitForSeconds(1);
                ao.allowSceneActivation = true;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Freezes scaled time and records the moment, then tells each active customer and the flower
    /// controller to pause their own timers. resumeGameTime undoes these steps.
    /// </summary>
    public void pauseGameTime()//pause
    {
        GameSoundController.instance.passSounds();
        Time.timeScale = 0;
        isGamePaused = true;
        gamePauseDate = System.DateTime.Now;
        pauseCustomersTime();
        flowerCtrl.pauseFlowerTime();
    }
    public void resumeGameTime()//resume
    {
        GameSoundController.instance.unpassSounds();
        Time.timeScale = 1;
        isGamePaused = false;
        // Example: paused with 40 seconds left for 15 seconds; the deadline moves 15 seconds
        // later, so 40 seconds still remain after resuming. Before the level clock starts there is
        // no deadline to shift.
        TimeSpan difference = System.DateTime.Now - gamePauseDate;
        if (isGameStarted)
        {
            levelEndDate = levelEndDate.AddSeconds(difference.TotalSeconds);
        }
        resumeCustomersTime();
        flowerCtrl.resumeFlowerTime();
    }
    public void destroyHandObject()
    {
        if (inHandObject != null)
        {
            Destroy(inHandObject);
        }
    }
    public void pauseCustomersTime()
    {
        // Iterates over an array copy of the active customer list.
        GameObject[] customers = FlowerShop.instance.totalActiveCustomers.ToArray();
        for (int i = 0; i < customers.Length; i++)
        {
            customers[i].GetComponent<FlowerCustomerController>().pauseCutomerTime();
        }
    }
    public void resumeCustomersTime()
    {
        GameObject[] customers = FlowerShop.instance.totalActiveCustomers.ToArray();
        for (int i = 0; i < customers.Length; i++)
        {
            customers[i].GetComponent<FlowerCustomerController>().resumeCustomerTime();
        }
    }
    public void saveToDatabase()
    {
        flowerCtrl.saveDataBase();
    }
    /// <summary>
    /// Starts the level clock: deadline = now + db.levelTime, and setting isGameStarted lets
    /// updateCoroutine begin counting.
    /// </summary>
    public void enableCustomers()//start game
    {
        levelStartDate = System.DateTime.Now;
        levelEndDate = levelStartDate.AddSeconds(db.levelTime);
        isGameStarted = true;
        flowerShop.startCreatingCustomer();
    }
    /// <summary>
    /// Both the shop and farm bars show the same fraction of remaining time. Image.fillAmount
    /// clamps to 0..1, so the negative values seen after the deadline show as an empty bar.
    /// </summary>
    public void levelTimeFiller(double currentValue)
    {
        shopLeveltimeFiller.fillAmount = (float)currentValue / lvlReqSeconds;
        farmLevelTimeFiller.fillAmount = (float)currentValue / lvlReqSeconds;
    }
    /// <summary>
    /// Adds this level's gainedCoins to the saved total and returns the new total. Each call adds
    /// the full amount again, so it should run once per level.
    /// </summary>
    public int updateCoins()
    {
        print("Gained coins");
        int totalCoins = PlayerPrefs.GetInt("TotalCoins");
        totalCoins += gainedCoins;
        PlayerPrefs.SetInt("TotalCoins", totalCoins);
        return totalCoins;
    }
    /// <summary>
    /// Adds to the level score, refreshes the "gained/target" text and the star bar.
    /// </summary>
    public void updateScore(int sc)
    {
        gainedCoins += sc;
      
        displayScoreText.text = gainedCoins.ToString() + "/" + oneStarTarget.ToString() ;
        
        fillCoinsprogress(gainedCoins);
    }
    /// <summary>
    /// Subtracts with a floor of zero: with 10 gained and a penalty of 15, the score becomes 0
    /// instead of -5. A penalty equal to the score also lands on 0 through the else branch.
    /// </summary>
    public void decreaseScore(int sc)
    {
        if (gainedCoins > sc)
        {
            gainedCoins -= sc;

            displayScoreText.text = gainedCoins.ToString() + "/" + oneStarTarget.ToString();

            fillCoinsprogress(gainedCoins);
        }
        else
        {
            gainedCoins = 0;
            displayScoreText.text = gainedCoins.ToString() + "/" + oneStarTarget.ToString();

            fillCoinsprogress(gainedCoins);
        }
    }
    public void fillCoinsprogress(int currentCoins)
    {
        fillStarProgrees(oneStarFiller, currentCoins, oneStarTarget);


    }

    /// <summary>
    /// Plain ratio of the two values; for example 120 of 200 coins fills the bar to 0.6.
    /// </summary>
    public void fillStarProgrees(Image progressImage, float currentCoins, float targetCoins)
    {

        progressImage.fillAmount = currentCoins / targetCoins;
    }

    /// <summary>
    /// CanvasGroup.blocksRaycasts chooses which canvas receives clicks: the shop canvas becomes
    /// interactive and the flower canvas ignores input.
    /// </summary>
    public void jumpToShop()
    {
        GameSoundController.instance.buttonClick();
        flowerCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        shopCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        flowerUnlock.helpIcon2.SetActive(false);
        currentPopUp.SetActive(false);
    
    }
    /// <summary>
    /// Reverse of jumpToShop, and also hides the farm-entry help icon through flowerUnlock.
    /// </summary>
    public void jumpToFarm()
    {
      
        GameSoundController.instance.buttonClick();
        flowerUnlock.disabelIcon(1,"Disable Enter Farm Help");
        flowerCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        shopCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    //three customer
    public void check3CustmerNeed()
    {
        // Customers are sent out and pending coins collected first, so gainedCoins is final before
        // it is compared with the target.
        FlowerShop.instance.MoveAllCustomerToOutShop();
        FlowerShop.instance.collectAllCoins();
        if (gainedCoins >= db.levelTarget)
        {
            pauseButton.SetActive(false);
            isGameOver = true;
            starsChecking();
            FlowerGameUI.instance.checkIslevelSuccess();
        }
        else
        {
            // pauseGameTime sets timeScale to 0 to stop gameplay, then it is set back to 1 so the
            // panel's scale-in tween can run, while isGamePaused keeps the countdown stopped.
            pauseGameTime();
            Time.timeScale = 1;
            threeCustomerCount.text = "You have: " + PlayerPrefs.GetInt("ThreeCustomers");
            // The panel content starts at scale zero and grows to full size over one second.
            cus3AddPanel.transform.GetChild(0).transform.localScale = Vector3.zero;
            switchGameScene();
            cus3AddPanel.SetActive(true);
            iTween.ScaleTo(cus3AddPanel.transform.GetChild(0).gameObject,
                iTween.Hash("scale", Vector3.one, "time", 1f, "easetype", "easeinoutback", "islocal", true));
        }
    }
    /// <summary>
    /// Consumes one saved booster to bring in three more customers, resets the shop's customer
    /// counters and resumes the level. With no boosters left it only opens the purchase panel, and
    /// the level stays paused.
    /// </summary>
    public void Add3Customers()
    {

        if (PlayerPrefs.GetInt("ThreeCustomers") > 0)
        {
            PlayerPrefs.SetInt("ThreeCustomers", PlayerPrefs.GetInt("ThreeCustomers") - 1);
            PlayerPrefs.Save();

            FlowerShop.instance.levelCustomers = 3;
            FlowerShop.instance.totalCustomersCount = 3;
            FlowerShop.instance.enableWaitCustomer();
            FlowerShop.instance.curCustomers = 0;
            FlowerShop.instance.productId = 0;

            resumeGameTime();
            cus3AddPanel.SetActive(false);
        }
        else
        {
            purchaseCustomersPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Trades 3 gems for 3 boosters: with 5 gems the player keeps 2 gems and gains 3 boosters. With
    /// fewer than 3 gems nothing changes and the gem error popup appears.
    /// </summary>
    public void purchaseCustomers()
    {
        int totalGems = PlayerPrefs.GetInt("TotalGems");
        if (totalGems >= 3)
        {
            totalGems -= 3;
            PlayerPrefs.SetInt("TotalGems", totalGems);
            PlayerPrefs.SetInt("ThreeCustomers", PlayerPrefs.GetInt("ThreeCustomers") + 3);
            PlayerPrefs.Save();
            threeCustomerCount.text = "You have: " + PlayerPrefs.GetInt("ThreeCustomers");
            purchaseCustomersPanel.SetActive(false);

        }
        else
        {
            gemsErrorPopup.SetActive(true);
        }

    }
    /// <summary>
    /// Swaps to the second camera and routes input to the shop canvas, so the offer panels are
    /// shown over the shop view.
    /// </summary>
    public void switchGameScene()
    {
        mainCamera.gameObject.SetActive(false);
        secondCamera.gameObject.SetActive(true);
        jumpToShop();


    }
    //30 seconds
    public void check30SecNeed()
    {

        if (gainedCoins >= db.levelTarget)
        {
            beforeGameOverSteps();
        }
        else
        {
            pauseGameTime();
            Time.timeScale = 1;
            timeBonusCount.text = "You have: " + PlayerPrefs.GetInt("ThirtySeconds");
            switchGameScene();
            add30secPanel.transform.GetChild(0).transform.localScale = Vector3.zero;
            add30secPanel.SetActive(true);
            iTween.ScaleTo(add30secPanel.transform.GetChild(0).gameObject,
               iTween.Hash("scale", Vector3.one, "time", 1f, "easetype", "easeinoutback", "islocal", true));
        }
    }
    /// <summary>
    /// Uses one saved extension. It resumes by hand instead of calling resumeGameTime, because that
    /// method would also push the new deadline back by the whole time spent in the offer.
    /// </summary>
    public void add30Seconds()
    {
        if (PlayerPrefs.GetInt("ThirtySeconds") > 0)
        {
            PlayerPrefs.SetInt("ThirtySeconds", PlayerPrefs.GetInt("ThirtySeconds") - 1);
            PlayerPrefs.Save();

            GameSoundController.instance.unpassSounds();
            Time.timeScale = 1;
            isGamePaused = false;

            // The old deadline has already passed, so the new one counts from now. Example: a
            // 90-second level becomes lvlReqSeconds 120, and the bar restarts at 30/120 = 0.25.
            levelEndDate = System.DateTime.Now.AddSeconds(30);
            lvlReqSeconds += 30f;
            resumeCustomersTime();
            FlowerController.instance.resumeFlowerTime();
            add30secPanel.SetActive(false);
        }
        else
        {
            purchaseTimePanel.SetActive(true);

        }
    }
    /// <summary>
    /// Trades 3 gems for 3 extensions, the same way purchaseCustomers does for customer boosters.
    /// </summary>
    public void purchseTime()
    {
        int totalGems = PlayerPrefs.GetInt("TotalGems");
        if (totalGems >= 3)
        {
            totalGems -= 3;
            PlayerPrefs.SetInt("TotalGems", totalGems);
            PlayerPrefs.SetInt("ThirtySeconds", PlayerPrefs.GetInt("ThirtySeconds") + 3);
            PlayerPrefs.Save();
            timeBonusCount.text = "You have: " + PlayerPrefs.GetInt("ThirtySeconds");
            purchaseTimePanel.SetActive(false);

        }
        else
        {
            gemsErrorPopup.SetActive(true);
        }
    }
    /// <summary>
    /// Restores time and the customer and flower timers, then ends the level through
    /// beforeGameOverSteps.
    /// </summary>
    public void closePopUp()
    {
        Time.timeScale = 1;
        isGamePaused = false;
        resumeCustomersTime();
        FlowerController.instance.resumeFlowerTime();
        beforeGameOverSteps();

    }
    public void beforeGameOverSteps()
    {
        // isGamePaused is also set, so nothing that checks it resumes play while the result is
        // shown.
        isGameOver = true;//to stop update coroutine
        isGamePaused = true;
        flowerShop.MoveAllCustomerToOutShop();
        flowerShop.collectAllCoins();
        pauseButton.SetActive(false);

        starsChecking();
        FlowerGameUI.instance.checkIslevelSuccess();
    }
    /// <summary>
    /// Customers still left in levelCustomers at the end count as one miss. Meeting the target
    /// gives 2 stars; meeting it with noOfCustomerMissed still 0 gives 3. If the target is missed,
    /// totalStarsGained is not changed here. Example: target 200, 250 gained, no customers left and
    /// no misses → 3 stars.
    /// </summary>
    public void starsChecking()
    {
        if (FlowerShop.instance.levelCustomers > 0)
        {
            noOfCustomerMissed += 1;     //mean missed some customers because the timeout out 
        }
        if (gainedCoins >= db.levelTarget)
        {
            isTargetReached = true;
            isTimeReached = true;
            totalStarsGained = 2;

        }
        //three stars
        if (noOfCustomerMissed == 0 && isTargetReached)
        {
            isAllCustomerServed = true;
            totalStarsGained = 3;
        }
    }
    /// <summary>
    /// Drops any held item, switches to the second camera and shop input, then refreshes the no-ads
    /// button state.
    /// </summary>
    public void doGameOverOperations()
    {
        destroyHandObject();
        mainCamera.gameObject.SetActive(false);
        secondCamera.gameObject.SetActive(true);
        instance.jumpToShop();
        InApp.chekNoAddsButton();
    }

    //for update

    public void assaignCoinsAndGems()
    {
    }
    public void gemsButtonclick(int no_Of_gems)
    {
    }

    public void coinsButtonclick(int no_Of_Coins)
    {

    }
    public void buyGems(int no_Of_Gems)
    {
        db.buyGems(no_Of_Gems);
    }
    public void buyCoins(int no_Of_Coins)
    {
    }
    /// <summary>
    /// Picks one upgrade to offer. After db refreshes the update details and fully upgraded entries
    /// are removed, an empty list returns without showing the panel. Saved totals are read once and
    /// each item's cost is compared with them; the panel, effect spin and image punch start only
    /// after an item is assigned.
    /// </summary>
    public void chekctUpdateItem()
    {
        db.fetchShopUpdateDetails();
        removeFullyUpdateItems();
        if (updateNames.Count == 0)
        {
            return;
        }
        totalCoins = PlayerPrefs.GetInt("TotalCoins");
        totalGems = PlayerPrefs.GetInt("TotalGems");
        int[] coinsAndGems = new int[2];
        for (int i = 0; i < updateNames.Count; i++)//loop for filtering the item which ready to update
        {
            // These assignments are overwritten on each pass; assaignInformation sets the final
            // required amounts for the chosen item.
            coinsAndGems = db.getUpdatedItemCoinsAndGems(updateNames[i], updateState[i]);
            reqUpdateCoins = coinsAndGems[0];
            reqUpdateGems = coinsAndGems[1];
            if (coinsAndGems[0] <= totalCoins && coinsAndGems[1] <= totalGems)
            {
                print("1");
                readytoUpdateItems.Add(i);
            }
        }
        if (readytoUpdateItems.Count > 0)//if we have on or more update ready
        {
            // Among affordable items, the one with the lowest state wins, and the first one wins a
            // tie. Example: affordable indices [1, 3] with states 2 and 0 choose index 3. Because
            // min starts at 5, an item with state 5 or more is never chosen and index 0 is used as
            // the fallback.
            int min = 5;
            int minIndex = 0;
            for (int i = 0; i < readytoUpdateItems.Count; i++)
            {
                if (updateState[readytoUpdateItems[i]] < min)
                {
                    min = updateState[readytoUpdateItems[i]];
                    minIndex = readytoUpdateItems[i];
                    print("ss" + readytoUpdateItems[i]);
                }
            }
            print("Ready Item Name is" + updateNames[minIndex] + "Is ready to Update");
            assaignInformation(updateNames[minIndex], updateState[minIndex]);//changing the information in the update panel

        }
        else
        {
            // When nothing is affordable, a random item is still offered; Random.Range with
            // integers excludes the upper bound, so every index is valid.
            int random = UnityEngine.Random.Range(0, updateNames.Count);
            print("Ready Item Name is" + updateNames[random] + "Is ready to Update");
            assaignInformation(updateNames[random], updateState[random]);//changing the information in the update panel
        }
        updatePanel.SetActive(true);
        donePanel.SetActive(false);
        rotateFx(fx, newUpdateImage.gameObject);

    }
    /// <summary>
    /// Stores the item's coin and gem cost and its id for updateItem, then sets the title and
    /// preview sprite only when state is below 3. Sprites come from bundle 1, named
    /// "&lt;id&gt;Update&lt;state&gt;" for most items and with state + 1 for bouquet items;
    /// GiftCard uses "GCard&lt;state + 1&gt;". Example: "Bokeh" at state 0 loads "BokehUpdate1". An
    /// unlisted id leaves title and sprite unchanged.
    /// </summary>
    public void assaignInformation(string butonId, int state)
    {
        int[] coinsAndGems = db.getUpdatedItemCoinsAndGems(butonId, state);
        reqCoins.text = coinsAndGems[0].ToString();
        reqGems.text = coinsAndGems[1].ToString();
        reqUpdateGems = coinsAndGems[1];
        reqUpdateCoins = coinsAndGems[0];
        currentButtonID = butonId;
        if (state < 3 && butonId != null)//here we change the update sprites
        {
            switch (butonId)
            {
                case "RFlower":
                    informationTitleText.text = "Rose Flower";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + state);
                    break;
                case "TPlacing":
                    informationTitleText.text = "Table";

                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + state);
                    break;
                case "Bokeh":
                    informationTitleText.text = "Bouquet";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + (state + 1));
                    break;
                case "YFlower":
                    informationTitleText.text = "Yellow Flower";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + state);
                    break;
                case "PFlower":
                    informationTitleText.text = "Purple Flower";

                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + state);
                    break;
                case "BasketBokeh":
                    informationTitleText.text = "Basket Bouquet";

                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + (state + 1));
                    break;
                case "GiftCard":
                    informationTitleText.text = "Greeting Card";

                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>("GCard" + (state + 1));
                    break;
                case "WFlower":
                    informationTitleText.text = "White Flower";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + state);
                    break;
                case "FlowerVaseBokeh":
                    informationTitleText.text = "Flower Vase Bouquet";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + (state + 1));
                    break;
                case "BokehPlace":
                    informationTitleText.text = "Bouquet Place";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + state);
                    break;
                case "FlowerVaseBokehPlace":
                    informationTitleText.text = "FlowerVase Bouquet Place";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(butonId + "Update" + state);
                    break;
            }

        }

    }
    /// <summary>
    /// Buys the item chosen by assaignInformation. Totals are read fresh from PlayerPrefs and
    /// checked against reqUpdateCoins and reqUpdateGems; currency is spent before the item's state
    /// in db is raised by one. The four flower items also mark a free plant slot as unlocked,
    /// through returnPlantId.
    /// </summary>
    public void updateItem()
    {
        totalCoins = PlayerPrefs.GetInt("TotalCoins");
        totalGems = PlayerPrefs.GetInt("TotalGems");
        if (checkCoinsAndGemsHaving())
        {
            updatePanel.SetActive(false);
            donePanel.SetActive(true);
            updateCoinsGems();
            int currentState = 0;
            switch (currentButtonID)
            {
                case "RFlower":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", "RFlower");
                    currentState++;
                    db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", "RFlower", currentState);
                   int rFlowerId= returnPlantId(currentButtonID);
                    db.setUpdateStatusOfAnimal("Flowers", "Unlock", "FlowerName", "RFlower"
                        ,"Id", rFlowerId, 1);
                    break;
                case "TPlacing":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState++;
                    db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", currentButtonID, currentState);
                    break;
                case "Bokeh":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState++;
                    db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", "Bokeh", currentState);
                    break;
                case "YFlower":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState++;
                     db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", currentButtonID, currentState);
                    int yFlowerId = returnPlantId(currentButtonID);
                    db.setUpdateStatusOfAnimal("Flowers", "Unlock", "FlowerName", "YFlower"
                       , "Id", yFlowerId, 1);
                    break;
                case "PFlower":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);

                    currentState++;
                     db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", currentButtonID, currentState);
                    int pFlowerId = returnPlantId(currentButtonID);
                    db.setUpdateStatusOfAnimal("Flowers", "Unlock", "FlowerName", "PFlower"
                                          , "Id", pFlowerId, 1);
                    break;
                case "BasketBokeh":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState++;
                    db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", currentButtonID, currentState);
                    break;
                case "GiftCard":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState++;
                    db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", currentButtonID, currentState);
                    break;
                case "WFlower":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState++;
                    db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", currentButtonID, currentState);
                    int wFlowerId = returnPlantId(currentButtonID);
                    db.setUpdateStatusOfAnimal("Flowers", "Unlock", "FlowerName", "WFlower"
                                          , "Id", wFlowerId, 1);
                    break;
                case "FlowerVaseBokeh":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState++;
                    db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", currentButtonID, currentState);
                    break;
                case "BokehPlace":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState++;
                    db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", currentButtonID, currentState);
                    break;
                case "FlowerVaseBokehPlace":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState++;
                    db.setUpdateStatusOfItem("ShopUpdate", "State", "Name", currentButtonID, currentState);
                    break;

            }

        }
    }
    /// <summary>
    /// Fixed mapping: 2 → 3, 3 → 4, 4 → 6, and any other input → 0.
    /// </summary>
    public int reTurnTableUpdate(int current)
    {
        if (current == 2)
        {
            return 3;
        }
        else if (current == 3)
        {
            return 4;
        }
        else if (current == 4)
        {
            return 6;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Removes only the first "TableBaskets" entry, at the same index in both parallel lists.
    /// </summary>
    public void removeFullyUpdateItems()
    {
        if (updateNames.Contains("TableBaskets"))//remove the item if it is fully updated
        {
            int index = updateNames.IndexOf("TableBaskets");
            updateNames.RemoveAt(index);
            updateState.RemoveAt(index);
        }
    }
    /// <summary>
    /// Gems are checked before coins, so when both are short only the gem error popup appears; true
    /// is returned only when both are enough.
    /// </summary>
    public bool checkCoinsAndGemsHaving()
    {
        bool canUpdate = false;
        if (reqUpdateGems <= totalGems)
        {
            canUpdate = true;
        }
        else
        {
            canUpdate = false;
            gemsErrorPopup.SetActive(true);
            return canUpdate;
        }
        if (reqUpdateCoins <= totalCoins)
        {
            canUpdate = true;
        }
        else
        {
            canUpdate = false;
            coinsErrorPopup.SetActive(true);
            return canUpdate;
        }
        return canUpdate;
    }
    /// <summary>
    /// Subtracts the stored costs without checking again, so it relies on checkCoinsAndGemsHaving
    /// passing first. Both totals are saved and shown before PlayerPrefs.Save.
    /// </summary>
    public void updateCoinsGems()
    {
        totalGems -= reqUpdateGems;
        PlayerPrefs.SetInt("TotalGems", totalGems);
        totalCoins -= reqUpdateCoins;
        PlayerPrefs.SetInt("TotalCoins", totalCoins);
        FlowerGameUI.instance.totalCoins.text = totalCoins + "";
        FlowerGameUI.instance.displayTotaCoinsAndGems();
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Both tweens loop until stopped: the effect turns a full circle every 10 seconds and the
    /// image pulses every 3 seconds.
    /// </summary>
    public void rotateFx(GameObject fx, GameObject display)
    {
        iTween.RotateAdd(fx, iTween.Hash("z", -360, "islocal", true, "time", 10f, "easetype", "linear", "looptype", "loop"));
        iTween.PunchScale(display, iTween.Hash("x", 0.1f, "y", -0.2f, "z", 0f, "time", 3f, "looptype", "loop"));


    }
    public void doDisable(GameObject disablePanel, float speed)
    {
        StartCoroutine(startDisable(disablePanel, speed));
    }

    /// <summary>
    /// Alpha drops by speed × deltaTime per frame, so speed 2 fades from 1 in about half a second;
    /// it uses scaled time and does not advance while timeScale is 0. Once below 0.05, alpha snaps
    /// to 0 and the panel is deactivated.
    /// </summary>
    IEnumerator startDisable(GameObject disablePanel, float speed)
    {

        while (disablePanel.GetComponent<CanvasGroup>().alpha >= 0.05)
        {
            disablePanel.GetComponent<CanvasGroup>().alpha -= Time.deltaTime * speed;
            yield return 0;
        }
        disablePanel.GetComponent<CanvasGroup>().alpha = 0;
        disablePanel.SetActive(false);
        yield return 0;
    }
    /// <summary>
    /// Scans plant slots 0 to 3 and returns the first one whose status is 0. If none is 0, it also
    /// returns 0, the same as when slot 0 is free.
    /// </summary>
    public int returnPlantId(string name)
    {
        int status = 0;
        for (int i = 0; i <= 3; i++)
        {
            status = db.getCurrentStatusOfPlant(name, i);
            if (status == 0)
            {
                print("Free Plant id is" + i);
                return i;
            }
        }

        return 0;
    }
}
