/*
 * Reads the grain shop's level number, unlocked plant slots, level settings and customer orders
 * from the database through db and hands them to GrainController, GrainShop and the target texts;
 * the remaining methods read or write single rows for plants, stars, shop upgrades and items.
 * Start fixes the load order, because the level and order queries filter on currentPlayingLevel,
 * which fetchCurrentValues sets. The read methods append to lists and never clear them, so calling
 * one twice duplicates its entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads level, order and plant data of the grain shop from its local database into the game
/// controllers, and writes progress back.
/// </summary>
public class GrainShopDBMS : MonoBehaviour
{
    public ConnectDBTest db;
    public GrainController grainCtrl;
    public GrainShop grainShop;
    public Text targetLevelText, targetCoinsText;

	public int mainLevel;
    public int currentPlayingLevel;

	public int levelTime;
	public int levelTarget;
    public int levelCustomers;

    public List<int> customerPatienceTime = new List<int>();
    public List<int> customerNoOfProducts = new List<int>();
    public List<string> customerProductsOrderId = new List<string>();

	// Use this for initialization
	void Start ()
	{
        // Order matters: the level number read first selects the level and order rows.
        fetchCurrentValues();
		fetchGrainDetails ();
		fetchingTheLevelDetails ();
		setTargetDisplay ();
		fetchOrderDetails ();
	}

    /// <summary>
    /// With several CurrentTable rows the last row read wins; with none, both fields keep their
    /// earlier values.
    /// </summary>
    public void fetchCurrentValues()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase("'CurrentTable'", new string[] { "MainLevel", "CurrentLevel" }, null);
        while (reader.Read())
        {
            mainLevel = reader.GetInt32(0);
            currentPlayingLevel = reader.GetInt32(1);
        }
        reader.Close();
    }

    public void updateMainTable(int value)
    {
        // Only the row whose MainLevel still equals the cached mainLevel changes; the field itself
        // keeps the old value until fetchCurrentValues runs again.
        db.executeWithValues("UPDATE 'CurrentTable' SET MainLevel=@p0 WHERE MainLevel=@p1", value, mainLevel);
    }

    public void updateCurrentLevel(int level)
    {
        // Matches the row through the cached currentPlayingLevel, which this call leaves
        // unchanged.
        db.executeWithValues("UPDATE 'CurrentTable' SET CurrentLevel=@p0 WHERE CurrentLevel=@p1", level, currentPlayingLevel);
    }

    /// <summary>
    /// Only unlocked plant slots are read; the controller shows their plants.
    /// </summary>
    public void fetchGrainDetails ()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase ("'Grains'", new string[]{ "GrainName","Id", "Status", "TargetDate" }, "Unlock=1");
        while (reader.Read ()) {
            grainCtrl.grainName.Add(reader.GetString(0));
			grainCtrl.grainId.Add (reader.GetInt32 (1));
			grainCtrl.grainStatus.Add (reader.GetInt32 (2));
            grainCtrl.targetDate.Add(reader.GetString(3));
        }
        reader.Close();
        // Runs after the reader is closed, once the four lists have one entry per unlocked slot,
        // in row order.
        grainCtrl.initializeGrains();
    }

    public void updateGrainInformation(string grainName,int grainId, int grainStatus, string grainTargetDate)
    {
        db.executeWithValues("UPDATE 'Grains' SET Status=@p0,TargetDate=@p1 WHERE GrainName=@p2 AND Id=@p3", grainStatus, grainTargetDate, grainName, grainId);
    }

    /// <summary>
    /// [0] is the coins and [1] the gems a locked plant slot costs to unlock.
    /// </summary>
    public int[] getPlantUnlockCoinsAndGems(string name,int id)
    {
        int[] values = new int[2];
        // With no matching row both entries stay 0.
        System.Data.IDataReader reader = db.executeWithValues("SELECT Coins,Gems FROM 'Grains' WHERE GrainName=@p0 AND Id=@p1", name, id);
        while (reader.Read())
        {
            values[0] = reader.GetInt32(0);
            values[1] = reader.GetInt32(1);
        }
        reader.Close();
        return values;
    }

    public int getCurrentStatusOfPlant(string name,int id)
    {
        int status = 0;
        // Returns 0 (locked) when no row matches.
        System.Data.IDataReader reader = db.executeWithValues("SELECT Unlock FROM 'Grains' WHERE GrainName=@p0 AND Id=@p1", name, id);
        while (reader.Read())
        {
            status = reader.GetInt32(0);
        }
        reader.Close();
        return status;
    }

    public void fetchingTheLevelDetails()
    {
        // Depends on currentPlayingLevel, so fetchCurrentValues must run first; with no matching
        // row the three fields keep their earlier values.
        System.Data.IDataReader reader = db.executeWithValues("SELECT LevelTime,TargetCoins,NoOfCus FROM 'LevelTable' WHERE LevelNo=@p0", currentPlayingLevel);
        while (reader.Read())
        {		
			levelTime = reader.GetInt32 (0);
			levelTarget = reader.GetInt32 (1);
            levelCustomers = reader.GetInt32(2);
        }
        reader.Close();
        // The same count goes to both GrainShop fields.
        grainShop.levelCustomers = levelCustomers;
        grainShop.totalCustomersCount = levelCustomers;
    }

	public void setTargetDisplay()
	{
		targetLevelText.text = "Level " + currentPlayingLevel;
		targetCoinsText.text = levelTarget.ToString();
	}

	public int getLevelCurrentStar(int levelNo)
	{
		int noOfStars = 0;
		System.Data.IDataReader reader = db.executeWithValues("SELECT Stars FROM 'LevelTable' WHERE LevelNo=@p0", levelNo);
		while (reader.Read())
		{
		    noOfStars=reader.GetInt32 (0);
		}
		reader.Close();
		return noOfStars;
	}

	public void updateStars(int levelNo,int noOfStars)
	{
		db.executeWithValues("UPDATE 'LevelTable' SET Stars=@p0 WHERE LevelNo=@p1", noOfStars, levelNo);
	}

	//Patience Of Customer
	//No of Products Required for a customer
	//Id Of the products Required for a customer
	public void fetchOrderDetails ()
	{
        // Each row adds one patience time and one product count but always three product entries.
        System.Data.IDataReader reader = db.executeWithValues("SELECT PatienceTime,NoOfProducts,Product1,Product2,Product3 FROM 'OrderManagementTable' WHERE LevelNo=@p0", currentPlayingLevel);
		while (reader.Read ()) {
			customerPatienceTime.Add (reader.GetInt32 (0));
			customerNoOfProducts.Add (reader.GetInt32 (1));
			customerProductsOrderId.Add (reader.GetString (2));
			customerProductsOrderId.Add (reader.GetString (3));
			customerProductsOrderId.Add (reader.GetString (4));
		}
		reader.Close ();

		// List.Remove drops only the first match, so the loop repeats until no "N" entry is left;
		// rows with products "A","N","N" and then "B","C","N" leave the list A, B, C.
		while (customerProductsOrderId.Contains("N")) {
			customerProductsOrderId.Remove ("N");
		}
	}

	public void buyGems(int no_Of_Gems)
	{
		// A missing key reads as 0, so the first purchase starts from zero gems.
		int gemsCount = PlayerPrefs.GetInt ("TotalGems");
		gemsCount = gemsCount + no_Of_Gems;
		PlayerPrefs.SetInt ("TotalGems", gemsCount);
		GrainGameUI.instance.displayTotaCoinsAndGems ();
	}

    public int getCurrentStatusOfItem(string tableName,string reqColumnName,string matchinngColumnName,string id)
    {
        int status=0;
        // Table and column names go into the SQL text as given; only the matched value is a
        // parameter. Returns 0 when no row matches.
        System.Data.IDataReader reader = db.executeWithValues("SELECT " + reqColumnName + " FROM '" + tableName + "' WHERE " + matchinngColumnName + "=@p0", id);
        while (reader.Read())
        {
            status = reader.GetInt32(0);
        }
        reader.Close();
        return status;
    }

    public void setUpdateStatusOfItem(string tableName, string reqColumnName, string matchinngColumnName,string matchingId, int newState)
    {
        db.executeWithValues("UPDATE '" + tableName + "' SET " + reqColumnName + "=@p0 WHERE " + matchinngColumnName + "=@p1", newState, matchingId);
    }

    public void fetchShopUpdateDetails()
    {
        // Keeps rows unlocked at or below mainLevel whose State is below 3; the Unlock column is
        // read but only Name and State are stored.
        System.Data.IDataReader reader = db.executeWithValues("SELECT Name,State,Unlock FROM 'ShopUpdate' WHERE Unlock<=@p0 AND State<3", mainLevel);
        while (reader.Read())
        {
            GrainShopGameManager.instance.updateNames.Add(reader.GetString(0));
            GrainShopGameManager.instance.updateState.Add(reader.GetInt32(1));
        }
        reader.Close();
    }

    public int[] getUpdatedItemCoinsAndGems(string name,int state)
    {
        int[] values =new int[2];
        // Cost of the item at the given status; both entries stay 0 when no row matches.
        System.Data.IDataReader reader = db.executeWithValues("SELECT Coins,Gems FROM 'ItemDetails' WHERE ItemName=@p0 AND Status=@p1", name, state);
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
        // Like setUpdateStatusOfItem, but a row must match two columns.
        db.executeWithValues("UPDATE '" + tableName + "' SET " + reqColumnName + "=@p0 WHERE " + matchinngColumnName1 + "=@p1 AND " + matchinngColumnName2 + "=@p2", newState, matchingId1, matchingId2);
    }
}
