/*
 * Drives the animal shop scene through a Session, using text commands such as tap, drag, show,
 * wait, pause and call, and checks the results on scene objects, on the AnimalShopGamemanager and
 * AnimalShop singletons, in PlayerPrefs and in the game's SQLite database. Each test opens a fresh
 * session whose setup copies the shipped AnimalDB into the session's data folder, can rewrite rows
 * of that copy with SQL before the scene reads them, and can mark help pop-ups as already seen.
 * The tests then read the same copy back through Query and Int to check what the game saved.
 * Time.timeScale and PlayerPrefs are static, so a test that changes them sets them back itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class AnimalShopTests
{
    // ---- helpers: the scene with its own copy of AnimalDB, queries on that copy, object paths ----

    static Session Open(Action<string> db = null, params string[] helpSeen)
    {
        // The setup lambda copies the database first, so the db callback edits only this session's
        // copy. Each helpSeen key is then stored as 1 to skip that help pop-up. As the first test
        // shows, "AH1" skips the level 1 serve help and "AH2" skips the level 2 milkshake help.
        return new Session(2, s =>
        {
            string file = Path.Combine(s.Data, "AnimalDB");
            File.Copy(Path.Combine(Engine.DataPath, "assets", "AnimalDB"), file);
            db?.Invoke(file);
            foreach (string key in helpSeen) PlayerPrefs.SetInt(key, 1);
        });
    }

    static object Query(string file, string sql, params object[] values)
    {
        using (var connection = new SqliteConnection("URI=file:" + file))
        {
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                // Values bind by position to @0, @1 and so on, as the SQL in ReadyCow uses them.
                for (int i = 0; i < values.Length; i++) command.Parameters.Add(new SqliteParameter("@" + i, values[i]));
                // ExecuteScalar gives the first column of the first row, so UPDATE statements are
                // run only for their effect.
                return command.ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// Convert.ToInt32 turns a null result into 0, so a query that finds no row reads as 0 here.
    /// </summary>
    static int Int(Session s, string sql, params object[] values) { return Convert.ToInt32(Query(Path.Combine(s.Data, "AnimalDB"), sql, values)); }

    // A cow whose produce was made while the game was closed: ready as soon as the scene starts.
    static void ReadyCow(string file, int id)
    {
        // Status 1 is the state a cow has after feeding (the feed test checks animalStatus 1).
        // TargetDate is stored as text in the current culture's "F" full date and time pattern,
        // five seconds in the past, so the produce is due as the scene starts.
        Query(file, "UPDATE Animals SET Unlock=1, Status=1, TargetDate=@0 WHERE AnimalName='Cow' AND Id=@1", DateTime.Now.AddSeconds(-5).ToString("F"), id);
    }

    static string PathOf(GameObject g)
    {
        var names = new List<string>();
        // Walks up to the root and inserts each name at the front, so Cow0 under Cows under Farm
        // gives "Farm/Cows/Cow0", the form that s.Do and s.Find take.
        for (Transform t = g.transform; t != null; t = t.parent) names.Insert(0, t.name);
        return string.Join("/", names);
    }

    static AnimalShopGamemanager Gm { get { return AnimalShopGamemanager.instance; } }

    static AnimalCustomerController Seated(Session s)
    {
        AnimalCustomerController seated = null;
        // The assignment inside the condition keeps the first active customer that is on its seat.
        // RunUntil repeats the check until one is found or its limit of 8 runs out, and the test
        // fails if none sits down.
        Assert.True(s.RunUntil(() => (seated = AnimalShop.instance.totalActiveCustomers.ConvertAll(c => c.GetComponent<AnimalCustomerController>()).Find(c => c.isOnSeat)) != null, 8));
        return seated;
    }

    // ---- 1. open a level ----

    [Fact]
    public void PlayShowsTheLevelHelpWhoseCloseStartsTheClockAndTheCustomers()
    {
        // Level 2 with only AH1 seen, so Play opens the milkshake help.
        var s = Open(f => Query(f, "UPDATE CurrentTable SET CurrentLevel=2"), "AH1");
        Assert.Contains("Level 2", s.Do("show ShopCanvas/TargetPopUp/Level"));
        Assert.Contains("\"20\"", s.Do("show ShopCanvas/TargetPopUp/Target"));
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.Find("ShopCanvas/Help/MilkShakeHelp").activeSelf);
        Assert.False(Gm.isGameStarted);
        // While the help is open, neither the clock nor the customers start, even after time
        // passes.
        s.Do("wait 1.5");
        Assert.Empty(AnimalShop.instance.totalActiveCustomers);
        s.Do("tap ShopCanvas/Help/MilkShakeHelp/Close");
        Assert.True(Gm.isGameStarted);
        // The end date is set when the help closes, not when Play is tapped; the range allows for
        // the frames run since then.
        Assert.InRange((Gm.levelEndDate - DateTime.Now).TotalSeconds, 100, 105);
        Assert.True(s.RunUntil(() => AnimalShop.instance.totalActiveCustomers.Count == 3, 4));
        Assert.False(s.Find("ShopCanvas/TargetPopUp").activeSelf);

        // The help shows once: the next time Play starts the level at once.
        var again = Open(f => Query(f, "UPDATE CurrentTable SET CurrentLevel=2"), "AH1", "AH2");
        again.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(Gm.isGameStarted);
        Assert.False(again.Find("ShopCanvas/Help/MilkShakeHelp").activeSelf);
    }

    [Fact]
    public void InLevelOneTheShopButtonAfterTheFirstCollectStartsTheClockAndServingEveryoneEndsTheLevel()
    {
        // No help keys are set, so the level 1 serve help appears after Play. The cow is made
        // ready so its milk can be collected before going to the shop.
        var s = Open(f => ReadyCow(f, 0));
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        s.Do("tap ShopCanvas/Help/ServeHelp/Play");
        s.Do("tap Farm/Cows/Cow0");
        s.Do("drag FarmCanvas/CowPopUp/Collector Farm/Cows/Cow0");
        s.Do("tap FarmCanvas/JumpToShop");
        // The falling time filler shows that the clock starts only once the shop button is tapped
        // after the first collect.
        Assert.True(s.RunUntil(() => Gm.shopLeveltimeFiller.fillAmount < 1, 2));
        string served = "";
        for (int i = 0; i < 3; i++)
        {
            AnimalCustomerController customer = Seated(s);
            // The first active child of Place0 is a milk item still on the table.
            Transform milk = s.Find("ShopCanvas/Tables/Place0").transform.Cast<Transform>().First(t => t.gameObject.activeSelf);
            // Each drag's output is collected so the end can check that no exception was printed.
            served += s.Do("drag " + PathOf(milk.gameObject) + " " + PathOf(customer.transform.Find("Plane").gameObject));
        }
        // The coins of the last customer are collected with the rest at the level end, once.
        served += s.Do("wait 1");
        Assert.True(s.Find("ShopCanvas/LevelComplete").activeSelf);
        Assert.DoesNotContain("Exception", served);
    }

    // ---- 2. feed ----

    [Fact]
    public void MatchingFoodFeedsTheAnimalWhichWalksWhileItsMilkIsMade()
    {
        // Unlocking Hen0 lets its pop-up open so that hen food can be dragged.
        var s = Open(f => Query(f, "UPDATE Animals SET Unlock=1 WHERE AnimalName='Hen' AND Id=0"), "AH1");
        Animal cow = s.Find("Farm/Cows/Cow0").GetComponent<Animal>();
        // Hen food dragged over the cow does not feed it, nor mark it fed for the next start.
        s.Do("tap Farm/Hens/Hen0");
        s.Do("drag FarmCanvas/HenPopUp/Food Farm/Cows/Cow0");
        Assert.True(cow.isEmpty);
        Assert.Equal(0, cow.animalStatus);

        s.Do("tap Farm/Cows/Cow0");
        GameObject popUp = s.Find("FarmCanvas/CowPopUp");
        Assert.True(popUp.activeSelf);
        Assert.Equal(cow.transform.position.x, popUp.transform.position.x);
        // By child index, 2 holds the Feeding component and 3 the CollectProducts component; for
        // an empty cow only feeding is enabled.
        Assert.True(popUp.transform.GetChild(2).GetComponent<Feeding>().enabled);
        Assert.False(popUp.transform.GetChild(3).GetComponent<CollectProducts>().enabled);
        s.Do("drag FarmCanvas/CowPopUp/Food Farm/Cows/Cow0");
        Assert.False(cow.isEmpty);
        Assert.Equal(1, cow.animalStatus);
        Assert.False(popUp.activeSelf);
        // Feeding sets a ready time about 8 to 10 seconds ahead, which the status filler's
        // maxValue later matches.
        Assert.InRange((cow.targetPrepareDate - DateTime.Now).TotalSeconds, 8, 10);

        Vector3 start = cow.transform.localPosition;
        // The fed cow starts walking within 9 while its milk is made, and its position has changed
        // half a second later.
        Assert.True(s.RunUntil(() => cow.GetComponent<Animator>().GetBool("Walking"), 9));
        s.Do("wait 0.5");
        Assert.NotEqual(start, cow.transform.localPosition);
        s.Do("tap Farm/Cows/Cow0");
        GameObject status = s.Find("FarmCanvas/StatusPopUp");
        Assert.True(status.activeSelf);
        Assert.Equal(cow.targetPrepareDate, status.GetComponent<CropStatus>().Targetdate);
        Assert.InRange(status.GetComponent<CropStatus>().filler.maxValue, 9, 10);
    }

    // ---- 3. collect ----

    [Fact]
    public void ReadyProduceGoesToTheTablesAndAFullTableRefusesIt()
    {
        var s = Open(f =>
        {
            ReadyCow(f, 0);
            ReadyCow(f, 1);
            // One table place and a milk capacity of 3, so a single cow's 2 milk fit but a second
            // cow's do not.
            Query(f, "UPDATE Unlock SET NoOfUnlocked=1 WHERE ItemName='Table'");
            Query(f, "UPDATE Products SET Capacity=3 WHERE ProductName='Milk'");
        }, "AH1");
        Animal cow = s.Find("Farm/Cows/Cow0").GetComponent<Animal>();
        Assert.True(cow.isPrepared);
        Assert.True(s.Find("FarmCanvas/CollectText").activeSelf);
        s.Do("tap Farm/Cows/Cow0");
        Assert.True(s.Find("FarmCanvas/CowPopUp/Collector").GetComponent<CollectProducts>().enabled);
        s.Do("drag FarmCanvas/CowPopUp/Collector Farm/Cows/Cow0");
        Assert.True(cow.isEmpty);
        Assert.False(cow.isPrepared);
        Assert.Equal(0, cow.animalStatus);
        // The show output marks inactive children with (off): two milk items are on and the third
        // slot is off.
        Assert.Contains("children=[Item0, Item1, Item2(off)", s.Do("show ShopCanvas/Tables/Place0"));
        Assert.Equal("Milk", s.Find("ShopCanvas/Tables/Place0/Item1").tag);

        // One place holding 2 of 3 milk: the second cow's 2 do not fit, and it stays ready.
        Animal second = s.Find("Farm/Cows/Cow1").GetComponent<Animal>();
        s.Do("tap Farm/Cows/Cow1");
        s.Do("drag FarmCanvas/CowPopUp/Collector Farm/Cows/Cow1");
        Assert.True(second.isPrepared);
        // The refused collect leaves the second cow ready and shows the storage error, with the
        // table unchanged.
        Assert.True(s.Find("FarmCanvas/StorageError").activeSelf);
        Assert.Contains("Item2(off)", s.Do("show ShopCanvas/Tables/Place0"));
    }

    [Fact]
    public void TheFishPondIsFedWithFishFoodOnlyAndItsCatchIsTheStatusOfThePond()
    {
        var s = Open(f =>
        {
            Query(f, "UPDATE Animals SET Unlock=1 WHERE AnimalName='FishPond'");
            // The Fish item's Status of 3 is the number of fish one catch puts on the table.
            Query(f, "UPDATE Items SET Unlock=1, Status=3 WHERE ItemName='Fish'");
        }, "AH1");
        FishPond pond = s.Find("Farm/FishPond").GetComponent<FishPond>();
        Assert.True(pond.GetComponent<BoxCollider2D>().enabled);
        s.Do("tap Farm/Cows/Cow0");
        // Cow food dragged onto the pond does not feed it.
        s.Do("drag FarmCanvas/CowPopUp/Food Farm/FishPond");
        Assert.True(pond.isEmpty);
        s.Do("tap Farm/FishPond");
        s.Do("drag FarmCanvas/FishPopUp/Food Farm/FishPond");
        Assert.False(pond.isEmpty);
        // Time runs 20 times faster so the pond gets ready within the limit; timeScale is static,
        // so it is set back to 1 next.
        Time.timeScale = 20;
        Assert.True(s.RunUntil(() => pond.isPrepared, 3));
        Time.timeScale = 1;
        s.Do("tap Farm/FishPond");
        s.Do("drag FarmCanvas/FishPopUp/Collector Farm/FishPond");
        Assert.True(pond.isEmpty);
        // Three fish are on and the fourth slot is off, matching the Status of 3 set in setup.
        Assert.Contains("children=[Item0, Item1, Item2, Item3(off)", s.Do("show ShopCanvas/Tables/Place0"));
        Assert.Equal("Fish", s.Find("ShopCanvas/Tables/Place0/Item0").tag);
    }

    // ---- 4. serve ----

    [Fact]
    public void AMatchingProductOnTheCustomersPlaneIsTakenAndTheCustomerPaysWithTheTip()
    {
        var s = Open();
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.Find("ShopCanvas/Help/ServeHelp").activeSelf);
        Assert.False(s.Find("ShopCanvas/JumpToFarm").activeSelf);
        s.Do("tap ShopCanvas/Help/ServeHelp/Play");
        // Level 1 begins with two milk already on the first table place.
        Assert.Contains("children=[Item0, Item1, Item2(off)", s.Do("show ShopCanvas/Tables/Place0"));

        AnimalCustomerController customer = Seated(s);
        GameObject slot = customer.requiredProducts[0];
        Assert.Equal("Milk", slot.tag);
        GameObject plane = customer.transform.Find("Plane").gameObject;
        GameObject milk = s.Find("ShopCanvas/Tables/Place0/Item0");
        // A hand-built drag event of the milk over the customer's plane enlarges the matching slot
        // to 1.4 and shrinks it back to 1 on exit.
        var hover = new PointerEventData(EventSystem.current) { dragging = true, pointerDrag = milk };
        plane.GetComponent<AnimalProductPlane>().OnPointerEnter(hover);
        Assert.Equal(1.4f, slot.transform.localScale.x, 3);
        plane.GetComponent<AnimalProductPlane>().OnPointerExit(hover);
        Assert.Equal(1f, slot.transform.localScale.x, 3);

        DateTime deadline = customer.customerTargetTime;
        s.Do("drag ShopCanvas/Tables/Place0/Item0 " + PathOf(plane));
        // Serving adds 5 seconds to the customer's deadline.
        Assert.Equal(5, (customer.customerTargetTime - deadline).TotalSeconds, 1);
        // The slot's tag is cleared to Untagged once served; the milk item is hidden but stays
        // under Place0.
        Assert.Equal("Untagged", slot.tag);
        Assert.False(milk.activeSelf);
        Assert.Equal("Place0", milk.transform.parent.name);
        Assert.True(customer.goingOutShop);
        // The customer pays 14 coins, and the score text shows gained over target.
        Assert.True(s.RunUntil(() => Gm.gainedCoins == 14, 2));
        Assert.Equal("14/20", Gm.displayScoreText.text);
        // The seat's entry in noOfSeatsFree reads false after the customer leaves, the same as for
        // a missed customer below.
        Assert.False(AnimalShop.instance.noOfSeatsFree[customer.seatID]);

        // The level 1 help: the second milk served shows the way to the farm.
        Assert.False(s.Find("ShopCanvas/JumpToFarm").activeSelf);
        AnimalCustomerController next = Seated(s);
        s.Do("drag ShopCanvas/Tables/Place0/Item1 " + PathOf(next.transform.Find("Plane").gameObject));
        Assert.True(s.Find("ShopCanvas/JumpToFarm").activeSelf);
        Assert.True(s.Find("FarmCanvas/CowFeedingHelp").activeSelf);
    }

    [Fact]
    public void ACustomerOutOfPatienceIsMissedPaysNothingAndFreesTheSeat()
    {
        // Only the first order row, by rowid, gets a patience of 1, so only the first customer,
        // Customer0, runs out.
        var s = Open(f => Query(f, "UPDATE OrderManagementTable SET PatienceTime=1 WHERE rowid=(SELECT min(rowid) FROM OrderManagementTable)"), "AH1");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        AnimalCustomerController customer = s.Find("ShopCanvas/Customers/Moving/Customer0").GetComponent<AnimalCustomerController>();
        Assert.True(s.RunUntil(() => customer.isOnSeat, 6));
        Assert.Equal(1, customer.customerPatienceTime);
        int seat = customer.seatID;
        // The miss is counted within 2 after sitting down; the customer then walks off and is
        // deactivated without paying.
        Assert.True(s.RunUntil(() => Gm.noOfCustomerMissed >= 1, 2));
        Assert.True(s.RunUntil(() => !customer.gameObject.activeSelf, 5));
        Assert.False(AnimalShop.instance.noOfSeatsFree[seat]);
        Assert.Equal(0, Gm.gainedCoins);
    }

    // ---- 5. pause, resume, save ----

    [Fact]
    public void PausingStopsTheClockAndAFedAnimalIsSavedAndRestoredOnTheNextStart()
    {
        var s = Open(null, "AH1");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        DateTime end = Gm.levelEndDate;
        // Pausing sets Time.timeScale to 0; resuming after a wait of 1 pushes levelEndDate back by
        // that paused time, within a margin for frames.
        s.Do("tap ShopCanvas/PauseButton");
        Assert.True(s.Find("ShopCanvas/PausePopUp").activeSelf);
        Assert.Equal(0, Time.timeScale);
        s.Do("wait 1");
        s.Do("tap ShopCanvas/PausePopUp/Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.InRange((Gm.levelEndDate - end).TotalSeconds, 1, 1.5);

        s.Do("tap Farm/Cows/Cow0");
        s.Do("drag FarmCanvas/CowPopUp/Food Farm/Cows/Cow0");
        DateTime ready = s.Find("Farm/Cows/Cow0").GetComponent<Animal>().targetPrepareDate;
        // The pause command saves the fed cow, so its Status of 1 is in the database before the
        // scene is reloaded.
        s.Do("pause");
        Assert.True(Gm.isGamePaused);
        Assert.True(s.Find("ShopCanvas/PausePopUp").activeSelf);
        Assert.Equal(1, Int(s, "SELECT Status FROM Animals WHERE AnimalName='Cow' AND Id=0"));

        // The pause left timeScale at 0; it is static and would carry into the reloaded scene.
        Time.timeScale = 1;
        Engine.LoadScene(2);
        // One frame after loading, the scene has read the saved state again.
        Engine.Frame();
        Animal cow = s.Find("Farm/Cows/Cow0").GetComponent<Animal>();
        Assert.False(cow.isEmpty);
        Assert.True(cow.startPreparing);
        // The dates are compared as "F" strings because the database keeps the date as text to the
        // second, so sub-second parts are lost.
        Assert.Equal(ready.ToString("F"), cow.targetPrepareDate.ToString("F"));
    }

    // ---- 6. customers run out: the offers ----

    [Fact]
    public void WhenCustomersRunOutShortOfTheTargetTheOffersAreUsedBoughtOrDeclined()
    {
        // Every level 1 order gets a patience of 1, so all three customers are missed quickly and
        // the extra-customers offer opens and pauses the game.
        var s = Open(f => Query(f, "UPDATE OrderManagementTable SET PatienceTime=1 WHERE LevelNo=1"), "AH1");
        PlayerPrefs.SetInt("TotalGems", 2);
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Cus3AddPanel").activeSelf, 12));
        Assert.True(Gm.isGamePaused);
        Assert.Equal(3, Gm.noOfCustomerMissed);
        s.Do("tap ShopCanvas/Cus3AddPanel/Box/Use");
        Assert.True(s.Find("ShopCanvas/PurchaseCustomers").activeSelf);
        // With 2 gems the purchase fails with the gems error. With 5 gems it costs 3, leaving 2,
        // and gives three uses of the offer.
        s.Do("tap ShopCanvas/PurchaseCustomers/Buy");
        Assert.True(s.Find("ShopCanvas/GemsError").activeSelf);
        PlayerPrefs.SetInt("TotalGems", 5);
        s.Do("tap ShopCanvas/PurchaseCustomers/Buy");
        Assert.Equal(2, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal("You have: 3", Gm.threeCustomerCount.text);
        s.Do("tap ShopCanvas/Cus3AddPanel/Box/Use");
        // Using the offer spends one of the three uses and brings three more customers, with the
        // current customer count reset to 0.
        Assert.Equal(2, PlayerPrefs.GetInt("ThreeCustomers"));
        Assert.False(s.Find("ShopCanvas/Cus3AddPanel").activeSelf);
        Assert.False(Gm.isGamePaused);
        Assert.Equal(3, AnimalShop.instance.levelCustomers);
        Assert.Equal(0, AnimalShop.instance.curCustomers);

        PlayerPrefs.SetInt("ThirtySeconds", 1);
        // Moving the end date to now makes the time run out at once, which opens the 30-second
        // offer.
        Gm.levelEndDate = DateTime.Now;
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Add30SecPanel").activeSelf, 1));
        float total = Gm.lvlReqSeconds;
        s.Do("tap ShopCanvas/Add30SecPanel/Box/Use");
        // One stored use adds 30 seconds to the clock and to lvlReqSeconds, and the use count
        // drops from 1 to 0.
        Assert.InRange((Gm.levelEndDate - DateTime.Now).TotalSeconds, 29, 30);
        Assert.Equal(total + 30, Gm.lvlReqSeconds);
        Assert.Equal(0, PlayerPrefs.GetInt("ThirtySeconds"));

        Gm.levelEndDate = DateTime.Now;
        Assert.True(s.RunUntil(() => s.Find("ShopCanvas/Add30SecPanel").activeSelf, 1));
        s.Do("tap ShopCanvas/Add30SecPanel/Box/Use");
        // With no uses left, Use opens the time purchase instead; closing the offer then fails the
        // level.
        Assert.True(s.Find("ShopCanvas/PurchaseTime").activeSelf);
        s.Do("tap ShopCanvas/Add30SecPanel/Box/Close");
        Assert.True(Gm.isGameOver);
        Assert.True(s.Find("ShopCanvas/LevelFailed").activeSelf);
    }

    // ---- 7. level end ----

    [Fact]
    public void AFirstClearSavesStarsBanksCoinsRaisesTheMainLevelAndWritesTheLevelsUnlocks()
    {
        var s = Open(f =>
        {
            ReadyCow(f, 0);
            // A 12-second level with a target of 10: one served customer pays at least that (14 in
            // the serve test).
            Query(f, "UPDATE LevelTable SET LevelTime=12, TargetCoins=10 WHERE LevelNo=1");
        }, "AH1");
        PlayerPrefs.SetInt("TotalCoins", 100);
        s.Do("tap Farm/Cows/Cow0");
        s.Do("drag FarmCanvas/CowPopUp/Collector Farm/Cows/Cow0");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        AnimalCustomerController customer = Seated(s);
        s.Do("drag ShopCanvas/Tables/Place0/Item0 " + PathOf(customer.transform.Find("Plane").gameObject));
        Assert.True(s.RunUntil(() => Gm.isGameOver, 13));
        Assert.True(s.Find("ShopCanvas/LevelComplete").activeSelf);
        Assert.True(Gm.gainedCoins >= 10);
        // The gained coins are added to the 100 already banked.
        Assert.Equal(100 + Gm.gainedCoins, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(2, Gm.totalStarsGained);
        // Two stars earned: Star0 and Star1 are on and Star2 is off, and 2 is saved for level 1.
        Assert.Contains("children=[Star0, Star1, Star2(off)", s.Do("show ShopCanvas/LevelComplete"));
        Assert.Equal(2, Int(s, "SELECT Stars FROM LevelTable WHERE LevelNo=1"));
        // The first clear raises MainLevel from 1 to 2 and unlocks the three items tied to level
        // 1.
        Assert.Equal(2, Int(s, "SELECT MainLevel FROM CurrentTable"));
        Assert.Equal(3, Int(s, "SELECT count(*) FROM Items WHERE Unlock=1 AND ItemName IN ('MilkShake','Mango','Glass')"));

        s.Do("tap ShopCanvas/LevelComplete/Next");
        // Next stores 2 under RHome and shows the loading screen.
        Assert.Equal(2, PlayerPrefs.GetInt("RHome"));
        Assert.True(s.Find("ShopCanvas/Loading").activeSelf);
    }

    [Fact]
    public void AReplayedLevelRaisesNothingKeepsBetterStarsAndAFailSavesNone()
    {
        var s = Open(f =>
        {
            Query(f, "UPDATE CurrentTable SET MainLevel=3");
            // MainLevel 3 makes level 1 a replay. With a time of 1 and a target of 0 it clears at
            // once with no coins, while 3 stars are already stored.
            Query(f, "UPDATE LevelTable SET LevelTime=1, TargetCoins=0, Stars=3 WHERE LevelNo=1");
        }, "AH1");
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => Gm.isGameOver, 3));
        Assert.True(s.Find("ShopCanvas/LevelComplete").activeSelf);
        // The stored 3 stars stay, MainLevel stays 3, and no level 1 unlock is written.
        Assert.Equal(3, Int(s, "SELECT Stars FROM LevelTable WHERE LevelNo=1"));
        Assert.Equal(3, Int(s, "SELECT MainLevel FROM CurrentTable"));
        Assert.Equal(0, Int(s, "SELECT count(*) FROM Items WHERE Unlock=1 AND ItemName='MilkShake'"));

        // A target of 50 cannot be met in 1 second, so the 30-second offer opens, and closing it
        // fails the level.
        var failed = Open(f => Query(f, "UPDATE LevelTable SET LevelTime=1, TargetCoins=50 WHERE LevelNo=1"), "AH1");
        failed.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(failed.RunUntil(() => failed.Find("ShopCanvas/Add30SecPanel").activeSelf, 3));
        failed.Do("tap ShopCanvas/Add30SecPanel/Box/Close");
        Assert.True(Gm.isGameOver);
        Assert.True(failed.Find("ShopCanvas/LevelFailed").activeSelf);
        // A fail saves 0 stars and leaves MainLevel at 1; Home stores 0 under RHome and leaves the
        // audio unpaused.
        Assert.Equal(0, Int(failed, "SELECT Stars FROM LevelTable WHERE LevelNo=1"));
        Assert.Equal(1, Int(failed, "SELECT MainLevel FROM CurrentTable"));
        failed.Do("tap ShopCanvas/LevelFailed/Home");
        Assert.Equal(0, PlayerPrefs.GetInt("RHome"));
        Assert.False(AudioListener.pause);
    }

    // ---- 8. upgrade offer ----

    [Fact]
    public void TheUpgradeOfferRaisesTheItemInAnimalDB()
    {
        // The level clears at once with no coins earned, and with enough coins and gems the
        // upgrade offer opens on the level end.
        var s = Open(f => Query(f, "UPDATE LevelTable SET LevelTime=1, TargetCoins=0 WHERE LevelNo=1"), "AH1");
        PlayerPrefs.SetInt("TotalCoins", 1000);
        PlayerPrefs.SetInt("TotalGems", 10);
        s.Do("tap ShopCanvas/TargetPopUp/Play");
        Assert.True(s.RunUntil(() => Gm.isGameOver, 3));
        Assert.True(s.Find("ShopCanvas/UpdatePanel").activeSelf);
        Assert.Equal("Cow", Gm.informationTitleText.text);
        Assert.Equal("150", Gm.reqCoins.text);
        s.Do("tap ShopCanvas/UpdatePanel/Upgrade");
        Assert.True(s.Find("ShopCanvas/DonePanel").activeSelf);
        // The cow upgrade costs 150, leaving 850; it unlocks the second cow and moves the Cow row
        // in ShopUpdate to state 1.
        Assert.Equal(850, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, Int(s, "SELECT Unlock FROM Animals WHERE AnimalName='Cow' AND Id=1"));
        Assert.Equal(1, Int(s, "SELECT State FROM ShopUpdate WHERE Name='Cow'"));

        // A second offer reads the states afresh: the cow now at state 1.
        s.Do("call GameManager chekctUpdateItem");
        Assert.Equal("Cow", Gm.informationTitleText.text);
        Assert.Equal("300", Gm.reqCoins.text);

        // assaignInformation picks the item and its state by hand before updateItem applies the
        // upgrade.
        Gm.assaignInformation("TPlacing", 1);
        s.Do("call GameManager updateItem");
        // The table upgrade raises the unlocked table places to 3.
        Assert.Equal(3, Int(s, "SELECT NoOfUnlocked FROM Unlock WHERE ItemName='Table'"));
        Gm.assaignInformation("Fish", 0);
        s.Do("call GameManager updateItem");
        Assert.Equal(2, Int(s, "SELECT Status FROM Items WHERE ItemName='Fish'"));
        // After the cow, the table and fish upgrades together take 450 more, from 850 down to 400.
        Assert.Equal(1000 - 150 - 200 - 250, PlayerPrefs.GetInt("TotalCoins"));
    }
}
