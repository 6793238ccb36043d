/*
 * Exercises the main menu scene and its UiGamaManager: first start, returning from a shop,
 * entering shops, picking levels, unlocking shops, buying coins and gems, language, rate and offer
 * prompts, the exit panel, quitting and sound. Most tests build their state in a prepare callback
 * given to Session, setting prefs with Prefs and changing databases with Sql. They then tap UI
 * paths or call manager methods through Do, and check text, sprites, active objects, prefs and
 * database values read with Value. One test instead runs the player as a separate process and
 * reads the prefs file it saves.
 */
using System;
using System.Diagnostics;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    // ---- helpers: the menu's objects, and the databases in the session's data folder ----
    static UiGamaManager Ui(Session s) { return s.Find("UiGamaManager").GetComponent<UiGamaManager>(); }
    static bool Active(Session s, string path) { return s.Find(path).activeInHierarchy; }
    static string Sprite(Session s, string path) { return s.Find(path).GetComponent<Image>().sprite.name; }
    static string Text(Session s, string path) { return s.Find(path).GetComponent<Text>().text; }

    /// <summary>Runs SQL on the session's copy of a database, copied from the package first if needed.</summary>
    static void Sql(Session s, string db, string sql)
    {
        string file = Path.Combine(s.Data, db);
        // The package copy is made only on first use, so several Sql calls on one database within
        // a prepare callback add up their changes.
        if (!File.Exists(file)) File.Copy(Path.Combine(Engine.DataPath, "assets", db), file);
        using (var connection = new SqliteConnection("URI=file:" + file))
        {
            connection.Open();
            using (var command = connection.CreateCommand()) { command.CommandText = sql; command.ExecuteNonQuery(); }
        }
    }

    static long Value(Session s, string db, string query)
    {
        using (var connection = new SqliteConnection("URI=file:" + Path.Combine(s.Data, db)))
        {
            connection.Open();
            using (var command = connection.CreateCommand()) { command.CommandText = query; return Convert.ToInt64(command.ExecuteScalar()); }
        }
    }

    static void Prefs(params (string key, int value)[] prefs) { foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value); }

    // ---- 1. Start ----
    [Fact]
    public void FirstStartSeedsPrefsShowsTotalsAndWelcomesThenPointsAtTheVegetableShop()
    {
        // FruitShop=1 marks the fruit shop as unlocked, so it shows the play sprite while the
        // still-locked animal shop shows the lock.
        var s = new Session(0, prepare: _ => Prefs(("TotalCoins", 1200), ("TotalGems", 30), ("FruitShop", 1)));
        // Start seeds ThreeCustomers with 3 and creates the RHome and AnimalShop keys, which the
        // prepare callback never set.
        Assert.Equal(3, PlayerPrefs.GetInt("ThreeCustomers"));
        Assert.True(PlayerPrefs.HasKey("RHome") && PlayerPrefs.HasKey("AnimalShop"));
        Assert.NotNull(AssetBundleManager.bundleManagerInstance.vegBundle);
        Assert.Equal("1200", Text(s, "Canvas/Coins/Text"));
        Assert.Equal("30", Text(s, "Canvas/Gems/Text"));
        Assert.Equal("PlayButton", Sprite(s, "Map/FruitShop/Play"));
        Assert.Equal("Lock", Sprite(s, "Map/AnimalShop/Play"));
        Assert.True(Active(s, "Canvas/WelcomePanel"));

        s.Do("tap Canvas/WelcomePanel/Close");
        Assert.False(Active(s, "Canvas/WelcomePanel"));
        Assert.Equal("Select your shop..!!", Text(s, "Canvas/HelpCharacter/Text"));
        // The hint sits 100 units above the vegetable shop on the map.
        Assert.Equal(s.Find("Map/VegShop").transform.localPosition + new Vector3(0, 100, 0), s.Find("Canvas/HelpCharacter").transform.localPosition);
        // While the hint points at the vegetable shop, the other map and canvas buttons are not
        // interactable.
        Assert.Equal("AnimalShop is not interactable", s.Do("tap Map/AnimalShop"));
        Assert.Equal("Coins is not interactable", s.Do("tap Canvas/Coins"));
        Assert.Equal("pressed VegShop", s.Do("tap Map/VegShop"));
    }

    [Fact]
    public void AnOfflineFirstStartCopiesEveryDatabaseFromThePackage()
    {
        // An offline first start copies each of the five databases from the package; every copy is
        // checked for its LevelTable entry in sqlite_master.
        var s = new Session(0, offline: true);
        foreach (string db in new[] { "FarmingDB", "AnimalDB", "FruitDB", "FlowerDB", "GrainDB" })
            Assert.True(Value(s, db, "SELECT count(*) FROM sqlite_master WHERE name='LevelTable'") == 1, db);
        Assert.Equal(1, Ui(s).db.mainLevel);
    }

    [Fact]
    public void AConnectorWithAnotherFlagInTheSceneLeavesTheGrainConnectorOnGrainDB()
    {
        var s = new Session(0);
        // The component is added while its object is inactive, so its Awake runs only on
        // SetActive(true), after farmingShop has been set.
        GameObject other = new GameObject("OtherDB");
        other.SetActive(false);
        other.AddComponent<ConnectDBTest4>().farmingShop = true;
        other.SetActive(true);
        // The menu's db4 still writes to GrainDB, where CurrentLevel becomes 7.
        Ui(s).db4.updateCurrentPlayingLevel(7);
        Assert.Equal(7, Value(s, "GrainDB", "SELECT CurrentLevel FROM CurrentTable"));
    }

    [Fact]
    public void ComingBackFromAShopReopensItOnce()
    {
        // RHome=2, with the animal shop unlocked at main level 3, reopens that shop's update panel
        // with the map hidden and no welcome.
        var s = new Session(0, prepare: x => { Prefs(("RHome", 2), ("AnimalShop", 1), ("Welcome", 1)); Sql(x, "AnimalDB", "UPDATE CurrentTable SET MainLevel=3"); });
        Assert.False(Active(s, "Map"));
        Assert.True(Active(s, "Canvas/AnimalUpdatePanel"));
        Assert.False(Active(s, "Canvas/WelcomePanel"));
        // RHome is reset to 0, so the shop is reopened only once.
        Assert.Equal(0, PlayerPrefs.GetInt("RHome"));
    }

    // ---- 2. Enter the vegetable shop ----
    [Fact]
    public void VegetableShopOpensTheLevelPanelWithTheHintAtLevelOneAndTheUpdatePanelBeyond()
    {
        var s = new Session(0);
        // At main level 1 the vegetable shop goes straight to the level panel with the play hint
        // and marks the welcome as seen.
        s.Do("tap Map/VegShop");
        Assert.True(Active(s, "Canvas/LevelPanel"));
        Assert.Equal("Tap here to play..!!", Text(s, "Canvas/HelpCharacter/Text"));
        Assert.Equal(1, PlayerPrefs.GetInt("Welcome"));

        // A fresh session with Levels=3 in FarmingDB's MainTable opens the update panel instead.
        s = new Session(0, prepare: x => Sql(x, "FarmingDB", "UPDATE MainTable SET Levels=3"));
        s.Do("tap Map/VegShop");
        Assert.True(Active(s, "Canvas/UpdatePanel"));
        Assert.False(Active(s, "Canvas/LevelPanel"));
    }

    // ---- 3. Pick a level, next, back ----
    [Fact]
    public void PickingALevelWritesItShowsTheLoaderAndRequestsTheShopSceneWhenFull()
    {
        var s = new Session(0, prepare: _ => Prefs(("Welcome", 1)));
        Time.timeScale = 5;
        s.Do("tap Map/VegShop");
        s.Do("tap Canvas/LevelPanel/3");
        // The pick is written at once to the Level column of FarmingDB's CurrentTable, before any
        // scene change.
        Assert.Equal(3, Value(s, "FarmingDB", "SELECT Level FROM CurrentTable"));
        Image loader = Ui(s).loader;
        Assert.True(s.RunUntil(() => loader.gameObject.activeInHierarchy && !Active(s, "Canvas/LevelPanel"), 1));
        // The loader bar fills to 1 while scene 0 is still active, and only then does build index
        // 1 load.
        Assert.True(s.RunUntil(() => loader.fillAmount == 1, 2));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(s.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 2));
    }

    [Fact]
    public void NextPlaysTheMainLevelAndASecondPickOrLoadGameRequestsWhatWasAsked()
    {
        var s = new Session(0, prepare: x => { Prefs(("AnimalShop", 1)); Sql(x, "AnimalDB", "UPDATE CurrentTable SET MainLevel=4"); });
        Time.timeScale = 5;
        s.Do("tap Map/AnimalShop");
        s.Do("tap Canvas/AnimalUpdatePanel/Play");
        // Play on the update panel writes the main level, 4, as CurrentLevel.
        Assert.Equal(4, Value(s, "AnimalDB", "SELECT CurrentLevel FROM CurrentTable"));
        s.Do("call UiGamaManager levelButtonClicked 2");
        s.Do("call UiGamaManager levelButtonClicked 3");
        // Two picks in a row leave the last one, 3.
        Assert.Equal(3, Value(s, "AnimalDB", "SELECT CurrentLevel FROM CurrentTable"));

        s = new Session(0);
        Time.timeScale = 5;
        s.Do("call UiGamaManager loadGame 4");
        Assert.Contains("LoadScene 4", s.Do("wait 1"));
    }

    [Fact]
    public void BackFromTheLevelPanelGoesToTheMapAtLevelOneOrBackToTheUpdatePanel()
    {
        // RHome=1 starts on the level panel with the map hidden; Back at level 1 shows the map.
        var s = new Session(0, prepare: _ => Prefs(("RHome", 1), ("Welcome", 1)));
        Assert.False(Active(s, "Map"));
        s.Do("tap Canvas/LevelPanel/Back");
        Assert.False(Active(s, "Canvas/LevelPanel"));
        Assert.True(Active(s, "Map"));

        s = new Session(0, prepare: x => { Prefs(("Welcome", 1)); Sql(x, "FarmingDB", "UPDATE MainTable SET Levels=2"); });
        s.Do("tap Map/VegShop");
        // At main level 2 the level panel is reached through the update panel, and Back returns
        // there instead of to the map.
        s.Do("tap Canvas/UpdatePanel/Levels");
        Assert.False(Active(s, "Canvas/UpdatePanel"));
        s.Do("tap Canvas/LevelPanel/Back");
        Assert.False(Active(s, "Canvas/LevelPanel"));
        Assert.True(Active(s, "Canvas/UpdatePanel"));
    }

    // ---- 4. Unlock a shop ----
    [Fact]
    public void UnlockingTheAnimalShopSpendsCoinsAndGemsAndOpensItsLevels()
    {
        var s = new Session(0, prepare: _ => Prefs(("TotalCoins", 20000), ("TotalGems", 50), ("Welcome", 1)));
        s.Do("tap Map/AnimalShop");
        Assert.True(Active(s, "Canvas/AnimalShopPanel"));
        // Worked example: the unlock costs 15000 coins and 40 gems, so 20000 and 50 become 5000
        // and 10. The gem balance is also kept in FarmingDB's MainTable, and the shop opens its
        // level panel.
        Assert.Contains("GameEvents: shop unlocked AnimalShop", s.Do("tap Canvas/AnimalShopPanel/Unlock"));
        Assert.Equal("5000", Text(s, "Canvas/Coins/Text"));
        Assert.Equal("10", Text(s, "Canvas/Gems/Text"));
        Assert.Equal(5000, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(10, Value(s, "FarmingDB", "SELECT Gems FROM MainTable"));
        Assert.Equal(1, PlayerPrefs.GetInt("AnimalShop"));
        Assert.False(Active(s, "Canvas/AnimalShopPanel"));
        Assert.True(Active(s, "Canvas/LevelPanel"));
        Assert.Equal("PlayButton", Sprite(s, "Map/AnimalShop/Play"));
    }

    [Fact]
    public void UnlockShowsTheCoinsErrorFirstThenTheGemsErrorAndAnUnlockedShopSpendsNothing()
    {
        var s = new Session(0, prepare: _ => Prefs(("TotalCoins", 14999), ("TotalGems", 0), ("GrainShop", 1)));
        // 14999 coins is one short of 15000, so only the coins error shows, even though the gems
        // are also short.
        s.Do("call UiGamaManager FruitShopUnlock");
        Assert.True(Active(s, "Canvas/CoinsErrorPopUp"));
        Assert.False(Active(s, "Canvas/GemsErrorPopUp"));
        Ui(s).db.buyCoins(1);
        // With 15000 coins and 0 gems, the flower shop shows the gems error.
        s.Do("call UiGamaManager flowerShopUnlock");
        Assert.True(Active(s, "Canvas/GemsErrorPopUp"));
        Ui(s).db.buyGems(40);
        // The grain shop is already unlocked by GrainShop=1, so after 40 gems are bought the coins
        // stay at 15000. The refused fruit and flower unlocks set neither pref.
        s.Do("call UiGamaManager grainShopUnlock");
        Assert.Equal("15000", Text(s, "Canvas/Coins/Text"));
        Assert.Equal(0, PlayerPrefs.GetInt("FruitShop") + PlayerPrefs.GetInt("FlowerShop"));
    }

    // ---- 5. Buy coins or gems ----
    [Fact]
    public void BuyingOfflineShowsTheNetworkErrorAndOnlineAnUnpaidPurchaseCreditsNothing()
    {
        var s = new Session(0, offline: true);
        s.Do("call UiGamaManager coinsButtonclick 5000");
        Assert.True(Active(s, "Canvas/NetworkErrorPopUp"));

        s = new Session(0);
        // Online but unpaid, both the button handler and buyGems report failure, and the TotalGems
        // key is never created.
        Assert.Contains("not paid", s.Do("call UiGamaManager gemsButtonclick 50"));
        Assert.StartsWith("error:", s.Do("call UiGamaManager buyGems 50"));
        Assert.Equal("0", Text(s, "Canvas/Gems/Text"));
        Assert.False(PlayerPrefs.HasKey("TotalGems"));
    }

    [Fact]
    public void APaidPurchaseIsCreditedThroughTheMenu()
    {
        var s = new Session(0, prepare: _ => Prefs(("TotalCoins", 100)));
        // Marks the next purchase as paid, so 5000 coins are added to 100; the new total shows on
        // the canvas and is stored in FarmingDB.
        Billing.PayNextPurchaseForTest();
        s.Do("call UiGamaManager coinsButtonclick 5000");
        Assert.Equal("5100", Text(s, "Canvas/Coins/Text"));
        Assert.Equal(5100, Value(s, "FarmingDB", "SELECT Coins FROM MainTable"));
    }

    // ---- 6. Language ----
    [Fact]
    public void AFlagOrTheDropdownMovesTheTickAndIconAndTheChoiceOutlivesARestart()
    {
        var s = new Session(0);
        Assert.Equal("English", Sprite(s, "Canvas/LanguageButton"));
        s.Do("tap Canvas/LanguageButton");
        s.Do("tap Canvas/LanguagePanel/Flags/German");
        Assert.True(Active(s, "Canvas/LanguagePanel/Flags/German/Tick"));
        Assert.False(Active(s, "Canvas/LanguagePanel/Flags/English/Tick"));
        Assert.Equal("German", Sprite(s, "Canvas/LanguageButton"));
        Assert.Equal("German", I2.Loc.LocalizationManager.CurrentLanguage);

        Dropdown dropdown = s.Find("Canvas/LanguagePanel/Dropdown").GetComponent<Dropdown>();
        // Choosing French by setting the value raises the dropdown's change event, which moves the
        // tick just as a flag tap does.
        Assert.Equal(16, dropdown.options.Count);
        dropdown.value = dropdown.options.FindIndex(o => o.text == "French");
        Assert.True(Active(s, "Canvas/LanguagePanel/Flags/French/Tick"));
        Assert.False(Active(s, "Canvas/LanguagePanel/Flags/German/Tick"));

        // Setting up the game again on the same data folder and reloading scene 0 acts as a
        // restart, and the saved language survives it.
        Game.Setup(s.Data, null, false);
        Engine.LoadScene(0);
        Engine.Frame();
        Assert.Equal("French", Sprite(s, "Canvas/LanguageButton"));
        Assert.True(s.Find("Canvas/LanguagePanel/Flags/French/Tick").activeSelf);
        s.Do("tap Canvas/LanguageButton");
        dropdown = s.Find("Canvas/LanguagePanel/Dropdown").GetComponent<Dropdown>();
        Assert.Equal("French", dropdown.options[dropdown.value].text);
    }

    // ---- 7. Rate us and level offers ----
    [Fact]
    public void BackAtAMultipleOfFiveTheRatePromptShowsAndIsScheduledFiveLevelsOn()
    {
        var s = new Session(0, prepare: x => { Prefs(("RHome", 1), ("Welcome", 1)); Sql(x, "FarmingDB", "UPDATE MainTable SET Levels=10"); });
        Assert.True(Active(s, "Canvas/RateUsPanel"));
        // Returning at main level 10, a multiple of 5, shows the rate prompt and schedules the
        // next one at 10 + 5 = 15.
        Assert.Equal(15, PlayerPrefs.GetInt("RatingLevel"));
        Assert.False(Active(s, "Canvas/LevelOffers"));
    }

    [Fact]
    public void LevelOffersShowAtLevelNineOnlyOnlineAndTheRatePromptOnlyAtItsScheduledLevel()
    {
        Action<Session> atNine = x => { Prefs(("RHome", 2), ("AnimalShop", 1), ("RatingLevel", 15)); Sql(x, "AnimalDB", "UPDATE CurrentTable SET MainLevel=9"); };
        var s = new Session(0, prepare: atNine);
        // Main level 9 in the animal shop shows the level offers, but only when online.
        Assert.True(Active(s, "Canvas/LevelOffers"));
        s = new Session(0, prepare: atNine, offline: true);
        Assert.False(Active(s, "Canvas/LevelOffers"));

        // With RatingLevel already at 15, level 10 shows no rate prompt.
        s = new Session(0, prepare: x => { Prefs(("RHome", 1), ("RatingLevel", 15)); Sql(x, "FarmingDB", "UPDATE MainTable SET Levels=10"); });
        Assert.False(Active(s, "Canvas/RateUsPanel"));
    }

    // ---- 8. Exit panel and quit ----
    [Fact]
    public void EscapeOpensAndClosesTheExitPanelOnlyOnTheMap()
    {
        var s = new Session(0);
        s.Do("key escape");
        Assert.True(Active(s, "Canvas/ExitPanel"));
        s.Do("key escape");
        Assert.False(Active(s, "Canvas/ExitPanel"));
        // With the more-games view marked as shown, escape leaves the exit panel closed.
        MoreGames.instance.MoreGamesShown = true;
        s.Do("key escape");
        Assert.False(Active(s, "Canvas/ExitPanel"));

        // RHome=1 starts on the level panel, where escape does not open the exit panel.
        s = new Session(0, prepare: _ => Prefs(("RHome", 1)));
        s.Do("key escape");
        Assert.False(Active(s, "Canvas/ExitPanel"));
    }

    [Fact]
    public void QuitSavesThePrefsAndEndsThePlayer()
    {
        // A unique temporary folder keeps this player's data apart from other runs.
        string data = Path.Combine(Path.GetTempPath(), "farmgame-quit-" + Guid.NewGuid().ToString("N"));
        // The player runs as its own dotnet process that reads commands from standard input,
        // because quitting ends that process.
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" --data \"" + data + "\"")
        { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        using (Process player = Process.Start(start))
        {
            // Entering the vegetable shop sets Welcome=1 without saving it; quit must save it.
            player.StandardInput.Write("wait 0.1\ntap Map/VegShop\ntap Canvas/LevelPanel/Back\nkey escape\ntap Canvas/ExitPanel/Quit\nshow Map\n");
            player.StandardInput.Close();
            // Output is read to the end before WaitForExit so that a full output pipe cannot block
            // the player. Standard input was closed, so the command list has an end.
            string output = player.StandardOutput.ReadToEnd();
            Assert.True(player.WaitForExit(30000));
            // The player exits with a non-zero code, and "show Map" is never echoed because it
            // came after Quit.
            Assert.NotEqual(0, player.ExitCode);
            Assert.Contains("> tap Canvas/ExitPanel/Quit", output);
            Assert.DoesNotContain("> show Map", output);
        }
        // The saved prefs hold each entry as the key, a tab and the value.
        Assert.Contains("Welcome\t1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
    }

    // ---- 9. More games, new game, preview videos ----
    [Fact]
    public void MoreGamesNewGameAndThePreviewVideoReachTheirStandIns()
    {
        var s = new Session(0, prepare: _ => Prefs(("Welcome", 1)));
        Assert.Contains("MoreGames: the more-games view would open", s.Do("tap Canvas/MoreGames"));
        Assert.Contains("ReadAllPackages: the new game's store page would open", s.Do("tap Canvas/NewGame"));
        s.Do("tap Map/FlowerShop");
        // The flower shop's unlock panel has a Video button that opens its preview through
        // openYoutube.
        Assert.Contains("openYoutube(activity, YAM6ALi5k-Q)", s.Do("tap Canvas/FlowerShopUnlockPanel/Video"));
    }

    // ---- 10. Sound ----
    [Fact]
    public void MusicLoadingAndButtonSoundsPlayOnlyWithSoundOn()
    {
        // SC=1 switches sound on: the menu music plays, a tap plays ButtonClick and picking a
        // level plays Loading.
        var s = new Session(0, prepare: _ => Prefs(("SC", 1), ("Welcome", 1)));
        GameSoundController sound = GameSoundController.instance;
        Assert.True(sound.bgmSource.isPlaying);
        Assert.Equal("MenuMusic", sound.bgmSource.clip.name);
        s.Do("tap Map/VegShop");
        Assert.Equal("ButtonClick", sound.buttonSoundSource.clip.name);
        s.Do("tap Canvas/LevelPanel/1");
        Assert.True(s.RunUntil(() => sound.loadingAus.isPlaying, 1));
        Assert.Equal("Loading", sound.loadingAus.clip.name);

        // Without SC, none of the three sources plays.
        s = new Session(0);
        sound = GameSoundController.instance;
        s.Do("tap Map/VegShop");
        s.Do("tap Canvas/LevelPanel/1");
        s.Do("wait 0.1");
        Assert.False(sound.bgmSource.isPlaying || sound.buttonSoundSource.isPlaying || sound.loadingAus.isPlaying);
    }
}
