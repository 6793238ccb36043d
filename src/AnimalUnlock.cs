/*
 * Applies saved unlock progress to the shop scene and drives the first-time help panels. The
 * caller fills itemName/noOfUnlocked and machineName/machineStatus, then calls
 * initializeUnlockValues and initializeMachineValues. These route each pair by name to
 * assaignUnlockValues or assaignMachineValues, which show or hide scene objects and copy status
 * numbers into the machine, sprite and pond controllers. levelCompleted only writes new unlocks
 * through AnimalShopDBMS. Each help panel is gated by a PlayerPrefs key and appears only while
 * that key is unset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimalUnlock : MonoBehaviour {

    public ProductController prdCtrl;
    public AnimalMachineController animalMachines;
    public AnimalSpriteController animalSprite;
    public FishPond fishPond;
    public AnimalShopDBMS db;
    public GameObject vanillaFlavor,  chocolateFlavor, mangoFlavor, strawberryFlavor, blueberryFlavor;

    /// <summary>
    /// Each array is indexed from 0 up to the unlocked count, so it must hold at least as many
    /// objects as the largest count stored for its item.
    /// </summary>
    public GameObject[] totalNoOfPlaces, totalNoOfBaskets,totalPans, pansUnlock, totalPlates, sewingTableUnlock, fishTableUnlock;
    /// <summary>
    /// These are parallel lists: noOfUnlocked[i] is the count for itemName[i], so noOfUnlocked
    /// needs at least itemName.Count entries.
    /// </summary>
    public List<string> itemName = new List<string>();
    public List<int> noOfUnlocked = new List<int>();

    /// <summary>
    /// Machines use the same pairing: machineStatus[i] belongs to machineName[i].
    /// </summary>
    public List<string> machineName = new List<string>();
    public List<int> machineStatus = new List<int>();

    /// <summary>
    /// Counts showEnterFarmHelp calls; the farm help reacts only when the count reaches exactly 2.
    /// </summary>
    public int helpMilk;

    public GameObject serveHelp, cowFeedingHelp, milkShakeHelp, iceCreamHelp, sewingHelp, eggHelp, fishPondHelp, fishFryHelp,flavorHelp;

    public Text helpFlavorInformation;
    public Image helpFlavorItem, helpFlavorSprite;
    public Sprite helpStrawberryFlavor,helpBlueberryFlavor,helpstrawberryGlass,helpBlueberryGlass,helpChocolateFlavor, helpChocolateIce;
    private static Dictionary<string, int> mp;

    public void initializeUnlockValues() {
        for (int i = 0; i < itemName.Count; i++) {
            assaignUnlockValues(itemName[i],noOfUnlocked[i]);
        }
    }
    public void initializeMachineValues() {
        for (int i = 0; i < machineName.Count; i++) {
            assaignMachineValues(machineName[i], machineStatus[i]);
        }
    }
    //call to setinitial unlocked values
    public void assaignUnlockValues(string name,int noOfUnlocked) {
        // Names not listed here are ignored, and a count of 0 changes nothing.
        switch (name) {
            case "Table":
                // Places are covers that disappear once bought. With a count of 2, places 0 and 1
                // are hidden and slots 0 and 1 of noOfFreePlacePosition become false.
                for (int i = 0; i < noOfUnlocked; i++) {
                    totalNoOfPlaces[i].SetActive(false);
                }
                prdCtrl.noOfFreePlaceUnlocked = noOfUnlocked;
                for (int i = 0; i < noOfUnlocked; i++) {
                    prdCtrl.noOfFreePlacePosition[i] = false;
                }
                break;
            case "Baskets":
                for (int i = 0; i < noOfUnlocked; i++) {
                    totalNoOfBaskets[i].SetActive(true);
                }
                break;
            case "Pans":
                for (int i = 0; i < noOfUnlocked; i++) {
                    totalPans[i].SetActive(true);
                }
                break;
            case "Plates":
                // Each unlocked plate is shown and the pansUnlock object at the same index is
                // hidden, so the two arrays are walked in step.
                for (int i = 0; i < noOfUnlocked; i++) {
                    totalPlates[i].SetActive(true);
                    pansUnlock[i].SetActive(false);
                }
                break;
        }
    }
    public void assaignMachineValues (string name,int status) {
        // Most cases store the status on the owning controller before calling its unlock method,
        // so that method sees the new value. Cone, Glass and Fish only store the status, and
        // FishCutter calls its unlock without storing one.
        switch(name) {
            case "MilkShake":
                animalMachines.milkShakeMachineStatus = status;
                animalMachines.unlockMilkShakeMachine();
                break;
            case "IceCream":
                animalMachines.iceCreamMachineStatus = status;
                animalMachines.unlockIceCreamMachine();
                break;
            case "Sewing":
                animalMachines.sewingMachineStatus = status;
                animalMachines.unlockSewingMachine();
                break;
            case "FishCutter":
                animalMachines.unlockFishcutter();
                break;
            case "Mango":
                animalSprite.mangoBowlStatus = status;
                unlockMangoFlavor();
                break;
            case "Strawberry":
                animalSprite.strawberryBowlStatus = status;
                unlockStrawFlavor();
                break;
            case "Blueberry":
                animalSprite.bluberryBowlStatus = status;
                unlockBlueFlavor();
                break;
            case "Vanilla":
                animalSprite.vanillaBowlStatus = status;
                unlockVanillaBowl();
                break;
            case "Chocolate":
                animalSprite.chocolateBowlStatus = status;
                unlockChocoBowl();
                break;
            case "Cone":
                animalSprite.iceCupStatus = status;
                break;
            case "Glass":
                animalSprite.milkGlassStatus = status;
                break;
            case "Shirt":
                animalMachines.sewingTableStatus = status;
                unlockSewingTable(status);
                break;
            case "FishFry":
                animalMachines.fihsCuttingTableStatus = status;
                unlockFishCuttingTable(status);
                break;
            case "Fish":
                fishPond.fishPondStatus = status;
                break;
        }
    }

    //unlock flavor
    public void unlockVanillaBowl() {
        // Each flavour unlock swaps in the bowl sprite fetched by key from the sprite controller,
        // then activates the object.
        vanillaFlavor.GetComponent<Image>().sprite = animalSprite.returnSprite("VBowl");
        vanillaFlavor.SetActive(true);
    }
    public void unlockChocoBowl() {
        chocolateFlavor.GetComponent<Image>().sprite = animalSprite.returnSprite("CBowl");
        chocolateFlavor.SetActive(true);
    }
    public void unlockMangoFlavor() {
        mangoFlavor.GetComponent<Image>().sprite = animalSprite.returnSprite("MBowl");
        mangoFlavor.SetActive(true);
    }
    public void unlockStrawFlavor() {
        strawberryFlavor.GetComponent<Image>().sprite = animalSprite.returnSprite("SBowl");
        strawberryFlavor.SetActive(true);
    }
    public void unlockBlueFlavor() {
        blueberryFlavor.GetComponent<Image>().sprite = animalSprite.returnSprite("BBowl");
        blueberryFlavor.SetActive(true);
    }
    //Unlock Sewing table
    public void unlockSewingTable(int status) {
        // Hides the first status lock objects; a status of 0 hides none.
        for(int i=0;i< status;i++) {
            sewingTableUnlock[i].SetActive(false);
        }
    }
    //Unlock Fish Cutting table
    public void unlockFishCuttingTable(int status) {
        for (int i = 0; i < status; i++ ) {
            fishTableUnlock[i].SetActive(false);
        }
    }
    //call to unlcok level completed Items
    public void levelCompleted(int level) {
        // Levels without a case, such as 2, 7 and 12, unlock nothing. The numbers passed to
        // unlockAnimal and unlockBasket are forwarded as written.
        switch(level) {
            case 1:
                db.unlokItem("MilkShake");
                db.unlokItem("Mango");
                db.unlokItem("Glass");
                break;
            case 3:
                db.unlokItem("IceCream");
                db.unlokItem("Vanilla");
                db.unlokItem("Cone");
                break;
            case 4:
                db.unlokItem("Strawberry");
                break;
            case 5:
                db.unlockAnimal("Hen",0,1);
                db.unlockBasket("Baskets",2);
                db.unlockBasket("Pans", 1);
                db.unlockBasket("Plates", 1);
                break;
            case 6:
                db.unlokItem("Blueberry");
                break;
            case 8:
                db.unlockAnimal("Sheep",0,1);
                db.unlockBasket("Baskets", 3);
                db.unlokItem("Sewing");
                db.unlokItem("Shirt");
                break;
            case 9:
                db.unlokItem("Chocolate");
                break;
            case 10:
                db.unlockAnimal("FishPond",0,1);
                db.unlockBasket("Baskets", 4);
                db.unlokItem("Fish");
                break;
            case 11:
                db.unlokItem("FishCutter");
                db.unlokItem("FishFry");
                break;
        }


    }

    //check whether to show unlock ui or not
    public bool showUnlockPanel(int currentLevel) {
       
        // Returns false only when a help panel is opened on this call, telling the caller to hold
        // customers back. Levels with no case, and levels whose help key is already 1, return
        // true.
        bool makeCustomerActive = true;
        switch(currentLevel) {
            case 1:
                // AH1 is not set here; help1Completed sets it. Until that runs, this branch hides
                // both jump buttons and shows the serve help every time level 1 is checked.
                if(getHelpId("AH1") == 0) {
                    makeCustomerActive = false; print("Fisrst Level");
                    AnimalShopGamemanager.instance.jumpToFarmButton.SetActive(false);
                    AnimalShopGamemanager.instance.jumpToShopButton.SetActive(false);
                    serveHelp.SetActive(true);
                }

                break;

            case 2:
                if (getHelpId("AH2") == 0) {
                    makeCustomerActive = false;
                    // The key is set before the panel is shown, so this help is offered only once
                    // even if the panel is never closed.
                    setHelpId("AH2");
                    milkShakeHelp.SetActive(true);
                }
                break;
            case 3:
                break;
            case 4:
                if (getHelpId("AH4") == 0) {
                    makeCustomerActive = false;
                    setHelpId("AH4");
                    iceCreamHelp.SetActive(true);
                }
                break;
            case 5:
                if(getHelpId("AH5") == 0) {
                    makeCustomerActive = false;
                    setHelpId("AH5");
                    setFlavorHelpInformation("Milk Shake",helpstrawberryGlass,helpStrawberryFlavor);

                    flavorHelp.SetActive(true);
                }
                break;
            case 6:
                if (getHelpId("AH6") == 0) {
                    makeCustomerActive = false;
                    setHelpId("AH6");
                    eggHelp.SetActive(true);
                }
                break;
            case 7:
                if (getHelpId("AH7") == 0) {
                    makeCustomerActive = false;
                    setHelpId("AH7");
                    setFlavorHelpInformation("Milk Shake", helpBlueberryGlass, helpBlueberryFlavor);
                    flavorHelp.SetActive(true);
                }
                break;
            case 8:
                break;
            case 9:
                if (getHelpId("AH8") == 0) {
                    makeCustomerActive = false;
                    setHelpId("AH8");
                    sewingHelp.SetActive(true);
                }
                break;
            case 10:
                if (getHelpId("AH10") == 0) {
                    makeCustomerActive = false;
                    setHelpId("AH10");
                    setFlavorHelpInformation("Ice Cream", helpChocolateIce, helpChocolateFlavor);
                    flavorHelp.SetActive(true);
                }
                break;
            case 11:
                if (getHelpId("AH11") == 0) {
                    makeCustomerActive = false;
                    setHelpId("AH11");
                    fishPondHelp.SetActive(true);
                }
                break;
            case 12:
                if (getHelpId("AH12") == 0) {
                    makeCustomerActive = false;
                    setHelpId("AH12");
                    fishFryHelp.SetActive(true);
                }
                break;
        }
        return makeCustomerActive;
    }

    //Animal shop level 1 help(Allow to play customers after enabling the shop buttons)
    public void setHelpId(string id) {
        // Marks a help id as seen by storing 1.
        PlayerPrefs.SetInt(id,1);
    }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so an id counts as unset until setHelpId
    /// stores 1.
    /// </summary>
    public int getHelpId(string id) {
        return PlayerPrefs.GetInt(id);
    }
    public void playHelpCustomers() {
        AnimalShop.instance.createHelpCustomers();
    }
    public void showEnterFarmHelp() {
        helpMilk++;
        // Only the second call with AH01 unset shows the cow-feeding help. Later calls push
        // helpMilk past 2, so this cannot fire again.
        if(helpMilk == 2 && getHelpId("AH01") == 0) {
            AnimalShopGamemanager.instance.displayCollectText.SetActive(false);
            AnimalShopGamemanager.instance.jumpToFarmButton.SetActive(true);
            AnimalShopGamemanager.instance.jumpToFarmButton.transform.GetChild(0).gameObject.SetActive(true);
            cowFeedingHelp.SetActive(true);
          
        }
    }
    public void showEnterShopHelp() {
        if (getHelpId("AH01") == 0) {
            AnimalShopGamemanager.instance.jumpToShopButton.SetActive(true);
            AnimalShopGamemanager.instance.jumpToShopButton.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    public void help1Completed() {
        // Setting both AH1 and AH01 stops the level 1 panel in showUnlockPanel and the enter-farm
        // and enter-shop helps from appearing again. Customers are enabled before the shop
        // button's first child is hidden.
        if(getHelpId("AH01") == 0) {
            setHelpId("AH1");
            AnimalShopGamemanager.instance.enableCustomers();
            AnimalShopGamemanager.instance.jumpToShopButton.transform.GetChild(0).gameObject.SetActive(false);
            setHelpId("AH01");
        }
    }

    public void closeHelpWindow() {
        // Enables customers again once a help panel is closed.
        AnimalShopGamemanager.instance.enableCustomers();
    }
    public void setFlavorHelpInformation(string info,Sprite item,Sprite flavor) {
        // Fills the shared flavour help panel. showUnlockPanel calls this before activating
        // flavorHelp, so the panel opens with the matching text and sprites.
        helpFlavorInformation.text = info;
        helpFlavorItem.sprite = item;
        helpFlavorSprite.sprite = flavor;
    }
}
