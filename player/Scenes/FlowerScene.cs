// Build scene 4, the flower shop: its level manager with the database, customers, offers, result and
// upgrade panels it reads.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the builders of the flower shop scene. The private helpers make buttons, offer boxes,
/// small popups, help panels and pooled customers, and each returns the GameObject that Build
/// stores in a manager or controller field.
/// </summary>
public static class FlowerScene
{
    /// <summary>
    /// Creates the scene's objects and links them by assigning public fields directly, so each
    /// component's references come from here. Order matters in places: the database connection must
    /// exist before FlowerShopDBMS is pointed at it, and gm, shop, unlock and ui must exist before
    /// the canvas and popup sections store widgets into them.
    /// </summary>
    public static void Build()
    {
        global::Build.Bundles(1);
        global::Build.Add<GameSoundController>("Sound");
        global::Build.Add<Notification>("Notification");
        GameObject data = global::Build.Obj("Database");
        // ConnectDBTest goes on first because the GetComponent call two lines down looks for it on
        // this same object. In the reverse order it would find nothing and db.db would stay null.
        data.AddComponent<ConnectDBTest>().flowerShop = true;
        FlowerShopDBMS db = data.AddComponent<FlowerShopDBMS>();
        db.db = data.GetComponent<ConnectDBTest>();

        GameObject manager = global::Build.Obj("GameManager");
        FlowerShopGameManager gm = manager.AddComponent<FlowerShopGameManager>();
        // The in-app component sits on the manager's own object and is handed straight to
        // gm.InApp.
        gm.InApp = manager.AddComponent<InApp_NoAds>();
        FlowerController flowerCtrl = global::Build.Add<FlowerController>("FlowerController");
        FlowerShop shop = global::Build.Add<FlowerShop>("FlowerShop");
        FlowerUnlock unlock = global::Build.Add<FlowerUnlock>("FlowerUnlock");
        FlowerGameUI ui = global::Build.Add<FlowerGameUI>("FlowerGameUI");
        // Links run both ways between gm and shop (shop.gmmngr), and between db and both the
        // flower controller and the shop. ui reads gm and db, but no component here holds a
        // reference back to ui.
        gm.db = db; gm.flowerShop = shop; gm.flowerCtrl = flowerCtrl; gm.flowerUnlock = unlock;
        db.flowerCtrl = flowerCtrl; db.flowerShop = shop;
        flowerCtrl.db = db;
        shop.db = db; shop.gmmngr = gm;
        ui.gm = gm; ui.db = db;

        // Only the main camera is tagged MainCamera, so Unity's Camera.main resolves to it. The
        // second camera starts inactive.
        gm.mainCamera = global::Build.Add<Camera>("Main Camera", tag: "MainCamera");
        gm.secondCamera = global::Build.Add<Camera>("Second Camera", active: false);

        // The farm side (the flower beds) and the shop side, one canvas each.
        GameObject farm = global::Build.Obj("FlowerCanvas");
        farm.AddComponent<CanvasGroup>();
        gm.flowerCanvas = farm;
        // The method group gm.jumpToShop is bound to this gm here, so the button calls it on this
        // manager.
        gm.jumpToShopButton = Button("JumpToShop", farm, gm.jumpToShop);
        // helpIcon2 hangs under the farm side's jump-to-shop button, and helpIcon1 under the shop
        // side's jump-to-farm button. Both start hidden, and only FlowerUnlock gets references to
        // them.
        unlock.helpIcon2 = global::Build.Obj("HelpIcon", gm.jumpToShopButton, active: false);
        gm.farmLevelTimeFiller = global::Build.Add<Image>("Timer", farm);

        GameObject shopSide = global::Build.Obj("ShopCanvas");
        shopSide.AddComponent<CanvasGroup>();
        gm.shopCanvas = shopSide;
        gm.jumpToFarmButton = Button("JumpToFarm", shopSide, gm.jumpToFarm);
        unlock.helpIcon1 = global::Build.Obj("HelpIcon", gm.jumpToFarmButton, active: false);
        gm.shopLeveltimeFiller = global::Build.Add<Image>("Timer", shopSide);
        gm.oneStarFiller = global::Build.Add<Image>("StarFiller", shopSide);
        gm.displayScoreText = global::Build.Add<Text>("Score", shopSide);
        ui.totalCoins = global::Build.Add<Text>("TotalCoins", shopSide);
        ui.totalGems = global::Build.Add<Text>("TotalGems", shopSide);
        gm.table = global::Build.Obj("Table", shopSide);
        gm.coinsParent = global::Build.Obj("Coins", shopSide);
        shop.customerMovingParent = global::Build.Obj("Customers", shopSide);
        shop.customerWaitingParent = global::Build.Obj("Waiting", shopSide);
        // Customers enter at x -400 or 400 on y 0 and sit at x -150, 0 or 150 on y 115, so the
        // spawn points lie below the seat row.
        shop.createPositions = new[] { new Vector2(-400, 0), new Vector2(400, 0) };
        shop.seatPositions = new[] { new Vector2(-150, 115), new Vector2(0, 115), new Vector2(150, 115) };
        // The pool has four customers for three seats. Customer receives each index, which picks
        // that customer's tag and sprite.
        shop.customers = new GameObject[4];
        for (int i = 0; i < shop.customers.Length; i++)
        {
            shop.customers[i] = Customer("Customer" + i, shop.customerMovingParent, shop, gm, i);
        }

        // Popups: target, pause, the two bonus offers and their gem purchases, result, upgrade, help.
        GameObject popups = global::Build.Obj("Popups");
        gm.targetPopUpPanel = global::Build.Obj("TargetPopUp", popups);
        gm.targetPopUpPanel.AddComponent<CanvasGroup>();
        // Unlike the other popups, the target popup is created active. Its Play button calls
        // gm.gameStart.
        Button("Play", gm.targetPopUpPanel, gm.gameStart);

        gm.pausePopUp = global::Build.Obj("PausePopUp", popups, active: false);
        // The pause button sits on the shop canvas, not under Popups. It shows the pause popup and
        // then calls pauseGameTime; Resume hides the popup before calling resumeGameTime.
        gm.pauseButton = Button("PauseButton", shopSide, () => { gm.pausePopUp.SetActive(true); gm.pauseGameTime(); });
        Button("Resume", gm.pausePopUp, () => { gm.pausePopUp.SetActive(false); gm.resumeGameTime(); });
        Button("Home", gm.pausePopUp, gm.homeButton);
        Button("Restart", gm.pausePopUp, gm.reload);

        // Offer hands back the panel and, through the out argument, the Count text, so gm receives
        // the offer panel and its counter in one call.
        gm.cus3AddPanel = Offer("Add3Customers", popups, gm.Add3Customers, gm.closePopUp, out gm.threeCustomerCount);
        gm.purchaseCustomersPanel = Purchase("BuyCustomers", popups, gm.purchaseCustomers);
        gm.add30secPanel = Offer("Add30Seconds", popups, gm.add30Seconds, gm.closePopUp, out gm.timeBonusCount);
        gm.purchaseTimePanel = Purchase("BuyTime", popups, gm.purchseTime);
        // A null action makes Purchase build only a Close button, so the two error popups can only
        // be dismissed.
        gm.gemsErrorPopup = Purchase("GemsError", popups, null);
        gm.coinsErrorPopup = Purchase("CoinsError", popups, null);

        ui.levelCompletePanel = global::Build.Obj("LevelComplete", popups, active: false);
        ui.stars = new GameObject[3];
        // The stars are named Star1 to Star3 from index 0 to 2, and all start hidden.
        for (int i = 0; i < 3; i++) ui.stars[i] = global::Build.Obj("Star" + (i + 1), ui.levelCompletePanel, active: false);
        ui.gainedCoinsText = global::Build.Add<Text>("Coins", ui.levelCompletePanel);
        Button("Next", ui.levelCompletePanel, gm.nextButtonClicked);
        Button("Replay", ui.levelCompletePanel, gm.reload);
        Button("Home", ui.levelCompletePanel, gm.homeButton);
        ui.levelFailedPanel = global::Build.Obj("LevelFailed", popups, active: false);
        Button("Next", ui.levelFailedPanel, gm.levelFailedNextButton);
        Button("Replay", ui.levelFailedPanel, gm.reload);
        Button("Home", ui.levelFailedPanel, gm.homeButton);

        gm.updatePanel = global::Build.Obj("UpdatePanel", popups, active: false);
        gm.informationTitleText = global::Build.Add<Text>("Title", gm.updatePanel);
        gm.newUpdateImage = global::Build.Add<Image>("Image", gm.updatePanel);
        gm.fx = global::Build.Obj("Fx", gm.updatePanel);
        gm.reqCoins = global::Build.Add<Text>("Coins", gm.updatePanel);
        gm.reqGems = global::Build.Add<Text>("Gems", gm.updatePanel);
        Button("Update", gm.updatePanel, gm.updateItem);
        Button("Close", gm.updatePanel, () => gm.updatePanel.SetActive(false));
        // The done panel is built the same way as the error popups: a Close button and nothing
        // else.
        gm.donePanel = Purchase("DonePanel", popups, null);

        // Each help panel's Close calls only unlock.closeHelpWindow. Unlike the Offer and Purchase
        // helpers, the Help helper adds no SetActive(false) of its own.
        unlock.flowerHelp = Help("FlowerHelp", popups, unlock);
        unlock.bokehHelp = Help("BokehHelp", popups, unlock);
        unlock.basketBokehHelp = Help("BasketBokehHelp", popups, unlock);
        unlock.flowerVaseBokehHelp = Help("FlowerVaseBokehHelp", popups, unlock);

        gm.logoLodingPanel = global::Build.Obj("Loading", popups, active: false);
        gm.loader = global::Build.Add<Image>("Loader", gm.logoLodingPanel);
    }

    /// <summary>
    /// Wraps the Action in a lambda because onClick.AddListener takes a UnityAction. The lambda
    /// calls click only when the button is pressed, so a null click would throw at press time;
    /// Purchase checks for null before asking for a Buy button.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Action click)
    {
        Button button = global::Build.Add<Button>(name, parent);
        button.onClick.AddListener(() => click());
        return button.gameObject;
    }

    /// <summary>A bonus offer: its box (child 0) with the count, Use and No (which closes the offer).</summary>
    static GameObject Offer(string name, GameObject parent, Action use, Action decline, out Text count)
    {
        // The offer panel starts hidden, and Use and No sit in its Box child. The out parameter
        // count has to be assigned before return, as C# requires.
        GameObject panel = global::Build.Obj(name, parent, active: false);
        GameObject box = global::Build.Obj("Box", panel);
        count = global::Build.Add<Text>("Count", box);
        Button("Use", box, use);
        // No hides the panel first and then runs decline, so the panel closes whatever decline
        // does.
        Button("No", box, () => { panel.SetActive(false); decline(); });
        return panel;
    }

    /// <summary>A small popup with an optional action button (Buy) and a Close button.</summary>
    static GameObject Purchase(string name, GameObject parent, Action buy)
    {
        GameObject panel = global::Build.Obj(name, parent, active: false);
        if (buy != null) Button("Buy", panel, buy);
        Button("Close", panel, () => panel.SetActive(false));
        return panel;
    }

    /// <summary>
    /// Builds a hidden help panel whose only button is Close.
    /// </summary>
    static GameObject Help(string name, GameObject parent, FlowerUnlock unlock)
    {
        GameObject panel = global::Build.Obj(name, parent, active: false);
        Button("Close", panel, unlock.closeHelpWindow);
        return panel;
    }

    /// <summary>A pooled customer: face, patience slider and the wish box with its one-, two- and three-product slots.</summary>
    static GameObject Customer(string name, GameObject parent, FlowerShop shop, FlowerShopGameManager gm, int i)
    {
        // The tag alternates by index: customers 0 and 2 get "M", and 1 and 3 get "FM".
        GameObject customer = global::Build.Obj(name, parent, active: false, tag: i % 2 == 0 ? "M" : "FM");
        customer.AddComponent<Image>();
        customer.AddComponent<AudioSource>();
        FlowerCustomerController cus = customer.AddComponent<FlowerCustomerController>();
        cus.flowerShop = shop;
        cus.gmmngr = gm;
        // The sprite id follows the same parity: index 0 gives "FlowerCustomer1", 1 gives
        // "FlowerCustomer2", and 3 gives "FlowerCustomer2" again.
        cus.spriteId = "FlowerCustomer" + (i % 2 + 1);
        cus.customerTimer = global::Build.Add<Slider>("Timer", customer);
        cus.customerWishBox = global::Build.Obj("Wish", customer, active: false);
        cus.customerWishBox.AddComponent<Image>();
        // Slot n gets n + 1 images named from P0 upward. One holds P0, Two holds P0 and P1, and
        // Three holds P0 to P2, six images in all; the wish box and every slot start hidden.
        GameObject[] slots = new GameObject[3];
        string[] names = { "One", "Two", "Three" };
        for (int n = 0; n < 3; n++)
        {
            slots[n] = global::Build.Obj(names[n], cus.customerWishBox, active: false);
            for (int p = 0; p <= n; p++) global::Build.Add<Image>("P" + p, slots[n]);
        }
        cus.singleProduct = slots[0];
        cus.twoProduct = slots[1];
        cus.threeProduct = slots[2];
        return customer;
    }
}
