using System.Data;
using UnityEngine;

/// <summary>
/// The menu's view of FarmingDB: the vegetable shop's main level and the coin and gem totals, and
/// the level the vegetable scene will play. Coins and gems are kept in PlayerPrefs, which every
/// shop writes, and in MainTable.
/// </summary>
public class UiDatabase : MonoBehaviour {
    public ConnectDBTest db;
    public int mainLevel, totalCoins, totalGems;

    /// <summary>
    /// The read runs in Awake so the menu sees the values from its Start onward.
    /// </summary>
    void Awake () {
        fetchMainTable();
    }

    public void fetchMainTable() {
        IDataReader m_rdr = db.fetchFromDatabase("'MainTable'",
            new string[] { "Levels", "Coins", "Gems" }, null);
        while (m_rdr.Read()) {
            mainLevel = m_rdr.GetInt32(0);
            totalCoins = m_rdr.GetInt32(1);
            totalGems = m_rdr.GetInt32(2);
        }
        m_rdr.Close();
        // The other shops keep the totals only in PlayerPrefs, so those win once they exist.
        totalCoins = PlayerPrefs.GetInt("TotalCoins", totalCoins);
        totalGems = PlayerPrefs.GetInt("TotalGems", totalGems);
    }

    public void updateCurrentPlayingLevel(int lvl) {
        db.executeWithValues("UPDATE 'CurrentTable' SET Level=@p0", lvl);
    }

    public void buyCoins(int no_Of_Coins) {
        saveCoinsAndGems(totalCoins + no_Of_Coins, totalGems);
    }

    public void buyGems(int no_Of_Gems) {
        saveCoinsAndGems(totalCoins, totalGems + no_Of_Gems);
    }

    public void useCoins(int no_Of_Coins) {
        saveCoinsAndGems(totalCoins - no_Of_Coins, totalGems);
    }

    public void useGems(int no_Of_Gems) {
        saveCoinsAndGems(totalCoins, totalGems - no_Of_Gems);
    }

    void saveCoinsAndGems(int coins, int gems) {
        totalCoins = coins;
        totalGems = gems;
        PlayerPrefs.SetInt("TotalCoins", totalCoins);
        PlayerPrefs.SetInt("TotalGems", totalGems);
        PlayerPrefs.Save();
        db.executeWithValues("UPDATE 'MainTable' SET Coins=@p0, Gems=@p1", totalCoins, totalGems);
        UiGamaManager.instance.assaignCoinsAndGems();
    }
}
