/*
 * Loads the animal-shop progress, per-level stars and shop-upgrade rows from the game's SQLite
 * tables into public fields on Awake, and offers helpers that read or write single item values
 * through the db wrapper. Each read drains a data reader in a loop and then closes it. When a
 * query returns several rows, the last row's values win; when it returns none, the defaults stay.
 * Text placed inside quoted SQL literals passes through escapeValue first.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using UnityEngine.UI;

public class AnimalUiDatabase : MonoBehaviour {
    public ConnectDBTest1 db;
    public AnimalShopUpdate sUpdate;
    public int mainLevel, curreneLevel;
    public List<int> unlockedLevelsStars = new List<int>();

    /// <summary>
    /// These three lists are filled row by row together, so index i in each list belongs to the
    /// same ShopUpdate row.
    /// </summary>
    public List<string> updateNames = new List<string>();
    public List<int> updateState = new List<int>();
    public List<int> updateUnlock = new List<int>();
    /// <summary>
    /// Awake runs before any Start in the scene, so other components can already read these fields
    /// in their own Start.
    /// </summary>
    void Awake () {
        fetchMainTable();
        fetchLevelStars();
        fetchShopUpdateDetails();
    }
    public void fetchMainTable() {
        IDataReader m_rdr = db.fetchFromDatabase("'CurrentTable'",
            new string[] { "MainLevel", "CurrentLevel" }, null);

        while (m_rdr.Read()) {
            mainLevel = m_rdr.GetInt32(0);
            curreneLevel = m_rdr.GetInt32(1);
        }
        m_rdr.Close();
    }

    public void fetchLevelStars() {
        IDataReader m_rdr = db.fetchFromDatabase("'LevelTable'",
            new string[] { "Stars" }, null);

        while (m_rdr.Read()) {
            // This appends, so calling the method again adds a second copy of every row's stars
            // instead of replacing them.
            unlockedLevelsStars.Add(m_rdr.GetInt32(0));
        }
        m_rdr.Close();
    }

    public void updateCurrentPlayingLevel(int lvl) {
        // The WHERE clause matches the cached curreneLevel, which follows each update.
        db.updateFieldstoDatabse("'CurrentTable'", new string[] { "CurrentLevel=" + lvl }, "CurrentLevel=" + curreneLevel);
        curreneLevel = lvl;
    }

    //shop update details
    public void fetchShopUpdateDetails() {
        IDataReader m_rdr = db.fetchFromDatabase("'ShopUpdate'",
            new string[] { "Name", "State", "Unlock" }, null);

        while (m_rdr.Read()) {
            updateNames.Add(m_rdr.GetString(0));
            updateState.Add(m_rdr.GetInt32(1));
            updateUnlock.Add(m_rdr.GetInt32(2));
        }
        m_rdr.Close();

    }
    public int[] getUpdatedItemCoinsAndGems(string name,int state ) {
        // The result stays {0, 0} when no ItemDetails row matches both the name and the status.
        int[] coinsGems = new int[2];
        IDataReader m_rdr = db.fetch2FromDatabase("'ItemDetails'",
          new string[] { "Coins","Gems" },"ItemName='"+escapeValue(name)+"'","Status="+state);

        while (m_rdr.Read()) {
            coinsGems[0] = m_rdr.GetInt32(0);
            coinsGems[1] = m_rdr.GetInt32(1);
        }
        m_rdr.Close();
        return coinsGems;
    }

    public int getCurrentStatusOfItem(string tableName ,string reqColumnName,string matchinngColumnName,string id) {
        // The method returns 0 when no row matches the id.
        int curState = 0;
        IDataReader m_rdr = db.fetchFromDatabase("'"+tableName+"'",
          new string[] { reqColumnName }, matchinngColumnName+"='"+escapeValue(id)+"'");

        while (m_rdr.Read()) {
            curState = m_rdr.GetInt32(0);
        }
        m_rdr.Close();
        return curState;
    }


    public void setUpdateStatusOfItem(string tableName, string reqColumnName, string matchinngColumnName, string matchingId, int newState) {

        db.updateFieldstoDatabse("'"+tableName+"'" ,   new string[] { reqColumnName+"="+newState},
                                matchinngColumnName + "='" + escapeValue(matchingId) + "'");
    }
    public void setUpdateStatusOfAnimal(string tableName, string reqColumnName, string matchinngColumnName1, string matchingId1, string matchinngColumnName2, int matchingId2, int newState) {

        db.update2FieldstoDatabse("'" + tableName + "'", new string[] { reqColumnName + "=" + newState },
                                matchinngColumnName1 + "='" + escapeValue(matchingId1) + "'" , matchinngColumnName2 + "=" + matchingId2);
    }

    string escapeValue(string value) {
        // Each single quote is doubled so the value stays one SQL string literal, e.g. O'Neil
        // becomes O''Neil. A null value is passed through unchanged.
        return value == null ? value : value.Replace("'", "''");
    }
}
