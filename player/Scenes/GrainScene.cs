// Build scene 5, the grain shop: the shop with its customers, the farm with its plant slots, and the
// popups and panels GrainShopGameManager and its helpers open.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds the grain shop scene builder and its small helpers for backdrop panels, buttons and
/// labels.
/// </summary>
public static class GrainScene
{
    /// <summary>
    /// Every popup in this scene comes from here, and no call passes active, so all of them start
    /// hidden.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        GameObject panel = global::Build.Obj(name, parent, active: active);
        // A full-screen backdrop: taps under an open panel reach the panel, not the farm.
        panel.AddComponent<Image>().rectSize = new Vector2(4000, 4000);
        return panel;
    }

    /// <summary>
    /// Takes a UnityAction, so method groups such as gm.gameStart convert directly. It returns
    /// nothing, so buttons whose object gm keeps are built by hand instead.
    /// </summary>
    static void Button(string name, GameObject parent, UnityAction onClick)
    {
        global::Build.Add<Button>(name, parent).onClick.AddListener(onClick);
    }

    static Text Label(string name, GameObject parent)
    {
        return global::Build.Add<Text>(name, parent);
    }

    /// <summary>
    /// Creates the sound, cameras, manager, database and controllers and links them by field. It
    /// then builds the shop canvas with its customers and panels, the help panels, and the farm
    /// canvas placed 2000 below with its plant slots and unlock popup.
    /// </summary>
    public static void Build()
    {
        global::Build.Bundles(2);
        GameSoundController sound = global::Build.Add<GameSoundController>("GameSoundController");
        // The chain stores one shared one-element clip array in all four fields.
        sound.maleIndicateClip = sound.maleAngryClip = sound.femaleIndicateClip = sound.femaleAngryClip = new[] { new AudioClip() };
        global::Build.Add<Notification>("Notification");
        Camera mainCamera = global::Build.Add<Camera>("Main Camera", tag: "MainCamera");
        Camera secondCamera = global::Build.Add<Camera>("Second Camera", active: false);

        GameObject manager = global::Build.Obj("GameManager");
        GrainShopGameManager gm = manager.AddComponent<GrainShopGameManager>();
        gm.InApp = manager.AddComponent<InApp_NoAds>();
        GameObject database = global::Build.Obj("Database");
        // The connection is added first and handed to db.db directly, so the DBMS does not have to
        // look it up.
        ConnectDBTest connection = database.AddComponent<ConnectDBTest>();
        connection.grainShop = true;
        GrainShopDBMS db = database.AddComponent<GrainShopDBMS>();
        db.db = connection;
        GrainShop shop = global::Build.Add<GrainShop>("GrainShop");
        GrainController grainCtrl = global::Build.Add<GrainController>("GrainController");
        GrainUnlock grainUnlock = global::Build.Add<GrainUnlock>("GrainUnlock");
        GrainLand land = global::Build.Add<GrainLand>("GrainLand");
        GrainGameUI ui = global::Build.Add<GrainGameUI>("GameUI");
        // gm and shop point at each other through gm.grainShop and shop.gmmngr. The DBMS links to
        // the grain controller and the shop, while land and ui read the DBMS.
        gm.db = db; gm.grainShop = shop; gm.grainCtrl = grainCtrl; gm.grainUnlock = grainUnlock;
        gm.mainCamera = mainCamera; gm.secondCamera = secondCamera;
        db.grainCtrl = grainCtrl; db.grainShop = shop;
        shop.db = db; shop.gmmngr = gm;
        grainCtrl.db = db;
        land.db = db;
        ui.gmmngr = gm; ui.db = db;

        // The shop: target popup, clock, score, customers and the level's popups.
        GameObject shopCanvas = global::Build.Obj("ShopCanvas");
        shopCanvas.AddComponent<CanvasGroup>();
        gm.shopCanvas = shopCanvas;
        gm.targetPopUpPanel = global::Build.Obj("TargetPopUp", shopCanvas);
        gm.targetPopUpPanel.AddComponent<CanvasGroup>();
        // The target popup's level and target texts are stored on the DBMS, not on a popup
        // component.
        db.targetLevelText = Label("Level", gm.targetPopUpPanel);
        db.targetCoinsText = Label("Target", gm.targetPopUpPanel);
        Button("Play", gm.targetPopUpPanel, gm.gameStart);
        gm.displayScoreText = Label("Score", shopCanvas);
        gm.oneStarFiller = global::Build.Add<Image>("StarFiller", shopCanvas);
        gm.shopLeveltimeFiller = global::Build.Add<Image>("TimeFiller", shopCanvas);
        ui.totalCoins = Label("TotalCoins", shopCanvas);
        ui.totalGems = Label("TotalGems", shopCanvas);
        gm.pausePopUp = Panel("PausePopUp", shopCanvas);
        // Built from Obj plus AddComponent because gm.pauseButton needs the GameObject and the
        // Button helper returns nothing. The click shows the pause popup, then pauses time.
        gm.pauseButton = global::Build.Obj("PauseButton", shopCanvas);
        gm.pauseButton.AddComponent<Button>().onClick.AddListener(() => { gm.pausePopUp.SetActive(true); gm.pauseGameTime(); });
        Button("Resume", gm.pausePopUp, () => { gm.pausePopUp.SetActive(false); gm.resumeGameTime(); });
        Button("Home", gm.pausePopUp, gm.homeButton);
        Button("Restart", gm.pausePopUp, gm.reload);
        // Same pattern as the pause button, since gm.jumpToFarmButton holds a GameObject and the
        // farm help icon later hangs under it.
        gm.jumpToFarmButton = global::Build.Obj("JumpToFarm", shopCanvas);
        gm.jumpToFarmButton.AddComponent<Button>().onClick.AddListener(gm.jumpToFarm);

        GameObject moving = global::Build.Obj("Customers", shopCanvas);
        shop.customerMovingParent = moving;
        shop.customerWaitingParent = global::Build.Obj("Seated", shopCanvas);
        // Customers enter at x -700 or 700 and sit at x -300, 300 or -100, all at y 115, so the
        // third seat lies between the other two.
        shop.createPositions = new[] { new Vector2(-700, 115), new Vector2(700, 115) };
        shop.seatPositions = new[] { new Vector2(-300, 115), new Vector2(300, 115), new Vector2(-100, 115) };
        // Three customers fill three seats. Tags alternate M, FM, M by index, and sprite ids
        // alternate GrainCustomer1, GrainCustomer2, GrainCustomer1.
        shop.customers = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GrainCustomerController cus = global::Build.Add<GrainCustomerController>("Customer" + i, moving, active: false, tag: i % 2 == 0 ? "M" : "FM");
            cus.gameObject.AddComponent<Image>();
            cus.gameObject.AddComponent<AudioSource>();
            cus.spriteId = "GrainCustomer" + (i % 2 + 1);
            cus.grainShop = shop; cus.gmmngr = gm;
            cus.customerTimer = global::Build.Add<Slider>("Timer", cus.gameObject);
            cus.customerWishBox = global::Build.Obj("WishBox", cus.gameObject, 0, 120, false);
            cus.customerWishBox.AddComponent<Image>();
            GameObject[] wishes = new GameObject[3];
            for (int n = 0; n < 3; n++)
            {
                wishes[n] = global::Build.Obj(new[] { "One", "Two", "Three" }[n], cus.customerWishBox, active: false);
                // Wish n holds n + 1 images placed at x p * 40 from 0, so Three's products sit at
                // 0, 40 and 80 and are not centered.
                for (int p = 0; p <= n; p++) global::Build.Add<Image>("Product" + p, wishes[n], p * 40);
            }
            cus.singleProduct = wishes[0]; cus.twoProduct = wishes[1]; cus.threeProduct = wishes[2];
            shop.customers[i] = cus.gameObject;
        }

        // Use calls the gm bonus and No calls only gm.closePopUp, while each purchase panel's
        // Close hides its own panel.
        gm.cus3AddPanel = Panel("Cus3AddPanel", shopCanvas);
        GameObject box = global::Build.Obj("Box", gm.cus3AddPanel);
        gm.threeCustomerCount = Label("Count", box);
        Button("Use", box, gm.Add3Customers);
        Button("No", box, gm.closePopUp);
        gm.purchaseCustomersPanel = Panel("PurchaseCustomersPanel", shopCanvas);
        Button("Buy", gm.purchaseCustomersPanel, gm.purchaseCustomers);
        Button("Close", gm.purchaseCustomersPanel, () => gm.purchaseCustomersPanel.SetActive(false));
        gm.add30secPanel = Panel("Add30SecPanel", shopCanvas);
        box = global::Build.Obj("Box", gm.add30secPanel);
        gm.timeBonusCount = Label("Count", box);
        Button("Use", box, gm.add30Seconds);
        Button("No", box, gm.closePopUp);
        gm.purchaseTimePanel = Panel("PurchaseTimePanel", shopCanvas);
        Button("Buy", gm.purchaseTimePanel, gm.purchseTime);
        Button("Close", gm.purchaseTimePanel, () => gm.purchaseTimePanel.SetActive(false));

        // Both result panels are hidden backdrops, and the stars inside, Star1 to Star3, are
        // hidden too.
        ui.levelCompletePanel = Panel("LevelComplete", shopCanvas);
        ui.stars = new GameObject[3];
        for (int i = 0; i < 3; i++) ui.stars[i] = global::Build.Obj("Star" + (i + 1), ui.levelCompletePanel, active: false);
        Button("Next", ui.levelCompletePanel, gm.nextButtonClicked);
        Button("Replay", ui.levelCompletePanel, gm.reload);
        Button("Home", ui.levelCompletePanel, gm.homeButton);
        ui.levelFailedPanel = Panel("LevelFailed", shopCanvas);
        Button("Next", ui.levelFailedPanel, gm.levelFailedNextButton);
        Button("Replay", ui.levelFailedPanel, gm.reload);
        Button("Home", ui.levelFailedPanel, gm.homeButton);
        // The gained-coins text sits on the shop canvas, not inside the complete panel.
        ui.gainedCoinsText = Label("GainedCoins", shopCanvas);

        gm.updatePanel = Panel("UpdatePanel", shopCanvas);
        gm.informationTitleText = Label("Title", gm.updatePanel);
        gm.newUpdateImage = global::Build.Add<Image>("Image", gm.updatePanel);
        gm.reqCoins = Label("Coins", gm.updatePanel);
        gm.reqGems = Label("Gems", gm.updatePanel);
        Button("Update", gm.updatePanel, gm.updateItem);
        Button("Close", gm.updatePanel, () => gm.updatePanel.SetActive(false));
        // The done panel and the two error popups get a backdrop but no button in this builder.
        gm.donePanel = Panel("DonePanel", shopCanvas);
        gm.gemsErrorPopup = Panel("GemsErrorPopup", shopCanvas);
        gm.coinsErrorPopup = Panel("CoinsErrorPopup", shopCanvas);

        // The helps of levels 1, 3, 5, 7 and 10, each closed by its Close button.
        GameObject Help(string name) { GameObject help = Panel(name, shopCanvas); Button("Close", help, grainUnlock.closeHelpWindow); return help; }
        grainUnlock.wheatHelp = Help("WheatHelp");
        grainUnlock.sunflowerHelp = Help("SunflowerHelp");
        grainUnlock.sauceHelp = Help("SauceHelp");
        grainUnlock.coffeeHelp = Help("CoffeeHelp");
        grainUnlock.popcornHelp = Help("PopcornHelp");
        // helpIcons holds two hidden icons in fixed order: index 0 on the shop canvas and index 1
        // under the jump-to-farm button.
        grainUnlock.helpIcons = new[] { global::Build.Obj("ShopHelpIcon", shopCanvas, active: false), global::Build.Obj("FarmHelpIcon", gm.jumpToFarmButton, active: false) };

        gm.table = global::Build.Obj("Table", shopCanvas);
        // The loading panel has no parent canvas and starts hidden.
        gm.logoLodingPanel = global::Build.Obj("LoadingPanel", null, active: false);
        gm.loader = global::Build.Add<Image>("Loader", gm.logoLodingPanel);

        // The farm: four plant slots per grain, each a lock to tap and a plant shown once unlocked.
        GameObject farm = global::Build.Obj("GrainCanvas", null, 0, -2000);
        // The farm canvas sits at y -2000, away from the shop, and its CanvasGroup stops its UI
        // elements from catching raycasts.
        farm.AddComponent<CanvasGroup>().blocksRaycasts = false;
        gm.grainCanvas = farm;
        gm.farmLevelTimeFiller = global::Build.Add<Image>("TimeFiller", farm);
        // The jump-to-shop button's object is kept nowhere; only its listener to gm.jumpToShop is
        // wired.
        Button("JumpToShop", farm, gm.jumpToShop);
        string[] grains = { "WSeeds", "SSeeds", "CSeeds", "CoSeeds" };
        // Four grains with four slots each put 16 slots into plantSlots, in row order. Row g is at
        // y 300 - 200g (300, 100, -100, -300), and slot id sits at x -300 + 200id (-300, -100,
        // 100, 300).
        for (int g = 0; g < grains.Length; g++)
        {
            GameObject row = global::Build.Obj(grains[g], farm, 0, 300 - g * 200);
            for (int id = 0; id < 4; id++)
            {
                GameObject plant = global::Build.Obj("Plant" + id, row, -300 + id * 200, 0, false);
                plant.AddComponent<SpriteRenderer>();
                // The lock and its hidden plant share the same x. The lock gets a 150 by 150
                // collider and records the row name, such as "WSeeds", the slot id from 0 to 3,
                // and its plant.
                GrainTreeUnlock slot = global::Build.Add<GrainTreeUnlock>("Lock" + id, row, -300 + id * 200);
                slot.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(150, 150);
                slot.plantName = grains[g];
                slot.plantId = id;
                slot.plant = plant;
                grainCtrl.plantSlots.Add(slot);
            }
        }
        // The unlock popup lives on the farm canvas. Its Unlock button calls land.unlockPlant, and
        // Close only hides the popup.
        land.unlockPopup = Panel("UnlockPopup", farm);
        land.reqCoinsText = Label("Coins", land.unlockPopup);
        land.reqGemsText = Label("Gems", land.unlockPopup);
        Button("Unlock", land.unlockPopup, land.unlockPlant);
        Button("Close", land.unlockPopup, () => land.unlockPopup.SetActive(false));
    }
}
