using System.Data;
using UnityEngine;

/// <summary>
/// The menu's view of FruitDB: the shop's main level, and the level its scene will play.
/// </summary>
public class FruitUiDatabase : MonoBehaviour {
    public ConnectDBTest2 db;
    public int mainLevel;

    /// <summary>
    /// The read runs in Awake so the menu sees the main level from its Start onward.
    /// </summary>
    void Awake () {
        IDataReader m_rdr = db.fetchFromDatabase("'CurrentTable'",
            new string[] { "MainLevel" }, null);
        while (m_rdr.Read()) {
            mainLevel = m_rdr.GetInt32(0);
        }
        m_rdr.Close();
    }

    public void updateCurrentPlayingLevel(int lvl) {
        db.executeWithValues("UPDATE 'CurrentTable' SET CurrentLevel=@p0", lvl);
    }
}
