/*
 * Runs one level of a fruit shop game. A coroutine started in Start counts down wall-clock time to
 * levelEndDate. When time runs out, the level either ends or opens a 30-second extension offer
 * paid from a PlayerPrefs counter that gems can refill. Pausing records the moment, and resuming
 * shifts levelEndDate by the paused span, so time spent paused is not charged. Score builds in
 * gainedCoins against the level target and becomes 2 or 3 stars in starsChecking before
 * FruitGameUI judges the result. A separate upgrade flow picks an item from db, shows its cost,
 * and on purchase deducts coins and gems and advances its stored state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class FruitShopGameManager : MonoBehaviour
{
	public FruitShopDBMS db;
	public FruitShop fruitShop;
	public FruitController fruitCtrl;
	public FruitUnlock fruitUnlock;
	public InApp_NoAds InApp;
	public NativeAdds nativeAdds;

	/// <summary>
	/// Set in Awake, so the most recently awoken manager wins; doGameOverOperations and other
	/// components reach the manager through this field.
	/// </summary>
	public static FruitShopGameManager instance;


	public Camera mainCamera;
	public Camera secondCamera;
	public GameObject fruitCanvas;
	public GameObject shopCanvas;
	public GameObject targetPopUpPanel;
	public GameObject coinsParent;

	/// <summary>
	/// isGameOver ends the countdown loop for good. isGameStarted is set only by enableCustomers.
	/// isGamePaused freezes the countdown without stopping the loop.
	/// </summary>
	public bool isGameOver;
	public bool isGameStarted;
	public bool isGamePaused;
	public bool fruitDrag;

	public bool isTargetReached;
	public bool isAllCustomerServed;
	public bool isTimeReached;

	public GameObject fallingCoins;


	public GameObject coinsBar;
	public GameObject coinsTarget;
	public GameObject jumpToFarmButton;
	public GameObject jumpToShopButton;
	public GameObject pauseButton;

	public GameObject inHandObject;

	public GameObject pausePopUp;
	public GameObject appleTreeGrowPopUp;
	public GameObject fruitStatusPopUp;

	public GameObject currentPopUp;

	/// <summary>
	/// Written by pauseGameTime and read by resumeGameTime to measure how long the level was
	/// paused.
	/// </summary>
	public DateTime gamePauseDate;
	public GameObject displayCollectText;
	public Text displayScoreText;

	/// <summary>
	/// Only starsChecking raises this here; three stars need it to stay at zero.
	/// </summary>
	public int noOfCustomerMissed;
	/// <summary>
	/// Running level score, never below zero because decreaseScore clamps it; compared with
	/// db.levelTarget at the end of the level.
	/// </summary>
	public int gainedCoins; 
	public int totalStarsGained;

	public Image oneStarFiller;

	/// <summary>
	/// Copied from db.levelTarget in gameStart; used as the denominator of the score text and the
	/// star filler.
	/// </summary>
	public int oneStarTarget;

	TimeSpan tsp;
	DateTime date2, date;

	/// <summary>
	/// levelEndDate is the only value the countdown reads; resumeGameTime pushes it later and
	/// add30Seconds resets it to now plus 30 seconds.
	/// </summary>
	public DateTime levelStartDate;
	public DateTime levelEndDate;
    public DateTime gameResumeDate;

	TimeSpan levelTimeSpan;
	/// <summary>
	/// Denominator of the time fillers, starting at db.levelTime and growing by 30 with each
	/// extension, so the bars show the fraction of the total allowance left.
	/// </summary>
	public float lvlReqSeconds;
	/// <summary>
	/// Remaining seconds truncated toward zero, rewritten every unpaused frame.
	/// </summary>
	public int currentConsumeTime;
	public Image shopLeveltimeFiller;
    public Image farmLevelTimeFiller;

	public Image loader;
	public GameObject table;
	public GameObject logoLodingPanel;

	public UnityEngine.UI.Button newGameButton;

	/// <summary>
	/// Indexed by upgrade state in assaignInformation, so each array needs entries for states 0 to
	/// 2.
	/// </summary>
	public Sprite[] TPlacingSprites;
	public Sprite[] cuttingPlateSprites;
	public Sprite[] juiceGlassSprites;
	public Sprite[] bqPlatesSprites;
	public Sprite[] waterBottleSprites;

    public GameObject updatePanel;
    public GameObject donePanel;

    public Image newUpdateImage;

    public GameObject fx;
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
    public GameObject cus3AddPanel;
    public GameObject add30secPanel;
    public GameObject purchaseCustomersPanel;
    public GameObject purchaseTimePanel;
	/// <summary>
	/// updateNames and updateState are parallel lists: updateState[i] is the state of
	/// updateNames[i], so any removal must hit both at the same index.
	/// </summary>
	public List<string> updateNames = new List<string>();
     public List<int> updateState = new List<int>();
	 /// <summary>
	 /// Holds indexes into updateNames and updateState for upgrades the player can afford, not the
	 /// names themselves.
	 /// </summary>
	 public List<int> readytoUpdateItems = new List<int>();

    /// <summary>
    /// Cost of the upgrade currently on the panel, last written by assaignInformation and spent by
    /// updateCoinsGems.
    /// </summary>
    public int reqUpdateCoins;
    public int reqUpdateGems;
    /// <summary>
    /// Cached copies of the PlayerPrefs balances; updateItem and chekctUpdateItem refresh them
    /// before comparing costs.
    /// </summary>
    public int totalCoins;
    public int totalGems;

	/// <summary>
	/// Assigning here, before any Start runs, lets other components use the instance from their own
	/// Start.
	/// </summary>
	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The countdown coroutine starts at once but stays idle until enableCustomers sets
	/// isGameStarted.
	/// </summary>
	void Start()
	{
        Notification.instance.cancelShopNofications();
        Notification.instance.registerShopNotifications("FruitShop");
        StartCoroutine(updateCoroutine());

	}
	
	/// <summary>
	/// Ticks once per frame on DateTime.Now rather than scaled time, so Time.timeScale does not
	/// slow it; pauses are handled by isGamePaused and by moving levelEndDate. Example: with
	/// lvlReqSeconds 120 and 30 seconds left, the fillers show 0.25. When the remaining time
	/// reaches zero, check30SecNeed either sets isGameOver or pauses, so it is not called again
	/// while the offer is open.
	/// </summary>
	IEnumerator updateCoroutine()
	{
		while(!isGameOver)
		{
			if (isGameStarted && !isGameOver && !isGamePaused)
			{
				levelTimeSpan = levelEndDate - DateTime.Now;
                levelTimeFiller(levelTimeSpan.TotalSeconds);
				currentConsumeTime = (int)levelTimeSpan.TotalSeconds;
				if(levelTimeSpan.TotalSeconds <= 0)
				{

                    // check30SecNeed ends the level (beforeGameOverSteps sets isGameOver, which
                    // ends this loop) or pauses it while the 30-second offer is open.
                    check30SecNeed();
				}
			}
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// The target pop-up fades at speed 2, taking about half a second from full alpha. If
	/// showUnlockPanel returns false, the countdown and customers stay off until enableCustomers is
	/// called.
	/// </summary>
	public void gameStart()
	{
		GameSoundController.instance.playBGM();
        doDisable(targetPopUpPanel,2f);
	    oneStarTarget = db.levelTarget;
	    lvlReqSeconds = db.levelTime;
        bool makeCustomerActive =fruitUnlock.showUnlockPanel(db.currentPlayingLevel);
	    if(makeCustomerActive)
	    {
	        enableCustomers();
	    }
	}

	/// <summary>
	/// timeScale must be 1 before the loading coroutine runs, because its WaitForSeconds uses
	/// scaled time. levelFailedNextButton stores RHome as 3 and this call then overwrites it, so
	/// the stored value ends as 0.
	/// </summary>
	public void homeButton()
	{
		Time.timeScale = 1;
		GameSoundController.instance.unPauseGameSounds();
		levelFailedNextButton();

        PlayerPrefs.SetInt("RHome",0);
	}

	public void storageButtn()
	{
		
	}

	/// <summary>
	/// Progress is saved through fruitCtrl before the current scene is loaded again.
	/// </summary>
	public void reload()
	{
		Time.timeScale = 1;
		GameSoundController.instance.unPauseGameSounds();
		saveToDatabase();
		StartCoroutine(replayGame());
	}

	/// <summary>
	/// Level 40 is the cap: at 40 the current level is left unchanged, so the next session replays
	/// it.
	/// </summary>
	public void nextButtonClicked()
	{
		Time.timeScale = 1;
        saveToDatabase();
		if(db.currentPlayingLevel != 40)
		{
			int level = db.currentPlayingLevel + 1;
			db.updateCurrentLevel(level);
		}
        PlayerPrefs.SetInt("RHome",3);
		StartCoroutine(returnToHomeScene());
	}

	public void levelFailedNextButton()
	{
		Time.timeScale = 1;
        saveToDatabase();
        PlayerPrefs.SetInt("RHome",3);
		StartCoroutine(returnToHomeScene());
	}

	/// <summary>
	/// Shows the loading panel for six scaled seconds, then loads scene 0 with activation held
	/// back. While activation is held, Unity stops async progress at 0.9, so dividing by 0.9 maps
	/// the bar to 0 to 1. Once 0.9 is reached, it waits one more second and then lets the scene
	/// activate.
	/// </summary>
	public IEnumerator returnToHomeScene()
	{
		Caching.CleanCache();
		System.GC.Collect();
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
			if (ao.progress>=0.9f) 
			{
				yield return new WaitForSeconds(1);
				ao.allowSceneActivation = true;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Same loading sequence as returnToHomeScene but for the active scene's build index; it relies
	/// on reload having reset timeScale to 1.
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
			if (ao.progress>=0.9f) 
			{
				yield return new WaitForSeconds(1);
				ao.allowSceneActivation = true;
			}
			yield return null;
		}
	}
	#region Pause And Resume

	/// <summary>
	/// timeScale 0 freezes physics, animation and scaled waits. The level clock runs on wall time,
	/// so the pause moment is stored for resumeGameTime to subtract. Customer and fruit timers are
	/// paused through their own controllers.
	/// </summary>
	public void pauseGameTime()
	{

		GameSoundController.instance.passSounds();
		GameSoundController.instance.pauseGameSounds();
		Time.timeScale = 0;
		isGamePaused = true;
		gamePauseDate = System.DateTime.Now;
        pauseCustomersTime();
        fruitCtrl.pauseFruitTime();
	}

	/// <summary>
	/// Example: after a 20-second pause, levelEndDate moves 20 seconds later, so the remaining time
	/// is the same as when the pause began. The shift applies only after the level has started.
	/// </summary>
	public void resumeGameTime()
	{
		GameSoundController.instance.unpassSounds();
		GameSoundController.instance.unPauseGameSounds();
		Time.timeScale = 1;
		isGamePaused = false;
        TimeSpan difference = DateTime.Now - gamePauseDate;
		if(isGameStarted)
		{
			levelEndDate = levelEndDate.AddSeconds(difference.TotalSeconds);
		}
        resumeCustomersTime();
        fruitCtrl.resumeFruitTime();
	}

    #endregion 

	/// <summary>
	/// Destroy does not clear the field, but Unity's == null reports a destroyed object as null, so
	/// later calls skip it.
	/// </summary>
	public void destroyHandObject()
	{
		if(inHandObject != null)
		{

			Destroy(inHandObject);
		}
	}

	/// <summary>
	/// Copies the active customer list to an array before looping and expects each entry to carry a
	/// FruitCustomerController.
	/// </summary>
	public void pauseCustomersTime()
	{
        GameObject[] cus_Array;
        cus_Array = FruitShop.instance.totalActiveCustomers.ToArray();
        for (int i = 0; i < cus_Array.Length; i++)
        {
            cus_Array[i].GetComponent<FruitCustomerController>().pauseCutomerTime();
        }

	}

	public void resumeCustomersTime()
	{
        GameObject[] cus_Array;
        cus_Array = FruitShop.instance.totalActiveCustomers.ToArray();
        for (int i = 0; i < cus_Array.Length; i++)
        {
            cus_Array[i].GetComponent<FruitCustomerController>().resumeCustomerTime();
        }
	}

	public void saveToDatabase()
	{
		fruitCtrl.saveDataBase();
	}

	/// <summary>
	/// The end time is fixed here as now plus db.levelTime; setting isGameStarted is what lets the
	/// countdown loop start ticking.
	/// </summary>
	public void enableCustomers()
	{
		levelStartDate = System.DateTime.Now;
		levelEndDate = levelStartDate.AddSeconds(db.levelTime);
		isGameStarted = true;
		fruitShop.startCreatingCustomer();
	}

	/// <summary>
	/// Both the shop and farm bars show the same fraction of remaining time, for example 45 of 90
	/// seconds gives 0.5.
	/// </summary>
	public void levelTimeFiller(double currentValue)
	{
		shopLeveltimeFiller.fillAmount = (float)currentValue/lvlReqSeconds;
	    farmLevelTimeFiller.fillAmount = (float)currentValue/lvlReqSeconds;
	}

	/// <summary>
	/// Adds this level's gainedCoins to the stored TotalCoins and returns the new total; each call
	/// adds the level's coins again.
	/// </summary>
	public int updateCoins()
	{
		print("Gained coins");
		int dbCoins = PlayerPrefs.GetInt("TotalCoins");
		dbCoins =  dbCoins + gainedCoins;
		PlayerPrefs.SetInt("TotalCoins",dbCoins);
		PlayerPrefs.Save();
        return dbCoins;
	}
	
	/// <summary>
	/// Example: gainedCoins 40, sc 15 and a target of 100 give the text "55/100" and a filler of
	/// 0.55.
	/// </summary>
	public void updateScore(int sc)
	{
        gainedCoins  = (gainedCoins + sc);
        displayScoreText.text = gainedCoins.ToString()+"/"+oneStarTarget.ToString();
		fillCoinsprogress(gainedCoins);	
	}

    /// <summary>
    /// Clamps at zero: taking 15 from 10 sets the score to 0. The clamp branch also handles the
    /// equal case, which gives 0 either way.
    /// </summary>
    public void decreaseScore(int sc)
    {
        if (gainedCoins > sc)
        {

            gainedCoins = (gainedCoins - sc);
            displayScoreText.text = gainedCoins.ToString()+"/"+oneStarTarget.ToString();
            fillCoinsprogress(gainedCoins);
        }
        else
        {

            gainedCoins = 0;
            displayScoreText.text = gainedCoins.ToString()+"/"+oneStarTarget.ToString();
            fillCoinsprogress(gainedCoins);
        }
    }

	public void fillCoinsprogress(int currentCoins)
	{
         fillStarProgrees(oneStarFiller,currentCoins,oneStarTarget);
	}

	/// <summary>
	/// Float division avoids integer truncation; Image.fillAmount is clamped to 0 to 1, so a score
	/// above the target shows a full bar.
	/// </summary>
	public void fillStarProgrees(UnityEngine.UI.Image progressImage, float currentCoins, float targetCoins)
	{
		progressImage.fillAmount = currentCoins / targetCoins;
	}

	#region Shop and Farm Jumping
	/// <summary>
	/// Only the canvas whose CanvasGroup blocks raycasts receives input; currentPopUp must be
	/// assigned or this throws.
	/// </summary>
	public void jumpToShop()
	{
		fruitCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		shopCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		currentPopUp.SetActive(false);
	}

	public void jumpToFarm()
	{
		fruitCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		shopCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = false;
	}
	#endregion
	/// <summary>
	/// Clears customers and collects their coins first, so gainedCoins is final before the target
	/// check. If the target is missed, the game is paused but timeScale is set back to 1 so the
	/// pop-up's scale tween can play, while isGamePaused keeps the countdown frozen.
	/// </summary>
	public void check3CustmerNeed()
	{        
        FruitShop.instance.MoveAllCustomerToOutShop();
        FruitShop.instance.collectAllCoins();
        if (gainedCoins >= db.levelTarget)
        {
			pauseButton.SetActive(false);
            isGameOver = true;
            starsChecking();
            FruitGameUI.instance.checkIslevelSuccess();
        }
        else
        {
            pauseGameTime();
            Time.timeScale = 1;
            threeCustomerCount.text="You have: "+PlayerPrefs.GetInt("ThreeCustomers");
            cus3AddPanel.transform.GetChild(0).transform.localScale = Vector3.zero;
            switchGameScene();
            cus3AddPanel.SetActive(true);
            iTween.ScaleTo(cus3AddPanel.transform.GetChild(0).gameObject,iTween.Hash("scale",Vector3.one,"time",1f,"easetype","easeinoutback","islocal",true));
        }
		
	}

	/// <summary>
	/// Spends one stored "three customers" use, resets FruitShop's counters for three more
	/// customers, and resumes, which moves levelEndDate past the time spent on the pop-up. With no
	/// uses left, it opens the purchase panel instead.
	/// </summary>
	public void Add3Customers()
	{
		if(PlayerPrefs.GetInt("ThreeCustomers") > 0 )
		{
			PlayerPrefs.SetInt("ThreeCustomers",PlayerPrefs.GetInt("ThreeCustomers")-1);
			PlayerPrefs.Save();
			FruitShop.instance.levelCustomers = 3;
			FruitShop.instance.totalCustomersCount = 3;
			FruitShop.instance.enableWaitCustomer();
			FruitShop.instance.curCustomers = 0;
			FruitShop.instance.productId =0;
			resumeGameTime();
			cus3AddPanel.SetActive(false);
		}
		else
		{
			purchaseCustomersPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Trades 3 gems for 3 uses; for example, 5 gems become 2 and the counter rises by 3. With
	/// fewer than 3 gems, only the error pop-up opens.
	/// </summary>
	public void purchaseCustomers()
	{
        int gems = PlayerPrefs.GetInt("TotalGems");
        if(gems >= 3)
        {
            gems -= 3;
            PlayerPrefs.SetInt("TotalGems",gems);
            PlayerPrefs.SetInt("ThreeCustomers",PlayerPrefs.GetInt("ThreeCustomers")+3);
            PlayerPrefs.Save();
            threeCustomerCount.text="You have: "+PlayerPrefs.GetInt("ThreeCustomers");
            purchaseCustomersPanel.SetActive(false);
        }
        else
        {
			gemsErrorPopup.SetActive(true);
        }
	}

	#region 30secBonus

	/// <summary>
	/// Swaps to the second camera and routes input to the shop canvas so the offer panels are
	/// visible and clickable.
	/// </summary>
	public void switchGameScene()
	{
		mainCamera.gameObject.SetActive(false);
		secondCamera.gameObject.SetActive(true);
		jumpToShop();
	}

	/// <summary>
	/// Reached from the countdown when time is up. Meeting the target ends the level at once.
	/// Otherwise the game pauses with timeScale restored to 1 for the tween, and the extension
	/// offer is shown.
	/// </summary>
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
            timeBonusCount.text="You have: "+PlayerPrefs.GetInt("ThirtySeconds");
            switchGameScene();
            add30secPanel.transform.GetChild(0).transform.localScale = Vector3.zero;
            add30secPanel.SetActive(true);
            iTween.ScaleTo(add30secPanel.transform.GetChild(0).gameObject,iTween.Hash("scale",Vector3.one,"time",1f,"easetype","easeinoutback","islocal",true));
        }
	}

	/// <summary>
	/// Unlike resumeGameTime, this sets the end time to exactly 30 seconds from now instead of
	/// shifting it. Raising lvlReqSeconds keeps the bars proportional: a 120-second level becomes
	/// 150, so the bar restarts at 30/150 = 0.2.
	/// </summary>
	public void add30Seconds()
	{
		if(PlayerPrefs.GetInt("ThirtySeconds") > 0 )
		{
         
			PlayerPrefs.SetInt("ThirtySeconds",PlayerPrefs.GetInt("ThirtySeconds")- 1);
			PlayerPrefs.Save();
			GameSoundController.instance.unpassSounds();
			Time.timeScale = 1;
			isGamePaused = false;
			levelEndDate = DateTime.Now.AddSeconds(30);
			lvlReqSeconds = lvlReqSeconds + 30f;
            resumeCustomersTime();
            FruitController.instance.resumeFruitTime();
			add30secPanel.SetActive(false);
		}
		else
		{
			purchaseTimePanel.SetActive(true);
		}
	}

	/// <summary>
	/// Same exchange as purchaseCustomers: 3 gems buy 3 thirty-second extensions.
	/// </summary>
	public void purchseTime()
	{
        int gems = PlayerPrefs.GetInt("TotalGems");
        if(gems >= 3)
        {
            gems -= 3;
            PlayerPrefs.SetInt("TotalGems",gems);
            PlayerPrefs.SetInt("ThirtySeconds",PlayerPrefs.GetInt("ThirtySeconds")+3);
            PlayerPrefs.Save();
            timeBonusCount.text="You have: "+PlayerPrefs.GetInt("ThirtySeconds");
            purchaseTimePanel.SetActive(false);
        }
        else
        {
			gemsErrorPopup.SetActive(true);
        }
	}

	#endregion

	/// <summary>
	/// Declines the offer: customer and fruit timers resume, then beforeGameOverSteps ends the
	/// level.
	/// </summary>
	public void closePopUp()
	{
		Time.timeScale = 1;
		isGamePaused = false;
        resumeCustomersTime();
        FruitController.instance.resumeFruitTime();
		beforeGameOverSteps();
	}

	/// <summary>
	/// Setting isGameOver stops the countdown coroutine, and isGamePaused is also set so no other
	/// path treats the level as running. Customers leave and coins are collected before stars are
	/// counted.
	/// </summary>
	public void beforeGameOverSteps()
	{
		isGameOver = true;
		isGamePaused = true;
		fruitShop.MoveAllCustomerToOutShop();
		fruitShop.collectAllCoins();
        pauseButton.SetActive(false);
		starsChecking();
		FruitGameUI.instance.checkIslevelSuccess();
	}

	/// <summary>
	/// A positive FruitShop.levelCustomers counts as one more missed customer. When the target is
	/// missed, totalStarsGained is left at its current value. Example: 120 coins against a target
	/// of 100 with one miss gives 2 stars.
	/// </summary>
	public void starsChecking()
	{
        if(FruitShop.instance.levelCustomers > 0)
        {

    		noOfCustomerMissed++;
        }
		if(gainedCoins >= db.levelTarget)
		{
			isTargetReached = true;
			isTimeReached = true;
			totalStarsGained = 2;
		}
		// This check runs after the target check, so totalStarsGained is 3 when the target is
		// reached and noOfCustomerMissed is zero.
		if(noOfCustomerMissed == 0 && isTargetReached)
		{
			isAllCustomerServed = true;
			totalStarsGained = 3;
		}
	}

	/// <summary>
	/// Drops any dragged object and switches to the shop view before the in-app purchase button
	/// state is refreshed.
	/// </summary>
	public void doGameOverOperations()
	{
		destroyHandObject();
		mainCamera.gameObject.SetActive(false);
		secondCamera.gameObject.SetActive(true);
		instance.jumpToShop();
		InApp.chekNoAddsButton();
	}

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

    #region Fruit Updation

             /// <summary>
             /// Removes fully upgraded entries, then collects the indexes the player can afford.
             /// The cheapest-state search starts at 5 and uses a strict less-than, so ties keep the
             /// earliest index. Example: states [2,0,1] with indexes 0 and 2 affordable pick index
             /// 2 (state 1). If nothing is affordable, a random index is shown; Random.Range
             /// excludes its upper bound.
             /// </summary>
             public void chekctUpdateItem()
    {
		db.fetchShopUpdateDetails();
		removeFullyUpdateItems();
		
	    if(updateNames.Count == 0)
		{
			return;
		}
		totalCoins = PlayerPrefs.GetInt("TotalCoins");
		totalGems = PlayerPrefs.GetInt("TotalGems");

		// Replaced by the array each db call returns: [0] is the coin cost and [1] the gem cost.
		int[] check = new int[2];
		for(int i = 0; i < updateNames.Count; i++)
		{
			check =  db.getUpdatedItemCoinsAndGems(updateNames[i],updateState[i]);
			reqUpdateCoins = check[0];
			reqUpdateGems = check[1];

			if(check[0] <= totalCoins && check[1] <= totalGems)
			{
				print("1");
				readytoUpdateItems.Add(i);
			}
		}

		if(readytoUpdateItems.Count > 0)
		{
		  int least = 5;
		  // cur starts at 0, so if no ready item has a state below 5, entry 0 is shown.
		  int cur = 0; 
		  for(int j=0; j < readytoUpdateItems.Count; j++)
          {
              if(updateState[readytoUpdateItems[j]] < least)
              {
                  least = updateState[readytoUpdateItems[j]];
				  cur = readytoUpdateItems[j];
				  print("ss"+readytoUpdateItems[j]);
              }
          }
		  print("Ready Item Name is"+updateNames[cur]+"Is ready to Update");
          assaignInformation(updateNames[cur],updateState[cur]);

		}
		else
		{
			int indexNo = UnityEngine.Random.Range(0,updateNames.Count);

			print("Ready Item Name is"+updateNames[indexNo]+"Is ready to Update");

            assaignInformation(updateNames[indexNo],updateState[indexNo]);
		}
		updatePanel.SetActive(true);
        donePanel.SetActive(false);
		 rotateFx(fx,newUpdateImage.gameObject);
    }

	/// <summary>
	/// Costs are stored whatever the state, but the title and image change only for states 0 to 2
	/// and for the listed IDs. Any other case keeps the previous text and sprite. Some sprites are
	/// loaded by name plus state from asset bundle 3, and others are indexed from the inspector
	/// arrays.
	/// </summary>
	public void assaignInformation( string butonId, int state )
	{
        int[] neededValue =  db.getUpdatedItemCoinsAndGems(butonId,state);
        reqCoins.text = neededValue[0].ToString();
        reqGems.text = neededValue[1].ToString();

        reqUpdateGems = neededValue[1];
        reqUpdateCoins = neededValue[0];
        
        currentButtonID = butonId;
        if(state < 3)
        {


            switch(butonId)
            {
                case "AppleTree":
                informationTitleText.text = "Apple Trees";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("AppleTreeUpdate"+state);
                break;

                case "TPlacing":
                informationTitleText.text = "Table";
                newUpdateImage.sprite = TPlacingSprites[state];
                break; 

                case "SaladBowls":
                informationTitleText.text = "Salad Bowls";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("BowlUpdate"+state);
                break;

                case "CuttingPlate":
                informationTitleText.text = "Cutter Plate";
                newUpdateImage.sprite = cuttingPlateSprites[state];
                break;

                case "MangoTree":
                informationTitleText.text = "Mango Trees";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("MangoTreeUpdate"+state);
                break;

                case "JuiceMachine":
                informationTitleText.text = "Juice Machine";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("JuiceMachineUpdate"+state);
                break;

                case "JuiceGlass":
                informationTitleText.text = "Juice Glass";
                newUpdateImage.sprite = juiceGlassSprites[state];
                break;

                case "GrapesTree":
                informationTitleText.text = "Grapes Trees";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("GrapeTreeUpdate"+state);
                break;

                case "BqSticks":
                informationTitleText.text = "BBQ Stick Place";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("StickPlate"+state);
                break;

                case "BqGrills":
                informationTitleText.text = "BBQ Grills";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("GrillUpdate"+state);
                break;

                case "BqPlates":
                informationTitleText.text = "BBQ Plates";
                newUpdateImage.sprite = bqPlatesSprites[state];
                break;

                case "CakeMachine":
                informationTitleText.text = "Cake Machine";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("OvenUpdate"+state);
                break;

                case "BananaTree":
                informationTitleText.text = "Banana Trees";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("BananaTreeUpdate"+state);
                break;

                case "BerrysTree":
                informationTitleText.text = "Berrys Trees";
                newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>("BerryUpdate"+state);
                break;

                case "WaterBottle":
                informationTitleText.text = "Water Bottle";
                newUpdateImage.sprite = waterBottleSprites[state];
                break;


            }

        }
}

	/// <summary>
	/// Balances are reloaded before the check because the cached totals may be stale. On success,
	/// the cost is deducted, the ShopUpdate state is raised by one, and the new state is mirrored
	/// into the item's own table. Tree upgrades instead unlock the first free plant slot. Example
	/// for TPlacing: state 1 becomes 2 and NoOfUnlocked for Table is set to 3.
	/// </summary>
	public void updateItem()
	{
		totalCoins = PlayerPrefs.GetInt("TotalCoins");
		totalGems = PlayerPrefs.GetInt("TotalGems");

		if(checkCoinsAndGemsHaving())
		{
            updatePanel.SetActive(false);
            donePanel.SetActive(true);
            updateCoinsGems();
			int state  = 0;
            switch(currentButtonID)
            {
                case "AppleTree":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name","AppleTree");
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","AppleTree",state);
				int appleTreeId = returnPlantId("Apple");
				db.setUpdateStatusOfAnimal("Trees","Unlock","TreeName","Apple","Id",appleTreeId,1);
                break;

                case "TPlacing":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfItem("Unlock","NoOfUnlocked","ItemName","Table",state+1);
                break;

                case "SaladBowls":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name","SaladBowls");
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","SaladBowls",state);
				db.setUpdateStatusOfItem("Items","Status","ItemName","SaladBowls",state);
                break;

                case "CuttingPlate":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfItem("Items","Status","ItemName",currentButtonID,state);
                break;

                case "MangoTree":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				 int treeId = returnPlantId("Mango");
				db.setUpdateStatusOfAnimal("Trees","Unlock","TreeName","Mango","Id",treeId,1);
                break;

                case "JuiceMachine":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfItem("Items","Status","ItemName",currentButtonID,state);
                break;

                case "JuiceGlass":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfItem("Items","Status","ItemName",currentButtonID,state);
                break;

                case "GrapesTree":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfAnimal("Trees","Unlock","TreeName","Grape","Id",returnPlantId("Grape"),1);
                break;

                case "BqSticks":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfItem("Items","Status","ItemName",currentButtonID,state);
                break;

                case "BqGrills":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfItem("Items","Status","ItemName",currentButtonID,state);
                break;

                case "BqPlates":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfItem("Items","Status","ItemName",currentButtonID,state);
                break;

                case "CakeMachine":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfItem("Items","Status","ItemName",currentButtonID,state);
                break;

                case "BananaTree":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				int bananaFreeId = returnPlantId("Banana");
				db.setUpdateStatusOfAnimal("Trees","Unlock","TreeName","Banana","Id",bananaFreeId,1);
                break;

                case "BerrysTree":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfAnimal("Trees","Unlock","TreeName","Berrys","Id",returnPlantId("Berrys"),1);
                break;

                case "WaterBottle":
				state =  db.getCurrentStatusOfItem("ShopUpdate","State","Name",currentButtonID);
				state++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID,state);
				db.setUpdateStatusOfItem("Items","Status","ItemName",currentButtonID,state);
                break;
            }
         
		}
	}

	/// <summary>
	/// Maps 2 to 3, 3 to 4 and 4 to 6; any other input returns 0.
	/// </summary>
	public int reTurnTableUpdate(int current)
	{
		if(current == 2)
		{
			return 3;
		}
		else if(current == 3)
		{
			return 4;
		}
		else if(current == 4)
		{
			return 6;
		}
		return 0;
	}

	/// <summary>
	/// Removes the first WaterBottle entry from both lists at the same index so the parallel lists
	/// stay aligned.
	/// </summary>
	public void removeFullyUpdateItems()
	{
		if(updateNames.Contains("WaterBottle"))
		{
			int pos = updateNames.IndexOf("WaterBottle");
			updateNames.RemoveAt(pos);
			updateState.RemoveAt(pos);
		}
	}
	/// <summary>
	/// Gems are checked first, so when both are short only the gem error pop-up opens. It compares
	/// against the cached totals, so callers refresh them beforehand.
	/// </summary>
	public bool checkCoinsAndGemsHaving()
	{
        bool proceed = false;

		if(reqUpdateGems <= totalGems)
		{
			proceed = true;
		}
		else
		{
			proceed = false;
           gemsErrorPopup.SetActive(true);
		   return proceed;
		}
        if(reqUpdateCoins <= totalCoins)
		{
			proceed = true;
		}
		else
		{
			proceed = false;
           coinsErrorPopup.SetActive(true);
		   return proceed;
		}

        return proceed;
	}

    /// <summary>
    /// No negative check here; it relies on checkCoinsAndGemsHaving having passed for the same
    /// costs.
    /// </summary>
    public void updateCoinsGems()
    {
        totalGems -= reqUpdateGems;
		PlayerPrefs.SetInt("TotalGems",totalGems);
        totalCoins -= reqUpdateCoins;
		PlayerPrefs.SetInt("TotalCoins",totalCoins);

		FruitGameUI.instance.displayTotaCoinsAndGems();
		PlayerPrefs.Save();

    }

    /// <summary>
    /// Spins the effect a full turn every 10 seconds on a loop and pulses the image every 3
    /// seconds, both without end.
    /// </summary>
    public void rotateFx(GameObject fx, GameObject display)
    {
        iTween.RotateAdd(fx,iTween.Hash("z",-360,"islocal",true, "time",10f,"easetype","linear","looptype","loop"));
        iTween.PunchScale(display, iTween.Hash("x",0.1f, "y", -0.2f,"z",0f, "time", 3f, "looptype", "loop"));
    }

    #endregion
    #region Fade

        /// <summary>
        /// The target needs a CanvasGroup; speed is alpha lost per second.
        /// </summary>
        public void doDisable(GameObject disablePanel,float speed)
    {
        StartCoroutine(startDisable(disablePanel,speed));
    }

    /// <summary>
    /// Uses Time.deltaTime, so with timeScale 0 the fade stalls. Alpha is snapped to exactly 0 once
    /// it drops below 0.05, then the panel is deactivated. Example: speed 2 from alpha 1 takes
    /// about 0.5 seconds.
    /// </summary>
    IEnumerator startDisable(GameObject disablePanel, float speed)
    {
        while(disablePanel.GetComponent<CanvasGroup>().alpha >= 0.05)
        {
            disablePanel.GetComponent<CanvasGroup>().alpha -= Time.deltaTime*speed;
            yield return 0;
        }
        disablePanel.GetComponent<CanvasGroup>().alpha = 0;
        disablePanel.SetActive(false);
        yield return 0;
    }

        #endregion

     /// <summary>
     /// Checks plant slots 0 to 3 and returns the first whose status is 0. When none is 0 it also
     /// returns 0, which looks the same as finding slot 0 free.
     /// </summary>
     public int returnPlantId(string name)
     {
       int status =0;

        for(int i=0; i <= 3; i++)
        {
         status =  db.getCurrentStatusOfPlant(name,  i);
         if(status == 0)
         {
             print("Free Plant id is"+i);
             return i;
         }
        }
        return 0;
     }

}
