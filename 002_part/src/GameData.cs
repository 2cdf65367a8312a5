/*
 * Holds the game's global state in static fields and builds the fixed catalogues of gear, tricks,
 * editor packs and store bundles. It also saves and restores player progress through PlayerPrefs.
 * init fills the catalogues, sets the objective reward from the store code and hooks the Facebook,
 * interstitial and store purchase events, then either restores saved state or sets up a new user.
 * Purchase callbacks set flags or add to dollarsGot, post the product to a receipt endpoint and
 * persist at once through saveStatePoint. Facebook login chains a friends graph request into a /me
 * request, and LastCustomRequest tells the shared reply handler which one arrived.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Nearly every member is static, so the rest of the game reads and writes them without a
/// reference. The component itself is only used as a host for the coroutines started through
/// Instance.
/// </summary>
public class GameData : MonoBehaviour
{

	/// <summary>
	/// Tags the Facebook graph request that was sent last. facebookReceivedCustomRequest receives
	/// every reply through one event and switches on LastCustomRequest to decide how to parse it.
	/// Only PostNotification, ME and GetFriends are handled there.
	/// </summary>
	public enum CustomRequestType {
		None,
		ME,
		GetLikes,
		PostToFriendsWall,
		PostToMyWall,
		GetFriends,
		PostNotification
	};

	public enum GameStatus {
		Game,
		Editor
	};

	//
	/// VARIABLES
	//

	// DEBUG VARIABLES
	public static bool debug = false;
	/// <summary>
	/// Both flags hold 0 or 1. Purchase and restore handlers set them, and they are persisted under
	/// the keys unlockedAll and adsfree.
	/// </summary>
	public static int unlockedAll = 0;
	public static int adsFree = 0;
	/// <summary>
	/// init also accepts codes 3 and 4, but those only change objectiveAwardMoney. initDelegates
	/// and initStoreMoneys act only on codes 0 to 2.
	/// </summary>
	public static int store = 1; //STORE 0,1:GooglePlay 2:Amazon

	//Clover Variables
	public static float clv = 0.1f;
	public static int adsCount = 0;
	public static levelType	Type = levelType.career;
	public static bool localLoading = true;
	
	//GameStatus Object
	public static GameStatus Mode = GameStatus.Game;
	public static string detail = string.Empty;
	public static System.IO.TextReader reader = null;
	public static System.IO.TextReader reader2 = null;
	public static FileInfo theSourceFile;
	
	public enum levelType {	career, custom };
	
	//Game Stats
	public static int money = 0;
	public static int fame = 0;
	/// <summary>
	/// Read from the device identifier when the class is first used. It is sent as UserID with
	/// every receipt report and with the Facebook user report.
	/// </summary>
	public static string UserID = SystemInfo.deviceUniqueIdentifier;
	public static string levelToLoad = "level 1";
	public static string clickedChallengesOf = string.Empty;
	
	/// <summary>
	/// The player's bank balance. Cash-pack purchases add 1000, 4000, 12000 or 36000 to it, and it
	/// is saved and restored under the key dollarsGot.
	/// </summary>
	public static int dollarsGot = 0;
	public static int dollarsToReceive = 0;
	/// <summary>
	/// These initialisers only hold until loadState or initUser runs. initUser sets doubleFlip,
	/// jumpCount and doubleControl to the same values, but sets canDoWheelie to 0 and
	/// activeBikerTrick to 0.
	/// </summary>
	public static int doubleFlip = 1;
	public static int canDoWheelie = 1;
	public static float doubleControl = 1f;
	public static int jumpCount = 1;
	/// <summary>
	/// init overwrites this value: store codes 0 to 2 give 75 and codes 3 to 4 give 150. The 100
	/// stays only for any other code.
	/// </summary>
	public static int objectiveAwardMoney = 100;

	//Device Information
	public static Vector3[] buttonsPositions;
	public static Vector3[] buttonsDefault;
	/// <summary>
	/// Backing field for Instance. WaitForRequest sets it back to null after destroying the object,
	/// so the next Instance read builds a new one.
	/// </summary>
	private static GameData instance = null;
	public static float ac = 2f;
	public static float fs = 2f;
	public static float sm = 1.1f;
	/// <summary>
	/// Saved and restored as floats under fullac, fullfs and fullsm. initUser does not reset them.
	/// </summary>
	public static float fullac = 0f;
	public static float fullfs = 0f;
	public static float fullsm = 0f;
	public static int gameScore = 0;
	
	/// <summary>
	/// Persisted under the keys music and sound. initUser leaves them at their current values.
	/// </summary>
	public static int musicState = 1;
	public static int soundFXState = 1;
	public static int pressTutorial = 0;
	
	//INAPP ads
	public static DateTime interstitialAdTime;
	
	//Global
	public static int inited = 0;
	
	//Start Login with Facebook, Game Center and/ Android
	public static string fbid = string.Empty;
	public static string gcid = string.Empty;
	/// <summary>
	/// Facebook first name taken from the ME reply. saveState writes it under the key name, and
	/// loadState reads it back from that key.
	/// </summary>
	public static string first = string.Empty;

	/// <summary>
	/// Raised by notificationsRequest whenever the message queue is non-empty after a download.
	/// </summary>
	public static event Action notificationsReceived;
	/// <summary>
	/// Guard for initDelegates. It becomes 1 after the first subscription, so later calls to
	/// initDelegates do not attach the handlers a second time.
	/// </summary>
	private static int StoreKitDelegates = 0;
	public static int menuStoreIsOpen = 0;

	//Data Server Information
	public static int userDataSentToServer = 0;

	//Equipement Details
	public static int helmet;
	public static int uniform;
	public static int bike;
	
	//Arrays
	public static gear[] items;
	/// <summary>
	/// Indexed like items. initItems sets every slot to 0, then the three starter pieces to 1, then
	/// the selected helmet, uniform and bike to 2.
	/// </summary>
	public static int[] itemState;
	/// <summary>
	/// Indexed like bikerTricks. initTricks gives only Jump, at index 1, a non-zero value.
	/// </summary>
	public static int[] trickItemState;
	public static int[] editorItemsState;
	
	//Biker Trick Variables
	public static int activeBikerTrick = 2;
	public static int lastActivetrick = 0;
	/// <summary>
	/// Notification queue. notificationsRequest appends to the end and notificationClicked takes
	/// from the end, so the newest message is handled first.
	/// </summary>
	public static List<message> messages;
	/// <summary>
	/// Set by facebookLogin to GetFriends and by sendDataToServer to ME, right before each issues
	/// its graph request.
	/// </summary>
	public static CustomRequestType LastCustomRequest;
	
	//Active BikerTrick object
	public static bikerTrick[] bikerTricks;
	
	//Active editorItem object
	public static editorItem[] editorItems;
	
	//Active Store Items object
	public static storeMoney[] storeMoneys;
	
	//In App Purchase in progress
	public static string LatestProduct;

	public static string languageSelected = "en";
	
	/// <summary>
	/// One notification. text holds the message body, and data holds the id attribute that
	/// notificationClicked uses as the level to load when the player accepts.
	/// </summary>
	public class message	{
		public string text;
		public string data;
		
		public message(string text, string data) {
			this.text = text;
			this.data = data;
		}
	}

	//Define keep info for each gear in the game
	public class gear
	{
		public string name;
		public string type;
		public string item;
		public string trick;
		public string imgName;
		public float ac;
		public float fs;
		public float sm;
		public int price;
		public int trickScore; 
	
		public gear(string name, string type, string item, string imgName, float money, float time,
			float combo, int price,string trick,
			int trickScore) {
			this.name = name;
			this.type = type;
			this.item = item;
			this.imgName = imgName;
			this.ac = time;
			this.fs = money;
			this.sm = combo;
			this.price = price;
			this.trick = trick;
			this.trickScore = trickScore;	
		}
	}

	//Define keep info for each biker trick in the game
	public class bikerTrick
	{
		public string trickName;
		public string trickType;
		public int trickScore;
		public int trickCost;
		/// <summary>
		/// Set to 0.015 for every trick entry and to 0 for jump and passive entries.
		/// </summary>
		public float progressValue;
	
		public bikerTrick(string name, int score, int cost, string type, float progressValue)
		{
			this.trickName = name;
			this.trickScore = score;
			this.trickCost = cost;
			this.trickType = type;
			this.progressValue = progressValue;
		}
	}
	
	//Define keep info for each editorItem
	public class editorItem
	{
		public string editorItemName;
		public string imgName;
		public int editorItemPrice;
		
		public editorItem(string editorItemName, int editorItemPrice, string imgName)
		{
			this.editorItemName = editorItemName;
			this.editorItemPrice = editorItemPrice;
			this.imgName = imgName;
		}

	}

	//Define Store Cash and Prices for each Package
	public class storeMoney
	{
		public string storeMoneyName;
		public string storeImgName;
		public string storeBundleID;
		public int storeMoneyCash;
		public string storeMoneyCost;
		
		/// <summary>
		/// The price is kept as text. storeImgName receives the generic product id, which
		/// receiptValidationSuccessful matches through LatestProduct. storeBundleID receives the
		/// store-specific SKU that the Google Play and Amazon handlers match.
		/// </summary>
		public storeMoney(string storeMoneyName, int storeMoneyCash, string storeMoneyCost, string storeImgName, string storeBundleID)
		{
			this.storeMoneyName = storeMoneyName;
			this.storeMoneyCash = storeMoneyCash;
			this.storeMoneyCost = storeMoneyCost;
			this.storeImgName = storeImgName;
			this.storeBundleID = storeBundleID;
		}

	}
	/// <summary>
	/// Has twenty slots once initTutorialFlags runs. The Facebook ME reply sets slot 15 to 1.
	/// </summary>
	public static  int[] tutorialFlags;
	
	//Facebook
	public static List<facebookFriend> FBFriendsPlaying;
	/// <summary>
	/// Null until the first friends reply arrives. facebookLogin uses this null to decide between
	/// fetching friends and going straight to the ME request.
	/// </summary>
	public static List<facebookFriend> FBFriendsNotPlaying;
	
	public class facebookFriend
	{
		public string id;
		public string name;
		
		public facebookFriend(string id,string name)
		{
			this.id = id;
			this.name = name;
		}
		
	}
	
	/// <summary>
	/// On the first read, and again after WaitForRequest clears instance, it creates a GameObject
	/// named GameData with this component and marks it to survive scene loads. WaitForRequest later
	/// finds it by that name.
	/// </summary>
	public static GameData Instance
	{
		get 
		{
			if (instance == null)
			{
				GameObject go = new GameObject();
				instance = go.AddComponent<GameData>();
				go.name = "GameData";
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}
	
	#region Setup and Initialization functions
	//INIT GAMEDATA HERE
	public static void init() 
	{
		
		// Returns early when inited is 1; nothing else in the method depends on the flag.
		if(inited == 1)
		{
			
			if(debug) print("DEBUG: Game has already inited. No Need to do it again");
			return;
			
		}

		if(debug) print("DEBUG: Initializing game for the first time");

		// Store codes 0, 1 and 2 pay 75 per objective, and codes 3 and 4 pay 150. Any other code
		// keeps the field's default of 100.
		switch (store) {
		case 0:
		case 1:
		case 2:
			objectiveAwardMoney = 75;
			break;
		case 3:
		case 4:
			objectiveAwardMoney = 150;
			break;
		}

		// Each catalogue builder seeds its state array and skips itself if its catalogue already
		// exists. loadState, called afterwards, replaces those arrays with the saved ones for a
		// returning player. So the seeded states survive only for a new user, who goes through
		// initUser instead.
		initItems();
		initTricks();
		initEditorItems();
		initStoreMoneys();
		initDelegates();
		initNotifications();

		
		//start initializing game Data
		loadState();
	}
	
	public static void initNotifications()
	{
		// An existing queue is kept, so queued messages survive a repeated call.
		if(messages != null) return;
		
		messages = new List<message>();
	}
	
	//Delegates for In App Purchase
	public static void initDelegates()
	{
		
		if(debug) print("DEBUG: .Initializing delegates\n ");
		
		if(StoreKitDelegates == 0)
		{
			
			FacebookManager.sessionOpenedEvent += facebookLogin;
			FacebookManager.graphRequestCompletedEvent += facebookReceivedCustomRequest;
			BurstlyManager.InterstitialSuccessEvent += resetAdTimer;
			// Codes 0 and 1 both use the Google Play manager and code 2 uses Amazon. The Facebook
			// and interstitial handlers above are attached whatever the code is.
			if (store == 1 || store ==0)
			{
				if(debug) Debug.Log("Init delegates");
				IABAndroidManager.purchaseSucceededEvent += purchaseSuccessful;
				IABAndroidManager.transactionsRestoredEvent += restoreTransactionsSuccessful;
				IABAndroidManager.transactionRestoreFailedEvent += restoreTransactionsFailed;
			}
			else if(store == 2)
			{
				AmazonIAPManager.purchaseSuccessfulEvent += HandleAmazonIAPManagerpurchaseSuccessfulEvent;
				AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
			}

			StoreKitDelegates = 1;
		}//end of delegates
		
	}
	
	#region Initialize variables 
	//***Tricks have a name, a score, a cost, a type (jump, trick or passive) and a progress value
	public static void initTricks()
	{
		
		// Returns without touching trickItemState when the catalogue already exists, so any state
		// loaded earlier is kept.
		if(bikerTricks != null)
		{
			return;
		}
		
		if(debug) print("DEBUG: .Initializing BikerTricks\n");
		
		//Length 13: 12 tricks, jumps and passives plus the 1st null item
		//bikerTrick
		bikerTricks = new bikerTrick[13];
		
		//First is empty so that tricks ordering stays the same
		bikerTricks[0] = null;
		
		//First Jump is free
		bikerTricks[1] = new bikerTrick("Jump", 0, 1000, "jump",0.0f);
		
		//Below are tricks with cost and score increment	
		bikerTricks[2] = new bikerTrick("NoHands", 15000, 2000, "trick",0.015f);
		// Slot n costs n × 1000; for example, Screwdriver in slot 12 costs 12000. Scoring tricks
		// sit in even slots, and their scores rise by 2000 from 15000. Odd slots after the first
		// hold jump or passive unlocks that score 0.
		bikerTricks[3] = new bikerTrick("Wheelie", 0, 3000, "passive",0.0f);

		bikerTricks[4] = new bikerTrick("Superman", 17000, 4000, "trick",0.015f);
		bikerTricks[5] = new bikerTrick("Jump2", 0, 5000, "jump",0.0f);

		bikerTricks[6] = new bikerTrick("Salute",19000, 6000, "trick",0.015f);
		bikerTricks[7] = new bikerTrick("Air2", 0, 7000, "passive",0.0f);

		bikerTricks[8] = new bikerTrick("Ballet", 21000, 8000, "trick",0.015f);
		bikerTricks[9] = new bikerTrick("Flip2",  0, 9000, "passive",0.0f);

		bikerTricks[10] = new bikerTrick("Uaretheman",23000, 10000, "trick",0.015f);
		bikerTricks[11] = new bikerTrick("Jump3", 0, 11000, "jump",0.0f);

		bikerTricks[12] = new bikerTrick("Screwdriver", 25000, 12000, "trick",0.015f);
		
		//Only "Jump"(1) is available in the begining
		trickItemState = new int[13];
		trickItemState[0] = 0;
		// Only Jump starts with a non-zero state, 2. Index 0 stays 0 to match the null entry.
		trickItemState[1] = 2;
		trickItemState[2] = 0;
		trickItemState[3] = 0;
		trickItemState[4] = 0;
		trickItemState[5] = 0;
		trickItemState[6] = 0;
		trickItemState[7] = 0;
		trickItemState[8] = 0;
		trickItemState[9] = 0;
		trickItemState[10] = 0;
		trickItemState[11] = 0;
		trickItemState[12] = 0;
		
		
	}
	
	//***EditorItems have a name and a cost
	//***editorItemsState: 0->NotBought,1->Active/Bought
	public static void initEditorItems()
	{
		if(editorItems != null)
		{
			return;
		}
		
		if(debug) print("DEBUG: .Initializing editorItems\n");
		
		editorItems = new editorItem[5];

		// Slot 0 has no item, but its state is 1. Packs 1 to 4 cost 100, 500, 1500 and 5000.
		editorItems[0] = null;
		editorItems[1] = new editorItem("Editor Pack 1", 100,"editorPack");
		editorItems[2] = new editorItem("Editor Pack 2", 500,"editorPack");
		editorItems[3] = new editorItem("Editor Pack 3", 1500,"editorPack");
		editorItems[4] = new editorItem("Editor Pack 4", 5000,"editorPack");
		
		editorItemsState = new int[5];
		editorItemsState[0] = 1;
		editorItemsState[1] = 0;
		editorItemsState[2] = 0;
		editorItemsState[3] = 0;
		editorItemsState[4] = 0;

	}

	//***StoreMoneys have a name, cash amount, cost, imgName and bundle ID
	public static void initStoreMoneys()
	{
		if(storeMoneys != null)
		{
			return;
		}
	
		if(debug) print("DEBUG: .Initializing Store Items");
		
		// Both branches build the same six entries and differ only in the store-specific SKU in
		// the last argument. Entries 0 and 1 are ad removal and unlock-all. Entries 2 to 5 are
		// cash packs of 1000, 4000, 12000 and 36000.
		if (store == 0 || store == 1) {
			storeMoneys = new storeMoney[6];

			storeMoneys[0] = new storeMoney("No Ads", 1000, "0.99","com.zalrizo.maxspeed.removeads","com.zalrizo.maxawesome.android.rowgplay.removeads");
			storeMoneys[1] = new storeMoney("Unlock All", 1000, "1.99","com.zalrizo.maxspeed.unlockall","com.zalrizo.maxawesome.android.rowgplay.unlockall");
			storeMoneys[2] = new storeMoney("afew", 1000, "0.99","com.zalrizo.maxspeed.afew","com.zalrizo.maxawesome.android.rowgplay.afew");
			storeMoneys[3] = new storeMoney("some", 4000, "2.99","com.zalrizo.maxspeed.some","com.zalrizo.maxawesome.android.rowgplay.some");
			storeMoneys[4] = new storeMoney("a lot", 12000, "4.99","com.zalrizo.maxspeed.alot","com.zalrizo.maxawesome.android.rowgplay.alot");
			storeMoneys[5] = new storeMoney("countless", 36000, "9.99","com.zalrizo.maxspeed.countless","com.zalrizo.maxawesome.android.rowgplay.countless");

		} else if (store == 2) {

			storeMoneys = new storeMoney[6];

			storeMoneys[0] = new storeMoney("No Ads", 1000, "0.99","com.zalrizo.maxspeed.removeads","com.zalrizo.maxawesome.android.rowkindle.removeads");
			storeMoneys[1] = new storeMoney("Unlock All", 1000, "1.99","com.zalrizo.maxspeed.unlockall","com.zalrizo.maxawesome.android.rowkindle.unlockall");
			storeMoneys[2] = new storeMoney("afew", 1000, "0.99","com.zalrizo.maxspeed.afew","com.zalrizo.maxawesome.android.rowkindle.afew");
			storeMoneys[3] = new storeMoney("some", 4000, "2.99","com.zalrizo.maxspeed.some","com.zalrizo.maxawesome.android.rowkindle.some");
			storeMoneys[4] = new storeMoney("a lot", 12000, "4.99","com.zalrizo.maxspeed.alot","com.zalrizo.maxawesome.android.rowkindle.alot");
			storeMoneys[5] = new storeMoney("countless", 36000, "9.99","com.zalrizo.maxspeed.countless","com.zalrizo.maxawesome.android.rowkindle.countless");

		}
	}
	
	static void productListRequestFailed(string error)
	{
		
	}
	
	/// <summary>
	/// Both restore outcomes only log and hide the activity indicator. Restored purchases on this
	/// path are not applied to the flags here.
	/// </summary>
	static void restoreTransactionsFailed(string error)
	{
		Debug.Log("Restore Transaction Failed");
		BurstlyAndroid.hideActivity();
	}
	
	static void restoreTransactionsSuccessful()
	{
		Debug.Log("Restore Transaction Success");
		BurstlyAndroid.hideActivity();
		
	}
	
	static void resetAdTimer()
	{
		// Runs after each successful interstitial and restarts the same two-minute window that
		// initUser opens for a new player.
		interstitialAdTime = DateTime.Now.AddMinutes(2);
		print(interstitialAdTime);	
	}


	/// <summary>
	/// Amazon restore path. It re-grants only the ad removal and unlock-all flags found among the
	/// receipts and writes each flag straight to PlayerPrefs. Cash packs in the receipts are not
	/// credited again.
	/// </summary>
	static void purchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
	{
		foreach (AmazonReceipt AmazonReceipt in receipts)
		{
			if(AmazonReceipt.sku == "com.zalrizo.maxawesome.android.rowkindle.removeads")
			{
				adsFree = 1;
				PlayerPrefs.SetInt("adsfree",adsFree);
			}
			if(AmazonReceipt.sku == "com.zalrizo.maxawesome.android.rowkindle.unlockall")
			{
				unlockedAll = 1;
				PlayerPrefs.SetInt("unlockedAll",unlockedAll);
			}
		}
	}

	/// <summary>
	/// Maps the Amazon SKU to its reward. Ad removal and unlock-all set flags, and the four cash
	/// packs add the same amounts as storeMoneyCash in initStoreMoneys. An unknown SKU changes
	/// nothing, but it is still reported, marked as paying and saved.
	/// </summary>
	static void HandleAmazonIAPManagerpurchaseSuccessfulEvent (AmazonReceipt obj)
	{
		string productIdentifier = obj.sku;
		
		print("purchaseSuccess:"+productIdentifier);
		
		switch(productIdentifier)
		{
		case "com.zalrizo.maxawesome.android.rowkindle.removeads":
		{	
			adsFree = 1;
			break;
		}
		case "com.zalrizo.maxawesome.android.rowkindle.unlockall":
		{
			unlockedAll = 1;
			if(debug) Debug.Log("Unlocking All Levels");
			break;
		}
		case "com.zalrizo.maxawesome.android.rowkindle.afew":
			dollarsGot+=1000;
			if(debug) Debug.Log("Receiving money");
			break;
		case "com.zalrizo.maxawesome.android.rowkindle.some":
			dollarsGot+=4000;
			if(debug) Debug.Log("Receiving money");
			break;
		case "com.zalrizo.maxawesome.android.rowkindle.alot":
			dollarsGot+=12000;
			if(debug) Debug.Log("Receiving money");						
			break;
		case "com.zalrizo.maxawesome.android.rowkindle.countless":
			dollarsGot+=36000;
			if(debug) Debug.Log("Receiving money");
			break;
			
		}
		
		//Report the purchase to the receipt server
		string url = "http://www.gamestudio.example/games/maxfastwheel/receipt.php";
		WWWForm form = new WWWForm();
		form.AddField("UserID", GameData.UserID);
		form.AddField("productIdentifier", productIdentifier);
		form.AddField("device", "AndroidAmazon");
		// The WWW request starts when it is constructed. Only in debug is it awaited by
		// WaitForRequest, which logs errors and then destroys the GameData object.
		WWW data = new WWW(url, form);
		
		if(debug) Instance.StartCoroutine(WaitForRequest(data));
		
		// Marks the player as having paid at least once. This class never clears the flag.
		if(PlayerPrefs.GetInt("uniquePayingUser") == 0) 
		{
			PlayerPrefs.SetInt("uniquePayingUser", 1);
		}
		
		LatestProduct = string.Empty;
		
		// Saves at once, so the new flags or balance reach PlayerPrefs without waiting for a later
		// save.
		saveStatePoint("Amazon purchase");
		
		if(debug) Debug.Log("Validating:" + productIdentifier);
		
	}


	
	//Small function that is called after a transaction gets accepted by GooglePlayStore
	static void purchaseSuccessful(string productIdentifier)
	{
		
		// Same mapping as the Amazon handler, but keyed on the Google Play SKUs. It also logs the
		// product id as an event through BurstlyAndroid before posting the report with the device
		// value AndroidGPlay.
		print("purchaseSuccess:"+productIdentifier);
		
		switch(productIdentifier)
		{
		case "com.zalrizo.maxawesome.android.rowgplay.removeads":
		{	
			adsFree = 1;
			break;
		}
		case "com.zalrizo.maxawesome.android.rowgplay.unlockall":
		{
			unlockedAll = 1;
			if(debug) Debug.Log("Unlocking All Levels");
			break;
		}
		case "com.zalrizo.maxawesome.android.rowgplay.afew":
			dollarsGot+=1000;
			if(debug) Debug.Log("Receiving money");
			break;
		case "com.zalrizo.maxawesome.android.rowgplay.some":
			dollarsGot+=4000;
			if(debug) Debug.Log("Receiving money");
			break;
		case "com.zalrizo.maxawesome.android.rowgplay.alot":
			dollarsGot+=12000;
			if(debug) Debug.Log("Receiving money");						
			break;
		case "com.zalrizo.maxawesome.android.rowgplay.countless":
			dollarsGot+=36000;
			if(debug) Debug.Log("Receiving money");
			break;
			
		}
		
		//Report the purchase to the receipt server
		string url = "http://www.gamestudio.example/games/maxfastwheel/receipt.php";
		WWWForm form = new WWWForm();
		form.AddField("UserID", GameData.UserID);
		form.AddField("productIdentifier", productIdentifier);
		form.AddField("device", "AndroidGPlay");
		BurstlyAndroid.logEvent(productIdentifier);	
		WWW data = new WWW(url, form);
		
		if(debug) Instance.StartCoroutine(WaitForRequest(data));
		
		if(PlayerPrefs.GetInt("uniquePayingUser") == 0) 
		{
			PlayerPrefs.SetInt("uniquePayingUser", 1);
		}
		
		LatestProduct = string.Empty;
		
		saveStatePoint("Google purchase");
		if(debug) Debug.Log("Validating:" + productIdentifier);
		
	}
	
	static void receiptValidationSuccessful()
	{
		// Keyed on LatestProduct, which holds the generic product ids, rather than on a store SKU.
		// It handles only unlock-all and the four cash packs, so an ad-removal id changes no flag
		// here.
		switch(LatestProduct)
		{
		case "com.zalrizo.maxspeed.unlockall":
		{
			unlockedAll = 1;
			if(debug) Debug.Log("Unlocking All Levels");
			break;
		}
		
		case "com.zalrizo.maxspeed.afew":
			dollarsGot+=1000;
			if(debug) Debug.Log("Receiving money");
			break;
		case "com.zalrizo.maxspeed.some":
			dollarsGot+=4000;
			if(debug) Debug.Log("Receiving money");
			break;
		case "com.zalrizo.maxspeed.alot":
			dollarsGot+=12000;
			if(debug) Debug.Log("Receiving money");						
			break;
		case "com.zalrizo.maxspeed.countless":
			dollarsGot+=36000;
			if(debug) Debug.Log("Receiving money");
			break;
			
		}

		FlurryBinding.logEvent("purchaseMade", false);
		FlurryBinding.logEvent("iap" + LatestProduct + "Complete", false);
		
		//Report the purchase to the receipt server
		if(Application.genuine)
		{
			// Sent only when Application.genuine is true, and unlike the store handlers the form
			// has no device field.
			string url = "http://www.gamestudio.example/games/maxfastwheel/receipt.php";
			WWWForm form = new WWWForm();
			form.AddField("UserID", GameData.UserID);
			form.AddField("productIdentifier", GameData.LatestProduct);
			WWW data = new WWW(url, form);
			
			if(debug) Instance.StartCoroutine(WaitForRequest(data));
		}
		
		if(PlayerPrefs.GetInt("uniquePayingUser") == 0) 
		{
			PlayerPrefs.SetInt("uniquePayingUser", 1);
			FlurryBinding.logEvent("uniquePayingUser", false);
		}
		
		// Cleared after crediting, so a repeated call with no new product matches no case and adds
		// nothing.
		LatestProduct = string.Empty;
		
		saveStatePoint("Receipt Validation");
	}
	
	//This is a flag for the count of successful tutorials
	public static void initTutorialFlags()
	{
		
		// An existing array is kept, so flags loaded by loadState are not wiped by a later call.
		if(tutorialFlags != null)
		{
			return;
		}

		if(debug) print("DEBUG: .Inititalizing Tutorial Flags");
		
		tutorialFlags = new int[20];
		
		for (int i=0; i<tutorialFlags.Length;i++)
		{
			tutorialFlags[i] = 0;
		}
		
		
	}

	public static void initItems()
	{
		//Caution 0st gear HAS to have -> trick == null AND trickScore == 0;
		if(items != null)
		{
			return;
		}

		if(debug) print("DEBUG: .Initializing Items Library\n");


	
		// Index layout: 0 to 9 are helmets, 10 to 19 plus 30 are uniforms, and 20 to 29 are bikes.
		// The first piece of each group costs 0. Helmet stats rise in the seventh constructor
		// argument, uniform stats in the fifth and bike stats in the sixth.
		items = new gear[31];
		
		//Helmets
		items[0] = new gear("Dad's Helmet","helmet","HelmetRed","HelmetRedOnly",0.0f,0.0f,0.0f,0,null,0);
		items[1] = new gear("Thunder Helmet","helmet","HelmetThunder","HelmetThunderOnly",0.0f,0.0f,0.1f,300,null,0);
		items[2] = new gear("Red Fire","helmet","HelmetFireRed","HelmetFireRed",0.0f,0.0f,0.2f,1000,null,0);
		items[3] = new gear("Speed Helmet","helmet","HelmetSpeed","HelmetSpeed",0.0f,0.0f,0.3f,1700,null,0);
		items[4] = new gear("Black Fire","helmet","HelmetFireBlack","HelmetFireBlack",0.0f,0.0f,0.4f,2400,null,0);
		items[5] = new gear("Army Helmet","helmet","HelmetArmy","HelmetArmy",0.0f,0.0f,0.5f,3100,null,0);
		items[6] = new gear("Rugby Helmet","helmet","RugbyHelmet","HelmetRugby",0.0f,0.0f,0.6f,3800,null,0);
		items[7] = new gear("Spartan Helmet","helmet","HelmetGreek","HelmetGreek",0.0f,0.0f,0.7f,4500,null,0);
		items[8] = new gear("Blue Helmet","helmet","HelmetCross","CrossHelmet",0.0f,0.0f,0.8f,5200,null,0);		
		items[9] = new gear("Skeleton Helmet","helmet","HelmetSkeleton","HelmetSkeleton",0.0f,0.0f,1.0f,6500,null,0);

		//Uniforms
		items[10] = new gear("Dad's Uniform","uniform","defaultUni","dadUniform",0.0f,0.0f,0.0f,0,null,0);
		items[11] = new gear("Pizza Boy","uniform","uniPizza","PizzaUniform",0.1f,0.0f,0.0f,300,null,0);
		items[12] = new gear("Red Fire","uniform","uniFireRed","RedFireUniform",0.2f,0.0f,0.0f,1000,null,0);
		items[13] = new gear("Speed Uniform","uniform","uniSpeed","SpeedUniform",0.3f,0.0f,0.0f,1700,null,0);
		items[14] = new gear("Black Fire","uniform","uniFireBlack","BlackFireUniform",0.4f,0.0f,0.0f,2400,null,0);
		items[15] = new gear("Army Uniform","uniform","uniArmy","ArmyUniform",0.5f,0.0f,0.0f,3100,null,0);
		items[16] = new gear("Baby Uniform","uniform","uniBaby","BabyUniform",0.6f,0.0f,0.0f,3800,null,0);
		items[17] = new gear("Spartan Uniform","uniform","uniGreek","GreekUniform",0.7f,0.0f,0.0f,4500,null,0);
		items[18] = new gear("Blue Uniform","uniform","uniThunder","ThunderUniform",0.8f,0.0f,0.0f,5200,null,0);
		items[19] = new gear("Football Uni","uniform","uniRugby","RugbyUniform",0.9f,0.0f,0.0f,5900,null,0);
		items[30] = new gear("Skeleton","uniform","uniSkeleton","SkeletonUniform",1.0f,0.0f,0.0f,6600,null,0);

		//Bikes
		items[20] = new gear("Dad's bike","bike","redBike","dadBike",0.0f,0.0f,0.0f,0,null,100000);
		items[21] = new gear("Pizza Bike","bike","bikePizza","PizzaBike",0.0f,0.2f,0.0f,600,null,100000);
		items[22] = new gear("Flame","bike","bikeRedFire","RedFireBike",0.0f,0.4f,0.0f,1300,null,0);
		items[23] = new gear("Speed Bike","bike","bikeGreen","GreenBike",0.0f,0.6f,0.0f,2000,null,0);
		items[24] = new gear("Black Fire","bike","bikeBlackFire","BlackFireBike",0.0f,0.8f,0.0f,2700,null,0);
		items[25] = new gear("Army Bike","bike","bikeArmy","ArmyBike",0.0f,1.0f,0.0f,3400,null,0);
		items[26] = new gear("Razor Bike","bike","bikePurple","PurpleBike",0.0f,1.2f,0.0f,4100,null,0);
		items[27] = new gear("Spartan Bike","bike","bikeGreek","GreekBike",0.0f,1.4f,0.0f,4800,null,0);
		items[28] = new gear("Blue Light","bike","bikeBlueLight","BlueLightBike",0.0f,1.6f,0.0f,5500,null,0);
		items[29] = new gear("Skeletor","bike","skeleton","SkeletonBike",0.0f,2.0f,0.0f,7000,null,0);

		// A missing key reads as 0, and 0 or any negative value falls back to the group default:
		// helmet 0, uniform 10, bike 20. For example, with no saved bike, GetInt returns 0, so
		// bike becomes 20.
		int b = PlayerPrefs.GetInt("helmet");
		helmet = b > 0 ? b : 0;
		int c = PlayerPrefs.GetInt("uniform");
		uniform = c > 0 ? c : 10;
		int d = PlayerPrefs.GetInt("bike");
		bike = d > 0 ? d : 20;
	
		itemState = new int[31];
		
		for(int i = 0; i<31;i++)
		{
				itemState[i] = 0;
		}//end for
		
		//Make sure everyone gets a standard helmet, uniform and bike
		itemState[0] = 1;
		itemState[10] = 1;
		itemState[20] = 1;

		// Set after the starters, so for a fresh player each default piece ends up at 2 rather
		// than 1.
		itemState[helmet] = 2;
		itemState[uniform] = 2;
		itemState[bike] = 2;
		
		
	}


	public static void initButtons()
	{
	}


	#endregion
	#endregion
	
	
	//
	#region SAVE AND LOAD STATE FUNCTIONS
	public static void saveStatePoint (string point)
	{
		
		if(debug) Debug.Log("From:" + point);
		
		// caller only appears in saveState's debug print; the point label is used only for the
		// debug log above.
		saveState(null);
	}
	
	public static void saveState(MonoBehaviour caller)
	{

		if(debug) print("DEBUG: Saving State:" + caller);

		// loadState checks this key to choose between restoring state and initUser, so any save,
		// including the first one from initUser, makes later loads restore.
		PlayerPrefs.SetInt("newUser",1);
		// Button layouts are written only once buttonsDefault exists. loadState turns an empty
		// stored array back into null.
		if(buttonsDefault != null)
		{
		PlayerPrefsX.SetVector3Array("buttonsPos",buttonsPositions);
		PlayerPrefsX.SetVector3Array("buttonsDefaults",buttonsDefault);}
		//Ads Variables
		PlayerPrefs.SetInt("adsCount", adsCount);
		
		//Flags
		PlayerPrefs.SetInt("unlockedAll", unlockedAll);
		PlayerPrefs.SetInt("adsfree", adsFree);
		
		PlayerPrefs.SetFloat("fullsm", fullsm);
		PlayerPrefs.SetFloat("fullfs", fullfs);
		PlayerPrefs.SetFloat("fullac", fullac);

		//Fame More Itemns to buy
		PlayerPrefs.SetInt("fame", fame);
		
		//Game Score
		PlayerPrefs.SetInt("gamescore",gameScore);
		
		//Jumps (Game Mechanics are onto this)
		PlayerPrefs.SetInt("jumpCount",jumpCount);
		
		//Combo Bonus
		PlayerPrefs.SetInt("doubleFlip",doubleFlip);
		PlayerPrefs.SetFloat("doubleControl",doubleControl);
		
		//Uset Money Collection
		PlayerPrefs.SetInt("dollarsGot", dollarsGot);

		//Tricks
		PlayerPrefs.SetInt("activeTrick",activeBikerTrick);
		
		//Music
		PlayerPrefs.SetInt("music",musicState);

		//Sound
		PlayerPrefs.SetInt("sound",soundFXState);
		
		//Wheelie Unlockable Trick 1
		PlayerPrefs.SetInt("canDoWheelie",canDoWheelie);

		//Game Center ID
		if(gcid != PlayerPrefs.GetString("gcid")) PlayerPrefs.SetString("gcid",gcid);
		
		//Facebook ID
		if(fbid != PlayerPrefs.GetString("fbid")) PlayerPrefs.SetString("fbid",fbid);
		
		if(first != PlayerPrefs.GetString("first")) PlayerPrefs.SetString("name",first);
		
		
		//Items Lock State
		if(itemState != null) PlayerPrefsX.SetIntArray("itemState", itemState);
		
		//The 3 selected items
		PlayerPrefs.SetInt("helmet", helmet);
		PlayerPrefs.SetInt("uniform", uniform);
		PlayerPrefs.SetInt("bike", bike);
		
		//Tricks State
		if(trickItemState != null) PlayerPrefsX.SetIntArray("trickItemState", trickItemState);

		//EditorItems State
		if(editorItemsState != null) PlayerPrefsX.SetIntArray("editorItemsState", editorItemsState);

		//Flags bits to check for (Tutorial)
		if(tutorialFlags != null) PlayerPrefsX.SetIntArray("tutorialFlags",tutorialFlags);
		
	}//end of SAVE STATE	
	
	
	public static void loadState()
	{
		
		if(debug) Debug.Log("Loading State");
		
		// Any value other than 1, including the 0 returned for a missing key, sends the player
		// through initUser and skips all loading below.
		if(PlayerPrefs.GetInt("newUser") != 1)
		{
			//Initialize new User
			initUser();
			return;
		}
			
		if(debug) print("DEBUG: Loading State\n");
		
		buttonsPositions = PlayerPrefsX.GetVector3Array("buttonsPos");
		buttonsDefault = PlayerPrefsX.GetVector3Array("buttonsDefaults");
		
		//Use default Coordinations
		if(buttonsDefault.Length == 0) buttonsDefault = null;
		
		//Ads Variables
		adsCount = PlayerPrefs.GetInt("adsCount");
		
		//Fulls
		fullac = PlayerPrefs.GetFloat("fullac");
		fullfs = PlayerPrefs.GetFloat("fullfs");
		fullsm = PlayerPrefs.GetFloat("fullsm");
		
		//Flags
		unlockedAll = PlayerPrefs.GetInt("unlockedAll");
		adsFree = PlayerPrefs.GetInt("adsfree");

		//Fame More Itemns to buy
		fame = PlayerPrefs.GetInt("fame");
		
		//Money into Bank
		dollarsGot = PlayerPrefs.GetInt("dollarsGot");
		
		//Game Score
		gameScore = PlayerPrefs.GetInt("gamescore");

		//Combo Bonus
		doubleFlip = PlayerPrefs.GetInt("doubleFlip");
		canDoWheelie = PlayerPrefs.GetInt("canDoWheelie");
		
		//Jumps (Game Mechanics are onto this)
		jumpCount = PlayerPrefs.GetInt("jumpCount");
		
		//Combo Bonus
		doubleControl = PlayerPrefs.GetFloat("doubleControl");
		
		activeBikerTrick = PlayerPrefs.GetInt("activeTrick");

		//Music
		musicState = PlayerPrefs.GetInt("music");

		//Sound
		soundFXState = PlayerPrefs.GetInt("sound");
		
		//Game Center ID
		if(PlayerPrefs.GetString("gcid") != string.Empty)
		{
			// Saved ids replace the in-memory ones only when non-empty, so an id set earlier in
			// the session is not blanked by an empty stored string.
			gcid = PlayerPrefs.GetString("gcid");
		}
		
		//Facebook ID
		if(PlayerPrefs.GetString("fbid") != string.Empty)
		{	
			fbid = PlayerPrefs.GetString("fbid");
		}
		
		if(PlayerPrefs.GetString("name") != string.Empty)
		{	
			first = PlayerPrefs.GetString("name");
		}
		
		//Items Lock State
		itemState = PlayerPrefsX.GetIntArray("itemState");
		
		
		//The 3 selected items at times only
		helmet = PlayerPrefs.GetInt("helmet");
		uniform = PlayerPrefs.GetInt("uniform");
		bike = PlayerPrefs.GetInt("bike");
		
		if(debug) Debug.Log("---- Loaded ----\nhelmet:" + helmet + "\nuniform:" + uniform + "\nbike:" + bike +"\n");

		//Tricks State
		trickItemState =  PlayerPrefsX.GetIntArray("trickItemState");
		
		//EditorItems State
		editorItemsState = PlayerPrefsX.GetIntArray("editorItemsState");
		
		//Flags bits to check for (Tutorial)
		tutorialFlags = PlayerPrefsX.GetIntArray("tutorialFlags");

	}//end of loadState
	
	
	//Initialize New User
	public static void initUser()
	{
		
		// Resets the progress fields, creates zeroed tutorial flags, opens the two-minute ad
		// window and saves. The save writes newUser=1, so the next loadState restores instead.
		// Item, trick and editor states keep the seeds from the init functions.
		print("Init New User\n");
		
		//Initialize variables
		gameScore = 0;
		fame = 0;
		dollarsGot = 0;
		doubleControl = 1.0f;
		doubleFlip = 1;
		jumpCount = 1;
		canDoWheelie = 0;
		activeBikerTrick = 0;


		initTutorialFlags();
		
		//for the ads to work
		interstitialAdTime = DateTime.Now.AddMinutes(2);
		
		saveStatePoint("initUser");
		
	}//end of initUser
	
	
	#endregion
	
	
	#region Controller Device Implementation
	//Called from GameCenter to confirm that user has authenticated succesfully
	public static void confirmAutehnticated(bool success)
	{
		// On success, adopts the platform user id unless it is empty or the literal string 1000.
		// On failure, the previous gcid stays.
		if(success)
		{
			if(Social.localUser.id != "1000" && Social.localUser.id != string.Empty)
			{
				gcid = Social.localUser.id;
			}
		
			// A value of 1 marks an achievement earned but not yet reported. Once the platform
			// confirms the 100 percent report, the key becomes 2 and the report is not sent again;
			// an unconfirmed report is retried on the next successful login.
			if(PlayerPrefs.GetInt("2fast4ourlogos") == 1) 
			{
				
				Social.ReportProgress("2fast4ourlogos", 100d, (posted) => { 
					if(posted) 
					{	
						PlayerPrefs.SetInt("2fast4ourlogos", 2);
					}
				});
			}
		}
		else
		{
			if(debug) print("DEBUG: Login to Game Center was not succesful and the previous ID is:" + gcid);
		}
	}

	static void facebookLogin()
	{
		
			
		if(debug) print("DEBUG: Call to GameData script to login on Facebook");
	
		// On the first login of a session, friends are requested with the installed field, and
		// that reply then calls sendDataToServer. Later logins go straight to the ME request.
		if(FBFriendsNotPlaying == null)		
		{
			if(debug) print("DEBUG: Friends are null");
			LastCustomRequest = CustomRequestType.GetFriends;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("fields", "installed,name");
		
		FacebookAndroid.graphRequest("me/friends","GET", parameters);
		}
		else {
			if(debug) print("DEBUG: Friends are NOT null");
			sendDataToServer();
		}
			
			
	}
	static void facebookReceivedCustomRequest(object result)
	{
		
		if(debug) print("RECEIVED CUSTOM GRAPH REQUEST:" + LastCustomRequest);
		
		if(debug) Debug.Log(result.GetType()+":"+result.ToString());
		
		// All graph replies share this handler, so parsing follows the LastCustomRequest value set
		// when the request was sent. Any other tag matches no case and only saves.
		switch (LastCustomRequest)
		{
		case CustomRequestType.PostNotification :
		{
			
			Hashtable ht = (Hashtable)result;
			ResultLogger.logHashtable(ht);
			
			break;
		}
		case CustomRequestType.ME :
		{
			
			if(debug) print("RECEIVING ME REQUEST");
			
			string email = string.Empty;
			string name = string.Empty;
		
			// Sets tutorial flag 15 when the first profile reply arrives; a value already at 1 or
			// more is left alone.
			if(tutorialFlags[15] < 1)
				{
					tutorialFlags[15] = 1;
				}

			if(debug) ResultLogger.logHashtable((Hashtable)result);
			
			Hashtable ht = result as Hashtable;
		
			//Fetch ombinations of Facebook Details
			
			fbid = ht["id"].ToString();
			// Convert.ToString gives an empty string for a missing email. The encoded at-sign
			// entity is then turned back into @.
			email = Convert.ToString(ht["email"]);
			email = email.Replace("&#x0040;","@");

			name = ht["name"].ToString();
			first = ht["first_name"].ToString();
			
			//Send data to user server
			if(fbid != string.Empty)
			{
				
			if(debug) print("DEBUG: Posting user Data");
			
			GameObject fbconnect = GameObject.Find("fbconnect");
			GameObject fblogout = GameObject.Find("fblogout");
			// Swaps the connect button for the logout button by scaling them. This happens only
			// when the connect object exists in the loaded scene.
			if(fbconnect != null)
			{
				fbconnect.transform.localScale = new Vector3(0f,0f,0f);
				fblogout.transform.localScale = new Vector3(1f,1f,1f);
			}
			
			string url = "https://www.gamestudio.example/games/maxfastwheel/adduser.php";
			WWWForm form = new WWWForm();
			form.AddField("UserID", UserID);
			form.AddField("udid",gcid);
			form.AddField("name",name);
			form.AddField("email",email);
			form.AddField("fbid",fbid);
			form.AddField("device", "Android");
			// Unlike the purchase reports, this request is always awaited, so WaitForRequest
			// destroys the GameData object when it finishes.
			WWW data = new WWW(url, form);
			PlayerPrefs.SetInt("FBLoginNotice",1);
				
				Instance.StartCoroutine(WaitForRequest(data));
			}
			
			
			
			break;
			
		}

		case CustomRequestType.GetFriends : 
		{
			if(debug) print("RECEIVING FRIENDS");

			ArrayList list = (result as Hashtable)["data"] as ArrayList;
			
			FBFriendsNotPlaying = new List<facebookFriend>();
			FBFriendsPlaying = new List<facebookFriend>();
		
			foreach (Hashtable item in list)
			{
				
				string tempName = item["name"].ToString();
				
				// Any name containing an HTML character entity is replaced with a generic label.
				if(tempName.IndexOf("&#x") > -1)
				{
					tempName = "Facebook friend";
				}
				
				facebookFriend friend = new facebookFriend((string)item["id"],tempName);
				// An entry with more than two keys goes to the playing list. For example, an entry
				// with id, name and installed has 3 keys and counts as playing, while one with
				// only id and name does not.
				if(item.Count > 2) FBFriendsPlaying.Add(friend);
				else FBFriendsNotPlaying.Add(friend);
			}
			
			// Both lists are sorted by name with the culture-sensitive string.CompareTo.
			FBFriendsNotPlaying.Sort(CompareListByName);
			FBFriendsPlaying.Sort(CompareListByName);
			
			sendDataToServer();
			
			break;

		}
			
		} //end of switch
		
		// Runs after every reply, including tags that have no case above.
		saveStatePoint("Facebook received Custom request");
		
	}//end of func
	
	static int CompareListByName(facebookFriend i1, facebookFriend i2) 
	{
		return i1.name.CompareTo(i2.name);
	}
	
	
	/// <summary>
	/// Only issues the /me graph request. The server post happens later, when that reply reaches
	/// the ME case of facebookReceivedCustomRequest.
	/// </summary>
	static void sendDataToServer()
	{
		Debug.Log("Sending Grap Request ME");
		
		LastCustomRequest = CustomRequestType.ME;
	
		FacebookAndroid.graphRequest("/me","GET", new Dictionary<string, string>());
	}
	//Notifications
	public static IEnumerator notificationsRequest(WWW www)
	{
		// Needs messages created by initNotifications first. Each message node under
		// messages>0>message adds its text and id attribute to the queue. The event fires if the
		// queue is non-empty, which includes messages left from earlier calls.
		yield return www;
		if (www.error == null)
		{
			XMLParser parser = new XMLParser();
			XMLNode notifocationsData = parser.Parse(www.text);
			
			XMLNodeList messagesXML = notifocationsData.GetNodeList ("messages>0>message");
			
			if(messagesXML != null)
			{
				foreach (XMLNode mesg in messagesXML)
				{
					
					string text = mesg.GetValue("_text");
					string data = mesg["@id"] as string;
					messages.Add(new message(text,data));
					
				}
			}
			if(messages.Count > 0) notificationsReceived();
			

		}//end if error
		else
		{
			UnityEngine.Debug.Log("WWW Error: " + www.text);
		}	
	}
	
	static void notificationClicked(string obj)
	{
		
		// Needs at least one queued message. The newest message is removed whatever button was
		// pressed. Only "Go Now" stores its data as the level and challenge source and loads the
		// loader scene.
		string data = messages[messages.Count - 1].data;
		messages.RemoveAt(messages.Count - 1);
	
		if(obj == "Go Now") {
			levelToLoad = data;
			clickedChallengesOf = data;
			Application.LoadLevel("loader");

		}
	}
	#endregion
	
	
	#region Helper Functions
	static IEnumerator WaitForRequest(WWW www)
	{
		// Once the request finishes, whether or not it failed, the GameData object is destroyed
		// and instance is cleared, so the next Instance read creates a new one.
		yield return www;
		if (www.error != null)
		{
			UnityEngine.Debug.Log("WWW Error: " + www.text);
		}
		
		Destroy(GameObject.Find("GameData"));
		instance = null;
		
	}
	
	public static void postAchiev(string id,double progress, string title,string text)
	{
	}
	
	public static void postProgress(string id,double progress)
	{
	}


	#endregion
	
	
	
}//end of class
