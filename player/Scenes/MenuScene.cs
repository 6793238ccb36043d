// Build scene 0, the main menu: the sound, the asset packs, the five databases (each on its own connection,
// made first), the services, the shop map with its decorations and shops, the language flags, and the panels
// UiGamaManager opens. Buttons bound in the Unity scene are Buttons whose onClick calls the same method, then
// the click sound.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Builds the main menu in one pass through Build and hands each object it creates to UiGamaManager
/// or Localization as it goes. The connections are created first, so that each shop's UI database
/// component can be added to its connection's object and pointed back at it. Btn is the shared
/// button helper: it adds an Image and registers the given action before the click sound. Flags are
/// the exception, because their ApplyLanguage listener is added after the sound. Panel, UpdatePanel
/// and UnlockPanel make hidden containers with fixed buttons for the screens UiGamaManager switches
/// between.
/// </summary>
public static class MenuScene
{
    /// <summary>The 16 languages in the order of Localization's flags (index 0 to 15).</summary>
    public static readonly string[] Languages = { "English", "Indonesian", "Italian", "Portuguese", "Japanese", "Chinese",
        "Korean", "German", "Lithuanian", "Spanish", "Irish", "Russian", "Arabic", "Hindi", "Dutch", "French" };

    public static void Build()
    {
        B.Add<Camera>("Main Camera", tag: "MainCamera");
        GameSoundController sound = B.Add<GameSoundController>("GameSoundController");
        // Each clip is a new object that carries only a name.
        sound.bgmClip = new AudioClip { name = "MenuMusic" };
        sound.buttonClickSound = new AudioClip { name = "ButtonClick" };
        sound.loadingSound1 = new AudioClip { name = "Loading" };
        // The array has four slots, and every entry starts null.
        B.Add<AssetBundleManager>("AssetBundleManager").bundle = new AssetBundle[4];

        GameObject databases = B.Obj("Databases");
        // Each connection sets only its own shop flag. These objects also host the matching UI
        // database components below, so they have to exist before UiGamaManager is wired.
        ConnectDBTest farming = B.Add<ConnectDBTest>("FarmingDB", databases);
        farming.farmingShop = true;
        ConnectDBTest1 animal = B.Add<ConnectDBTest1>("AnimalDB", databases);
        animal.animalShop = true;
        ConnectDBTest2 fruit = B.Add<ConnectDBTest2>("FruitDB", databases);
        fruit.fruitShop = true;
        ConnectDBTest3 flower = B.Add<ConnectDBTest3>("FlowerDB", databases);
        flower.flowerShop = true;
        ConnectDBTest4 grain = B.Add<ConnectDBTest4>("GrainDB", databases);
        grain.grainShop = true;

        GameObject services = B.Obj("Services");
        services.AddComponent<GameEvents>();
        services.AddComponent<Offers>();
        services.AddComponent<MoreGames>();
        services.AddComponent<ReadAllPackages>();
        B.Add<PanelAnimation>("PanelAnimation");

        UiGamaManager ui = B.Add<UiGamaManager>("UiGamaManager");
        ui.inApp = ui.gameObject.AddComponent<InApp_NoAds>();
        ui.uiSc = B.Add<UISoundController>("UISoundController");
        // The same pairing repeats for db1 to db4: each UI database is added to a connection's
        // object, and its db field is set to that same connection.
        ui.db = farming.gameObject.AddComponent<UiDatabase>();
        ui.db.db = farming;
        ui.db1 = animal.gameObject.AddComponent<AnimalUiDatabase>();
        ui.db1.db = animal;
        ui.db2 = fruit.gameObject.AddComponent<FruitUiDatabase>();
        ui.db2.db = fruit;
        ui.db3 = flower.gameObject.AddComponent<FlowerUiDatabase>();
        ui.db3.db = flower;
        ui.db4 = grain.gameObject.AddComponent<GrainUiDatabase>();
        ui.db4.db = grain;
        ui.playbutton = new Sprite { name = "PlayButton" };

        // The shop map (UiGamaManager's background) with the cars and the farmer.
        GameObject map = B.Obj("Map");
        ui.background = map;
        GameObject road = B.Obj("Road", map, 0, -300);
        foreach (string car in new[] { "1", "2" })
        {
            // Car "1" starts at x -700 and car "2" at 700. Both share the start positions ±700, so
            // each car starts on one of its own ends.
            CarMoving moving = B.Add<CarMoving>(car, road, car == "1" ? -700 : 700);
            moving.startPositions = new[] { new Vector2(-700, 0), new Vector2(700, 0) };
        }
        CharacterAnimation farmer = B.Add<CharacterAnimation>("Farmer", map, -400, -200);
        // The target is 150 units to the right of the farmer's start, on the same y.
        farmer.targetPosition = new Vector3(-250, -200, 0);

        // Index 0 is left unused, and shopNames[0] is empty. This way slot i matches the shop
        // number passed to setShopIndex: 1 is vegetables and 5 is grain.
        GameObject[] shops = new GameObject[6];
        GameObject[] plays = new GameObject[6];
        string[] shopNames = { "", "VegShop", "AnimalShop", "FruitShop", "FlowerShop", "GrainShop" };
        for (int i = 1; i <= 5; i++)
        {
            // A copy is needed because the lambda captures a variable. Capturing the loop's i
            // would make every shop read the value left after the loop ends, which is 6.
            int index = i;
            Action enter = () => { ui.setShopIndex(index); ui.enterShop(); };
            // With x = -500 + 200*i, shop 1 sits at -300 and shop 5 at 500. Each shop's Play
            // button sits 60 below it and runs the same enter action.
            shops[i] = Btn(shopNames[i], map, enter, -500 + 200 * i, 100);
            plays[i] = Btn("Play", shops[i], enter, 0, -60);
            // Only shop 1's Play button gets the PlayButton sprite, and buttons 2 to 5 start with
            // Lock. Only those four are handed to UiGamaManager.
            plays[i].GetComponent<Image>().sprite = new Sprite { name = i == 1 ? "PlayButton" : "Lock" };
        }
        ui.vegShop = shops[1]; ui.animalShop = shops[2]; ui.fruitShop = shops[3]; ui.flowerShop = shops[4]; ui.grainShop = shops[5];
        ui.animalShopPlayButton = plays[2]; ui.fruitShopPlayButton = plays[3]; ui.flowerShopPlayButton = plays[4]; ui.grainShopPlayButton = plays[5];
        // With a null action, this button and the Coins, Gems and NewGame buttons only play the
        // click sound.
        ui.rewardShop = Btn("RewardShop", map, null, 600, 100);

        GameObject canvas = B.Obj("Canvas");
        ui.totalCoinsText = B.Add<Text>("Text", Btn("Coins", canvas, null, -400, 300));
        ui.totalGemsText = B.Add<Text>("Text", Btn("Gems", canvas, null, -200, 300));
        ui.newGameButton = Btn("NewGame", canvas, null, 400, 300).GetComponent<Button>();
        Btn("MoreGames", canvas, ui.showMoreGames, 500, 300);
        GameObject help = B.Obj("HelpCharacter", canvas, 0, 0, false);
        ui.helpCahracter = help;
        ui.helpCharacterText = B.Add<Text>("Text", help);

        // Language: the flag icon opens the flags and the dropdown.
        Localization localization = B.Add<Localization>("Localization");
        GameObject languages = B.Obj("LanguagePanel", canvas, 0, 0, false);
        // The lambda captures the languages panel, so the flag icon's button shows it when
        // clicked.
        localization.flagIcon = Btn("LanguageButton", canvas, () => languages.SetActive(true), 300, 300).GetComponent<Image>();
        Btn("Close", languages, () => languages.SetActive(false));
        GameObject flagRow = B.Obj("Flags", languages);
        // The array is sized from Languages, which has 16 entries, so flags[i] and the button's
        // SetLanguage name come from the same index.
        localization.flags = new Image[Languages.Length];
        for (int i = 0; i < Languages.Length; i++)
        {
            // Flags sit 80 apart along the row, from x 0 to 1200.
            GameObject flag = Btn(Languages[i], flagRow, null, 80 * i);
            I2.Loc.SetLanguage set = flag.AddComponent<I2.Loc.SetLanguage>();
            set._Language = Languages[i];
            // Btn skipped the null action and registered only the sound, so ApplyLanguage runs
            // after the click sound.
            flag.GetComponent<Button>().onClick.AddListener(set.ApplyLanguage);
            B.Obj("Tick", flag, 0, 0, false);
            localization.flags[i] = flag.GetComponent<Image>();
            // Entries are appended in the same loop as flags[i], pairing each flag image with a
            // sprite named after its language.
            localization.falgSprite.Add(new FlasgsSprite { flagTick = new Sprite { name = "Tick" }, falgIcon = new Sprite { name = Languages[i] } });
        }
        B.Add<Dropdown>("Dropdown", languages, 0, -100).gameObject.AddComponent<I2.Loc.SetLanguageDropdown>();

        // Panels, closed until UiGamaManager opens them.
        GameObject levels = Panel("LevelPanel", canvas);
        ui.levelPanel = levels;
        ui.levelBackButton = Btn("Back", levels, ui.levelBack);
        // There are 40 level buttons, all at the panel's origin, each named after its number. The
        // chosen copy keeps each lambda on its own level, for the same reason as index above.
        for (int level = 1; level <= 40; level++)
        {
            int chosen = level;
            Btn(level.ToString(), levels, () => ui.levelButtonClicked(chosen));
        }
        // All five update panels are built alike. Only the animal one also gets an
        // AnimalShopUpdate, which db1 holds as sUpdate.
        ui.updatePanel = UpdatePanel("UpdatePanel", canvas, ui);
        ui.animalUpdatePanel = UpdatePanel("AnimalUpdatePanel", canvas, ui);
        ui.db1.sUpdate = ui.animalUpdatePanel.AddComponent<AnimalShopUpdate>();
        ui.fruitUpdatePanel = UpdatePanel("FruitUpdatePanel", canvas, ui);
        ui.flowerUpdatePanel = UpdatePanel("FlowerUpdatePanel", canvas, ui);
        ui.grainUpdatePanel = UpdatePanel("GrainUpdatePanel", canvas, ui);
        // Preview videos use the same shop numbers as setShopIndex, 2 to 5. Here
        // ui.fruitShopUnlock is the panel and ui.FruitShopUnlock is the unlock action passed in.
        ui.animalShopPanel = UnlockPanel("AnimalShopPanel", canvas, ui.animalShopUnlock, () => ui.watchPreviewVideo(2));
        ui.fruitShopUnlock = UnlockPanel("FruitShopUnlock", canvas, ui.FruitShopUnlock, () => ui.watchPreviewVideo(3));
        ui.flowerShopUnlockPanel = UnlockPanel("FlowerShopUnlockPanel", canvas, ui.flowerShopUnlock, () => ui.watchPreviewVideo(4));
        ui.grainShopUnlockPanel = UnlockPanel("GrainShopUnlockPanel", canvas, ui.grainShopUnlock, () => ui.watchPreviewVideo(5));
        ui.loadingPanel = Panel("LoadingPanel", canvas);
        ui.loader = B.Add<Image>("Loader", ui.loadingPanel);
        // Both progress images, this loader and the download filler, start at a fill of 0.
        ui.loader.fillAmount = 0;
        ui.welcomePanel = Panel("WelcomePanel", canvas);
        Btn("Close", ui.welcomePanel, ui.closeWelcome);
        ui.exitPanel = Panel("ExitPanel", canvas);
        Btn("Quit", ui.exitPanel, ui.quitGame);
        ui.gemsErrorPopUp = Panel("GemsErrorPopUp", canvas);
        ui.coinsErrorPopUp = Panel("CoinsErrorPopUp", canvas);
        ui.networkErrorPopUp = Panel("NetworkErrorPopUp", canvas);
        ui.rateUsPanel = Panel("RateUsPanel", canvas);
        ui.levelOffers = Panel("LevelOffers", canvas);
        ui.downloadPanel = Panel("DownloadPanel", canvas);
        ui.downloadPercent = B.Add<Text>("Percent", ui.downloadPanel);
        ui.downloadFiller = B.Add<Image>("Filler", ui.downloadPanel);
        ui.downloadFiller.fillAmount = 0;
        Btn("Cancel", ui.downloadPanel, ui.stopDownload);

        // The cross-promotion icon (shown once its game and icon are fetched) and the interstitial ad.
        IconPromoAd promo = B.Add<IconPromoAd>("IconPromo", null, 420, 260);
        promo.JSONTRUE = B.Obj("JSONTRUE", promo.gameObject, 0, 0, false);
        promo.ICON = B.Add<Image>("ICON", promo.JSONTRUE);
        promo.ICONPromoButton = promo.ICON.gameObject.AddComponent<Button>();
        // This listener is added directly rather than through Btn, so the promo icon plays no
        // click sound.
        promo.ICONPromoButton.onClick.AddListener(promo.OpenGame);
        promo.ICONPromoText = B.Add<Text>("ICONPromoText", promo.JSONTRUE, 0, -60);
        B.Add<GameAdds>("GameAdds");
    }

    /// <summary>
    /// Creates an inactive child at the parent's origin, passing false as the last argument to Obj.
    /// </summary>
    static GameObject Panel(string name, GameObject parent) { return B.Obj(name, parent, 0, 0, false); }

    static GameObject UpdatePanel(string name, GameObject parent, UiGamaManager ui)
    {
        GameObject panel = Panel(name, parent);
        Btn("Play", panel, ui.levelNextButton);
        // The lambda reads ui.levelPanel at click time, so it only needs the level panel to be set
        // before any click. It swaps this panel for the level list.
        Btn("Levels", panel, () => { panel.SetActive(false); ui.levelPanel.SetActive(true); });
        return panel;
    }

    static GameObject UnlockPanel(string name, GameObject parent, Action unlock, Action video)
    {
        GameObject panel = Panel(name, parent);
        Btn("Unlock", panel, unlock);
        Btn("Video", panel, video);
        return panel;
    }

    /// <summary>A button (with its image) calling onClick, then the click sound.</summary>
    static GameObject Btn(string name, GameObject parent, Action onClick, float x = 0, float y = 0)
    {
        Button button = B.Add<Button>(name, parent, x, y);
        button.gameObject.AddComponent<Image>();
        // The given System.Action is wrapped in a lambda so it can be added as a UnityAction
        // listener. When the action is null, only the sound listener is added.
        if (onClick != null) button.onClick.AddListener(() => onClick());
        // GameSoundController.instance is looked up on each click, not when the button is built.
        button.onClick.AddListener(() => GameSoundController.instance.buttonClick());
        return button.gameObject;
    }
}
