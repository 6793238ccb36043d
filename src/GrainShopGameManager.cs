/*
 * Runs one level of the grain shop. A coroutine started in Start counts the remaining time down
 * against levelEndDate each frame and drives the two time bars. When the time runs out, it either
 * ends the level or offers a 30-second extension. Coins earned go into gainedCoins and are
 * compared with db.levelTarget; starsChecking turns that result and any missed customers into a
 * star count before GrainGameUI checks for success. Pausing moves levelEndDate later by the paused
 * span, and pause and resume reach every active customer and the grain controller. Extra customers
 * and extra time cost gems kept in PlayerPrefs, and a separate path picks an affordable shop
 * upgrade, shows it and pays for it through db.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using CandyMatch;
using Spriter2UnityDX;
using DG.Tweening;

/// <summary>
/// Awake stores this object in the static instance field, so each new scene load points the field
/// at the newest manager.
/// </summary>
public class GrainShopGameManager : MonoBehaviour {
	/// <summary>
	/// updateNames and updateState are parallel lists, so index i in each describes the same item;
	/// every removal must hit both at the same index to keep them aligned.
	/// </summary>
	public List<string> updateNames=new List<string>();
	public List<int> updateState=new List<int>();
	/// <summary>
	/// Holds indexes into updateNames and updateState, not item names, for items whose coin and gem
	/// costs fit the balances read in chekctUpdateItem.
	/// </summary>
	public List<int> readytoUpdateItems=new List<int>();

	public GrainShopDBMS db;
	public GrainShop grainShop;
	public GrainController grainCtrl;
	public GrainUnlock grainUnlock;
	public InApp_NoAds InApp;
	public NativeAdds nativeAdds;
	public static GrainShopGameManager instance;
	public Camera mainCamera,secondCamera;

	public GameObject grainCanvas,shopCanvas,targetPopUpPanel,coinsParent;

	/// <summary>
	/// isGameOver ends the countdown loop for good, isGamePaused only stops it for a while, and
	/// isGameStarted keeps it idle until enableCustomers sets the deadline.
	/// </summary>
	public bool isGameOver,isGameStarted,isGamePaused,grainDrag,isTargetReached,isAllCustomerServed,isTimeReached;

	public GameObject fallingCoins,coinsBar,coinsTarget,jumpToFarmButton,jumpToShopButton,pauseButton,inHandObject,pausePopUp,grainTreeGrowPopUp,grainStatusPopUp,currentPopUp,storageErrorPopUp;

	/// <summary>
	/// Recorded in pauseGameTime and read in resumeGameTime to move the deadline later by the time
	/// spent paused.
	/// </summary>
	public DateTime gamePauseDate;

	public GameObject displayCollectText;
	public Text displayScoreText;

	public int noOfCustomerMissed,gainedCoins,totalStarsGained;

	public Image oneStarFiller;
	public int oneStarTarget;

	TimeSpan tsp;
	DateTime date2,date;
	/// <summary>
	/// The countdown reads DateTime.Now, so it is wall-clock time and ignores Time.timeScale; this
	/// is why pausing has to move levelEndDate instead of relying on timeScale 0.
	/// </summary>
	public DateTime levelStartDate,levelEndDate,gameResumeDate;
	TimeSpan levelTimeSpan;
	/// <summary>
	/// The divisor for both time bars; add30Seconds raises it by 30 so the bars still fit after an
	/// extension.
	/// </summary>
	public float lvlReqSeconds;
	/// <summary>
	/// The cast truncates toward zero, so 4.7 seconds left gives 4, and a remainder past the
	/// deadline gives zero or a negative value.
	/// </summary>
	public int currentConsumeTime;

	public Image shopLeveltimeFiller, farmLevelTimeFiller, loader;

	public GameObject table;
	public GameObject logoLodingPanel;

    public GameObject updatePanel,donePanel;
    public Image newUpdateImage;
    public GameObject fx;
    public Text informationTitleText;
	public Text reqCoins,reqGems;

	public string currentButtonID;

	public GameObject coinsErrorPopup,gemsErrorPopup,coinsPanel,gemsPanel;
	public Text threeCustomerCount,timeBonusCount;
	public GameObject cus3AddPanel,add30secPanel,purchaseCustomersPanel,purchaseTimePanel;

	public int reqUpdateCoins,reqUpdateGems;
	public int totalCoins,totalGems;

	/// <summary>
	/// instance is set here in Awake so other scripts can reach it from their Start methods.
	/// </summary>
	void Awake(){
		QualitySettings.vSyncCount = 1;
		Application.targetFrameRate = 60;
		instance = this;
	}

	/// <summary>
	/// Clears the shop notifications before registering them again, then starts the countdown loop,
	/// which runs until isGameOver is set.
	/// </summary>
	void Start () {
        Notification.instance.cancelShopNofications();
        Notification.instance.registerShopNotifications("GrainShop");
        StartCoroutine (updateCoroutine ());
	}

	/// <summary>
	/// Once per frame until isGameOver. For example, with a 90 s level and 30 s gone, 60 s remain
	/// and both bars read 60/90 ≈ 0.67.
	/// </summary>
	IEnumerator updateCoroutine(){
		while (!isGameOver) {
			if (isGameStarted && !isGameOver && !isGamePaused) {

				levelTimeSpan = levelEndDate - DateTime.Now;
				levelTimeFiller (levelTimeSpan.TotalSeconds);
				currentConsumeTime = (int)levelTimeSpan.TotalSeconds;

				// Both filler bars read the remaining seconds divided by lvlReqSeconds, so they
				// show full at the start and reach zero here, which ends the level, or offers 30
				// more seconds while the target is not reached.
				if (levelTimeSpan.TotalSeconds <= 0) {
					// Both branches of check30SecNeed set isGamePaused or isGameOver, so this runs
					// on only one frame rather than on every frame after the deadline.
					check30SecNeed ();
				}
			}
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// The target popup fades at speed 2, so its alpha falls from 1 to 0 in about half a second. If
	/// showUnlockPanel returns false, the deadline and customers are not started here.
	/// </summary>
	public void gameStart(){
		GameSoundController.instance.playBGM ();
		doDisable (targetPopUpPanel, 2);
		oneStarTarget=db.levelTarget;
		lvlReqSeconds=db.levelTime;
		bool makeCustomerActive=grainUnlock.showUnlockPanel(db.currentPlayingLevel);
		if (makeCustomerActive) {
			enableCustomers ();
		}
	}

	/// <summary>
	/// levelFailedNextButton saves the game, writes RHome 5 and starts the home load. The write of
	/// 0 below runs straight after that, so 0 is the stored value when the delayed load begins.
	/// </summary>
	public void homeButton(){
		GameSoundController.instance.buttonClick ();
		Time.timeScale = 1;
		GameSoundController.instance.unPauseGameSounds ();
		levelFailedNextButton();
		PlayerPrefs.SetInt ("RHome",0);
	}

	public void storageButtn(){
	}

	/// <summary>
	/// Saves before starting the reload so progress made in this session is written first.
	/// </summary>
	public void reload(){
		GameSoundController.instance.buttonClick ();
		Time.timeScale = 1;
		GameSoundController.instance.unPauseGameSounds ();
		saveToDatabase ();
		StartCoroutine(replayGame());
	}

	/// <summary>
	/// At current level 40 the stored level is left as it is; at any other level it goes up by one
	/// before returning home.
	/// </summary>
	public void nextButtonClicked(){
		GameSoundController.instance.buttonClick ();
		Time.timeScale = 1;
		saveToDatabase ();
		if (db.currentPlayingLevel != 40) {
			db.updateCurrentLevel (db.currentPlayingLevel + 1);
		}
		PlayerPrefs.SetInt ("RHome",5);
		StartCoroutine (returnToHomeScene());
	}

	public void levelFailedNextButton(){
		GameSoundController.instance.buttonClick ();
		Time.timeScale = 1;
		saveToDatabase ();
		PlayerPrefs.SetInt ("RHome",5);
		StartCoroutine (returnToHomeScene());
	}

	/// <summary>
	/// Time.timeScale is set to 1 before the 6 s WaitForSeconds because that wait uses scaled time
	/// and would never finish at timeScale 0. Caching.CleanCache empties Unity's AssetBundle cache.
	/// </summary>
	public IEnumerator returnToHomeScene(){
		Caching.CleanCache ();
		System.GC.Collect ();
		Time.timeScale = 1;
		table.SetActive (false);
		logoLodingPanel.SetActive (true);
		GameSoundController.instance.playLoadingSound();
		yield return new WaitForSeconds (6);
		// While allowSceneActivation is false, progress stops at 0.9, so dividing by 0.9 stretches
		// it to a full 0–1 bar. For example, 0.45 fills half the bar. At 0.9 the coroutine waits 1
		// s and then lets the scene activate.
		AsyncOperation ao = SceneManager.LoadSceneAsync (0);
		ao.allowSceneActivation = false;
		while (!ao.isDone) {
			float progress = Mathf.Clamp01 (ao.progress / 0.9F);
			loader.fillAmount = progress;
			if (ao.progress >= 0.9f) {
				yield return new WaitForSeconds (1);
				ao.allowSceneActivation = true;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Same loading sequence as returnToHomeScene, but it reloads the active scene's build index.
	/// Its 6 s scaled wait depends on reload having set timeScale back to 1.
	/// </summary>
	public IEnumerator replayGame(){
		table.SetActive (false);
		logoLodingPanel.SetActive (true);
		GameSoundController.instance.playLoadingSound();
		yield return new WaitForSeconds (6);
		AsyncOperation ao = SceneManager.LoadSceneAsync (SceneManager.GetActiveScene().buildIndex);
		ao.allowSceneActivation = false;
		while (!ao.isDone) {
			float progress = Mathf.Clamp01 (ao.progress / 0.9F);
			loader.fillAmount = progress;
			if (ao.progress >= 0.9f) {
				yield return new WaitForSeconds (1);
				ao.allowSceneActivation = true;
			}
			yield return null;
		}
	}

    /// <summary>
    /// check3CustmerNeed and check30SecNeed call this and then set timeScale back to 1, so popup
    /// tweens can play while isGamePaused still holds the countdown.
    /// </summary>
    public void pauseGameTime()
    {
        GameSoundController.instance.passSounds();
            GameSoundController.instance.pauseGameSounds();
            Time.timeScale = 0;
            isGamePaused = true;
            gamePauseDate = DateTime.Now;
            pauseCustomersTime();
            grainCtrl.pauseGrainTime();
    }

    /// <summary>
    /// Moves the deadline later by the paused span. For example, pausing for 15 s with 40 s left
    /// still leaves 40 s after resuming. The shift only happens once the level has started, because
    /// before that enableCustomers sets the deadline fresh.
    /// </summary>
    public void resumeGameTime()
    {
        GameSoundController.instance.unpassSounds();
        GameSoundController.instance.unPauseGameSounds();
        Time.timeScale=1;
        isGamePaused = false;
        TimeSpan timeBetweenPause = DateTime.Now - gamePauseDate;
        if (isGameStarted)
        {
            levelEndDate = levelEndDate.AddSeconds(timeBetweenPause.TotalSeconds);
        }
        resumeCustomersTime();
        grainCtrl.resumeGrainTime();
    }

    public void destroyHandObject(){
		if (inHandObject != null) {
			Destroy (inHandObject);
		}
	}

	/// <summary>
	/// ToArray takes a snapshot, so changes to totalActiveCustomers during these calls cannot break
	/// the loop. Each customer needs a GrainCustomerController, or GetComponent returns null and
	/// the call throws.
	/// </summary>
	public void pauseCustomersTime(){
		GameObject[] customers = GrainShop.instance.totalActiveCustomers.ToArray ();
		for (int i = 0; i < customers.Length; i++) {
			customers [i].GetComponent<GrainCustomerController> ().pauseCutomerTime ();
		}
	}

	public void resumeCustomersTime(){
		GameObject[] customers = GrainShop.instance.totalActiveCustomers.ToArray ();
		for (int i = 0; i < customers.Length; i++) {
			customers [i].GetComponent<GrainCustomerController> ().resumeCustomerTime ();
		}
	}

	public void saveToDatabase(){
		grainCtrl.saveDataBase ();
	}

	/// <summary>
	/// Sets the deadline to levelTime seconds from now and starts the countdown loop's work and
	/// customer creation together.
	/// </summary>
	public void enableCustomers(){
		levelStartDate=DateTime.Now;
		levelEndDate=levelStartDate.AddSeconds(db.levelTime);
		isGameStarted = true;
		grainShop.startCreatingCustomer ();
	}

	/// <summary>
	/// Image.fillAmount is clamped to 0–1, so a negative remainder shows an empty bar. A zero
	/// lvlReqSeconds gives an infinite or NaN float rather than an exception.
	/// </summary>
	public void levelTimeFiller(double currentValue){
		shopLeveltimeFiller.fillAmount = ((float)currentValue)/lvlReqSeconds;
		farmLevelTimeFiller.fillAmount = ((float)currentValue)/lvlReqSeconds;
	}

	/// <summary>
	/// Adds this level's gainedCoins to the stored total and returns the new total; each call adds
	/// again, and a missing key reads as 0.
	/// </summary>
	public int updateCoins(){
		print ("Gained coins");
		int totalCoins = PlayerPrefs.GetInt("TotalCoins");
		totalCoins+=gainedCoins;
		PlayerPrefs.SetInt("TotalCoins",totalCoins);
		return totalCoins;
	}

	/// <summary>
	/// The label shows earned coins over the target, for example "12/50", and the star bar is
	/// refilled from the same value.
	/// </summary>
	public void updateScore(int sc){	
		gainedCoins += sc;
		displayScoreText.text=gainedCoins+"/"+oneStarTarget;
		fillCoinsprogress (gainedCoins);
	}

	/// <summary>
	/// The score never goes below zero: with 5 coins, losing 8 (or exactly 5) sets it to 0.
	/// </summary>
	public void decreaseScore(int sc){	
		if (gainedCoins > sc) {
			gainedCoins -= sc;
			displayScoreText.text=gainedCoins+"/"+oneStarTarget;
			fillCoinsprogress (gainedCoins);
		}else{
			gainedCoins=0;
			displayScoreText.text=gainedCoins+"/"+oneStarTarget;
			fillCoinsprogress (gainedCoins);
		}
	}

	public void fillCoinsprogress(int currentCoins){
		fillStarProgrees (oneStarFiller, currentCoins, oneStarTarget);
	}

	/// <summary>
	/// The ints are passed in as floats, so 25 of 50 fills the bar to 0.5 instead of rounding down
	/// to 0.
	/// </summary>
	public void fillStarProgrees(Image progressImage,float currentCoins,float targetCoins){
		progressImage.fillAmount = currentCoins/targetCoins;
	}

	/// <summary>
	/// Both canvases stay visible; only CanvasGroup.blocksRaycasts changes, which decides which
	/// canvas gets input.
	/// </summary>
	public void jumpToShop(){
		GameSoundController.instance.buttonClick ();
		grainCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		shopCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		currentPopUp.SetActive (false);
	}

	public void jumpToFarm(){
		GameSoundController.instance.buttonClick ();
		grainCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		shopCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		grainUnlock.disabelIcon (1, "Disable Enter Farm Help");
	}

	/// <summary>
	/// Customers are sent out and coins collected before gainedCoins is compared with the target.
	/// Below the target, the panel's child starts at scale zero and grows to full size over 1 s.
	/// </summary>
	public void check3CustmerNeed(){
		GrainShop.instance.MoveAllCustomerToOutShop ();
		GrainShop.instance.collectAllCoins ();
		if (gainedCoins >= db.levelTarget) {
			pauseButton.SetActive (false);
			isGameOver = true;
			starsChecking ();
			GrainGameUI.instance.checkIslevelSuccess ();
		} else {
            pauseGameTime();
            Time.timeScale = 1;
            threeCustomerCount.text="You have: "+PlayerPrefs.GetInt("ThreeCustomers");
			cus3AddPanel.transform.GetChild (0).transform.localScale = Vector3.zero;
			switchGameScene ();
			cus3AddPanel.SetActive (true);
			iTween.ScaleTo (cus3AddPanel.transform.GetChild (0).gameObject, iTween.Hash ("scale", Vector3.one, "time", 1f, "easetype", "easeinoutback", "islocal", true));
        }
	}

	/// <summary>
	/// Uses one stored token to set up a fresh three-customer round: the counters reset, waiting
	/// customers are enabled, and the countdown resumes with the paused span added to the deadline.
	/// With no tokens, the purchase panel opens instead.
	/// </summary>
	public void Add3Customers(){
		if (PlayerPrefs.GetInt ("ThreeCustomers") > 0) {
			PlayerPrefs.SetInt ("ThreeCustomers", PlayerPrefs.GetInt ("ThreeCustomers") - 1);
			PlayerPrefs.Save ();
			GrainShop.instance.levelCustomers = 3;
			GrainShop.instance.totalCustomersCount = 3;
			GrainShop.instance.enableWaitCustomer ();
			GrainShop.instance.curCustomers = 0;
			GrainShop.instance.productId = 0;
			resumeGameTime ();
			cus3AddPanel.SetActive (false);
		} else {
			purchaseCustomersPanel.SetActive (true);
		}
	}

	/// <summary>
	/// 3 gems buy 3 tokens; exactly 3 gems is enough. The label is refreshed so the open panel
	/// shows the new count.
	/// </summary>
	public void purchaseCustomers(){
		int gems = PlayerPrefs.GetInt ("TotalGems");
		if (gems >= 3) {
			gems -= 3;
			PlayerPrefs.SetInt ("TotalGems", gems);
			PlayerPrefs.SetInt ("ThreeCustomers", PlayerPrefs.GetInt ("ThreeCustomers") + 3);
			PlayerPrefs.Save ();
			threeCustomerCount.text="You have: "+PlayerPrefs.GetInt("ThreeCustomers");
			purchaseCustomersPanel.SetActive (false);
		} else {
			gemsErrorPopup.SetActive (true);
		}
	}

	/// <summary>
	/// Swaps to the second camera and moves input to the shop canvas.
	/// </summary>
	public void switchGameScene(){
		mainCamera.gameObject.SetActive (false);
		secondCamera.gameObject.SetActive (true);
		jumpToShop ();
	}

	/// <summary>
	/// At or above the target the level ends straight away; below it, the game pauses and the
	/// 30-second offer grows in over 1 s.
	/// </summary>
	public void check30SecNeed(){
		if (gainedCoins >= db.levelTarget) {
			beforeGameOverSteps ();
		} else {
            pauseGameTime();
            Time.timeScale = 1;
            timeBonusCount.text="You have: "+PlayerPrefs.GetInt("ThirtySeconds");
			switchGameScene ();
			add30secPanel.transform.GetChild (0).transform.localScale = Vector3.zero;
			add30secPanel.SetActive (true);
			iTween.ScaleTo (add30secPanel.transform.GetChild (0).gameObject, iTween.Hash ("scale", Vector3.one, "time", 1f, "easetype", "easeinoutback", "islocal", true));
		}
	}

	/// <summary>
	/// Unlike resumeGameTime, this sets a new deadline of now plus 30 s instead of moving the old
	/// one. lvlReqSeconds grows too: a 90 s level reads 30/120 = 0.25 on both bars when play
	/// resumes.
	/// </summary>
	public void add30Seconds(){
		if(PlayerPrefs.GetInt("ThirtySeconds")>0){
			PlayerPrefs.SetInt ("ThirtySeconds",PlayerPrefs.GetInt("ThirtySeconds")-1);
			PlayerPrefs.Save ();
            GameSoundController.instance.unpassSounds();
			Time.timeScale = 1;
			isGamePaused = false;
			levelEndDate = DateTime.Now.AddSeconds (30);
			lvlReqSeconds += 30;
			resumeCustomersTime ();
			GrainController.instance.resumeGrainTime ();
			add30secPanel.SetActive (false);
		}else{
			purchaseTimePanel.SetActive (true);
		}
	}

	/// <summary>
	/// Same price and quantity as purchaseCustomers, but it adds ThirtySeconds tokens.
	/// </summary>
	public void purchseTime(){
		int gems = PlayerPrefs.GetInt ("TotalGems");
		if (gems >= 3) {
			gems -= 3;
			PlayerPrefs.SetInt ("TotalGems", gems);
			PlayerPrefs.SetInt ("ThirtySeconds", PlayerPrefs.GetInt ("ThirtySeconds") + 3);
			PlayerPrefs.Save ();
			timeBonusCount.text = "You have: " + PlayerPrefs.GetInt ("ThirtySeconds");
			purchaseTimePanel.SetActive (false);
		} else {
			gemsErrorPopup.SetActive (true);
		}
	}

    /// <summary>
    /// Resumes customers and grain, then ends the level at once; beforeGameOverSteps sets
    /// isGamePaused again.
    /// </summary>
    public void closePopUp()
    {
        Time.timeScale = 1;
        isGamePaused = false;
		resumeCustomersTime ();
        GrainController.instance.resumeGrainTime();
		beforeGameOverSteps ();
    }

    /// <summary>
    /// Setting isGameOver ends the countdown loop. Customers are moved out before starsChecking,
    /// which reads GrainShop.instance.levelCustomers.
    /// </summary>
    public void beforeGameOverSteps()
    {
        isGameOver = true;
        isGamePaused = true;
        grainShop.MoveAllCustomerToOutShop();
        grainShop.collectAllCoins();
        pauseButton.SetActive(false);
        starsChecking();
        GrainGameUI.instance.checkIslevelSuccess();
    }

    /// <summary>
    /// Any customers still left count as a single miss, whatever their number. For example, with
    /// target 50, 60 coins and no misses the result is 3 stars; below the target totalStarsGained
    /// is left unchanged.
    /// </summary>
    public void starsChecking(){
		if (GrainShop.instance.levelCustomers > 0) {
			noOfCustomerMissed++;
		}
		// The two-star check must come before the three-star check so that three stars overwrite
		// two. Three stars need the coin target too.
		if (gainedCoins >= db.levelTarget) {
			isTargetReached=true;
			isTimeReached=true;	
			totalStarsGained = 2;
		}

		if (noOfCustomerMissed == 0 && isTargetReached) {
			isAllCustomerServed=true;
			totalStarsGained = 3;
		}
	}

	/// <summary>
	/// Removes any held object, swaps to the second camera and shop input, and refreshes the no-ads
	/// button.
	/// </summary>
	public void doGameOverOperations(){
		destroyHandObject ();
		mainCamera.gameObject.SetActive (false);
		secondCamera.gameObject.SetActive (true);
		instance.jumpToShop ();
		InApp.chekNoAddsButton ();
	}

    public void assaignCoinsAndGems(){
	}

	public void gemsButtonclick(int no_Of_gems){
	}

	public void coinsButtonclick(int no_Of_Coins){
	}

	/// <summary>
	/// Passes straight to db.buyGems with the given amount.
	/// </summary>
	public void buyGems(int no_Of_Gems){
		db.buyGems (no_Of_Gems);
	}

	public void buyCoins(int no_Of_Coins){

	}

	/// <summary>
	/// Refreshes the update lists, drops TableBaskets, and returns without opening the panel if no
	/// item is left. Affordable items are collected first. The one with the lowest state below 5
	/// wins, and the first of equal states wins because the test is strict. For example, affordable
	/// indexes 1 and 3 with states 2 and 1 give index 3. If none is below 5, index 0 is shown. With
	/// nothing affordable, a random item from the whole list is shown.
	/// </summary>
	public void chekctUpdateItem(){
		db.fetchShopUpdateDetails();
        removeFullyUpdateItems();       
            if (updateNames.Count== 0  ) {
                return;
            }
        totalCoins=PlayerPrefs.GetInt("TotalCoins");
        totalGems=PlayerPrefs.GetInt("TotalGems");
        int[]values=new int[2];

        for(int i=0;i<updateNames.Count;++i){
            values= db.getUpdatedItemCoinsAndGems(updateNames[i],updateState[i]);
            // These fields are overwritten for every item in the loop; assaignInformation sets
            // them again afterward for the chosen item, which is the cost updateItem charges.
            reqUpdateCoins=values[0];
            reqUpdateGems=values[1];
                 if (values[0] <= totalCoins && values[1] <= totalGems) {
                     print(1);
                      readytoUpdateItems.Add(i);
                  }
        }

        if(readytoUpdateItems.Count>0){
            int min=5;
            int indextoReturn=0;
            for(int i=0;i<readytoUpdateItems.Count;++i){
                if (updateState[readytoUpdateItems[i]] < min) {
                    min=updateState[readytoUpdateItems[i]];
                    indextoReturn=readytoUpdateItems[i];
                    print("ss"+readytoUpdateItems[i]);
                }
            }

           
            print("Ready Item Name is"+updateNames[indextoReturn]+ "Is ready to Update");
            assaignInformation(updateNames[indextoReturn] ,updateState[indextoReturn]);
        }else{
           
            // The int overload of Random.Range excludes its upper bound, so this covers every
            // valid index.
            int random=UnityEngine.Random.Range(0,updateNames.Count);
            print("Ready Item Name is"+updateNames[random]+ "Is ready to Update");
            assaignInformation(updateNames[random] ,updateState[random]);
        }
		updatePanel.SetActive (true);
		donePanel.SetActive (false);
		rotateFx (fx, newUpdateImage.gameObject);
	}

	/// <summary>
	/// Stores the cost and currentButtonID that updateItem reads later. Title and sprite change
	/// only for state below 3, so at state 3 or more the previous ones stay. Sprite names are built
	/// two ways: WSeeds at state 1 loads "WSeedsUpdate1", while SOil at state 0 loads "SOil1".
	/// </summary>
	public void assaignInformation(string butonId,int state){
        int []coinsAndGems=db.getUpdatedItemCoinsAndGems(butonId,state);
        reqCoins.text=coinsAndGems[0].ToString();
        reqGems.text=coinsAndGems[1].ToString();
		reqUpdateGems=coinsAndGems[1];
		reqUpdateCoins=coinsAndGems[0];

        currentButtonID=butonId;
        if(state<3 && butonId!=null){
            switch (butonId)
            {
                case "WSeeds":
                    informationTitleText.text="Wheat Plants";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    break;
                case "TPlacing":
                  informationTitleText.text="Table Top";
                  newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    break;
                case "BMachine":
                    informationTitleText.text="Bread Maker";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    
                    break;
                case "BreadPlate":
                    informationTitleText.text="Bread Plate";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    
                    break;
                case "SSeeds":
                    informationTitleText.text="Sunflower Plant";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    
                    break;
                case "SMachine":
                    informationTitleText.text="SunFlower Oil Maker";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    
                    break;
                case "SOil":
                       informationTitleText.text="Sunflower Oil";
                       newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+(state+1));
                    
                    break;
                case "Sauce":
                       informationTitleText.text="Sauce";
                       newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+(state+1));
                    
                    break;
                case "CSeeds":
                    informationTitleText.text="Coffee Plant";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    
                    break;
                case "CMachine":
                    informationTitleText.text="Coffee Maker";
                    newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    
                    break;
                case "Coffee":
                       informationTitleText.text="Coffee";
                       newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+(state+1));
                    
                    break;
                case "CoSeeds":
                       informationTitleText.text="Corn Plant";
                       newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    
                    break;
                case "PMachine":
                       informationTitleText.text="Popcorn Maker";
                       newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+"Update"+state);
                    
                    break;
                case "Popcorn":
                       informationTitleText.text="Popcorn";
                       newUpdateImage.sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(butonId+(state+1));
                    
                    break;
                
                    default:
                    break;
            }
        }
    }

   
    /// <summary>
    /// The balances are read again so the check and the charge use current values.
    /// checkCoinsAndGemsHaving opens the error popup on failure. On success the cost is taken
    /// first, then the item's stored state goes up by one.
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
                case "WSeeds":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState+1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name",currentButtonID, currentState);

                    // Seed items also mark the first free plant slot from returnPlantId as
                    // unlocked in the Grains table.
                    int plantId = returnPlantId(currentButtonID);
                    db.setUpdateStatusOfAnimal("Grains","Unlock","GrainName",currentButtonID,"Id",plantId, 1);
                    
                    break;
                case "SSeeds":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    
                    int sunId = returnPlantId(currentButtonID);
                    db.setUpdateStatusOfAnimal("Grains","Unlock","GrainName",currentButtonID,"Id",sunId, 1);
                    break;
                case "CSeeds":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    
                    int coffeeId = returnPlantId(currentButtonID);
                    db.setUpdateStatusOfAnimal("Grains","Unlock","GrainName",currentButtonID,"Id", coffeeId, 1);
                    break;
                case "CoSeeds":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    
                    int cornId = returnPlantId(currentButtonID);
                    db.setUpdateStatusOfAnimal("Grains","Unlock","GrainName",currentButtonID,"Id", cornId, 1);
                    break;
                case "TPlacing":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    break;
                case "BMachine":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    break;
                case "BreadPlate":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    break;
                case "SMachine":
                     currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    break;
                case "SOil":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    break;
                case "Sauce":
                     currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    break;
                case "CMachine":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);


                    break;
                case "Coffee":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    break;
                case "PMachine":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    break;
                case "Popcorn":
                    currentState = db.getCurrentStatusOfItem("ShopUpdate", "State", "Name", currentButtonID);
                    currentState = currentState + 1;
                    db.setUpdateStatusOfItem("ShopUpdate","State","Name", currentButtonID, currentState);
                    break;
            }

        }
    }

    /// <summary>
    /// Maps 2→3, 3→4 and 4→6; every other input returns 0.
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
  /// Only the first TableBaskets entry is removed, and it is removed from both lists at the same
  /// index.
  /// </summary>
  public void removeFullyUpdateItems(){
      if(updateNames.Contains("TableBaskets")){
          int index=updateNames.IndexOf("TableBaskets");
          updateNames.RemoveAt(index); // If Fully updated Item Remove it in the list 
          updateState.RemoveAt(index);
      }
  }

   /// <summary>
   /// Gems are checked before coins, so if both are short only the gems popup appears. A balance
   /// equal to the cost passes.
   /// </summary>
   public bool checkCoinsAndGemsHaving()
    {
        bool isPass = false;

        if (reqUpdateGems <= totalGems)
        {
            isPass = true;
        }
        else
        {
            isPass = false;
            gemsErrorPopup.SetActive(true);
            return isPass;
        }
        if (reqUpdateCoins <= totalCoins)
        {
            isPass = true;
        }
        else
        {
            isPass = false;
            coinsErrorPopup.SetActive(true);
            return isPass;
        }
        return isPass;
    }

    /// <summary>
    /// Subtracts from the balances that updateItem read just before; both keys are written and then
    /// saved together.
    /// </summary>
    public void updateCoinsGems()
    {
        totalGems -= reqUpdateGems;
        PlayerPrefs.SetInt("TotalGems", totalGems);

        totalCoins -= reqUpdateCoins;
        PlayerPrefs.SetInt("TotalCoins", totalCoins);

        GrainGameUI.instance.totalCoins.text = totalCoins.ToString();
        GrainGameUI.instance.displayTotaCoinsAndGems();

        PlayerPrefs.Save();
    }

    /// <summary>
    /// fx turns a full circle every 10 s in an endless linear loop, and display's scale is punched
    /// in a repeating 3 s cycle.
    /// </summary>
    public void rotateFx(GameObject fx, GameObject display)
    {
        iTween.RotateAdd(fx, iTween.Hash("z", -360, "islocal", true, "time", 10f, "easetype", "linear", "looptype", "loop"));
        iTween.PunchScale(display, iTween.Hash("x", 0.1f, "y", -0.2f, "z", 0f, "time", 3f, "looptype", "loop"));
    }

    /// <summary>
    /// Alpha falls by speed per second of scaled time, so the fade stalls at timeScale 0. The panel
    /// needs a CanvasGroup.
    /// </summary>
    public void doDisable(GameObject disablePanel, float speed)
    {
        StartCoroutine(startDisable(disablePanel, speed));
    }

    IEnumerator startDisable(GameObject disablePanel, float speed)
    {
        // The loop stops once alpha drops below 0.05; alpha is then set to exactly 0 and the panel
        // is turned off.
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
  /// Checks slots 0 to 3 and returns the first one with status 0. If every slot is taken it also
  /// returns 0, so the caller cannot tell that case apart from slot 0 being free.
  /// </summary>
  public int returnPlantId(string name)
    {
        int status=0;
            for (int i = 0; i <= 3; ++i)
            {
                status = db.getCurrentStatusOfPlant(name, i);
            if (status == 0)
                {
                print("Free Plant id is"+ i);
                return i;
                }
            }
        return 0;
    }

}
