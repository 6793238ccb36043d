using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Seats the vegetable shop's customers: while the level runs it sends the next customer, with
/// the next order of OrderManagementTable, to a free seat, and it ends a batch of customers with
/// Gamemanager's offer of three more.
/// </summary>
public class ShopTable : MonoBehaviour {

	public static ShopTable instance;
	public DatabaseManagement db;

	//tables set out by UnlockTable; a customer sits at its table's x
	public GameObject[] tables;
	//customer pool
	public GameObject[] customers;
	//true while a seat or a pooled customer is taken (seats not set out stay true)
	public bool[] noOfSeatsFree;
	public bool[] noOfCustomerFree;
	//doors: [0] left, [1] right
	public Vector2[] createPositions;
	public GameObject customerWaitingParent, customerMovingParent;
	public GameObject coinsPrefab;
	public List<GameObject> activeCoins = new List<GameObject>();
	public List<GameObject> totalActiveCustomers = new List<GameObject>();

	public int levelCustomers;		//customers still to come
	public int totalCustomersCount;	//customers of this batch not yet done
	public int curCustomers;		//next order row
	public int productId;			//next product of the orders
	public int customerSpeed = 300;
	public float customerDelay = 2f;
	float nextCustomerTime;

	void Awake () {
		instance = this;
	}

	public void startCreatingCustomer() {
		totalCustomersCount = levelCustomers;
		StartCoroutine (createCustomers ());
	}

	IEnumerator createCustomers() {
		Gamemanager gm = Gamemanager.instance;
		while (!gm.isGameOver) {
			if (!gm.isGamePaused) {
				if (levelCustomers > 0 && Time.time >= nextCustomerTime) {
					int seat = returnFreeIndex (noOfSeatsFree);
					int customer = returnFreeIndex (noOfCustomerFree);
					if (seat >= 0 && customer >= 0) {
						createCustomer (seat, customer);
						nextCustomerTime = Time.time + customerDelay;
					}
				}
			}
			yield return null;
		}
	}

	public int returnFreeIndex(bool[] taken) {
		return Array.IndexOf (taken, false);
	}

	public void createCustomer(int seat, int customer) {
		GameObject cus = customers [customer];
		CustomerController cc = cus.GetComponent<CustomerController> ();
		noOfSeatsFree [seat] = true;
		noOfCustomerFree [customer] = true;
		cc.seatID = seat;
		cc.customerID = customer;
		cc.customerPatienceTime = db.customerPatienceTime [curCustomers];
		cc.requiredProductsCount = db.customerNoOfProducts [curCustomers];
		GameObject order = cc.requiredProductsCount == 1 ? cc.singleProduct : cc.requiredProductsCount == 2 ? cc.twoProduct : cc.threeProduct;
		for (int i = 0; i < cc.requiredProductsCount; i++) {
			GameObject product = order.transform.GetChild (i).gameObject;
			product.tag = db.customerProductsOrderId [productId];
			product.GetComponent<Image> ().sprite = FarmSpriteController.instance.returnSprite (product.tag);
			cc.productsRequiredId.Add (product.tag);
			cc.requiredProducts.Add (product);
			productId++;
		}
		order.SetActive (true);
		// A customer comes in by the door on its seat's side.
		Vector2 seatPosition = tables [seat].transform.localPosition;
		cc.direction = seatPosition.x < 0 ? 1 : -1;
		cc.customerSeat = seatPosition;
		cus.transform.SetParent (customerMovingParent.transform, false);
		cus.transform.localPosition = cc.direction == 1 ? createPositions [0] : createPositions [1];
		curCustomers++;
		levelCustomers--;
		totalActiveCustomers.Add (cus);
		cus.SetActive (true);
	}

	public int returnCustomerSpeed() {
		return customerSpeed;
	}

	//a customer's visit has ended; the batch's last one brings the offer of three more customers
	public void checkIsGameCompleted() {
		totalCustomersCount--;
		if (totalCustomersCount <= 0 && !Gamemanager.instance.isGameOver) {
			Gamemanager.instance.check3CustmerNeed ();
		}
	}

	public void MoveAllCustomerToOutShop() {
		GameObject[] cus = totalActiveCustomers.ToArray ();
		for (int i = 0; i < cus.Length; i++) {
			cus [i].GetComponent<CustomerController> ().gameOverMove ();
		}
	}

	public void collectAllCoins() {
		GameObject[] coins = activeCoins.ToArray ();
		for (int i = 0; i < coins.Length; i++) {
			coins [i].GetComponent<CoinsCollect> ().ClickCoins (SceneManager.GetActiveScene ().buildIndex);
		}
	}
}
