/*
 * Loads shop state from the database behind ConnectDBTest, hands it to the game's controllers, and
 * writes changes back. Each fetch runs one query and appends rows to parallel lists, often then
 * calling the owning controller's initialize method; scalar reads keep the last row returned.
 * Start runs the fetches in a fixed order, because fetchCurrentValues supplies the level number
 * used by later queries and fetchitemDetails fills the item lists that setPrice walks. String
 * values placed inside quotes in query conditions pass through escapeValue first.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalShopDBMS : MonoBehaviour
{
    public ConnectDBTest db;
    public AnimalController animalCtrl;
    public AnimalPriceController animalPrice;
    public ProductController prdctCtrl;
    public AnimalUnlock animalUnlock;
    public AnimalShop anmlShop;
    public AnimalTargetPopUp target;

	public int mainLevel;
    public int currentPlayingLevel;

	public int levelTime;
	public int levelTarget;
    public int levelCustomers;

    /// <summary>
    /// Parallel per-customer lists for the current level; customerProductsOrderId is flat, holding
    /// every customer's product ids in row order.
    /// </summary>
    public List<int> customerPatienceTime = new List<int>();
    public List<int> customerNoOfProducts = new List<int>();
    public List<string> customerProductsOrderId = new List<string>();

    public List<string> itemNames = new List<string>();
    public List<int> itemStatus = new List<int>();

	// Use this for initialization
	void Start ()
	{
        fetchCurrentValues();
		fetchAnimalDetails ();
		fetchProductDetails ();
		unlockItems ();
		fetchingTheLevelDetails ();
		// setTargetDisplay reads levelTarget, so it has to follow fetchingTheLevelDetails.
		target.setTargetDisplay (currentPlayingLevel, levelTarget);
		fetchOrderDetails ();
		fetchitemDetails ();
		setPrice ();
        fetchMachineDetails();
	}

    string escapeValue(string value)
    {
        // Doubles single quotes so a value can sit inside a quoted SQL literal; for example, cat's
        // becomes cat''s. A null value is returned unchanged.
        return value == null ? value : value.Replace("'", "''");
    }

    public void fetchCurrentValues()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase("'CurrentTable'", new string[] { "MainLevel", "CurrentLevel" }, null);
        // With several rows the last one wins; with none, both fields keep their previous values.
        while (reader.Read())
        {
            mainLevel = reader.GetInt32(0);
            currentPlayingLevel = reader.GetInt32(1);
        }
        reader.Close();
    }

    public void updateMainTable(int value)
    {
        // Matches the row by the old mainLevel and writes the new value; the mainLevel field
        // itself is not changed here.
        db.updateFieldstoDatabse("'CurrentTable'", new string[] { "MainLevel="+value },"MainLevel="+mainLevel);
    }

    public void fetchAnimalDetails ()
    {
        // Only animals with Unlock=1 are loaded. The lists on animalCtrl are appended to, so
        // calling this again adds duplicates.
        System.Data.IDataReader reader = db.fetchFromDatabase ("'Animals'", new string[]{ "AnimalName","Id", "Status", "TargetDate" }, "Unlock=" + 1);
        while (reader.Read ()) {
            animalCtrl.animalName.Add(reader.GetString(0));
			animalCtrl.animalId.Add (reader.GetInt32 (1));
			animalCtrl.animalStatus.Add (reader.GetInt32 (2));
            animalCtrl.targetDate.Add(reader.GetString(3));
        }
        reader.Close();
        animalCtrl.initializeAnimals();      
    }

    public void updateAnimalInformation(string animalName,int animalId, int animalStatus, string animalTargetDate)
    {
        db.update2FieldstoDatabse("'Animals'", new string[] {"Id="+animalId,"Status=" +animalStatus,"TargetDate='"+escapeValue(animalTargetDate)+"'" }, "AnimalName='" + escapeValue(animalName)+ "'", "Id=" + animalId);
    }

    public void fetchProductDetails ()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase ("'Products'", new string[]{ "ProductName","Capacity" }, null);
        while (reader.Read ()) {
            prdctCtrl.productName.Add (reader.GetString (0));
			prdctCtrl.productCapacity.Add (reader.GetInt32 (1));
        }
        reader.Close ();
        prdctCtrl.initializeProductValues ();
    }

    public void unlockItems()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase("'Unlock'", new string[] {"ItemName","NoOfUnlocked" }, null);
        while (reader.Read())
        {
            animalUnlock.itemName.Add(reader.GetString(0));
            animalUnlock.noOfUnlocked.Add(reader.GetInt32(1));
        }
        reader.Close();
        animalUnlock.initializeUnlockValues();
    }


    public void fetchingTheLevelDetails()
    {
        // Reads the row for currentPlayingLevel and copies its customer count to the shop; without
        // a matching row the level fields stay as they were.
        System.Data.IDataReader reader = db.fetchFromDatabase("'LevelTable'", new string[] { "LevelTime", "TargetCoins","NoOfCus"}, "LevelNo=" + currentPlayingLevel);
        while (reader.Read())
        {		
			levelTime = reader.GetInt32 (0);
			levelTarget = reader.GetInt32 (1);
            levelCustomers = reader.GetInt32(2);
        }
        reader.Close();
        anmlShop.levelCustomers = levelCustomers;
    }

	public int getLevelCurrentStar(int levelNo)
	{
		int noOfStars = 0;
		// Returns 0 when the level has no row.
		System.Data.IDataReader reader = db.fetchFromDatabase("'LevelTable'", new string[] { "Stars"},"LevelNo="+levelNo);
		while (reader.Read())
		{
		    noOfStars=reader.GetInt32 (0);
		}
		reader.Close();
		return noOfStars;
	}

	public void updateStars(int levelNo,int noOfStars)
	{
		db.updateFieldstoDatabse("'LevelTable'",new string[]{"Stars="+noOfStars},"LevelNo="+levelNo);
	}

	//Patience Of Customer
	//No of Products Required for a customer
	//Id Of the products Required for a customer
	public void fetchOrderDetails ()
	{
        // Each row gives one customer's patience, product count and three product slots. All three
        // slots are appended, so the flat id list lines up with customerNoOfProducts only after
        // the padding is removed below.
        System.Data.IDataReader reader = db.fetchFromDatabase("'OrderManagementTable'",new string[] {"PatienceTime","NoOfProducts","Product1","Product2","Product3" }, "LevelNo=" + currentPlayingLevel);
		while (reader.Read ()) {
			customerPatienceTime.Add (reader.GetInt32 (0));
			customerNoOfProducts.Add (reader.GetInt32 (1));
			customerProductsOrderId.Add (reader.GetString (2));
			customerProductsOrderId.Add (reader.GetString (3));
			customerProductsOrderId.Add (reader.GetString (4));
		}
		reader.Close ();

		// N marks an unused slot, and List.Remove drops only the first match, hence the loop; for
		// example, rows (A,B,N) and (C,N,N) leave A,B,C.
		while (customerProductsOrderId.Contains("N")) {
			customerProductsOrderId.Remove ("N");
		}
	}

	public void fetchitemDetails()
	{
        System.Data.IDataReader reader = db.fetchFromDatabase("'Items'", new string[] { "ItemName","Status" },null);
        while (reader.Read()) {
            itemNames.Add(reader.GetString(0));
            itemStatus.Add(reader.GetInt32(1));
        }
        reader.Close();
	}

	public void setPrice()
	{        
		for (int i = 0; i < itemNames.Count; i++) {
            // One query per item, matching both its name and its current status, so each item gets
            // the price for that status; itemNames and itemStatus must be filled first.
            System.Data.IDataReader reader = db.fetch2FromDatabase("'ItemDetails'", new string[] { "Price" }, "ItemName='"+escapeValue(itemNames[i])+"'", "Status="+itemStatus[i]);
			while (reader.Read ()) {
				animalPrice.setPrice (itemNames [i], reader.GetInt32 (0));
			}
            reader.Close();
		}
	}

    public void fetchMachineDetails()
    {
        // Reads the same Items table as fetchitemDetails, but only rows with Unlock=1.
        System.Data.IDataReader reader = db.fetchFromDatabase("'Items'", new string[] { "ItemName", "Status" },"Unlock="+1);
        while (reader.Read())
        {
            animalUnlock.machineName.Add(reader.GetString(0));
            animalUnlock.machineStatus.Add(reader.GetInt32(1));
        }
        reader.Close();
        animalUnlock.initializeMachineValues();
    }

    public void unlokItem(string itemName)
    {
        db.updateFieldstoDatabse("'Items'", new string[] { "Unlock=" + 1 }, "ItemName='" + escapeValue(itemName)+"'");
    }

	public void unlockBasket(string ItemName,int value)
	{
     	db.updateFieldstoDatabse("'Unlock'", new string[]{"NoOfUnlocked="+value}, "ItemName='" + escapeValue(ItemName)+"'" );
	}

	public void unlockAnimal(string animalName,int animalId,int status)
	{

        // Sets Unlock to the given status on the row that matches both name and id.
        db.update2FieldstoDatabse("'Animals'", new string[] { "Unlock=" + status}, "AnimalName='" + escapeValue(animalName) + "'", "Id=" + animalId);
	}

	public void buyGems(int no_Of_Gems)
	{
		// PlayerPrefs returns 0 when TotalGems was never saved, so the first purchase starts from
		// zero; the UI total is refreshed after saving.
		int gemsCount = PlayerPrefs.GetInt ("TotalGems");
		gemsCount = gemsCount + no_Of_Gems;
		PlayerPrefs.SetInt ("TotalGems", gemsCount);
		AnimalGameUI.instance.displayTotaCoinsAndGems ();
	}

    public int getCurrentStatusOfItem(string tableName,string reqColumnName,string matchinngColumnName,string id)
    {
        int status=0;
        // The table name and the matched value are escaped and quoted; returns 0 when nothing
        // matches, otherwise the last row's value.
        System.Data.IDataReader reader = db.fetchFromDatabase("'"+escapeValue(tableName)+"'", new string[] { reqColumnName }, matchinngColumnName+"='"+escapeValue(id)+"'");
        while (reader.Read())
        {
            status = reader.GetInt32(0);
        }
        reader.Close();
        return status;
    }

    public void setUpdateStatusOfItem(string tableName, string reqColumnName, string matchinngColumnName,string matchingId, int newState)
    {
        db.updateFieldstoDatabse("'" + escapeValue(tableName) + "'",new string[] {reqColumnName+"="+newState},matchinngColumnName+"='"+escapeValue(matchingId)+"'");
    }

    public void fetchShopUpdateDetails()
    {
        // Takes items unlocked at or below mainLevel whose State is under 3 and appends them to
        // the game manager's update lists; Start does not call this.
        System.Data.IDataReader reader = db.fetch2FromDatabase("'ShopUpdate'", new string[] { "Name","State","Unlock"}, "Unlock<=" + mainLevel,"State<"+3);
        while (reader.Read())
        {
            AnimalShopGamemanager.instance.updateNames.Add(reader.GetString(0));
            AnimalShopGamemanager.instance.updateState.Add(reader.GetInt32(1));
        }
        reader.Close();
    }

    public int[] getUpdatedItemCoinsAndGems(string name,int state)
    {
        // Returns {coins, gems} for the item at the given status, or {0, 0} when no row matches.
        int[] values =new int[2];
        System.Data.IDataReader reader = db.fetch2FromDatabase("'ItemDetails'", new string[] { "Coins", "Gems" }, "ItemName='"+escapeValue(name)+"'","Status="+state);
        while (reader.Read())
        {
           values[0]= reader.GetInt32(0);
            values[1]= reader.GetInt32(1);
        }
        reader.Close();
        return values;
    }

    public void setUpdateStatusOfAnimal(string tableName, string reqColumnName, string matchinngColumnName1,string matchingId1, string matchinngColumnName2, int matchingId2, int newState)
    {
        db.update2FieldstoDatabse("'" + escapeValue(tableName) + "'", new string[] { reqColumnName + "=" + newState }, matchinngColumnName1 + "='" + escapeValue(matchingId1) + "'",matchinngColumnName2+"="+matchingId2);
    }
}
