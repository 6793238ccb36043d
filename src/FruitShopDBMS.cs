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

    string escapeValue(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }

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
        db.updateFieldstoDatabse("'CurrentTable'", new string[] { "MainLevel=" + value }, "MainLevel=" + mainLevel);
    }

    public void updateCurrentLevel(int level)
    {
        db.updateFieldstoDatabse("'CurrentTable'", new string[] { "CurrentLevel=" + level }, "CurrentLevel=" + currentPlayingLevel);
    }

    public void fetchTreeDetails()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase("'Trees'", new string[] { "TreeName", "Id", "Status", "TargetDate" }, "Unlock=" + 1);
        while (reader.Read())
        {
            fruitCtrl.fruitName.Add(reader.GetString(0));
            fruitCtrl.fruitId.Add(reader.GetInt32(1));
            fruitCtrl.fruitStatus.Add(reader.GetInt32(2));
            fruitCtrl.targetDate.Add(reader.GetString(3));
        }
        reader.Close();
        fruitCtrl.initializeAnimals();
    }

    public void updateAnimalInformation(string fruitName, int fruitId, int fruitStatus, string fruitTargetDate)
    {
        db.update2FieldstoDatabse("'Trees'", new string[] { "Status=" + fruitStatus, "TargetDate='" + escapeValue(fruitTargetDate) + "'" }, "TreeName='" + escapeValue(fruitName) + "'", "Id=" + fruitId);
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
        System.Data.IDataReader reader = db.fetchFromDatabase("'LevelTable'", new string[] { "LevelTime", "TargetCoins", "NoOfCus" }, "LevelNo=" + currentPlayingLevel);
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
        System.Data.IDataReader reader = db.fetchFromDatabase("'LevelTable'", new string[] { "Stars" }, "LevelNo=" + levelNo);
        while (reader.Read())
        {
            noOfStars = reader.GetInt32(0);
        }
        reader.Close();
        return noOfStars;
    }

    public void updateStars(int levelNo, int noOfStars)
    {
        db.updateFieldstoDatabse("'LevelTable'", new string[] { "Stars=" + noOfStars }, "LevelNo=" + levelNo);
    }

    public void fetchOrderDetails()
    {
        System.Data.IDataReader reader = db.fetchFromDatabase("'OrderManagementTable'", new string[] { "PatienceTime", "NoOfProducts", "Product1", "Product2", "Product3" }, "LevelNo=" + currentPlayingLevel);
        while (reader.Read())
        {
            customerPatienceTime.Add(reader.GetInt32(0));
            customerNoOfProducts.Add(reader.GetInt32(1));
            customerProductsOrderId.Add(reader.GetString(2));
            customerProductsOrderId.Add(reader.GetString(3));
            customerProductsOrderId.Add(reader.GetString(4));
        }
        reader.Close();

        // "N" marks an empty product slot; the list keeps the ids of real products only.
        while (customerProductsOrderId.Contains("N"))
        {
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
        for (int i = 0; i < itemNames.Count; i++)
        {
            // Price is looked up per item for its current Status.
            System.Data.IDataReader reader = db.fetch2FromDatabase("'ItemDetails'", new string[] { "Price" }, "ItemName='" + escapeValue(itemNames[i]) + "'", "Status=" + itemStatus[i]);
            while (reader.Read())
            {
                fruitPrice.setPrice(itemNames[i], reader.GetInt32(0));
            }
            reader.Close();
        }
    }

    public void buyGems(int no_Of_Gems)
    {
        // Gems are kept in PlayerPrefs, not the database.
        int gemsCount = PlayerPrefs.GetInt("TotalGems");
        gemsCount = gemsCount + no_Of_Gems;
        PlayerPrefs.SetInt("TotalGems", gemsCount);
        FruitGameUI.instance.displayTotaCoinsAndGems();
    }

    public int getCurrentStatusOfItem(string tableName, string reqColumnName, string matchinngColumnName, string id)
    {
        int x = 0;
        // Returns 0 when no row matches.
        System.Data.IDataReader reader = db.fetchFromDatabase("'" + escapeValue(tableName) + "'", new string[] { reqColumnName }, matchinngColumnName + "='" + escapeValue(id) + "'");
        while (reader.Read())
        {
            x = reader.GetInt32(0);
        }
        reader.Close();
        return x;
    }

    public void setUpdateStatusOfItem(string tableName, string reqColumnName, string matchinngColumnName, string matchingId, int newState)
    {
        db.updateFieldstoDatabse("'" + escapeValue(tableName) + "'", new string[] { reqColumnName + "=" + newState }, matchinngColumnName + "='" + escapeValue(matchingId) + "'");
    }

    public void fetchShopUpdateDetails()
    {
        // Only updates already unlocked by main level and with State below 3 are listed.
        System.Data.IDataReader reader = db.fetch2FromDatabase("'ShopUpdate'", new string[] { "Name", "State", "Unlock" }, "Unlock<=" + mainLevel, "State<" + 3);
        while (reader.Read())
        {
            FruitShopGameManager.instance.updateNames.Add(reader.GetString(0));
            FruitShopGameManager.instance.updateState.Add(reader.GetInt32(1));
        }
        reader.Close();
    }

    public int[] getUpdatedItemCoinsAndGems(string name, int state)
    {
        // Both values stay 0 when no matching row exists.
        int[] values = new int[2];
        System.Data.IDataReader reader = db.fetch2FromDatabase("'ItemDetails'", new string[] { "Coins", "Gems" }, "ItemName='" + escapeValue(name) + "'", "Status=" + state);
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
        db.update2FieldstoDatabse("'" + escapeValue(tableName) + "'", new string[] { reqColumnName + "=" + newState }, matchinngColumnName1 + "='" + escapeValue(matchingId1) + "'", matchinngColumnName2 + "=" + matchingId2);
    }

    /// <summary>
    /// The Unlock of one tree slot: 0 while the slot is locked (or when no row matches).
    /// </summary>
    public int getCurrentStatusOfPlant(string name, int id)
    {
        int unlock = 0;
        System.Data.IDataReader reader = db.fetch2FromDatabase("'Trees'", new string[] { "Unlock" }, "TreeName='" + escapeValue(name) + "'", "Id=" + id);
        while (reader.Read())
        {
            unlock = reader.GetInt32(0);
        }
        reader.Close();
        return unlock;
    }
}
