/*
 * Runs the main menu scene: it shows and hides the menu, store, options, challenges and tutorial
 * panels, plays or mutes audio, and sends players to other scenes through the loader scene. Awake
 * and Start read saved settings from GameData, set up the ad banner, the Game Center and Facebook
 * logins, and start several server requests. The requests run as coroutines that parse the reply
 * and then update notification badges. Server messages are kept as a stack at the end of
 * GameData.messages and are shown one at a time. The menuShowing field records which screen is
 * open, so that Update can route the Escape key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Handlers such as backPress, toggleMusic and selected are called by the UI controls, animation
/// callbacks and transition delegates, so they have no direct callers here.
/// </summary>
public class menuFunctions : MonoBehaviour {

	public bool NewUser;
	public UIPanel storeBackdrop;
	public UIPanel menu1;
	public UIPanel menu2;
	public UIPanel gameTypeSelect;
    public UIPanel levelSelect;
    public UIPanel logo;
    public UIPanel store;
    public UIPanel options;
    public UIPanel buy;
    public UIPanel profile;
    public UIPanel loginPanel;
    public GameObject maxCharacter;
    public storeScript storeList;
    public UIPanel eulaPanel;
    AudioSource music;
    public UIStateToggleBtn musicIcon;
    public UIStateToggleBtn soundIcon;
    public UIPanel notificationPopup;
    public SpriteText notificationText;
	public messenger Messenger;
	
    /// <summary>
    /// Looked up only when Escape is pressed on the main screen; closeAlert relies on that lookup
    /// having run first.
    /// </summary>
    Notifications alertBox;

    /// <summary>
    /// Stays null until a challenges reply is parsed, and each later reply replaces the whole list;
    /// showChallenges checks for null before using it.
    /// </summary>
    private List<Challenge> Challenges;
	
	public GameObject rebelNotification;
	public UIBistateInteractivePanel ballilandBanner;
	public GameObject notifications;
	public UIPanel challengesPanel;
	public UIScrollList challengesList;
	public GameObject challengeItem;
	public UIPanel customLevelSelect;
	public UIPanel downloadPanel;
	public UIBistateInteractivePanel tutPanel;

    /// <summary>
    /// 0 is the main screen, 1 is set by morePress, and 2 is set once the store has opened; Update
    /// reads it to choose what Escape does.
    /// </summary>
    int menuShowing;

    public UIPanel fbfirstPanel;

    public GameObject itemTab;
    public UIScrollList control;
    public UIScrollList control2;
	public UIPanel loading;
	public money moneyAward;
	
    /// <summary>
    /// These static events hold on to the handlers, so each subscription here is paired with a
    /// removal in OnDisable to stop calls reaching a disabled menu.
    /// </summary>
    void OnEnable() {
        GameData.notificationsReceived += handleNotifications;
        BurstlyManager.BallilandInstalledTrue += BallilandIsInstalled;
    }

    void OnDisable() {
        GameData.notificationsReceived -= handleNotifications;
        BurstlyManager.BallilandInstalledTrue -= BallilandIsInstalled;
    }

    /// <summary>
    /// Always shows the newest message, which is the last entry in GameData.messages.
    /// </summary>
    void handleNotifications() { //called when the menu receives notifications
        popNotification(); //pop the notification
    }

    /// <summary>
    /// Drops the message being shown. If more remain, it adds a one-off delegate that shows the
    /// next message once the dismiss transition ends, so the popups appear one after another rather
    /// than overlapping.
    /// </summary>
    void notificationLater() {
        GameData.messages.RemoveAt(GameData.messages.Count - 1);


        // The delegate must be added before Dismiss starts the transition, or it would not fire
        // for this dismissal.
        if (GameData.messages.Count > 0) {
            (notificationPopup as UIPanelBase).AddTempTransitionDelegate(popNextNotification);
        }
        (notificationPopup as UIPanelBase).Dismiss();
        
    }

    /// <summary>
    /// Its signature matches the panel transition delegate, which is why it only wraps
    /// popNotification.
    /// </summary>
    void popNextNotification(UIPanelBase pan, EZTransition trans) {
        popNotification();
    }

    /// <summary>
    /// Treats the top message's data as a level name, removes the message, and sets both
    /// levelToLoad and clickedChallengesOf before loading the loader scene.
    /// </summary>
    void notificationNow() {
        string challengeLevel = GameData.messages[GameData.messages.Count - 1].data;
        GameData.messages.RemoveAt(GameData.messages.Count - 1);
        GameData.levelToLoad = challengeLevel;
        GameData.clickedChallengesOf = challengeLevel;
        Application.LoadLevel("loader");
    }

    /// <summary>
    /// Expects GameData.messages to be non-empty; callers reach it only after notifications arrive
    /// or after notificationLater has confirmed that some remain.
    /// </summary>
    void popNotification() {
        notificationText.Text = GameData.messages[GameData.messages.Count - 1].text;
        (notificationPopup as UIPanelBase).BringIn();
    }

   
    /// <summary>
    /// One challenge entry from the server reply, with every value kept as a string; id holds the
    /// reply's level attribute, so several entries can share an id.
    /// </summary>
    public class Challenge {
        public string id;
        public string challengerid;
        public string time;
        public string name;
        public string score;
        public Challenge(string id, string challengerid, string time, string name, string score) {
            this.id = id;
            this.challengerid = challengerid;
            this.time = time;
            this.name = name;
            this.score = score;
        }
    }

    /// <summary>
    /// The startup steps run in order: the frame rate and GameData come first, because the ad,
    /// sound and login checks all read the state that init loads.
    /// </summary>
    void Awake() {


        Application.targetFrameRate = 60;

        GameData.init();

        // The ad banner is shown only when ads are not removed and the store value is not 0; with
        // ads removed it is always hidden.
        if (GameData.adsFree == 0) {
            if (GameData.store != 0) {
                BurstlyAndroid.showADBanner();
            }
        }
        else {
            BurstlyAndroid.hideADBanner();
        }

        if (GameData.debug) print("DEBUG: Authenticating Game Center");
        // Starts Game Center sign-in only when the user is not already signed in; the result goes
        // to GameData.confirmAutehnticated.
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate(GameData.confirmAutehnticated);
        }

        if (GameData.debug) print("DEBUG: Extending FB access token if user has registered the game");

        FacebookAndroid.init();
        // Runs only on first launch: RandomsSetup acts as a run-once flag, so RandomStrangers is
        // set to 5 just once and later changes are not overwritten.
        if (PlayerPrefs.GetInt("RandomsSetup") == 0) {
            PlayerPrefs.SetInt("RandomsSetup", 1);
            PlayerPrefs.SetInt("RandomStrangers", 5);
        }

        // A scale of 0 hides a button, so only one of connect and logout is visible at a time;
        // fblogout and checkfacebookStatus rely on the same pair.
        if (FacebookAndroid.isSessionValid()) {
            GameObject.Find("fbconnect").transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("fblogout").transform.localScale = new Vector3(1, 1, 1);
        }
        else {
            GameObject.Find("fbconnect").transform.localScale = new Vector3(1, 1, 1);
            GameObject.Find("fblogout").transform.localScale = new Vector3(0, 0, 0);
        }

        // Polls the Facebook session 1 second after start and then every 3 seconds, until
        // checkfacebookStatus sees a valid session and cancels the polling.
        InvokeRepeating("checkfacebookStatus", 1.0f, 3.0f);

    }

    // Use this for initialization

    void Start() {
        // Resets the time scale to 1, so the menu is not left paused or slowed by a scene that
        // changed Time.timeScale.
        BurstlyAndroid.hideActivity();
        Time.timeScale = 1;

        // The music source must be on the main camera; toggleMusic later uses this reference.
        music = Camera.main.GetComponent<AudioSource>();

        
 
        // The icon state is the inverse of the saved flag: musicState 1 (on) gives icon state 0,
        // and 0 gives 1. toggleMusic keeps the same mapping.
        musicIcon.SetState(1 - GameData.musicState);
        soundIcon.SetState(1 - GameData.soundFXState);

        if (GameData.musicState == 1) {
            music.Play();
        }
        // The saved effects flag is 0 or 1, so it works directly as a global mute for the
        // listener.
        AudioListener.volume = GameData.soundFXState;

        ChartBoostAndroid.cacheInterstitial(null);

        if (GameData.debug) print("DEBUG: Trying to get Friends if user is logged in? ID:" + GameData.fbid);

        if (GameData.debug) print("DEBUG: UserConnectID = " + GameData.fbid + " || " + GameData.gcid);

        // Challenges need a Facebook or Game Center id; notifications are checked even without
        // one.
        if (GameData.fbid != string.Empty || GameData.gcid != string.Empty) { //user logged into facebook or gc
            checkChallenges();
        }
        checkNotifications(); //check if the user has notifications waiting
        setBallilandNotification(); //Displays a message telling the player about the Balliland game.
    }

    /// <summary>
    /// Posts the user ids to the notifications endpoint; the reply is handled by the GameData
    /// coroutine, which raises notificationsReceived and so leads to handleNotifications.
    /// </summary>
    private void checkNotifications() {
        string url = "http://www.gameserver.example/games/maxfastwheel/checkNotifications.php";
        WWWForm form = new WWWForm();

        form.AddField("UserID", GameData.UserID);
        form.AddField("gcid", GameData.gcid);
        form.AddField("fbid", GameData.fbid);

        // Creating the WWW object starts the request at once; the coroutine only waits for it and
        // reads the result.
        WWW notificationRequest = new WWW(url, form);
        StartCoroutine(GameData.notificationsRequest(notificationRequest));
    }

    /// <summary>
    /// A Facebook user who has never had a demo challenge gets one created on the server first;
    /// everyone else goes straight to the active-challenge check.
    /// </summary>
    private void checkChallenges() { //called by the main menu to check if they are challenges.
        if (GameData.fbid != string.Empty && PlayerPrefs.GetInt("demoChallenge") == 0) {
            if(GameData.debug) print("DEBUG: Creating Demo Challenge");
            //User has not been challenged before and logging in for the first time with FB, need to create challenge
            string createUrl = "http://www.gameserver.example/games/maxfastwheel/createDemoChallenge.php";
            WWWForm newform = new WWWForm();

            newform.AddField("UserID", GameData.UserID);
            newform.AddField("gcid", GameData.gcid);
            newform.AddField("fbid", GameData.fbid);
            // The flag is set before the reply arrives, so the demo challenge request is not sent
            // a second time even if it fails.
            PlayerPrefs.SetInt("demoChallenge", 1);
            WWW challengesReq = new WWW(createUrl, newform);
            StartCoroutine(demoChallenge(challengesReq));
        }
        else {
            checkActiveChallenges(); //not login in for the first time checking for challenges.
        }
    }

    /// <summary>
    /// After the create request, it shows tutorial case 2 and then fetches active challenges, so
    /// the new demo challenge can appear in the list.
    /// </summary>
    IEnumerator demoChallenge(WWW www) {
        yield return www;
        print("DEMO CHALLENGE:" + www.text);
        // The reply text is only searched for the word Inserted; any other text still leads on to
        // the tutorial and the challenge fetch.
        if (www.text.IndexOf("Inserted") > -1) {
            PlayerPrefs.SetInt("demoChallenge", 1);
        }
        showTut(2);
        if (GameData.debug) print("DEBUG: Response " + www.text);
        checkActiveChallenges();
    }

    /// <summary>
    /// Called from both challenge paths, so it repeats the id check itself before sending the
    /// request.
    /// </summary>
    private void checkActiveChallenges() {

        if (GameData.fbid != string.Empty || GameData.gcid != string.Empty) { //user logged into facebook or gc
            if(GameData.debug) print("DEBUG: Sending Challenges Request");
            string url = "http://www.gameserver.example/games/maxfastwheel/checkAllChallenges.php";
            WWWForm form = new WWWForm();
            form.AddField("UserID", GameData.UserID);
            form.AddField("gcid", GameData.gcid);
            form.AddField("fbid", GameData.fbid);

            WWW challengesReq = new WWW(url, form);
            StartCoroutine(challengesRequest(challengesReq));
        }
    }


    /// <summary>
    /// Parses only a reply that has no error and contains a challenges element; anything else
    /// leaves the earlier Challenges list and the badge unchanged.
    /// </summary>
    IEnumerator challengesRequest(WWW www) { //checks for active challenges.
        yield return www;
        if (www.error == null && www.text.IndexOf("<challenges>") > -1) {
            XMLParser parser = new XMLParser();

            XMLNode challengeData = parser.Parse(www.text);
            // A fresh list is built for each valid reply, so a reply with no challenge nodes
            // leaves Challenges empty.
            Challenges = new List<Challenge>();
            XMLNodeList challenges = challengeData.GetNodeList("challenges>0>challenge");

            if (challenges != null) {
                foreach (XMLNode challenge in challenges) {
                    // The attribute names must match the server's XML exactly, including the
                    // spelling chalengie; an attribute that is missing gives a null field.
                    string id = (challenge["@level"] as string),
                            challengie = (challenge["@chalengie"] as string),
                            time = (challenge["@time"] as string),
                            name = (challenge["@name"] as string),
                            score = (challenge["@score"] as string);

                    Challenge data = new Challenge(id, challengie, time, name, score);

                    Challenges.Add(data);
                }
                // The badge appears only when at least one challenge was parsed, because
                // setChallengesNotification checks the count.
                setChallengesNotification();
            }
        }
    }



    void restoreUnlock() {
        IABAndroid.restoreTransactions();

        BurstlyAndroid.showActivity();

    }

    /// <summary>
    /// Opens the banner only while ballilandShow is 0; once BallilandIsInstalled has set it to 1,
    /// clicks do nothing.
    /// </summary>
    void clickRebel() {
        if (PlayerPrefs.GetInt("ballilandShow") == 0) {
            ballilandBanner.BringIn();
            logo.Dismiss();
            // menu1 is moved only while the camera is at a negative x; closeBanner,
            // challengesReturn and showChallenges use the same test.
            if (Camera.main.transform.position.x < 0) {
                menu1.Dismiss();
            }
        }

    }

    /// <summary>
    /// The 500 coin award is guarded by the ballilandShow flag, so it is paid once even if the
    /// installed event fires again.
    /// </summary>
    void BallilandIsInstalled()
    {
        if (PlayerPrefs.GetInt("ballilandShow") != 1) {
            PlayerPrefs.SetInt("ballilandShow", 1);
            moneyAward.awardMoney(500,false);
        }

        // Runs whether or not the award was paid, so the banner is always closed and the logo
        // restored.
        closeBanner();

    }

    /// <summary>
    /// A store value of 2 opens one store page and every other value opens the market link.
    /// </summary>
    void gotoStore() {
        FlurryBinding.logEvent("Balliland Banner");
        if (GameData.store == 2) { //kindle
            Application.OpenURL("http://www.amazon.com/ObveNo-Games-Balliland-XL/dp/B006QBASSQ");
        }
        else {
            Application.OpenURL("market://details?id=com.obveno.balliland");
        }

    }

    /// <summary>
    /// Reverses clickRebel: the banner goes away and the logo and menu1 come back in.
    /// </summary>
    void closeBanner() {
        ballilandBanner.Dismiss();
        logo.BringIn();
        if (Camera.main.transform.position.x < 0) {
            menu1.BringIn();
        }

    }

    /// <summary>
    /// The badge appears only while ballilandShow is 0.
    /// </summary>
    void setBallilandNotification() {
        if (PlayerPrefs.GetInt("ballilandShow") == 0) {
            rebelNotification.SetActive(true);
            UIActionBtn a = rebelNotification.GetComponentInChildren<UIActionBtn>();
            // Punches the badge button by 0.2 on each axis over 0.5 seconds with a 2 second delay;
            // setRebCount runs when the animation ends.
            PunchScale.Do(a.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 0.5f, 2f, setRebCount);
        }
    }

    /// <summary>
    /// Finds the badge by its object name, rebNot, so that object must exist in the scene.
    /// </summary>
    void setRebCount(EZAnimation not) {
        UIActionBtn a = GameObject.Find("rebNot").GetComponent<UIActionBtn>();
        a.Text = "1";
    }

    /// <summary>
    /// Shows the challenges badge only when the count is above 0, and sets its number after the
    /// punch animation through setNotCount.
    /// </summary>
    void setChallengesNotification() {

        if (Challenges.Count > 0) {
            notifications.SetActive(true);
            UIActionBtn a = notifications.GetComponentInChildren<UIActionBtn>();
            PunchScale.Do(a.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 0.5f, 2f, setNotCount);
        }

    }

    void openOfferWall() {
        print("offerwall");
        BurstlyAndroid.showOffers();
    }

    /// <summary>
    /// Builds the challenge list once, grouping entries by level id, then moves the other panels
    /// out and the challenges panel in.
    /// </summary>
    void showChallenges() { //shows the challenges from friends
        
        // Null means no valid reply has arrived yet, and empty means the reply held no challenges;
        // both show the same message.
        if (Challenges == null || Challenges.Count == 0) {//user doesn't have any challenges
            Messenger.message(1, "You have no pending [#ffff00]challenges[#ffffff]. Maybe challenge some friends first or a random stranger.");
            return;
        }

        // Items are created only while the list is empty, so opening the panel again reuses the
        // rows built the first time.
        if (challengesList.Count <= 0) {
            // Merges runs of adjacent entries that share a level id. For example, for ids A, A, B
            // the count goes to 2, the row "A / 2 open challenges" is made when B appears, the
            // count resets to 1, and the row for B is made after the loop. Matching ids that are
            // not next to each other produce separate rows.
            string last = Challenges[0].id;
            int count = 0;
            foreach (Challenge data in Challenges) {
                if (data.id == last) {
                    last = data.id;
                    count++;
                }
                else {
                    UIListItemContainer a = challengesList.CreateItem(challengeItem) as UIListItemContainer;
                    SimpleSprite img = a.GetElement("img") as SimpleSprite;
                    loadImgFromResources(img, "lvlimages/" + last);
                    a.Data = last;
                    a.GetTextElement("name").Text = last + "\n" + count + ((count > 1) ? " open challenges" : " open challenge");
                    count = 1;
                    last = data.id;
                }
            }
            // The last run is never closed inside the loop, so its row is made here; the count is
            // at least 1 because the first entry always matches the starting id.
            if (count > 0) {
                UIListItemContainer a = challengesList.CreateItem(challengeItem) as UIListItemContainer;
                SimpleSprite img = a.GetElement("img") as SimpleSprite;
                loadImgFromResources(img, "lvlimages/" + last);
                a.Data = last;
                a.GetTextElement("name").Text = last + "\n" + count + ((count > 1) ? " open challenges" : " open challenge");
            }
        }

        // gameTypeSelect is dismissed only when it is right of x -20.
        if (gameTypeSelect.transform.position.x > -20) {
            gameTypeSelect.Dismiss();
        }

        // On the main screen the panels are dismissed directly. From other screens, backPress
        // first resets menuShowing to 0 and moves the menu back, and menu1 is dismissed without
        // the camera test.
        if (menuShowing == 0) {
            logo.Dismiss();
            levelSelect.Dismiss();
            if (Camera.main.transform.position.x < 0) {
                menu1.Dismiss();
            }
            menu2.Dismiss();

            challengesPanel.BringIn();
        }
        else {//if the menu is showing other menus, make sure they are downstaged before showingl the main menu
            // backPress also dismisses options, so that panel cannot remain behind the challenges
            // panel.
            backPress();
            logo.Dismiss();
            levelSelect.Dismiss();
            menu1.Dismiss();
            menu2.Dismiss();
            challengesPanel.BringIn();
        }



    }

    void challengesReturn() {
        challengesPanel.Dismiss();
        logo.BringIn();
        if (Camera.main.transform.position.x < 0) {
            menu1.BringIn();
        }
    }

    /// <summary>
    /// Loads a texture from Resources by path and sets the UVs to the full 0 to 1 rectangle, so the
    /// whole image fills the sprite.
    /// </summary>
    void loadImgFromResources(SimpleSprite img, string imgName) {
        Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
        img.SetTexture(Resources.Load(imgName, typeof(Texture2D)) as Texture2D);
        img.SetUVs(uvs);
    }

    /// <summary>
    /// Finds the badge by the object name "notification" and writes the current challenge count as
    /// its text.
    /// </summary>
    void setNotCount(EZAnimation not) {
        UIActionBtn a = GameObject.Find("notification").GetComponent<UIActionBtn>();
        a.Text = Challenges.Count + string.Empty;
    }

    /// <summary>
    /// Waits for a request and logs its text on success or failure.
    /// </summary>
    IEnumerator WaitForRequest(WWW www) {
        yield return www;

        // check for errors
        if (www.error == null) {
            Debug.Log("Status:" + www.text);
        }
        else {
            Debug.Log("WWW Error: " + www.text);
        }
    }

    void openEULA() {
        eulaPanel.BringIn();
    }

    void closeEULA() {
        eulaPanel.Dismiss();
    }

    void linkEULA() {
        Application.OpenURL("http://legal.publisher.example/legalapp/mobileeula/US/en/OTHER/");
    }

    void linkPolicy() {
        Application.OpenURL("http://legal.publisher.example/legalapp/WEBPRIVACY/US/en/PC/");
    }

    void linkTerms() {
        Application.OpenURL("http://legal.publisher.example/legalapp/WEBTERMS/US/en/PC/");
    }

    /// <summary>
    /// Unity reports the device back button as Escape, so this gives back navigation: from the more
    /// screen back to the main screen, from the store to the main menu, and from the main screen to
    /// an exit prompt.
    /// </summary>
    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            if (menuShowing == 1) {
                backPress();
            }
            else if (menuShowing == 2) {
                closeStore();
            }
            else if (menuShowing == 0) {
                // The alert calls back by method name, so closeApp and closeAlert must keep these
                // names.
                alertBox = GameObject.Find("Notifications").GetComponent<Notifications>();

                alertBox.showAlertWithButtons("Exit Game", "Do you really want to exit the game and terminate the app?", new string[] { "Yes", "No" }, this, "closeApp", "closeAlert");

            }
        }

    }

    void closeApp() {
        Application.Quit();
    }

    void closeAlert() {
        alertBox.Dismiss();
    }

    /// <summary>
    /// Runs from the repeating poll set up in Awake. Once a Facebook session is valid, it pays the
    /// one-time bonus, sets flags and may create the demo challenge, then stops polling.
    /// </summary>
    void checkfacebookStatus() {
        if (FacebookAndroid.isSessionValid()) {
            // FBBonus makes the 200 coin award a one-time payment.
            if (PlayerPrefs.GetInt("FBBonus") == 0) {
                PlayerPrefs.SetInt("FBBonus", 1);
                moneyAward.awardMoney(200,false);
            }
            if (GameData.tutorialFlags[15] == 0) {
                GameData.tutorialFlags[15] = 1;
            }

            // Creates the demo challenge only when tutorial flag 5 is 1, flag 17 is 0 and no demo
            // challenge was requested yet; the request is the same as the one in checkChallenges.
            if (GameData.tutorialFlags[5] == 1 && GameData.tutorialFlags[17] == 0 && PlayerPrefs.GetInt("demoChallenge")==0) {
                string createUrl = "http://www.gameserver.example/games/maxfastwheel/createDemoChallenge.php";
                WWWForm newform = new WWWForm();

                newform.AddField("UserID", GameData.UserID);
                // Fills an empty Game Center id with UserID; this changes GameData.gcid for the
                // rest of the session, not only for this form.
                if (GameData.gcid == string.Empty) {
                    GameData.gcid = GameData.UserID;
                }
                newform.AddField("gcid", GameData.gcid);
                newform.AddField("fbid", GameData.fbid);
                PlayerPrefs.SetInt("demoChallenge", 1);
                WWW challengesReq = new WWW(createUrl, newform);
                StartCoroutine(demoChallenge(challengesReq));
            }

            // CancelInvoke with no argument cancels every Invoke on this component, which ends the
            // 3 second poll. While the session stays invalid, the poll keeps running.
            CancelInvoke();
        }
    }



    /// <summary>
    /// Plays the panel's "Dismiss Back" transition instead of a plain Dismiss, then returns to
    /// menu1.
    /// </summary>
    void PlayTypeReturn() {
        (gameTypeSelect as UIPanelBase).StartTransition("Dismiss Back");
        profile.Dismiss();
        menu1.BringIn();

    }

    public void PlayTypeSelect() {
        careerSelect();
    }

    /// <summary>
    /// Sets levelToLoad before loading the loader scene, the same handoff used by notificationNow
    /// and selected.
    /// </summary>
    public void careerSelect() { //Called when player selects Menu
        BurstlyAndroid.showActivity();
        GameData.levelToLoad = "levelSelect";
        Application.LoadLevel("loader");
    }

    /// <summary>
    /// The list is scrolled back to its first item over 1 second, so it opens at the top next time.
    /// </summary>
    void levelSelectReturn() {
        UIScrollList list = levelSelect.GetComponentInChildren<UIScrollList>();
        levelSelect.Dismiss();
        // The list must be fetched before the panel is dismissed.
        list.ScrollToItem(0, 1f);
        gameTypeSelect.BringIn();

    }

    /// <summary>
    /// Tutorial case 3 is checked each time the custom levels are opened, and the download panel
    /// comes in together with the level list.
    /// </summary>
    void customSelect() {
        showTut(3);
        gameTypeSelect.Dismiss();
        customLevelSelect.BringIn();
        downloadPanel.BringIn();
    }

    void customReturn() {
        gameTypeSelect.BringIn();
        customLevelSelect.Dismiss();

        downloadPanel.Dismiss();
    }


    /// <summary>
    /// Hides the banner only in the case where Awake might have shown it, shows the activity
    /// indicator, and asks the store list to build its items.
    /// </summary>
    public void openStore() {
        if (GameData.store != 0) {
            BurstlyAndroid.hideADBanner();
        }
        BurstlyAndroid.showActivity();
        storeList.setupItems();
    }

    /// <summary>
    /// Separate from openStore, which only prepares the items; this method shows the store itself.
    /// </summary>
    public void storeOpenedForBusiness() {
        menu1.Dismiss();
        logo.Dismiss();
        showTut(1);
        
        // Setting 2 makes Escape call closeStore.
        menuShowing = 2;
        storeBackdrop.BringIn();

    }

    /// <summary>
    /// The id picks one of three tutorial cases, each gated by GameData.tutorialFlags; an id that
    /// matches no case does nothing.
    /// </summary>
    void showTut(int id) {
        SpriteText cp = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
        
        
        // Case 1 needs flag 0 set and flag 1 still 0, and sets flag 1, so it shows at most once.
        if (id == 1 && GameData.tutorialFlags[1]==0 && GameData.tutorialFlags[0]==1 ) {
            string msg = LanguageModule.returnText(2);
            cp.Text = msg;
            tutPanel.BringIn();
            GameData.tutorialFlags[1] = 1;
        }

        // With a valid Facebook session it sets flag 17, saves, and returns the menu to the main
        // screen before showing the panel. Without a session it shows a login notice just once,
        // guarded by FBLoginNotice.
        if (id == 2 && GameData.tutorialFlags[5] == 1 && GameData.tutorialFlags[17] == 0) {
            
            if (FacebookAndroid.isSessionValid()) {
                GameData.tutorialFlags[17] = 1;
                GameData.saveState(this);
                tutPanel.transform.GetComponent<playNextTut>().playNext(26);
                string msg = LanguageModule.returnText(103);
                cp.Text = msg;
                backPress();
                tutPanel.BringIn();
            }
            else if(PlayerPrefs.GetInt("FBLoginNotice")==0){
                tutPanel.transform.GetComponent<playNextTut>().playNext(30);
                string msg = LanguageModule.returnText(107);
                cp.Text = msg;
                tutPanel.BringIn();
                PlayerPrefs.SetInt("FBLoginNotice", 1);
            }
        }

        // This case does not change flag 18, so it shows on every call until flag 18 is set.
        if (id == 3 && GameData.tutorialFlags[18] == 0) {
            
            tutPanel.transform.GetComponent<playNextTut>().playNext(0);
            string msg = LanguageModule.returnText(38);
            cp.Text = msg;
            tutPanel.BringIn();
        }
    }

    /// <summary>
    /// Restores the ad banner under the same condition as Awake, returns to menu1, and runs
    /// tutorial case 2 before setting menuShowing back to 0.
    /// </summary>
    public void closeStore() {
        if (GameData.debug) print("Ad Banner:" + GameData.adsFree);
        // Mirrors the check in Awake, so the banner returns only for users who still have ads and
        // a store value other than 0.
        if (GameData.adsFree == 0 && GameData.store!=0) {
            BurstlyAndroid.showADBanner();
        }
        
        storeBackdrop.Dismiss();
        logo.BringIn();
        store.Dismiss();
        menu1.BringIn();
        showTut(2);
        menuShowing = 0;
    }

    /// <summary>
    /// Takes an EZAnimation so it can be used as an animation completion callback.
    /// </summary>
    void showStore(EZAnimation anim) {

        menu1.Dismiss();
        logo.Dismiss();
        store.BringIn();
        storeBackdrop.BringIn();
        print("bringIn");
    }

    public void openOptions() {
        options.BringIn();
    }

    public void closeOptions() {
        options.Dismiss();
    }

    public void openBuy() {
        store.Dismiss();
        buy.BringIn();
    }

    public void closeBuy() {
        store.BringIn();
        buy.Dismiss();
    }

    /// <summary>
    /// Each branch flips the flag, sets the icon to the inverse of the new state, starts or stops
    /// the music, and saves, so the setting survives a restart.
    /// </summary>
    void toggleMusic() {
        if (GameData.musicState == 1) {
            GameData.musicState = 0;
            musicIcon.SetState(1);
            music.Stop();
            GameData.saveState(this);
        }
        else {
            GameData.musicState = 1;
            music.Play();
            musicIcon.SetState(0);
            GameData.saveState(this);
        }

    }

    /// <summary>
    /// Only the flag is flipped and saved; the effect comes from the listener volume set below.
    /// </summary>
    void toggleSFX() {
        if (GameData.soundFXState == 1) {
            GameData.soundFXState = 0;
            print("off");
            GameData.saveState(this);
        }
        else {
            GameData.soundFXState = 1;
            GameData.saveState(this);
            print("on");
        }
        // AudioListener.volume is global, so turning effects off also silences the music.
        AudioListener.volume = GameData.soundFXState;
    }

    /// <summary>
    /// Moves this object to x 13 over 2 seconds with an exponential ease-out.
    /// </summary>
    void morePress() {
        menuShowing = 1;
        AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, new Vector3(13, 9, 18.3f), EZAnimation.expOut, 2, 0);
    }

    /// <summary>
    /// Moves the object back to x -4.5; showChallenges, showTut and Update also call this to return
    /// to the main screen.
    /// </summary>
    void backPress() {
        menuShowing = 0;
        options.Dismiss();

        AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, new Vector3(-4.5f, 9, 18.3f), EZAnimation.expOut, 2, 0);
    }

    void editor() {
        Application.LoadLevel("editorHUB");
    }

    public void openLeaderboards() {
        Social.ShowLeaderboardUI();
    }

    public void openAchievements() {
        Social.ShowAchievementsUI();
    }
	
	void rateUs(){
		if(GameData.store==1){
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.zalrizo.maxawesome.android.rowgplay");
			
		} else if(GameData.store==2){
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.zalrizo.maxawesome.android.rowkindle");
		} else if(GameData.store==0){
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.obveno.maxawesome");
		}
        if (PlayerPrefs.GetInt("UserHasRated") == 0) {
            moneyAward.awardMoney(200, false);
            PlayerPrefs.SetInt("UserHasRated", 1);
            FlurryBinding.logEvent("RatedGameFromAwesomesPanel");
        }
	}

    void fbconnectPanel() {
        fbfirstPanel.Dismiss();

        menu1.BringIn();

        if (!FacebookAndroid.isSessionValid()) {
            if (GameData.debug) print("DEBUG: Connecting to FaceBook");
            FacebookAndroid.loginWithReadPermissions(new string[] { "email" });
        }
        else {
            if (GameData.debug) print("DEBUG: User already connected to Facebook");
        }

      
    }

    /// <summary>
    /// Same as fbconnectPanel except that menu1 is not brought in.
    /// </summary>
    void fbconnect() {
        fbfirstPanel.Dismiss();
        if (!FacebookAndroid.isSessionValid()) {
            if (GameData.debug) print("DEBUG: Connecting to FaceBook");
            FacebookAndroid.loginWithReadPermissions(new string[] { "email" });
        }
        else {
            if (GameData.debug) print("DEBUG: User already connected to Facebook");
        }
    }

    /// <summary>
    /// Records GetFriends as the last request type in GameData before sending the graph request,
    /// and asks only for the installed and name fields.
    /// </summary>
    void getFacebookFriends() {
        if (GameData.debug) print("DEBUG: Call made. Getting facebook friends");
        GameData.LastCustomRequest = GameData.CustomRequestType.GetFriends;
        Dictionary<string, string> requestParams;
        requestParams = new Dictionary<string, string>() {
            {"fields","installed,name"}
     };


        FacebookAndroid.graphRequest("me/friends", "GET", requestParams);

    }

    /// <summary>
    /// The panel is the parent of the control list; the list is scrolled back to the start so it
    /// reopens at the top.
    /// </summary>
    void closeFBpanel() {
        UIPanel fbPanel = control.transform.parent.GetComponent<UIPanel>();
        fbPanel.Dismiss();
        control.ScrollListTo(0);
    }

    /// <summary>
    /// Logs out, then swaps the buttons back so connect is visible again, the reverse of the Awake
    /// setup.
    /// </summary>
    void fblogout() {
        print("Logging out! ");
        FacebookAndroid.logout();
        GameObject.Find("fbconnect").transform.localScale = new Vector3(1, 1, 1);
        GameObject.Find("fblogout").transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Downloads the Graph profile picture for the given id and puts it on the sprite with full
    /// UVs, as loadImgFromResources does.
    /// </summary>
    IEnumerator loadImageFor(SimpleSprite img, string fbid) {
        WWW imageRequest = new WWW("http://graph.facebook.com/" + fbid + "/picture");
        yield return imageRequest;
        Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
        img.SetTexture(imageRequest.texture);
        img.SetUVs(uvs);
    }

    void clickChallengeLevel() {
        
    }

	/// <summary>
	/// Has the transition delegate signature, so selected can run it after the loading panel
	/// finishes coming in.
	/// </summary>
	void load(UIPanelBase pan, EZTransition tran){
		Application.LoadLevel("loader");
	}
    //triggered when users taps the friends level in Path Detail.
    public void selected()
    {
        // Data holds the level id that showChallenges stored on each row.
        string level = (challengesList.LastClickedControl.Container.Data as string);
        // Destroys the list's parent object; a new one will not be made because the scene is about
        // to change.
        Destroy(challengesList.transform.parent.gameObject);
        GameData.levelToLoad = level;
		
		// Raises tutorial flag 17 to at least 2 and never lowers a higher value.
		if(GameData.tutorialFlags[17]<2){
			GameData.tutorialFlags[17]=2;
		}
		
        GameData.clickedChallengesOf = level;
		// The delegate is added before BringIn, so the loader scene loads only after the loading
		// panel is fully shown.
		loading.AddTempTransitionDelegate(load);
		loading.BringIn();

    }

    /// <summary>
    /// Plays the pushed animation on each tap. The first tap also pays 200 coins and reports the
    /// handson achievement at 100 percent.
    /// </summary>
    public void touchMax() {
        // Rewinding before Play makes a tap during the animation start it again from the
        // beginning.
        maxCharacter.animation.Rewind("pushed");
        maxCharacter.animation.Play("pushed");
        // touchedMax makes the award and the achievement report happen only once.
        if (PlayerPrefs.GetInt("touchedMax") == 0) { //User hasn't been awarded money for tapping on max back yet
            moneyAward.awardMoney(200, false);
            PlayerPrefs.SetInt("touchedMax", 1); //flag so user doesn't get gold for tapping max 
            Social.ReportProgress("handson", 100.0f, (bool success) => {//Sends Achievemnt to Game Center
					Debug.Log(success ? "Reported score successfully" : "Failed to report score");
				});
        }
    }
}
