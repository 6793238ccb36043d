/*
 * Drives one pooled shop customer from entry to exit. GrainShop fills in its seat, order and
 * patience and then activates it, and OnEnable starts a per-frame walk toward customerSeat. On
 * arrival the order box appears, and a wall-clock patience timer drives the slider and, step by
 * step, 25 face frames. When patience runs out, or gameOverMove is called, customerSeat becomes an
 * entry point, so the same walk carries the customer out. Reaching that point frees the seat and
 * pool slot and deactivates the customer, and OnDisable clears the order and asks GrainShop to
 * seat the next one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Moves a customer to a seat, shows the order, runs the patience timer and face frames, and walks
/// the customer out when patience ends or the level ends.
/// </summary>
public class GrainCustomerController : MonoBehaviour
{
    public GrainShop grainShop;
    public GrainShopGameManager gmmngr;
    //Moving Speed
    public int movingSpeed = 5;
    public float moveHeight = 5f;
    //-1 for left and 1 for right
    public int direction = 1;
    public bool isOnSeat;
    public bool goingOutShop;
    /// <summary>
    /// The walk's target: a seat while arriving, then createPositions[0] or [1] while goingOutShop.
    /// </summary>
    public Vector2 customerSeat;
    public int customerPatienceTime;
    public bool stopTime;
    public List<string> productsRequiredId = new List<string>();
    public List<GameObject> requiredProducts = new List<GameObject>();
    public GameObject customerWishBox;
    public GameObject singleProduct;
    public GameObject twoProduct;
    public GameObject threeProduct;
    public Sprite[] customerExpressions;
    public List<Sprite> customerExpressions2 = new List<Sprite>();
    public string spriteId = string.Empty;
    public Slider customerTimer;
    public DateTime customerTargetTime;
    /// <summary>
    /// seatID and customerID index GrainShop.noOfSeatsFree and noOfCustomerFree, where false marks
    /// a free entry.
    /// </summary>
    public int seatID;
    public int customerID;
    public int requiredProductsCount;
    public DateTime gamePausedDate;

    public bool isGamePaused;
    private TimeSpan patienceTimespan;
    public int currentFrame;
    public float frameChangeTarget;
    public float frameChangingValue;
	void Start()
    {
        customerExpressions = new Sprite[25];
        // The sheet named spriteId must hold at least 8 sprites, since indices 0 to 7 are read
        // below.
        customerExpressions2 = AssetBundleManager.bundleManagerInstance.vegBundle.LoadAssetWithSubAssets<Sprite>(spriteId).ToList();
        int i2 = 0;

        // Base faces come from i2: frames 0-5 use sprite 0, 6-11 sprite 2, 12-17 sprite 4 and
        // 18-24 sprite 6, because i2 steps only after frames 5, 11 and 17 are set. The switch then
        // puts odd sprites on frames 1,3 (1), 7,9 (3), 13,16 (5) and 19,21 (7).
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
        movingSpeed = grainShop.returnCustomerSpeed();
        // With a patience of 50, each face step is 50 / 25 = 2 seconds, so the first change comes
        // when the slider reaches 48.
        frameChangingValue = returnFrameChangeValue(customerPatienceTime);
        frameChangeTarget = customerPatienceTime - frameChangingValue;
        StartCoroutine(updateCoroutine());
    }
    void OnDisable()
    {
        transform.GetComponent<Image>().sprite = customerExpressions[0];
        currentFrame = 0;
        singleProduct.SetActive(false);
        twoProduct.SetActive(false);
        threeProduct.SetActive(false);
        productsRequiredId.Clear();
        requiredProducts.Clear();
        grainShop.totalActiveCustomers.Remove(gameObject);
        GrainShop.instance.enableWaitCustomer();
    }
    IEnumerator updateCoroutine()
    {
        while (gameObject.activeInHierarchy)
        {
            if (!isOnSeat && !isGamePaused)
            {
                // The sine bob is added to y each frame, so y drifts; moveToExactYPosition settles
                // it once seated.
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
        if (direction == 1)
        {
            // Leaving uses the same test, because a customer exits in the direction it came in:
            // direction 1 enters at createPositions[0] and leaves at createPositions[1].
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
        int i = 150;
        while(i > 0)
        {
            i--;
            // Over 150 frames y eases toward 115, each frame covering deltaTime * 10 of the
            // remaining gap.
            gameObject.transform.localPosition = Vector2.Lerp(gameObject.transform.localPosition, new Vector2(gameObject.transform.localPosition.x, 115), Time.deltaTime * 10);
            yield return null;
        }

    }
    public void customerOnSeatArrived()
    {
        gameObject.transform.SetParent(grainShop.customerWaitingParent.transform);
        customerWishBox.SetActive(true);
        makeWishPanelAniamte();
        StartCoroutine(startCustomerTimer());
    }
    IEnumerator startCustomerTimer()
    {
        setPatienceTime();
        StartCoroutine(startCaharacterAnimation());
        // The slider is set from a target date rather than counted down, so time passes by the
        // wall clock, and resumeCustomerTime must move the date forward to account for pauses.
        while (customerTimer.value > 0 && !stopTime)
        {
            if (!isGamePaused)
            {
                patienceTimespan = customerTargetTime - DateTime.Now;
                customerTimer.value = (float)patienceTimespan.TotalSeconds;
                if (customerTimer.value <= 0 || patienceTimespan.TotalSeconds<=0)
                {
                    gmmngr.noOfCustomerMissed++;
                    // AssaignEndSeat sets stopTime, which ends this loop at the next check, so the
                    // miss is counted once.
                    AssaignEndSeat();
                }
            }
            yield return null;
        }

    }
    public void customerDeactivating()
    {
        // Freeing the seat and the pool slot must happen before SetActive(false), because
        // OnDisable immediately asks GrainShop to fill free seats.
        grainShop.noOfSeatsFree[seatID] = false;
        grainShop.noOfCustomerFree[customerID] = false;
        seatID = 0;
        customerID = 0;
        requiredProductsCount = 0;
        goingOutShop = false;
        isOnSeat = false;
        stopTime = false;
        gameObject.SetActive(false);
    }
    #endregion
    public void setPatienceTime()
    {
        customerTargetTime = DateTime.Now.AddSeconds(customerPatienceTime);
        customerTimer.maxValue = customerPatienceTime;
        customerTimer.value = customerPatienceTime;
    }
    public float returnFrameChangeValue(float customerPatience)
    {
        return customerPatience / 25;
    }
    public void gameOverMove()
    {
        
        // A customer already leaving is skipped, so it is neither counted twice nor turned around.
        // Unlike AssaignEndSeat, this does not call checkIsGameCompleted.
        if (!goingOutShop)
        {
            gmmngr.noOfCustomerMissed++;
            stopTime = true;
            customerWishBox.SetActive(false);
            if (direction == 1)
            {
                customerSeat = grainShop.createPositions[1];
            }
            else
            {
                customerSeat = grainShop.createPositions[0];
            }
            isOnSeat = false;
            goingOutShop = true;
        }
    }
    public void AssaignEndSeat()
    {
        gameObject.transform.SetParent(grainShop.customerMovingParent.transform);
        stopTime = true;
        // Resets the order box tint to light grey (value 0.9) before hiding it, ready for the
        // customer's next use.
        customerWishBox.GetComponent<Image>().color = Color.HSVToRGB(0f, 0f, .9f);
        customerWishBox.SetActive(false);
        if (direction == 1)
        {
            customerSeat =grainShop.createPositions[1];
        }
        else
        {
            customerSeat = grainShop.createPositions[0];
        }
        isOnSeat = false;
        goingOutShop = true;
        // Each departure lowers GrainShop's remaining count, and the last one decides the round.
        grainShop.checkIsGameCompleted();
    }

    public void pauseCutomerTime()
    {
        isGamePaused = true;
        if (isOnSeat)
        {
            // Only a seated customer's timer is running, and a walking customer is frozen, so only
            // the seated one needs the pause date.
            gamePausedDate = gmmngr.gamePauseDate;
        }
    }
    public void resumeCustomerTime()
    {
        if (isOnSeat)
        {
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
            // Each step sets the next target one step below the current value. A frame that leads
            // into a flash pair (1,3,7,9,13,16,19,21) is shown for 0.1 seconds and then followed
            // by the next frame, so a pair uses up one step; all 25 frames are shown after 17
            // steps, for example at a slider value of 16 when patience is 50.
            if (customerTimer.value <= frameChangeTarget&&!stopTime)
            {
                frameChangeTarget = customerTimer.value - frameChangingValue;
                this.gameObject.transform.GetComponent<Image>().sprite = customerExpressions[currentFrame];
                playCustomerSound(currentFrame);
                currentFrame++;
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
        // Sounds are named by the customer's tag plus 1 or 2; other ids play nothing.
        switch (id)
        {
            case 9:
                GameSoundController.instance.playCustomerSound(this.gameObject.GetComponent<AudioSource>(), this.gameObject.tag + "1");
                break;
            case 20:
                GameSoundController.instance.playCustomerSound(this.gameObject.GetComponent<AudioSource>(), this.gameObject.tag + "2");
                break;
        }
    }
    public void makeWishPanelAniamte()
    {
        // Punches the box's scale by 0.1 on each axis over one second, then returns it to its
        // size.
        iTween.PunchScale(customerWishBox, iTween.Hash("x", 0.1f, "y", 0.1f, "z", 0.1f, "time", 1f, "easetype", "Linear", "islocal", true));
    }
}
