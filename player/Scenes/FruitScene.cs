// Build scene 3, the fruit shop: the orchard (trees of five fruits, their locks and popups), the shop
// (the table of fruit, the cutter, seats and customers) and the panels of the level loop.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Holds the fruit shop scene builder and its helpers. Unlike the other scenes, it passes positions
/// to Build, so trees, table places, seats and popups get explicit coordinates.
/// </summary>
public static class FruitScene
{
    /// <summary>
    /// Creates services, cameras and components and links them through their public fields. It then
    /// builds the orchard, the shop canvas, the table and cutter, the customer pool and the
    /// level-end panels. The farm side sits around y 0 and the shop side around y 2000, each with
    /// its own camera.
    /// </summary>
    public static void Build()
    {
        B.Bundles(3);
        GameObject services = B.Obj("Services");
        services.AddComponent<Notification>();
        services.AddComponent<MoreGames>();
        GameSoundController sound = B.Add<GameSoundController>("Sound");
        // The chained assignment gives all four clip fields one shared one-element array, so an
        // element changed through any of them shows in all four.
        sound.maleIndicateClip = sound.maleAngryClip = sound.femaleIndicateClip = sound.femaleAngryClip = new[] { new AudioClip() };
        ConnectDBTest connect = B.Add<ConnectDBTest>("Database");
        connect.fruitShop = true;
        // Both cameras carry the MainCamera tag. The farm camera starts inactive at y 0, and the
        // shop camera starts active at y 2000, the height the shop canvas is placed at further
        // down, so the shop side is the one with an active camera at the start.
        Camera farmCamera = B.Add<Camera>("Farm Camera", null, 0, 0, false, "MainCamera");
        Camera shopCamera = B.Add<Camera>("Shop Camera", null, 0, 2000, true, "MainCamera");

        FruitShopGameManager gm = B.Add<FruitShopGameManager>("GameManager");
        InApp_NoAds inApp = gm.gameObject.AddComponent<InApp_NoAds>();
        FruitShopDBMS dbms = B.Add<FruitShopDBMS>("DBMS");
        FruitController fruitCtrl = B.Add<FruitController>("Farm");
        // FruitLand shares the Farm object, which is also the parent of the tree rows and the
        // fruit locks.
        FruitLand land = fruitCtrl.gameObject.AddComponent<FruitLand>();
        FruitUnlock unlock = B.Add<FruitUnlock>("Unlock");
        FruitSpriteController sprites = B.Add<FruitSpriteController>("Sprites");
        FruitProductController products = B.Add<FruitProductController>("Products");
        FruitPriceController prices = B.Add<FruitPriceController>("Prices");
        FruitShop shop = B.Add<FruitShop>("CustomerSpawner");
        FruitGameUI ui = B.Add<FruitGameUI>("GameUI");

        // gm and shop reference each other through gm.fruitShop and shop.gmmngr. dbms gets the
        // connection and every controller it talks to, while ui and unlock read dbms.
        gm.db = dbms; gm.fruitShop = shop; gm.fruitCtrl = fruitCtrl; gm.fruitUnlock = unlock; gm.InApp = inApp;
        gm.mainCamera = farmCamera; gm.secondCamera = shopCamera;
        dbms.db = connect; dbms.fruitCtrl = fruitCtrl; dbms.fruitPrice = prices; dbms.fruitUnlock = unlock; dbms.fruitShop = shop;
        fruitCtrl.db = dbms;
        unlock.prdCtrl = products; unlock.db = dbms;
        ui.db = dbms; ui.fruitUnlock = unlock;
        // Each sprite set is three sprites named after its key with 0 to 2 appended, for example
        // TPlacing0, TPlacing1 and TPlacing2.
        gm.TPlacingSprites = States("TPlacing"); gm.cuttingPlateSprites = States("CuttingPlate");
        gm.juiceGlassSprites = States("JuiceGlass"); gm.bqPlatesSprites = States("BqPlates"); gm.waterBottleSprites = States("WaterBottle");

        // ---- the orchard: a row of four tree slots per fruit, a lock over each fruit's plot ----
        string[] fruits = { "Apple", "Mango", "Grape", "Banana", "Berrys" };
        // Five fruits with four trees each make 20 trees. Row k sits at y 300 - 150k, so Apple is
        // at 300 and Berrys at -300. Tree i sits at x -450 + 150i, from -450 to 0, and every tree
        // starts hidden.
        for (int k = 0; k < fruits.Length; k++)
        {
            GameObject row = B.Obj(fruits[k] + "Trees", fruitCtrl.gameObject, 0, 300 - 150 * k);
            for (int i = 0; i < 4; i++)
            {
                GameObject tree = B.Obj(fruits[k] + i, row, -450 + 150 * i, 0, false);
                tree.AddComponent<SpriteRenderer>();
                tree.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
                tree.AddComponent<Fruit>();
                // The array is made of fruitCtrl's own lists, so Add puts the tree into the list
                // for fruit k. Its order has to match the fruits array, or trees land in another
                // fruit's list.
                new[] { fruitCtrl.totalAppleTrees, fruitCtrl.totalMangoTrees, fruitCtrl.totalGrapeTrees, fruitCtrl.totalBananaTrees, fruitCtrl.totalBerryTrees }[k].Add(tree);
            }
        }
        // Each lock sits at x 300 on its fruit's row height; for example, MangoLock is at y 150,
        // the same as MangoTrees.
        land.appleLock = B.Obj("AppleLock", fruitCtrl.gameObject, 300, 300);
        land.mangoLock = B.Obj("MangoLock", fruitCtrl.gameObject, 300, 150);
        land.grapeLock = B.Obj("GrapeLock", fruitCtrl.gameObject, 300, 0);
        land.bananaLock = B.Obj("BananaLock", fruitCtrl.gameObject, 300, -150);
        land.berryLock = B.Obj("BerryLock", fruitCtrl.gameObject, 300, -300);

        GameObject farmCanvas = B.Obj("FarmCanvas");
        // With blocksRaycasts off, the farm canvas's UI elements do not catch pointer raycasts.
        farmCanvas.AddComponent<CanvasGroup>().blocksRaycasts = false;
        gm.fruitCanvas = farmCanvas;
        gm.appleTreeGrowPopUp = B.Obj("GrowPopUp", farmCanvas, 0, 0, false);
        B.Add<Button>("Grow", gm.appleTreeGrowPopUp, 0, 80);
        // The grow popup is also recorded as gm.currentPopUp from the start.
        gm.currentPopUp = gm.appleTreeGrowPopUp;
        GameObject status = B.Obj("StatusPopUp", farmCanvas, 0, 0, false);
        status.AddComponent<CropStatus>().filler = B.Add<Slider>("Filler", status, 0, 40);
        gm.fruitStatusPopUp = status;
        // The collect text starts hidden with its text already set, and gm keeps its GameObject
        // rather than the Text.
        gm.displayCollectText = B.Add<Text>("CollectText", farmCanvas, 0, 450, false).gameObject;
        gm.displayCollectText.GetComponent<Text>().text = "Collect!";
        gm.farmLevelTimeFiller = B.Add<Image>("TimeFiller", farmCanvas, -500, 480);
        // Jumping to the shop goes through gm.switchGameScene alone, while the jump to the farm
        // switches the cameras itself before calling gm.jumpToFarm.
        gm.jumpToShopButton = Click("JumpToShop", farmCanvas, 550, 450, () => gm.switchGameScene());

        // ---- the shop: the table of fruit, the cutter, seats and customers; panels of the level loop ----
        GameObject shopCanvas = B.Obj("ShopCanvas", null, 0, 2000);
        shopCanvas.AddComponent<CanvasGroup>();
        gm.shopCanvas = shopCanvas;
        // The target popup is created active and holds the level and target texts through
        // FruitTargetPopUp. gm uses it as its panel and dbms as its target.
        GameObject target = B.Obj("TargetPopUp", shopCanvas);
        target.AddComponent<CanvasGroup>();
        FruitTargetPopUp targetPopUp = target.AddComponent<FruitTargetPopUp>();
        targetPopUp.levelText = B.Add<Text>("Level", target, 0, 100);
        targetPopUp.targetText = B.Add<Text>("Target", target, 0, 0);
        Click("Play", target, 0, -150, () => gm.gameStart());
        gm.targetPopUpPanel = target; dbms.target = targetPopUp;
        gm.displayScoreText = B.Add<Text>("Score", shopCanvas, -400, 380);
        gm.oneStarFiller = B.Add<Image>("StarFiller", shopCanvas, -400, 350);
        gm.shopLeveltimeFiller = B.Add<Image>("TimeFiller", shopCanvas, -200, 380);
        ui.totalCoins = B.Add<Text>("TotalCoins", shopCanvas, 200, 380);
        ui.totalGems = B.Add<Text>("TotalGems", shopCanvas, 350, 380);
        inApp.noAddsButton = B.Obj("NoAds", shopCanvas, 500, 380);
        // The farm camera is turned on before the shop camera is turned off, and both steps happen
        // before gm.jumpToFarm runs.
        gm.jumpToFarmButton = Click("JumpToFarm", shopCanvas, 550, 300, () =>
        {
            farmCamera.gameObject.SetActive(true);
            shopCamera.gameObject.SetActive(false);
            gm.jumpToFarm();
        });
        GameObject pausePopUp = B.Obj("PausePopUp", shopCanvas, 0, 0, false);
        gm.pausePopUp = pausePopUp;
        // Pause shows the popup and then calls pauseGameTime; Resume hides it and then calls
        // resumeGameTime.
        gm.pauseButton = Click("PauseButton", shopCanvas, 550, 380, () => { pausePopUp.SetActive(true); gm.pauseGameTime(); });
        Click("Resume", pausePopUp, 0, 50, () => { pausePopUp.SetActive(false); gm.resumeGameTime(); });
        Click("Replay", pausePopUp, 0, -50, () => gm.reload());
        Click("Home", pausePopUp, 0, -150, () => gm.homeButton());

        // The table: one place per unlocked table, a lock over each place not unlocked; a place shows
        // the fruit put on it and is dragged from there.
        GameObject table = B.Obj("Table", shopCanvas, 0, -250);
        gm.table = table;
        products.places = new GameObject[4];
        unlock.totalNoOfPlaces = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            products.places[i] = Draggable("Place" + i, table, -450 + 120 * i, 0, false);
            unlock.totalNoOfPlaces[i] = B.Obj("Lock" + i, table, -450 + 120 * i, 0);
        }
        // The cutter takes a fruit dropped on it; three taps cut it into a plate dragged from its child.
        Image board = B.Add<Image>("Cutter", table, 300, 0);
        // The cutter board is 150 by 100 at x 300 on the table, to the right of the last place at
        // -90.
        board.rectSize = new Vector2(150, 100);
        FruitCutter cutter = board.gameObject.AddComponent<FruitCutter>();
        cutter.cutterCount = 3;
        cutter.fruitPrdCtrl = products;
        // The plate is a draggable child created active. Its Image is stored as cuttingSprite and
        // set to ignore raycasts, and products.cutters gets this single cutter as a one-element
        // array.
        cutter.cuttingSprite = Draggable("Plate", board.gameObject, 0, 0, true).GetComponent<Image>();
        cutter.cuttingSprite.raycastTarget = false;
        products.cutters = new[] { cutter };

        // Three seats; customers come in from either side at y 115 and leave on the other side.
        GameObject customersRoot = B.Obj("Customers", shopCanvas);
        shop.customerMovingParent = B.Obj("Moving", customersRoot);
        shop.customerWaitingParent = B.Obj("Waiting", customersRoot);
        gm.coinsParent = B.Obj("Coins", shopCanvas);
        shop.db = dbms; shop.gmmngr = gm;
        shop.customerSpeed = 500;
        // The seats sit at x -300, 0 and 300 and the two entry points at x -750 and 750, all at y
        // 115, so customers move along one horizontal line.
        shop.seatPositions = new[] { new Vector2(-300, 115), new Vector2(0, 115), new Vector2(300, 115) };
        shop.createPositions = new[] { new Vector2(-750, 115), new Vector2(750, 115) };
        // The pool has five customers for three seats, and each is created hidden at the left
        // entry point (-750, 115).
        shop.customers = new GameObject[5];
        for (int i = 0; i < shop.customers.Length; i++)
        {
            // i % 2 == 1 picks "FM", so customers 0, 2 and 4 are "M" and 1 and 3 are "FM".
            GameObject customer = B.Obj("Customer" + i, shop.customerMovingParent, -750, 115, false, i % 2 == 1 ? "FM" : "M");
            customer.AddComponent<Image>().rectSize = new Vector2(120, 200);
            customer.AddComponent<AudioSource>();
            FruitCustomerController c = customer.AddComponent<FruitCustomerController>();
            c.prdCtrl = products; c.fruitShop = shop; c.gmmngr = gm;
            // The sprite id cycles by i % 3 + 1, so customers 0 to 4 get FruitCustomer1, 2, 3, 1
            // and 2.
            c.spriteId = "FruitCustomer" + (i % 3 + 1);
            // The wish box is a hidden Image 120 above the customer, and the three orders built in
            // it hold one, two and three product slots.
            c.customerWishBox = B.Add<Image>("WishBox", customer, 0, 120, false).gameObject;
            c.singleProduct = Order("One", c.customerWishBox, 1);
            c.twoProduct = Order("Two", c.customerWishBox, 2);
            c.threeProduct = Order("Three", c.customerWishBox, 3);
            c.customerTimer = B.Add<Slider>("Timer", customer, 0, -60);
            shop.customers[i] = customer;
        }
        // Both the Prefabs root and the coin under it are created inactive, and shop.coinsPrefab
        // points at the coin.
        GameObject prefabs = B.Obj("Prefabs", null, 0, 0, false);
        GameObject coin = B.Obj("Coin", prefabs, 0, 0, false);
        coin.AddComponent<AudioSource>();
        coin.AddComponent<CoinsCollect>();
        shop.coinsPrefab = coin;

        // Help screens: closing one starts the clock and the customers.
        GameObject help = B.Obj("Help", shopCanvas);
        // Both help panels hang under one Help object on the shop canvas and are built hidden by
        // HelpPanel.
        unlock.serveHelp = HelpPanel("ServeHelp", help, unlock);
        unlock.cutterHelp = HelpPanel("CutterHelp", help, unlock);

        // Level end: the result panels, the offers when customers or time run out, the upgrade offer.
        ui.levelCoins = B.Add<Text>("LevelCoins", shopCanvas, 0, 250);
        ui.levelCompletePanel = B.Obj("LevelComplete", shopCanvas, 0, 0, false);
        // The stars are Star0 to Star2 at x -100, 0 and 100, all hidden.
        ui.stars = Enumerable.Range(0, 3).Select(i => B.Obj("Star" + i, ui.levelCompletePanel, -100 + 100 * i, 100, false)).ToArray();
        Click("Next", ui.levelCompletePanel, 150, -150, () => gm.nextButtonClicked());
        Click("Replay", ui.levelCompletePanel, 0, -150, () => gm.reload());
        Click("Home", ui.levelCompletePanel, -150, -150, () => gm.homeButton());
        ui.levelFailedPanel = B.Obj("LevelFailed", shopCanvas, 0, 0, false);
        Click("Next", ui.levelFailedPanel, 150, -150, () => gm.levelFailedNextButton());
        Click("Replay", ui.levelFailedPanel, 0, -150, () => gm.reload());
        Click("Home", ui.levelFailedPanel, -150, -150, () => gm.homeButton());
        // The customer and time offers are built inline here. Use calls the gm bonus and Close
        // calls only gm.closePopUp, while each purchase panel's Close hides its own panel.
        gm.cus3AddPanel = B.Obj("Cus3AddPanel", shopCanvas, 0, 0, false);
        GameObject box = B.Obj("Box", gm.cus3AddPanel);
        gm.threeCustomerCount = B.Add<Text>("Count", box, 0, 50);
        Click("Use", box, 100, -100, () => gm.Add3Customers());
        Click("Close", box, -100, -100, () => gm.closePopUp());
        gm.purchaseCustomersPanel = B.Obj("PurchaseCustomers", shopCanvas, 0, 0, false);
        Click("Buy", gm.purchaseCustomersPanel, 0, -100, () => gm.purchaseCustomers());
        Click("Close", gm.purchaseCustomersPanel, 100, 100, () => gm.purchaseCustomersPanel.SetActive(false));
        gm.add30secPanel = B.Obj("Add30SecPanel", shopCanvas, 0, 0, false);
        box = B.Obj("Box", gm.add30secPanel);
        gm.timeBonusCount = B.Add<Text>("Count", box, 0, 50);
        Click("Use", box, 100, -100, () => gm.add30Seconds());
        Click("Close", box, -100, -100, () => gm.closePopUp());
        gm.purchaseTimePanel = B.Obj("PurchaseTime", shopCanvas, 0, 0, false);
        Click("Buy", gm.purchaseTimePanel, 0, -100, () => gm.purchseTime());
        Click("Close", gm.purchaseTimePanel, 100, 100, () => gm.purchaseTimePanel.SetActive(false));
        // The two error popups get no buttons in this builder.
        gm.gemsErrorPopup = B.Obj("GemsError", shopCanvas, 0, 0, false);
        gm.coinsErrorPopup = B.Obj("CoinsError", shopCanvas, 0, 0, false);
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
        // The loading panel and its loader sit under the shop canvas and start hidden.
        gm.logoLodingPanel = B.Obj("Loading", shopCanvas, 0, 0, false);
        gm.loader = B.Add<Image>("Loader", gm.logoLodingPanel, 0, -200);
    }

    /// <summary>
    /// Range(0, 3) yields indexes 0, 1 and 2, so every set has exactly three sprites.
    /// </summary>
    static Sprite[] States(string name)
    {
        return Enumerable.Range(0, 3).Select(i => new Sprite { name = name + i }).ToArray();
    }

    // A fruit on the table or the cutter's plate: an Image dragged by the finger.
    static GameObject Draggable(string name, GameObject parent, float x, float y, bool active)
    {
        Image image = B.Add<Image>(name, parent, x, y, active);
        image.rectSize = new Vector2(80, 80);
        image.gameObject.AddComponent<CanvasGroup>();
        image.gameObject.AddComponent<FruitItemDrag>();
        return image.gameObject;
    }

    /// <summary>
    /// AddListener takes the UnityAction as passed, with no wrapping lambda. The active argument
    /// defaults to true.
    /// </summary>
    static GameObject Click(string name, GameObject parent, float x, float y, UnityAction click, bool active = true)
    {
        Button button = B.Add<Button>(name, parent, x, y, active);
        button.onClick.AddListener(click);
        return button.gameObject;
    }

    // A customer's order of count products: one slot Image each (tag and sprite set per order).
    static GameObject Order(string name, GameObject wishBox, int count)
    {
        GameObject order = B.Obj(name, wishBox, 0, 0, false);
        for (int i = 0; i < count; i++) B.Add<Image>("P" + i, order, -40 * (count - 1) + 80 * i, 0);
        return order;
    }

    /// <summary>
    /// Close hides the panel first and then calls unlock.closeHelpWindow.
    /// </summary>
    static GameObject HelpPanel(string name, GameObject parent, FruitUnlock unlock)
    {
        GameObject panel = B.Obj(name, parent, 0, 0, false);
        Click("Close", panel, 0, -150, () => { panel.SetActive(false); unlock.closeHelpWindow(); });
        return panel;
    }
}
