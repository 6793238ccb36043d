using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sends the level's customers to the free seats, one order row each, and tells the game manager
/// when the last of them has left.
/// </summary>
public class FlowerShop : MonoBehaviour
{
    public static FlowerShop instance;
    public FlowerShopDBMS db;
    public FlowerShopGameManager gmmngr;
    public GameObject customerWaitingParent, customerMovingParent;
    //the pooled customers; noOfCustomerFree[i] is true while customers[i] is out
    public GameObject[] customers;
    public bool[] noOfCustomerFree;
    //seat x positions; noOfSeatsFree[i] is true while seat i is taken
    public Vector2[] seatPositions;
    public bool[] noOfSeatsFree;
    //[0] left door, [1] right door
    public Vector2[] createPositions;
    public int minSpeed = 150, maxSpeed = 250;
    public List<GameObject> totalActiveCustomers = new List<GameObject>();
    public List<GameObject> activeCoins = new List<GameObject>();

    //customers still to come
    public int levelCustomers;
    //customers who must still finish before the round ends
    public int totalCustomersCount;
    //next order row and next product id
    public int curCustomers;
    public int productId;

    void Awake()
    {
        instance = this;
    }
    public void startCreatingCustomer()
    {
        enableWaitCustomer();
    }
    /// <summary>
    /// Fills every free seat with the next customer while customers remain and the level runs. The
    /// order rows wrap round, so a bonus wave asked for after the last row starts again at row 0.
    /// </summary>
    public void enableWaitCustomer()
    {
        for (int seat = 0; seat < noOfSeatsFree.Length; seat++)
        {
            if (levelCustomers <= 0 || gmmngr.isGameOver || !gmmngr.isGameStarted || db.customerPatienceTime.Count == 0)
            {
                return;
            }
            int customer = System.Array.IndexOf(noOfCustomerFree, false);
            if (noOfSeatsFree[seat] || customer < 0)
            {
                continue;
            }
            noOfSeatsFree[seat] = true;
            noOfCustomerFree[customer] = true;
            levelCustomers--;
            createCustomer(customers[customer].GetComponent<FlowerCustomerController>(), seat, customer);
        }
    }
    public void createCustomer(FlowerCustomerController cus, int seat, int customer)
    {
        int row = curCustomers % db.customerPatienceTime.Count;
        int noOfProducts = db.customerNoOfProducts[row];
        curCustomers++;
        cus.customerPatienceTime = db.customerPatienceTime[row];
        cus.seatID = seat;
        cus.customerID = customer;
        cus.customerSeat = seatPositions[seat];
        // Customers come in from either door and leave by the other.
        cus.direction = Random.Range(0, 2) == 0 ? 1 : -1;
        cus.transform.SetParent(customerMovingParent.transform);
        cus.transform.localPosition = cus.direction == 1 ? createPositions[0] : createPositions[1];
        GameObject wish = noOfProducts == 1 ? cus.singleProduct : (noOfProducts == 2 ? cus.twoProduct : cus.threeProduct);
        for (int i = 0; i < noOfProducts; i++)
        {
            string id = db.customerProductsOrderId[productId % db.customerProductsOrderId.Count];
            productId++;
            GameObject product = wish.transform.GetChild(i).gameObject;
            product.tag = id;
            product.GetComponent<Image>().sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(id);
            cus.productsRequiredId.Add(id);
            cus.requiredProducts.Add(product);
        }
        wish.SetActive(true);
        cus.customerWishBox.SetActive(false);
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
            active[i].GetComponent<FlowerCustomerController>().gameOverMove();
        }
    }
    /// <summary>
    /// Pays out the coins still lying on the counter, so they count before the stars.
    /// </summary>
    public void collectAllCoins()
    {
        GameObject[] coins = activeCoins.ToArray();
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].GetComponent<CoinsCollect>().ClickCoins(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }
    }
    /// <summary>
    /// Called as each customer leaves the seat. When the last one of the round has left, the game
    /// manager offers more customers or ends the level.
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
