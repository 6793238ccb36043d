/*
 * These tests play the flower shop scene (session 4) on a private copy of FlowerDB. Before the
 * scene loads, Open edits the database with SQL and sets PlayerPrefs; afterwards it speeds the
 * customers up. The tests tap UI paths, wait with RunUntil, and check FlowerShopGameManager
 * fields, PlayerPrefs and rows read back through Read. Read opens its own connection to the same
 * file, so it sees what the game saved. Gm is valid only once Open has loaded the scene, and it
 * refers to the latest session.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FlowerShopTests
{
    /// <summary>Copies FlowerDB into the data folder, applies the changes and the PlayerPrefs ("KEY=VALUE") before the scene loads.</summary>
    static Session Open(string[] prefs, params string[] sql)
    {
        // Session 4 is the flower shop. The prepare callback runs before the scene loads, so the
        // scene reads the edited database and the new prefs.
        var s = new Session(4, prepare: x =>
        {
            string db = Path.Combine(x.Data, "FlowerDB");
            // Each session gets a fresh copy, so one test's edits do not carry into another.
            // File.Copy without overwrite throws if a FlowerDB is already there.
            File.Copy(Path.Combine(Engine.DataPath, "assets", "FlowerDB"), db);
            using (var c = new SqliteConnection("URI=file:" + db))
            {
                c.Open();
                // Statements run one at a time in the given order, so a later UPDATE can narrow an
                // earlier one. The three-customers and upgrade tests rely on this.
                foreach (string q in sql)
                    using (var cmd = c.CreateCommand()) { cmd.CommandText = q; cmd.ExecuteNonQuery(); }
            }
            // Each entry is "KEY=VALUE" with an integer value. "FLH1=1" is split into key FLH1 and
            // value 1. A value that is not a number throws FormatException.
            foreach (string p in prefs) PlayerPrefs.SetInt(p.Split('=')[0], int.Parse(p.Split('=')[1]));
        });
        // Set after the scene has loaded, because the instance belongs to that scene. A high speed
        // lets customers reach their seats within the short waits used here.
        FlowerShop.instance.customerSpeed = 3000;
        return s;
    }

    static string Read(Session s, string sql)
    {
        using (var c = new SqliteConnection("URI=file:" + Path.Combine(s.Data, "FlowerDB")))
        {
            c.Open();
            // Convert.ToString turns a null scalar, for example when no row matches, into "".
            using (var cmd = c.CreateCommand()) { cmd.CommandText = sql; return Convert.ToString(cmd.ExecuteScalar()); }
        }
    }

    /// <summary>
    /// Read on every use, because Open and Replay bring up a new scene with a new instance.
    /// </summary>
    static FlowerShopGameManager Gm { get { return FlowerShopGameManager.instance; } }

    [Fact]
    public void PlayAfterTheHelpSeatsCustomersWithOrdersWhoLeaveMissedWhenPatienceEnds()
    {
        // No FLH1 pref, so the help shows. Every order gets a patience of 1 second, so customers
        // leave quickly.
        var s = Open(new string[0], "UPDATE OrderManagementTable SET PatienceTime=1");
        s.Do("tap Popups/TargetPopUp/Play");
        Assert.True(s.Find("Popups/FlowerHelp").activeSelf);
        Assert.True(s.Find("ShopCanvas/JumpToFarm/HelpIcon").activeSelf);
        // 0.3 s after Play, the help still holds the game: it has not started and no customer is
        // active.
        s.Do("wait 0.3");
        Assert.False(Gm.isGameStarted);
        Assert.Empty(FlowerShop.instance.totalActiveCustomers);

        // Closing the help starts the game. The farm and shop jump buttons each clear their own
        // help icon when tapped.
        s.Do("tap Popups/FlowerHelp/Close");
        Assert.True(Gm.isGameStarted);
        s.Do("tap ShopCanvas/JumpToFarm");
        Assert.False(s.Find("ShopCanvas/JumpToFarm/HelpIcon").activeSelf);
        Assert.True(s.Find("FlowerCanvas/JumpToShop/HelpIcon").activeSelf);
        s.Do("tap FlowerCanvas/JumpToShop");
        Assert.False(s.Find("FlowerCanvas/JumpToShop/HelpIcon").activeSelf);
        // Three customers wait in the shop within 2 s.
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Waiting").transform.childCount == 3, 2));
        GameObject order = s.Find("ShopCanvas/Waiting/Customer0/Wish/One/P0");
        Assert.True(order.activeInHierarchy);
        // The first order slot shows the rose flower: both its tag and its sprite name are
        // RFlower.
        Assert.Equal("RFlower", order.tag);
        Assert.Equal("RFlower", order.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(0, Gm.noOfCustomerMissed);

        // With 1 second of patience, all three customers leave unserved. Their wish boxes close
        // and no level customers remain.
        Assert.True(s.RunUntil(() => Gm.noOfCustomerMissed == 3, 3));
        Assert.False(FlowerShop.instance.customers[0].GetComponent<FlowerCustomerController>().customerWishBox.activeSelf);
        Assert.Equal(0, FlowerShop.instance.levelCustomers);
    }

    [Fact]
    public void PauseButtonAndBackgroundStopTheClocksAndBackgroundSavesTheFlowers()
    {
        // The "F" full date/time pattern is the one used below with ParseExact, on both the game's
        // value and the saved value.
        string target = DateTime.Now.AddSeconds(100).ToString("F");
        // FLH1=1 skips the help. Rose flower Id 0 is made to grow until 100 s from now.
        var s = Open(new[] { "FLH1=1" }, "UPDATE Flowers SET Status=1, TargetDate='" + target + "' WHERE FlowerName='RFlower' AND Id=0");
        s.Do("tap Popups/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Waiting").transform.childCount == 3, 2));
        var customer = s.Find("ShopCanvas/Waiting/Customer0").GetComponent<FlowerCustomerController>();
        // The level end and the first customer's patience end are taken before the pause, to
        // measure how far each moves.
        DateTime levelEnd = Gm.levelEndDate, patienceEnd = customer.customerTargetTime;

        s.Do("tap ShopCanvas/PauseButton");
        Assert.True(Gm.pausePopUp.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        // While paused, time scale is 0 and sound is paused. After 1.2 s and Resume, each deadline
        // has moved forward by 1.1 to 2 s. For example, a level end of 10:00:10 becomes about
        // 10:00:11.3.
        s.Do("wait 1.2");
        s.Do("tap Popups/PausePopUp/Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange((Gm.levelEndDate - levelEnd).TotalSeconds, 1.1, 2);
        Assert.InRange((customer.customerTargetTime - patienceEnd).TotalSeconds, 1.1, 2);
        DateTime grown = DateTime.ParseExact(FlowerController.instance.targetDate[0], "F", null);
        // The growing flower's target date moves forward by the paused time as well.
        Assert.InRange((grown - DateTime.ParseExact(target, "F", null)).TotalSeconds, 1, 2);

        // "pause" sends the app to the background. The game pauses, shows its popup, and saves the
        // flower's target date exactly as it holds it.
        s.Do("pause");
        Assert.True(Gm.isGamePaused);
        Assert.True(Gm.pausePopUp.activeSelf);
        Assert.Equal(FlowerController.instance.targetDate[0], Read(s, "SELECT TargetDate FROM Flowers WHERE FlowerName='RFlower' AND Id=0"));
    }

    [Fact]
    public void ThreeCustomersOfferIsUsedThenBoughtForThreeGemsThenDeclined()
    {
        // One three-customers pack and 3 gems. Every order gets 1 second of patience, then the
        // third row (lowest rowid plus 2) gets 2 seconds.
        var s = Open(new[] { "FLH1=1", "ThreeCustomers=1", "TotalGems=3" }, "UPDATE OrderManagementTable SET PatienceTime=1",
            "UPDATE OrderManagementTable SET PatienceTime=2 WHERE rowid=(SELECT min(rowid)+2 FROM OrderManagementTable)");
        s.Do("tap Popups/TargetPopUp/Play");
        // The offer appears once the level's customers have all left, and the game is not over.
        Assert.True(s.RunUntil(() => Gm.cus3AddPanel.activeSelf, 4));
        Assert.Equal("You have: 1", Gm.threeCustomerCount.text);
        Assert.False(Gm.isGameOver);

        s.Do("tap Popups/Add3Customers/Box/Use");
        Assert.False(Gm.cus3AddPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ThreeCustomers"));
        // The earlier two have left: the three come together, before any of them runs out of patience.
        Assert.True(s.RunUntil(() => Array.FindAll(FlowerShop.instance.customers, c => c.activeSelf && !c.GetComponent<FlowerCustomerController>().goingOutShop).Length == 3, 1));
        // The offer comes back when the added three have also left. 6 missed means the first 3
        // plus the added 3.
        Assert.True(s.RunUntil(() => Gm.cus3AddPanel.activeSelf, 5));
        Assert.Equal(6, Gm.noOfCustomerMissed);

        // With no packs left, Use opens the purchase panel. Buy takes all 3 gems and gives 3
        // packs.
        s.Do("tap Popups/Add3Customers/Box/Use");
        Assert.True(Gm.purchaseCustomersPanel.activeSelf);
        s.Do("tap Popups/BuyCustomers/Buy");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal(3, PlayerPrefs.GetInt("ThreeCustomers"));
        Assert.Equal("You have: 3", Gm.threeCustomerCount.text);
        Assert.False(Gm.purchaseCustomersPanel.activeSelf);

        // Declining ends the game with the failed popup.
        s.Do("tap Popups/Add3Customers/Box/No");
        Assert.True(Gm.isGameOver);
        Assert.True(s.Find("Popups/LevelFailed").activeSelf);
    }

    [Fact]
    public void ClockAtZeroBelowTargetOffersThirtySecondsUsedThenTooFewGemsThenDeclined()
    {
        // A 1-second level clock. One thirty-seconds pack and 2 gems.
        var s = Open(new[] { "FLH1=1", "ThirtySeconds=1", "TotalGems=2" }, "UPDATE LevelTable SET LevelTime=1");
        s.Do("tap Popups/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => Gm.add30secPanel.activeSelf, 3));
        Assert.False(Gm.isGameOver);
        s.Do("tap Popups/Add30Seconds/Box/Use");
        Assert.Equal(0, PlayerPrefs.GetInt("ThirtySeconds"));
        Assert.False(Gm.isGamePaused);
        // Use takes the pack and resumes the game with about 30 s left. lvlReqSeconds goes from 1
        // to 31.
        Assert.InRange((Gm.levelEndDate - DateTime.Now).TotalSeconds, 29, 30);
        Assert.Equal(31f, Gm.lvlReqSeconds);

        // The clock is set to run out now, instead of waiting through the added 30 s.
        Gm.levelEndDate = DateTime.Now;
        Assert.True(s.RunUntil(() => Gm.add30secPanel.activeSelf, 1));
        s.Do("tap Popups/Add30Seconds/Box/Use");
        // 2 gems are too few: the gems error shows and neither gems nor packs change.
        s.Do("tap Popups/BuyTime/Buy");
        Assert.True(Gm.gemsErrorPopup.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal(0, PlayerPrefs.GetInt("ThirtySeconds"));

        s.Do("tap Popups/Add30Seconds/Box/No");
        Assert.True(Gm.isGameOver);
        Assert.True(s.Find("Popups/LevelFailed").activeSelf);
    }

    [Fact]
    public void WonLevelShowsStarsBanksCoinsAndNextAdvancesTheLevel()
    {
        // 100 coins banked. LevelTime=1 ends the level about a second after Play.
        var s = Open(new[] { "FLH1=1", "TotalCoins=100" }, "UPDATE LevelTable SET LevelTime=1");
        s.Do("tap Popups/TargetPopUp/Play");
        // A score of 40 earns 2 stars, not 3. The coins then show 100 + 40 = 140, and MainLevel
        // opens level 2.
        s.Do("call GameManager updateScore 40");
        Assert.True(s.RunUntil(() => s.Find("Popups/LevelComplete").activeSelf, 3));
        // The clock ran out with the target met, so no 30-second offer is made.
        Assert.False(Gm.add30secPanel.activeSelf);
        Assert.Equal(2, Gm.totalStarsGained);
        Assert.True(s.Find("Popups/LevelComplete/Star2").activeSelf);
        Assert.False(s.Find("Popups/LevelComplete/Star3").activeSelf);
        Assert.Equal(140, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("140", s.Find("ShopCanvas/TotalCoins").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("2", Read(s, "SELECT Stars FROM LevelTable WHERE LevelNo=1"));
        Assert.Equal("2", Read(s, "SELECT MainLevel FROM CurrentTable"));

        // Next makes level 2 current and sets RHome to 4. A time scale of 20 speeds the return to
        // scene 0.
        s.Do("tap Popups/LevelComplete/Next");
        Assert.Equal("2", Read(s, "SELECT CurrentLevel FROM CurrentTable"));
        Assert.Equal(4, PlayerPrefs.GetInt("RHome"));
        Time.timeScale = 20;
        Assert.True(s.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 0, 3));
    }

    [Fact]
    public void LastLevelStaysLastAndHomeFromPauseUnpausesTheSound()
    {
        // Both levels set to 40. After a win, Next leaves CurrentLevel and MainLevel at 40.
        var s = Open(new[] { "TotalCoins=0" }, "UPDATE LevelTable SET LevelTime=1", "UPDATE CurrentTable SET MainLevel=40, CurrentLevel=40");
        s.Do("tap Popups/TargetPopUp/Play");
        s.Do("call GameManager updateScore 1000");
        Assert.True(s.RunUntil(() => s.Find("Popups/LevelComplete").activeSelf, 3));
        s.Do("tap Popups/LevelComplete/Next");
        Assert.Equal("40", Read(s, "SELECT CurrentLevel FROM CurrentTable"));
        Assert.Equal("40", Read(s, "SELECT MainLevel FROM CurrentTable"));

        // A new session on the default database. Going Home from the pause popup unpauses the
        // sound and sets RHome to 0.
        s = Open(new[] { "FLH1=1" });
        s.Do("tap Popups/TargetPopUp/Play");
        s.Do("tap ShopCanvas/PauseButton");
        s.Do("tap Popups/PausePopUp/Home");
        Assert.False(AudioListener.pause);
        Assert.Equal(0, PlayerPrefs.GetInt("RHome"));
        Time.timeScale = 20;
        Assert.True(s.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 0, 3));
    }

    [Fact]
    public void WinOffersTheCheapestUpgradeAndAFlowerUpgradeUnlocksTheNextPlant()
    {
        // 500 coins plus the 40 won makes 540. The cheapest offer is the rose upgrade at 200,
        // which leaves 340.
        var s = Open(new[] { "FLH1=1", "TotalCoins=500" }, "UPDATE LevelTable SET LevelTime=1");
        s.Do("tap Popups/TargetPopUp/Play");
        s.Do("call GameManager updateScore 40");
        Assert.True(s.RunUntil(() => Gm.updatePanel.activeSelf, 3));
        Assert.Equal("Rose Flower", Gm.informationTitleText.text);
        Assert.Equal("RFlowerUpdate0", Gm.newUpdateImage.sprite.name);
        Assert.Equal("200", Gm.reqCoins.text);

        s.Do("tap Popups/UpdatePanel/Update");
        Assert.True(Gm.donePanel.activeSelf);
        Assert.Equal(340, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("1", Read(s, "SELECT State FROM ShopUpdate WHERE Name='RFlower'"));
        // The upgrade unlocks only the next rose, Id 1. Id 2 stays locked.
        Assert.Equal("1", Read(s, "SELECT Unlock FROM Flowers WHERE FlowerName='RFlower' AND Id=1"));
        Assert.Equal("0", Read(s, "SELECT Unlock FROM Flowers WHERE FlowerName='RFlower' AND Id=2"));
    }

    [Fact]
    public void UpgradeSkipsFullyUpgradedItemsAndChargesNothingWhenGemsAreShort()
    {
        // Every item is at State 3 except YFlower at 1, with yellow Id 1 already unlocked and
        // level 5. The 1000-point win brings the coins to 2000.
        var s = Open(new[] { "FLH1=1", "TotalCoins=1000", "TotalGems=1" }, "UPDATE LevelTable SET LevelTime=1",
            "UPDATE ShopUpdate SET State=3", "UPDATE ShopUpdate SET State=1 WHERE Name='YFlower'", "UPDATE CurrentTable SET MainLevel=5, CurrentLevel=5",
            "UPDATE Flowers SET Unlock=1 WHERE FlowerName='YFlower' AND Id=1");
        s.Do("tap Popups/TargetPopUp/Play");
        s.Do("call GameManager updateScore 1000");
        Assert.True(s.RunUntil(() => Gm.updatePanel.activeSelf, 3));
        Assert.Equal("Yellow Flower", Gm.informationTitleText.text);
        // The yellow upgrade needs 2 gems. With 1 gem the update shows the gems error and changes
        // neither coins nor State.
        Assert.Equal("2", Gm.reqGems.text);

        s.Do("tap Popups/UpdatePanel/Update");
        Assert.True(Gm.gemsErrorPopup.activeSelf);
        Assert.Equal(2000, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("1", Read(s, "SELECT State FROM ShopUpdate WHERE Name='YFlower'"));

        PlayerPrefs.SetInt("TotalGems", 2);
        s.Do("tap Popups/UpdatePanel/Update");
        // With 2 gems, coins drop from 2000 to 1600 and gems to 0. State becomes 2 and yellow Id 2
        // unlocks.
        Assert.Equal(1600, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal("2", Read(s, "SELECT State FROM ShopUpdate WHERE Name='YFlower'"));
        Assert.Equal("1", Read(s, "SELECT Unlock FROM Flowers WHERE FlowerName='YFlower' AND Id=2"));
    }
}
