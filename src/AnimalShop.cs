using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The animal shop's customer spawner: seats pooled customers with the level's orders, keeps the
/// active customers and their coins, and tells the game manager when the round's customers are done.
/// </summary>
public class AnimalShop : MonoBehaviour
{
    public static AnimalShop instance;
    public AnimalShopDBMS db;
    public AnimalShopGamemanager gmmngr;
    public AnimalSpriteController animalSprite;

    public List<GameObject> totalActiveCustomers = new List<GameObject>();
    public List<GameObject> activeCoins = new List<GameObject>();
    public GameObject[] customers;              // the customer pool, indexed by customerID
    public GameObject customerWaitingParent;
    public GameObject customerMovingParent;
    public GameObject coinsPrefab;

    public int levelCustomers;                  // customers still to come
    public int totalCustomersCount;             // customers still to finish their visit
    public int curCustomers;                    // next order row
    public int productId;                       // next product of the order rows

    // In both arrays true means taken.
    public bool[] noOfSeatsFree;
    public bool[] noOfCustomerFree;
    public float[] seatPositions;               // x of each seat
    public Vector2[] createPositions;           // [0] left entrance, [1] right entrance
    int waitingCustomers;                       // seats taken for customers about to come

    void Awake()
    {
        instance = this;
    }

    public void startCreatingCustomer()
    {
        // The level-1 help may have started the customers already; the clock start then only
        // lets them keep coming.
        if (totalCustomersCount == 0)
        {
            totalCustomersCount = levelCustomers;
        }
        enableWaitCustomer();
    }

    /// <summary>
    /// Level 1 help: the first milk is on the table and the level's customers come to be served.
    /// </summary>
    public void createHelpCustomers()
    {
        ProductController.instance.collectProduct("Cow", 2);
        startCreatingCustomer();
    }

    /// <summary>
    /// Each free seat is taken for the next customer, who walks in after a short wait.
    /// </summary>
    public void enableWaitCustomer()
    {
        for (int i = 0; i < noOfSeatsFree.Length && levelCustomers > waitingCustomers; i++)
        {
            if (!noOfSeatsFree[i] && !gmmngr.isGameOver && gameObject.activeInHierarchy)
            {
                noOfSeatsFree[i] = true;
                waitingCustomers++;
                StartCoroutine(createCustomer(i));
            }
        }
    }

    IEnumerator createCustomer(int seat)
    {
        yield return new WaitForSeconds(Random.Range(1f, 2.5f));
        while (gmmngr.isGamePaused && !gmmngr.isGameOver)
        {
            yield return null;
        }
        waitingCustomers--;
        int id = System.Array.IndexOf(noOfCustomerFree, false);
        if (gmmngr.isGameOver || id < 0 || curCustomers >= db.customerPatienceTime.Count)
        {
            noOfSeatsFree[seat] = false;
            yield break;
        }
        noOfCustomerFree[id] = true;
        levelCustomers--;
        AnimalCustomerController customer = customers[id].GetComponent<AnimalCustomerController>();
        int count = db.customerNoOfProducts[curCustomers];
        customer.customerPatienceTime = db.customerPatienceTime[curCustomers];
        customer.requiredProductsCount = count;
        customer.seatID = seat;
        customer.customerID = id;
        // Customers come in from either side and walk on to the other side when they leave.
        customer.direction = Random.Range(0, 2) == 0 ? 1 : -1;
        customer.customerSeat = new Vector2(seatPositions[seat], createPositions[0].y);
        GameObject order = count == 1 ? customer.singleProduct : count == 2 ? customer.twoProduct : customer.threeProduct;
        for (int i = 0; i < count; i++)
        {
            string product = db.customerProductsOrderId[productId + i];
            GameObject slot = order.transform.GetChild(i).gameObject;
            slot.tag = product;
            slot.GetComponent<Image>().sprite = animalSprite.returnSprite(product);
            customer.productsRequiredId.Add(product);
            customer.requiredProducts.Add(slot);
        }
        order.SetActive(true);
        curCustomers++;
        productId += count;

        customers[id].transform.SetParent(customerMovingParent.transform);
        customers[id].transform.localPosition = customer.direction == 1 ? createPositions[0] : createPositions[1];
        totalActiveCustomers.Add(customers[id]);
        customers[id].SetActive(true);
    }

    public int returnCustomerSpeed()
    {
        return Random.Range(300, 400);
    }

    /// <summary>
    /// Called as each customer's visit ends; after the round's last one the manager decides
    /// between ending the level and offering more customers.
    /// </summary>
    public void checkIsGameCompleted()
    {
        totalCustomersCount--;
        if (totalCustomersCount <= 0 && gmmngr.isGameStarted && !gmmngr.isGameOver)
        {
            gmmngr.check3CustmerNeed();
        }
    }

    public void MoveAllCustomerToOutShop()
    {
        GameObject[] active = totalActiveCustomers.ToArray();
        for (int i = 0; i < active.Length; i++)
        {
            active[i].GetComponent<AnimalCustomerController>().gameOverMove();
        }
    }

    public void collectAllCoins()
    {
        GameObject[] coins = activeCoins.ToArray();
        for (int i = 0; i < coins.Length; i++)
        {
            if (coins[i] != null)
            {
                coins[i].GetComponent<CoinsCollect>().ClickCoins(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            }
        }
    }
}
