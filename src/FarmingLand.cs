/*
 * Runs one farm plot through its life: locked, unlocked and empty, sown, half grown, ripe, then
 * harvested back to empty. Taps reach OnMouseUp, which opens the unlock, seeding, sickle or status
 * pop-up held by Gamemanager, and placeSeeds and cuttingTheCrop then sow or reap. Growth is a
 * wall-clock countdown to targetPrepareDate that updateCoroutine checks each frame, moving
 * fieldState from 1 to 2 at half time and to 3 at zero. Sprites are chosen by crop name plus
 * fieldState - 1. State is loaded and saved through FieldPlacing, and pauses push the deadline
 * back by their length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FarmingLand : MonoBehaviour {

    /// <summary>
    /// Taken from Gamemanager in Start; updateFields writes this plot's row through it.
    /// </summary>
    public DatabaseManagement db;

    /// <summary>
    /// Empty-plot sprite shown by unlockLand; after a harvest the plot uses SeedManager's emptyLand
    /// sprite instead.
    /// </summary>
    public Sprite unlockLandSprite;

    public bool isUnlocked;
    /// <summary>
    /// While true, updateCoroutine keeps looping but skips every time check, so the plot neither
    /// grows nor ripens.
    /// </summary>
    public bool isGamePaused;
    public bool isEmptyField = true;
    public bool isPrepared;
    public bool startPreparing;
    /// <summary>
    /// Crop name, used both as the prefix of the growth sprite keys and as the value saved to the
    /// database; empty when nothing is planted.
    /// </summary>
    public string fieldHolding = string.Empty;
    /// <summary>
    /// Deadline text loaded by FieldPlacing in the "F" format that updateFields writes; only
    /// dbCalculation parses it.
    /// </summary>
    public string preparingTime = string.Empty;

    /// <summary>
    /// Loaded from the database; a value of 1 makes Start unlock the plot.
    /// </summary>
    public int unlockId;
    public int fieldId;
    /// <summary>
    /// 0 empty, 1 sown, 2 past half time, 3 ripe; fieldState - 1 gives sprite stage 0, 1 or 2.
    /// </summary>
    public int fieldState;
    /// <summary>
    /// Grow time in seconds for the sown crop, read from SeedsGrowing.
    /// </summary>
    public int timeTocompletePrepare;

    /// <summary>
    /// Length of the countdown when it was started; used for the half-way test and as the status
    /// bar's maximum.
    /// </summary>
    public double totalSecondsRequiredToPrepare;
    /// <summary>
    /// Seconds left as of the latest frame; its last value before ripening is zero or below.
    /// </summary>
    public double tempSeconds;

    /// <summary>
    /// Offset in screen pixels added to the plot's screen position to place the seeding pop-up.
    /// </summary>
    public Vector2 popUpOffset;
    /// <summary>
    /// Only a z of 40 or -40 has any effect: it turns the shared seeding pop-up to or from its
    /// rotated pose.
    /// </summary>
    public Vector3 popUprotateOffset;

    DateTime date;

    /// <summary>
    /// Local wall-clock time when the crop ripens; resumeLandTime moves it later after a pause.
    /// </summary>
    public DateTime targetPrepareDate;
    public DateTime gamePausedDate;


    TimeSpan tsp;  

	/// <summary>
	/// dbCalculation must run before unlockLand, because the coroutine unlockLand starts loops only
	/// while startPreparing is already true. With fieldState 0 the saved deadline text is never
	/// parsed.
	/// </summary>
	void Start () {

        db = Gamemanager.instance.db;

        if (fieldState > 0)
        {
            dbCalculation();
        }

        if(unlockId == 1)
        {
            unlockLand();
            // unlockLand shows the empty plot, so a restored crop's stage is shown again.
            UpdateSeeds(fieldState - 1);
        }
    }

    /// <summary>
    /// Polls once per frame, since yield return 0 waits a frame, until startPreparing turns false
    /// on ripening or harvest. With a 60-second crop, at 30 s left the half-way test moves state 1
    /// to 2 and shows stage 1; at 0 s the state becomes 3 and stage 2 shows.
    /// </summary>
    IEnumerator updateCoroutine()
    {
        while (startPreparing)
        {
            if (startPreparing && !isPrepared && !isGamePaused)
            {
                tsp = targetPrepareDate - System.DateTime.Now;
                tempSeconds = tsp.TotalSeconds;
                // Ripening sets fieldState to 3 before the half-way test below, so that test
                // cannot also fire in the same frame.
                if (tsp.TotalSeconds <= 0.0f)
                {
                    isPrepared = true;
                    Gamemanager.instance.playSickelCutAnimation();
                    startPreparing = false;
                    fieldState = 3;
                    UnlockTable.instance.enableFarmHelpIcon(1, Vector3.one, 0, 0, 0, "Tap here to collect it..!!", "CropReady");
                    UpdateSeeds(fieldState - 1);
                }

                // For a restored plot totalSecondsRequiredToPrepare holds the seconds left at
                // load, so half time is measured from then: 100 s left at load gives stage 2 at 50
                // s left.
                if(totalSecondsRequiredToPrepare / 2 >= tsp.TotalSeconds && fieldState == 1)
                {
                     fieldState = 2;
                     UpdateSeeds(fieldState - 1);
               }
            }
            yield return 0;
        }
        yield return 0;
    }

    /// <summary>
    /// Ignored while the pointer is over UI or two or more touches are down. The branch follows tag
    /// and state: an untagged plot is still locked, an empty one gets the seeding pop-up, a ripe
    /// one the sickle pop-up, a growing one the status bar. The farm sound plays after whichever
    /// branch ran.
    /// </summary>
    private void OnMouseUp()
    {
        if (!FarmGameUI.instance.isUiElement() && Input.touchCount < 2)
        {
            if (gameObject.tag == "Untagged")
            {
                Gamemanager.instance.deactivateCurrentPopUp();
                // FieldPlacing.unlockField reads this reference when the player confirms, so it
                // has to be set before the pop-up opens.
                Gamemanager.instance.unlockField = gameObject;
                Gamemanager.instance.unlockLandPopUp.SetActive(true);
            }
            else if (isEmptyField)
            {
                Gamemanager.instance.seedingHand.SetActive(false);
                UnlockTable.instance.enableFarmHelpIcon(1, Vector3.one, 0, 0, 0, "Drag seeds on field...!!", "SeedingHand");
                Vector3 tempPopuPosition = Camera.main.WorldToScreenPoint(gameObject.transform.position);
                // The offset is added in screen pixels, then the point is converted back to world
                // space and z is fixed at 100.
                Vector3 actualPosition = Camera.main.ScreenToWorldPoint(new Vector3(tempPopuPosition.x + popUpOffset.x, tempPopuPosition.y + popUpOffset.y, 0));
                actualPosition.z = 100;
                Gamemanager.instance.seedingPopUp.transform.position = actualPosition;
                // seedingPopUpRotated is shared by all plots and records whether the single
                // seeding pop-up is turned. A plot with z -40 undoes the turn only when the flag
                // is set, and one with z 40 applies it only when the flag is clear, so repeated
                // taps add no further turns.
                if (Gamemanager.instance.seedingPopUpRotated && popUprotateOffset.z == -40)
                {
                    Gamemanager.instance.seedingPopUp.transform.Rotate(popUprotateOffset);
                    Gamemanager.instance.seedingPopUpRotated = false;
                }
                if (popUprotateOffset.z == 40 && !Gamemanager.instance.seedingPopUpRotated)
                {
                    Gamemanager.instance.seedingPopUp.transform.Rotate(popUprotateOffset);
                    Gamemanager.instance.seedingPopUpRotated = true;
                }
                Gamemanager.instance.deactivateCurrentPopUp();
                Gamemanager.instance.currentPopUp = Gamemanager.instance.seedingPopUp;
                Gamemanager.instance.seedingPopUp.SetActive(true);
            }
            else if (!isEmptyField && isPrepared)
            {
                Gamemanager.instance.collectHand.SetActive(false);
                UnlockTable.instance.enableFarmHelpIcon(1, Vector3.one, 0, 0, 0, "Drag sickle to collect crop...!!", "CollectHand");
                Vector3 tempSickelPopuPosition = Camera.main.WorldToScreenPoint(gameObject.transform.position);
                // Unlike the seeding pop-up, no offset is added: the sickle sits on the plot's own
                // screen point.
                Vector3 actualSickelPosition = Camera.main.ScreenToWorldPoint(new Vector3(tempSickelPopuPosition.x, tempSickelPopuPosition.y, 0));
                actualSickelPosition.z = 100;
                Gamemanager.instance.sickelPopUp.transform.position = actualSickelPosition;

                Gamemanager.instance.deactivateCurrentPopUp();
                Gamemanager.instance.currentPopUp = Gamemanager.instance.sickelPopUp;
                Gamemanager.instance.sickelPopUp.SetActive(true);
            }
            else if (!isEmptyField && !isPrepared)
            {
                // The status bar is placed where the pointer is, not on the plot.
                Vector3 tempPopuPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                tempPopuPosition.z = 100;
                showCropStatusBar(tempPopuPosition);
            }

            GameSoundController.instance.playFarmSound(gameObject, 0);
        }
    }

    /// <summary>
    /// Acts only on an empty plot. The crop id is stored in fieldHolding and, with the suffix 0,
    /// picks the first-stage sprite; fieldState 1 and the crop's grow time from SeedsGrowing then
    /// feed CalculateTime, which starts the countdown.
    /// </summary>
    public void placeSeeds(string id)
    {
        if (isEmptyField)
        {
            UnlockTable.instance.disabelFarmIcon(1, "Disable Sowing Help");
            hideSeedingPopUp();
            GameSoundController.instance.playFarmSound(gameObject, 1);
            // Cleared here, so a second drop on the same plot is refused by the guard above.
            isEmptyField = false;
            switch (id)
            {
                case "Carrot":
                    {
                        gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id + "0");
                        fieldHolding = "Carrot";
                        fieldState = 1;
                        timeTocompletePrepare = SeedsGrowing.instance.carrotGrowTime;
                        CalculateTime();
                        break;
                    }
                case "Tomato":
                    {
                        gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id + "0");
                        fieldHolding = "Tomato";
                        fieldState = 1;
                        timeTocompletePrepare = SeedsGrowing.instance.tomatoGrowTime;
                        CalculateTime();
                        break;
                    }
                case "Brinjal":
                    {
                        gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id + "0");
                        fieldHolding = "Brinjal";
                        fieldState = 1;
                        timeTocompletePrepare = SeedsGrowing.instance.brinjalGrowTime;
                        CalculateTime();
                        break;
                    }
                case "Corn":
                    {
                        gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id + "0");
                        fieldHolding = "Corn";
                        fieldState = 1;
                        timeTocompletePrepare = SeedsGrowing.instance.cornGrowTime;
                        CalculateTime();
                        break;
                    }
                case "Potato":
                    {
                        gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id + "0");
                        fieldHolding = "Potato";
                        fieldState = 1;
                        timeTocompletePrepare = SeedsGrowing.instance.potatoGrowTime;
                        CalculateTime();
                        break;
                    }
                case "Cucumber":
                    {
                        gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id + "0");
                        fieldHolding = "Cucumber";
                        fieldState = 1;
                        timeTocompletePrepare = SeedsGrowing.instance.cucumberGrowTime;
                        CalculateTime();
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Shows stage id of the held crop using the key crop name plus stage number, such as Corn1 for
    /// stage 1 of Corn. When fieldHolding is empty or not one of the six crops, the sprite is left
    /// unchanged.
    /// </summary>
    public void UpdateSeeds(int id)
    {
        switch (fieldHolding)
        {
            case "Carrot":
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(fieldHolding + id.ToString());
                    break;
                }
            case "Tomato":
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(fieldHolding + id.ToString());
                    break;
                }
            case "Brinjal":
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(fieldHolding + id.ToString());
                    break;
                }
            case "Corn":
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(fieldHolding + id.ToString());
                    break;
                }
            case "Potato":
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(fieldHolding + id.ToString());
                    break;
                }
            case "Cucumber":
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(fieldHolding + id.ToString());
                    break;
                }
        }
    }

    /// <summary>
    /// The deadline is now plus timeTocompletePrepare seconds, and the countdown length is measured
    /// against a second clock reading, so it comes out at about that number, e.g. about 60 for a
    /// 60-second crop. startPreparing must be true before StartCoroutine, or the loop would exit at
    /// once.
    /// </summary>
    public void CalculateTime()
    {
        date = System.DateTime.Now;
        targetPrepareDate = date.AddSeconds(timeTocompletePrepare);
        tsp = targetPrepareDate - System.DateTime.Now;
        totalSecondsRequiredToPrepare = tsp.TotalSeconds;
        UpdateSeeds(fieldState - 1);
        startPreparing = true;
        StartCoroutine(updateCoroutine());
    }

    /// <summary>
    /// Restores a growing plot from its saved deadline but starts no coroutine; unlockLand does
    /// that from Start. ParseExact with a null provider uses the current culture's full date and
    /// time pattern, matching ToString("F") in updateFields under the same culture. A deadline
    /// already past gives a negative remaining time, so the plot ripens on the first unpaused
    /// frame.
    /// </summary>
    public void dbCalculation()
    {
        isEmptyField = false;
        targetPrepareDate = DateTime.ParseExact(preparingTime, "F", null);
        tsp = targetPrepareDate - System.DateTime.Now;
        totalSecondsRequiredToPrepare = tsp.TotalSeconds;
        UpdateSeeds(fieldState - 1);
        startPreparing = true;
    }

    /// <summary>
    /// Hands the deadline and countdown length to the shared CropStatus bar, which stays hidden
    /// while it is set up and is shown last, after the open pop-up is closed.
    /// </summary>
    public void showCropStatusBar(Vector3 barPosition)
    {
        Gamemanager.instance.cropStatusBar.SetActive(false);
        Gamemanager.instance.cropStatusBar.GetComponent<CropStatus>().Targetdate = targetPrepareDate;
        Gamemanager.instance.cropStatusBar.GetComponent<CropStatus>().filler.maxValue = (float)totalSecondsRequiredToPrepare;
        Gamemanager.instance.cropStatusBar.transform.position = barPosition;
        Gamemanager.instance.deactivateCurrentPopUp();
        Gamemanager.instance.currentPopUp = Gamemanager.instance.cropStatusBar;
        Gamemanager.instance.cropStatusBar.SetActive(true);
    }

    /// <summary>
    /// Harvest. The plot is reset only if collectCrop accepts the crop. If it does not, the plot
    /// keeps its crop and stays ripe.
    /// </summary>
    public void cuttingTheCrop()
    {
        if (isPrepared)
        {
            // The help, pop-up and sound steps run whether or not collectCrop accepts the crop.
            UnlockTable.instance.showEnterShopHelp();
            hideSickelPopUp();
           GameSoundController.instance.playFarmSound(gameObject, 2);
            if (ProductPlacing.instance.collectCrop(fieldHolding, 2))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = SeedManager.instance.emptyLand;
                UnlockTable.instance.disabelFarmIcon(1, "Collecting Tomatos Help");
                UnlockTable.instance.enableFarmHelpIcon(1, Gamemanager.instance.jumpToShopButton.transform.localPosition, 0, 120, 0, "Tap here to Return shop", "Return Shop");
                // Has to run while fieldHolding still names the crop, since playCuttingParticles
                // picks the animation from it.
                playCuttingParticles();
                fieldHolding = string.Empty;
                fieldState = 0;
                isPrepared = false;
                isEmptyField = true;
                // Clearing startPreparing ends the coroutine loop; state 0 in the saved row makes
                // Start skip dbCalculation on the next load.
                startPreparing = false;
                totalSecondsRequiredToPrepare = 0;
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                gameObject.transform.GetChild(0).GetComponent<Animator>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Writes kind "F", id, state, crop, the deadline as "F" text for dbCalculation, and the
    /// position truncated to whole units, so an x of 3.7 is saved as 3.
    /// </summary>
    public void updateFields()
    {
        db.updateFieldInformation("F", fieldId, fieldState, fieldHolding, targetPrepareDate.ToString("F"), (int)gameObject.transform.position.x, (int)transform.position.y, 0);
    }

    /// <summary>
    /// Starts the harvest animation only for the six known crops, passing the crop name on as the
    /// animator trigger.
    /// </summary>
    public void playCuttingParticles()
    {
        switch (fieldHolding)
        {
            case "Carrot":
                {
                   StartCoroutine( playCuttngAnimation("Carrot"));
                    break;
                }
            case "Tomato":
                {
                    StartCoroutine(playCuttngAnimation("Tomato"));
                    break;
                }
            case "Brinjal":
                {
                   StartCoroutine(playCuttngAnimation("Brinjal"));
                    break;
                }
            case "Corn":
                {
                    StartCoroutine(playCuttngAnimation("Corn"));
                    break;
                }
            case "Potato":
                {
                    StartCoroutine(playCuttngAnimation("Potato"));
                    break;
                }
            case "Cucumber":
                {
                   StartCoroutine(playCuttngAnimation("Cucumber"));
                    break;
                }
        }
    }

    /// <summary>
    /// Takes about three seconds. The collider is off for the first two, so taps are ignored while
    /// the two effects under child 1 play, started 0.2 s apart with the crop name as trigger. Then
    /// the product under child 2 gets the crop's sprite, plays its Collect trigger and hides after
    /// one more second.
    /// </summary>
    public IEnumerator playCuttngAnimation(string parameterID)
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        gameObject.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.GetComponent<Animator>().SetTrigger(parameterID);
        yield return new WaitForSeconds(0.2f);
        gameObject.transform.GetChild(1).gameObject.transform.GetChild(1).gameObject.SetActive(true);
        gameObject.transform.GetChild(1).gameObject.transform.GetChild(1).gameObject.GetComponent<Animator>().SetTrigger(parameterID);
        yield return new WaitForSeconds(1.8f);
        gameObject.transform.GetChild(1).gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.transform.GetChild(1).gameObject.transform.GetChild(1).gameObject.SetActive(false);
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        assaignCollectedProduct(gameObject.transform.GetChild(2).gameObject, parameterID);
        gameObject.transform.GetChild(2).gameObject.SetActive(true);
        gameObject.transform.GetChild(2).GetComponent<Animator>().SetTrigger("Collect");
        yield return new WaitForSeconds(1f);
        gameObject.transform.GetChild(2).gameObject.SetActive(false);
    }

    #region Help

    /// <summary>
    /// Both hide helpers switch off only an active pop-up; placeSeeds and cuttingTheCrop call them
    /// once the drag has been used.
    /// </summary>
    public void hideSickelPopUp()
    {
        if (Gamemanager.instance.sickelPopUp.activeInHierarchy)
        {
            Gamemanager.instance.sickelPopUp.SetActive(false);
        }
    }

    public void hideSeedingPopUp()
    {
        if (Gamemanager.instance.seedingPopUp.activeInHierarchy)
        {
            Gamemanager.instance.seedingPopUp.SetActive(false);
        }
    }

    #endregion Help

    /// <summary>
    /// Turns on the given object's Animator after a random delay of 1 to 5 seconds.
    /// </summary>
    public void playJumpAnimation(GameObject animator)
    {
        StartCoroutine(startJumpAnimation(animator));
    }


    IEnumerator startJumpAnimation(GameObject animator)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 5f));
        animator.GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Polls Time.timeScale: 0 starts a pause and exactly 1 ends it, and isGamePaused keeps either
    /// from running twice in a row. Any other scale leaves the state as it is.
    /// </summary>
    public void checkGamesisPaused()
    {
    if(Time.timeScale == 0 && !isGamePaused)
        {
            isGamePaused = true;
            pauseLandTime();
        }

        if(isGamePaused && Time.timeScale == 1)
        {
            resumeLandTime();
            isGamePaused = false;
        }
    }

    /// <summary>
    /// Skipped once the game is over. The start time comes from Gamemanager, so plots paused
    /// together share one start time.
    /// </summary>
    public void pauseLandTime()
    {
        if (!Gamemanager.instance.isGameOver)
        {
            isGamePaused = true;
            gamePausedDate = Gamemanager.instance.gamePauseDate;
        }
    }

    /// <summary>
    /// Pushes the deadline back by the pause length: a 120-second pause moves ripening 120 seconds
    /// later. totalSecondsRequiredToPrepare is unchanged, so half time moves by the same amount.
    /// </summary>
    public void resumeLandTime()
    {
        if (!Gamemanager.instance.isGameOver)
        {
            isGamePaused = false;
            TimeSpan extraTime = DateTime.Now - gamePausedDate;
            targetPrepareDate = targetPrepareDate.AddSeconds(extraTime.TotalSeconds);
        }
    }

    /// <summary>
    /// The "Field" tag is what OnMouseUp and FieldPlacing.UpdateFields check, and the list entry
    /// lets FieldPlacing pause and resume this plot. The coroutine started here exits at once
    /// unless a restored crop has already set startPreparing.
    /// </summary>
    public void unlockLand()
    {
        isUnlocked = true;
        gameObject.GetComponent<SpriteRenderer>().sprite = unlockLandSprite;
        gameObject.tag = "Field";
        Gamemanager.instance.fieldPlacingObject.totalActiveFields.Add(gameObject);
        StartCoroutine(updateCoroutine());
    }

    /// <summary>
    /// Sets both children of the product object to the crop's plain sprite key, with no stage
    /// number; unknown ids leave them unchanged.
    /// </summary>
    public void assaignCollectedProduct(GameObject productParent, string id)
    {
        switch (id)
        {
            case "Carrot":
                {
                    productParent.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    productParent.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    break;
                }
            case "Tomato":
                {
                    productParent.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    productParent.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    break;
                }
            case "Brinjal":
                {
                    productParent.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    productParent.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    break;
                }
            case "Corn":
                {
                    productParent.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    productParent.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    break;
                }
            case "Potato":
                {
                    productParent.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    productParent.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    break;
                }
            case "Cucumber":
                {
                    productParent.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    productParent.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = FarmSpriteController.instance.returnSprite(id);
                    break;
                }
        }
    }
}
