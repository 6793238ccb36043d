/*
 * Runs one level of the animal shop game and the upgrade offer that follows it. A per-frame
 * coroutine counts down to a wall-clock deadline and drives two timer bars. At zero it either ends
 * the level, when the coin target is met, or pauses and offers 30 extra seconds. Pause and resume
 * reach every active customer and the animal controller, and coin, gem and bonus balances live in
 * PlayerPrefs keys. The upgrade flow fills parallel name/state lists from the database, offers one
 * item, then charges for it and advances that item's state in the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class AnimalShopGamemanager : MonoBehaviour
{
	public AnimalShopDBMS 		db;
	public AnimalShop 			animalShop;
	public AnimalController 	anmlCtrl;
	public AnimalUnlock		 	anmlUnlock;
	public InApp_NoAds 			InApp;
	public NativeAdds 			nativeAdds;

	/// <summary>
	/// Set in Awake and used by other scripts to reach this manager; doDisable-style helpers and
	/// game-over code also call through it.
	/// </summary>
	public static 	AnimalShopGamemanager 	instance;
	public Camera 					mainCamera;
	public Camera 					secondCamera;
	public GameObject 				farmCanvas;
	public GameObject 				shopCanvas;
	public GameObject 				targetPopUpPanel;
	public GameObject               coinsParent;
	public bool 					isGameOver;
	public bool 					isGameStarted;
	public bool 					isGamePaused;
	public bool 					isTargetReached;
	public bool 					isAllCustomerServed;
	public bool						isTimeReached;
	public GameObject 				fallingCoins;
	public GameObject               coinsBar;
	public GameObject               coinsTarget;
	public GameObject 				jumpToFarmButton;
	public GameObject 				jumpToShopButton;
	public GameObject 				pauseButton;
	public GameObject 				inHandObject;
	public GameObject               cowFeedPopUp;
	public GameObject 				henFeedPopUp;
	public GameObject 				sheepFeedPopUp;
	public GameObject               fishPopUp;
    public GameObject               animalStatusPopUp;
    public GameObject 				pausePopUp;
	public GameObject 				currentPopUp;
	public GameObject 				storageErrorPopUp;
    /// <summary>
    /// Wall-clock moment of the last pause; resumeGameTime pushes levelEndDate forward by the time
    /// elapsed since then, so paused time is not charged to the level.
    /// </summary>
    public System.DateTime gamePauseDate;

	public GameObject 				displayCollectText;
	public Text 					displayScoreText;
    [Space]

    public int 					noOfCustomerMissed;
	public int 					gainedCoins;
	public int 					totalStarsGained;
	public Image 				oneStarFiller;
	public int 					oneStarTarget;
    private TimeSpan tsp;
    private DateTime date2;
    private DateTime date;
    /// <summary>
    /// The countdown compares levelEndDate with DateTime.Now, which Time.timeScale does not slow
    /// down, so every pause has to shift this deadline by hand.
    /// </summary>
    public DateTime levelStartDate;
    public DateTime levelEndDate;
    public DateTime gameResumeDate;
    private TimeSpan levelTimeSpan;
    /// <summary>
    /// Denominator of both timer bars; it starts as db.levelTime and add30Seconds grows it by 30
    /// for each bonus used.
    /// </summary>
    public float lvlReqSeconds;
    /// <summary>
    /// Seconds left, truncated toward zero by the int cast (12.7 becomes 12, -0.4 becomes 0);
    /// updated only on unpaused frames.
    /// </summary>
    public int currentConsumeTime;

	public Image shopLeveltimeFiller;                   
	public Image farmLevelTimeFiller;
    [Space]
	public Image 			 		loader;
	public GameObject 				table;
    public GameObject               logoLodingPanel;
    public Button newGameButton;
    [Space]

	public GameObject               AnimalFx;
	public GameObject 				displayImage;

    [Header("CowLevelTargets")]
    public Sprite[] cowSprites;
	public Sprite[] TPlacingSprites;
    public Sprite[] milkShakeSprite;
	public Sprite[] glassSprite;
	public Sprite[] mangoSprite;
	public Sprite[] strawberrySprites;
	public Sprite[] blueberrySprites;
	public Sprite[] iceMachineSprites;
	public Sprite[] coneSprites;
	public Sprite[] vanillaSprites;
	public Sprite[] chocolateSprite;
    [Header("HenLevelTargets")]
    public Sprite[] henSprites;
	public Sprite[] pansSprites;
	public Sprite[] platesSprites;
    [Header("SheepLevelTargets")]
    public Sprite[] sheepSprites;
	public Sprite[] sewingSprites;
	public Sprite[] shirtsSprite;
    [Header("fishhTargets")]
    public Sprite[] fishSprite;
    public Sprite[] fishTable;
    [Space]

    public GameObject               updatePanel;
	public GameObject 				donePanel;
	public Image 					newUpdateImage;
	public GameObject 				fx;
	public Text 					informationTitleText;
	public Text 					reqCoins;
	public Text 					reqGems;
	public string 					currentButtonId;

	public GameObject               coinsErrorPopup;
	public GameObject               gemsErrorPopup;
	public GameObject               coinsPanel;
	public GameObject               gemsPanel;
	public Text 					threeCustomerCount;
	public Text						timeBonusCount;
	public GameObject 				cus3AddPanel;
	public GameObject 				add30secPanel;
	public GameObject               purchaseCustomersPanel;
	public GameObject               purchaseTimePanel;
	public int 						reqUpdateCoins;
	public int 						reqUpdateGems;
	public int 						totalCoins;
	public int 						totalGems;

	private static Dictionary < string, int > mj;
	private static Dictionary < string, int > mk;
	
	/// <summary>
	/// chekctUpdateItem clears these and reads them straight after db.fetchShopUpdateDetails(), so
	/// that call is what fills them.
	/// </summary>
	public List<string>updateNames = new List<string>();
	public List<int>updateState = new List<int>();

	/// <summary>
	/// Holds indexes into updateNames/updateState, not names, for the items the player can
	/// currently afford.
	/// </summary>
	public List<int>readytoUpdateItems = new List<int>();

	void Awake()
	{
		// Assigned in Awake so the instance is in place before any Start in the scene runs.
		instance = this;
	}
	/// <summary>
	/// Notifications are cancelled before re-registering so earlier ones are not left pending; the
	/// countdown coroutine starts here but stays idle until isGameStarted is set.
	/// </summary>
	void Start ()
	{
        Notification.instance.cancelShopNofications();
        Notification.instance.registerShopNotifications("AnimalShop");
        StartCoroutine(updateCoroutine());
        newGameButtonClick(newGameButton);
    }

	/// <summary>
	/// Loops once per frame until isGameOver. While the 30-second offer is open, pauseGameTime has
	/// set isGamePaused, so check30SecNeed is not called again on every frame.
	/// </summary>
	IEnumerator updateCoroutine()
    {
        while (!isGameOver)
        {
            if (isGameStarted && !isGameOver && !isGamePaused)
            {
                // Example: with a 90-second level and 60 seconds gone, the span is 30 seconds and
                // both bars show 30/90, about 0.33.
                levelTimeSpan = levelEndDate - DateTime.Now;
                levelTimeFiller (levelTimeSpan.TotalSeconds);
                currentConsumeTime = (int)levelTimeSpan.TotalSeconds;
                // At or below zero this ends the level (beforeGameOverSteps sets isGameOver, which
                // also ends this loop) or pauses it while the 30-second offer is open.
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
    /// The target popup fades at speed 2, about half a second from full alpha. The countdown is
    /// armed only when showUnlockPanel returns true; otherwise isGameStarted stays false here and
    /// the coroutine keeps idling.
    /// </summary>
    public void gameStart()
    {
        GameSoundController.instance.playBGM();
        doDisable(targetPopUpPanel, 2f);
        oneStarTarget   				= db.levelTarget;
		lvlReqSeconds   				= db.levelTime;
		bool makeCustomerActive			= anmlUnlock.showUnlockPanel (db.currentPlayingLevel);
		if (makeCustomerActive) 
		{
			enableCustomers ();
		}
    }

	/// <summary>
	/// levelFailedNextButton runs synchronously up to its first yield and sets "RHome" to 2, so the
	/// SetInt below overwrites it and 0 is the value left when the scene changes.
	/// </summary>
	public void homeButton()
	{
        GameSoundController.instance.unpassSounds();
		Time.timeScale 					= 1;
        levelFailedNextButton();
        PlayerPrefs.SetInt("RHome", 0);
    }

	public void storageButtn()
	{
    }
    
	/// <summary>
	/// timeScale goes back to 1 first because replayGame waits with WaitForSeconds, which uses
	/// scaled time and would never finish while the game is frozen at 0.
	/// </summary>
	public void reload()
	{
        GameSoundController.instance.unpassSounds();
		Time.timeScale 					= 1;
		saveToDatabase 					();
		StartCoroutine 					(replayGame ());
    }

	public void nextButtonClicked()
	{
		Time.timeScale 			        = 1;
		saveToDatabase 			        ();
		PlayerPrefs.SetInt 		        ("RHome", 2);
		StartCoroutine 			        (returnToHomeScene ());
    }

	public void levelFailedNextButton()
	{
		Time.timeScale 			= 1;
		saveToDatabase 			();
		PlayerPrefs.SetInt 		("RHome", 2);
		StartCoroutine 			(returnToHomeScene ());
    }

	/// <summary>
	/// Shows the loading panel for 6 seconds of scaled time, then loads build index 0 with
	/// activation held back. Unity stops progress at 0.9 while activation is off, so dividing by
	/// 0.9 maps it onto 0..1 for the loader; a progress of 0.45 fills it halfway. Once 0.9 is
	/// reached it waits one more second and lets the scene activate.
	/// </summary>
	public IEnumerator returnToHomeScene()
	{
        Caching.CleanCache();
        GC.Collect();
		Time.timeScale 			= 1;
		table.SetActive (false);
        logoLodingPanel.SetActive(true);
        GameSoundController.instance.playLoadingSound();
        yield return new WaitForSeconds (6);
        AsyncOperation ao = SceneManager.LoadSceneAsync (0);
		ao.allowSceneActivation = false;
		while (!ao.isDone)
		{
			float progress 		= Mathf.Clamp01(ao.progress / .9f);
			loader.fillAmount 	= progress ;
			if (ao.progress >= 0.9f)
			{
				yield return new WaitForSeconds (1);
				ao.allowSceneActivation 	= true;
			}
			yield return null;
		}
    }
	/// <summary>
	/// Same loading sequence as returnToHomeScene, but it reloads the active scene's own build
	/// index to restart the level and does not clear the cache or force a collection.
	/// </summary>
	public IEnumerator replayGame()
	{  
		table.SetActive (false);
        logoLodingPanel.SetActive(true);
        GameSoundController.instance.playLoadingSound();
        yield return new WaitForSeconds (6);
        AsyncOperation ao = SceneManager.LoadSceneAsync (SceneManager.GetActiveScene ().buildIndex);
		ao.allowSceneActivation = false;
		while (!ao.isDone)
		{
			float progress 			= Mathf.Clamp01 (ao.progress / .9f);
			loader.fillAmount 		= progress ;
			if (ao.progress >= 0.9f)
			{
				yield return new WaitForSeconds (1);
				ao.allowSceneActivation 	= true;
			}
			yield return null;
		}
    }

	/// <summary>
	/// timeScale 0 freezes scaled time and physics, but the wall-clock deadline keeps running, so
	/// the pause moment is recorded for resumeGameTime to subtract later.
	/// </summary>
	public void pauseGameTime()
	{
        GameSoundController.instance.passSounds();
		Time.timeScale 			= 0;
		isGamePaused 			= true;
        gamePauseDate               = System.DateTime.Now;
        pauseCustomersTime		();
		anmlCtrl.pauseAnimalTime ();
    }
    
	/// <summary>
	/// Example: paused at 12:00:00 and resumed at 12:00:20, the deadline moves 20 seconds later. It
	/// moves only after the level has started, since levelEndDate is set in enableCustomers.
	/// </summary>
	public void resumeGameTime()
	{
        GameSoundController.instance.unpassSounds();
        Time.timeScale          = 1;
        isGamePaused            = false;
        TimeSpan ts             = DateTime.Now - gamePauseDate;
        if (isGameStarted)
        {
            levelEndDate        = levelEndDate.AddSeconds(ts.TotalSeconds);
        }
        resumeCustomersTime		();
        anmlCtrl.resumeAnimalTime ();
    }

    public void destroyHandObject()
	{
		if (inHandObject != null)
		{
			Destroy (inHandObject);
		}		
    }

	/// <summary>
	/// ToArray takes a snapshot of the active list before looping. Every entry needs an
	/// AnimalCustomerController, because GetComponent returns null otherwise and the call would
	/// throw.
	/// </summary>
	public void pauseCustomersTime()
	{
        GameObject[] customers  = AnimalShop.instance.totalActiveCustomers.ToArray();
        for (int i = 0; i < customers.Length; i++)
        {
            customers[i].GetComponent<AnimalCustomerController>().pauseCutomerTime();
        }
    }

	public void resumeCustomersTime()
	{
        GameObject[] customers  = AnimalShop.instance.totalActiveCustomers.ToArray();
        for (int i = 0; i < customers.Length; i++)
        {
            customers[i].GetComponent<AnimalCustomerController>().resumeCustomerTime();
        }
    }

    public void saveToDatabase()
    {
        anmlCtrl.saveDataBase();
    }

	/// <summary>
	/// Sets the wall-clock deadline from db.levelTime; setting isGameStarted is what lets
	/// updateCoroutine begin counting.
	/// </summary>
	public void enableCustomers()
	{
        levelStartDate                  = System.DateTime.Now;
		levelEndDate					= levelStartDate.AddSeconds(db.levelTime);
		isGameStarted 				    = true;
		animalShop.startCreatingCustomer ();
    }

    /// <summary>
    /// Shows the share of time remaining: 45 of 90 seconds gives 0.5. Past the deadline the value
    /// goes negative, and Image.fillAmount clamps it to 0.
    /// </summary>
    public void levelTimeFiller(double currentValue)
    {
        shopLeveltimeFiller.fillAmount              = (float)currentValue / lvlReqSeconds;
        farmLevelTimeFiller.fillAmount              = (float)currentValue / lvlReqSeconds;
    }

	/// <summary>
	/// Adds this level's gainedCoins to the stored total and returns the new sum; a second call
	/// adds them again. The local totalCoins hides the field, which this method leaves unchanged.
	/// </summary>
	public int updateCoins()
	{
		print("Gained coins");
		int totalCoins 				= PlayerPrefs.GetInt ("TotalCoins");
		totalCoins 					= totalCoins + gainedCoins;
		PlayerPrefs.SetInt 			("TotalCoins", totalCoins);
		return totalCoins;
    }

	/// <summary>
	/// Example: gainedCoins 40, sc 10 and target 100 gives the text "50/100" and a filler at 0.5.
	/// </summary>
	public void updateScore(int sc)
	{
		gainedCoins 				= gainedCoins + sc;
		displayScoreText.text 		= gainedCoins.ToString () + "/" + oneStarTarget.ToString ();
		fillCoinsprogress(gainedCoins);
    }

	/// <summary>
	/// The score never drops below zero: gainedCoins 5 with sc 8 becomes 0. When the two are equal,
	/// the else branch also gives 0.
	/// </summary>
	public void decreaseScore(int sc)
	{
		if(gainedCoins > sc)
		{
			gainedCoins 			= gainedCoins - sc;
			displayScoreText.text 	= gainedCoins.ToString()+"/"+oneStarTarget.ToString();
			fillCoinsprogress(gainedCoins);
		}
		else
		{
			gainedCoins 			= 0;
			displayScoreText.text 	= gainedCoins.ToString()+"/"+oneStarTarget.ToString();
			fillCoinsprogress(gainedCoins);
		}
    }

	public void fillCoinsprogress(int currentCoins)
	{
		fillStarProgrees (oneStarFiller, currentCoins, oneStarTarget);
    }

	/// <summary>
	/// Float division, so 150 of 100 gives 1.5, which fillAmount clamps to a full bar.
	/// </summary>
	public void fillStarProgrees (Image progressImage, float currentCoins, float targetCoins)
	{
		progressImage.fillAmount 	= currentCoins / targetCoins;
    }

	/// <summary>
	/// Both canvases stay visible; only which one receives raycasts is swapped. currentPopUp must
	/// be assigned, since it is closed here without a null check.
	/// </summary>
	public void jumpToShop()
	{
		{
			farmCanvas.GetComponent<CanvasGroup> ().blocksRaycasts 	= false;
			shopCanvas.GetComponent<CanvasGroup> ().blocksRaycasts 	= true;
			currentPopUp.SetActive (false);
		}
	}

	public void jumpToFarm()
	{
		{
			farmCanvas.GetComponent<CanvasGroup> ().blocksRaycasts 	= true;
			shopCanvas.GetComponent<CanvasGroup> ().blocksRaycasts 	= false;
		}
	}

	/// <summary>
	/// Clears the shop and collects the coins first, then compares against the target. If the
	/// target is met, it ends the level like beforeGameOverSteps but without setting isGamePaused.
	/// Otherwise it pauses the level and sets timeScale back to 1, so the scaled-time popup tween
	/// can play while isGamePaused keeps the countdown frozen.
	/// </summary>
	public void check3CustmerNeed()
	{
		AnimalShop.instance.MoveAllCustomerToOutShop ();
		AnimalShop.instance.collectAllCoins ();

		if (gainedCoins >= db.levelTarget) 
		{
			
			pauseButton.SetActive (false);
			isGameOver 						= true;
			starsChecking ();
			AnimalGameUI.instance.checkIslevelSuccess ();
		} 
		else 
		{
			pauseGameTime ();
			Time.timeScale 		= 1;
			threeCustomerCount.text = "You have: " + PlayerPrefs.GetInt ("ThreeCustomers");

            // The panel's first child starts at zero scale, so ScaleTo grows it to full size over
            // one second with an overshooting ease.
            cus3AddPanel.transform.GetChild(0).transform.localScale     = Vector3.zero;
            switchGameScene();
            cus3AddPanel.SetActive (true);
			iTween.ScaleTo (cus3AddPanel.transform.GetChild(0).gameObject,iTween.Hash("scale",Vector3.one,"time",1f,"easetype","easeinoutback","islocal",true));

        }
	}
    

	/// <summary>
	/// Spends one stored bonus to bring in three more customers and resets the shop's counters for
	/// them. resumeGameTime then shifts the deadline by the time spent on the popup. With no bonus
	/// left, the purchase panel opens on top and the offer panel stays open.
	/// </summary>
	public void Add3Customers()
	{
		if (PlayerPrefs.GetInt("ThreeCustomers") > 0) 
        {
			PlayerPrefs.SetInt ("ThreeCustomers", PlayerPrefs.GetInt ("ThreeCustomers") - 1);
			PlayerPrefs.Save ();
			AnimalShop.instance.levelCustomers 			= 3;
			AnimalShop.instance.totalCustomersCount 	= 3;
			AnimalShop.instance.enableWaitCustomer 	();

			AnimalShop.instance.curCustomers 			= 0;
			AnimalShop.instance.productId 				= 0;

			resumeGameTime ();
			cus3AddPanel.SetActive (false);
		} 
		else 
		{
			purchaseCustomersPanel.SetActive (true);
		}
	}
	/// <summary>
	/// Trades 3 gems for 3 bonuses and saves both keys: 5 gems and 0 bonuses become 2 gems and 3
	/// bonuses. With fewer than 3 gems, nothing changes and the gems error popup opens.
	/// </summary>
	public void purchaseCustomers()
	{
		int totalGemsCount 								= PlayerPrefs.GetInt ("TotalGems");
		if (totalGemsCount >= 3) 
		{
			totalGemsCount 								=  totalGemsCount - 3;
			PlayerPrefs.SetInt ("TotalGems", totalGemsCount);
			PlayerPrefs.SetInt ("ThreeCustomers", PlayerPrefs.GetInt ("ThreeCustomers")+3);
			PlayerPrefs.Save ();
			threeCustomerCount.text 					= "You have: " + PlayerPrefs.GetInt ("ThreeCustomers");
			purchaseCustomersPanel.SetActive (false);
		}
		else
		{
			gemsErrorPopup.SetActive (true);
		}
	}

	/// <summary>
	/// Switches to the second camera and the shop canvas, so the offer popups appear over the shop
	/// view.
	/// </summary>
	public void switchGameScene()
	{
		mainCamera.gameObject.SetActive (false);
		secondCamera.gameObject.SetActive (true);
		jumpToShop ();
	}

	/// <summary>
	/// Called by the countdown at zero. Meeting the target ends the level. Otherwise pauseGameTime
	/// sets isGamePaused, which stops further calls from the coroutine, and timeScale is put back
	/// to 1 so the popup tween runs.
	/// </summary>
	public void check30SecNeed()
	{
		if (gainedCoins >= db.levelTarget) 
		{
			beforeGameOverSteps ();
		} 
        else 
		{
			pauseGameTime ();
			Time.timeScale = 1;
			timeBonusCount.text = "You have: " + PlayerPrefs.GetInt ("ThirtySeconds");

			switchGameScene ();

            add30secPanel.transform.GetChild(0).transform.localScale = Vector3.zero;
			add30secPanel.SetActive (true);
			iTween.ScaleTo (add30secPanel.transform.GetChild(0).gameObject, iTween.Hash("scale",Vector3.one,"time",1f,"easetype","easeinoutback","islocal",true));

		}
	}
	/// <summary>
	/// Resumes without resumeGameTime, because the old deadline has already passed; instead the
	/// deadline becomes now plus 30 seconds. lvlReqSeconds grows by 30, so for a 90-second level
	/// the bars restart at 30/120 = 0.25.
	/// </summary>
	public void add30Seconds()
	{
		if (PlayerPrefs.GetInt ("ThirtySeconds") > 0) 
		{
			PlayerPrefs.SetInt ("ThirtySeconds", PlayerPrefs.GetInt ("ThirtySeconds")-1);
			PlayerPrefs.Save();
            GameSoundController.instance.unpassSounds();
            Time.timeScale 					= 1;
            isGamePaused 					= false;
            levelEndDate					= DateTime.Now.AddSeconds(30);
            lvlReqSeconds					= lvlReqSeconds + 30;
            resumeCustomersTime    			();
            anmlCtrl.resumeAnimalTime 		();
            add30secPanel.SetActive 		(false);
		} 
		else
		{
			purchaseTimePanel.SetActive (true);
		}
	}
	/// <summary>
	/// Same exchange as purchaseCustomers: 3 gems for 3 thirty-second bonuses, or the gems error
	/// popup when the player has fewer than 3 gems.
	/// </summary>
	public void purchseTime()
	{
		int totalGemsCount 					= PlayerPrefs.GetInt ("TotalGems");
		if (totalGemsCount >= 3) 
		{
			totalGemsCount 					=  totalGemsCount - 3;
			PlayerPrefs.SetInt ("TotalGems", totalGemsCount);
			PlayerPrefs.SetInt ("ThirtySeconds", PlayerPrefs.GetInt ("ThirtySeconds")+3);
			PlayerPrefs.Save ();
			timeBonusCount.text 			= "You have: " + PlayerPrefs.GetInt ("ThirtySeconds");
			purchaseTimePanel.SetActive (false);
		}
		else
		{
			gemsErrorPopup.SetActive (true);
		}
	}

	/// <summary>
	/// Declines the offer. Customers and animals are resumed before the level is ended, and
	/// beforeGameOverSteps sets isGameOver, which ends the countdown loop.
	/// </summary>
	public void closePopUp()
	{
		{	
			Time.timeScale 					= 1;
			isGamePaused 					= false;
			resumeCustomersTime 			();
			anmlCtrl.resumeAnimalTime 		();
			beforeGameOverSteps ();
		}
	}
	/// <summary>
	/// isGameOver is set first so the countdown cannot trigger another end check. Customers are
	/// sent out and coins collected before stars are scored and the success check runs.
	/// </summary>
	public void beforeGameOverSteps ()
	{
		isGameOver 						= true;
		isGamePaused 					= true;
		animalShop.MoveAllCustomerToOutShop ();
		animalShop.collectAllCoins ();

		pauseButton.SetActive (false);
		starsChecking ();
		AnimalGameUI.instance.checkIslevelSuccess ();
	}
	/// <summary>
	/// A customer counts as missed when levelCustomers is still above zero at the end. Reaching the
	/// target gives 2 stars; if nothing else sets totalStarsGained, it keeps its previous value.
	/// Example: target 100 and 120 gained gives 3 stars with no misses and 2 stars with one miss.
	/// </summary>
	public void starsChecking()
	{
		if (AnimalShop.instance.levelCustomers > 0) {
			noOfCustomerMissed++;
		}
		if (gainedCoins >= db.levelTarget) 
		{
			isTargetReached 			= true;
			isTimeReached 				= true;
			totalStarsGained 			= 2;
		}

		// Zero misses sets 3 stars only once the coin target above is reached.
		if (noOfCustomerMissed == 0 && isTargetReached) {
			isAllCustomerServed 		= true;
			totalStarsGained 			= 3;
		}
	}
   
	/// <summary>
	/// Drops whatever is held, switches to the second camera and the shop canvas, refreshes the
	/// no-ads button and hides the table.
	/// </summary>
	public void doGameOverOperations()
	{
        destroyHandObject ();
		mainCamera.gameObject.SetActive (false);
		secondCamera.gameObject.SetActive (true);
		instance.jumpToShop ();
        InApp.chekNoAddsButton();
        table.SetActive(false);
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

    /// <summary>
    /// Passes the purchase straight to the database component.
    /// </summary>
    public void buyGems(int no_Of_Gems)
    {
        db.buyGems(no_Of_Gems);
    }
    public void buyCoins(int no_Of_Coins)
    {
    }
    
    /// <summary>
    /// Adds the listener only when ReadAllPackages has an instance; calling this again adds one
    /// more listener to the same button.
    /// </summary>
    public void newGameButtonClick(Button newGameButton)
    {
        if (ReadAllPackages.Instance != null)
        {
            newGameButton.onClick.AddListener( ReadAllPackages.Instance.OpenNewGame);
        }
    }


    /// <summary>
    /// Charges nothing; it only picks an item to offer. Among affordable items it takes the lowest
    /// state below 5, and the first one wins a tie because the comparison is strict. Example:
    /// affordable indexes [1, 3] with states 2 and 1 pick index 3. With nothing affordable, it
    /// picks a random item. It returns early, leaving the panel closed, when the database gives no
    /// items.
    /// </summary>
    public void chekctUpdateItem()
    {
        // updateNames and updateState are treated as parallel lists, so the same index in each
        // refers to the same item. All three are filled afresh on each call.
        updateNames.Clear(); updateState.Clear(); readytoUpdateItems.Clear();
        db.fetchShopUpdateDetails();
        if (updateNames.Count == 0)
        {
            return;
        }
		totalCoins	        = PlayerPrefs.GetInt("TotalCoins");
		totalGems	        = PlayerPrefs.GetInt("TotalGems");
        int[] coinsAndGems  = new int[2];

        for (int i = 0; i< updateNames.Count; i++)
        {
            // Each entry's cost comes back as {coins, gems}; reqUpdateCoins/Gems are overwritten
            // on every pass and reset later by assaignInformation.
            coinsAndGems    = db.getUpdatedItemCoinsAndGems(updateNames[i], updateState[i]);
            reqUpdateCoins  = coinsAndGems[0];
            reqUpdateGems   = coinsAndGems[1];
			if (coinsAndGems[0] <= totalCoins && coinsAndGems[1] <= totalGems) 
			{
				print ("1");
				// The index of each affordable item is added.
				readytoUpdateItems.Add (i);

			} 
        }
    
        if (readytoUpdateItems.Count >0) 
        {
            int min = 5;
            int minIndex = 0;
            for (int i = 0; i < readytoUpdateItems.Count; i++)
            {
                if (updateState[readytoUpdateItems[i]] < min)
                {
                    min     = updateState[readytoUpdateItems[i]];
                    minIndex = readytoUpdateItems[i];
					print ("ss"+readytoUpdateItems[i]);
                }
            }
            print("Ready Item Name is"+updateNames [minIndex]+ "Is ready to Update");
            assaignInformation (updateNames [minIndex], updateState [minIndex]);
        }
        else 
        {
            // The int overload of Random.Range excludes its upper bound, so index runs from 0 to
            // Count-1.
            int index           = UnityEngine.Random.Range(0, updateNames.Count);
			print("Ready Item Name is"+updateNames [index]+ "Is ready to Update");
            assaignInformation(updateNames [index], updateState [index]);
        }
		updatePanel.SetActive (true);
		donePanel.SetActive (false);
		// Starts looping spin and punch tweens on the offer's effect and image each time an offer
		// is shown.
		rotateFx (fx, newUpdateImage.gameObject);
    }

	/// <summary>
	/// Reads the cost again and stores it in reqUpdateCoins/Gems and currentButtonId, which
	/// updateItem and checkCoinsAndGemsHaving use later. The state indexes the sprite arrays only
	/// when it is below 3, so each array needs 3 entries. An id with no matching case leaves the
	/// title and sprite as they were.
	/// </summary>
	public void assaignInformation(string butonId, int state)
	{
		int[] coinsAndGems 			= db.getUpdatedItemCoinsAndGems (butonId, state);
		reqCoins.text 				= coinsAndGems[0].ToString ();
		reqGems.text 				= coinsAndGems[1].ToString ();
		reqUpdateGems 				= coinsAndGems[1];
		reqUpdateCoins 				= coinsAndGems[0];
		currentButtonId 			= butonId;

        if(state < 3)
        {
            switch (butonId)
            {
                case "Cow": informationTitleText.text = "Cow";
                    newUpdateImage.sprite = cowSprites[state];
                    break;
                case "TPlacing": informationTitleText.text = "Table";
                    newUpdateImage.sprite = TPlacingSprites[state];
                    break;
                case "MilkShake": informationTitleText.text = butonId;
                    newUpdateImage.sprite = milkShakeSprite[state];
                    break;
                case "Glass": informationTitleText.text = butonId;
                    newUpdateImage.sprite = glassSprite[state];
                    break;
                case "Mango": informationTitleText.text = butonId;
                    newUpdateImage.sprite = mangoSprite[state];
                    break;
                case "Strawberry": informationTitleText.text = butonId;
                    newUpdateImage.sprite = strawberrySprites[state];
                    break;
                case "Blueberry": informationTitleText.text = butonId;
                    newUpdateImage.sprite = blueberrySprites[state];
                    break;
                case "IceCream": informationTitleText.text = butonId;
                    newUpdateImage.sprite = iceMachineSprites[state];
                    break;
                case "Cone": informationTitleText.text = butonId;
                    newUpdateImage.sprite = coneSprites[state];
                    break;
                case "Vanilla": informationTitleText.text = butonId;
                    newUpdateImage.sprite = vanillaSprites[state];
                    break;
                case "Chocolate": informationTitleText.text = butonId;
                    newUpdateImage.sprite = chocolateSprite[state];
                    break;
                case "Hen": informationTitleText.text = butonId;
                    newUpdateImage.sprite = henSprites[state];
                    break;
                case "Pans": informationTitleText.text = butonId;
                    newUpdateImage.sprite = pansSprites[state];
                    break;
                case "Plates": informationTitleText.text = butonId;
                    newUpdateImage.sprite = platesSprites[state];
                    break;
                case "Sheep": informationTitleText.text = butonId;
                    newUpdateImage.sprite = sheepSprites[state];
                    break;
                case "Sewing": informationTitleText.text = butonId;
                    newUpdateImage.sprite = sewingSprites[state];
                    break;
                case "Shirt": informationTitleText.text = butonId;
                    newUpdateImage.sprite = shirtsSprite[state];
                    break;
                case "Fish": informationTitleText.text = butonId;
                    newUpdateImage.sprite = fishSprite[state];
                    break;
                case "FishFry": informationTitleText.text = butonId;
                    newUpdateImage.sprite = fishTable[state];
                    break;
            }
        }
	}

	/// <summary>
	/// Reloads balances from PlayerPrefs, checks them against the cost stored by
	/// assaignInformation, and deducts it. It then reads the item's ShopUpdate state, adds one,
	/// writes it back, and mirrors the new state into a second table. Animals go through
	/// setUpdateStatusOfAnimal, Table/Pans/Plates go to Unlock, and the rest go to Items.
	/// </summary>
	public void updateItem()
	{
		totalCoins							= PlayerPrefs.GetInt ("TotalCoins");
		totalGems							= PlayerPrefs.GetInt ("TotalGems");
		if (checkCoinsAndGemsHaving ()) 
		{
			updatePanel.SetActive 	(false);
			donePanel.SetActive 	(true);
			updateCoinsGems 		();

			int currentStatus = 0;
			switch (currentButtonId)
			{
				case "Cow":	
							currentStatus = db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", "Cow");
							print ("Prev Status:"+currentStatus);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", "Cow", currentStatus);
							db.setUpdateStatusOfAnimal 			("Animals", "Unlock", "AnimalName", "Cow", "Id", currentStatus, 1);

							break;
				case "TPlacing":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus 						= currentStatus + 1;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							// The Table entry stores one more than the new state: a state of 1
							// becomes 2 in ShopUpdate and 3 in NoOfUnlocked.
							db.setUpdateStatusOfItem 			("Unlock", "NoOfUnlocked", "ItemName", "Table", currentStatus + 1);
							break;

				case "MilkShake":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", "MilkShake");
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", "MilkShake", currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", "MilkShake", currentStatus);
							break;

				case "Glass":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;
				case "Mango":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;
				case "Strawberry":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;

				case "Blueberry":	
							currentStatus						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;
				case "IceCream":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;
				case "Cone":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;
				case "Vanilla":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;
				case "Chocolate":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;

				case "Hen":	
							currentStatus 										= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", "Hen");
							currentStatus ++;
							db.setUpdateStatusOfItem 							("ShopUpdate", "State", "Name", "Hen", currentStatus);
							db.setUpdateStatusOfAnimal 							("Animals", "Unlock", "AnimalName", "Hen", "Id", currentStatus, 1);	
							break;
				case "Pans":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Unlock", "NoOfUnlocked", "ItemName", currentButtonId, currentStatus);
							break;
				case "Plates":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Unlock", "NoOfUnlocked", "ItemName", currentButtonId, currentStatus);
							break;

				case "Sheep":	currentStatus 						=  db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", "Sheep");
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", "Sheep", currentStatus);
							db.setUpdateStatusOfAnimal 			("Animals", "Unlock", "AnimalName", "Sheep", "Id", currentStatus, 1);	
							break;
				case "Sewing":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;
				case "Shirt":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;


				case "Fish":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);

							// Fish stores one more than its new ShopUpdate state in the Items
							// table, unlike the other Items cases.
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus + 1);

							break;
				case "FishFry":	
							currentStatus 						= db.getCurrentStatusOfItem ("ShopUpdate", "State", "Name", currentButtonId);
							currentStatus ++;
							db.setUpdateStatusOfItem 			("ShopUpdate", "State", "Name", currentButtonId, currentStatus);
							db.setUpdateStatusOfItem 			("Items", "Status", "ItemName", currentButtonId, currentStatus);
							break;
			}
		}
	}

	/// <summary>
	/// Maps 2 to 3, 3 to 4 and 4 to 6; any other input returns 0.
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
	/// Gems are checked before coins, so when both are short only the gems popup opens. Example: a
	/// cost of 50 coins and 2 gems against 100 coins and 1 gem returns false with the gems error.
	/// </summary>
	public bool checkCoinsAndGemsHaving()
	{
		bool value 					= false;
		if (reqUpdateGems <= totalGems) 
		{
			value 					= true;
		} 
		else 
		{
			value 					= false;
			gemsErrorPopup.SetActive (true);
			return value;
		}
		if (reqUpdateCoins <= totalCoins) 
		{
			value 					= true;
		} 
		else 
		{
			value 					= false;
			coinsErrorPopup.SetActive (true);
			return value;
		}

		return value;
    }

	/// <summary>
	/// Expects totalCoins and totalGems to have just been reloaded by updateItem, subtracts the
	/// stored cost, refreshes the UI and saves.
	/// </summary>
	public void updateCoinsGems()
	{
		totalGems 							= totalGems - reqUpdateGems;
		PlayerPrefs.SetInt ("TotalGems", totalGems);

		totalCoins 							= totalCoins - reqUpdateCoins;
		PlayerPrefs.SetInt ("TotalCoins", totalCoins);
		AnimalGameUI.instance.totalCoins.text = totalCoins.ToString();

		AnimalGameUI.instance.displayTotaCoinsAndGems ();
        
		PlayerPrefs.Save ();
    }

	/// <summary>
	/// The effect turns -360 degrees every 10 seconds and the image punch-scales every 3 seconds,
	/// both looping; every call adds another pair of tweens.
	/// </summary>
	public void rotateFx(GameObject fx, GameObject display)
	{
		iTween.RotateAdd (fx, iTween.Hash ("z", -360, "islocal", true,"time", 10f,"easetype", "linear","looptype","loop"));
		iTween.PunchScale (display, iTween.Hash ("x", 0.1f, "y",-0.2f,"z",0f,"time", 3f,"looptype", "loop"));
    }

	public void doDisable(GameObject disablePanel, float speed)
	{
		StartCoroutine (startDisable (disablePanel, speed));
	}
	/// <summary>
	/// Lowers alpha by deltaTime × speed each frame until it drops below 0.05, then sets it to 0
	/// and deactivates the panel. From full alpha at speed 2 this takes about half a second. It
	/// uses scaled time, so it stalls while timeScale is 0, and the panel needs a CanvasGroup.
	/// </summary>
	IEnumerator startDisable(GameObject disablePanel, float speed)
	{
		while (disablePanel.GetComponent<CanvasGroup>().alpha>=0.05) 
		{
			disablePanel.GetComponent<CanvasGroup>().alpha -= Time.deltaTime*speed;
			yield return 0;
		}
		disablePanel.GetComponent<CanvasGroup>().alpha = 0;
		disablePanel.SetActive (false);
		yield return 0;
	}
}
