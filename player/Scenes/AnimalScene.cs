// Build scene 2, the animal shop: the farm (cows, hens, sheep, the fish pond and their popups), the shop
// (tables of produce, machines, seats and customers) and the panels of the level loop.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Builds build scene 2 in code and wires the references its scripts expect, in place of a saved
/// scene. Build first makes the services, the two cameras and the controller objects, then links
/// the controllers to one another and fills their sprite tables. After that it lays out the farm,
/// its popups, the shop canvas with tables, machines and customers, the help screens and the
/// level-end panels. Buttons get their actions through listeners added at run time. Small helpers
/// at the end make the shapes that repeat: sprite triples, pasture spots, popups, buttons, rows,
/// orders and help panels.
/// </summary>
public static class AnimalScene
{
    public static void Build()
    {
        // Pack 0 only makes sure the AssetBundleManager exists, created with four empty slots when
        // missing; Bundles returns before loading any shop pack.
        B.Bundles(0);
        GameObject services = B.Obj("Services");
        services.AddComponent<Notification>();
        services.AddComponent<MoreGames>();
        GameSoundController sound = B.Add<GameSoundController>("Sound");
        // All four voice fields share one array of one clip, so none of them is empty.
        sound.maleIndicateClip = sound.maleAngryClip = sound.femaleIndicateClip = sound.femaleAngryClip = new[] { new AudioClip() };
        ConnectDBTest connect = B.Add<ConnectDBTest>("Database");
        connect.animalShop = true;
        // Both cameras carry the MainCamera tag. The farm camera starts inactive and the shop
        // camera active, so play begins in the shop; the JumpToFarm listener swaps them.
        Camera farmCamera = B.Add<Camera>("Farm Camera", null, 0, 0, false, "MainCamera");
        Camera shopCamera = B.Add<Camera>("Shop Camera", null, 0, 2000, true, "MainCamera");

        AnimalShopGamemanager gm = B.Add<AnimalShopGamemanager>("GameManager");
        // The no-ads component sits on the GameManager object itself, and gm reaches it through
        // gm.InApp.
        InApp_NoAds inApp = gm.gameObject.AddComponent<InApp_NoAds>();
        AnimalShopDBMS dbms = B.Add<AnimalShopDBMS>("DBMS");
        AnimalController anmlCtrl = B.Add<AnimalController>("Farm");
        AnimalUnlock unlock = B.Add<AnimalUnlock>("Unlock");
        AnimalSpriteController sprites = B.Add<AnimalSpriteController>("Sprites");
        ProductController products = B.Add<ProductController>("Products");
        AnimalPriceController prices = B.Add<AnimalPriceController>("Prices");
        AnimalMachineController machines = B.Add<AnimalMachineController>("Machines");
        AnimalShop shop = B.Add<AnimalShop>("CustomerSpawner");
        AnimalGameUI ui = B.Add<AnimalGameUI>("GameUI");

        // The DBMS is the hub: it holds the database connection and the unlock, price, product,
        // animal and shop controllers, while the game manager and the UI each link to it.
        gm.db = dbms; gm.animalShop = shop; gm.anmlCtrl = anmlCtrl; gm.anmlUnlock = unlock; gm.InApp = inApp;
        gm.mainCamera = farmCamera; gm.secondCamera = shopCamera;
        dbms.db = connect; dbms.animalCtrl = anmlCtrl; dbms.animalPrice = prices;
        dbms.prdctCtrl = products; dbms.animalUnlock = unlock; dbms.anmlShop = shop;
        anmlCtrl.db = dbms;
        ui.gm = gm; ui.db = dbms;
        // The order of the table is fixed: the ten names take indices 0 to 9, then MSM0 to MSM3
        // take 10 to 13, ICM0 to ICM3 take 14 to 17, and SM0 to SM3 take 18 to 21, 22 sprites in
        // all.
        string[] spriteNames = { "Milk", "Egg", "Wool", "Fish", "VBowl", "CBowl", "MBowl", "SBowl", "BBowl", "FC" };
        sprites.sprites = spriteNames.Concat(new[] { "MSM", "ICM", "SM" }.SelectMany(m => Enumerable.Range(0, 4).Select(i => m + i)))
            .Select(n => new Sprite { name = n }).ToArray();
        // Every States field gets three sprites named after the key, such as Cow0, Cow1 and Cow2.
        gm.cowSprites = States("Cow"); gm.TPlacingSprites = States("TPlacing"); gm.milkShakeSprite = States("MilkShake");
        gm.glassSprite = States("Glass"); gm.mangoSprite = States("Mango"); gm.strawberrySprites = States("Strawberry");
        gm.blueberrySprites = States("Blueberry"); gm.iceMachineSprites = States("IceCream"); gm.coneSprites = States("Cone");
        gm.vanillaSprites = States("Vanilla"); gm.chocolateSprite = States("Chocolate"); gm.henSprites = States("Hen");
        gm.pansSprites = States("Pans"); gm.platesSprites = States("Plates"); gm.sheepSprites = States("Sheep");
        gm.sewingSprites = States("Sewing"); gm.shirtsSprite = States("Shirt"); gm.fishSprite = States("Fish");
        gm.fishTable = States("FishFry");

        // ---- the farm: animals walk between their spots; popups open where they are tapped ----
        anmlCtrl.cowPasturePositions = Spots(-450, 150); anmlCtrl.freeCowPasture = new bool[6];
        // Each pasture has six spots and six free flags, one per spot. The hen coop's spots start
        // at (150, 150), so spot 4 is (250, 50).
        anmlCtrl.henCoopPositions = Spots(150, 150); anmlCtrl.freehenCoop = new bool[6];
        anmlCtrl.sheepPasturePositions = Spots(-450, -250); anmlCtrl.freeSheepPasture = new bool[6];
        foreach (string kind in new[] { "Cow", "Hen", "Sheep" })
        {
            GameObject herd = B.Obj(kind + "s", anmlCtrl.gameObject);
            Vector3[] spots = kind == "Cow" ? anmlCtrl.cowPasturePositions : kind == "Hen" ? anmlCtrl.henCoopPositions : anmlCtrl.sheepPasturePositions;
            // Each kind gets four animals on spots 0 to 3; spots 4 and 5 have no animal here.
            for (int i = 0; i < 4; i++)
            {
                // Animals start inactive and carry their kind as a tag: Cow, Hen or Sheep.
                GameObject animal = B.Obj(kind + i, herd, spots[i].x, spots[i].y, false, kind);
                animal.AddComponent<SpriteRenderer>();
                animal.AddComponent<Animator>();
                animal.AddComponent<AudioSource>();
                // The 80 by 80 collider gives each animal an area that taps can hit.
                animal.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
                animal.AddComponent<Animal>();
                (kind == "Cow" ? anmlCtrl.totalCows : kind == "Hen" ? anmlCtrl.totalHens : anmlCtrl.totalSheeps).Add(animal);
            }
        }
        FishPond pond = B.Add<FishPond>("FishPond", anmlCtrl.gameObject, 300, -250, true, "FishPond");
        BoxCollider2D pondCollider = pond.gameObject.AddComponent<BoxCollider2D>();
        pondCollider.size = new Vector2(200, 120);
        // The pond's collider starts disabled, so taps on the pond reach nothing until a script
        // turns the collider on.
        pondCollider.enabled = false;
        anmlCtrl.fishPond = pond.gameObject; unlock.fishPond = pond;
        // The three locked labels sit near the hen coop, the sheep pasture and the pond, and each
        // is linked to the controller.
        anmlCtrl.henPastureText = B.Obj("HenLocked", anmlCtrl.gameObject, 250, 350);
        anmlCtrl.sheepPastureText = B.Obj("SheepLocked", anmlCtrl.gameObject, -350, -50);
        anmlCtrl.fishPondText = B.Obj("PondLocked", anmlCtrl.gameObject, 300, -100);
        // Each pasture is a grey SpriteRenderer under the farm object.
        anmlCtrl.henPastureObjects = new[] { Pasture("HenCoop", anmlCtrl, 250, 150) };
        anmlCtrl.sheepPastureObjects = new[] { Pasture("SheepPasture", anmlCtrl, -350, -250) };
        anmlCtrl.fishPondObjects = new[] { Pasture("Pond", anmlCtrl, 300, -300) };

        GameObject farmCanvas = B.Obj("FarmCanvas");
        // With blocksRaycasts off, the farm canvas and its children do not stop pointer raycasts.
        farmCanvas.AddComponent<CanvasGroup>().blocksRaycasts = false;
        gm.farmCanvas = farmCanvas;
        gm.cowFeedPopUp = PopUp("CowPopUp", farmCanvas, "CowFood", "MilkCan");
        gm.henFeedPopUp = PopUp("HenPopUp", farmCanvas, "HenFood", "EggTray");
        gm.sheepFeedPopUp = PopUp("SheepPopUp", farmCanvas, "SheepFood", "WoolBasket");
        gm.fishPopUp = PopUp("FishPopUp", farmCanvas, "FishFood", "FishNet");
        // currentPopUp starts at the cow popup, so it already refers to a popup before any animal
        // is tapped.
        gm.currentPopUp = gm.cowFeedPopUp;
        GameObject status = B.Obj("StatusPopUp", farmCanvas, 0, 0, false);
        // The status popup starts inactive; its CropStatus is given the Slider named Filler.
        status.AddComponent<CropStatus>().filler = B.Add<Slider>("Filler", status, 0, 40);
        gm.animalStatusPopUp = status;
        gm.displayCollectText = B.Add<Text>("CollectText", farmCanvas, 0, 350, false).gameObject;
        gm.displayCollectText.GetComponent<Text>().text = "Collect!";
        gm.storageErrorPopUp = B.Obj("StorageError", farmCanvas, 0, 300, false);
        gm.farmLevelTimeFiller = B.Add<Image>("TimeFiller", farmCanvas, -500, 380);
        // help1Completed (guarded by AH01) starts level 1 whether the button or its hint is tapped.
        UnityAction toShop = () => { gm.switchGameScene(); unlock.help1Completed(); };
        // The Hint child of this button runs the same toShop action.
        gm.jumpToShopButton = Click("JumpToShop", farmCanvas, 550, 350, toShop);
        // Hint starts inactive and sits 60 below the button; as its child, it moves and hides with
        // the button.
        Click("Hint", gm.jumpToShopButton, 0, -60, toShop, false);

        // ---- the shop: tables of produce, machines, seats and customers; panels of the level loop ----
        GameObject shopCanvas = B.Obj("ShopCanvas", null, 0, 2000);
        // The shop canvas sits at y 2000, level with the shop camera.
        shopCanvas.AddComponent<CanvasGroup>();
        gm.shopCanvas = shopCanvas;
        // The target popup starts active, so the level's target is the first thing shown; its Play
        // button calls gameStart.
        GameObject target = B.Obj("TargetPopUp", shopCanvas);
        target.AddComponent<CanvasGroup>();
        AnimalTargetPopUp targetPopUp = target.AddComponent<AnimalTargetPopUp>();
        targetPopUp.levelText = B.Add<Text>("Level", target, 0, 100);
        targetPopUp.targetText = B.Add<Text>("Target", target, 0, 0);
        Click("Play", target, 0, -150, () => gm.gameStart());
        gm.targetPopUpPanel = target; dbms.target = targetPopUp;
        gm.displayScoreText = B.Add<Text>("Score", shopCanvas, -400, 380);
        gm.oneStarFiller = B.Add<Image>("StarFiller", shopCanvas, -400, 350);
        gm.shopLeveltimeFiller = B.Add<Image>("TimeFiller", shopCanvas, -200, 380);
        ui.totalCoins = B.Add<Text>("TotalCoins", shopCanvas, 200, 380);
        ui.totalGems = B.Add<Text>("TotalGems", shopCanvas, 350, 380);
        // NewGame gets no listener here.
        gm.newGameButton = B.Add<Button>("NewGame", shopCanvas, 450, 380);
        inApp.noAddsButton = B.Obj("NoAds", shopCanvas, 500, 380);
        // The listener swaps the cameras before it calls jumpToFarm, so the farm view is already
        // active when the manager's switch runs.
        gm.jumpToFarmButton = Click("JumpToFarm", shopCanvas, 550, 300, () =>
        {
            farmCamera.gameObject.SetActive(true);
            shopCamera.gameObject.SetActive(false);
            gm.jumpToFarm();
        });
        // This Hint has no listener and starts inactive.
        B.Obj("Hint", gm.jumpToFarmButton, 0, -60, false);
        GameObject pausePopUp = B.Obj("PausePopUp", shopCanvas, 0, 0, false);
        gm.pausePopUp = pausePopUp;
        // Pause shows the popup, then stops the game clock; Resume does the reverse, hiding the
        // popup and then resuming the clock.
        gm.pauseButton = Click("PauseButton", shopCanvas, 550, 380, () => { pausePopUp.SetActive(true); gm.pauseGameTime(); });
        Click("Resume", pausePopUp, 0, 50, () => { pausePopUp.SetActive(false); gm.resumeGameTime(); });
        Click("Replay", pausePopUp, 0, -50, () => gm.reload());
        Click("Home", pausePopUp, 0, -150, () => gm.homeButton());

        // Table places: a place's children are its item slots; a lock covers each place not unlocked.
        GameObject tables = B.Obj("Tables", shopCanvas, 0, -250);
        gm.table = tables;
        products.animalSprite = sprites;
        // Places, free flags and locks are all arrays of four, one entry for each table place.
        products.places = new GameObject[4];
        products.noOfFreePlacePosition = new bool[4];
        unlock.totalNoOfPlaces = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Place i sits at x -450 + 300 i, which gives -450, -150, 150 and 450.
            products.places[i] = B.Obj("Place" + i, tables, -450 + 300 * i, 0);
            for (int j = 0; j < 6; j++)
            {
                // Item j sits at local x -100 + 40 j, from -100 to 100. Each 36 by 36 slot starts
                // inactive and carries a CanvasGroup and AnimalItemDrag, so it can be dragged.
                Image item = B.Add<Image>("Item" + j, products.places[i], -100 + 40 * j, 0, false);
                item.rectSize = new Vector2(36, 36);
                item.gameObject.AddComponent<CanvasGroup>();
                item.gameObject.AddComponent<AnimalItemDrag>();
            }
            // Each lock sits at its place's position but as a child of Tables, not of the place,
            // so a place's children stay its six item slots.
            unlock.totalNoOfPlaces[i] = B.Obj("Lock" + i, tables, -450 + 300 * i, 0);
        }
        unlock.prdCtrl = products; unlock.animalMachines = machines; unlock.animalSprite = sprites; unlock.db = dbms;
        // Row places item i at x -100 + 100 i, so the four baskets sit at -100, 0, 100 and 200.
        unlock.totalNoOfBaskets = Row("Basket", shopCanvas, 4, -150, false);
        unlock.totalPans = Row("Pan", shopCanvas, 3, -100, false);
        // The pan locks start active, at the same positions as the inactive pans.
        unlock.pansUnlock = Row("PanLock", shopCanvas, 3, -100, true);
        unlock.totalPlates = Row("Plate", shopCanvas, 3, -50, false);
        unlock.sewingTableUnlock = Row("SewingTableLock", shopCanvas, 3, 0, true);
        unlock.fishTableUnlock = Row("FishTableLock", shopCanvas, 3, 50, true);
        machines.animalSprite = sprites;
        // The four machines are inactive Images on the shop canvas.
        machines.milkShakeMachine = B.Add<Image>("MilkShakeMachine", shopCanvas, -450, 100, false).gameObject;
        machines.iceCreamMachine = B.Add<Image>("IceCreamMachine", shopCanvas, -300, 100, false).gameObject;
        machines.sewingMachine = B.Add<Image>("SewingMachine", shopCanvas, 300, 100, false).gameObject;
        machines.fishCutter = B.Add<Image>("FishCutter", shopCanvas, 450, 100, false).gameObject;
        // The five flavour bowls start inactive in a row at y 200.
        unlock.vanillaFlavor = B.Add<Image>("VanillaBowl", shopCanvas, -500, 200, false).gameObject;
        unlock.chocolateFlavor = B.Add<Image>("ChocolateBowl", shopCanvas, -400, 200, false).gameObject;
        unlock.mangoFlavor = B.Add<Image>("MangoBowl", shopCanvas, -300, 200, false).gameObject;
        unlock.strawberryFlavor = B.Add<Image>("StrawberryBowl", shopCanvas, -200, 200, false).gameObject;
        unlock.blueberryFlavor = B.Add<Image>("BlueberryBowl", shopCanvas, -100, 200, false).gameObject;

        // Three seats; customers come in from either side at y 115 and leave on the other side.
        GameObject customersRoot = B.Obj("Customers", shopCanvas);
        shop.customerMovingParent = B.Obj("Moving", customersRoot);
        shop.customerWaitingParent = B.Obj("Waiting", customersRoot);
        gm.coinsParent = B.Obj("Coins", shopCanvas);
        shop.db = dbms; shop.gmmngr = gm; shop.animalSprite = sprites;
        // The three seats are at x -300, 0 and 300, and each has a free flag.
        shop.seatPositions = new float[] { -300, 0, 300 };
        shop.noOfSeatsFree = new bool[3];
        // Customers appear at x -750 or 750, both at y 115.
        shop.createPositions = new[] { new Vector2(-750, 115), new Vector2(750, 115) };
        shop.customers = new GameObject[3];
        shop.noOfCustomerFree = new bool[3];
        for (int i = 0; i < 3; i++)
        {
            // Customer 1 is tagged "FM" and the other two "M"; all three start inactive at the
            // left entry point.
            GameObject customer = B.Obj("Customer" + i, shop.customerMovingParent, -750, 115, false, i == 1 ? "FM" : "M");
            customer.AddComponent<Image>();
            customer.AddComponent<AudioSource>();
            AnimalCustomerController c = customer.AddComponent<AnimalCustomerController>();
            c.prdCtrl = products; c.anmlShop = shop; c.gmmngr = gm;
            // The sprite ids are AnimalCustomer1 to AnimalCustomer3.
            c.spriteId = "AnimalCustomer" + (i + 1);
            c.customerWishBox = B.Add<Image>("WishBox", customer, 0, 120, false).gameObject;
            // The wish box holds three inactive orders, with one, two and three product slots.
            c.singleProduct = Order("One", c.customerWishBox, 1);
            c.twoProduct = Order("Two", c.customerWishBox, 2);
            c.threeProduct = Order("Three", c.customerWishBox, 3);
            c.customerTimer = B.Add<Slider>("Timer", customer, 0, -60);
            // The product plane 60 above the customer gets a link back to its customer.
            B.Add<AnimalProductPlane>("Plane", customer, 0, 60).customer = c;
            shop.customers[i] = customer;
        }
        // The Prefabs root is inactive, so the coin template under it stays hidden.
        GameObject prefabs = B.Obj("Prefabs", null, 0, 0, false);
        GameObject coin = B.Obj("Coin", prefabs, 0, 0, false);
        coin.AddComponent<AudioSource>();
        coin.AddComponent<CoinsCollect>();
        shop.coinsPrefab = coin;

        // Help screens: closing one starts the clock and the customers.
        GameObject help = B.Obj("Help", shopCanvas);
        // The ServeHelp Play button hides the panel, then calls playHelpCustomers.
        unlock.serveHelp = B.Obj("ServeHelp", help, 0, 0, false);
        Click("Play", unlock.serveHelp, 0, -150, () => { unlock.serveHelp.SetActive(false); unlock.playHelpCustomers(); });
        // Cow feeding help sits on the farm canvas, unlike the other help panels, and its Close
        // only hides it.
        unlock.cowFeedingHelp = B.Obj("CowFeedingHelp", farmCanvas, 0, 250, false);
        Click("Close", unlock.cowFeedingHelp, 0, -50, () => unlock.cowFeedingHelp.SetActive(false));
        // Each HelpPanel's Close hides the panel and calls closeHelpWindow.
        unlock.milkShakeHelp = HelpPanel("MilkShakeHelp", help, unlock);
        unlock.iceCreamHelp = HelpPanel("IceCreamHelp", help, unlock);
        unlock.sewingHelp = HelpPanel("SewingHelp", help, unlock);
        unlock.eggHelp = HelpPanel("EggHelp", help, unlock);
        unlock.fishPondHelp = HelpPanel("FishPondHelp", help, unlock);
        unlock.fishFryHelp = HelpPanel("FishFryHelp", help, unlock);
        unlock.flavorHelp = HelpPanel("FlavorHelp", help, unlock);
        // The flavour help also gets an info text and two images.
        unlock.helpFlavorInformation = B.Add<Text>("Info", unlock.flavorHelp, 0, 100);
        unlock.helpFlavorItem = B.Add<Image>("Item", unlock.flavorHelp, -100, 0);
        unlock.helpFlavorSprite = B.Add<Image>("Flavor", unlock.flavorHelp, 100, 0);

        // Level end: the result panels, the offers when customers run out, the upgrade offer.
        ui.levelCompletePanel = B.Obj("LevelComplete", shopCanvas, 0, 0, false);
        // Three star objects start inactive on the level-complete panel.
        ui.stars = Row("Star", ui.levelCompletePanel, 3, 100, false);
        ui.levelCoinsText = B.Add<Text>("Coins", ui.levelCompletePanel, 0, 0);
        Click("Next", ui.levelCompletePanel, 150, -150, () => gm.nextButtonClicked());
        Click("Replay", ui.levelCompletePanel, 0, -150, () => gm.reload());
        Click("Home", ui.levelCompletePanel, -150, -150, () => gm.homeButton());
        ui.levelFailedPanel = B.Obj("LevelFailed", shopCanvas, 0, 0, false);
        Click("Next", ui.levelFailedPanel, 150, -150, () => gm.levelFailedNextButton());
        Click("Replay", ui.levelFailedPanel, 0, -150, () => gm.reload());
        Click("Home", ui.levelFailedPanel, -150, -150, () => gm.homeButton());
        // The panel's Box child holds the count and the two buttons: Use calls Add3Customers and
        // Close calls closePopUp.
        gm.cus3AddPanel = B.Obj("Cus3AddPanel", shopCanvas, 0, 0, false);
        GameObject box = B.Obj("Box", gm.cus3AddPanel);
        gm.threeCustomerCount = B.Add<Text>("Count", box, 0, 50);
        Click("Use", box, 100, -100, () => gm.Add3Customers());
        Click("Close", box, -100, -100, () => gm.closePopUp());
        // Each purchase panel's Close only hides the panel, while Buy calls the game manager.
        gm.purchaseCustomersPanel = B.Obj("PurchaseCustomers", shopCanvas, 0, 0, false);
        Click("Buy", gm.purchaseCustomersPanel, 0, -100, () => gm.purchaseCustomers());
        Click("Close", gm.purchaseCustomersPanel, 100, 100, () => gm.purchaseCustomersPanel.SetActive(false));
        gm.add30secPanel = B.Obj("Add30SecPanel", shopCanvas, 0, 0, false);
        // The box variable is reused for the time-bonus panel's Box.
        box = B.Obj("Box", gm.add30secPanel);
        gm.timeBonusCount = B.Add<Text>("Count", box, 0, 50);
        Click("Use", box, 100, -100, () => gm.add30Seconds());
        Click("Close", box, -100, -100, () => gm.closePopUp());
        gm.purchaseTimePanel = B.Obj("PurchaseTime", shopCanvas, 0, 0, false);
        Click("Buy", gm.purchaseTimePanel, 0, -100, () => gm.purchseTime());
        Click("Close", gm.purchaseTimePanel, 100, 100, () => gm.purchaseTimePanel.SetActive(false));
        gm.gemsErrorPopup = B.Obj("GemsError", shopCanvas, 0, 0, false);
        gm.coinsErrorPopup = B.Obj("CoinsError", shopCanvas, 0, 0, false);
        // The upgrade panel starts inactive and holds the effect object, image, title and the coin
        // and gem costs.
        gm.updatePanel = B.Obj("UpdatePanel", shopCanvas, 0, 0, false);
        gm.fx = B.Obj("Fx", gm.updatePanel);
        gm.newUpdateImage = B.Add<Image>("Image", gm.updatePanel, 0, 50);
        gm.informationTitleText = B.Add<Text>("Title", gm.updatePanel, 0, 150);
        gm.reqCoins = B.Add<Text>("Coins", gm.updatePanel, -100, -50);
        gm.reqGems = B.Add<Text>("Gems", gm.updatePanel, 100, -50);
        Click("Upgrade", gm.updatePanel, 0, -150, () => gm.updateItem());
        Click("Close", gm.updatePanel, 200, 150, () => gm.updatePanel.SetActive(false));
        gm.donePanel = B.Obj("DonePanel", shopCanvas, 0, 0, false);
        Click("Close", gm.donePanel, 200, 150, () => gm.donePanel.SetActive(false));
        // The loading panel starts inactive, with the loader image below its centre.
        gm.logoLodingPanel = B.Obj("Loading", shopCanvas, 0, 0, false);
        gm.loader = B.Add<Image>("Loader", gm.logoLodingPanel, 0, -200);
    }

    static Sprite[] States(string name)
    {
        // Three sprites, name0 to name2, with no texture; only their names are set.
        return Enumerable.Range(0, 3).Select(i => new Sprite { name = name + i }).ToArray();
    }

    // Six spots of a pasture, two rows of three.
    static Vector3[] Spots(float x, float y)
    {
        // Column is i % 3 and row is i / 3. From (-450, 150), spot 4 is (-350, 50).
        return Enumerable.Range(0, 6).Select(i => new Vector3(x + 100 * (i % 3), y - 100 * (i / 3), 0)).ToArray();
    }

    static GameObject Pasture(string name, AnimalController ctrl, float x, float y)
    {
        GameObject pasture = B.Obj(name, ctrl.gameObject, x, y);
        // The grey colour is the pasture's only look here.
        pasture.AddComponent<SpriteRenderer>().color = Color.gray;
        return pasture;
    }

    // Children 2 and 3 are the food and the collector (Animal.activeFeed / activeCollect).
    static GameObject PopUp(string name, GameObject parent, string food, string collector)
    {
        // The children are made in this order: Background 0, Title 1, Food 2, Collector 3. Moving
        // or inserting one changes the indices the scripts use.
        GameObject popUp = B.Obj(name, parent, 0, 0, false);
        B.Obj("Background", popUp);
        B.Obj("Title", popUp, 0, 140);
        // Food and Collector are tagged with the names passed in, such as "CowFood" and "MilkCan".
        Image feed = B.Add<Image>("Food", popUp, -60, 80, true, food);
        feed.rectSize = new Vector2(60, 60);
        feed.gameObject.AddComponent<CanvasGroup>();
        feed.gameObject.AddComponent<Feeding>();
        Image collect = B.Add<Image>("Collector", popUp, 60, 80, true, collector);
        collect.rectSize = new Vector2(60, 60);
        collect.gameObject.AddComponent<CanvasGroup>();
        collect.gameObject.AddComponent<CollectProducts>();
        return popUp;
    }

    static GameObject Click(string name, GameObject parent, float x, float y, UnityAction click, bool active = true)
    {
        Button button = B.Add<Button>(name, parent, x, y, active);
        // The listener is added at run time, so it lives only while this object does.
        button.onClick.AddListener(click);
        return button.gameObject;
    }

    static GameObject[] Row(string name, GameObject parent, int count, float y, bool active)
    {
        // Item i sits at x -100 + 100 i on the given y, and all items share the same active state.
        return Enumerable.Range(0, count).Select(i => B.Obj(name + i, parent, -100 + 100 * i, y, active)).ToArray();
    }

    // A customer's order of count products: one slot Image each (tag and sprite set per order).
    static GameObject Order(string name, GameObject wishBox, int count)
    {
        GameObject order = B.Obj(name, wishBox, 0, 0, false);
        // The slots are centred 80 apart: for count 3 they sit at -80, 0 and 80, for count 2 at
        // -40 and 40, and for count 1 at 0.
        for (int i = 0; i < count; i++) B.Add<Image>("P" + i, order, -40 * (count - 1) + 80 * i, 0);
        return order;
    }

    static GameObject HelpPanel(string name, GameObject parent, AnimalUnlock unlock)
    {
        GameObject panel = B.Obj(name, parent, 0, 0, false);
        // The panel is captured by the lambda, so each Close hides its own panel before calling
        // closeHelpWindow.
        Click("Close", panel, 0, -150, () => { panel.SetActive(false); unlock.closeHelpWindow(); });
        return panel;
    }
}
