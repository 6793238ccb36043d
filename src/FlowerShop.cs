using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Brings the level's customers in from a pool, one to each free seat, with their orders from the
/// database, and ends the round when the last of them has left.
/// </summary>
public class FlowerShop : MonoBehaviour
{
    public static FlowerShop instance;
    public FlowerShopDBMS db;
    public FlowerShopGameManager gmmngr;

    public GameObject[] customers;
    public Vector2[] seatPositions;
    //0 for left and 1 for right
    public Vector2[] createPositions;
    public bool[] noOfSeatsFree;
    public bool[] noOfCustomerFree;
    public int customerSpeed = 300;

    public int levelCustomers;
    public int totalCustomersCount;
    public int curCustomers;
    public int productId;

    public GameObject customerWaitingParent;
    public GameObject customerMovingParent;
    public List<GameObject> activeCoins = new List<GameObject>();
    public List<GameObject> totalActiveCustomers = new List<GameObject>();

    void Awake()
    {
        instance = this;
        // true marks a taken seat or customer, false a free one.
        noOfSeatsFree = new bool[seatPositions.Length];
        noOfCustomerFree = new bool[customers.Length];
    }

    public void startCreatingCustomer()
    {
        for (int i = 0; i < seatPositions.Length; i++)
        {
            enableWaitCustomer();
        }
    }

    public void enableWaitCustomer()
    {
        StartCoroutine(seatCustomer());
    }

    /// <summary>
    /// Seats the next customers of the level on the free seats, while customers are still to come and
    /// pooled customers are free. It waits a frame, as a leaving customer calls this while it is being
    /// deactivated.
    /// </summary>
    IEnumerator seatCustomer()
    {
        yield return null;
        while (levelCustomers > 0 && gmmngr.isGameStarted && !gmmngr.isGameOver)
        {
            int seat = System.Array.IndexOf(noOfSeatsFree, false);
            int cus = System.Array.IndexOf(noOfCustomerFree, false);
            if (seat < 0 || cus < 0)
            {
                yield break;
            }
            // Extra customers start the order rows again from the first one.
            if (curCustomers >= db.customerPatienceTime.Count)
            {
                curCustomers = 0;
                productId = 0;
            }
            FlowerCustomerController customer = customers[cus].GetComponent<FlowerCustomerController>();
            customer.customerPatienceTime = db.customerPatienceTime[curCustomers];
            int noOfProducts = db.customerNoOfProducts[curCustomers];
            GameObject products = customer.singleProduct;
            if (noOfProducts == 2)
            {
                products = customer.twoProduct;
            }
            else if (noOfProducts == 3)
            {
                products = customer.threeProduct;
            }
            products.SetActive(true);
            for (int i = 0; i < noOfProducts; i++)
            {
                string id = db.customerProductsOrderId[productId];
                productId++;
                GameObject slot = products.transform.GetChild(i).gameObject;
                slot.GetComponent<Image>().sprite = AssetBundleManager.bundleManagerInstance.bundle[1].LoadAsset<Sprite>(id);
                slot.tag = id;
                customer.productsRequiredId.Add(id);
                customer.requiredProducts.Add(slot);
            }
            customer.seatID = seat;
            customer.customerID = cus;
            customer.customerSeat = seatPositions[seat];
            // Seats left of the middle are reached from the left entry, the others from the right.
            customer.direction = seatPositions[seat].x < 0 ? 1 : -1;
            customers[cus].transform.SetParent(customerMovingParent.transform, false);
            customers[cus].transform.localPosition = customer.direction == 1 ? createPositions[0] : createPositions[1];
            noOfSeatsFree[seat] = true;
            noOfCustomerFree[cus] = true;
            levelCustomers--;
            curCustomers++;
            totalActiveCustomers.Add(customers[cus]);
            customers[cus].SetActive(true);
        }
    }

    public int returnCustomerSpeed()
    {
        return customerSpeed;
    }

    public void checkIsGameCompleted()
    {
        totalCustomersCount--;
        if (totalCustomersCount <= 0 && !gmmngr.isGameOver)
        {
            gmmngr.check3CustmerNeed();
        }
    }

    public void MoveAllCustomerToOutShop()
    {
        GameObject[] cus_Array = totalActiveCustomers.ToArray();
        for (int i = 0; i < cus_Array.Length; i++)
        {
            cus_Array[i].GetComponent<FlowerCustomerController>().gameOverMove();
        }
    }

    public void collectAllCoins()
    {
        GameObject[] coins = activeCoins.ToArray();
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].GetComponent<CoinsCollect>().ClickCoins(4);
        }
    }
}
