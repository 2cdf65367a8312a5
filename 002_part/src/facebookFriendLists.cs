/*
 * Drives the social challenge panel: after login it polls until a session and friend data exist,
 * then fills one list with friends who play and another with friends who don't, showing one list
 * at a time. Clicking a friend's button twice posts a challenge to the game server; on success it
 * awards currency and, given publish permission, opens a feed dialog for a further reward. A
 * random-stranger challenge draws on a count kept in PlayerPrefs. levelID, time and score are
 * stored by the show and login calls and sent with both kinds of challenge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class facebookFriendLists : MonoBehaviour {

	private Texture2D friendImage;
	public UIPanel fbpanel;
	public UIScrollList control;
	public UIScrollList control2;
	public UIRadioBtn notPlayingBtn;
	public UIScrollList control3;
	public UIRadioBtn playingBtn;
	/// <summary>
	/// The button waiting for a second click to confirm, or null when none is pending.
	/// </summary>
	private UIActionBtn lastSelected;
	public GameObject itemTab;
	public messenger Messenger;
	private float time;
	private string score;
	private string levelID;
	public money moneyAward;
	public SpriteText randomNotification;
	/// <summary>
	/// Holds 1 while a random challenge is in flight; it is cleared when the request ends or when
	/// the quota check fails.
	/// </summary>
	private int challenging;
	/// <summary>
	/// Selects which list challengefriend reads the clicked button from: 0 is control (not
	/// playing), 1 is control2 (playing), 2 is control3.
	/// </summary>
	private int listshowing = 1;
	/// <summary>
	/// Id of the friend last challenged, used as the feed target; an id containing G: gets no feed
	/// post.
	/// </summary>
	private string friend = string.Empty;

	// Use this for initialization
	void Start () {

		// Shows how many stranger challenges remain; postRandomChallenge counts this down.
		int randomStrangers = PlayerPrefs.GetInt ("RandomStrangers");
		randomNotification.Text = randomStrangers.ToString ();

	}

	private void challengeRandom(){

		// The flag is set before the quota check, so a second click while a request is in flight
		// returns here.
		if (challenging == 1) {
			return;
		}
		challenging = 1;
		// With a count of 0 or less the user is told and the flag is cleared at once; otherwise
		// the flag stays set until postRandomChallenge finishes.
		int randomStrangers = PlayerPrefs.GetInt("RandomStrangers");
		if(randomStrangers > 0){
			// This cancels any pending friend confirmation, so a later friend click must confirm
			// again.
			if(lastSelected != null) {
				lastSelected.Text = "Challenge";
			}
			if (GameData.debug) {
				print ("DEBUG: Sending Random Challenge");
			}
			
			string postChallengebaseURL = "http://www.game-server.example/games/maxfastwheel/postRandomChallenge.php";
			WWWForm postChallengeForm = new WWWForm();
			postChallengeForm.AddField ("gcid", GameData.gcid);
			postChallengeForm.AddField ("fbid", GameData.fbid);
			postChallengeForm.AddField ("levelid", levelID);
			postChallengeForm.AddField ("time", time.ToString());
			postChallengeForm.AddField("name", GameData.first);
			postChallengeForm.AddField("score", score);
			
			WWW postChallengewww = new WWW(postChallengebaseURL,postChallengeForm);
			StartCoroutine(postRandomChallenge(postChallengewww));

		}else{
			Messenger.message(1,"You cannot challenge anymore strangers today.");
			challenging = 0;
		}
	}

	private void challengefriend()
	{
		// The clicked control is read from the visible list; a listshowing value outside 0 to 2
		// does nothing.
		switch (listshowing) {
				case 0:
						challengeConfirm ((UIActionBtn)control.LastClickedControl);
						break;
				case 1:
						challengeConfirm ((UIActionBtn)control2.LastClickedControl);
						break;
				case 2:
						challengeConfirm ((UIActionBtn)control3.LastClickedControl);
						break;
		}


	}

	public void showDemoList(string ID, float bestTime, string highscore)
	{
		levelID = ID;
		time = bestTime;
		score = highscore;
		// add test friends for demo
		if (control.Count == 0) {
			// GameData's lists are replaced with fake friends only while the not-playing list is
			// empty: ids 0 to 49 are playing and 50 to 99 are not, each named test plus its id.
			GameData.FBFriendsPlaying = new List<GameData.facebookFriend>();
			GameData.facebookFriend friend;
			for (int i = 0; i < 50; i++) {
				friend = new GameData.facebookFriend (i + "", "test" + i); 
				GameData.FBFriendsPlaying.Add(friend);	
			}
			GameData.FBFriendsNotPlaying = new List<GameData.facebookFriend>();
			for (int i = 50; i < 100; i++) {
				friend = new GameData.facebookFriend ( i + "", "test" + i); 
				GameData.FBFriendsNotPlaying.Add(friend);	
			}
		}
		showFBFriendsList(ID, bestTime, highscore);
	}

	private void challengeConfirm(UIActionBtn clickedActionBtn){
		// Two clicks on the same button confirm. The first click marks it sure? and resets any
		// earlier pending button, the second one sends. A click on a different button starts the
		// confirmation over on that button.
		if(lastSelected == clickedActionBtn) {
			// Clicked on the same button twice -- they are sure
			clickedActionBtn.Text = "challenge";
			lastSelected = null;
			
			if (GameData.debug) {
				print ("DEBUG: Sending Challenge");
			}
			
			string postChallengebaseURL = "http://www.game-server.example/games/maxfastwheel/postChallenge.php";
			WWWForm postChallengeForm = new WWWForm();
			postChallengeForm.AddField ("gcid", GameData.gcid);
			postChallengeForm.AddField ("fbid", GameData.fbid);
			postChallengeForm.AddField ("levelid", levelID);
			postChallengeForm.AddField ("time", time.ToString());
			postChallengeForm.AddField("name", GameData.first);
			postChallengeForm.AddField("score", score);
			// The container's Data holds the friend id set when the list was built; ch2 sends it
			// as the challenged player.
			postChallengeForm.AddField( "ch2", clickedActionBtn.Container.Data + "");

			WWW postChallengewww = new WWW(postChallengebaseURL,postChallengeForm);

			string id = clickedActionBtn.Container.Data as string;

			StartCoroutine(postChallenge(postChallengewww, id));

		} else  {
			// First time, just set butn to red.
			if(lastSelected != null) {
				lastSelected.Text = "Challenge";
			}
			lastSelected = clickedActionBtn;
			clickedActionBtn.Text = "sure?";
		}
	}

	private void showPlaying()
	{
		listshowing = 1;
		// Lists are hidden by a zero x scale with input disabled rather than being deactivated, so
		// their items persist; PositionItems lays out the list being shown.
		control.transform.localScale = new Vector3(0,1,1);
		control.controlIsEnabled = false;
		control2.transform.localScale = new Vector3(1,1,1);
		control2.controlIsEnabled = true;
		control2.PositionItems();	
	}
	
	private void showNotPlaying()
	{
		listshowing = 0;
		control.transform.localScale = new Vector3(1,1,1);
		control.controlIsEnabled = true;
		control.PositionItems();	
		control2.transform.localScale = new Vector3(0,1,1);
		control2.controlIsEnabled = false;
	}

	private void postMessage() {

		// Friends whose id contains G: are skipped, but the handler always unsubscribes from
		// reauthorization, so a later reauthorization doesn't post again.
		if(friend.IndexOf("G:") < 0){
			GameData.LastCustomRequest = GameData.CustomRequestType.PostToFriendsWall;
		
			Dictionary<string, string> data;
			if(GameData.store == 0){
				data = new Dictionary<string, string> { { "from", GameData.fbid }, { "to", friend}, {"name", "You've been challenged in Max Awesome."}, {"link", "https://play.google.com/store/apps/details?id=com.example.maxawesome"}, {"caption", "Prove that you are better!"},{"picture","http://www.game-server.example/games/maxfastwheel/icon_fb3.png"}, {"description", GameData.first + " has challenged you to beat the score of " + score + " in " + levelID + ". Show them what you can do and get 40 awesomes!"}};
			}else{
				data = new Dictionary<string, string> { { "from", GameData.fbid }, { "to", friend}, {"name", "You've been challenged in Max Awesome."}, {"link", "https://play.google.com/store/apps/details?id=com.publisher.maxawesome.android.gplay"}, {"caption", "Prove that you are better!"},{"picture","http://www.game-server.example/games/maxfastwheel/icon_fb3.png"}, {"description", GameData.first + " has challenged you to beat the score of " + score + " in " + levelID + ". Show them what you can do and get 40 awesomes!"}};
			}
			FacebookAndroid.showDialog("feed", data );
			// Both dialog handlers remove both subscriptions, so whichever outcome fires, no
			// handler stays attached for the next post.
			FacebookManager.dialogCompletedWithUrlEvent+= HandleFacebookManagerdialogCompletedWithUrlEvent;
			FacebookManager.dialogFailedEvent+= HandleFacebookManagerdialogFailedEvent;
		}
		FacebookManager.reauthorizationSucceededEvent -= postMessage;

	}

	void HandleFacebookManagerdialogFailedEvent (string obj)
	{
		Debug.Log("Dialog failed with:" + obj);
		FacebookManager.dialogFailedEvent-= HandleFacebookManagerdialogFailedEvent;	
		FacebookManager.dialogCompletedWithUrlEvent-= HandleFacebookManagerdialogCompletedWithUrlEvent;	
	}

	void HandleFacebookManagerdialogCompletedWithUrlEvent (string obj)
	{
		Debug.Log ("Completion graph request:"+obj);
		// A completed feed dialog earns 30, on top of the 20 from the challenge itself.
		moneyAward.awardMoney(30,false);
		FacebookManager.dialogFailedEvent-= HandleFacebookManagerdialogFailedEvent;	
		FacebookManager.dialogCompletedWithUrlEvent-= HandleFacebookManagerdialogCompletedWithUrlEvent;	
	}

	void HandleHandleActioncompletionHandler (string arg1, object arg2)
	{
		Debug.Log ("Completion graph request");
		Debug.Log (arg1+":"+arg2);		
	}

	void alertButtonClicked( string text )
	{
		if( text == "Yes" )
		{

		}
	}

	IEnumerator postChallenge(WWW www, string challengiee)
	{
		// Waits for the server reply. A reply text containing present means this friend already
		// has an active challenge in this level, and nothing is awarded.
		yield return www;
		if (GameData.debug) {
			print ("DEBUG: Received Challenge Return data:"+www.text);
		}
		if (www.error == null)
		{			
			if(www.text.IndexOf("present") > -1){
				if (GameData.debug) {
					print ("DEBUG: There is an active challenge for the same user");
				}
				Messenger.message(1, "There is already an active challenge for your friend in this level. Wait for him to finish it or pick someone else");

			}else{
				
				fbpanel.Dismiss();
				Messenger.message(1, "Your challenge has been sent to your friend.");
				FlurryBinding.logEvent("ChallengedFriend",false);
				moneyAward.awardMoney(20,false);
				//add a check for permissions		
				friend = challengiee;
				int pubPerms = 0;
				// Only publish_stream counts here. Without it the user is asked, and the Yes and
				// No buttons call back PostToFacebookYes or PostToFacebookNo by name.
				List<object> permissions = FacebookAndroid.getSessionPermissions();
				foreach (object perm in permissions) {
					if(GameData.debug){
						print (perm);
					}
					if(perm.ToString() == "publish_stream"){
						pubPerms=1;
					}
				}
				if(pubPerms == 0){
					//need to go through the permissions again
					Notifications alertBox = GameObject.Find("Notifications").GetComponent<Notifications>();
					alertBox.showAlertWithButtons("Notify Friend","Do you want to notify friend through facebook and earn an extra 30 Awesomes?",new string[] { "Yes", "No" }, this,"PostToFacebookYes","PostToFacebookNo");
				}else{
					postMessage();
				}
			}
		}
		else
		{
			// Network errors are only logged; the panel stays open and nothing is awarded.
			Debug.Log("WWW Error: "+ www.error);
		}					
		
	}

	void PostToFacebookYes ()
	{

		string[] readPermissions = new string[]{ "publish_actions", "publish_stream" };
		
		FacebookAndroid.reauthorizeWithPublishPermissions(readPermissions, FacebookSessionDefaultAudience.EVERYONE);
		// postMessage runs when reauthorization succeeds and then unsubscribes itself.
		FacebookManager.reauthorizationSucceededEvent += postMessage;
		Notifications alertBox = GameObject.Find("Notifications").GetComponent<Notifications>();
		alertBox.Dismiss();
	}
	
	void PostToFacebookNo ()
	{
		Notifications alertBox = GameObject.Find("Notifications").GetComponent<Notifications>();
		alertBox.Dismiss();
	}

	void postRandomChallengePop ()
	{
		fbpanel.Dismiss();
		Messenger.message(1, "Your challenge has been sent to a random player.");
		FlurryBinding.logEvent("ChallengedStranger",false);
		moneyAward.awardMoney(20,false);
		int randomStrangers = PlayerPrefs.GetInt("RandomStrangers");
		PlayerPrefs.SetInt("RandomStrangers" , randomStrangers-1 );
		randomNotification.Text = (randomStrangers-1).ToString ();
		challenging = 0;
	}

	IEnumerator postRandomChallenge(WWW www)
	{
		yield return www;
		if (GameData.debug) {
			print ("DEBUG: Received Challenge Return data:"+www.text);
		}
		// Only a successful reply spends a stranger challenge: the stored count drops by one, so 3
		// becomes 2 in both PlayerPrefs and the label.
		if (www.error == null) {
			fbpanel.Dismiss();
			Messenger.message(1,"Your challenge has been sent to a random player.");
			FlurryBinding.logEvent("ChallengedStranger",false);
			moneyAward.awardMoney(20,false);
			int randomStrangers = PlayerPrefs.GetInt("RandomStrangers");
			PlayerPrefs.SetInt("RandomStrangers" , randomStrangers-1 );
			randomNotification.Text = (randomStrangers-1).ToString ();
		} else {
			Debug.Log ("WWW Error: "+ www.error);
		}			
		// Cleared on success and on error, so another random challenge can start.
		challenging = 0;
	}

	public void login(string ID, float bestTime, string highscore) 
	{		
		// Login starts, then checkfacebookStatus runs every 3 seconds starting after 1 second; the
		// level data is kept for the list shown once polling succeeds.
		FacebookAndroid.loginWithReadPermissions( new string[]{ "email" } );
		InvokeRepeating ("checkfacebookStatus", 1,3);
		levelID = ID;
		time =  bestTime;
		score = highscore;
	}
	
	private void checkfacebookStatus()
	{
		print ("check");
		// Polling waits for both a valid session and the not-playing list; CancelInvoke stops
		// every pending Invoke on this component, which ends the poll.
		if(FacebookAndroid.isSessionValid() && GameData.FBFriendsNotPlaying != null ) {
			CancelInvoke();	
			// The FBBonus preference makes the 200 award happen only once while it stays set.
			if (PlayerPrefs.GetInt("FBBonus") == 0) {
				PlayerPrefs.SetInt("FBBonus", 1);
				moneyAward.awardMoney(200,false);
			}
			if(GameData.tutorialFlags[15] == 0){
				GameData.tutorialFlags[15] = 1;
			}
			showFBFriendsList(levelID, time, score);
		}
	}


	public void showFBFriendsList(string ID, float bestTime, string highscore)
	{
		levelID = ID;
		time = bestTime;
		score = highscore;
		if (GameData.debug) {
			print ("DEBUG: Showing Friends List");
		}
		fbpanel.BringIn();
		control.ScrollListTo ( 0 );
		
		// Items are built only on the first call, when both lists are empty; later calls only
		// reopen the panel and scroll to the top.
		if (control.Count == 0 && control2.Count == 0) {
			if(GameData.FBFriendsPlaying != null){				
				// For friends that are playing, we send a direct challenge on the server
				foreach( GameData.facebookFriend friend in GameData.FBFriendsPlaying) {
					UIListItemContainer item2 = (UIListItemContainer)  control2.CreateItem(itemTab);
					item2.Data = friend.id;
					UIActionBtn radio = item2.GetElement("chalenge_btn") as UIActionBtn;
					radio.scriptWithMethodToInvoke = this;
					radio.methodToInvoke = "challengefriend";
					item2.GetTextElement("name").Text = friend.name;
				}	
			}
			// With no playing friends the not-playing list and its radio button are selected;
			// otherwise the playing list is shown.
			if(control2.Count == 0 ){
				control2.transform.localScale = new Vector3(0,1,1);
				control2.controlIsEnabled = false;
				notPlayingBtn.Value = true;
				control.transform.localScale = new Vector3(1,1,1);
				control.controlIsEnabled = true;
				control.PositionItems();	
			}else{
				control.transform.localScale = new Vector3(0,1,1);
				control.controlIsEnabled = false;
				playingBtn.Value = true;
				control2.transform.localScale = new Vector3(1,1,1);
				control2.controlIsEnabled = true;
				control2.PositionItems();	
			}
			int count =0;			
			if(GameData.FBFriendsNotPlaying != null){				
				foreach( GameData.facebookFriend friend in GameData.FBFriendsNotPlaying) {
					// just go to the first 20 then coroutine on the rest.
					if(count == 20 ){
						StartCoroutine(batchRestOfFriends());
						break;
					}
					UIListItemContainer item = (UIListItemContainer) control.CreateItem(itemTab);
					item.Data = friend.id;
					UIActionBtn radio = item.GetElement("chalenge_btn") as UIActionBtn;
					radio.scriptWithMethodToInvoke = this;
					radio.methodToInvoke = "challengefriend";
					item.GetTextElement("name").Text = friend.name;
					count ++;
				}			
			}
			
		}

	}

	IEnumerator batchRestOfFriends()
	{	
		// Starts at index 20, where showFBFriendsList stopped, and adds one friend after each 0.2
		// second wait.
		int count = 20;
		while(count < GameData.FBFriendsNotPlaying.Count){
			yield return StartCoroutine( WaitForSeconds(0.2f) );
			GameData.facebookFriend friend = GameData.FBFriendsNotPlaying[count];
			UIListItemContainer item = (UIListItemContainer) control.CreateItem(itemTab);
			item.Data = friend.id;
			UIActionBtn radio = item.GetElement("chalenge_btn") as UIActionBtn;
			radio.scriptWithMethodToInvoke = this;
			radio.methodToInvoke = "challengefriend";
			item.GetTextElement("name").Text = friend.name;
			count ++;
		}

	}
	
	/// <summary>
	/// Wraps Unity's WaitForSeconds as a coroutine so that batchRestOfFriends can yield on it as a
	/// started coroutine.
	/// </summary>
	IEnumerator WaitForSeconds(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}




}
