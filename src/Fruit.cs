using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One fruit tree; it is set growing, ripens on its clock, and its fruit is collected to the shop
/// table; its status and target date are saved and restored.
/// </summary>
public class Fruit : MonoBehaviour
{
    public string fruitName;
    public int fruitId;
    public int fruitStatus;
    public int seaId;
    public bool isEmpty = true;
    public bool isPrepared;
    public bool isGamePaused;
    public bool startPreparing;
    public int timeTocompletePrepare; // seconds the fruit takes to ripen
    public double totalSecondsRequiredToPrepare;

    public DateTime targetPrepareDate;
    public DateTime gamePausedDate;
    TimeSpan tsp;

    void Start()
    {
        //check the tree Status
        if (fruitStatus > 0)
        {
            isEmpty = false;
            // A restored tree keeps its saved target date, so time spent while the game was closed
            // counts; a date already past ripens it on the next frame.
            tsp = targetPrepareDate - System.DateTime.Now;
            totalSecondsRequiredToPrepare = tsp.TotalSeconds;
            startPreparing = true;
        }
    }

    void Update()
    {
        if (startPreparing && !isPrepared && !isGamePaused)
        {
            tsp = targetPrepareDate - System.DateTime.Now;
            if (tsp.TotalSeconds <= 0)
            {
                isPrepared = true;
                startPreparing = false;
                FruitShopGameManager.instance.displayCollectText.SetActive(true);
            }
        }
    }

    private void OnMouseDown()
    {
        // Taps landing on UI and multi-touch gestures are ignored.
        if (!isUiElement() && Input.touchCount < 2)
        {
            if (isEmpty)
            {
                // The grow popup's button (child 0) sets this tree growing.
                GameObject reqPopUp = FruitShopGameManager.instance.appleTreeGrowPopUp;
                reqPopUp.transform.position = transform.position;
                Button grow = reqPopUp.transform.GetChild(0).GetComponent<Button>();
                grow.onClick.RemoveAllListeners();
                grow.onClick.AddListener(growFruit);
                showPopUp(reqPopUp);
            }
            else if (!isPrepared)
            {
                showFruitStatusBar(transform.position);
            }
            else
            {
                collectFruit();
            }
        }
    }

    public void growFruit()
    {
        if (isEmpty)
        {
            FruitShopGameManager.instance.currentPopUp.SetActive(false);
            fruitStatus = 1;
            isEmpty = false;
            timeTocompletePrepare = returnGrowTime(fruitName);
            CalculateTime();
        }
    }

    /// <summary>
    /// Seconds each fruit takes to ripen.
    /// </summary>
    public int returnGrowTime(string name)
    {
        switch (name)
        {
            case "Apple":
                return 6;
            case "Mango":
                return 8;
            case "Banana":
                return 10;
        }
        return 8;
    }

    public void CalculateTime()
    {
        targetPrepareDate = System.DateTime.Now.AddSeconds(timeTocompletePrepare);
        totalSecondsRequiredToPrepare = timeTocompletePrepare;
        startPreparing = true;
    }

    public void showFruitStatusBar(Vector3 barPosition)
    {
        GameObject reqPopUp = FruitShopGameManager.instance.fruitStatusPopUp;
        // Deactivating before setting the target date lets the status popup start fresh.
        reqPopUp.SetActive(false);
        reqPopUp.GetComponent<CropStatus>().Targetdate = targetPrepareDate;
        reqPopUp.GetComponent<CropStatus>().filler.maxValue = (float)totalSecondsRequiredToPrepare;
        reqPopUp.transform.position = barPosition;
        showPopUp(reqPopUp);
    }

    /// <summary>
    /// The ripe fruit goes to a free table place; with no place free the tree stays ripe.
    /// </summary>
    public void collectFruit()
    {
        if (isPrepared && FruitProductController.instance.collectProduct(fruitName))
        {
            FruitShopGameManager.instance.displayCollectText.SetActive(false);
            fruitStatus = 0;
            isPrepared = false;
            isEmpty = true;
            totalSecondsRequiredToPrepare = 0;
        }
    }

    public bool isUiElement()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public void showPopUp(GameObject reqPopUp)
    {
        FruitShopGameManager.instance.currentPopUp.SetActive(false);
        FruitShopGameManager.instance.currentPopUp = reqPopUp;
        reqPopUp.SetActive(true);
    }

    public void updateAnimalInfo()
    {
        // Saved in the "F" pattern, which FruitController.setIdOfTrees parses back.
        FruitShopGameManager.instance.db.updateAnimalInformation(fruitName, fruitId, fruitStatus, targetPrepareDate.ToString("F"));
    }

    public void pauseAnimalTime()
    {
        if (!FruitShopGameManager.instance.isGameOver)
        {
            isGamePaused = true;
            gamePausedDate = FruitShopGameManager.instance.gamePauseDate;
        }
    }

    public void resumeAnimalTime()
    {
        if (!FruitShopGameManager.instance.isGameOver)
        {
            isGamePaused = false;
            // The paused span is added to the target date.
            TimeSpan elapsedTime = DateTime.Now - gamePausedDate;
            targetPrepareDate = targetPrepareDate.AddSeconds(elapsedTime.TotalSeconds);
        }
    }
}
