/*
 * Reads the fruit shop's rows from the local database through db, hands them to the controllers
 * wired in the inspector, and writes progress back with parameterised statements. Start runs the
 * loads in a fixed order. fetchCurrentValues sets mainLevel and currentPlayingLevel, which the
 * level, order and shop-update queries filter on and which the two CurrentTable updates match as
 * the old value. Tree and unlock rows are appended to lists on FruitController and FruitUnlock,
 * and each is then told to initialise from them. Order and item rows stay in this object's lists,
 * which FruitShop and setPrice read by index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads level, order, price, unlock and tree data of the fruit shop from its local database into the
/// game controllers, and writes progress back.
/// </summary>
public class FruitShopDBMS : MonoBehaviour
{
    public ConnectDBTest db;
    public FruitController fruitCtrl;
    public FruitPriceController fruitPrice;
    public FruitUnlock fruitUnlock;
    public FruitShop fruitShop;
    public FruitTargetPopUp target;

    public int mainLevel;
    public int currentPlayingLevel;

    public int levelTime;
    public int levelTarget;
    public int levelCustomers;

    public List<int> customerPatienceTime = new List<int>();
    public List<int> customerNoOfProducts = new List<int>();
    public List<string> customerProductsOrderId = new List<string>();

    public List<string> itemNames = new List<string>();
    public List<int> itemStatus = new List<int>();

    void Start()
    {
        // The level number read first selects the level and order rows; items are read before
        // their prices.
        fetchCurrentValues();
        fetchTreeDetails();
        unlockItems();
        fetchingTheLevelDetails();
        target.setTargetDisplay(currentPlayingLevel, levelTarget);
        fetchOrderDetails();
        fetchitemDetails();
        setPrice();
    }

    public void fetchCurrentValues()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase("'CurrentTable'", new string[] { "MainLevel", "CurrentLevel" }, null);
        // If CurrentTable holds several rows, the last one read wins; with none, both fields keep
        // their previous values.
        while (reader.Read())
        {
            mainLevel = reader.GetInt32(0);
            currentPlayingLevel = reader.GetInt32(1);
        }
        reader.Close();
    }

    public void updateMainTable(int value)
    {
        // The WHERE matches the mainLevel held now, so the field must be raised only after this
        // call, as FruitGameUI does with updateMainTable(mainLevel + 1) then mainLevel++; raising
        // it first would match no row.
        db.executeWithValues("UPDATE 'CurrentTable' SET MainLevel=@p0 WHERE MainLevel=@p1", value, mainLevel);
    }

    public void updateCurrentLevel(int level)
    {
        // Matches on the held currentPlayingLevel, which this method leaves unchanged.
        db.executeWithValues("UPDATE 'CurrentTable' SET CurrentLevel=@p0 WHERE CurrentLevel=@p1", level, currentPlayingLevel);
    }

    public void fetchTreeDetails()
    {
        // Only unlocked trees are read. The four FruitController lists grow together, one entry
        // per row, so index i in each describes the same tree.
        System.Data.IDataReader reader = db.fetchFromDatabase("'Trees'", new string[] { "TreeName", "Id", "Status", "TargetDate" }, "Unlock=1");
        while (reader.Read())
        {
            fruitCtrl.fruitName.Add(reader.GetString(0));
            fruitCtrl.fruitId.Add(reader.GetInt32(1));
            fruitCtrl.fruitStatus.Add(reader.GetInt32(2));
            fruitCtrl.targetDate.Add(reader.GetString(3));
        }
        reader.Close();
        // Called after the reader is closed, once every row is in the lists.
        fruitCtrl.initializeAnimals();
    }

    public void updateAnimalInformation(string fruitName, int fruitId, int fruitStatus, string fruitTargetDate)
    {
        db.executeWithValues("UPDATE 'Trees' SET Status=@p0,TargetDate=@p1 WHERE TreeName=@p2 AND Id=@p3", fruitStatus, fruitTargetDate, fruitName, fruitId);
    }

    public void unlockItems()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase("'Unlock'", new string[] { "ItemName", "NoOfUnlocked" }, null);
        while (reader.Read())
        {
            fruitUnlock.itemName.Add(reader.GetString(0));
            fruitUnlock.noOfUnlocked.Add(reader.GetInt32(1));
        }
        reader.Close();
        fruitUnlock.initializeUnlockValues();
    }

    public void fetchingTheLevelDetails()
    {
        System.Data.IDataReader reader = db.executeWithValues("SELECT LevelTime,TargetCoins,NoOfCus FROM 'LevelTable' WHERE LevelNo=@p0", currentPlayingLevel);
        // A level with no row leaves levelTime, levelTarget and levelCustomers at their previous
        // values, 0 on a fresh start.
        while (reader.Read())
        {
            levelTime = reader.GetInt32(0);
            levelTarget = reader.GetInt32(1);
            levelCustomers = reader.GetInt32(2);
        }
        reader.Close();
        // Customers still to come, and customers still to finish before the round ends.
        fruitShop.levelCustomers = levelCustomers;
        fruitShop.totalCustomersCount = levelCustomers;
    }

    public int getLevelCurrentStar(int levelNo)
    {
        int noOfStars = 0;
        // Returns 0 when the level has no row, so FruitGameUI treats such a level as having no
        // saved stars.
        System.Data.IDataReader reader = db.executeWithValues("SELECT Stars FROM 'LevelTable' WHERE LevelNo=@p0", levelNo);
        while (reader.Read())
        {
            noOfStars = reader.GetInt32(0);
        }
        reader.Close();
        return noOfStars;
    }

    public void updateStars(int levelNo, int noOfStars)
    {
        db.executeWithValues("UPDATE 'LevelTable' SET Stars=@p0 WHERE LevelNo=@p1", noOfStars, levelNo);
    }

    public void fetchOrderDetails()
    {
        System.Data.IDataReader reader = db.executeWithValues("SELECT PatienceTime,NoOfProducts,Product1,Product2,Product3 FROM 'OrderManagementTable' WHERE LevelNo=@p0", currentPlayingLevel);
        while (reader.Read())
        {
            customerPatienceTime.Add(reader.GetInt32(0));
            customerNoOfProducts.Add(reader.GetInt32(1));
            // Each row adds three ids whatever its NoOfProducts; FruitShop then takes NoOfProducts
            // ids at a time from a running index.
            customerProductsOrderId.Add(reader.GetString(2));
            customerProductsOrderId.Add(reader.GetString(3));
            customerProductsOrderId.Add(reader.GetString(4));
        }
        reader.Close();

        // "N" marks an empty product slot; the list keeps the ids of real products only.
        while (customerProductsOrderId.Contains("N"))
        {
            // Remove drops only the first "N" per pass, hence the loop. Rows (2, Apple, AC, N) and
            // (1, MC, N, N) give Apple, AC, N, MC, N, N, which becomes Apple, AC, MC. The first
            // customer takes Apple and AC, and the second takes MC.
            customerProductsOrderId.Remove("N");
        }
    }

    public void fetchitemDetails()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase("'Items'", new string[] { "ItemName", "Status" }, null);
        while (reader.Read())
        {
            itemNames.Add(reader.GetString(0));
            itemStatus.Add(reader.GetInt32(1));
        }
        reader.Close();
    }

    public void setPrice()
    {
        // itemNames and itemStatus were filled in step, so index i pairs a name with its own
        // status. An item with no matching ItemDetails row keeps its previous price.
        for (int i = 0; i < itemNames.Count; i++)
        {
            // Price is looked up per item for its current Status.
            System.Data.IDataReader reader = db.executeWithValues("SELECT Price FROM 'ItemDetails' WHERE ItemName=@p0 AND Status=@p1", itemNames[i], itemStatus[i]);
            while (reader.Read())
            {
                fruitPrice.setPrice(itemNames[i], reader.GetInt32(0));
            }
            reader.Close();
        }
    }

    public void buyGems(int no_Of_Gems)
    {
        int gemsCount = PlayerPrefs.GetInt("TotalGems");
        gemsCount = gemsCount + no_Of_Gems;
        PlayerPrefs.SetInt("TotalGems", gemsCount);
        // Refreshes the labels so the new gem total shows at once.
        FruitGameUI.instance.displayTotaCoinsAndGems();
    }

    public int getCurrentStatusOfItem(string tableName, string reqColumnName, string matchinngColumnName, string id)
    {
        int status = 0;
        // Returns 0 when no row matches; with several matches, the last one read wins.
        System.Data.IDataReader reader = db.executeWithValues("SELECT " + reqColumnName + " FROM '" + tableName + "' WHERE " + matchinngColumnName + "=@p0", id);
        while (reader.Read())
        {
            status = reader.GetInt32(0);
        }
        reader.Close();
        return status;
    }

    public void setUpdateStatusOfItem(string tableName, string reqColumnName, string matchinngColumnName, string matchingId, int newState)
    {
        db.executeWithValues("UPDATE '" + tableName + "' SET " + reqColumnName + "=@p0 WHERE " + matchinngColumnName + "=@p1", newState, matchingId);
    }

    public void fetchShopUpdateDetails()
    {
        // Reads the upgrades whose Unlock level has been reached and whose State is below 3. The
        // two game manager lists are appended in step.
        System.Data.IDataReader reader = db.executeWithValues("SELECT Name,State,Unlock FROM 'ShopUpdate' WHERE Unlock<=@p0 AND State<3", mainLevel);
        while (reader.Read())
        {
            FruitShopGameManager.instance.updateNames.Add(reader.GetString(0));
            FruitShopGameManager.instance.updateState.Add(reader.GetInt32(1));
        }
        reader.Close();
    }

    public int[] getUpdatedItemCoinsAndGems(string name, int state)
    {
        // values[0] holds the coins and values[1] the gems; both are 0 when no row matches.
        int[] values = new int[2];
        System.Data.IDataReader reader = db.executeWithValues("SELECT Coins,Gems FROM 'ItemDetails' WHERE ItemName=@p0 AND Status=@p1", name, state);
        while (reader.Read())
        {
            values[0] = reader.GetInt32(0);
            values[1] = reader.GetInt32(1);
        }
        reader.Close();
        return values;
    }

    public void setUpdateStatusOfAnimal(string tableName, string reqColumnName, string matchinngColumnName1, string matchingId1, string matchinngColumnName2, int matchingId2, int newState)
    {
        db.executeWithValues("UPDATE '" + tableName + "' SET " + reqColumnName + "=@p0 WHERE " + matchinngColumnName1 + "=@p1 AND " + matchinngColumnName2 + "=@p2", newState, matchingId1, matchingId2);
    }

    /// <summary>
    /// The Unlock of one tree slot: 0 while the slot is locked (or when no row matches).
    /// </summary>
    public int getCurrentStatusOfPlant(string name, int id)
    {
        int unlock = 0;
        System.Data.IDataReader reader = db.executeWithValues("SELECT Unlock FROM 'Trees' WHERE TreeName=@p0 AND Id=@p1", name, id);
        while (reader.Read())
        {
            unlock = reader.GetInt32(0);
        }
        reader.Close();
        return unlock;
    }
}
