/*
 * Drives one shop customer through a visit: walk to a seat, wait on a patience timer while showing
 * wanted products, accept dragged products, then walk out and drop coins. updateCoroutine moves
 * the customer each frame until checkSeatPosition sees the seat x reached. Arrival starts the
 * timer and expression coroutines. Serving every product, running out of patience or gameOverMove
 * each point customerSeat at an exit and set goingOutShop. Reaching the exit calls
 * customerDeactivating, and the OnDisable that follows resets the visit and hands the slot back to
 * the shop. Patience runs on wall-clock DateTime, so pauses are covered by shifting
 * customerTargetTime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

public class FruitCustomerController : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public FruitShop fruitShop;
    public FruitShopGameManager gmmngr;
    //Moving Speed
    public int movingSpeed = 5;
    public float moveHeight = 5f;
    //-1 for left and 1 for right
    public int direction = 1;
    public bool isOnSeat;
    public bool goingOutShop;
    public Vector2 customerSeat;
    public int customerPatienceTime;
    public bool stopTime;
    public List<string> productsRequiredId = new List<string>();
    public List<GameObject> requiredProducts = new List<GameObject>();
    public GameObject customerWishBox;
    public GameObject singleProduct;
    public GameObject twoProduct;
    public GameObject threeProduct;
    public Sprite emptySprite;
    public int billToPay;
    public Sprite[] customerExpressions;
    public List<Sprite> customerExpressions2 = new List<Sprite>();
    public string spriteId = string.Empty;
    public Slider customerTimer;
    public DateTime customerTargetTime;
    public int seatID;
    public int customerID;
    public bool tipsPaid;
    public int requiredProductsCount;
    public DateTime gamePausedDate;

    public bool isGamePaused;
    private TimeSpan patienceTimespan;
    public int currentFrame;
    public float frameChangeTarget;
    public float frameChangingValue;
    public FruitProductController prdCtrl;
    public GameObject currentZoom;
	void Start()
    {
        // This builds 25 frames from the bundle's sub-sprites, which must number at least eight.
        // The index jumps by two after frames 5, 11 and 17, so frames 0-5 use sprite 0, 6-11
        // sprite 2, 12-17 sprite 4 and 18-24 sprite 6. The switch then puts sprite 1 on frames 1
        // and 3, sprite 3 on 7 and 9, sprite 5 on 13 and 16, and sprite 7 on 19 and 21.
        customerExpressions = new Sprite[25];
        customerExpressions2 = AssetBundleManager.bundleManagerInstance.vegBundle.LoadAssetWithSubAssets<Sprite>(spriteId).ToList();
        int i2 = 0;

        for(int i = 0; i < 25; i++)
        {
            customerExpressions[i] = customerExpressions2[i2];
            
            if (i == 5 || i == 11 || i == 17)
            {
                i2 += 2;
            }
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
        transform.GetComponent<Image>().sprite = customerExpressions[0];

	}
    void OnEnable()
    {
        // A frame step is patience/25 of timer value, and the first target sits one step below
        // full. With patience 50 the step is 2, so the first change comes when the timer reaches
        // 48.
        movingSpeed = fruitShop.returnCustomerSpeed();
        frameChangingValue = returnFrameChangeValue(customerPatienceTime);
        frameChangeTarget = customerPatienceTime - frameChangingValue;
        StartCoroutine(updateCoroutine());
    }
    void OnDisable()
    {
        // This runs after customerDeactivating. It restores frame 0 and the tip flag so a reused
        // customer starts clean, and enableWaitCustomer lets the shop send another.
        transform.GetComponent<Image>().sprite = customerExpressions[0];
        currentFrame = 0;
        tipsPaid = false;
        singleProduct.SetActive(false);
        twoProduct.SetActive(false);
        threeProduct.SetActive(false);
        productsRequiredId.Clear();
        requiredProducts.Clear();
        fruitShop.totalActiveCustomers.Remove(gameObject);
        FruitShop.instance.enableWaitCustomer();
    }
    IEnumerator updateCoroutine()
    {
        while (gameObject.activeInHierarchy)
        {
            if (!isOnSeat && !isGamePaused)
            {
                // The sine offset is added to the current y each frame, giving a bob while
                // walking; moveToExactYPosition settles y after arrival. Setting isOnSeat stops
                // this branch.
                transform.localPosition = new Vector3(transform.localPosition.x + Time.deltaTime * movingSpeed * direction, transform.localPosition.y+ Mathf.Sin(Time.time*10)/8 * moveHeight,0f);
                checkSeatPosition();
                
            }
            yield return null;
        }
        yield return null;
    }
    #region "C U S T O M E R"
    public void checkSeatPosition()
    {
        // A customer moving right (1) arrives once x reaches the seat x, and one moving left once
        // x falls to it. While leaving, customerSeat holds the exit point, so the same test ends
        // the visit.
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
        // This runs a fixed 150 frames, not a fixed time, easing y toward 115 by a share of
        // deltaTime*10 each frame.
        int i = 150;
        while(i > 0)
        {
            i--;
            gameObject.transform.localPosition = Vector2.Lerp(gameObject.transform.localPosition, new Vector2(gameObject.transform.localPosition.x, 115), Time.deltaTime * 10);
            yield return null;
        }

    }
    public void customerOnSeatArrived()
    {
        gameObject.transform.SetParent(fruitShop.customerWaitingParent.transform);
        customerWishBox.SetActive(true);
        makeWishPanelAniamte();
        StartCoroutine(startCustomerTimer());
    }
    IEnumerator startCustomerTimer()
    {
        // Remaining time is the target minus the wall clock, and the slider only mirrors it.
        // Running out counts a miss, and AssaignEndSeat sets stopTime, which ends the loop;
        // serving everything or gameOverMove end it the same way.
        setPatienceTime();
        StartCoroutine(startCaharacterAnimation());
        while (customerTimer.value > 0 && !stopTime)
        {
            if (!isGamePaused)
            {
                patienceTimespan = customerTargetTime - DateTime.Now;
                customerTimer.value = (float)patienceTimespan.TotalSeconds;
                if (customerTimer.value <= 0 || patienceTimespan.TotalSeconds<=0)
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
        if (billToPay <= 0)
        {
            // The seat flag is cleared only when nothing is owed. After a paying visit,
            // createCoins has dropped coins for this seat and the flag stays set here.
            fruitShop.noOfSeatsFree[seatID] = false;
        }
        fruitShop.noOfCustomerFree[customerID] = false;
        seatID = 0;
        customerID = 0;
        requiredProductsCount = 0;
        billToPay = 0;
        goingOutShop = false;
        isOnSeat = false;
        stopTime = false;
        // Deactivating fires OnDisable, which finishes the reset.
        gameObject.SetActive(false);
    }
    #endregion
    public void checkOrder(GameObject product)
    {
        if (isOnSeat)
        {
            for(int i = 0; i < requiredProducts.Count; i++)
            {
                // The first required product with the same tag takes the drop, and break limits
                // one drop to one product.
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
        if (isOnSeat)
        {
            for(int i = 0; i < requiredProducts.Count; i++)
            {
                if (product.tag == requiredProducts[i].tag)
                {
                    // currentZoom remembers the enlarged product so makeDim shrinks that same one
                    // when the pointer leaves.
                    currentZoom = requiredProducts[i];
                    makeGlow(requiredProducts[i]);
                    return true;
                }
            }
        }
        return false;
    }
    public void acceptProdut(GameObject customerProduct,GameObject givenProduct)
    {
        customerProduct.GetComponent<Image>().sprite = emptySprite;
        addPatienceTime(5);
        // Untagging stops a later drop or hover from matching this slot again.
        customerProduct.tag = "Untagged";
        requiredProducts.Remove(customerProduct);
        requiredProductsCount--;
        // The price is added before AssaignEndSeat runs, so the last product is included in the
        // coins createCoins drops.
        billToPay+= FruitPriceController.instance.getPrice(givenProduct);
        if (requiredProducts.Count == 0)
        {
            AssaignEndSeat();
        }
        prdCtrl.givenProductComplete(givenProduct, givenProduct.tag);
    }
    /// <summary>
    /// This pays 4 extra once per visit when at least half the patience remains: with max 40, 25
    /// left gives 4 and 15 left gives 0. OnDisable clears tipsPaid.
    /// </summary>
    public int getTips(float max, float current)
    {
        float halfValue = max / 2;
        if (current >= halfValue && !tipsPaid)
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
        customerTimer.value = customerPatienceTime;
    }
    public void addPatienceTime(int seconds)
    {
        // Only the deadline moves; the timer loop shows the extra seconds on its next frame.
        customerTargetTime = customerTargetTime.AddSeconds(seconds);
    }
    public float returnFrameChangeValue(float customerPatience)
    {
        return customerPatience / 25;
    }
    public void gameOverMove()
    {
        
        // This leaves like AssaignEndSeat but also counts a missed customer, keeps the current
        // parent and wish box colour, and skips the game-completed check. A customer already
        // leaving is left alone.
        if (!goingOutShop)
        {
            gmmngr.noOfCustomerMissed++;
            stopTime = true;
            customerWishBox.SetActive(false);
            if (direction == 1)
            {
                customerSeat = fruitShop.createPositions[1];
            }
            else
            {
                customerSeat = fruitShop.createPositions[0];
            }
            isOnSeat = false;
            goingOutShop = true;
            createCoins(billToPay, seatID);
        }
    }
    public void createCoins(int price,int seatId)
    {
        // The fields are set on the shared prefab before Instantiate so the clone starts with
        // them. The clone is placed 85 units below the customer's local position, reparented
        // keeping its world position, and collected automatically after half a second. With
        // nothing served, billToPay becomes -1, so customerDeactivating frees the seat.
        if (price > 0)
        {
            price = price + getTips(customerTimer.maxValue, customerTimer.value);
            GameObject coinsPrfab = fruitShop.coinsPrefab;
            coinsPrfab.GetComponent<CoinsCollect>().coinsPrice = price;
            coinsPrfab.GetComponent<CoinsCollect>().seatId = seatID;
            GameObject coinClone = Instantiate(coinsPrfab, base.transform.root.transform, false);
            GameSoundController.instance.playCoinsDropSound(coinClone.GetComponent<AudioSource>());
            coinClone.transform.localPosition = new Vector3(base.gameObject.transform.localPosition.x, base.gameObject.transform.localPosition.y - 85f, 0f);
            coinClone.transform.SetParent(gmmngr.coinsParent.transform);
            coinClone.SetActive(true);
            fruitShop.activeCoins.Add(coinClone);
            StartCoroutine(collectCoins(coinClone, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex));
        }
        else
        {
            billToPay = -1;
        }

    }
    private IEnumerator collectCoins(GameObject coins,int scenIndex)
    {
        yield return new WaitForSeconds(0.5f);
        // collectAllCoins may have collected and destroyed the coins at the level end meanwhile.
        if (coins != null) coins.GetComponent<CoinsCollect>().ClickCoins(scenIndex);
    }

    public void AssaignEndSeat()
    {
        gameObject.transform.SetParent(fruitShop.customerMovingParent.transform);
        stopTime = true;
        // The wish box is greyed before it is hidden; makeGlow sets it back to white on a later
        // hover.
        customerWishBox.GetComponent<Image>().color = Color.HSVToRGB(0f, 0f, .9f);
        customerWishBox.SetActive(false);
        if (direction == 1)
        {
            customerSeat =fruitShop.createPositions[1];
        }
        else
        {
            customerSeat = fruitShop.createPositions[0];
        }
        isOnSeat = false;
        goingOutShop = true;
        createCoins(billToPay, seatID);
        fruitShop.checkIsGameCompleted();
    }

	#region "D R A G  A N D  D R O P"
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
        // A drop made with more than one finger down is ignored.
        if (Input.touchCount <= 1)
        {
            checkOrder(eventData.pointerDrag.gameObject);
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.dragging)
        {
            checkGlow(eventData.pointerDrag.gameObject);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        makeDim();
    }
	
	#endregion "D R A G  A N D  D R O P"
	public void checkGamesisPaused()
    {
        // This polls Time.timeScale: 0 pauses once and a return to 1 resumes. Other scale values
        // change nothing.
        if (Time.timeScale == 0)
        {
            if (!isGamePaused )
            {
                print("Yes Customeer Time is paused");
                isGamePaused = true;
                pauseCutomerTime();
            }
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
            // A walking customer has no running timer, so only a seated one records the pause
            // moment taken from the game manager.
            gamePausedDate = gmmngr.gamePauseDate;
        }
    }
    public void resumeCustomerTime()
    {
        if (isOnSeat)
        {
            // The deadline moves back by the wall-clock pause length. A 30-second pause adds 30
            // seconds, so remaining patience matches what it was when paused.
            TimeSpan differenceTime = DateTime.Now - gamePausedDate;
            customerTargetTime = customerTargetTime.AddSeconds(differenceTime.TotalSeconds);
        }
        isGamePaused = false;
    }
    IEnumerator startCaharacterAnimation()
    {
        WaitForSeconds nodBlink = new WaitForSeconds(0.1f);
        while (currentFrame < 25)
        {
            if (customerTimer.value <= frameChangeTarget&&!stopTime)
            {
                frameChangeTarget = customerTimer.value - frameChangingValue;
                this.gameObject.transform.GetComponent<Image>().sprite = customerExpressions[currentFrame];
                playCustomerSound(currentFrame);
                currentFrame++;
                // After these frame numbers the next frame follows 0.1 seconds later, so frames 1,
                // 3, 7, 9, 13, 16, 19 and 21 each stay up only briefly. Once stopTime is set, no
                // further frames change.
                if (currentFrame == 2 || currentFrame == 4 || currentFrame == 8 || currentFrame == 10 || currentFrame == 14 || currentFrame == 17 || currentFrame == 20 || currentFrame == 22)
                {
                    yield return nodBlink;
                    this.gameObject.transform.GetComponent<Image>().sprite = customerExpressions[currentFrame];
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
                // The clip name is the customer's tag plus a digit, so each customer tag needs
                // matching clips.
                GameSoundController.instance.playCustomerSound(this.gameObject.GetComponent<AudioSource>(), this.gameObject.tag + "1");
                break;
            case 20:
                GameSoundController.instance.playCustomerSound(this.gameObject.GetComponent<AudioSource>(), this.gameObject.tag + "2");
                break;
        }
    }
    public void makeGlow(GameObject product)
    {
        transform.GetComponent<Image>().color = Color.white;
        customerWishBox.GetComponent<Image>().color = Color.white;
        // This adds 0.4 on each axis, and makeDim subtracts the same from currentZoom and tints
        // both images back to 0.94 brightness.
        product.transform.localScale = new Vector3(product.transform.localScale.x+0.4f, product.transform.localScale.y + 0.4f, product.transform.localScale.z + 0.4f);

    }
    public void makeDim()
    {
        if (currentZoom != null)
        {
            transform.GetComponent<Image>().color = Color.HSVToRGB(0f, 0f, .94f);
            customerWishBox.GetComponent<Image>().color = Color.HSVToRGB(0f, 0f, .94f);
            currentZoom.transform.localScale = new Vector3(currentZoom.transform.localScale.x - 0.4f, currentZoom.transform.localScale.y - 0.4f, currentZoom.transform.localScale.z - 0.4f);
            currentZoom = null;
        }
    }
    public void makeWishPanelAniamte()
    {
        // This punches the wish box scale by 0.1 on each axis over one second, in local space.
        iTween.PunchScale(customerWishBox, iTween.Hash("x", 0.1f, "y", 0.1f, "z", 0.1f, "time", 1f, "easetype", "Linear", "islocal", true));
    }
}
