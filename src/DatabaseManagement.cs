/*
 * Loads saved game state from the database into public fields and parallel lists, passes it on to
 * other game components, and writes changes back through small update helpers. Start runs the
 * reads in an order where later queries filter on values that earlier ones set. Each read goes
 * through db, closes its reader before returning, and either keeps the last matching row or
 * appends one entry per row. Coin and gem totals are written to both PlayerPrefs and the database.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Data;

public class DatabaseManagement : MonoBehaviour {
	/// <summary>
	/// Every call on db is given SQL fragments built here: table names wrapped in single quotes,
	/// text values quoted, and numbers inserted bare.
	/// </summary>
	public ConnectDBTest db;
	public TargetPopUP targetPopUpScript;
	public ShopTable shopTable;
	public FieldPlacing fieldsPlace;
	public ProductPlacing productPlacing;
	public MachineController machineCntrl;

	//main properties
	public int mainLevel;
	public int totalCoins;
	public int totalGems;

	//current level
	public int currentPlayingLevel;

	//level time target
	public int levelTime;
	public int levelTarget;
	public int levelCustomers;

	//fields
	public List<string> FieldNames = new List<string>();
	/// <summary>
	/// The Field lists are parallel, so index i in each list comes from the same row of Fields.
	/// Because they are only appended to, calling fetchFields again adds a second copy of every
	/// row.
	/// </summary>
	public List<int> FieldIds = new List<int> ();
	public List<int> FieldStatuss = new List<int> ();
	public List<string> FieldHoldings = new List<string> ();
	public List<int> FieldUnlock = new List<int> ();
	public List<string> FieldTargetDate = new List<string>();

	//Storage
	public List<string> storageProductName = new List<string>();
	public List<int> storageProductCount = new List<int>();

	//customer properties
	public List<int> customerPatienceTime = new List<int>();
	public List<int> customerNoOfProducts = new List<int> ();
	/// <summary>
	/// Holds the product ids of every customer's order in one flat list, three per row as read,
	/// until fetchOrderDetails strips the "N" placeholders.
	/// </summary>
	public List<string> customerProductsOrderId = new List<string>();
	//machine properties
	public List<string> allMachinesNames = new List<string>();
	public List<int> machineUnlockStatus = new List<int>();
	public List<int> machinesStatus = new List<int>();
	public List<int> machinePrepareTime = new List<int>();
	public List<int> machineCapacity = new List<int>();

	//for upgrades
	public List<string> allItemsNames = new List<string> ();
	/// <summary>
	/// Parallel to allItemsNames, and used together with it as the key pair when looking up prices.
	/// </summary>
	public List<int> allItemsStatus = new List<int> ();
	public List<int> allItemsPrice = new List<int> ();

	// Use this for initialization
	void Start () {
		fetchMainTable (); //1
		fetchCurrentValues (); //1
		fetchFields (); //1
		// fetchFields must fill the field lists before createFields is called.
		fieldsPlace.createFields (); //1
		fetchStorageDetails (); //1
		// This must follow fetchCurrentValues, because its query filters on currentPlayingLevel.
		fetchingTheLevelDetails (); //1
		// levelTarget is only set once fetchingTheLevelDetails has run.
		targetPopUpScript.setTargetDisplay (currentPlayingLevel,levelTarget); //1
		fetchSeedsGrowDetails (); //1
		fetchOrderDetails ();
		fetchItemsStatus ();
		// This needs the names and statuses that fetchItemsStatus has just appended.
		fetchItemsPrice ();
		unlockItems ();
		UnlockTable.instance.unlockAllitems ();
		getMachineNameAndStatus ();
		// The machine arrays are copied from lists that getMachineNameAndStatus has just filled.
		machineCntrl.unlockMachines (allMachinesNames.ToArray (), machinesStatus.ToArray (), machineUnlockStatus.ToArray ());
		getMachiensPrepareTime ();
		// This indexes the capacity, time and status lists, so it has to run after both machine
		// fetches.
		setMachineStatusAndPrepareTime ();
		startGame (); //1
	}
	public void afterTargetPopup(){
	}

	//MAIN TABLE FETCH
	public void fetchMainTable() {
		IDataReader reader = db.fetchFromDatabase ("\'MainTable\'", new string[]{ "Levels","Coins","Gems" },null);
		// If MainTable has several rows, the last one wins. If it has none, the three fields keep
		// their earlier values.
		while (reader.Read()) {
			mainLevel = reader.GetInt32 (0);
			totalCoins = reader.GetInt32 (1);
			totalGems = reader.GetInt32 (2);
		}
		reader.Close ();
		Gamemanager.instance.assaignCoinsAndGems ();
	}

	public void UpdateMainTable(string id, int newValue){
		// No condition is passed, and the value is quoted. For example, ("Coins", 50) gives the
		// single assignment Coins='50'.
		db.update1FieldtoDatabse ("\'MainTable\'", new string[]{ id + "=\'" + newValue + "\'" });
	}

	public void startGame() {
		FarmGameUI.instance.targetPopUp.SetActive (true);
	}

	public void fetchCurrentValues() {
		IDataReader reader = db.fetchFromDatabase ("\'CurrentTable\'",new string[]{ "Level" },null);
		while(reader.Read())
		{
			currentPlayingLevel = reader.GetInt32 (0);
		}
		reader.Close ();
	}

	//FIELD FETCH
	public void fetchFields() {
		IDataReader reader = db.fetchFromDatabase ("\'Fields\'",new string[]{ "FieldName", "FieldId", "FieldStatus", "FieldHolding", "FieldTargetDate", "XPos", "YPos", "ZPos","Unlock" },null);
		while (reader.Read ()) {
			FieldNames.Add (reader.GetString (0));
			FieldIds.Add (reader.GetInt32 (1));
			FieldStatuss.Add (reader.GetInt32 (2));
			FieldHoldings.Add (reader.GetString (3));
			FieldTargetDate.Add (reader.GetString (4));
			// Ordinal 8 is Unlock. Ordinals 5 to 7 are read by the query but not stored.
			FieldUnlock.Add (reader.GetInt32 (8));
		}
		reader.Close ();
	}

	//SEEDS FETCH
	public void fetchSeedsGrowDetails() {
		IDataReader reader = db.fetchFromDatabase ("\'Seeds\'",new string[]{ "SeedName", "GrowTime","Price" },null);
		while (reader.Read()) {
			SeedsGrowing.instance.initializeSeedsGrowingTime (reader.GetString (0), reader.GetInt32 (1),reader.GetInt32 (2));
		}
		reader.Close ();
	}

	//UPGRADES FETCH
	public void fetchItemsStatus() {
		IDataReader reader = db.fetchFromDatabase ("\'UpgradeItems\'",new string[]{"ItemName","Status"},null);
		while (reader.Read()) {
			allItemsNames.Add (reader.GetString (0));
			allItemsStatus.Add (reader.GetInt32 (1));
		}
		reader.Close ();
	}

	public void fetchItemsPrice() {
		for (int i = 0; i < allItemsNames.Count; i++) {
			// There is one query per item, keyed on name plus current status. allItemsPrice lines
			// up with allItemsNames only if each pair matches exactly one row.
			IDataReader reader = db.fetch2FromDatabase ("\'UpgradeItemsDetails\'", new string[]{ "Price" }, "ItemName=\'" + allItemsNames [i] + "\'", "Status="+allItemsStatus[i]);
			while (reader.Read ()) {
				allItemsPrice.Add (reader.GetInt32 (0));
				SeedsGrowing.instance.assaignItemsPrice (allItemsNames [i], reader.GetInt32 (0), allItemsStatus [i]);
			}
			reader.Close ();
		}
	}
		
	public void fetchStorageDetails() {
		IDataReader reader = db.fetchFromDatabase ("\'Storage\'",new string[]{ "Product", "NoOfHaving" },null);
		while (reader.Read ()) {
			storageProductName.Add (reader.GetString (0));
			storageProductCount.Add (reader.GetInt32 (1));
		}
		reader.Close ();
	}
		
	//field change information update
	public void updateFieldInformation(string fieldName, int fieldId, int fieldStatus, string fieldhold, string fieldTar, int xpo, int ypos, int zpos) {
		// Every column is rewritten, including the name and id used in the two match conditions.
		// For example, ("F1", 3, ...) matches on FieldName='F1' and FieldId=3.
		db.update2FieldstoDatabse ("\'Fields\'",new string[] { "FieldName=\'" + fieldName + "\'","FieldId="+fieldId,"FieldStatus="+fieldStatus,"FieldHolding=\'"+fieldhold+"\'","FieldTargetDate=\'"+fieldTar+"\'","XPos="+xpo,"YPos="+ypos,"ZPos="+zpos },"FieldName=\'" + fieldName + "\'","FieldId="+fieldId);
	}

	//storage management having count updation
	public void updateStorageTabelQuery(string productName, int newValue){
		db.updateFieldstoDatabse ("\'Storage\'", new string[]{ "NoOfHaving="+newValue }, "Product=\'"+productName+"\'");
	}

	//unlock items functionality
	public void unlockItems() {
		for (int i = 0; i < UnlockTable.instance.unlockItemName.Count; i++) {
			// Appends one count per name, in the same order as unlockItemName.
			UnlockTable.instance.unlockItemStatus.Add (returnUnlockItemCount(UnlockTable.instance.unlockItemName [i]));
		}
	}

	public int returnUnlockItemCount(string id) {
		int unlockItemCount = 0;
		// If no row matches, the count stays 0. If several rows match, the last one is returned.
		IDataReader reader = db.fetchFromDatabase ("\'Unlock\'",new string[]{ "NoUnlocked" },"ItemName=\'"+id+"\'");
		while (reader.Read ()) {
			unlockItemCount = reader.GetInt32 (0);
		}
		reader.Close ();
		return unlockItemCount;
	}

	//update Unlocks
	public void updateUnlockTable(string itemName,int newValue ) {
		db.updateFieldstoDatabse ("\'Unlock\'",new string[] { "NoUnlocked="+newValue },"itemName=\'"+itemName+"\'");
	}

	public void updateUnlockMachine(string machineName){
		int val = 1;
		db.updateFieldstoDatabse ("\'Machines\'",new string[]{ "Unlock="+val},"MachineName=\'"+machineName+"\'");
	}

	//Target and level time details
	public void fetchingTheLevelDetails() {
		IDataReader reader = db.fetchFromDatabase ("\'LevelTable\'",new string[]{ "LevelTime", "TargetCoins", "NoOfCus" },"LevelNo="+currentPlayingLevel);
		while (reader.Read ()) {
			levelTime = reader.GetInt32 (0);
			levelTarget = reader.GetInt32 (1);
			levelCustomers = reader.GetInt32 (2);
		}
		reader.Close ();
		shopTable.levelCustomers = levelCustomers;
	}

	//INITIALIZING ORDERS FOR CUSTOMERS
	public void fetchOrderDetails() {
		IDataReader reader = db.fetchFromDatabase ("\'OrderManagementTable\'",new string[]{ "PatienceTime", "NoOfProducts", "Product1", "Product2", "Product3"},"LevelNo="+currentPlayingLevel);
		while (reader.Read ()) {
			customerPatienceTime.Add (reader.GetInt32 (0));
			customerNoOfProducts.Add (reader.GetInt32 (1));
			customerProductsOrderId.Add (reader.GetString (2));
			customerProductsOrderId.Add (reader.GetString (3));
			customerProductsOrderId.Add (reader.GetString (4));
		}
		reader.Close ();
		//removing Unwanted Product names such as Product1=P5,Product2=N,Product3=N
		while (customerProductsOrderId.Contains ("N")) {
			customerProductsOrderId.Remove ("N");
		}
	}

	//updating the current level
	public void updateLevel(int newLevel) {
		// The condition uses the old level, so this update must run before currentPlayingLevel is
		// reassigned. If the two steps were swapped, the update would look for the new level and
		// miss the stored row.
		db.updateFieldstoDatabse ("\'CurrentTable\'",new string[]{ "Level="+ newLevel },"Level="+currentPlayingLevel);
		currentPlayingLevel = newLevel;
	}

	//MACHINE MANAGEMENT
	public void getMachineNameAndStatus(){
		IDataReader reader = db.fetchFromDatabase ("\'Machines\'",new string[]{ "MachineName","Status","Unlock"  },null);
		while (reader.Read ()) {
			allMachinesNames.Add (reader.GetString (0));
			machinesStatus.Add (reader.GetInt32 (1));
			machineUnlockStatus.Add (reader.GetInt32 (2));
		}
		reader.Close ();
	}
	public void getMachiensPrepareTime(){
		for (int i = 0; i < allMachinesNames.Count; i++) {
			// Like fetchItemsPrice, this runs one query per machine. The prepare-time and capacity
			// lists stay aligned with allMachinesNames only when each name and status pair matches
			// exactly one row.
			IDataReader reader = db.fetch2FromDatabase ("\'MachineDetails\'", new string[]{ "PrepareTime","Capacity" }, "MachineName=\'" + allMachinesNames [i] + "\'", "Status=" + machinesStatus [i]);
			while (reader.Read ()) {
				machinePrepareTime.Add (reader.GetInt32 (0));
				machineCapacity.Add (reader.GetInt32 (1));
			}
			reader.Close ();
		}
	}
	public void setMachineStatusAndPrepareTime() {
		// The positions are fixed: indexes 0 to 3 go to the juice mixer, fries, popcorn and corn
		// bowl fields, in the order the Machines rows were read. Each list must therefore hold at
		// least four entries.
		machineCntrl.juiceMixerCapacity = machineCapacity [0];
		machineCntrl.fMachineCapacity =machineCapacity [1];
		machineCntrl.cMachineCapacity = machineCapacity [2];
		machineCntrl.cPMachineCapacity =machineCapacity [3];

		machineCntrl.juiceMixerPreparingTime =machinePrepareTime [0];
		machineCntrl.friesPreparingTime = machinePrepareTime [1];
		machineCntrl.popCornPreparingTime = machinePrepareTime [2];
		machineCntrl.cornBowlPreparingTime = machinePrepareTime [3];

		machineCntrl.jMachineStatus = machinesStatus [0];
		machineCntrl.fMachineStatus = machinesStatus [1];
		machineCntrl.cMachineStatus = machinesStatus [2];
		machineCntrl.cPMachineStatus =(machinesStatus[3]);
		//fill the machine nulls with active machines and avoiding same item in machines
		machineCntrl.initializeMachineFreeplaces ();
	}
	//star count per level in level selection
	public int getLevelCurrentStar(int levelNo) {
		int noOfStars = 0;
		// Returns 0 when the level has no row.
		IDataReader reader = db.fetchFromDatabase ("\'LevelTable\'",new string[]{ "Stars" },"LevelNo="+levelNo);
		while (reader.Read ()) {
			noOfStars = reader.GetInt32 (0);
		}
		reader.Close ();
		return noOfStars;
	}

	//updating the level stars
	public void updateStars(int levelNo, int noOfStars) {
		db.updateFieldstoDatabse ("\'LevelTable\'",new string[]{ "Stars="+noOfStars },"LevelNo="+levelNo);
	}

	//Field manage
	public void unlockField(int id) {
		int s = 1;
		// Sets Unlock to 1 on the row matching FieldId.
		db.updateFieldstoDatabse ("\'Fields\'",new string[]{ "Unlock=" + s },"FieldId="+id);
	}

	//buy process
	public void buyCoins(int no_Of_Coins) {
		// The new total starts from the stored PlayerPrefs value, not from totalCoins. A missing
		// key reads as 0, so buying 100 then stores 100.
		totalCoins = PlayerPrefs.GetInt ("TotalCoins") + no_Of_Coins;
		PlayerPrefs.SetInt ("TotalCoins", totalCoins);
		// With no condition passed, the Coins value is written without a row filter.
		db.update1FieldtoDatabse ("\'MainTable\'", new string[]{ "Coins=" + totalCoins });
		Gamemanager.instance.assaignCoinsAndGems ();
		PlayerPrefs.Save ();
		FarmGameUI.instance.displayTotaCoinsAndGems ();
	}
	public void buyGems(int no_Of_Gems) {
		totalGems = PlayerPrefs.GetInt ("TotalGems") + no_Of_Gems;
		PlayerPrefs.SetInt ("TotalGems", totalGems);
		db.update1FieldtoDatabse ("\'MainTable\'", new string[]{ "Gems=" + totalGems });
		Gamemanager.instance.assaignCoinsAndGems ();
		PlayerPrefs.Save ();
		FarmGameUI.instance.displayTotaCoinsAndGems ();
	}
	public void useCoins(int no_Of_Coins) {
		// The current total comes from PlayerPrefs, and the result is mirrored into totalCoins and
		// MainTable.
		int coins = PlayerPrefs.GetInt ("TotalCoins");
		coins -= no_Of_Coins;
		PlayerPrefs.SetInt ("TotalCoins", coins);
		totalCoins = coins;
		db.update1FieldtoDatabse ("\'MainTable\'", new string[]{ "Coins=" + coins });
		Gamemanager.instance.assaignCoinsAndGems ();
		FarmGameUI.instance.displayTotaCoinsAndGems ();
	}
	public void useGems(int no_Of_Gems) {
		int gems = PlayerPrefs.GetInt ("TotalGems");
		gems -= no_Of_Gems;
		PlayerPrefs.SetInt ("TotalGems", gems);
		totalGems = gems;
		db.update1FieldtoDatabse ("\'MainTable\'", new string[]{ "Gems=" + gems });
		Gamemanager.instance.assaignCoinsAndGems ();
		FarmGameUI.instance.displayTotaCoinsAndGems ();
	}

	//GENERAL STATUS FETCH
	public int getCurrentStatusOfItem(string tableName, string reqColumnName, string matchinngColumnName, string id) {
		int status = 0;
		// This is a generic lookup. For example, ("Machines", "Status", "MachineName", "Mixer")
		// reads Status from table 'Machines' where MachineName='Mixer'. It returns 0 when nothing
		// matches.
		IDataReader reader = db.fetchFromDatabase ("\'"+tableName+"\'",new string[]{ reqColumnName },matchinngColumnName+"=\'"+id+"\'");
		while (reader.Read ()) {
			status = reader.GetInt32 (0);
		}
		reader.Close ();
		return status;
	}

	//GENERAL STATUS UPDATE
	public void setUpdateStatusOfItem(string tableName, string reqColumnName, string matchinngColumnName, string matchingId,int newState) {
		// The new state goes in unquoted as a number, while matchingId is quoted as text.
		db.updateFieldstoDatabse ("\'"+tableName+"\'", new string[]{ reqColumnName+"="+newState }, matchinngColumnName+ "=\'"+matchingId+"\'");
	}

	//shop update details fetch
	public void fetchShopUpdateDetails() {
		// This depends on mainLevel having been loaded by fetchMainTable. With mainLevel 4, the
		// conditions are Unlock<=4 and State<3. Rows are appended to Gamemanager's lists without
		// clearing them first.
		IDataReader reader = db.fetch2FromDatabase ("\'ShopUpdate\'",new string[]{ "Name","State","Unlock" }, "Unlock<=" + mainLevel, "State<" + 3);
		while (reader.Read ()) {
			Gamemanager.instance.updateNames.Add (reader.GetString (0));
			Gamemanager.instance.updateState.Add (reader.GetInt32 (1));
		}
		reader.Close ();
	}

	//Upgrade the details
	public int[] getUpdatedItemCoinsAndGems(string name, int state) {
		int[] values = new int[2];
		// Returns {coins, gems} from the last matching row, or {0, 0} when no row has this name
		// and status.
		IDataReader reader = db.fetch2FromDatabase ("\'UpgradeItemsDetails\'",new string[]{ "Coins","Gems" }, "ItemName=\'" + name + "\'", "Status="+state);
		while (reader.Read ()) {
			values[0] = reader.GetInt32 (0);
			values[1] = reader.GetInt32 (1);
		}
		reader.Close ();
		return values;
	}
}
