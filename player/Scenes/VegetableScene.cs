// Build scene 1, the vegetable shop: the farm with its plots and popups, the shop with its counter, machines,
// tables and customers, and the level's popups. Creation order is script execution order: the singletons that
// DatabaseManagement.Start uses (SeedsGrowing sets its instance in Start) come before it.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = global::Build;

/// <summary>
/// Builds scene 1 from Build, which first creates and links the managers. It links the
/// DatabaseManagement to its connection and MachineController, and the Gamemanager to the database,
/// the UI and both cameras. It then runs BuildFarm, BuildShop (which calls BuildMachines) and
/// BuildPopups, each filling fields on the managers it is given. Small helpers make the repeated
/// parts: a button with one listener, a hidden popup with an optional close button, a hidden
/// non-clickable text hint, and an ItemDrag drop slot with effect and plate children. Slots returns
/// four serving slots with lock markers, all starting taken.
/// </summary>
public static class VegetableScene
{
    /// <summary>
    /// The order sets each seeding button's x, from -250 up to 250. Each name is also passed as the
    /// sixth argument to Add.
    /// </summary>
    static readonly string[] Crops = { "Tomato", "Carrot", "Brinjal", "Corn", "Potato", "Cucumber" };

    public static void Build()
    {
        B.Bundles(0);
        Camera farmCamera = B.Add<Camera>("Main Camera", tag: "MainCamera");
        // The shop camera starts inactive under the same tag. Gamemanager keeps the farm camera as
        // a GameObject and the shop camera as a Camera.
        Camera shopCamera = B.Add<Camera>("Shop Camera", active: false, tag: "MainCamera");
        B.Add<GameSoundController>("Sound");
        GameObject services = B.Obj("Services");
        services.AddComponent<Notification>();
        services.AddComponent<MoreGames>();
        Gamemanager gm = B.Add<Gamemanager>("GameManager");
        gm.InApp = gm.gameObject.AddComponent<InApp_NoAds>();
        gm.nativeAdds = services.AddComponent<NativeAdds>();
        B.Add<SeedsGrowing>("SeedsGrowing");
        B.Add<SeedManager>("SeedManager").emptyLand = new Sprite { name = "EmptyLand" };
        B.Add<FarmSpriteController>("FarmSprites");
        FarmGameUI ui = B.Add<FarmGameUI>("UI");
        UnlockTable unlock = B.Add<UnlockTable>("Unlocks");
        MachineController mc = B.Add<MachineController>("MachineController");
        GameObject database = B.Obj("Database");
        database.AddComponent<ConnectDBTest>().farmingShop = true;
        // db.db is fetched with GetComponent from the same object, so it is the ConnectDBTest with
        // farmingShop set just above.
        DatabaseManagement db = database.AddComponent<DatabaseManagement>();
        db.db = database.GetComponent<ConnectDBTest>();
        db.machineCntrl = mc;
        gm.db = db;
        gm.farUi = ui;
        gm.mainCamera = farmCamera.gameObject;
        gm.secondCamera = shopCamera;

        // The popups parent sits at x 3000, away from both the farm and the shop.
        GameObject popups = B.Obj("Popups", null, 3000, 0);
        BuildFarm(gm, db, unlock, popups);
        BuildShop(gm, db, ui, unlock, mc);
        // The order matters: BuildPopups uses gm.shopCanvas, which BuildShop sets, and gm.db,
        // which was set above.
        BuildPopups(gm, ui, unlock, popups);
    }

    static Button Btn(string name, GameObject parent, UnityAction action, float x = 0, float y = 0, bool active = true)
    {
        Button button = B.Add<Button>(name, parent, x, y, active);
        // Method groups such as gm.jumpToShop, and the lambdas, convert to UnityAction here.
        button.onClick.AddListener(action);
        return button;
    }

    static GameObject Popup(string name, GameObject parent, string close = "Close")
    {
        GameObject popup = B.Obj(name, parent, 0, 0, false);
        // With close set to null, no closing button is added, and the caller adds its own buttons.
        // Error popups pass "Ok" as the name instead.
        if (close != null) Btn(close, popup, () => popup.SetActive(false));
        return popup;
    }

    static GameObject Hint(string name, GameObject parent)
    {
        GameObject hint = B.Obj(name, parent, 0, 0, false);
        // raycastTarget is turned off so the hint's text does not take pointer events.
        B.Add<Text>("Text", hint).raycastTarget = false;
        return hint;
    }

    static ItemDrag Place(string name, GameObject parent, float x, float y)
    {
        ItemDrag item = B.Add<ItemDrag>(name, parent, x, y);
        // The slot's CanvasGroup blocks no raycasts.
        item.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
        B.Add<ParticleSystem>("Fx", item.gameObject);
        item.plate = B.Add<Image>("Plate", item.gameObject).gameObject;
        return item;
    }

    // The farm (y 250 to 650): six plots in the plot order of FarmingDB's Fields rows.
    static void BuildFarm(Gamemanager gm, DatabaseManagement db, UnlockTable unlock, GameObject popups)
    {
        GameObject farm = B.Obj("Farm");
        farm.AddComponent<CanvasGroup>().blocksRaycasts = false;
        gm.farmCanvas = farm;
        FieldPlacing fields = B.Add<FieldPlacing>("Fields", farm);
        fields.db = db;
        fields.field_Unlock_Gems = 5;
        db.fieldsPlace = fields;
        gm.fieldPlacingObject = fields;
        for (int i = 0; i < 6; i++)
        {
            // x cycles -300, 0, 300 and the first three plots sit at y 500, the rest at 300. So F1
            // is at (-300, 500) and F4 at (-300, 300). Every plot starts inactive.
            FarmingLand plot = B.Add<FarmingLand>("F" + (i + 1), fields.gameObject, -300 + 300 * (i % 3), i < 3 ? 500 : 300, false);
            plot.gameObject.AddComponent<SpriteRenderer>();
            plot.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(200, 120);
            plot.gameObject.AddComponent<AudioSource>();
            plot.unlockLandSprite = new Sprite { name = "UnlockedLand" };
            plot.popUpOffset = new Vector2(0, 120);
            B.Add<Animator>("Ready", plot.gameObject, 0, 0, false);
            GameObject cut = B.Obj("Cut", plot.gameObject);
            B.Add<Animator>("Effect1", cut, 0, 0, false);
            B.Add<Animator>("Effect2", cut, 0, 0, false);
            GameObject crop = B.Add<Animator>("Crop", plot.gameObject, 0, 60, false).gameObject;
            B.Add<SpriteRenderer>("A", crop);
            B.Add<SpriteRenderer>("B", crop);
            // Plots are added in order F1 to F6, matching the Fields row order described above.
            fields.allFieldObjects.Add(plot.gameObject);
        }

        gm.seedingPopUp = B.Obj("SeedingPopUp", farm, 0, 0, false);
        for (int i = 0; i < Crops.Length; i++)
        {
            GameObject seed = B.Add<Seeding>(Crops[i], gm.seedingPopUp, -250 + 100 * i, 0, true, Crops[i]).gameObject;
            seed.AddComponent<CanvasGroup>();
            seed.AddComponent<Image>().rectSize = new Vector2(80, 80);
        }
        gm.sickelPopUp = B.Obj("SicklePopUp", farm, 0, 0, false);
        GameObject sickle = B.Add<Sickle>("Sickle", gm.sickelPopUp, 0, 100).gameObject;
        sickle.AddComponent<CanvasGroup>();
        sickle.AddComponent<Image>().rectSize = new Vector2(60, 60);
        CropStatus status = B.Add<CropStatus>("CropStatus", farm, 0, 0, false);
        // The status bar's Slider is on its own object, and its time text does not take raycasts.
        status.filler = status.gameObject.AddComponent<Slider>();
        status.timeLeftText = B.Add<Text>("Time", status.gameObject);
        status.timeLeftText.raycastTarget = false;
        gm.cropStatusBar = status.gameObject;

        gm.unlockLandPopUp = Popup("UnlockLandPopUp", farm);
        // The unlock button calls fields.unlockField and then hides the popup.
        Btn("Unlock", gm.unlockLandPopUp, () => { fields.unlockField(); gm.unlockLandPopUp.SetActive(false); });
        // One error popup, with an Ok button, is shared by Gamemanager and FieldPlacing.
        gm.gemsErrorPopup = fields.gemsErrorPopUp = Popup("GemsError", popups, "Ok");
        gm.sickelCutAnimation = B.Obj("SickleCut", farm);
        B.Obj("Glow", gm.sickelCutAnimation, 0, 0, false);
        B.Obj("Hand", gm.sickelCutAnimation, 0, 0, false);
        gm.jumpToShopButton = Btn("JumpToShop", farm, gm.jumpToShop, 500, 650).gameObject;
        gm.farmLevelTimeFiller = B.Add<Image>("TimeFiller", farm, 0, 700);
        unlock.farmHelpIcons = new[] { Hint("Hint0", farm), Hint("Hint1", farm) };
    }

    // The shop (y below 0): tables and customers, the counter, the machines and their serving slots, the HUD.
    static void BuildShop(Gamemanager gm, DatabaseManagement db, FarmGameUI ui, UnlockTable unlock, MachineController mc)
    {
        GameObject shop = B.Obj("Shop");
        shop.AddComponent<CanvasGroup>();
        gm.shopCanvas = shop;

        ShopTable table = B.Add<ShopTable>("ShopTable", shop);
        table.db = db;
        table.customerSpeed = 400;
        db.shopTable = table;
        unlock.shopTable = table;
        table.createPositions = new[] { new Vector2(-800, 0), new Vector2(800, 0) };
        GameObject tables = B.Obj("Tables", shop, 0, -100);
        table.customerMovingParent = B.Obj("Walk", shop, 0, -100);
        table.customerWaitingParent = B.Obj("Seated", shop, 0, -100);
        // Seats alternate sides going outwards: table 1 at -90, table 2 at 90, table 3 at -270,
        // and so on up to ±450.
        float[] seatX = { -90, 90, -270, 270, -450, 450 };
        table.tables = new GameObject[6];
        table.customers = new GameObject[6];
        // Every seat starts free. noOfCustomerFree starts all false, the C# default for bool.
        table.noOfSeatsFree = new[] { true, true, true, true, true, true };
        table.noOfCustomerFree = new bool[6];
        for (int i = 0; i < 6; i++)
        {
            table.tables[i] = B.Obj("Table" + (i + 1), tables, seatX[i], 0, false);
            CustomerController customer = B.Add<CustomerController>("Customer" + (i + 1), table.customerMovingParent, 0, 0, false);
            customer.gameObject.AddComponent<Image>().rectSize = new Vector2(120, 160);
            // ProductPanel gets a back-reference to the customer on the same object.
            customer.gameObject.AddComponent<ProductPanel>().customer = customer;
            customer.gameObject.AddComponent<AudioSource>();
            customer.shop = table;
            customer.gmmngr = gm;
            customer.customerWishBox = B.Add<Image>("Wish", customer.gameObject, 0, 120, false).gameObject;
            customer.singleProduct = B.Obj("One", customer.customerWishBox, 0, 0, false);
            customer.twoProduct = B.Obj("Two", customer.customerWishBox, 0, 0, false);
            customer.threeProduct = B.Obj("Three", customer.customerWishBox, 0, 0, false);
            // Over p = 0 to 2, the one-product box gets one image. The two-product box gets images
            // at -30 and 30, and the three-product box gets images at -60, 0 and 60.
            for (int p = 0; p < 3; p++)
            {
                if (p < 1) B.Add<Image>("P1", customer.singleProduct);
                if (p < 2) B.Add<Image>("P" + (p + 1), customer.twoProduct, -30 + 60 * p, 0);
                B.Add<Image>("P" + (p + 1), customer.threeProduct, -60 + 60 * p, 0);
            }
            customer.customerTimer = B.Add<Slider>("Patience", customer.gameObject, 0, -90);
            table.customers[i] = customer.gameObject;
        }
        GameObject coin = B.Add<CoinsCollect>("CoinPrefab", shop, 0, 0, false).gameObject;
        coin.AddComponent<AudioSource>();
        table.coinsPrefab = coin;
        gm.coinsParent = B.Obj("Coins", shop);

        ProductPlacing counter = B.Add<ProductPlacing>("Counter", shop, 0, -350);
        counter.db = db;
        db.productPlacing = counter;
        // There are eight counter slots, from x -560 to 560 in steps of 160. Their bool flags all
        // start false.
        counter.productPlaces = new GameObject[8];
        counter.noOfFreePlacePositions = new bool[8];
        for (int i = 0; i < 8; i++) counter.productPlaces[i] = Place("Slot" + (i + 1), counter.gameObject, -560 + 160 * i, 0).gameObject;
        // This runs after the counter exists and after table.customers is filled, so every
        // customer gets the same ProductPlacing.
        foreach (GameObject customer in table.customers) customer.GetComponent<CustomerController>().prdCtrl = counter;

        BuildMachines(shop, mc);

        gm.displayScoreText = B.Add<Text>("Score", shop, -500, -900);
        gm.oneStarFiller = B.Add<Image>("StarFiller", shop, -300, -900);
        gm.oneStarFiller.fillAmount = 0;
        gm.shopLeveltimeFiller = B.Add<Image>("TimeFiller", shop, 0, -900);
        // One Text object is assigned to both Gamemanager and FarmGameUI for coins, and the same
        // is done for gems on the next line.
        gm.totalCoinsText = ui.totalCoins = B.Add<Text>("CoinsText", shop, 300, -900);
        gm.totalGemsText = ui.totalGems = B.Add<Text>("GemsText", shop, 500, -900);
        // A lambda is used because gm.pausePopUp is still unset here and is assigned in
        // BuildPopups. It is read only when the button is clicked.
        gm.pauseButton = Btn("Pause", shop, () => { gm.pausePopUp.SetActive(true); gm.pauseGameTime(); }, -650, -950).gameObject;
        gm.jumpToFarmButton = Btn("JumpToFarm", shop, gm.jumpToFarm, 650, -950).gameObject;
        Btn("StorageButton", shop, gm.storageButtn, 650, -1000);
        gm.storageSlidingAnimator = B.Add<Animator>("Storage", shop, 650, -1100);
        GameObject hints = B.Obj("Hints", shop);
        // There are nine shop hints, named Hint0 to Hint8, under one Hints object.
        unlock.helpIcons = new GameObject[9];
        for (int i = 0; i < 9; i++) unlock.helpIcons[i] = Hint("Hint" + i, hints);
    }

    // Machines in the Machines table's order (juice mixer, fries, popcorn, corn peeler), each with four serving slots
    // and their locks; the capacity of the machine's status opens the first slots.
    static void BuildMachines(GameObject shop, MachineController mc)
    {
        GameObject machines = B.Obj("Machines", shop, 0, -600);
        mc.fullJMachine = B.Add<Image>("JuiceMixer", machines, -500, 0, false).gameObject;
        // The mixer itself is active inside the inactive JuiceMixer holder.
        Machines mixer = B.Add<Machines>("Mixer", mc.fullJMachine, 0, 0, true, "JMachine");
        mixer.gameObject.AddComponent<Image>();
        mc.mixerAnimator = mixer.gameObject.AddComponent<Animator>();
        // The mixer's pouring clip, played when a juice's bool goes off, ends by filling a glass.
        foreach (string juice in new[] { "Tomato", "Carrot", "Cucumber" })
            mc.mixerAnimator.clipEvents.Add(new Animator.ClipEvent { parameter = juice, value = false, time = 1f, method = "machineAnimationComplete" });
        mc.jMachine = mixer.gameObject;
        // The machine x values -500, -150, 200 and 550 match the Slots calls below, so each group
        // of slots lines up under its machine.
        mc.fMachine = MachineObject("FriesMachine", machines, -150, "FMachine");
        mc.cMachine = MachineObject("PopcornMachine", machines, 200, "CMachine");
        GameObject peeler = B.Obj("CornPeeler", machines, 550, 0);
        mc.cpMachines = new GameObject[4];
        // The four peelers all sit at the CornPeeler holder's origin, each with the CPMachine
        // argument.
        for (int i = 0; i < 4; i++) mc.cpMachines[i] = MachineObject("Peeler" + i, peeler, 0, "CPMachine");
        mc.fFriesParticles = Effects("FriesFx", machines);
        mc.popCornParticles = Effects("PopcornFx", machines);

        // The out arguments write the taken flags and lock objects straight into
        // MachineController's fields.
        mc.totalJuiceGlasses = Slots("Glass", machines, -500, out mc.freeJuiceGlasses, out mc.juiceGlassLocks);
        mc.totalFries = Slots("Fries", machines, -150, out mc.freeFries, out mc.ffriesLocks);
        mc.totalPopCorns = Slots("Popcorn", machines, 200, out mc.freePopCorns, out mc.popcornLocks);
        mc.totalCornBowls = Slots("Bowl", machines, 550, out mc.freeCornBowls, out mc.cBowlLocks);
    }

    static GameObject MachineObject(string name, GameObject parent, float x, string tag)
    {
        GameObject machine = B.Add<Machines>(name, parent, x, 0, false, tag).gameObject;
        machine.AddComponent<Image>();
        machine.AddComponent<Animator>();
        return machine;
    }

    static GameObject Effects(string name, GameObject parent)
    {
        GameObject effects = B.Obj(name, parent);
        // Each effects holder gets three inactive children.
        for (int i = 0; i < 3; i++) B.Obj("Fx" + i, effects, 0, 0, false);
        return effects;
    }

    static GameObject[] Slots(string name, GameObject parent, float x, out bool[] taken, out GameObject[] locks)
    {
        var slots = new GameObject[4];
        // All four slots start taken. For x -500, the slots and their locks sit at -620, -540,
        // -460 and -380, at y -150.
        taken = new[] { true, true, true, true };
        locks = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            slots[i] = Place(name + (i + 1), parent, x - 120 + 80 * i, -150).gameObject;
            locks[i] = B.Obj(name + "Lock" + (i + 1), parent, x - 120 + 80 * i, -150);
        }
        return slots;
    }

    // The level's popups, away from the farm and the shop.
    static void BuildPopups(Gamemanager gm, FarmGameUI ui, UnlockTable unlock, GameObject popups)
    {
        TargetPopUP target = B.Add<TargetPopUP>("Target", popups, 0, 0, false);
        target.gameObject.AddComponent<CanvasGroup>();
        target.levelText = B.Add<Text>("Level", target.gameObject);
        target.targetText = B.Add<Text>("TargetCoins", target.gameObject);
        Btn("Play", target.gameObject, gm.gameStart);
        ui.targetPopUp = target.gameObject;
        // gm.db was set in Build before this runs, so the target script reaches DatabaseManagement
        // through it.
        gm.db.targetPopUpScript = target;

        unlock.unlockItemName.Add("Table");
        // helpLevels and helpTexts both have seven entries and pair by index. For example, level 3
        // pairs with the tomato juice text.
        unlock.helpLevels = new[] { 1, 3, 5, 7, 9, 11, 13 };
        unlock.helpTexts = new[]
        {
            "Grow vegetables on the farm and serve them to your customers.",
            "Drop tomatoes into the juice mixer to make tomato juice.",
            "Drop potatoes into the fries machine to make french fries.",
            "Drop corn into the corn peeler to make corn bowls.",
            "Drop corn bowls into the popcorn machine to make popcorn.",
            "Drop cucumbers into the juice mixer to make cucumber juice.",
            "Drop carrots into the juice mixer to make carrot juice.",
        };
        // Popup adds no close button here, so this panel's Close button calls
        // unlock.closeHelpWindow instead.
        unlock.helpPanel = Popup("Help", popups, null);
        unlock.helpText = B.Add<Text>("Text", unlock.helpPanel);
        Btn("Close", unlock.helpPanel, unlock.closeHelpWindow);

        gm.pausePopUp = Popup("Pause", popups, null);
        // Resume undoes the Pause button: it hides the popup and then resumes game time.
        Btn("Resume", gm.pausePopUp, () => { gm.pausePopUp.SetActive(false); gm.resumeGameTime(); });
        Btn("Home", gm.pausePopUp, gm.homeButton);

        gm.cus3AddPanel = Popup("Add3Customers", popups, null);
        // Each count text sits inside a Box child of its panel.
        gm.threeCustomerCount = B.Add<Text>("Count", B.Obj("Box", gm.cus3AddPanel));
        Btn("Use", gm.cus3AddPanel, gm.Add3Customers);
        Btn("No", gm.cus3AddPanel, gm.closePopUp);
        gm.purchaseCustomersPanel = Popup("PurchaseCustomers", popups);
        Btn("Buy", gm.purchaseCustomersPanel, gm.purchaseCustomers);
        gm.add30secPanel = Popup("Add30Seconds", popups, null);
        gm.timeBonusCount = B.Add<Text>("Count", B.Obj("Box", gm.add30secPanel));
        Btn("Use", gm.add30secPanel, gm.add30Seconds);
        Btn("No", gm.add30secPanel, gm.closePopUp);
        gm.purchaseTimePanel = Popup("PurchaseTime", popups);
        Btn("Buy", gm.purchaseTimePanel, gm.purchseTime);

        ui.levelSuccessPanel = Popup("LevelSuccess", popups, null);
        GameObject stars = B.Obj("Stars", ui.levelSuccessPanel);
        ui.stars = new[] { B.Obj("Star1", stars), B.Obj("Star2", stars), B.Obj("Star3", stars) };
        ui.gainedCoinsText = B.Add<Text>("Coins", ui.levelSuccessPanel);
        Btn("Next", ui.levelSuccessPanel, gm.nextButtonClicked);
        Btn("Replay", ui.levelSuccessPanel, gm.reload);
        Btn("Home", ui.levelSuccessPanel, gm.homeButton);
        ui.levelFailedPanel = Popup("LevelFailed", popups, null);
        Btn("Retry", ui.levelFailedPanel, gm.reload);
        Btn("Levels", ui.levelFailedPanel, gm.levelFailedNextButton);
        Btn("Home", ui.levelFailedPanel, gm.homeButton);

        gm.updatePanel = Popup("Update", popups);
        gm.informationTitleText = B.Add<Text>("Title", gm.updatePanel);
        gm.fx = B.Obj("Fx", gm.updatePanel);
        gm.newUpdateImage = B.Add<Image>("Image", gm.updatePanel);
        gm.reqCoins = B.Add<Text>("Coins", gm.updatePanel);
        gm.reqGems = B.Add<Text>("Gems", gm.updatePanel);
        Btn("Upgrade", gm.updatePanel, gm.updateItem);
        gm.donePanel = Popup("Done", popups);
        gm.coinsErrorPopup = Popup("CoinsError", popups, "Ok");
        gm.increaseStorageCapacityPopup = Popup("StorageFull", popups, "Ok");

        gm.gemsPanel = Popup("GemsStore", popups);
        Btn("Gems10", gm.gemsPanel, () => gm.gemsButtonclick(10));
        Btn("Gems50", gm.gemsPanel, () => gm.gemsButtonclick(50));
        gm.coinsPanel = Popup("CoinsStore", popups);
        Btn("Coins500", gm.coinsPanel, () => gm.coinsButtonclick(500));
        Btn("Coins2000", gm.coinsPanel, () => gm.coinsButtonclick(2000));
        // These store buttons go on the shop canvas at the x positions of the gems and coins
        // texts, 50 lower.
        Btn("AddGems", gm.shopCanvas, () => gm.gemsPanel.SetActive(true), 500, -950);
        Btn("AddCoins", gm.shopCanvas, () => gm.coinsPanel.SetActive(true), 300, -950);

        // The loading panel and its loader start hidden under the popups parent.
        gm.logoLodingPanel = B.Obj("Loading", popups, 0, 0, false);
        gm.loader = B.Add<Image>("Loader", gm.logoLodingPanel);
    }
}
