using UnityEngine;
using Xunit;

// J7, J29: the store in the menu, and paid purchases raised by the tests.
public class StoreTests
{
	// A saved player with these dollars opens the store.
	static void OpenStore(int dollars)
	{
		Harness.Begin("Menu");
		PlayerPrefs.SetInt("dollarsGot", dollars);
		Harness.Run("load Menu", "tap store_btn", "wait 1");
	}

	static string Text(string path)
	{
		return MenuTests.Text(path);
	}

	static bool In(string path)
	{
		return MenuTests.In(path);
	}

	static UIButton.CONTROL_STATE Button(string path)
	{
		return Host.Find(path).GetComponent<UIButton>().controlState;
	}

	[Fact]
	public void BuyingAndEquippingGearSpendsDressesTheRiderAndSaves()
	{
		OpenStore(5000);
		Assert.True(In("store") && In("storeBackdrop"));
		Assert.False(In("menu1") || In("logo"));
		int[] counts = { 10, 11, 10, 12, 6, 4 };
		string[] lists = { "helmetList", "uniList", "BikeList", "trickList", "moneyList", "editList" };
		for (int i = 0; i < lists.Length; i++) Assert.Equal(counts[i], Host.Find(lists[i]).GetComponent<UIScrollList>().Count);
		Assert.Equal("Thunder Helmet", Text("helmetList/1/name"));
		Assert.Equal("equipped", Text("helmetList/0/equip_btn"));
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, Button("helmetList/9/buy_btn"));
		Assert.Equal("5,000", Text("cashText"));
		Assert.Equal("-0 x1 x1", Text("store/ac") + " " + Text("store/fs") + " " + Text("store/sm"));
		Harness.Run("tap helmetList/1/buy_btn", "tap helmetList/1/equip_btn", "tap openUniList", "tap uniList/1/buy_btn", "tap uniList/1/equip_btn",
			"tap openBikeList", "tap BikeList/2/buy_btn", "tap BikeList/2/equip_btn");
		Assert.Equal("3,100", Text("cashText"));
		Assert.Equal("-0.4 x1.1 x1.1", Text("store/ac") + " " + Text("store/fs") + " " + Text("store/sm"));
		Assert.Equal("EQUIP equipped", Text("helmetList/0/equip_btn") + " " + Text("helmetList/1/equip_btn"));
		Assert.Equal("uniPizza", Host.Find("uniform").renderer.material.mainTexture.name);
		Assert.Equal("bikeRedFire", Host.Find("bike").renderer.material.mainTexture.name);
		Assert.Equal(1, Host.Find("helmet").transform.childCount - 1);
		Assert.Equal(3100, PlayerPrefs.GetInt("dollarsGot"));
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("fullac"));
		Assert.Equal("1 11 22", PlayerPrefs.GetInt("helmet") + " " + PlayerPrefs.GetInt("uniform") + " " + PlayerPrefs.GetInt("bike"));
		// Equipping another helmet frees the one equipped before.
		Harness.Run("tap openHelmetList", "tap helmetList/0/equip_btn");
		Assert.StartsWith("2|1|0|", PlayerPrefs.GetString("itemState"));
		Assert.Contains("Burstly: showADBanner", Harness.Run("tap closeStore", "wait 0.5"));
		Assert.True(In("menu1") && In("logo"));
		Harness.Run("tap store_btn", "wait 1");
		Assert.Equal(10, Host.Find("helmetList").GetComponent<UIScrollList>().Count);
	}

	[Fact]
	public void TricksArePassiveJumpOrEquippableAndEditorPacksOpen()
	{
		OpenStore(30000);
		Harness.Run("tap openTrickList", "tap trickList/2/buy_btn", "tap trickList/6/buy_btn", "tap trickList/8/buy_btn");
		Assert.Equal("1 2 2", GameData.canDoWheelie + " " + GameData.doubleControl + " " + GameData.doubleFlip);
		Assert.Equal("passive", Text("trickList/2/equip_btn"));
		Harness.Run("tap trickList/4/buy_btn", "tap trickList/1/buy_btn");
		Assert.Equal(2, PlayerPrefs.GetInt("jumpCount"));
		Assert.Equal("EQUIP active", Text("trickList/0/equip_btn") + " " + Text("trickList/4/equip_btn"));
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, Button("trickList/1/equip_btn"));
		Harness.Run("tap trickList/1/equip_btn");
		Assert.Equal("active", Text("trickList/1/equip_btn"));
		Assert.Equal(2, PlayerPrefs.GetInt("activeTrick"));
		Harness.Run("tap openEditList", "tap editList/0/buy_btn");
		Assert.Equal("opened", Text("editList/0/equip_btn"));
		Assert.Equal("1|1|0|0|0", PlayerPrefs.GetString("editorItemsState"));
		Assert.Equal(3900, PlayerPrefs.GetInt("dollarsGot"));
	}

	[Fact]
	public void AnUnaffordableItemAsksForTheShortfallAndMoneyPacksEndUnpaid()
	{
		OpenStore(400);
		Harness.Run("tap helmetList/1/buy_btn", "tap openUniList", "tap uniList/1/buy_btn", "wait 0.5");
		Assert.True(In("Notifications"));
		Assert.StartsWith("You need 200 more Awesomes", Text("Notifications/text"));
		Assert.Equal(100, PlayerPrefs.GetInt("dollarsGot"));
		Harness.Run("tap Notifications/btn1", "wait 0.5");
		Assert.False(In("Notifications"));
		Assert.True(Host.Find("moneyList").activeSelf);
		Harness.Run("tap moneyList/2/buy_btn");
		WWW.WaitAll(5000);
		Harness.Run("frames 2");
		Assert.Equal("No Internet", Text("moneyList/2/buy_btn"));
		Harness.Run("wait 3.1");
		Assert.Equal("Buy", Text("moneyList/2/buy_btn"));
		Assert.Contains("Restore Transaction Failed", Harness.Run("tap closeStore", "wait 0.5", "tap openOptions", "tap restoreUnlock", "frames 1"));
	}

	[Fact]
	public void ArrivingWithTheStoreFlagOpensTheStoreOnceAndEscapeClosesIt()
	{
		Harness.Begin("Menu");
		GameData.menuStoreIsOpen = 1;
		Harness.Run("load Menu", "wait 1");
		Assert.True(In("store"));
		Assert.Equal(0, GameData.menuStoreIsOpen);
		Harness.Run("key Escape", "wait 0.5");
		Assert.False(In("store"));
		Assert.True(In("menu1"));
	}

	[Fact]
	public void PaidPurchasesRaisedByATestAreAppliedAndSaved()
	{
		Harness.Begin("Menu");
		IABAndroidManager.purchaseSucceeded("com.zalrizo.maxawesome.android.rowgplay.some");
		IABAndroidManager.purchaseSucceeded("com.zalrizo.maxawesome.android.rowgplay.unlockall");
		IABAndroidManager.purchaseSucceeded("com.zalrizo.maxawesome.android.rowgplay.removeads");
		Assert.Equal("4000 1 1", PlayerPrefs.GetInt("dollarsGot") + " " + PlayerPrefs.GetInt("unlockedAll") + " " + PlayerPrefs.GetInt("adsfree"));
		Harness.Run("tap store_btn", "wait 1");
		Assert.Equal("Bought Bought", Text("moneyList/0/buy_btn") + " " + Text("moneyList/1/buy_btn"));
		Assert.DoesNotContain("showADBanner", Harness.Run("tap closeStore"));
		Harness.Run("load levelSelect");
		IABAndroidManager.purchaseSucceeded("com.zalrizo.maxawesome.android.rowgplay.afew");
		Assert.Contains("scene: levelSelect", Harness.Run("frames 1"));
		Assert.Equal(5000, PlayerPrefs.GetInt("dollarsGot"));

		// The Amazon build: billing answers unpaid, then a test raises the receipt.
		Harness.Begin("warningSign");
		GameData.store = 2;
		Harness.Run("load Menu", "tap store_btn", "wait 1", "tap openMoneyList", "tap moneyList/2/buy_btn");
		Assert.Equal("Failed", Text("moneyList/2/buy_btn"));
		Harness.Run("wait 3.1", "tap moneyList/1/buy_btn");
		Assert.Equal("Buy", Text("moneyList/2/buy_btn"));
		AmazonIAPManager.purchaseSuccessful("com.zalrizo.maxawesome.android.rowkindle.unlockall");
		Assert.Equal("Bought", Text("moneyList/1/buy_btn"));
		AmazonIAPManager.purchaseSuccessful("com.zalrizo.maxawesome.android.rowkindle.alot");
		AmazonIAPManager.purchaseUpdatesRequestSuccessful("com.zalrizo.maxawesome.android.rowkindle.removeads");
		Assert.Equal("12000 1 1", PlayerPrefs.GetInt("dollarsGot") + " " + PlayerPrefs.GetInt("unlockedAll") + " " + PlayerPrefs.GetInt("adsfree"));
	}
}
