/*
 * Runs first-scene setup: it initialises GameData delegates, starts the purchase and ad libraries
 * chosen by GameData.store, and plays the attached animation; goMenu and fastMenu then leave for
 * other scenes.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Machine Legos/UI/loadMenu")]
public class loadMenu : MonoBehaviour
{

	private void Start ()
	{
	
		GameData.initDelegates();

		// Stores 1 and 0 initialise IABAndroid, store 2 requests item data from AmazonIAP, and
		// store 0 also sets up ChartBoostAndroid and HeyzapLib ads; other values start nothing.
		if(GameData.store == 1)
		{
			var pubKey = "YOUR_IAB_PUBLIC_KEY_STORE_1";
			IABAndroid.init(pubKey);
		}
		else if(GameData.store == 2)
		{
			Debug.Log("Initialising Amazon Items");
			AmazonIAP.initiateItemDataRequest(new string[] {"com.zalrizo.maxawesome.android.rowkindle.unlockall","com.zalrizo.maxawesome.android.rowkindle.removeads", "com.zalrizo.maxawesome.android.rowkindle.afew", "com.zalrizo.maxawesome.android.rowkindle.some","com.zalrizo.maxawesome.android.rowkindle.alot","com.zalrizo.maxawesome.android.rowkindle.countless"});
		}
		else if(GameData.store == 0)
		{
			var pubKey = "YOUR_IAB_PUBLIC_KEY_STORE_0";
			IABAndroid.init(pubKey);

			ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID","YOUR_CHARTBOOST_APP_SIGNATURE");
			ChartBoostAndroid.cacheInterstitial();
			HeyzapLib.setFlags(HeyzapLib.FLAG_NO_HEYZAP_INSTALL_SPLASH | HeyzapLib.FLAG_NO_NOTIFICATION);
			HeyzapLib.load(0);
			HeyzapLib.enableAds();
		}
	animation.Play();
	}

	public void goMenu()
	{
		Application.LoadLevel("warningSign");
	}

	public void fastMenu()
	{
		BurstlyAndroid.showActivity();
		
		// GetInt returns 0 for a missing key, so the achievement is posted only on the first skip.
		if(PlayerPrefs.GetInt("2fast4ourlogo") == 0)
		{
		PlayerPrefs.SetInt("2fast4ourlogo",1);
		GameData.postAchiev("2fast4ourlogos",(float)(100),"Too fast for our logos","Can't wait to play the game, huh?");
		}

		Application.LoadLevel("Menu");
	}

}
