/*
 * Drives the grain shop through a scripted Session and checks how its levels start, run, end and
 * pay out. Open gives each test a fresh GrainDB copy changed by SQL, plus coin, gem and GH1 prefs.
 * The tests then tap UI paths with Do and let time pass with RunUntil or "wait". They check the
 * results in GrainShopGameManager.instance, PlayerPrefs, active objects and database rows read
 * back through Read. Edits such as Quick or LevelTime=1 shorten patience and level time so that
 * each outcome arrives within the RunUntil limits.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

public class GrainShopTests
{
    // A session of the grain shop whose own GrainDB copy has the given changes (short levels and patience).
    static Session Open(int coins, int gems, params string[] sql)
    {
        // The callback copies the packaged GrainDB into the session's data folder, runs the
        // statements in order on that copy, then sets both balances and GH1. File.Copy without
        // overwrite throws if the file already exists, so each Session needs an empty data folder.
        // GH1 is left at 1 here; the first test sets it back to 0 and then sees the wheat help on
        // Play.
        return new Session(5, s =>
        {
            string file = Path.Combine(s.Data, "GrainDB");
            File.Copy(Path.Combine(Engine.DataPath, "assets", "GrainDB"), file);
            using (var c = new SqliteConnection("URI=file:" + file))
            {
                c.Open();
                foreach (string q in sql) { var cmd = c.CreateCommand(); cmd.CommandText = q; cmd.ExecuteNonQuery(); }
            }
            PlayerPrefs.SetInt("TotalCoins", coins);
            PlayerPrefs.SetInt("TotalGems", gems);
            PlayerPrefs.SetInt("GH1", 1);
        });
    }

    /// <summary>
    /// Returns the first column of the first row as text, so an integer column comes back as "1" or
    /// "850" and the assertions compare strings.
    /// </summary>
    static string Read(Session s, string query)
    {
        using (var c = new SqliteConnection("URI=file:" + Path.Combine(s.Data, "GrainDB")))
        {
            c.Open();
            var cmd = c.CreateCommand();
            cmd.CommandText = query;
            return Convert.ToString(cmd.ExecuteScalar());
        }
    }

    static GrainShopGameManager Gm { get { return GrainShopGameManager.instance; } }
    static bool Active(Session s, string path) { return s.Find(path).activeInHierarchy; }

    /// <summary>
    /// Sets patience to 1 on every row, so seated customers give up within seconds and the
    /// missed-customer paths are reached quickly.
    /// </summary>
    const string Quick = "UPDATE OrderManagementTable SET PatienceTime=1";

    [Fact]
    public void PlayShowsTheHelpThenCustomersComeOrderAndLeaveMissed()
    {
        var s = Open(0, 0, Quick);
        // Reset after Open so that the level's first play shows the wheat help.
        PlayerPrefs.SetInt("GH1", 0);
        Assert.Contains("Level 1", s.Do("show ShopCanvas/TargetPopUp/Level"));
        Assert.Contains("text=\"95\"", s.Do("show ShopCanvas/TargetPopUp/Target"));
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(Active(s, "ShopCanvas/WheatHelp"));
        // The help holds back the start: the game only counts as started once the help is closed.
        Assert.False(Gm.isGameStarted);
        s.Do("tap ShopCanvas/WheatHelp/Close");
        Assert.True(Gm.isGameStarted);
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Seated/Customer0") != null, 5));
        Assert.Contains("tag=Bread", s.Do("show ShopCanvas/Seated/Customer0/WishBox/One/Product0"));
        Assert.Contains("sprite=Bread", s.Do("show ShopCanvas/Seated/Customer0/WishBox/One/Product0"));
        // Patience ends: all three leave unserved, each counted as missed, with time left.
        Assert.True(s.RunUntil(() => Gm.noOfCustomerMissed == 3, 10));
        // Each of the three customers must either be walking out or already be deactivated.
        foreach (GameObject c in GrainShop.instance.customers) Assert.True(c.GetComponent<GrainCustomerController>().goingOutShop || !c.activeSelf);
        // With every customer gone and time still left, the offer of more customers appears
        // instead of the end of the level.
        Assert.True(s.RunUntil(() => Active(s, "ShopCanvas/Cus3AddPanel"), 2));
        Assert.False(Gm.isGameOver);
    }

    [Fact]
    public void TheFirstPlayOfLevelThreeShowsTheSunflowerHelpWhoseCloseStartsTheLevel()
    {
        // GH1 is still 1 from Open, yet the sunflower help appears at level 3.
        var s = Open(0, 0, "UPDATE CurrentTable SET MainLevel=3, CurrentLevel=3");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(Active(s, "ShopCanvas/SunflowerHelp"));
        Assert.False(Gm.isGameStarted);
        s.Do("tap ShopCanvas/SunflowerHelp/Close");
        Assert.False(Active(s, "ShopCanvas/SunflowerHelp"));
        Assert.True(Gm.isGameStarted);
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Seated/Customer0") != null, 5));
    }

    [Fact]
    public void TappingALockedSlotShowsItsPriceAndConfirmPaysAndUnlocks()
    {
        // Worked example: the slot costs 100 coins and 1 gem, so 150 and 1 become 50 and 0, the
        // Unlock column turns 1 and the shop's coin counter shows 50.
        var s = Open(150, 1);
        s.Do("tap ShopCanvas/JumpToFarm");
        Assert.Contains("tapped", s.Do("tap GrainCanvas/WSeeds/Lock1"));
        Assert.True(Active(s, "GrainCanvas/UnlockPopup"));
        Assert.Contains("text=\"100\"", s.Do("show GrainCanvas/UnlockPopup/Coins"));
        Assert.Contains("text=\"1\"", s.Do("show GrainCanvas/UnlockPopup/Gems"));
        s.Do("tap GrainCanvas/UnlockPopup/Unlock");
        Assert.False(Active(s, "GrainCanvas/UnlockPopup"));
        Assert.True(Active(s, "GrainCanvas/WSeeds/Plant1"));
        Assert.False(Active(s, "GrainCanvas/WSeeds/Lock1"));
        Assert.Equal(50, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal("1", Read(s, "SELECT Unlock FROM Grains WHERE GrainName='WSeeds' AND Id=1"));
        Assert.Contains("text=\"50\"", s.Do("show ShopCanvas/TotalCoins"));
    }

    [Fact]
    public void SlotUnlockShortOfGemsOrCoinsShowsTheErrorAndTapsUnderAPopupAreIgnored()
    {
        // With 40 coins and 2 gems both slots are refused: WSeeds slot 3 with the gems error and
        // SSeeds slot 0 with the coins error. Neither balance nor the Unlock column changes.
        var s = Open(40, 2);
        s.Do("tap ShopCanvas/JumpToFarm");
        s.Do("tap GrainCanvas/WSeeds/Lock3");
        // Under the open popup another slot's tap does not reach the farm.
        s.Do("tap GrainCanvas/SSeeds/Lock0");
        // plantName was set by the first tapped slot and still reads WSeeds.
        Assert.Equal("WSeeds", GrainLand.instance.plantName);
        s.Do("tap GrainCanvas/UnlockPopup/Unlock");
        Assert.True(Active(s, "ShopCanvas/GemsErrorPopup"));
        Assert.False(Active(s, "ShopCanvas/CoinsErrorPopup"));
        s.Do("tap GrainCanvas/UnlockPopup/Close");
        s.Do("tap GrainCanvas/SSeeds/Lock0");
        s.Do("tap GrainCanvas/UnlockPopup/Unlock");
        Assert.True(Active(s, "ShopCanvas/CoinsErrorPopup"));
        Assert.True(Active(s, "GrainCanvas/SSeeds/Lock0"));
        Assert.Equal(40, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal("0", Read(s, "SELECT Unlock FROM Grains WHERE GrainName='SSeeds' AND Id=0"));
    }

    [Fact]
    public void PauseButtonAndBackgroundStopTheClockAndSaveTheGrowingPlants()
    {
        // The target date is written in the "F" full date/time pattern of the current culture,
        // which is the same pattern used to parse it back. Status=1 with a future date puts WSeeds
        // slot 0 into the growing state.
        string target = DateTime.Now.AddSeconds(100).ToString("F");
        var s = Open(0, 0, "UPDATE Grains SET Status=1,TargetDate='" + target + "' WHERE GrainName='WSeeds' AND Id=0");
        Assert.True(Active(s, "GrainCanvas/WSeeds/Plant0"));
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        double left = (Gm.levelEndDate - DateTime.Now).TotalSeconds;
        s.Do("tap ShopCanvas/PauseButton");
        Assert.True(Active(s, "ShopCanvas/PausePopUp"));
        Assert.Equal(0, Time.timeScale);
        s.Do("wait 2");
        s.Do("tap ShopCanvas/PausePopUp/Resume");
        Assert.False(Gm.isGamePaused);
        // The end date moves forward by the length of the pause. If left was 60, then after the
        // 2-second wait it must lie between 59.5 and 60 seconds away.
        Assert.InRange((Gm.levelEndDate - DateTime.Now).TotalSeconds, left - 0.5, left);
        // The pause command pauses the application, which opens the same popup as the button.
        s.Do("pause");
        Assert.True(Active(s, "ShopCanvas/PausePopUp"));
        Assert.True(Gm.isGamePaused);
        // The plant's target date moved by the pause and is saved.
        DateTime saved = DateTime.ParseExact(Read(s, "SELECT TargetDate FROM Grains WHERE GrainName='WSeeds' AND Id=0"), "F", null);
        // The saved date is later than the written one by 1 to 4 seconds, which covers the
        // 2-second paused wait.
        Assert.InRange((saved - DateTime.ParseExact(target, "F", null)).TotalSeconds, 1, 4);
        // Home from the pause popup: the sounds play again and the menu opens on the map.
        s.Do("tap ShopCanvas/PausePopUp/Home");
        Assert.False(AudioListener.pause);
        Assert.Equal(0, PlayerPrefs.GetInt("RHome"));
    }

    [Fact]
    public void CustomersRunOutWithTimeLeftOffersThreeMoreBoughtForThreeGemsOrDeclined()
    {
        // One customer at patience 1, and 2 gems, which is one short of the 3-gem price.
        var s = Open(0, 2, Quick, "UPDATE LevelTable SET NoOfCus=1");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => Active(s, "ShopCanvas/Cus3AddPanel"), 8));
        Assert.True(Gm.isGamePaused);
        // With no customer packs owned, Use opens the purchase panel instead of adding customers.
        s.Do("tap ShopCanvas/Cus3AddPanel/Box/Use");
        Assert.True(Active(s, "ShopCanvas/PurchaseCustomersPanel"));
        s.Do("tap ShopCanvas/PurchaseCustomersPanel/Buy");
        Assert.True(Active(s, "ShopCanvas/GemsErrorPopup"));
        PlayerPrefs.SetInt("TotalGems", 3);
        s.Do("tap ShopCanvas/PurchaseCustomersPanel/Buy");
        // 3 gems minus the price of 3 leaves 0, and the offer now counts 3 packs.
        Assert.Equal(0, PlayerPrefs.GetInt("TotalGems"));
        Assert.Contains("You have: 3", s.Do("show ShopCanvas/Cus3AddPanel/Box/Count"));
        s.Do("tap ShopCanvas/Cus3AddPanel/Box/Use");
        // Using one pack drops the count from 3 to 2, closes the offer, resumes play and brings
        // three customers.
        Assert.Equal(2, PlayerPrefs.GetInt("ThreeCustomers"));
        Assert.False(Active(s, "ShopCanvas/Cus3AddPanel"));
        Assert.False(Gm.isGamePaused);
        Assert.True(s.RunUntil(() => GrainShop.instance.curCustomers == 3, 5));
        // The three leave unserved; declining the next offer ends the level as failed.
        Assert.True(s.RunUntil(() => Active(s, "ShopCanvas/Cus3AddPanel"), 10));
        // One customer missed before the purchase plus three after it gives 4.
        Assert.Equal(4, Gm.noOfCustomerMissed);
        s.Do("tap ShopCanvas/Cus3AddPanel/Box/No");
        Assert.True(Gm.isGameOver);
        Assert.True(Active(s, "ShopCanvas/LevelFailed"));
        Assert.Equal("0", Read(s, "SELECT Stars FROM LevelTable WHERE LevelNo=1"));
    }

    [Fact]
    public void TimeUpBelowTheTargetOffersThirtySecondsUsedOrBoughtForThreeGems()
    {
        var s = Open(0, 3, "UPDATE LevelTable SET LevelTime=1");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        // Time running out below the target pauses the game and offers 30 seconds instead of
        // ending the level.
        Assert.True(s.RunUntil(() => Active(s, "ShopCanvas/Add30SecPanel"), 5));
        Assert.True(Gm.isGamePaused);
        Assert.False(Gm.isGameOver);
        s.Do("tap ShopCanvas/Add30SecPanel/Box/Use");
        // With no packs owned, Use opened the purchase panel; buying there adds 3 uses.
        s.Do("tap ShopCanvas/PurchaseTimePanel/Buy");
        Assert.Equal(3, PlayerPrefs.GetInt("ThirtySeconds"));
        s.Do("tap ShopCanvas/Add30SecPanel/Box/Use");
        Assert.Equal(2, PlayerPrefs.GetInt("ThirtySeconds"));
        Assert.False(Gm.isGamePaused);
        // Using one pack leaves 2, resumes play and sets the end date about 30 seconds ahead,
        // which adds 30 to the required seconds.
        Assert.InRange((Gm.levelEndDate - DateTime.Now).TotalSeconds, 29, 30);
        Assert.Equal(Gm.db.levelTime + 30, Gm.lvlReqSeconds);
    }

    [Fact]
    public void LevelWonSavesStarsAndMainLevelBanksCoinsAndNextGoesHome()
    {
        // Coins start at 500 and the target is 100, so a score of 120 passes the target when the
        // one-second clock runs out.
        var s = Open(500, 0, "UPDATE LevelTable SET LevelTime=1,TargetCoins=100 WHERE LevelNo=1");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Gm.updateScore(120);
        Assert.True(s.RunUntil(() => Active(s, "ShopCanvas/LevelComplete"), 5));
        Assert.False(Active(s, "ShopCanvas/Add30SecPanel"));
        // 120 against a target of 100 earns 2 stars, so Star2 shows and Star3 does not.
        Assert.Equal(2, Gm.totalStarsGained);
        Assert.True(Active(s, "ShopCanvas/LevelComplete/Star2"));
        Assert.False(Active(s, "ShopCanvas/LevelComplete/Star3"));
        // The score is banked: 500 + 120 = 620. Winning the main level also raises MainLevel from
        // 1 to 2.
        Assert.Equal(620, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("2", Read(s, "SELECT Stars FROM LevelTable WHERE LevelNo=1"));
        Assert.Equal("2", Read(s, "SELECT MainLevel FROM CurrentTable"));
        s.Do("tap ShopCanvas/LevelComplete/Next");
        Assert.Equal("2", Read(s, "SELECT CurrentLevel FROM CurrentTable"));
        // Next moves CurrentLevel to 2, sets RHome to 5 and shows the loading panel on the way
        // back to scene 0.
        Assert.Equal(5, PlayerPrefs.GetInt("RHome"));
        Assert.True(Active(s, "LoadingPanel"));
        // Scaled time is sped up so that the load reaches build index 0 within the 5-second limit.
        Time.timeScale = 20;
        Assert.True(s.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0, 5));

        // Time up below the target with no customer missed: the level fails without stars.
        var failed = Open(0, 0, "UPDATE LevelTable SET LevelTime=1,NoOfCus=0 WHERE LevelNo=1");
        failed.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(failed.RunUntil(() => Active(failed, "ShopCanvas/Add30SecPanel"), 5));
        failed.Do("tap ShopCanvas/Add30SecPanel/Box/No");
        Assert.True(Active(failed, "ShopCanvas/LevelFailed"));
        // NoOfCus=0 brings nobody, so nothing is missed and the failure comes from the target
        // alone.
        Assert.Equal(0, Gm.noOfCustomerMissed);
        Assert.Equal(0, Gm.totalStarsGained);
    }

    [Fact]
    public void LevelFortyIsTheLastLevel()
    {
        // Level 40 with a target of 0 is won as soon as its one-second clock runs out.
        var s = Open(0, 0, "UPDATE CurrentTable SET MainLevel=40,CurrentLevel=40", "UPDATE LevelTable SET LevelTime=1,TargetCoins=0 WHERE LevelNo=40");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => Active(s, "ShopCanvas/LevelComplete"), 5));
        s.Do("tap ShopCanvas/LevelComplete/Next");
        // Next leaves both CurrentLevel and MainLevel at 40, so no level follows 40.
        Assert.Equal("40", Read(s, "SELECT CurrentLevel FROM CurrentTable"));
        Assert.Equal("40", Read(s, "SELECT MainLevel FROM CurrentTable"));
    }

    [Fact]
    public void UpgradeOfferAfterAWonLevelASeedUpgradeUnlocksTheNextLockedSlot()
    {
        // With a target of 0 the level is won at once, and the win is followed by the wheat-plant
        // upgrade offer at 150 coins.
        var s = Open(1000, 0, "UPDATE LevelTable SET LevelTime=1,TargetCoins=0 WHERE LevelNo=1");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => Active(s, "ShopCanvas/UpdatePanel"), 5));
        Assert.True(Active(s, "ShopCanvas/LevelComplete"));
        Assert.Contains("Wheat Plants", s.Do("show ShopCanvas/UpdatePanel/Title"));
        Assert.Contains("sprite=WSeedsUpdate0", s.Do("show ShopCanvas/UpdatePanel/Image"));
        Assert.Contains("text=\"150\"", s.Do("show ShopCanvas/UpdatePanel/Coins"));
        // The balance is read again on Update: short of coins, the error shows and nothing changes.
        PlayerPrefs.SetInt("TotalCoins", 100);
        s.Do("tap ShopCanvas/UpdatePanel/Update");
        Assert.True(Active(s, "ShopCanvas/CoinsErrorPopup"));
        Assert.Equal("0", Read(s, "SELECT State FROM ShopUpdate WHERE Name='WSeeds'"));
        PlayerPrefs.SetInt("TotalCoins", 1000);
        s.Do("tap ShopCanvas/UpdatePanel/Update");
        Assert.True(Active(s, "ShopCanvas/DonePanel"));
        // 1000 - 150 = 850. The upgrade sets State to 1 and unlocks WSeeds slot 1 only, while slot
        // 2 stays locked.
        Assert.Equal(850, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("1", Read(s, "SELECT State FROM ShopUpdate WHERE Name='WSeeds'"));
        Assert.Equal("1", Read(s, "SELECT Unlock FROM Grains WHERE GrainName='WSeeds' AND Id=1"));
        Assert.Equal("0", Read(s, "SELECT Unlock FROM Grains WHERE GrainName='WSeeds' AND Id=2"));
        // Replay loads the level again, with the new plant.
        s.Do("tap ShopCanvas/LevelComplete/Replay");
        Time.timeScale = 20;
        // The wait for isGameOver to turn false means the reloaded manager is running. The short
        // wait after it lets the target popup and the upgraded plant appear.
        Assert.True(s.RunUntil(() => !Gm.isGameOver, 5));
        s.Do("wait 0.1");
        Assert.True(Active(s, "ShopCanvas/TargetPopUp"));
        Assert.True(Active(s, "GrainCanvas/WSeeds/Plant1"));
    }
}
