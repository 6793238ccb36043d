/*
 * Runs one level of a farm-and-shop game as a scene-wide singleton. A per-frame coroutine closes
 * the open popup on empty taps and counts the level down against a wall-clock deadline. When time
 * runs out, the level either ends with a star check or pauses and offers a 30-second extension;
 * the 3-customer offer follows the same pause-then-offer pattern. Pausing records the moment of
 * the pause, and resuming pushes the deadline forward by that gap, so pause and resume calls have
 * to come in pairs. Coin and gem balances live in PlayerPrefs and the database object, which also
 * drives the shop-upgrade panel, and both scene reloads share one loading-screen sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class Gamemanager : MonoBehaviour {


	/// <summary>
	/// Assigned in Awake, so only the most recently woken Gamemanager in a scene is reachable
	/// through it; resumeGameTime reads it as well.
	/// </summary>
	public static Gamemanager instance;

	public InApp_NoAds InApp;
	public double TimeNeedtoPrepare=10f;

	public NativeAdds nativeAdds;
	public FarmGameUI farUi;
	public Text totalCoinsText,totalGemsText;
	public Image loader;
	public GameObject logoLodingPanel,table,BGM;

	public bool vegDrag;
	/// <summary>
	/// Ends updateCoroutine's loop once set; check3CustmerNeed and beforeGameOverSteps are the
	/// places that set it.
	/// </summary>
	public  bool isGameOver;
	public  bool isGameStarted;
	public bool seedingPopUpRotated;
	/// <summary>
	/// While true the countdown is skipped. pauseGameTime sets it, and resumeGameTime, add30Seconds
	/// and closePopUp clear it.
	/// </summary>
	public bool isGamePaused;
	public bool isTargetReached;
	public bool isAllCustomerServed;
	public bool isTimeReached;

	/// <summary>
	/// starsChecking adds at most one per call, and any nonzero value blocks the third star.
	/// </summary>
	public int no_Of_CustomerMissed;

	public GameObject	inHandObject; 
	public GameObject jumpToFarmButton, jumpToShopButton;
	public GameObject sickelCutAnimation;
	public Animator storageSlidingAnimator;
	public GameObject coinsBar;

	public int gainedCoins; // Total Coins Gained

	public int totalStarsGained;
	public Sprite disableImage, enableImage;
	public Image oneStarFiller;
	/// <summary>
	/// Copied from db.levelTarget in gameStart; the score text and the star filler both divide by
	/// it.
	/// </summary>
	public float oneStarTarget;
	public Text displayScoreText;

	public GameObject mainCamera;
	public Camera secondCamera;
	public GameObject farmCanvas, shopCanvas;
	public DatabaseManagement db;

	public GameObject pauseButton, pausePopUp,seedingPopUp, sickelPopUp, currentPopUp,seedingHand,collectHand,unlockLandPopUp, unlockField, cropStatusBar,increaseStorageCapacityPopup,coinsParent;

	public Material[] cuttingParticlesMaterial;
	public GameObject cuttingParticleObject;

	// Field Placing Object
	public FieldPlacing fieldPlacingObject;

	public int PrepareTime;

	public int score;
	TimeSpan tsp;
	private DateTime date2;

	DateTime date;

	/// <summary>
	/// levelEndDate is a wall-clock deadline compared with DateTime.Now, so real time keeps passing
	/// even at Time.timeScale 0; that is why every pause has to shift it later.
	/// </summary>
	public DateTime levelStartDate, levelEndDate, gamePauseDate, gameResumeDate;
	TimeSpan levelTimeSpan;
	/// <summary>
	/// Full length of the timer bars in seconds; levelTimeFiller divides the remaining seconds by
	/// this.
	/// </summary>
	public float lvlReqSeconds; 
	/// <summary>
	/// Remaining seconds, truncated toward zero by the int cast each frame.
	/// </summary>
	public int currentConsumeTime;
	public Image shopLeveltimeFiller,farmLevelTimeFiller;
	public Button newGameButton;

	public GameObject updatePanel,donePanel;
	public Image newUpdateImage;
	public GameObject fx;
	public Text informationTitleText;

	/// <summary>
	/// updateNames and updateState are parallel lists: updateState[i] belongs to updateNames[i], so
	/// any removal has to hit both at the same index. readytoUpdateItems holds indexes into them.
	/// </summary>
	public List<string> updateNames=new List<string>();
	public List<int> updateState= new List<int>();
	public List<int> readytoUpdateItems=new List<int>();

	public Text reqCoins,reqGems;
	public string currentButtonId;

	public GameObject coinsErrorPopup,gemsErrorPopup;

	public GameObject coinsPanel,gemsPanel;
	public Text threeCustomerCount,timeBonusCount;
	public GameObject cus3AddPanel,add30secPanel;
	public GameObject purchaseCustomersPanel,purchaseTimePanel;

	/// <summary>
	/// Cost of the item currently shown in the update panel. assaignInformation sets these last;
	/// checkCoinsAndGemsHaving and updateCoinsGems read them.
	/// </summary>
	public int reqUpdateCoins,reqUpdateGems;
	/// <summary>
	/// Cached copies of the PlayerPrefs balances, re-read before each affordability check.
	/// </summary>
	public int totalCoins,totalGems;

	/// <summary>
	/// Sets instance in Awake so other scripts can reach Gamemanager.instance from their own Start,
	/// which Unity runs after every Awake in the scene.
	/// </summary>
	void Awake () {
		

		Application.targetFrameRate = 60;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
	
		instance=this;
	}
	void Start () {
		Notification.instance.cancelShopNofications();
		Notification.instance.registerShopNotifications ("VegetableShop");

		// The loop runs as a coroutine rather than in Update, and stops for good once isGameOver
		// is set.
		StartCoroutine (updateCoroutine ());
		newGameButtonClick (newGameButton);
	}


	/// <summary>
	/// Runs once per frame until isGameOver is set. Tap handling happens on every pass, while the
	/// countdown runs only after enableCustomers has started the level and while nothing is paused.
	/// </summary>
	IEnumerator updateCoroutine(){


		while(!isGameOver){

			// Only if Mouse click is pressed Then Call Detect hit
			if(Input.GetMouseButtonDown(0)){
				// A tap that hits neither a 2D collider nor a UI element closes the current popup.
				// detectHit reports no hits while the main camera is inactive, so taps always
				// close popups then.
				if(detectHit()==false && !farUi.isUiElement()){
					deactivateCurrentPopUp();
				}
			}
			if(isGameStarted && !isGameOver && !isGamePaused){ 
				// Example: a deadline of 12:00:50 read at 12:00:20 leaves 30 seconds, so with
				// lvlReqSeconds at 60 both bars fill to 0.5.
				levelTimeSpan = (levelEndDate) - DateTime.Now; 
				levelTimeFiller(levelTimeSpan.TotalSeconds);
				currentConsumeTime=(int)levelTimeSpan.TotalSeconds;
				if(levelTimeSpan.TotalSeconds<=0){
					print ("Time is over");
					// check30SecNeed ends the level (beforeGameOverSteps sets isGameOver, which
					// ends this loop) or pauses it while the 30-second offer is open.
					check30SecNeed();
				}
			}
			// Yielding 0 resumes on the next frame whatever Time.timeScale is, so taps are still
			// handled while an offer popup holds the game paused.
			yield return 0;
		}

		yield return 0;
	}

	/// <summary>
	/// Loads the level target and duration from db. If UnlockTable reports the table locked,
	/// isGameStarted stays false and the countdown does not run until enableCustomers is called.
	/// </summary>
	public void gameStart(){

		GameSoundController.instance.playBGM ();

		// Fades the target popup at 2 alpha per second, about half a second from fully visible.
		doDisable (FarmGameUI.instance.targetPopUp.gameObject, 2f);
 
 
		oneStarTarget=db.levelTarget;
		lvlReqSeconds=db.levelTime;

		bool isTableUnlocked=UnlockTable.instance.showUnlockPanel(db.currentPlayingLevel);
		if(isTableUnlocked ){
			enableCustomers();
		}
	}

	/// <summary>
	/// Starts the countdown: the deadline is db.levelTime seconds after now (90 seconds from
	/// 12:00:00 gives 12:01:30), and isGameStarted lets updateCoroutine begin reading it.
	/// </summary>
	public void enableCustomers(){
		levelStartDate = DateTime.Now;
		levelEndDate = levelStartDate.AddSeconds(db.levelTime);
		isGameStarted=true;
		ShopTable.instance.startCreatingCustomer();
		 
	}


	/// <summary>
	/// Closes any open popup, then gives pointer input only to the shop canvas; jumpToFarm is the
	/// mirror image.
	/// </summary>
	public void jumpToShop () {
		deactivateCurrentPopUp ();
		farmCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		shopCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		UnlockTable.instance.disabelFarmIcon(1,"Disable Enter Shop Help");

	}



	public void jumpToFarm () {
		UnlockTable.instance.disabelIcon(1,"Disable Enter Farm Help");
		farmCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		shopCanvas.GetComponent<CanvasGroup> ().blocksRaycasts = false;
	}


	/// <summary>
	/// Hides the popup stored in currentPopUp, and only when it is active in the hierarchy.
	/// </summary>
	public void deactivateCurrentPopUp(){
		
		if(currentPopUp.gameObject!=null && currentPopUp.gameObject.activeInHierarchy==true){ 
			currentPopUp.SetActive(false);
		}

	}



	/// <summary>
	/// Casts a 2D ray from the pointer's world position through Camera.main. It returns false
	/// whenever the mainCamera object is inactive, for example after switchGameScene.
	/// </summary>
	public bool detectHit(){
		if(mainCamera.activeInHierarchy==true){
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),-Vector3.forward);
			if (hit){ 
				if(hit.transform.gameObject!=null){
					return true;

				}
			} 
		}
		return false;

	}



	/// <summary>
	/// Both bars show the same fraction. Values above lvlReqSeconds or below zero go straight to
	/// fillAmount, which Unity clamps to the 0 to 1 range.
	/// </summary>
	public void levelTimeFiller(double currentValue){
		shopLeveltimeFiller.fillAmount = (float)currentValue/lvlReqSeconds;
		farmLevelTimeFiller.fillAmount=(float)currentValue/lvlReqSeconds;
	}
	/// <summary>
	/// Adds to the level score and shows it against the target, e.g. "120/200".
	/// </summary>
	public void updateScore(int sc){
		gainedCoins+=sc;
		displayScoreText.text=gainedCoins.ToString()+"/"+oneStarTarget.ToString();
		fillCoinsprogress (gainedCoins);

	}
	/// <summary>
	/// The score never drops below zero: with 50 coins, removing 80 leaves 0, and removing exactly
	/// 50 also takes the else branch and gives 0.
	/// </summary>
	public void decreaseScore(int sc){
		if(gainedCoins > sc){
			gainedCoins -= sc;
			displayScoreText.text=gainedCoins.ToString()+"/"+oneStarTarget.ToString();
			fillCoinsprogress (gainedCoins);
		}
		else{
			gainedCoins = 0;
			displayScoreText.text=gainedCoins.ToString()+"/"+oneStarTarget.ToString();
			fillCoinsprogress (gainedCoins);
		}
	}
	/// <summary>
	/// Adds this level's gainedCoins to the stored balance and writes the sum to both PlayerPrefs
	/// and the database. Each call adds again, so calling it twice counts the level twice. The
	/// local totalCoins hides the field of the same name.
	/// </summary>
	public int updateCoins(){
		int totalCoins=PlayerPrefs.GetInt("TotalCoins");
		totalCoins+=gainedCoins;
		PlayerPrefs.SetInt("TotalCoins",totalCoins);
		db.UpdateMainTable("Coins",totalCoins);
		return totalCoins;
	}

	/// <summary>
	/// Empties the shop and collects coins first. Then it either ends the level when the target is
	/// met, or pauses and shows the 3-customer offer with a pop-in animation.
	/// </summary>
	public void check3CustmerNeed(){
		ShopTable.instance.MoveAllCustomerToOutShop();
		ShopTable.instance.collectAllCoins();
		if(gainedCoins>=db.levelTarget){
			pauseButton.SetActive(false);
			isGameOver=true;
			starsChecking();
			FarmGameUI.instance.checkIslevelSuccess();
		}
		else{
			pauseGameTime();
			// timeScale returns to 1 right after pauseGameTime set it to 0, so the iTween scale
			// below, which advances with scaled time, can play. The countdown stays held because
			// isGamePaused is still true.
			Time.timeScale=1;
			threeCustomerCount.text="You have: "+PlayerPrefs.GetInt("ThreeCustomers");
			// The panel's first child starts at scale zero so that ScaleTo grows it to full size
			// over one second.
			cus3AddPanel.transform.GetChild(0).transform.localScale=Vector3.zero;
			switchGameScene();


			cus3AddPanel.SetActive(true);
			iTween.ScaleTo(cus3AddPanel.transform.GetChild(0).gameObject, iTween.Hash("scale", Vector3.one, "time", 1f, "easetype", "easeinoutback", "islocal", true));
		}
	}

	/// <summary>
	/// Spends one stored token to reset ShopTable's counters to a fresh batch of three customers,
	/// then resumes time. With no tokens it opens the purchase panel instead, and the game stays
	/// paused.
	/// </summary>
	public void Add3Customers(){
		if(PlayerPrefs.GetInt("ThreeCustomers")>0){
			PlayerPrefs.SetInt("ThreeCustomers",PlayerPrefs.GetInt("ThreeCustomers")-1);
			PlayerPrefs.Save();

			ShopTable.instance.levelCustomers=3;
			ShopTable.instance.totalCustomersCount=3;
			ShopTable.instance.curCustomers=0;
			ShopTable.instance.productId=0;
			resumeGameTime();


			cus3AddPanel.SetActive(false);
		}
		else{
			purchaseCustomersPanel.SetActive(true);
		}
	}


	/// <summary>
	/// Trades 3 gems for 3 tokens: 10 gems and 1 token become 7 gems and 4 tokens. With fewer than
	/// 3 gems it only shows the gem error.
	/// </summary>
	public void purchaseCustomers(){
		int gemsHaving=PlayerPrefs.GetInt("TotalGems");

		if(gemsHaving>=3){

			gemsHaving-=3;
			PlayerPrefs.SetInt("TotalGems",gemsHaving);
			PlayerPrefs.SetInt("ThreeCustomers",PlayerPrefs.GetInt("ThreeCustomers")+3);
			PlayerPrefs.Save();
			threeCustomerCount.text="You have: "+PlayerPrefs.GetInt("ThreeCustomers");
			purchaseCustomersPanel.SetActive(false);
		}

		else{
			gemsErrorPopup.SetActive(true);

		}
	}
	/// <summary>
	/// Swaps mainCamera for secondCamera and moves to the shop. detectHit reports nothing until
	/// mainCamera is active again.
	/// </summary>
	public void switchGameScene(){

		mainCamera.SetActive(false);
		secondCamera.gameObject.SetActive(true);
		jumpToShop();
	}
	/// <summary>
	/// Called when time runs out. If the target is met the level ends; otherwise the game pauses
	/// and the 30-second offer pops in, the same way as in check3CustmerNeed.
	/// </summary>
	public void check30SecNeed(){
		if(gainedCoins>=db.levelTarget){
			beforeGameOverSteps();
		}
		else{
			pauseGameTime();


			Time.timeScale=1;
			timeBonusCount.text="You have: "+PlayerPrefs.GetInt("ThirtySeconds");
			switchGameScene();

			add30secPanel.transform.GetChild(0).transform.localScale=Vector3.zero;
			add30secPanel.SetActive(true);
			iTween.ScaleTo(add30secPanel.transform.GetChild(0).gameObject, iTween.Hash("scale", Vector3.one, "time", 1f, "easetype", "easeinoutback", "islocal", true));
		}
	}
	/// <summary>
	/// Resumes without resumeGameTime. It sets a fresh deadline 30 seconds from now instead of
	/// shifting the old one by the paused gap, and adds 30 to lvlReqSeconds so the bars scale
	/// against the longer total. Example: for a 60-second level the bars then divide by 90, so the
	/// 30 new seconds start at one third full.
	/// </summary>
	public void add30Seconds(){
		if(PlayerPrefs.GetInt("ThirtySeconds")>0){
			PlayerPrefs.SetInt("ThirtySeconds",PlayerPrefs.GetInt("ThirtySeconds")-1);
			PlayerPrefs.Save();
			GameSoundController.instance.unpassSounds ();
			Time.timeScale=1;
			isGamePaused = false;
			levelEndDate=DateTime.Now.AddSeconds(30);
			lvlReqSeconds=lvlReqSeconds+30;
			resumeCustomersTime();
			fieldPlacingObject.resumeLandTime ();
			add30secPanel.SetActive(false);
		}
		else{
			purchaseTimePanel.SetActive(true);
		}
	}


	/// <summary>
	/// Same exchange as purchaseCustomers, but for ThirtySeconds tokens: 3 gems buy 3 tokens, and
	/// too few gems only show the gem error.
	/// </summary>
	public void purchseTime(){
		int gemsHaving=PlayerPrefs.GetInt("TotalGems");

		if(gemsHaving>=3){
			
				gemsHaving-=3;
			PlayerPrefs.SetInt("TotalGems",gemsHaving);
				PlayerPrefs.SetInt("ThirtySeconds",PlayerPrefs.GetInt("ThirtySeconds")+3);
				PlayerPrefs.Save();
			timeBonusCount.text="You have: "+PlayerPrefs.GetInt("ThirtySeconds");
				purchaseTimePanel.SetActive(false);
			}

		else{
			gemsErrorPopup.SetActive(true);
			
		}
	}



	/// <summary>
	/// Declining an offer: clears the pause on customers and fields, then ends the level. The
	/// deadline is left alone because the level is over.
	/// </summary>
	public void closePopUp(){
		Time.timeScale=1;
		isGamePaused = false;
		resumeCustomersTime();
		fieldPlacingObject.resumeLandTime ();
		beforeGameOverSteps();
	}



	/// <summary>
	/// isGameOver is set first so updateCoroutine exits on its next pass. Customers are cleared and
	/// coins collected before the stars are worked out and the result screen is checked.
	/// </summary>
	public void beforeGameOverSteps() {
		pauseButton.SetActive(false);
		isGameOver=true;

		ShopTable.instance.MoveAllCustomerToOutShop();
		ShopTable.instance.collectAllCoins();
		starsChecking();
		FarmGameUI.instance.checkIslevelSuccess();



	}


	public void saveDataToDataBase(){
		fieldPlacingObject.saveDatatoDataBase();

	}
	/// <summary>
	/// Goes home through the level-failed path, so LFail is set to 1. RHome ends as 0, because this
	/// write comes after levelFailedNextButton stored 1; the coroutine it started has only reached
	/// its first wait by then.
	/// </summary>
	public void homeButton(){
		GameSoundController.instance.unpassSounds ();
		

		Time.timeScale = 1;

		levelFailedNextButton ();


		PlayerPrefs.SetInt("RHome",0);
	}
	/// <summary>
	/// Flips the animator's Display flag, so each press toggles the storage panel.
	/// </summary>
	public void storageButtn(){
		storageSlidingAnimator.SetBool("Display",!storageSlidingAnimator.GetBool("Display"));
	}
	/// <summary>
	/// Saves field data, then reloads scene index 1 through the loading screen.
	/// </summary>
	public void reload(){
		GameSoundController.instance.unpassSounds ();
		Time.timeScale = 1;

		saveDataToDataBase ();
		StartCoroutine(replayGame());

	}

	/// <summary>
	/// Stores the next level number in db before returning home with RHome set to 1.
	/// </summary>
	public void nextButtonClicked(){

		Time.timeScale = 1;
		saveDataToDataBase ();

		db.updateLevel(db.currentPlayingLevel+1);
		PlayerPrefs.SetInt ("RHome", 1);
		StartCoroutine(returnToHomeScene());
	}

	public void levelFailedNextButton(){
		Time.timeScale = 1;
		saveDataToDataBase ();

		PlayerPrefs.SetInt ("RHome", 1);
		PlayerPrefs.SetInt ("LFail", 1);
		StartCoroutine(returnToHomeScene());
	}



	/// <summary>
	/// Fills the one-star bar as current coins over oneStarTarget: 150 of 200 fills it to 0.75.
	/// </summary>
	public void fillCoinsprogress(int currentCoins){
		fillStarProgrees(oneStarFiller,currentCoins,oneStarTarget);  
	}

	public void fillStarProgrees(Image progressImage, float currentCoins, float targetCoins){
		progressImage.fillAmount=currentCoins/targetCoins;
	}


	/// <summary>
	/// WaitForSeconds runs on scaled time and would never finish at timeScale 0, which is why every
	/// caller sets Time.timeScale to 1 first. After the 6-second splash, scene index 0 loads with
	/// activation held back.
	/// </summary>
	public IEnumerator returnToHomeScene(){
		table.SetActive (false);
		logoLodingPanel.SetActive (true);
		GameSoundController.instance.playLoadingSound ();
		yield return new WaitForSeconds (6);
		AsyncOperation ao = SceneManager.LoadSceneAsync (0);
		ao.allowSceneActivation = false;
		while(!ao.isDone)
		{
			// [0, 0.9] > [0, 1]
			float progress = Mathf.Clamp01(ao.progress / 0.9f);
			loader.fillAmount=progress;
			if (ao.progress >= 0.9f)
			{
				// Once loading reaches 0.9, the full bar stays up for one more second before the
				// scene is allowed to activate.
				yield return new WaitForSeconds (1);
				ao.allowSceneActivation = true;

			}

			yield return null;
		}
	}

	/// <summary>
	/// Same sequence as returnToHomeScene, but it loads scene index 1 to replay the level.
	/// </summary>
	public IEnumerator replayGame(){
		table.SetActive (false);
		logoLodingPanel.SetActive (true);
		GameSoundController.instance.playLoadingSound ();
		yield return new WaitForSeconds (6);
		AsyncOperation ao = SceneManager.LoadSceneAsync (1);
		ao.allowSceneActivation = false;
		while(!ao.isDone)
		{
			// [0, 0.9] > [0, 1]
			float progress = Mathf.Clamp01(ao.progress / 0.9f);
			loader.fillAmount=progress;
			if (ao.progress >= 0.9f)
			{
				yield return new WaitForSeconds (1);
				ao.allowSceneActivation = true;

			}

			yield return null;
		}
	}

	/// <summary>
	/// Records the moment of the pause for resumeGameTime. A second pause before a resume
	/// overwrites gamePauseDate, so only the later gap would be added to the deadline.
	/// </summary>
	public void pauseGameTime(){
		GameSoundController.instance.passSounds ();
		Time.timeScale = 0;
		isGamePaused = true;
		gamePauseDate = DateTime.Now;
		pauseCustomersTime();
		fieldPlacingObject.pauseLandTime ();
	}


	/// <summary>
	/// Pushes the deadline forward by the paused gap, but only once the level has started. Example:
	/// paused at 12:00:10 with a deadline of 12:00:40 and resumed at 12:00:25, the 15-second gap
	/// moves the deadline to 12:00:55, so 30 seconds still remain.
	/// </summary>
	public void resumeGameTime(){
		GameSoundController.instance.unpassSounds ();
		Time.timeScale = 1;
		isGamePaused = false;
		TimeSpan gamePausedTimeSpan=DateTime.Now - gamePauseDate;
		if(instance.isGameStarted==true){
			levelEndDate=levelEndDate.AddSeconds(gamePausedTimeSpan.TotalSeconds);
		}
		resumeCustomersTime();


		fieldPlacingObject.resumeLandTime ();
	}

	public void pauseCustomersTime(){ 
		// Copies the active customers into an array before calling each one. Every entry needs a
		// CustomerController component.
		GameObject[] cus=ShopTable.instance.totalActiveCustomers.ToArray ();
		for (int i = 0; i < cus.Length; i++) { 
			cus [i].GetComponent<CustomerController> ().pauseCutomerTime ();
		}
	
	}


	public void resumeCustomersTime(){ 
		GameObject[] cus=ShopTable.instance.totalActiveCustomers.ToArray ();
		for (int i = 0; i < cus.Length; i++) { 
			cus [i].GetComponent<CustomerController> ().resumeCustomerTime ();
		}

	}
	/// <summary>
	/// Destroys the held object if there is one; the field itself is not reassigned here.
	/// </summary>
	public void destroyHandObject(){
		if (inHandObject != null) {
			Destroy(inHandObject);
		}
	}

	public void starsChecking(){
		// Any customers still left in the level's batch when the check runs count as a single
		// miss, however many remain.
		if(ShopTable.instance.levelCustomers>0){
			no_Of_CustomerMissed++;
		}
		if(gainedCoins>=db.levelTarget){
			isTargetReached=true;
			isTimeReached = true;
			// Reaching the target gives 2 stars, and no counted misses as well sets 3. If the
			// target is not met, totalStarsGained keeps its earlier value.
			totalStarsGained=2;
		}

		if(no_Of_CustomerMissed == 0 && isTargetReached){
			isAllCustomerServed = true;
			totalStarsGained=3;
		}
	}


	/// <summary>
	/// Turns on the first two children of the sickle animation object; stopSickelCutAnimation turns
	/// the same two off.
	/// </summary>
	public void playSickelCutAnimation () {
		sickelCutAnimation.transform.GetChild(0).gameObject.SetActive (true);
		sickelCutAnimation.transform.GetChild (1).gameObject.SetActive (true);
	}
	public void stopSickelCutAnimation () {
		sickelCutAnimation.transform.GetChild (0).gameObject.SetActive (false);
		sickelCutAnimation.transform.GetChild (1).gameObject.SetActive (false);
	}

	public void showMoreGames(){
		MoreGames.instance.ShowMoreGames ();
	}


	public void assaignCoinsAndGems(){
		totalGemsText.text=db.totalGems.ToString();
	}


	/// <summary>
	/// Starts an in-app purchase for the given amount; buyGems and buyCoins below credit amounts
	/// through db.
	/// </summary>
	public void gemsButtonclick(int no_Of_gems){
		InApp.purchaseGems (no_Of_gems);

	}

	public void coinsButtonclick(int no_Of_Coins){
		InApp.purchaseCoins (no_Of_Coins);
	}



	public void buyGems(int no_Of_Gems){

		db.buyGems (no_Of_Gems);
	}
	public void buyCoins(int no_Of_Coins){
		db.buyCoins (no_Of_Coins);

	}

	/// <summary>
	/// Adds the listener only when a ReadAllPackages instance exists. Start calls this once per
	/// scene load.
	/// </summary>
	public void newGameButtonClick(Button newGameButton){
		if(ReadAllPackages.Instance != null)
			   newGameButton.onClick.AddListener(ReadAllPackages.Instance.OpenNewGame);
	}

	/// <summary>
	/// Refreshes the update lists from db, drops the basket items, and returns early if nothing is
	/// left. Otherwise it shows the affordable item with the lowest state, or a random item if none
	/// is affordable, then opens the panel and starts the effects.
	/// </summary>
	public void chekctUpdateItem(){
		
		db.fetchShopUpdateDetails();
		removeFullyUpdateItems();

        if (updateNames.Count == 0){
            return;
        }

		totalCoins=PlayerPrefs.GetInt("TotalCoins");
		totalGems=PlayerPrefs.GetInt("TotalGems");
 
		// This array is replaced by db's result on every pass; the loop's writes to reqUpdateCoins
		// and reqUpdateGems are overwritten later by assaignInformation.
		int[] reqCoinsAndGems=new int[2];
		for(int i=0;i<updateNames.Count;i++){
			reqCoinsAndGems=db.getUpdatedItemCoinsAndGems(updateNames[i],updateState[i]);
			reqUpdateCoins=reqCoinsAndGems[0];
			reqUpdateGems=reqCoinsAndGems[1];
			if(reqCoinsAndGems[0]<=totalCoins && reqCoinsAndGems[1]<=totalGems){
				readytoUpdateItems.Add(i);
			}
		}
		if(readytoUpdateItems.Count>0){
			
			// smallValue starts at 5, so a ready item with state 5 or more is never picked, and if
			// every ready item is at 5 or more the index stays 0. Example: ready indexes [1, 3]
			// with states 2 and 1 pick index 3; on a tie the strict < keeps the earlier one.
			int smallValue=5;
			int index=0;
			for(int j=0;j<readytoUpdateItems.Count;j++){
				if(updateState[readytoUpdateItems[j]]<smallValue){
					smallValue=updateState[readytoUpdateItems[j]];
					index=readytoUpdateItems[j];
				}
			}

		 
			assaignInformation(updateNames[index],updateState[index]);
		}
		else{
			// Random.Range with int arguments excludes the upper bound, so the index stays within
			// 0 to Count minus 1.
			int index=UnityEngine.Random.Range(0,updateNames.Count);
		 
			assaignInformation(updateNames[index],updateState[index]);

		}

		updatePanel.SetActive(true);
		donePanel.SetActive(false);
		rotateFx(fx,newUpdateImage.gameObject);
	}


 
	/// <summary>
	/// Shows the cost from db for this id and state and stores it in the cost fields. The title and
	/// sprite change only when state is below 3. Most sprite names use state+1, TPlacing uses state
	/// itself, and basket cases set only the title, so the previous sprite stays.
	/// </summary>
	public void assaignInformation(string butonId,int state){
		
		int[] reqCoinsAndValues=db.getUpdatedItemCoinsAndGems(butonId,state);
		reqCoins.text=reqCoinsAndValues[0].ToString();
		reqGems.text=reqCoinsAndValues[1].ToString();
		reqUpdateGems=reqCoinsAndValues[1];
		reqUpdateCoins=reqCoinsAndValues[0];

		currentButtonId=butonId;
		if(state<3 && butonId!=null){
			switch (butonId)  {
			case "TBasket":
				informationTitleText.text="Tomato Basket";
				break;
			case "TPlacing":
				informationTitleText.text="Table";
				newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("TPlace"+state);
				break;
			case "BBasket":
				informationTitleText.text="Brinjal Basket";
				break;
			case "TJuice":
				informationTitleText.text="Tomato Juice";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("TJ"+(state+1));
						break;
			case "Mixer":
				informationTitleText.text="Juice Mixer";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("Mixer"+(state+1));
						break;
			case "CaBasket":
				informationTitleText.text="Carrot Basket";
						break;
			case "CaJuice":
				informationTitleText.text="Carrot Juice";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("CaJ"+(state+1));
						break;
			case "PBasket":
				informationTitleText.text="Potato Basket";
						break;
			case "FFries":
				informationTitleText.text="French Fries";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("FF"+(state+1));
						break;
			case "FMachine":
				informationTitleText.text="French Fries Machine";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("FMU"+(state+1));
						break;
			case "CoBasket":
				informationTitleText.text="Corn Basket";
						break;
			case "PopCorn":
				informationTitleText.text="Popcorn";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("Pop"+(state+1));
						break;
			case "PMachine":
				informationTitleText.text="Popcorn Machine";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("PMO"+(state+1));
						break;
			case "CuBasket":
				informationTitleText.text="Cucumber Basket";
						break;
			case "CuJuice":
				informationTitleText.text="Cucumber Juice Basket";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("CuJ"+(state+1));
						break;
			case "CBowl":
				informationTitleText.text="Corn Bowl";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("CB"+(state+1));
						break;
			case "CPMachine":
				informationTitleText.text="Corn Peeler Machine";
						newUpdateImage.sprite= AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>("CP"+(state+1));
						break;
 
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Re-reads balances and lets checkCoinsAndGemsHaving stop the upgrade by showing an error
	/// popup. On success it deducts the cost, then applies the chosen item's effect. Baskets add 2
	/// to the stored product, TPlacing changes the table count, and the rest raise an item or
	/// machine status. Every case also raises the item's ShopUpdate state, each step reading the
	/// value, incrementing it and writing it back.
	/// </summary>
	public void updateItem(){
		totalCoins=PlayerPrefs.GetInt("TotalCoins");
		totalGems=PlayerPrefs.GetInt("TotalGems");
		if(checkCoinsAndGemsHaving()){
			updatePanel.SetActive(false);
			donePanel.SetActive(true);
			updateCoinsGems();
			switch (currentButtonId) {
			case "TBasket":
				int tomatoQuantity=db.getCurrentStatusOfItem("Storage","NoOfHaving","Product","Tomato");
				tomatoQuantity+=2;
				db.setUpdateStatusOfItem("Storage","NoOfHaving","Product","Tomato",tomatoQuantity);
				int TBasketState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","TBasket");
				TBasketState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","TBasket",TBasketState);
				break;
			case "TPlacing":
				// reTurnTableUpdate maps the current table count to the next one: 2 becomes 3, 3
				// becomes 4, 4 becomes 6.
				int currentTableCount = db.getCurrentStatusOfItem("Unlock","NoUnlocked","ItemName","Table");
				currentTableCount = reTurnTableUpdate(currentTableCount);
				db.setUpdateStatusOfItem("Unlock","NoUnlocked","ItemName","Table",currentTableCount);
				int TPlaceState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","TPlacing");
				TPlaceState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","TPlacing",TPlaceState);
				break;
			case "BBasket":
				int BrinjalQuantity=db.getCurrentStatusOfItem("Storage","NoOfHaving","Product","Brinjal");
				BrinjalQuantity+=2;
				db.setUpdateStatusOfItem("Storage","NoOfHaving","Product","Brinjal",BrinjalQuantity);
				int BBasketState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","BBasket");
				BBasketState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","BBasket",BBasketState);
				break;
			case "TJuice":
				int TJuiceState=db.getCurrentStatusOfItem("UpgradeItems","Status","ItemName","TJuice");
				TJuiceState++;
				db.setUpdateStatusOfItem("UpgradeItems","Status","ItemName","TJuice",TJuiceState);
				int TJuiceUpdateState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","TJuice");
				TJuiceUpdateState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","TJuice",TJuiceUpdateState);
				break;
			case "Mixer":
				int mixerState=db.getCurrentStatusOfItem("Machines","Status","MachineName","JMachine");
				mixerState++;
				db.setUpdateStatusOfItem("Machines","Status","MachineName","JMachine",mixerState);
				int MixerUpdateState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","Mixer");
				MixerUpdateState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","Mixer",MixerUpdateState);
				break;
			case "CaBasket":
				int CarrotQuantity=db.getCurrentStatusOfItem("Storage","NoOfHaving","Product","Carrot");
				CarrotQuantity+=2;
				db.setUpdateStatusOfItem("Storage","NoOfHaving","Product","Carrot",CarrotQuantity);
				int CaBasketState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","CaBasket");
				CaBasketState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","CaBasket",CaBasketState);
				break;
			case "CaJuice":
				int carrotJuiceState=db.getCurrentStatusOfItem("UpgradeItems","Status","ItemName","CaJuice");
				carrotJuiceState++;
				db.setUpdateStatusOfItem("UpgradeItems","Status","ItemName","CaJuice",carrotJuiceState);
				int CaJuiceUpdateState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","CaJuice");
				CaJuiceUpdateState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","CaJuice",CaJuiceUpdateState);
				break;

			case "PBasket":
				int PotatoQuantity=db.getCurrentStatusOfItem("Storage","NoOfHaving","Product","Potato");
				PotatoQuantity+=2;
				db.setUpdateStatusOfItem("Storage","NoOfHaving","Product","Potato",PotatoQuantity);
				int PBasketState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","PBasket");
				PBasketState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","PBasket",PBasketState);
				break;
			case "FFries":
				int FriesState=db.getCurrentStatusOfItem("UpgradeItems","Status","ItemName","FFries");
				FriesState++;
				db.setUpdateStatusOfItem("UpgradeItems","Status","ItemName","FFries",FriesState);
				int FriesUpdateState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","FFries");
				FriesUpdateState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","FFries",FriesUpdateState);
				break;
			case "FMachine":
				int FMachineState=db.getCurrentStatusOfItem("Machines","Status","MachineName","FMachine");
				FMachineState++;
				print("Setting as"+FMachineState);
				db.setUpdateStatusOfItem("Machines","Status","MachineName","FMachine",FMachineState);
				int FMachineupdateState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","FMachine");
				FMachineupdateState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","FMachine",FMachineupdateState);
				break;

			case "CoBasket":
				int CornQuantity=db.getCurrentStatusOfItem("Storage","NoOfHaving","Product","Corn");
				CornQuantity+=2;
				db.setUpdateStatusOfItem("Storage","NoOfHaving","Product","Corn",CornQuantity);
				int CoBasketState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","CoBasket");
				CoBasketState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","CoBasket",CoBasketState);
				break;
			case "PopCorn":
				int popState=db.getCurrentStatusOfItem("UpgradeItems","Status","ItemName","PopCorn");
				popState++;
				db.setUpdateStatusOfItem("UpgradeItems","Status","ItemName","PopCorn",popState);
				int PopCornState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","PopCorn");
				PopCornState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","PopCorn",PopCornState);
				break;
			case "PMachine":
				int PMachineState=db.getCurrentStatusOfItem("Machines","Status","MachineName","CMachine");
				PMachineState++;
				db.setUpdateStatusOfItem("Machines","Status","MachineName","CMachine",PMachineState);
				int PMachineupdateState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","PMachine");
				PMachineupdateState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","PMachine",PMachineupdateState);
				break;

			case "CuBasket":
				int cucumerQuantity=db.getCurrentStatusOfItem("Storage","NoOfHaving","Product","Cucumber");
				cucumerQuantity+=2;
				db.setUpdateStatusOfItem("Storage","NoOfHaving","Product","Cucumber",cucumerQuantity);
				int CuBasketState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","CuBasket");
				CuBasketState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","CuBasket",CuBasketState);
				break;
			case "CuJuice":
				int CuJuiceState=db.getCurrentStatusOfItem("UpgradeItems","Status","ItemName","CuJuice");
				CuJuiceState++;
				db.setUpdateStatusOfItem("UpgradeItems","Status","ItemName","CuJuice",CuJuiceState);
				int CujuiceupdateState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","CuJuice");
				CujuiceupdateState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","CuJuice",CujuiceupdateState);
				break;
			case "CBowl":
				int BowlState=db.getCurrentStatusOfItem("UpgradeItems","Status","ItemName","CBowl");
				BowlState++;
				db.setUpdateStatusOfItem("UpgradeItems","Status","ItemName","CBowl",BowlState);
				int cornupdateupdateState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","CBowl");
				cornupdateupdateState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","CBowl",cornupdateupdateState);
				break;
			case "CPMachine":
				int CPMachineState=db.getCurrentStatusOfItem("Machines","Status","MachineName","CPMachine");
				CPMachineState++;
				db.setUpdateStatusOfItem("Machines","Status","MachineName","CPMachine",CPMachineState);
				int CPMachineupdateState=db.getCurrentStatusOfItem("ShopUpdate","State","Name","CPMachine");
				CPMachineupdateState++;
				db.setUpdateStatusOfItem("ShopUpdate","State","Name","CPMachine",CPMachineupdateState);
				break;
			}


		}
	}
	/// <summary>
	/// Next table count after an upgrade: 2 gives 3, 3 gives 4, 4 gives 6. Any other count returns
	/// 0.
	/// </summary>
	public int reTurnTableUpdate(int current){
		if(current==2){
			return 3;
		}
		else if(current==3){
			return 4;
		}
		else if(current==4){
			return 6;
		}
		else {
			return 0;
		}
	}
	/// <summary>
	/// Removes each basket entry from both parallel lists at the same index so they stay aligned.
	/// Only the first entry with each name is removed.
	/// </summary>
	public void removeFullyUpdateItems(){
		
		int i= 0;
		if(updateNames.Contains("TBasket")==true){
			i=updateNames.IndexOf("TBasket");
			updateNames.RemoveAt(i);
			updateState.RemoveAt(i);
		}
		if(updateNames.Contains("BBasket")==true){
			i=updateNames.IndexOf("BBasket");
			updateNames.RemoveAt(i);
			updateState.RemoveAt(i);
		}
		if(updateNames.Contains("CaBasket")==true){
			i=updateNames.IndexOf("CaBasket");
			updateNames.RemoveAt(i);
			updateState.RemoveAt(i);
		}
		if(updateNames.Contains("PBasket")==true){
			i=updateNames.IndexOf("PBasket");
			updateNames.RemoveAt(i);
			updateState.RemoveAt(i);
		}
		if(updateNames.Contains("CoBasket")==true){
			i=updateNames.IndexOf("CoBasket");
			updateNames.RemoveAt(i);
			updateState.RemoveAt(i);
		}
		if(updateNames.Contains("CuBasket")==true){
			i=updateNames.IndexOf("CuBasket");
			updateNames.RemoveAt(i);
			updateState.RemoveAt(i);
		}
	}


	/// <summary>
	/// Gems are checked before coins, so at most one error popup appears. Example: needing 10 coins
	/// and 2 gems while holding 5 coins and 1 gem shows only the gem error.
	/// </summary>
	public bool checkCoinsAndGemsHaving(){
		bool isEnough=false;
		if(reqUpdateGems<=totalGems){
			isEnough=true;
		}
		else{
			isEnough=false;
			gemsErrorPopup.SetActive(true);
			return isEnough;
		}

		if(reqUpdateCoins<=totalCoins){
			isEnough=true;
		}
		else{
			isEnough=false;
			coinsErrorPopup.SetActive(true);
			return isEnough;
		}
 
		return isEnough;
	}

	/// <summary>
	/// Subtracts the stored costs from the cached balances. It relies on totalCoins and totalGems
	/// having just been re-read, as updateItem does, then saves them and refreshes the UI.
	/// </summary>
	public void updateCoinsGems(){

		totalGems-= reqUpdateGems;
		PlayerPrefs.SetInt("TotalGems",totalGems);
		totalCoins-=reqUpdateCoins;
		PlayerPrefs.SetInt("TotalCoins",totalCoins);
		FarmGameUI.instance.totalCoins.text=totalCoins.ToString();
		PlayerPrefs.Save();
		FarmGameUI.instance.displayTotaCoinsAndGems();
	}

	/// <summary>
	/// Spins fx one full turn every 10 seconds, forever, and punches the display's scale in a
	/// looping 3-second pulse.
	/// </summary>
	public void rotateFx(GameObject fx,GameObject display){

		iTween.RotateAdd(fx, iTween.Hash("z", -360, "islocal", true, "time",10f, "easetype", "linear", "looptype", "loop"));
		iTween.PunchScale(display, iTween.Hash("x", 0.1f, "y", -0.2f, "z", 0f, "time",3f, "looptype", "loop"));
	}


	/// <summary>
	/// Fades the panel's CanvasGroup using scaled deltaTime, so the fade stalls while
	/// Time.timeScale is 0.
	/// </summary>
	public void doDisable(GameObject disablePanel,float speed){
		StartCoroutine (startDisable(disablePanel,speed));
	
	}
	IEnumerator startDisable(GameObject disablePanel,float speed){
		// Example: at speed 2 and 60 frames per second each frame removes about 0.033, so alpha
		// goes from 1 to below 0.05 in 29 frames. It is then snapped to 0 and the panel is
		// deactivated.
		while(disablePanel.GetComponent<CanvasGroup>().alpha>=0.05f){
			disablePanel.GetComponent<CanvasGroup>().alpha -= Time.deltaTime*speed;
			yield return 0;
		}
		disablePanel.GetComponent<CanvasGroup>().alpha=0;
		disablePanel.SetActive(false);
		yield return 0;
	}
}
