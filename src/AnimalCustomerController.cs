/*
 * Drives one shop customer from arrival to exit. It walks in along x toward its seat, waits with a
 * patience timer and a wish box of required products, and accepts dragged products whose tag
 * matches a required slot. It then walks to an exit position and deactivates. updateCoroutine
 * moves it every frame until isOnSeat is set; reaching the seat starts the timer and the face
 * animation. Either emptying the order or running out of time calls AssaignEndSeat, which sets
 * goingOutShop so that the next arrival deactivates the customer. Payment goes through
 * createCoins, and pausing shifts the wall-clock deadline by the paused time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;

public class AnimalCustomerController : MonoBehaviour
{
    public ProductController prdCtrl;
    public AnimalShop anmlShop;
    public AnimalShopGamemanager gmmngr;

    public Sprite emptySprite;
    public GameObject customerWishBox;
    public GameObject singleProduct, twoProduct, threeProduct;
    public GameObject currentZoom;
    /// <summary>
    /// Built in Start as the 25 face frames, shown in order while patience drains;
    /// startCaharacterAnimation indexes it by currentFrame.
    /// </summary>
    public Sprite[] customerExpressions;
    public List<Sprite> customerExpressions2 = new List<Sprite>();
    public string spriteId = string.Empty;

    public Slider customerTimer;

    public DateTime customerTargetTime;
    public DateTime gamePausedDate;
    TimeSpan patienceTimespan;

    /// <summary>
    /// billToPay sums the prices of accepted products; createCoins sets it to -1 when nothing was
    /// bought, and customerDeactivating checks for that.
    /// </summary>
    public int billToPay, customerPatienceTime, movingSpeed = 5;
    public Vector2 customerSeat;
    public float moveHeight = 5;
    /// <summary>
    /// A value of 1 moves the customer toward increasing x and any other value toward decreasing x;
    /// it also picks which createPositions entry is the exit.
    /// </summary>
    public int direction = 1;

    /// <summary>
    /// While true, updateCoroutine stops walking; it is cleared again on leaving so that walking
    /// resumes toward the exit.
    /// </summary>
    public bool isOnSeat = false;
    public bool goingOutShop = false;
    /// <summary>
    /// Ends the patience loop and freezes the face animation once the customer starts to leave.
    /// </summary>
    public bool stopTime = false;
    public bool tipsPaid = false;

    public int seatID;
    public int customerID;
    public int requiredProductsCount;

    public List<string> productsRequiredId = new List<string>();
    public List<GameObject> requiredProducts = new List<GameObject>();


    public bool isGamePaused = false;
    public int currentFrame = 0;
    /// <summary>
    /// frameChangingValue is the seconds of patience per face frame; frameChangeTarget is the
    /// slider value at which the next frame shows.
    /// </summary>
    public float frameChangeTarget, frameChangingValue;
    // Use this for initialization
    void Start()
    {
        customerExpressions = new Sprite[25];
        // The sprite sheet named by spriteId must hold at least eight sprites, because indexes 0
        // to 7 are read below.
        customerExpressions2 = AssetBundleManager.bundleManagerInstance.vegBundle.
            LoadAssetWithSubAssets<Sprite>(spriteId).ToList();

        // c selects the base sprite for each group of frames: 0 for frames 0 to 5, 2 for 6 to 11,
        // 4 for 12 to 17 and 6 for 18 to 24, since it jumps by 2 only after frames 5, 11 and 17
        // are filled.
        int c = 0;
        for (int i = 0; i < 25; i++)
        {
            customerExpressions[i] = customerExpressions2[c];
            if (i == 5 || i == 11 || i == 17)
            {
                c += 2;
            }
            // The listed frames are replaced by the odd sprite that follows their group's base;
            // for example, frame 7 shows sprite 3 while frames 6 and 8 show sprite 2.
            // startCaharacterAnimation shows each of these frames only briefly, so they read as a
            // blink. Case 20 keeps its base sprite.
            switch (i)
            {
                case 20:
                    break;
                case 1:
                    customerExpressions[i] = customerExpressions2[1];
                    break;
                case 3:
                    customerExpressions[i] = customerExpressions2[1];
                    break;
                case 7:
                    customerExpressions[i] = customerExpressions2[3];
                    break;
                case 9:
                    customerExpressions[i] = customerExpressions2[3];
                    break;
                case 13:
                    customerExpressions[i] = customerExpressions2[5];
                    break;
                case 16:
                    customerExpressions[i] = customerExpressions2[5];
                    break;
                case 19:
                    customerExpressions[i] = customerExpressions2[7];
                    break;
                case 21:
                    customerExpressions[i] = customerExpressions2[7];
                    break;
            }
        }

        gameObject.transform.GetComponent<Image>().sprite = customerExpressions[0];
    }

    void OnEnable()
    {
        // Runs on every reactivation of the reused customer, so speed and frame thresholds are
        // recomputed from the current customerPatienceTime; for example, a patience of 50 gives 2
        // seconds per frame and a first threshold of 48.
        movingSpeed = anmlShop.returnCustomerSpeed();
        frameChangingValue = returnFrameChangeValue(customerPatienceTime);
        frameChangeTarget = customerPatienceTime - frameChangingValue;

        StartCoroutine(updateCoroutine());
    }

    void OnDisable()
    {
        // Resets the customer for its next use: face, frame counter, tip flag, order panels and
        // lists are cleared before the shop's active list and waiting queue are updated.
        gameObject.transform.GetComponent<Image>().sprite = customerExpressions[0];
        currentFrame = 0;
        tipsPaid = false;
        singleProduct.SetActive(false);
        twoProduct.SetActive(false);
        threeProduct.SetActive(false);
        productsRequiredId.Clear();
        requiredProducts.Clear();
        anmlShop.totalActiveCustomers.Remove(gameObject);
        AnimalShop.instance.enableWaitCustomer();
    }

    IEnumerator updateCoroutine()
    {
        // Ends by itself once the object is deactivated; walking only happens while the customer
        // is neither seated nor paused.
        while (gameObject.activeInHierarchy)
        {
            if (!isOnSeat && !isGamePaused)
            {
                // x advances by speed times frame time in the current direction; the sine term is
                // added to the current y every frame, so this step does not keep y on a fixed
                // line, and moveToExactYPosition corrects it on arrival.
                transform.localPosition = new Vector3(transform.localPosition.x + Time.deltaTime * movingSpeed * direction,
                    transform.localPosition.y + Mathf.Sin(Time.time * 10) / 8 * moveHeight, 0);
                checkSeatPosition();
            }
            yield return null;
        }
        yield return null;
    }

    public void checkSeatPosition()
    {
        // Arrival is a crossing test, not an equality test: moving right it fires once x reaches
        // or passes customerSeat.x, and moving left once x is at or below it. While goingOutShop
        // is set, customerSeat holds the exit position, so arrival deactivates the customer.
        if (direction == 1)
        {
            if (gameObject.transform.localPosition.x >= customerSeat.x)
            {
                isOnSeat = true;

                if (goingOutShop)
                {
                    customerDeactivating();
                }
                else
                {
                    StartCoroutine(moveToExactYPosition());
                    customerOnSeatArrived();
                }
            }
        }
        else
        {
            if (gameObject.transform.localPosition.x <= customerSeat.x)
            {
                isOnSeat = true;
                
                if (goingOutShop)
                {
                    customerDeactivating();
                }
                else
                {
                    StartCoroutine(moveToExactYPosition());
                    customerOnSeatArrived();
                }
            }
        }
    }

    IEnumerator moveToExactYPosition()
    {
        // Lerps y toward 115 for 150 frames, closing a fixed fraction of the gap each frame rather
        // than landing on it exactly; x is left as it is.
        int i = 150;

        while (i > 0)
        {
            i--;
            gameObject.transform.localPosition = Vector2.Lerp(gameObject.transform.localPosition, new Vector2(gameObject.transform.localPosition.x,
                115), Time.deltaTime * 10);
            yield return null;
        }
    }

    public void customerOnSeatArrived()
    {
        // Reparented under the shop's waiting parent; AssaignEndSeat moves it back under the
        // moving parent when it leaves.
        gameObject.transform.SetParent(anmlShop.customerWaitingParent.transform);
        makeWishPanelAniamte();
        customerWishBox.SetActive(true);
        StartCoroutine(startCustomerTimer());
    }

    IEnumerator startCustomerTimer()
    {
        // Each seating resets the deadline to now plus patience. The loop then measures against
        // DateTime.Now, so time keeps running even when frames stall, and resumeCustomerTime makes
        // up for pauses.
        setPatienceTime();
        StartCoroutine(startCaharacterAnimation());
        // The loop ends when the slider reaches zero or stopTime is set; AssaignEndSeat sets
        // stopTime, so a timeout is counted only once.
        while (customerTimer.value > 0 && !stopTime)
        {
            if (!isGamePaused)
            {
                patienceTimespan = customerTargetTime - DateTime.Now;
                // The slider value equals the remaining seconds; for example, a deadline 12.5 s
                // away shows 12.5.
                customerTimer.value = (float)patienceTimespan.TotalSeconds;
                if (customerTimer.value <= 0 || patienceTimespan.TotalSeconds <= 0)
                {                   
                    gmmngr.noOfCustomerMissed++;
                    AssaignEndSeat();                   
                }
            }

            yield return null;
        }
    }

    public void customerDeactivating()
    {
        // The seat's noOfSeatsFree entry is reset here only when billToPay is zero or below, which
        // createCoins sets to -1 when the customer bought nothing; with a positive bill the entry
        // is left untouched.
        if (billToPay <= 0)
        {
            anmlShop.noOfSeatsFree[seatID] = false;

        }

        // SetActive(false) comes last because it triggers OnDisable, which clears the order and
        // removes the customer from the shop's active list.
        anmlShop.noOfCustomerFree[customerID] = false;
        seatID = 0;
        customerID = 0;
        requiredProductsCount = 0;
        billToPay = 0;
        goingOutShop = false;
        isOnSeat = false;
        stopTime = false;
        gameObject.SetActive(false);
    }

    public void checkOrder(GameObject product)
    {
        if (isOnSeat)
        {
            // Only the first slot whose tag equals the product's tag is filled, so an order for
            // two of the same product needs one drop per copy.
            for (int i = 0; i < requiredProducts.Count; i++)
            {
                if (product.tag == requiredProducts[i].tag)
                {
                    acceptProdut(requiredProducts[i], product);
                    break;
                }
            }
        }
    }

    public bool checkGlow(GameObject product)
    {

        // Records the matched slot in currentZoom so that makeDim can undo the enlargement later;
        // returns false when the customer is not seated or nothing matches.
        if (isOnSeat)
        {
            for (int i = 0; i < requiredProducts.Count; i++)
            {
                if (product.tag == requiredProducts[i].tag)
                {
                    currentZoom = requiredProducts[i];
                    makeGlow(requiredProducts[i]);
                    return true;
                }
            }
        }
        return false;
    }

    public void acceptProdut(GameObject customerProduct, GameObject givenProduct)
    {
        // The slot is blanked and untagged so it no longer matches later drops, and each delivered
        // product adds 5 seconds to the deadline.
        customerProduct.GetComponent<Image>().sprite = emptySprite;
        addPatienceTime(5);
        customerProduct.tag = "Untagged";
        requiredProducts.Remove(customerProduct);
        requiredProductsCount--;
        // The price is added before AssaignEndSeat runs, so the last product is included in the
        // coins it creates.
        billToPay += AnimalPriceController.instance.getPrice(givenProduct.tag);

        if (requiredProducts.Count == 0)
        {
            AssaignEndSeat();
        }
        // The given product goes back to ProductController with its placement id, after the order
        // state has been updated.
        prdCtrl.givenProductComplete(givenProduct, givenProduct.GetComponent<AnimalItemDrag>().productPlaceId, givenProduct.tag);
    }

    /// <summary>
    /// Pays a one-off tip of 4 when at least half the patience remains; for example, with max 40,
    /// current 25 gives 4 and current 15 gives 0. tipsPaid blocks a second tip until OnDisable
    /// clears it.
    /// </summary>
    public int getTips( float max, float current)
    {
        float half = max / 2;

        if (current >= half && !tipsPaid)
        {
            tipsPaid = true;
            return 4;
        }

        return 0;
    }

    public void setPatienceTime()
    {
        customerTargetTime = DateTime.Now.AddSeconds(customerPatienceTime);
        customerTimer.maxValue = customerPatienceTime;
        // The bar starts full, with both maxValue and value set to the whole patience.
        customerTimer.value = customerPatienceTime;
    }

    public void addPatienceTime(int seconds)
    {
        // Only the deadline moves, and the timer loop picks up the extra seconds; Unity's Slider
        // clamps value to maxValue, so the bar never shows more than full.
        customerTargetTime = customerTargetTime.AddSeconds(seconds);
    }

    public float returnFrameChangeValue(float customerPatience)
    {
        // Divides patience by the 25 face frames; a patience of 50 gives a new frame every 2
        // seconds of drain.
        return customerPatience / 25;

    }

    public void gameOverMove()
    {
        // The goingOutShop guard stops a customer who is already leaving from being counted as
        // missed again or billed twice. Unlike AssaignEndSeat, this path does not reparent the
        // customer or check level completion.
        if (!goingOutShop)
        {
            gmmngr.noOfCustomerMissed++;
            stopTime = true;
            customerWishBox.SetActive(false);
            if (direction == 1)
            {
                customerSeat = anmlShop.createPositions[1];
            }
            else
            {
                customerSeat = anmlShop.createPositions[0];
            }
            isOnSeat = false;
            goingOutShop = true;
            createCoins(billToPay, seatID);
        }
    }

    public void createCoins(int price, int seatId)
    {
        if (price > 0)
        {
            // The tip is judged from the slider at the moment of leaving.
            price += getTips(customerTimer.maxValue, customerTimer.value);

            // The prefab's CoinsCollect is filled in before Instantiate, so the clone copies the
            // price and seat.
            GameObject coin = anmlShop.coinsPrefab;
            coin.GetComponent<CoinsCollect>().coinsPrice = price;
            coin.GetComponent<CoinsCollect>().seatId = seatID;
            // Created under the root, placed 85 units below the customer, then moved under the
            // coins parent.
            GameObject coinClone = Instantiate(coin, transform.root, false);
            GameSoundController.instance.playCoinsDropSound(coinClone.GetComponent<AudioSource>());
            coinClone.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - 85, 0);
            coinClone.transform.SetParent(gmmngr.coinsParent.transform);
            coinClone.SetActive(true);
            anmlShop.activeCoins.Add(coinClone);
            // The active scene's build index is captured now and passed to ClickCoins after the
            // delay.
            StartCoroutine(collectCoins(coinClone, SceneManager.GetActiveScene().buildIndex));
        }
        else
        {
            // -1 marks a customer who paid nothing; customerDeactivating uses it to reset the seat
            // entry.
            billToPay = -1;
        }
    }

    IEnumerator collectCoins(GameObject coins, int scenIndex)
    {
        yield return new WaitForSeconds(0.5f);
        // collectAllCoins may have collected and destroyed the coins at the level end meanwhile.
        if (coins != null) coins.GetComponent<CoinsCollect>().ClickCoins(scenIndex);
    }

    public void AssaignEndSeat()
    {
        // Leaving reuses the walking logic. customerSeat becomes the exit on the side the customer
        // is heading (index 1 when direction is 1, otherwise 0), clearing isOnSeat makes
        // updateCoroutine walk again, and goingOutShop makes the next arrival deactivate.
        gameObject.transform.SetParent(anmlShop.customerMovingParent.transform);
        stopTime = true;
        // Sets the wish box back to light grey, undoing any white tint left by makeGlow.
        customerWishBox.GetComponent<Image>().color = Color.HSVToRGB(0, 0, 0.9f);
        customerWishBox.SetActive(false);
        if (direction == 1)
        {
            customerSeat = anmlShop.createPositions[1];
        }
        else
        {
            customerSeat = anmlShop.createPositions[0];
        }
        isOnSeat = false;
        goingOutShop = true;
        createCoins(billToPay, seatID);
        anmlShop.checkIsGameCompleted();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }

    public void OnDrop(PointerEventData eventData)
    {
        // Ignored while more than one finger is down.
        if (Input.touchCount <= 1)
        {
            checkOrder(eventData.pointerDrag.gameObject);
        }
    }

    public void checkGamesisPaused()
    {
        // Polls Time.timeScale: the change to 0 pauses once and the return to 1 resumes once; any
        // other timescale changes nothing.
        if (Time.timeScale == 0 && !isGamePaused)
        {
            print("Yes Customeer Time is paused");
            isGamePaused = true;
            pauseCutomerTime();
        }

        if (isGamePaused && Time.timeScale == 1)
        {
            resumeCustomerTime();
            isGamePaused = false;
        }
    }

    public void pauseCutomerTime()
    {
        isGamePaused = true;

        if (isOnSeat)
        {
            // Only a seated customer records the pause moment, and it is taken from the game
            // manager rather than from now.
            gamePausedDate = gmmngr.gamePauseDate;
        }
    }

    public void resumeCustomerTime()
    {
        if (isOnSeat)
        {
            // Pushes the deadline back by the length of the pause, so a 12 s pause adds 12 s and
            // the remaining patience is unchanged.
            TimeSpan differences = DateTime.Now - gamePausedDate;
            customerTargetTime = customerTargetTime.AddSeconds(differences.TotalSeconds);
        }
        isGamePaused = false;
    }

    IEnumerator startCaharacterAnimation()
    {
        WaitForSeconds cusBlink = new WaitForSeconds(0.1f);
        // Each time the slider falls to frameChangeTarget, the next frame shows and the target
        // moves down by frameChangingValue from the current value. After frames 1, 3, 7, 9, 13,
        // 16, 19 and 21, which hold the odd sprites from Start, the following base frame appears
        // 0.1 s later as a blink, so one step can use two frames.
        while (currentFrame < 25)
        {
            if ((customerTimer.value <= frameChangeTarget) && !stopTime)
            {
                frameChangeTarget = customerTimer.value - frameChangingValue;
                gameObject.transform.GetComponent<Image>().sprite = customerExpressions[currentFrame];
                // Sound depends on the frame shown by the step itself, not on the blink frame that
                // follows it.
                playCustomerSound(currentFrame);

                currentFrame++;

                if (currentFrame == 2 || currentFrame == 4 || currentFrame == 8 || currentFrame == 10 || currentFrame == 14 || currentFrame == 17 || currentFrame == 20 || currentFrame == 22)
                {
                    yield return cusBlink;
                    gameObject.transform.GetComponent<Image>().sprite = customerExpressions[currentFrame];
                    currentFrame++;
                }
            }
            yield return null;
        }
    }

    public void playCustomerSound(int id)
    {
        switch (id)
        {
            case 9:
                GameSoundController.instance.playCustomerSound(gameObject.GetComponent<AudioSource>(), gameObject.tag + "1");
                break;

            case 20:
                GameSoundController.instance.playCustomerSound(gameObject.GetComponent<AudioSource>(), gameObject.tag + "2");
                break;
        }
    }

    public void makeGlow(GameObject product)
    {
        // Highlight: the customer and wish box go full white and the matched slot grows by 0.4 on
        // each axis; makeDim subtracts the same 0.4.
        gameObject.transform.GetComponent<Image>().color = Color.white;
        customerWishBox.GetComponent<Image>().color = Color.white;
        Vector3 scale = new Vector3(product.transform.localScale.x + 0.4f, product.transform.localScale.y + 0.4f, product.transform.localScale.z + 0.4f);
        product.transform.localScale = scale;
    }

    public void makeDim()
    {
        // Does nothing without a recorded slot, so repeated exits or drops cannot shrink a slot
        // twice.
        if (currentZoom != null)
        {
            gameObject.transform.GetComponent<Image>().color = Color.HSVToRGB(0, 0, 0.94f);
            customerWishBox.GetComponent<Image>().color = Color.HSVToRGB(0, 0, 0.94f);
            Vector3 scale = new Vector3(currentZoom.transform.localScale.x - 0.4f, currentZoom.transform.localScale.y - 0.4f, currentZoom.transform.localScale.z - 0.4f);
            currentZoom.transform.localScale = scale;
            currentZoom = null;
        }
    }

    public void makeWishPanelAniamte()
    {
        // Punches the wish box's local scale by 0.1 on each axis over one second, with linear
        // easing.
        iTween.PunchScale(customerWishBox, iTween.Hash("x", 0.1f, "y", 0.1f, "z", 0.1f, "time", 1f, "easetype", "Linear", "islocal", true));
    }
}
