/*
 * Drives one farm animal through a feed, prepare and collect cycle on a real-clock timer, with a
 * popup for each stage. Feeding sets animalStatus to 1 and a target DateTime, Update counts down
 * to it and marks the animal prepared, and collectProduct hands the product to ProductController
 * and resets the animal to empty. While the animal is preparing, a coroutine and iTween callbacks
 * chain into a wander loop: wait, ask AnimalController for a new seat, turn, move, then repeat.
 * Popups are shared objects on AnimalShopGamemanager.instance, and only its currentPopUp is shown
 * at a time. Pause and resume push the target date forward by the paused time, and
 * updateAnimalInfo saves the state to the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Animal : MonoBehaviour
{
    public AnimalController anmlCtrl;
    public Camera myMainCamera;
    public Animator animalAnimator;
    public AudioSource animalAus;
    public string animalName;
    public int animalId;
    /// <summary>
    /// 0 means empty; feeding sets 1, and Start treats any value above 0 as a preparation to
    /// resume.
    /// </summary>
    public int animalStatus;
    /// <summary>
    /// Index of the animal's current seat in AnimalController's position arrays; the controller
    /// rewrites it each time it picks a new spot.
    /// </summary>
    public int seaId;
    public bool isEmpty = true;
    public bool isPrepared;
    public bool isGamePaused;
    public bool startPreparing;
    public int timeTocompletePrepare; // time to complete the prepare
    /// <summary>
    /// Used as the status bar's maximum; it is the full duration when the animal is fed, but in
    /// Start it is the time left at load.
    /// </summary>
    public double totalSecondsRequiredToPrepare;

    public double tempSeconds; // temperory for the seconds.

    DateTime date;
    /// <summary>
    /// Saved with the "F" pattern, which keeps no fractional seconds, and moved forward by
    /// resumeAnimalTime after each pause.
    /// </summary>
    public DateTime targetPrepareDate;
    public DateTime gamePausedDate;
    TimeSpan tsp;


    void Start()
    {
        myMainCamera = AnimalShopGamemanager.instance.mainCamera;
        anmlCtrl = AnimalShopGamemanager.instance.anmlCtrl;
        animalAnimator = gameObject.GetComponent<Animator>();
        animalAus = gameObject.GetComponent<AudioSource>();

        //check the animal Status 
        if (animalStatus > 0)
        {
            isEmpty = false;
            // Resumes a saved preparation; if the target has already passed, the time left is
            // negative and the first Update marks the animal prepared.
            tsp = targetPrepareDate - System.DateTime.Now;
            totalSecondsRequiredToPrepare = tsp.TotalSeconds;
            startPreparing = true;

            animalAnimator.SetInteger("Animal", 1);
            StartCoroutine(startAnimalWalk());
        }
    }


    void Update()
    {
        if (startPreparing)
        {
            if (!isPrepared && !isGamePaused)
            {
                tsp = targetPrepareDate - System.DateTime.Now;
                tempSeconds = tsp.TotalSeconds;

                // Lower on screen draws in front: y = 2.3 gives order -11, and y = -1 gives 5.
                GetComponent<SpriteRenderer>().sortingOrder = -(int)(transform.position.y * 5);

                // Runs once, because startPreparing is cleared here; iTween.Stop ends any turn or
                // move in progress so the wander chain stops.
                if (tsp.TotalSeconds <= 0)
                {
                    isPrepared = true;
                    iTween.Stop(gameObject);
                    animalAnimator.SetInteger("Animal", 2);
                    AnimalShopGamemanager.instance.displayCollectText.SetActive(true);
                    startPreparing = false;
                }
            }
        }
    }

    private void OnMouseDown()
    {
        // Clicks that land on UI, or that come with two or more touches, are ignored.
        if (!isUiElement() && Input.touchCount < 2)
        {
            GameObject reqPopUp = returnPopUp(gameObject.tag);
            if (isEmpty) // if the animal is not feeded
            {

                // Going from world to screen and back with z = 0 places the popup at the animal's
                // on-screen point before z is set to 100.
                Vector3 position = myMainCamera.WorldToScreenPoint(gameObject.transform.position);
                Vector3 worldPostion = myMainCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
                worldPostion.z = 100;
                reqPopUp.transform.position = worldPostion;
                activeFeed(reqPopUp);
                showPopUp(reqPopUp);
            }
            else if (!isEmpty && !isPrepared) // if animal is feeded and not prepared
            {
                // The status bar is placed at the click point rather than at the animal.
                Vector3 position = myMainCamera.ScreenToWorldPoint(Input.mousePosition);
                position.z = 100; //make sure it appears behind the GUI
                showAnimalStatusBar(position);
            }
            else if (isPrepared)
            {
                Vector3 position = myMainCamera.WorldToScreenPoint(gameObject.transform.position);
                Vector3 worldPostion = myMainCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
                worldPostion.z = 100;
                reqPopUp.transform.position = worldPostion;
                activeCollect(reqPopUp);
                showPopUp(reqPopUp);
            }
        }
    }

    /// <summary>
    /// Food only counts when it matches the animal's tag; feeding a cow with hen food hides the
    /// popup but leaves the animal empty.
    /// </summary>
    public void feedAnimal(string id)
    {
        if (isEmpty) // check if the animal is already feeded
        {
            // The popup is hidden even when the food does not match.
            hideFeedingPopUp();

            switch (id)
            {
                case "CowFood":
                    if (gameObject.tag == "Cow")
                    {
                        isEmpty = false;
                        animalAnimator.SetInteger("Animal", 1);
                        // A cow takes 10 seconds; a hen or a sheep takes 15.
                        timeTocompletePrepare = 10;
                        CalculateTime();

                        StartCoroutine(startAnimalWalk());
                    }
                    break;
                case "HenFood":
                    if (gameObject.tag == "Hen")
                    {
                        isEmpty = false;
                        animalAnimator.SetInteger("Animal", 1);
                        timeTocompletePrepare = 15;
                        CalculateTime();

                        StartCoroutine(startAnimalWalk());
                    }
                    break;
                case "SheepFood":
                    if (gameObject.tag == "Sheep")
                    {
                        isEmpty = false;
                        animalAnimator.SetInteger("Animal", 1);
                        timeTocompletePrepare = 15;
                        CalculateTime();

                        StartCoroutine(startAnimalWalk());
                    }
                    break;
            }
        }
    }

    public void hideFeedingPopUp()
    {
        // Hides whichever popup is current, which need not be a feed popup.
        if (AnimalShopGamemanager.instance.currentPopUp.activeInHierarchy)
        {
            AnimalShopGamemanager.instance.currentPopUp.SetActive(false);
        }
    }

    public void CalculateTime()
    {
        animalStatus = 1;
        date = System.DateTime.Now;
        // Example: timeTocompletePrepare 10 at 12:00:00 gives a target of 12:00:10 and about 10
        // seconds required; Update then counts down to that target.
        targetPrepareDate = date.AddSeconds(timeTocompletePrepare);
        tsp = targetPrepareDate - System.DateTime.Now;
        totalSecondsRequiredToPrepare = tsp.TotalSeconds;
        startPreparing = true;
    }

    public GameObject returnPopUp(string id)
    {
        // Stays null for any id other than the four handled.
        GameObject popUp = null;
        switch (id)
        {
            case "Cow":
                popUp = AnimalShopGamemanager.instance.cowFeedPopUp.gameObject;
                break;
            case "Hen":
                popUp = AnimalShopGamemanager.instance.henFeedPopUp.gameObject;
                break;
            case "Sheep":
                popUp = AnimalShopGamemanager.instance.sheepFeedPopUp.gameObject;
                break;
            case "Status":
                popUp = AnimalShopGamemanager.instance.animalStatusPopUp.gameObject;
                break;
        }
        return popUp;
    }

    public void activeFeed(GameObject popUp)
    {
        // Children 2 and 3 of each feed popup must be the feed and collect buttons; white marks
        // the usable one, and only that one's script is enabled.
        popUp.transform.GetChild(2).GetComponent<Image>().color = Color.white;
        popUp.transform.GetChild(3).GetComponent<Image>().color = Color.gray;

        popUp.transform.GetChild(2).GetComponent<Feeding>().enabled = true;
        popUp.transform.GetChild(3).GetComponent<CollectProducts>().enabled = false;
    }
    public void activeCollect(GameObject popUp)
    {
        popUp.transform.GetChild(2).GetComponent<Image>().color = Color.gray;
        popUp.transform.GetChild(3).GetComponent<Image>().color = Color.white;

        popUp.transform.GetChild(2).GetComponent<Feeding>().enabled = false;
        popUp.transform.GetChild(3).GetComponent<CollectProducts>().enabled = true;
    }

    public void showAnimalStatusBar(Vector3 barPosition)
    {
        GameObject reqPopUp = returnPopUp("Status");
        // The shared status popup is hidden while its target date and bar maximum are replaced,
        // then shown again through showPopUp.
        reqPopUp.SetActive(false);
        reqPopUp.GetComponent<CropStatus>().Targetdate = targetPrepareDate;
        reqPopUp.GetComponent<CropStatus>().filler.maxValue = (float)totalSecondsRequiredToPrepare;
        reqPopUp.transform.position = barPosition;

        showPopUp(reqPopUp);
    }


    public void collectProduct()
    {
        if (isPrepared)
        {
            hideFeedingPopUp();
            GameSoundController.instance.playAnimalSound(animalAus, gameObject.tag);
            AnimalShopGamemanager.instance.displayCollectText.SetActive(false);
            AnimalShopGamemanager.instance.anmlUnlock.showEnterShopHelp();
            // Only a true result resets the animal; on false it stays prepared, although the
            // popup, collect text and sound have already been handled.
            bool isCollected = ProductController.instance.collectProduct(gameObject.tag, 2);
            if (isCollected)
            {
                animalStatus = 0;
                isPrepared = false;
                isEmpty = true;
                startPreparing = false;
                totalSecondsRequiredToPrepare = 0;
                animalAnimator.SetInteger("Animal", 0);
            }
        }
    }

    public bool isUiElement()
    {
        // Raycasts all UI at the mouse position; any hit at all counts as UI.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public void showPopUp(GameObject reqPopUp)
    {
        // currentPopUp must already reference an object; it is hidden first so that only one popup
        // is visible.
        AnimalShopGamemanager.instance.currentPopUp.SetActive(false);
        AnimalShopGamemanager.instance.currentPopUp = reqPopUp;
        reqPopUp.SetActive(true);
    }

    public void updateAnimalInfo()
    {
        // The date is written with the "F" pattern, and AnimalController parses it back with
        // ParseExact on load, but only when the status is above 0.
        AnimalShopGamemanager.instance.db.updateAnimalInformation(animalName, animalId, animalStatus, targetPrepareDate.ToString("F"));
    }

    IEnumerator startAnimalWalk()
    {
        // Each loop step waits a random 4 to 7 seconds, so the animals do not move in step.
        yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 7f)); // delay for a while

        //start animal walk
        Vector3 newPosition = anmlCtrl.getAnimalPostion(gameObject, seaId, gameObject.tag);
        // The controller has already released the old seat, claimed a new one and updated seaId
        // before this turn starts.
        startRotate(newPosition);


    }

    public void startRotate(Vector3 position)
    {
        // A prepared animal skips the turn, which ends the wander chain.
        if (!isPrepared)
        {
            float angle = getRotationAngle(position.x);
            // oncomplete passes the target to rotateComplete, which starts the move.
            iTween.RotateTo(gameObject, iTween.Hash("y", angle, "time", 0.05f, "easetype", "Linear", "islocal", true, "oncomplete", "rotateComplete", "oncompleteparams", position));
        }
    }

    public void rotateComplete(Vector3 position)
    {
        // The move lasts 4 to 8 seconds; stopItweenAnimation runs on every tween update, and
        // moveCompleted restarts the coroutine, which closes the loop.
        animalAnimator.SetBool("Walking", true);
        //start moving 
        iTween.MoveTo(gameObject, iTween.Hash("x", position.x, "y", position.y, "time", UnityEngine.Random.Range(4f, 8f), "easetype", "Linear", "islocal", true, "oncomplete", "moveCompleted", "onupdate", "stopItweenAnimation"));

    }

    public void stopItweenAnimation()
    {
        // An animal that becomes empty mid-move, after collection, is stopped on the next tween
        // update.
        if (isEmpty)
        {
            iTween.Stop(gameObject);
        }
    }

    public void moveCompleted()
    {
        animalAnimator.SetBool("Walking", false);
        StartCoroutine(startAnimalWalk());
    }

    public float getRotationAngle(float targetX)
    {
        // Faces right (y 0) when the target lies to the right: going from x = 1 to 3 gives 0, and
        // to -2 gives 180.
        if (transform.localPosition.x < targetX)
        {
            return 0;
        }
        else
        {
            return 180;
        }
    }

    public void pauseAnimalTime()
    {
        if (!AnimalShopGamemanager.instance.isGameOver)
        {
            isGamePaused = true;
            // Takes the pause time from the game manager, so the manager must set gamePauseDate
            // before calling this.
            gamePausedDate = AnimalShopGamemanager.instance.gamePauseDate;
        }
    }

    public void resumeAnimalTime()
    {
        if (!AnimalShopGamemanager.instance.isGameOver)
        {
            isGamePaused = false;
            // Example: target 12:00:10, paused at 12:00:02, resumed at 12:00:32; 30 seconds have
            // elapsed, so the target becomes 12:00:40 and the 8 seconds left before the pause
            // still remain.
            TimeSpan elapsedTime = DateTime.Now - gamePausedDate;
            targetPrepareDate = targetPrepareDate.AddSeconds(elapsedTime.TotalSeconds);
        }
    }
}
