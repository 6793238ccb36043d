/*
 * These tests play the fruit shop scene (session 3) on a private copy of FruitDB. Before the scene
 * loads, Open runs setup SQL whose @now is bound to a ripening time. Fruit moves from a ripe tree
 * in Farm to a table place (Pick), then into the cutter, whose taps turn it into a plate
 * (CutApple), then onto a seated customer. The tests check FruitShopGameManager fields,
 * PlayerPrefs, and rows read back through Sql and Num on the same file. Sql binds @now only when
 * Open passes it; later queries get "".
 */
using System;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FruitShopTests
{
    /// <summary>
    /// Find returns null until a customer takes this seat, which is why tests wait for a non-null
    /// result.
    /// </summary>
    const string Seat0 = "ShopCanvas/Customers/Waiting/Customer0";

    // The fruit shop on its own copy of FruitDB changed by sql (@now: the time now plus ripeIn seconds,
    // as the game saves it); the first helps count as seen unless help.
    static Session Open(string sql = "", bool help = false, double ripeIn = -1, Action prefs = null)
    {
        return new Session(3, s =>
        {
            // Both helps are marked as seen unless help is asked for. The prefs callback runs
            // afterwards, so it can change them again.
            if (!help) { PlayerPrefs.SetInt("FH1", 1); PlayerPrefs.SetInt("FH2", 1); }
            prefs?.Invoke();
            File.Copy(Path.Combine(Engine.DataPath, "assets", "FruitDB"), Path.Combine(s.Data, "FruitDB"));
            // With the default ripeIn of -1, @now is one second in the past, so trees set to
            // Growing are already ripe when the scene loads.
            Sql(s, sql, DateTime.Now.AddSeconds(ripeIn).ToString("F"));
        });
    }

    static object Sql(Session s, string sql, string now = "")
    {
        using (var c = new SqliteConnection("URI=file:" + Path.Combine(s.Data, "FruitDB")))
        {
            c.Open();
            using (var cmd = c.CreateCommand())
            {
                // Open's empty default becomes a harmless SELECT, so ExecuteScalar always has a
                // statement to run.
                cmd.CommandText = sql == "" ? "SELECT 0" : sql;
                cmd.Parameters.Add(new SqliteParameter("@now", now));
                return cmd.ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// Returns long, so the assertions compare int expectations against a long.
    /// </summary>
    static long Num(Session s, string sql) { return Convert.ToInt64(Sql(s, sql)); }

    static string Growing(string tree, int id)
    {
        // Unlocks the tree and starts it growing until @now. The trailing ';' lets several calls
        // be joined with other SQL into one string.
        return "UPDATE Trees SET Unlock=1,Status=1,TargetDate=@now WHERE TreeName='" + tree + "' AND Id=" + id + ";";
    }

    static FruitShopGameManager Gm { get { return FruitShopGameManager.instance; } }

    // Taps ripe trees so their fruit goes to the table.
    static void Pick(Session s, params string[] trees)
    {
        // A short wait gives the trees a frame to turn ripe before the taps.
        s.Do("wait 0.1");
        // Trailing digits 0 to 3 are trimmed to find the tree's group. "Apple0" becomes
        // "Farm/AppleTrees/Apple0".
        foreach (string tree in trees) s.Do("tap Farm/" + tree.TrimEnd('0', '1', '2', '3') + "Trees/" + tree);
    }

    static void CutApple(Session s, string place = "Place0")
    {
        // One drag puts the fruit in the cutter and three taps finish the plate, as the cutter
        // test shows step by step.
        s.Do("drag ShopCanvas/Table/" + place + " ShopCanvas/Table/Cutter");
        for (int i = 0; i < 3; i++) s.Do("tap ShopCanvas/Table/Cutter");
    }

    [Fact]
    public void OpeningALevelShowsItsTargetAndItsHelpFirstThenStartsTheClockAndTheCustomers()
    {
        var s = Open(help: true);
        // Level 1 with a target of 15, read from the target popup's texts.
        Assert.Contains("text=\"Level 1\"", s.Do("show ShopCanvas/TargetPopUp/Level"));
        Assert.Contains("text=\"15\"", s.Do("show ShopCanvas/TargetPopUp/Target"));
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        s.Do("wait 0.8");
        Assert.False(s.Find("ShopCanvas/TargetPopUp").activeSelf);
        Assert.True(s.Find("ShopCanvas/Help/ServeHelp").activeSelf);
        Assert.False(Gm.isGameStarted);
        Assert.Empty(FruitShop.instance.totalActiveCustomers);
        s.Do("tap ShopCanvas/Help/ServeHelp/Close");
        Assert.True(Gm.isGameStarted);
        // Closing the help starts a clock of about 100 s. The first customer orders an apple, and
        // FH1 stays 1.
        Assert.InRange((Gm.levelEndDate - DateTime.Now).TotalSeconds, 100, 105);
        Assert.True(s.RunUntil(() => s.Find(Seat0) != null, 3));
        Assert.Contains("tag=Apple", s.Do("show " + Seat0 + "/WishBox/One/P0"));
        Assert.Equal(1, PlayerPrefs.GetInt("FH1"));
    }

    [Fact]
    public void UnlockedTreesComeBackGrowingTreesRipenAndTheirFruitGoesToTheTable()
    {
        // Apple0 ripens in 1 s. Apple2 is unlocked but idle, and Apple1 stays locked. At level 1
        // the apple group is open and the mango group is locked.
        var s = Open(Growing("Apple", 0) + "UPDATE Trees SET Unlock=1 WHERE TreeName='Apple' AND Id=2;", ripeIn: 1);
        Assert.True(s.Find("Farm/AppleTrees/Apple2").activeSelf);
        Assert.False(s.Find("Farm/AppleTrees/Apple1").activeSelf);
        Assert.False(s.Find("Farm/MangoTrees/Mango0").activeSelf);
        Assert.False(s.Find("Farm/AppleLock").activeSelf);
        Assert.True(s.Find("Farm/MangoLock").activeSelf);
        Fruit apple = s.Find("Farm/AppleTrees/Apple0").GetComponent<Fruit>();
        s.Do("tap Farm/AppleTrees/Apple0");
        // Tapping an unripe tree shows its status popup instead of picking.
        Assert.True(s.Find("FarmCanvas/StatusPopUp").activeSelf);
        Assert.False(apple.isPrepared);
        Assert.True(s.RunUntil(() => apple.isPrepared, 3));
        Assert.True(s.Find("FarmCanvas/CollectText").activeSelf);
        // Once ripe, a tap moves the apple to Place0 and leaves the tree empty with status 0.
        s.Do("tap Farm/AppleTrees/Apple0");
        Assert.Contains("active=True tag=Apple", s.Do("show ShopCanvas/Table/Place0"));
        Assert.True(apple.isEmpty);
        Assert.Equal(0, apple.fruitStatus);

        // An idle unlocked tree opens the grow popup. Grow sets it growing with a ripening time 5
        // to 6.1 s ahead.
        s.Do("tap Farm/AppleTrees/Apple2");
        s.Do("tap FarmCanvas/GrowPopUp/Grow");
        Fruit grown = s.Find("Farm/AppleTrees/Apple2").GetComponent<Fruit>();
        Assert.Equal(1, grown.fruitStatus);
        Assert.InRange((grown.targetPrepareDate - DateTime.Now).TotalSeconds, 5, 6.1);
        Assert.False(s.Find("FarmCanvas/GrowPopUp").activeSelf);
    }

    [Fact]
    public void ARipeTreeStaysRipeWhileTheTableIsFull()
    {
        var s = Open(Growing("Apple", 0) + Growing("Apple", 1));
        // After Apple0 has filled the table, tapping Apple1 leaves it ripe with status 1, and
        // Place1 stays hidden.
        Pick(s, "Apple0", "Apple1");
        Fruit second = s.Find("Farm/AppleTrees/Apple1").GetComponent<Fruit>();
        Assert.True(second.isPrepared);
        Assert.Equal(1, second.fruitStatus);
        Assert.False(s.Find("ShopCanvas/Table/Place1").activeSelf);
    }

    [Fact]
    public void TheCutterTakesOneAllowedFruitAndCutsItIntoANamedPlate()
    {
        // Level 2 with 3 unlocked, and two apples and one mango already ripe, so Place0, Place1
        // and Place2 hold fruit.
        var s = Open("UPDATE CurrentTable SET MainLevel=2,CurrentLevel=2; UPDATE Unlock SET NoOfUnlocked=3;"
            + Growing("Apple", 0) + Growing("Apple", 1) + Growing("Mango", 0));
        Pick(s, "Apple0", "Apple1", "Mango0");
        FruitCutter cutter = s.Find("ShopCanvas/Table/Cutter").GetComponent<FruitCutter>();
        // The mango is refused: the cutter stays empty and the mango stays on its place.
        s.Do("drag ShopCanvas/Table/Place2 ShopCanvas/Table/Cutter");
        Assert.True(cutter.isEmpty);
        Assert.Contains("active=True tag=Mango", s.Do("show ShopCanvas/Table/Place2"));
        s.Do("drag ShopCanvas/Table/Place0 ShopCanvas/Table/Cutter");
        Assert.False(cutter.isEmpty);
        Assert.False(s.Find("ShopCanvas/Table/Place0").activeSelf);
        Assert.Equal("Apple", cutter.cuttingSprite.sprite.name);
        // A second apple is refused while the cutter holds one.
        s.Do("drag ShopCanvas/Table/Place1 ShopCanvas/Table/Cutter");
        Assert.True(s.Find("ShopCanvas/Table/Place1").activeSelf);

        // Each tap advances the cut. After one tap the sprite is AppleCut_2 and cannot be clicked.
        // After the third, an AC plate appears and the cutting sprite can be clicked again, while
        // the cutter image cannot.
        s.Do("tap ShopCanvas/Table/Cutter");
        Assert.Equal("AppleCut_2", cutter.cuttingSprite.sprite.name);
        Assert.False(cutter.cuttingSprite.raycastTarget);
        s.Do("tap ShopCanvas/Table/Cutter");
        s.Do("tap ShopCanvas/Table/Cutter");
        string plate = s.Do("show ShopCanvas/Table/Cutter/AC");
        Assert.Contains("tag=CuttingPlate", plate);
        Assert.Contains("sprite=AppleCut_0", plate);
        Assert.True(cutter.cuttingSprite.raycastTarget);
        Assert.False(cutter.GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void ADroppedPlateOfTheOrderedFruitIsPaidWithTheTipAndImpatientCustomersAreMissed()
    {
        // Level 2 with 4 seconds of patience and two ripe apples. The first is cut into a plate
        // and the second stays whole on Place1.
        var s = Open("UPDATE CurrentTable SET MainLevel=2,CurrentLevel=2; UPDATE Unlock SET NoOfUnlocked=2;"
            + "UPDATE OrderManagementTable SET PatienceTime=4 WHERE LevelNo=2;" + Growing("Apple", 0) + Growing("Apple", 1));
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Pick(s, "Apple0", "Apple1");
        CutApple(s);
        Assert.True(s.RunUntil(() => s.Find(Seat0) != null, 3));
        string order = s.Do("show " + Seat0 + "/WishBox/One/P0");
        Assert.Contains("tag=CuttingPlate", order);
        Assert.Contains("sprite=AC", order);
        // A whole apple dropped on a customer who wants a plate is refused and stays on Place1.
        s.Do("drag ShopCanvas/Table/Place1 " + Seat0);
        Assert.True(s.Find("ShopCanvas/Table/Place1").activeSelf);
        GameObject slot = s.Find(Seat0 + "/WishBox/One/P0");
        s.Do("drag ShopCanvas/Table/Cutter/AC " + Seat0);
        // Serving restores the order slot's scale to one.
        Assert.Equal(Vector3.one, slot.transform.localScale);
        Assert.True(s.RunUntil(() => Gm.gainedCoins > 0, 2));
        // Per the test's name, the plate pays 12 plus a 4-coin tip, shown as 16 of the 25 target.
        // The cutter is then empty and not ready.
        Assert.Equal(12 + 4, Gm.gainedCoins);
        Assert.Contains("text=\"16/25\"", s.Do("show ShopCanvas/Score"));
        FruitCutter cutter = s.Find("ShopCanvas/Table/Cutter").GetComponent<FruitCutter>();
        Assert.True(cutter.isEmpty);
        Assert.False(cutter.isReady);
        // The other two customers run out of patience. Missed customers cost no coins, so the
        // total stays 16.
        Assert.True(s.RunUntil(() => Gm.noOfCustomerMissed == 2, 8));
        Assert.Equal(16, Gm.gainedCoins);
    }

    [Fact]
    public void PauseAndBackgroundFreezeTheClocksAndTreesAreSavedAndRestored()
    {
        // The apple ripens in 30 s. The level clock and the ripening date are taken before the
        // pause.
        var s = Open(Growing("Apple", 0), ripeIn: 30);
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Fruit apple = s.Find("Farm/AppleTrees/Apple0").GetComponent<Fruit>();
        DateTime end = Gm.levelEndDate, ripe = apple.targetPrepareDate;
        s.Do("tap ShopCanvas/PauseButton");
        Assert.True(Gm.isGamePaused);
        Assert.Equal(0, Time.timeScale);
        s.Do("wait 1");
        s.Do("tap ShopCanvas/PausePopUp/Resume");
        Assert.Equal(1, Time.timeScale);
        // A 1-second pause moves both deadlines forward by 0.9 to 3 s.
        Assert.InRange((Gm.levelEndDate - end).TotalSeconds, 0.9, 3);
        Assert.InRange((apple.targetPrepareDate - ripe).TotalSeconds, 0.9, 3);

        // Going to the background pauses the game and saves the tree's date as its "F" string.
        s.Do("pause");
        Assert.True(Gm.isGamePaused);
        Assert.True(s.Find("ShopCanvas/PausePopUp").activeSelf);
        string saved = apple.targetPrepareDate.ToString("F");
        Assert.Equal(saved, Sql(s, "SELECT TargetDate FROM Trees WHERE TreeName='Apple' AND Id=0"));
        // Loading scene 3 again and running one frame restores the tree as growing with the same
        // saved date.
        Engine.LoadScene(3);
        Engine.Frame();
        Fruit again = s.Find("Farm/AppleTrees/Apple0").GetComponent<Fruit>();
        Assert.Equal(1, again.fruitStatus);
        Assert.Equal(saved, again.targetPrepareDate.ToString("F"));
    }

    [Fact]
    public void RunningOutOfCustomersOrTimeOffersThreeCustomersOrThirtySeconds()
    {
        // Level 1 with one customer, a 4-second clock and 1 second of patience. One
        // three-customers pack and 3 gems.
        var s = Open("UPDATE LevelTable SET NoOfCus=1,LevelTime=4 WHERE LevelNo=1; UPDATE OrderManagementTable SET PatienceTime=1 WHERE LevelNo=1;",
            prefs: () => { PlayerPrefs.SetInt("ThreeCustomers", 1); PlayerPrefs.SetInt("TotalGems", 3); });
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Cus3AddPanel").activeSelf, 5));
        // The offer pauses the game. Use spends the pack and resumes it, and at least two
        // customers are active within 1 s.
        Assert.True(Gm.isGamePaused);
        Assert.Contains("You have: 1", s.Do("show ShopCanvas/Cus3AddPanel/Box/Count"));
        s.Do("tap ShopCanvas/Cus3AddPanel/Box/Use");
        Assert.Equal(0, PlayerPrefs.GetInt("ThreeCustomers"));
        Assert.False(Gm.isGamePaused);
        Assert.True(s.RunUntil(() => FruitShop.instance.totalActiveCustomers.Count >= 2, 1));

        // When the clock then runs out, no thirty-seconds pack is owned, so Use opens the
        // purchase. Buy turns 3 gems into 3 packs. Use spends one, leaving 2, and restarts the
        // clock at about 30 s.
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Add30SecPanel").activeSelf, 4));
        Assert.True(Gm.isGamePaused);
        s.Do("tap ShopCanvas/Add30SecPanel/Box/Use");
        Assert.True(s.Find("ShopCanvas/PurchaseTime").activeSelf);
        s.Do("tap ShopCanvas/PurchaseTime/Buy");
        Assert.Equal(3, PlayerPrefs.GetInt("ThirtySeconds"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalGems"));
        s.Do("tap ShopCanvas/Add30SecPanel/Box/Use");
        Assert.Equal(2, PlayerPrefs.GetInt("ThirtySeconds"));
        Assert.False(Gm.isGamePaused);
        Assert.False(Gm.isGameOver);
        Assert.InRange((Gm.levelEndDate - DateTime.Now).TotalSeconds, 29, 30.1);
    }

    [Fact]
    public void AWonLevelBanksCoinsSavesStarsOpensTheNextLevelWithItsTreesAndNextAdvancesTheCurrentLevel()
    {
        // Level 6 with one apple customer and a target of 5, one ripe apple, and 100 coins banked.
        var s = Open("UPDATE CurrentTable SET MainLevel=6,CurrentLevel=6; UPDATE LevelTable SET NoOfCus=1,TargetCoins=5 WHERE LevelNo=6;"
            + "UPDATE OrderManagementTable SET Product1='Apple' WHERE LevelNo=6;" + Growing("Apple", 0),
            prefs: () => PlayerPrefs.SetInt("TotalCoins", 100));
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Pick(s, "Apple0");
        Assert.True(s.RunUntil(() => s.Find(Seat0) != null, 3));
        // The customer's coins are collected with the rest at the level end, once.
        Assert.DoesNotContain("Exception", s.Do("drag ShopCanvas/Table/Place0 " + Seat0) + s.Do("wait 1"));
        // 12 coins on the level make 112 in total. The level saves 3 stars and opens level 7, and
        // Mango Id 0 unlocks. Next makes 7 current and sets RHome to 3.
        Assert.True(s.Find("ShopCanvas/LevelComplete").activeSelf);
        Assert.True(s.Find("ShopCanvas/LevelComplete/Star2").activeSelf);
        Assert.Contains("text=\"12\"", s.Do("show ShopCanvas/LevelCoins"));
        Assert.Equal(112, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(3, Num(s, "SELECT Stars FROM LevelTable WHERE LevelNo=6"));
        Assert.Equal(7, Num(s, "SELECT MainLevel FROM CurrentTable"));
        Assert.Equal(1, Num(s, "SELECT Unlock FROM Trees WHERE TreeName='Mango' AND Id=0"));
        Assert.True(s.Find("ShopCanvas/UpdatePanel").activeSelf);
        s.Do("tap ShopCanvas/LevelComplete/Next");
        Assert.Equal(7, Num(s, "SELECT CurrentLevel FROM CurrentTable"));
        Assert.Equal(3, PlayerPrefs.GetInt("RHome"));
    }

    [Fact]
    public void TheLastLevelStaysCurrentAndKeepsItsBetterStarsAndTimeOutWithTheTargetMetEndsTheLevel()
    {
        // Level 40 with stored Stars=3, a 4-second clock and single-apple orders. One apple meets
        // the target of 5.
        var s = Open("UPDATE CurrentTable SET MainLevel=40,CurrentLevel=40; UPDATE LevelTable SET NoOfCus=3,TargetCoins=5,LevelTime=4,Stars=3 WHERE LevelNo=40;"
            + "UPDATE OrderManagementTable SET NoOfProducts=1,Product1='Apple',Product2='N',Product3='N' WHERE LevelNo=40;" + Growing("Apple", 0));
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Pick(s, "Apple0");
        Assert.True(s.RunUntil(() => s.Find(Seat0) != null, 3));
        s.Do("drag ShopCanvas/Table/Place0 " + Seat0);
        // When the clock runs out with the target met, the level completes without the 30-second
        // offer. The 2 stars earned do not replace the stored 3, and level 40 stays current.
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/LevelComplete").activeSelf, 5));
        Assert.False(s.Find("ShopCanvas/Add30SecPanel").activeSelf);
        Assert.Equal(2, Gm.totalStarsGained);
        Assert.Equal(3, Num(s, "SELECT Stars FROM LevelTable WHERE LevelNo=40"));
        Assert.Equal(40, Num(s, "SELECT MainLevel FROM CurrentTable"));
        s.Do("tap ShopCanvas/LevelComplete/Next");
        Assert.Equal(40, Num(s, "SELECT CurrentLevel FROM CurrentTable"));
    }

    [Fact]
    public void ADeclinedTimeOfferFailsTheLevelWithoutStarsReplayReopensItAndHomeLeavesRHome0()
    {
        // A 1-second level 1 and 100 coins banked.
        var s = Open("UPDATE LevelTable SET LevelTime=1 WHERE LevelNo=1;", prefs: () => PlayerPrefs.SetInt("TotalCoins", 100));
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Add30SecPanel").activeSelf, 3));
        // Closing the offer fails the level: the sound is not paused, coins stay 100, no stars are
        // saved, and MainLevel stays 1.
        s.Do("tap ShopCanvas/Add30SecPanel/Box/Close");
        Assert.True(s.Find("ShopCanvas/LevelFailed").activeSelf);
        Assert.False(AudioListener.pause);
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(0, Num(s, "SELECT Stars FROM LevelTable WHERE LevelNo=1"));
        Assert.Equal(1, Num(s, "SELECT MainLevel FROM CurrentTable"));
        // The old manager is kept to detect the reload, since Replay brings up a new instance. A
        // time scale of 20 shortens the wait and is reset before the next taps.
        FruitShopGameManager failed = Gm;
        s.Do("tap ShopCanvas/LevelFailed/Replay");
        Time.timeScale = 20;
        Assert.True(s.RunUntil(() => Gm != failed && s.Find("ShopCanvas/TargetPopUp") != null, 3));
        Time.timeScale = 1;
        s.Do("tap ShopCanvas/PauseButton");
        // Home from pause sets RHome to 0, leaves time scale 1 and the sound on, and keeps level 1
        // current.
        s.Do("tap ShopCanvas/PausePopUp/Home");
        Assert.Equal(0, PlayerPrefs.GetInt("RHome"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.Equal(1, Num(s, "SELECT CurrentLevel FROM CurrentTable"));
    }

    [Fact]
    public void TheUpgradeOfferChargesAndATreeUpgradeUnlocksTheNextLockedTreeOfItsFruit()
    {
        // At level 5, calling chekctUpdateItem directly offers Apple Trees for 50 coins.
        var s = Open("UPDATE CurrentTable SET MainLevel=5,CurrentLevel=5;",
            prefs: () => { PlayerPrefs.SetInt("TotalCoins", 1000); PlayerPrefs.SetInt("TotalGems", 10); });
        s.Do("call GameManager chekctUpdateItem");
        Assert.Contains("text=\"Apple Trees\"", s.Do("show ShopCanvas/UpdatePanel/Title"));
        Assert.Contains("text=\"50\"", s.Do("show ShopCanvas/UpdatePanel/Coins"));
        Assert.Contains("sprite=AppleTreeUpdate0", s.Do("show ShopCanvas/UpdatePanel/Image"));
        // Upgrading leaves 1000 - 50 = 950 coins and State 1, and unlocks only apple Id 1.
        s.Do("tap ShopCanvas/UpdatePanel/Upgrade");
        Assert.True(s.Find("ShopCanvas/DonePanel").activeSelf);
        Assert.Equal(950, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, Num(s, "SELECT State FROM ShopUpdate WHERE Name='AppleTree'"));
        Assert.Equal(1, Num(s, "SELECT Unlock FROM Trees WHERE TreeName='Apple' AND Id=1"));
        Assert.Equal(0, Num(s, "SELECT Unlock FROM Trees WHERE TreeName='Apple' AND Id=2"));
    }

    [Fact]
    public void GrapeAndBerryUpgradesUnlockTheirTreesInTurnAndShortCoinsUpgradeNothing()
    {
        var s = Open("UPDATE CurrentTable SET MainLevel=12,CurrentLevel=12;",
            prefs: () => { PlayerPrefs.SetInt("TotalCoins", 1000); PlayerPrefs.SetInt("TotalGems", 10); });
        // assaignInformation picks the item and its upgrade state, and updateItem buys it. Grapes
        // state 0 unlocks Grape Id 0, state 1 unlocks Id 1, and Berrys state 0 unlocks Berrys Id
        // 0.
        foreach (var (item, state) in new[] { ("GrapesTree", 0), ("GrapesTree", 1), ("BerrysTree", 0) })
        {
            Gm.assaignInformation(item, state);
            s.Do("call GameManager updateItem");
        }
        Assert.Equal(1, Num(s, "SELECT Unlock FROM Trees WHERE TreeName='Grape' AND Id=0"));
        Assert.Equal(1, Num(s, "SELECT Unlock FROM Trees WHERE TreeName='Grape' AND Id=1"));
        Assert.Equal(0, Num(s, "SELECT Unlock FROM Trees WHERE TreeName='Grape' AND Id=2"));
        Assert.Equal(1, Num(s, "SELECT Unlock FROM Trees WHERE TreeName='Berrys' AND Id=0"));
        Assert.Equal(0, Num(s, "SELECT Unlock FROM Trees WHERE TreeName='Berrys' AND Id=1"));
        // Picking BqGrills fills the panel with its display title.
        Gm.assaignInformation("BqGrills", 0);
        Assert.Contains("text=\"BBQ Grills\"", s.Do("show ShopCanvas/UpdatePanel/Title"));

        // With 10 coins the upgrade shows the coins error, keeps State 0 and charges nothing.
        PlayerPrefs.SetInt("TotalCoins", 10);
        s.Do("call GameManager updateItem");
        Assert.True(s.Find("ShopCanvas/CoinsError").activeSelf);
        Assert.Equal(0, Num(s, "SELECT State FROM ShopUpdate WHERE Name='BqGrills'"));
        Assert.Equal(10, PlayerPrefs.GetInt("TotalCoins"));
    }
}
