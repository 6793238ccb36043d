/*
 * Runs one pooled vegetable-shop customer from entry to exit. OnEnable starts a per-frame loop
 * that walks it along x to customerSeat, and checkSeatPosition either seats it or, on the way out,
 * deactivates it. A seated customer shows its order and runs a patience timer. Dropped products go
 * through checkOrder to acceptProdut, which adds each price to billToPay and five seconds of
 * patience. The last delivery, running out of patience or game over all lead to leaveShop and
 * createCoins. It shares ShopTable's seat and customer arrays and its active lists, and
 * pauseCutomerTime must come before resumeCustomerTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Drives one pooled vegetable-shop customer: walks in to its seat, shows an order, counts down
/// patience, takes dropped products, pays coins and walks out again.
/// </summary>
public class CustomerController : MonoBehaviour
{
    public ProductPlacing prdCtrl;
    public ShopTable shop;
    public Gamemanager gmmngr;

    public Sprite emptySprite;
    public GameObject customerWishBox;
    public GameObject singleProduct, twoProduct, threeProduct;
    public GameObject currentZoom;

    public Slider customerTimer;

    /// <summary>
    /// The wall-clock moment patience runs out; customerTimer shows the seconds left until it.
    /// </summary>
    public DateTime customerTargetTime;
    public DateTime gamePausedDate;
    TimeSpan patienceTimespan;

    /// <summary>
    /// movingSpeed is replaced on every enable. billToPay is the sum of delivered prices and is set
    /// to -1 when a visit ends with nothing to pay.
    /// </summary>
    public int billToPay, customerPatienceTime, movingSpeed = 5;
    public Vector2 customerSeat;
    /// <summary>
    /// 1 walks toward +x, -1 toward -x; leaveShop and the arrival test both depend on it.
    /// </summary>
    public int direction = 1;

    public bool isOnSeat = false;
    public bool goingOutShop = false;
    public bool stopTime = false;
    public bool tipsPaid = false;

    /// <summary>
    /// seatID indexes shop.noOfSeatsFree and customerID indexes shop.noOfCustomerFree, where true
    /// means taken.
    /// </summary>
    public int seatID;
    public int customerID;
    public int requiredProductsCount;

    /// <summary>
    /// requiredProducts holds the order slots still waiting and shrinks with each accepted product;
    /// productsRequiredId is only cleared here.
    /// </summary>
    public List<string> productsRequiredId = new List<string>();
    public List<GameObject> requiredProducts = new List<GameObject>();

    public bool isGamePaused = false;

    void OnEnable()
    {
        // The speed is taken from the shop each time the pooled customer is enabled again.
        movingSpeed = shop.returnCustomerSpeed();
        StartCoroutine(updateCoroutine());
    }

    void OnDisable()
    {
        // Reset everything the next reuse relies on.
        tipsPaid = false;
        singleProduct.SetActive(false);
        twoProduct.SetActive(false);
        threeProduct.SetActive(false);
        productsRequiredId.Clear();
        requiredProducts.Clear();
        shop.totalActiveCustomers.Remove(gameObject);
    }

    IEnumerator updateCoroutine()
    {
        while (gameObject.activeInHierarchy)
        {
            if (!isOnSeat && !isGamePaused)
            {
                // y is pinned to the seat row. For example, speed 350, direction -1 and a 0.02 s
                // frame move x down by 7.
                transform.localPosition = new Vector3(transform.localPosition.x + Time.deltaTime * movingSpeed * direction, customerSeat.y, 0);
                checkSeatPosition();
            }
            yield return null;
        }
    }

    public void checkSeatPosition()
    {
        // Arrival is a crossing test, because per-frame steps rarely land exactly on the seat x.
        if ((direction == 1 && transform.localPosition.x >= customerSeat.x) || (direction == -1 && transform.localPosition.x <= customerSeat.x))
        {
            // Setting isOnSeat also stops the walking step in updateCoroutine.
            isOnSeat = true;
            if (goingOutShop)
            {
                customerDeactivating();
            }
            else
            {
                // Snapping removes the overshoot of the last step.
                transform.localPosition = customerSeat;
                customerOnSeatArrived();
            }
        }
    }

    public void customerOnSeatArrived()
    {
        gameObject.transform.SetParent(shop.customerWaitingParent.transform);
        makeWishPanelAniamte();
        customerWishBox.SetActive(true);
        StartCoroutine(startCustomerTimer());
    }

    IEnumerator startCustomerTimer()
    {
        setPatienceTime();
        // Patience is measured against wall-clock DateTime, so pauses shift customerTargetTime.
        while (customerTimer.value > 0 && !stopTime)
        {
            if (!isGamePaused)
            {
                // With 20 seconds of patience, 8 unpaused seconds later the slider shows 12.
                patienceTimespan = customerTargetTime - DateTime.Now;
                customerTimer.value = (float)patienceTimespan.TotalSeconds;
                if (customerTimer.value <= 0 || patienceTimespan.TotalSeconds <= 0)
                {
                    // Out of patience: a missed customer, who pays for what was already delivered.
                    gmmngr.no_Of_CustomerMissed++;
                    // AssaignEndSeat sets stopTime, which ends this loop.
                    AssaignEndSeat();
                }
            }
            yield return null;
        }
    }

    public void customerDeactivating()
    {
        // With nothing paid the seat is freed here; otherwise the coin pickup frees it.
        if (billToPay <= 0)
        {
            shop.noOfSeatsFree[seatID] = false;
        }
        // Frees the pool slot so the shop can hand this object out again.
        shop.noOfCustomerFree[customerID] = false;
        seatID = 0;
        customerID = 0;
        requiredProductsCount = 0;
        billToPay = 0;
        goingOutShop = false;
        isOnSeat = false;
        stopTime = false;
        // Deactivating runs OnDisable, which clears the order for the next use.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the first slot with a matching tag is served, so an order holding the same product
    /// twice needs two drops. Drops are ignored while the customer is walking.
    /// </summary>
    public void checkOrder(GameObject product)
    {
        if (isOnSeat)
        {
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

    /// <summary>
    /// Matches the same way as checkOrder and remembers the slot in currentZoom, so makeDim can
    /// undo the scale.
    /// </summary>
    public bool checkGlow(GameObject product)
    {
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

    /// <summary>
    /// For example, two products priced 10 and 15 make billToPay 25. If at least half the patience
    /// is left, the coin is worth 29.
    /// </summary>
    public void acceptProdut(GameObject customerProduct, GameObject givenProduct)
    {
        customerProduct.GetComponent<Image>().sprite = emptySprite;
        addPatienceTime(5);
        customerProduct.tag = "Untagged";
        requiredProducts.Remove(customerProduct);
        requiredProductsCount--;
        // The price is read from the product's tag before its place is freed.
        billToPay += SeedsGrowing.instance.returnPrice(givenProduct.tag);

        if (requiredProducts.Count == 0)
        {
            // This comes before the place is freed, so the coins hold the full bill.
            AssaignEndSeat();
        }
        // The table place id comes from the product's ItemDrag component.
        prdCtrl.givenProductToCustomer(givenProduct, givenProduct.GetComponent<ItemDrag>().productPlaceId, givenProduct.tag);
    }

    /// <summary>
    /// Tip of 4 coins is paid when at least half the patience is left; tipsPaid keeps it to once
    /// per visit.
    /// </summary>
    public int getTips(float max, float current)
    {
        // With max 30, any current of 15 or more earns the tip.
        if (current >= max / 2 && !tipsPaid)
        {
            tipsPaid = true;
            return 4;
        }
        return 0;
    }

    public void setPatienceTime()
    {
        // The slider's range is the whole patience, counted in seconds.
        customerTargetTime = DateTime.Now.AddSeconds(customerPatienceTime);
        customerTimer.maxValue = customerPatienceTime;
        customerTimer.value = customerPatienceTime;
    }

    public void addPatienceTime(int seconds)
    {
        customerTargetTime = customerTargetTime.AddSeconds(seconds);
    }

    public void gameOverMove()
    {
        // goingOutShop keeps a customer already leaving from being counted twice.
        if (!goingOutShop)
        {
            // Game over counts every customer not yet leaving as missed, while still paying for
            // delivered products.
            gmmngr.no_Of_CustomerMissed++;
            stopTime = true;
            customerWishBox.SetActive(false);
            leaveShop();
            createCoins(billToPay, seatID);
        }
    }

    public void createCoins(int price, int seatId)
    {
        // With nothing to pay no coin is made, and the -1 lets customerDeactivating free the seat.
        // With coins, the seat stays taken until the coin pickup frees it.
        if (price > 0)
        {
            price += getTips(customerTimer.maxValue, customerTimer.value);

            // Values are written onto the prefab itself before cloning, so the clone inherits them.
            GameObject coin = shop.coinsPrefab;
            coin.GetComponent<CoinsCollect>().coinsPrice = price;
            coin.GetComponent<CoinsCollect>().seatId = seatID;
            GameObject coinClone = Instantiate(coin, transform.root, false);
            GameSoundController.instance.playCoinsDropSound(coinClone.GetComponent<AudioSource>());
            // The coin lies 85 units below the customer.
            coinClone.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - 85, 0);
            coinClone.transform.SetParent(gmmngr.coinsParent.transform);
            coinClone.SetActive(true);
            shop.activeCoins.Add(coinClone);
            // The coins collect themselves after half a second. The build index picks the shop
            // branch in CoinsCollect.ClickCoins.
            StartCoroutine(collectCoins(coinClone, SceneManager.GetActiveScene().buildIndex));
        }
        else
        {
            billToPay = -1;
        }
    }

    IEnumerator collectCoins(GameObject coins, int scenIndex)
    {
        yield return new WaitForSeconds(0.5f);
        // The coins may already have been destroyed by an earlier pickup.
        if (coins != null)
        {
            coins.GetComponent<CoinsCollect>().ClickCoins(scenIndex);
        }
    }

    public void AssaignEndSeat()
    {
        stopTime = true;
        customerWishBox.GetComponent<Image>().color = Color.HSVToRGB(0, 0, 0.9f);
        customerWishBox.SetActive(false);
        leaveShop();
        createCoins(billToPay, seatID);
        // The completion check comes after the coins, so this visit's payment is counted first.
        shop.checkIsGameCompleted();
    }

    //walks on to the door ahead
    public void leaveShop()
    {
        gameObject.transform.SetParent(shop.customerMovingParent.transform);
        // Direction 1 leaves through createPositions[1] and -1 through createPositions[0], so the
        // customer keeps walking the same way it came.
        customerSeat = direction == 1 ? shop.createPositions[1] : shop.createPositions[0];
        isOnSeat = false;
        goingOutShop = true;
    }

    public void pauseCutomerTime()
    {
        isGamePaused = true;
        if (isOnSeat)
        {
            // Every customer shifts by the same paused span, from the game manager's pause moment.
            gamePausedDate = gmmngr.gamePauseDate;
        }
    }

    public void resumeCustomerTime()
    {
        if (isOnSeat)
        {
            // Paused at 10:00:00 and resumed at 10:00:07, the target moves 7 seconds later. A
            // walking customer is not adjusted, because it has no timer running yet.
            TimeSpan differences = DateTime.Now - gamePausedDate;
            customerTargetTime = customerTargetTime.AddSeconds(differences.TotalSeconds);
        }
        isGamePaused = false;
    }

    public void makeGlow(GameObject product)
    {
        // A match shows the customer and its wish box at full brightness.
        gameObject.transform.GetComponent<Image>().color = Color.white;
        customerWishBox.GetComponent<Image>().color = Color.white;
        // makeDim subtracts the same 0.4, so glow and dim stay paired.
        product.transform.localScale = new Vector3(product.transform.localScale.x + 0.4f, product.transform.localScale.y + 0.4f, product.transform.localScale.z + 0.4f);
    }

    public void makeDim()
    {
        if (currentZoom != null)
        {
            // The dimmed look is a light grey of value 0.94.
            gameObject.transform.GetComponent<Image>().color = Color.HSVToRGB(0, 0, 0.94f);
            customerWishBox.GetComponent<Image>().color = Color.HSVToRGB(0, 0, 0.94f);
            currentZoom.transform.localScale = new Vector3(currentZoom.transform.localScale.x - 0.4f, currentZoom.transform.localScale.y - 0.4f, currentZoom.transform.localScale.z - 0.4f);
            currentZoom = null;
        }
    }

    public void makeWishPanelAniamte()
    {
        // Gives the wish box a one-second punch of 0.1 in scale when the order appears.
        iTween.PunchScale(customerWishBox, iTween.Hash("x", 0.1f, "y", 0.1f, "z", 0.1f, "time", 1f, "easetype", "Linear", "islocal", true));
    }
}
