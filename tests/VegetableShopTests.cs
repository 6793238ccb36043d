/*
 * Runs end-to-end tests of the vegetable shop scene, index 1, through the player's tap, drag,
 * wait, pause and call commands, then checks UI objects, Gamemanager fields, PlayerPrefs and
 * database rows. Each test opens a Session whose data folder gets its own copy of FarmingDB,
 * edited by SQL, and whose prefs are set before the scene loads. Open always sets every seed's
 * GrowTime to 1 before any test-specific SQL. Db reads single values back from that copy to check
 * what the game saved. Several tests raise Time.timeScale to shorten waits, and some open a second
 * Session to test another starting state.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class VegetableShopTests
{
    // The vegetable shop with its own copy of FarmingDB changed by sql (short grow times and levels) and prefs set.
    static Session Open(string sql = null, Action prefs = null)
    {
        // The callback runs after Game.Setup points the game at s.Data and before the scene loads,
        // so the database copy and prefs are in place when the shop first reads them.
        return new Session(1, s =>
        {
            // Db(Session, ...) opens this same path later to read what the game saved.
            string file = Path.Combine(s.Data, "FarmingDB");
            // File.Copy without the overwrite flag throws if the target exists; each Session's
            // folder name holds a new GUID.
            File.Copy(Path.Combine(Engine.DataPath, "assets", "FarmingDB"), file);
            // GrowTime=1 comes first so that the appended sql can override single seeds, as tests
            // do with 2 for Tomato or 30 for Carrot; a null sql concatenates as an empty string.
            Db(file, "UPDATE Seeds SET GrowTime=1;" + sql);
            // Prefs set here are written by the Session constructor's PlayerPrefs.Save before the
            // scene loads.
            prefs?.Invoke();
        });
    }

    /// <summary>
    /// Runs sql, which may hold several statements, and returns the first column of the first
    /// result row as a long; a null from ExecuteScalar, as when no row comes back, gives 0.
    /// </summary>
    static long Db(string file, string sql)
    {
        // Each call opens and closes its own connection, so a read sees what the game has written
        // to the file by then.
        using (var connection = new SqliteConnection("URI=file:" + file))
        {
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return Convert.ToInt64(command.ExecuteScalar() ?? 0L);
            }
        }
    }

    /// <summary>
    /// Reads the Session's copy, the file Open prepared.
    /// </summary>
    static long Db(Session s, string sql) { return Db(Path.Combine(s.Data, "FarmingDB"), sql); }
    /// <summary>
    /// Read again on each access rather than cached.
    /// </summary>
    static Gamemanager Gm { get { return Gamemanager.instance; } }
    /// <summary>
    /// False both when the object is not found and when it or a parent is inactive.
    /// </summary>
    static bool Active(Session s, string path) { return s.Find(path) != null && s.Find(path).activeInHierarchy; }
    /// <summary>
    /// Slots, plots and wish icons are checked by tag: a product name when filled, Untagged when
    /// empty.
    /// </summary>
    static string Tag(Session s, string path) { return s.Find(path).tag; }

    // Play, with the level's help already seen.
    static void Play(Session s)
    {
        // Setting VegHelp1 before Play skips the level 1 help, so the tap starts the game; the
        // first test leaves it unset and must close Help.
        PlayerPrefs.SetInt("VegHelp1", 1);
        s.Do("tap Popups/Target/Play");
    }

    static void Seated(Session s, int customers = 1)
    {
        // Runs frames for up to 5 real seconds until at least the given number of customers sit
        // under Shop/Seated, and fails the test otherwise.
        Assert.True(s.RunUntil(() => s.Find("Shop/Seated").transform.childCount >= customers, 5));
    }

    static void Sow(Session s, string plot, string crop)
    {
        // Tapping an empty plot opens the seeding popup, and the crop is dragged from it onto the
        // plot.
        s.Do("tap Farm/Fields/" + plot);
        s.Do("drag Farm/SeedingPopUp/" + crop + " Farm/Fields/" + plot);
    }

    [Fact]
    public void OpeningALevelShowsItsTargetAndItsHelpWhoseCloseStartsTheClockAndCustomers()
    {
        var s = Open();
        Assert.Equal("Level 1", s.Find("Popups/Target/Level").GetComponent<Text>().text);
        Assert.Equal("10", s.Find("Popups/Target/TargetCoins").GetComponent<Text>().text);
        // VegHelp1 is unset here, so Play opens the help popup instead of starting the level.
        s.Do("tap Popups/Target/Play");
        Assert.True(Active(s, "Popups/Help"));
        Assert.True(s.RunUntil(() => !Active(s, "Popups/Target"), 2));
        // The clock and customers wait until Help is closed.
        Assert.False(Gm.isGameStarted);
        s.Do("tap Popups/Help/Close");
        Assert.True(Gm.isGameStarted);
        Assert.True(s.RunUntil(() => s.Find("Shop/Seated").transform.childCount > 0, 5));
        // The first level 1 customer wishes for a Tomato, read from the wish icon's tag.
        Assert.Equal("Tomato", Tag(s, "Shop/Seated/Customer1/Wish/One/P1"));
        // A fill below 1 shows that the level timer is already running.
        Assert.True(Gm.shopLeveltimeFiller.fillAmount < 1);
    }

    [Fact]
    public void ALevelWithoutHelpOrWithItsHelpSeenStartsAtOnce()
    {
        // Level 2 starts on Play with VegHelp1 unset, so no help popup stands in between.
        var s = Open("UPDATE CurrentTable SET Level=2;");
        s.Do("tap Popups/Target/Play");
        Assert.True(Gm.isGameStarted);
        Assert.False(Active(s, "Popups/Help"));
    }

    [Fact]
    public void FarmingUnlocksSowsGrowsAndHarvestsIntoTheShopsPlaces()
    {
        // Tomato overrides the default 1 so that its growth stages Tomato0, Tomato1 and Tomato2
        // can each be seen below.
        var s = Open("UPDATE Seeds SET GrowTime=2 WHERE SeedName='Tomato';");
        s.Do("tap Shop/JumpToFarm");
        s.Do("tap Farm/Fields/F4");
        Assert.True(Active(s, "Farm/UnlockLandPopUp"));
        s.Do("tap Farm/UnlockLandPopUp/Unlock");
        // With no gems the unlock shows GemsError and F4 stays untagged.
        Assert.True(Active(s, "Popups/GemsError"));
        Assert.Equal("Untagged", Tag(s, "Farm/Fields/F4"));
        // Starting with 7 gems, the unlock leaves 2, so F4 costs 5; the same 2 appears in prefs
        // and in the gems text.
        PlayerPrefs.SetInt("TotalGems", 7);
        s.Do("tap Farm/Fields/F4");
        s.Do("tap Farm/UnlockLandPopUp/Unlock");
        Assert.Equal("Field", Tag(s, "Farm/Fields/F4"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal("2", s.Find("Shop/GemsText").GetComponent<Text>().text);
        Assert.Equal(1, Db(s, "SELECT Unlock FROM Fields WHERE FieldId=4"));

        s.Do("tap Farm/Fields/F1");
        Assert.True(Active(s, "Farm/SeedingPopUp"));
        s.Do("drag Farm/SeedingPopUp/Tomato Farm/Fields/F1");
        SpriteRenderer plot = s.Find("Farm/Fields/F1").GetComponent<SpriteRenderer>();
        // Sowing sets the stage 0 sprite and closes the seeding popup.
        Assert.Equal("Tomato0", plot.sprite.name);
        Assert.False(Active(s, "Farm/SeedingPopUp"));
        s.Do("tap Farm/Fields/F1");
        // Tapping a growing plot shows its crop status.
        Assert.True(Active(s, "Farm/CropStatus"));
        Assert.True(s.RunUntil(() => plot.sprite.name == "Tomato1", 2));
        Assert.True(s.RunUntil(() => plot.sprite.name == "Tomato2", 2));
        s.Do("tap Farm/Fields/F1");
        Assert.True(Active(s, "Farm/SicklePopUp"));
        // One harvested tomato plot fills two counter slots, Slot1 and Slot2, and resets the plot
        // to EmptyLand.
        s.Do("drag Farm/SicklePopUp/Sickle Farm/Fields/F1");
        Assert.Equal("EmptyLand", plot.sprite.name);
        Assert.Equal("Tomato", Tag(s, "Shop/Counter/Slot1"));
        Assert.Equal("Tomato", Tag(s, "Shop/Counter/Slot2"));
        Assert.Equal("Untagged", Tag(s, "Shop/Counter/Slot3"));
    }

    [Fact]
    public void AFullBasketRefusesTheHarvestAndThePlotKeepsItsRipeCrop()
    {
        // Storage starts holding 3 tomatoes; the first harvest is accepted and the second is
        // refused with StorageFull.
        var s = Open("UPDATE Storage SET NoOfHaving=3 WHERE Product='Tomato';");
        s.Do("tap Shop/JumpToFarm");
        Sow(s, "F1", "Tomato");
        Sow(s, "F2", "Tomato");
        // With GrowTime 1, waiting 1.2 seconds ripens both plots.
        s.Do("wait 1.2");
        s.Do("tap Farm/Fields/F1");
        s.Do("drag Farm/SicklePopUp/Sickle Farm/Fields/F1");
        s.Do("tap Farm/Fields/F2");
        s.Do("drag Farm/SicklePopUp/Sickle Farm/Fields/F2");
        Assert.True(Active(s, "Popups/StorageFull"));
        Assert.Equal("Tomato2", s.Find("Farm/Fields/F2").GetComponent<SpriteRenderer>().sprite.name);
        // The refused plot stays ripe, still Tomato2 and prepared, and no third slot fills.
        Assert.True(s.Find("Farm/Fields/F2").GetComponent<FarmingLand>().isPrepared);
        Assert.Equal("Untagged", Tag(s, "Shop/Counter/Slot3"));
    }

    [Fact]
    public void MachinesTurnTheirProductsIntoFreeSlotsAndRefuseOthersOrWhileBusy()
    {
        var s = Open();
        // Four times speed lets each machine finish within the 4-second waits.
        Time.timeScale = 4;
        // The drags below rely on potatoes landing in Slot1 and Slot2, a tomato in Slot3 and corn
        // in Slot5.
        ProductPlacing.instance.collectCrop("Potato", 2);
        ProductPlacing.instance.collectCrop("Tomato", 2);
        ProductPlacing.instance.collectCrop("Corn", 2);
        // A potato dropped on the juice mixer is refused and stays in its slot.
        s.Do("drag Shop/Counter/Slot1 Shop/Machines/JuiceMixer/Mixer");
        Assert.Equal("Potato", Tag(s, "Shop/Counter/Slot1"));
        s.Do("drag Shop/Counter/Slot1 Shop/Machines/FriesMachine");
        Assert.Equal("Untagged", Tag(s, "Shop/Counter/Slot1"));
        // A second potato is refused while the fries machine is busy with the first.
        s.Do("drag Shop/Counter/Slot2 Shop/Machines/FriesMachine");
        Assert.Equal("Potato", Tag(s, "Shop/Counter/Slot2"));
        s.Do("drag Shop/Counter/Slot3 Shop/Machines/JuiceMixer/Mixer");
        s.Do("drag Shop/Counter/Slot5 Shop/Machines/CornPeeler/Peeler0");
        // One potato yields fries in Fries1 and Fries2 with Fries3 left empty; one tomato fills
        // only Glass1.
        Assert.True(s.RunUntil(() => Tag(s, "Shop/Machines/Fries2") == "FFries", 4));
        Assert.Equal("FFries", Tag(s, "Shop/Machines/Fries1"));
        Assert.Equal("Untagged", Tag(s, "Shop/Machines/Fries3"));
        Assert.True(s.RunUntil(() => Tag(s, "Shop/Machines/Glass1") == "TJuice", 4));
        Assert.Equal("Untagged", Tag(s, "Shop/Machines/Glass2"));
        Assert.True(s.RunUntil(() => Tag(s, "Shop/Machines/Bowl2") == "CBowl", 4));
        // Peeled corn in a bowl feeds the popcorn machine, which empties Bowl1.
        s.Do("drag Shop/Machines/Bowl1 Shop/Machines/PopcornMachine");
        Assert.Equal("Untagged", Tag(s, "Shop/Machines/Bowl1"));
        Assert.True(s.RunUntil(() => Tag(s, "Shop/Machines/Popcorn2") == "PopCorn", 4));
    }

    [Fact]
    public void TheMixerTakesCarrotsOnlyFromLevel13()
    {
        var s = Open();
        ProductPlacing.instance.collectCrop("Carrot", 1);
        // At level 1 the mixer refuses the carrot.
        s.Do("drag Shop/Counter/Slot1 Shop/Machines/JuiceMixer/Mixer");
        Assert.Equal("Carrot", Tag(s, "Shop/Counter/Slot1"));

        // A second Session starts in a fresh folder at level 13, where the carrot becomes CaJuice.
        s = Open("UPDATE CurrentTable SET Level=13;");
        Time.timeScale = 4;
        ProductPlacing.instance.collectCrop("Carrot", 1);
        s.Do("drag Shop/Counter/Slot1 Shop/Machines/JuiceMixer/Mixer");
        Assert.Equal("Untagged", Tag(s, "Shop/Counter/Slot1"));
        Assert.True(s.RunUntil(() => Tag(s, "Shop/Machines/Glass1") == "CaJuice", 4));
    }

    [Fact]
    public void ACustomerTakesAMatchingProductPaysWithTheTipAndOneOutOfPatienceLeavesMissed()
    {
        // Only the second level 1 order row gets PatienceTime 3, so that customer is expected to
        // leave within the 6-second wait below.
        var s = Open("UPDATE OrderManagementTable SET PatienceTime=3 WHERE LevelNo=1 AND rowid=2;");
        Time.timeScale = 3;
        Play(s);
        Seated(s);
        ProductPlacing.instance.collectCrop("Brinjal", 1);
        ProductPlacing.instance.collectCrop("Tomato", 1);
        GameObject customer = s.Find("Shop/Seated/Customer1");
        Transform wanted = customer.transform.Find("Wish/One/P1");
        // A made-up drag event: pointerDrag names the slot being dragged, so OnPointerEnter can
        // compare its product with the wish.
        var hover = new PointerEventData(EventSystem.current) { pointerDrag = s.Find("Shop/Counter/Slot1"), dragging = true };
        customer.GetComponent<ProductPanel>().OnPointerEnter(hover);
        // Brinjal does not match the wished Tomato, so the icon keeps scale 1; Slot2's tomato
        // enlarges it to 1.4, and exiting restores 1.
        Assert.Equal(1f, wanted.localScale.x, 3);
        hover.pointerDrag = s.Find("Shop/Counter/Slot2");
        customer.GetComponent<ProductPanel>().OnPointerEnter(hover);
        Assert.Equal(1.4f, wanted.localScale.x, 3);
        customer.GetComponent<ProductPanel>().OnPointerExit(hover);
        Assert.Equal(1f, wanted.localScale.x, 3);

        // A wrong product dropped on the customer stays in Slot1, while the tomato is taken.
        s.Do("drag Shop/Counter/Slot1 Shop/Seated/Customer1");
        Assert.Equal("Brinjal", Tag(s, "Shop/Counter/Slot1"));
        s.Do("drag Shop/Counter/Slot2 Shop/Seated/Customer1");
        Assert.Equal("Untagged", Tag(s, "Shop/Counter/Slot2"));
        Assert.True(s.RunUntil(() => Gm.gainedCoins > 0, 2));
        // 9 coins against level 1's target of 10 gives the text 9/10 and a one-star fill of 9 / 10
        // = 0.9.
        Assert.Equal(9, Gm.gainedCoins);
        Assert.Equal("9/10", Gm.displayScoreText.text);
        Assert.Equal(0.9f, Gm.oneStarFiller.fillAmount, 3);
        // The customer who runs out of patience pays nothing, so coins stay at 9.
        Assert.True(s.RunUntil(() => Gm.no_Of_CustomerMissed == 1, 6));
        Assert.Equal(9, Gm.gainedCoins);
    }

    [Fact]
    public void PausingByTheButtonOrTheAppStopsTheClocksAndSavedPlotsComeBack()
    {
        // Carrot takes 30 seconds, so the crop is still growing when the scene reloads below.
        var s = Open("UPDATE Seeds SET GrowTime=30 WHERE SeedName='Carrot';");
        Play(s);
        Seated(s);
        s.Do("tap Shop/JumpToFarm");
        Sow(s, "F2", "Carrot");
        FarmingLand plot = s.Find("Farm/Fields/F2").GetComponent<FarmingLand>();
        CustomerController customer = s.Find("Shop/Seated/Customer1").GetComponent<CustomerController>();
        // These deadlines are absolute times, so resuming must push each one later by the paused
        // time.
        DateTime levelEnd = Gm.levelEndDate, cropReady = plot.targetPrepareDate, patience = customer.customerTargetTime;
        s.Do("tap Shop/Pause");
        Assert.True(Active(s, "Popups/Pause"));
        Assert.Equal(0, Time.timeScale);
        // After 1 paused second each deadline must move by about that much; 0.9 to 3 allows for
        // frame timing.
        s.Do("wait 1");
        s.Do("tap Popups/Pause/Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.InRange((Gm.levelEndDate - levelEnd).TotalSeconds, 0.9, 3);
        Assert.InRange((plot.targetPrepareDate - cropReady).TotalSeconds, 0.9, 3);
        Assert.InRange((customer.customerTargetTime - patience).TotalSeconds, 0.9, 3);

        // The pause command shows the same popup, pauses the game and saves the field to the
        // database.
        s.Do("pause");
        Assert.True(Active(s, "Popups/Pause"));
        Assert.True(Gm.isGamePaused);
        // FieldStatus 1 and FieldHolding Carrot are what the reloaded scene restores from.
        Assert.Equal(1, Db(s, "SELECT FieldStatus FROM Fields WHERE FieldId=2"));
        Assert.Equal(1, Db(s, "SELECT COUNT(*) FROM Fields WHERE FieldId=2 AND FieldHolding='Carrot'"));
        // The data folder is kept, so the plot must be found again in the new scene.
        Engine.LoadScene(1);
        s.Do("wait 0.1");
        plot = s.Find("Farm/Fields/F2").GetComponent<FarmingLand>();
        Assert.Equal("Carrot0", plot.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(plot.isEmptyField);
        // The restored ready time lies about 30 seconds ahead, less the time already spent, hence
        // 20 to 31.
        Assert.InRange((plot.targetPrepareDate - DateTime.Now).TotalSeconds, 20, 31);
    }

    [Fact]
    public void WhenCustomersRunOutThreeMoreComeForAUseOrThreeGemsAndDecliningEndsTheLevel()
    {
        // PatienceTime 1 for every level 1 order empties the shop quickly, and prefs grant one
        // ThreeCustomers use.
        var s = Open("UPDATE OrderManagementTable SET PatienceTime=1 WHERE LevelNo=1;", () => PlayerPrefs.SetInt("ThreeCustomers", 1));
        Time.timeScale = 4;
        Play(s);
        // Once customers run out, the game pauses and offers three more.
        Assert.True(s.RunUntil(() => Active(s, "Popups/Add3Customers"), 8));
        Assert.True(Gm.isGamePaused);
        Assert.Equal("You have: 1", Gm.threeCustomerCount.text);
        s.Do("tap Popups/Add3Customers/Use");
        Assert.Equal(0, PlayerPrefs.GetInt("ThreeCustomers"));
        Assert.Equal(3, ShopTable.instance.totalCustomersCount);
        // Speed is set again after the popup; the pause test shows pausing sets timeScale to 0 and
        // resuming sets it to 1.
        Time.timeScale = 4;
        Assert.True(s.RunUntil(() => s.Find("Shop/Seated").transform.childCount > 0, 5));
        Assert.True(s.RunUntil(() => Active(s, "Popups/Add3Customers"), 8));
        // With no uses left, Use opens the purchase popup instead.
        s.Do("tap Popups/Add3Customers/Use");
        Assert.True(Active(s, "Popups/PurchaseCustomers"));
        s.Do("tap Popups/PurchaseCustomers/Buy");
        Assert.True(Active(s, "Popups/GemsError"));
        PlayerPrefs.SetInt("TotalGems", 4);
        // 4 gems buy 3 uses and leave 1, so the purchase costs 3 gems.
        s.Do("tap Popups/PurchaseCustomers/Buy");
        Assert.Equal(3, PlayerPrefs.GetInt("ThreeCustomers"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGems"));
        // Declining the offer ends the level as failed.
        s.Do("tap Popups/Add3Customers/No");
        Assert.True(Gm.isGameOver);
        Assert.True(Active(s, "Popups/LevelFailed"));
    }

    [Fact]
    public void TheLastSecondOffersThirtySecondsMoreForAUse()
    {
        // A 3-second level with one ThirtySeconds use.
        var s = Open("UPDATE LevelTable SET LevelTime=3 WHERE LevelNo=1;", () => PlayerPrefs.SetInt("ThirtySeconds", 1));
        Play(s);
        Assert.True(s.RunUntil(() => Active(s, "Popups/Add30Seconds"), 5));
        Assert.False(Gm.isGameOver);
        s.Do("tap Popups/Add30Seconds/Use");
        Assert.Equal(0, PlayerPrefs.GetInt("ThirtySeconds"));
        // Using it moves the end 30 seconds past now and raises the required seconds from 3 to 33
        // without pausing the game.
        Assert.InRange((Gm.levelEndDate - DateTime.Now).TotalSeconds, 29, 30);
        Assert.Equal(33, Gm.lvlReqSeconds);
        Assert.False(Gm.isGamePaused);
    }

    [Fact]
    public void AClearedLevelBanksCoinsSavesStarsRaisesTheMainLevelAndNextOpensThisShopsMap()
    {
        // A 6-second level starting from 100 banked coins.
        var s = Open("UPDATE LevelTable SET LevelTime=6 WHERE LevelNo=1;", () => PlayerPrefs.SetInt("TotalCoins", 100));
        Time.timeScale = 3;
        Play(s);
        // Two tomatoes for the first two customers, both served before the level ends.
        ProductPlacing.instance.collectCrop("Tomato", 2);
        Seated(s, 2);
        s.Do("drag Shop/Counter/Slot1 Shop/Seated/Customer1");
        s.Do("drag Shop/Counter/Slot2 Shop/Seated/Customer2");
        Assert.True(s.RunUntil(() => Gm.isGameOver, 8));
        Assert.True(Active(s, "Popups/LevelSuccess"));
        Assert.True(Gm.isTargetReached);
        Assert.Equal(2, Gm.totalStarsGained);
        Assert.True(Active(s, "Popups/LevelSuccess/Stars/Star2"));
        Assert.False(Active(s, "Popups/LevelSuccess/Stars/Star3"));
        // The level's coins are added to the 100 in both prefs and MainTable; the main level rises
        // from 1 to 2, and level 1 keeps its 2 stars.
        Assert.Equal(100 + Gm.gainedCoins, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(2, Db(s, "SELECT Stars FROM LevelTable WHERE LevelNo=1"));
        Assert.Equal(2, Db(s, "SELECT Levels FROM MainTable"));
        Assert.Equal(100 + Gm.gainedCoins, Db(s, "SELECT Coins FROM MainTable"));
        // Next sets RHome to 1 and the current level to 2, and scene 0 loads within 3 seconds at
        // speed 20.
        s.Do("tap Popups/LevelSuccess/Next");
        Assert.Equal(1, PlayerPrefs.GetInt("RHome"));
        Assert.Equal(2, Db(s, "SELECT Level FROM CurrentTable"));
        Time.timeScale = 20;
        Assert.True(s.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 0, 3));
    }

    [Fact]
    public void AFailedLevelSavesNoStarsAndReplayReloadsTheShopWhileHomeLeavesTheMapClosed()
    {
        var s = Open("UPDATE LevelTable SET LevelTime=2 WHERE LevelNo=1;");
        Play(s);
        Assert.True(s.RunUntil(() => Active(s, "Popups/Add30Seconds"), 3));
        s.Do("tap Popups/Add30Seconds/No");
        Assert.True(Active(s, "Popups/LevelFailed"));
        // A failed level stores 0 stars and the main level stays at 1.
        Assert.Equal(0, Db(s, "SELECT Stars FROM LevelTable WHERE LevelNo=1"));
        Assert.Equal(1, Db(s, "SELECT Levels FROM MainTable"));
        // Home leaves RHome at 0 and sets LFail to 1.
        s.Do("tap Popups/LevelFailed/Home");
        Assert.Equal(0, PlayerPrefs.GetInt("RHome"));
        Assert.Equal(1, PlayerPrefs.GetInt("LFail"));

        // A second Session reaches the same failed state to test Retry.
        s = Open("UPDATE LevelTable SET LevelTime=2 WHERE LevelNo=1;");
        Play(s);
        Assert.True(s.RunUntil(() => Active(s, "Popups/Add30Seconds"), 3));
        s.Do("tap Popups/Add30Seconds/No");
        s.Do("tap Popups/LevelFailed/Retry");
        Time.timeScale = 20;
        // Retry reloads scene 1, where the target popup shows again and the game is not over.
        Assert.True(s.RunUntil(() => Active(s, "Popups/Target") && !Gm.isGameOver, 3));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheUpgradeOfferPicksTheAffordableLowestStateAndUpdatePaysAndRaisesIt()
    {
        // Main level 3 with the table and juice upgrades at state 1, plus 250 coins and 5 gems.
        var s = Open("UPDATE MainTable SET Levels=3; UPDATE ShopUpdate SET State=1 WHERE Name IN ('TPlacing','TJuice');",
            () => { PlayerPrefs.SetInt("TotalCoins", 250); PlayerPrefs.SetInt("TotalGems", 5); });
        // The call command runs chekctUpdateItem on the GameManager object, choosing the offer to
        // show.
        s.Do("call GameManager chekctUpdateItem");
        Assert.True(Active(s, "Popups/Update"));
        Assert.Equal("Juice Mixer", Gm.informationTitleText.text);
        // The mixer offer costs 200 coins, so upgrading leaves 250 - 200 = 50 and sets JMachine
        // and the Mixer row to 1.
        Assert.Equal("200", Gm.reqCoins.text);
        s.Do("tap Popups/Update/Upgrade");
        Assert.True(Active(s, "Popups/Done"));
        Assert.Equal(50, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, Db(s, "SELECT Status FROM Machines WHERE MachineName='JMachine'"));
        Assert.Equal(1, Db(s, "SELECT State FROM ShopUpdate WHERE Name='Mixer'"));
    }

    [Fact]
    public void AnUnaffordableOfferShowsTheGemsErrorBeforeTheCoinsError()
    {
        // Main level 2 with only the table upgraded, and no coins or gems set, so the table offer
        // cannot be paid.
        var s = Open("UPDATE MainTable SET Levels=2; UPDATE ShopUpdate SET State=1 WHERE Name='TPlacing';");
        s.Do("call GameManager chekctUpdateItem");
        Assert.Equal("Table", Gm.informationTitleText.text);
        s.Do("tap Popups/Update/Upgrade");
        // Gems are checked before coins, so only the gems error shows.
        Assert.True(Active(s, "Popups/GemsError"));
        Assert.False(Active(s, "Popups/CoinsError"));
        Assert.Equal(2, Db(s, "SELECT NoUnlocked FROM Unlock WHERE ItemName='Table'"));
        // One gem passes the gems check, and the coins error shows next.
        PlayerPrefs.SetInt("TotalGems", 1);
        s.Do("tap Popups/Update/Upgrade");
        Assert.True(Active(s, "Popups/CoinsError"));
    }

    [Fact]
    public void TheFarmAndShopSwitchTheStoragePanelSlidesAndStoreButtonsReachBilling()
    {
        var s = Open(null, () => PlayerPrefs.SetInt("TotalGems", 10));
        s.Do("tap Shop/JumpToFarm");
        // blocksRaycasts shows which of Farm and Shop takes input, and each switch flips both.
        Assert.True(s.Find("Farm").GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.False(s.Find("Shop").GetComponent<CanvasGroup>().blocksRaycasts);
        s.Do("tap Farm/JumpToShop");
        Assert.False(s.Find("Farm").GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.True(s.Find("Shop").GetComponent<CanvasGroup>().blocksRaycasts);
        s.Do("tap Shop/StorageButton");
        Assert.True(Gm.storageSlidingAnimator.GetBool("Display"));
        s.Do("tap Shop/AddGems");
        // Without a paid purchase the tap reports gems10 not paid and gems stay 10.
        Assert.Contains("gems10 not paid", s.Do("tap Popups/GemsStore/Gems10"));
        Assert.Equal(10, PlayerPrefs.GetInt("TotalGems"));
        // The next store tap then adds 10 gems, giving 20 in prefs, the gems text and MainTable.
        Billing.PayNextPurchaseForTest();
        s.Do("tap Popups/GemsStore/Gems10");
        Assert.Equal(20, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal("20", s.Find("Shop/GemsText").GetComponent<Text>().text);
        Assert.Equal(20, Db(s, "SELECT Gems FROM MainTable"));
    }
}
