using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sends the level's customers in from a pool, one seat each, in the order of the level's order
/// rows, and tells the manager when the last one is done.
/// </summary>
public class GrainShop : MonoBehaviour
{
    public static GrainShop instance;
    public GrainShopDBMS db;
    public GrainShopGameManager gmmngr;

    public GameObject customerWaitingParent, customerMovingParent;
    /// <summary>
    /// Pooled customers, inactive until sent in; noOfCustomerFree has one flag per customer.
    /// </summary>
    public GrainCustomerController[] customers;
    /// <summary>
    /// Seat x positions; noOfSeatsFree has one flag per seat (false = free). Even seats are
    /// reached from the left entrance, odd seats from the right.
    /// </summary>
    public float[] seatPositions;
    public bool[] noOfSeatsFree;
    public bool[] noOfCustomerFree;
    //[0] left entrance and exit, [1] right
    public Vector2[] createPositions;
    //Face sprite sheets in the veg bundle
    public string[] customerSpriteIds;
    public float customerDelay = 1f;
    public int minSpeed = 150, maxSpeed = 200;

    public List<GameObject> totalActiveCustomers = new List<GameObject>();
    public List<GameObject> activeCoins = new List<GameObject>();

    //Customers still to come, customers still to finish, next order row and next product id
    public int levelCustomers;
    public int totalCustomersCount;
    public int curCustomers;
    public int productId;
    bool isCreating;

    void Awake()
    {
        instance = this;
    }

    public void startCreatingCustomer()
    {
        totalCustomersCount = levelCustomers;
        enableWaitCustomer();
    }

    /// <summary>
    /// Sends waiting customers in, one every customerDelay seconds, while seats are free. The
    /// order row is read when a customer is sent in, so a reset of curCustomers and productId
    /// right after this call (Add3Customers) is taken into account.
    /// </summary>
    public void enableWaitCustomer()
    {
        if (!isCreating && gameObject.activeInHierarchy)
        {
            StartCoroutine(createCustomers());
        }
    }

    IEnumerator createCustomers()
    {
        isCreating = true;
        while (levelCustomers > 0 && !gmmngr.isGameOver)
        {
            yield return new WaitForSeconds(customerDelay);
            int seat = System.Array.IndexOf(noOfSeatsFree, false);
            int customer = System.Array.IndexOf(noOfCustomerFree, false);
            // A customer leaving calls enableWaitCustomer again.
            if (seat < 0 || customer < 0)
            {
                break;
            }
            if (!gmmngr.isGamePaused && !gmmngr.isGameOver && levelCustomers > 0)
            {
                createCustomer(seat, customer);
            }
        }
        isCreating = false;
    }

    public void createCustomer(int seat, int customer)
    {
        noOfSeatsFree[seat] = true;
        noOfCustomerFree[customer] = true;
        GrainCustomerController cus = customers[customer];
        cus.seatID = seat;
        cus.customerID = customer;
        cus.customerPatienceTime = db.customerPatienceTime[curCustomers];
        cus.requiredProductsCount = db.customerNoOfProducts[curCustomers];
        GameObject wish = cus.requiredProductsCount == 1 ? cus.singleProduct : cus.requiredProductsCount == 2 ? cus.twoProduct : cus.threeProduct;
        wish.SetActive(true);
        for (int i = 0; i < cus.requiredProductsCount; i++)
        {
            string id = db.customerProductsOrderId[productId];
            productId++;
            GameObject product = wish.transform.GetChild(i).gameObject;
            product.tag = id;
            product.GetComponent<Image>().sprite = AssetBundleManager.bundleManagerInstance.bundle[2].LoadAsset<Sprite>(id);
            cus.productsRequiredId.Add(id);
            cus.requiredProducts.Add(product);
        }
        cus.direction = seat % 2 == 0 ? 1 : -1;
        Vector2 start = createPositions[seat % 2];
        cus.customerSeat = new Vector2(seatPositions[seat], start.y);
        cus.spriteId = customerSpriteIds[Random.Range(0, customerSpriteIds.Length)];
        cus.transform.SetParent(customerMovingParent.transform, false);
        cus.transform.localPosition = start;
        curCustomers++;
        levelCustomers--;
        totalActiveCustomers.Add(cus.gameObject);
        cus.gameObject.SetActive(true);
    }

    public int returnCustomerSpeed()
    {
        return Random.Range(minSpeed, maxSpeed);
    }

    public void MoveAllCustomerToOutShop()
    {
        GameObject[] active = totalActiveCustomers.ToArray();
        for (int i = 0; i < active.Length; i++)
        {
            active[i].GetComponent<GrainCustomerController>().gameOverMove();
        }
    }

    public void collectAllCoins()
    {
        GameObject[] coins = activeCoins.ToArray();
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].SendMessage("ClickCoins", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }
    }

    /// <summary>
    /// Called as each customer finishes; after the last one the manager offers more customers or
    /// ends the level.
    /// </summary>
    public void checkIsGameCompleted()
    {
        totalCustomersCount--;
        if (totalCustomersCount <= 0 && !gmmngr.isGameOver)
        {
            gmmngr.check3CustmerNeed();
        }
    }
}
