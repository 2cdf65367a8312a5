/*
 * Runs one playable level scene, from loading to the result screen. Start picks the level and
 * parses the level-list XML to fill the start panel with objectives, best values, course and the
 * following level. It then parses the level's own XML and spawns its objects over several frames.
 * During play, other scripts call gotCoin, hitTarget, hitCheckpoint and LevelFinish, and
 * LevelFinish leads to a challenge-level result, a friend-challenge duel or a normal finish. The
 * finish is a chain of delayed coroutines that ends in saveCareer or GameData.saveState, and
 * careerStatusFlag and scoreCounting block replay, menus and options until that chain ends.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Must share its GameObject with a scoreCount component, fetched in Start, and needs every
/// inspector reference used below. Many panel children are also found by name, such as
/// Start_Dollars_Text, Finish_Dollars_Text, levelPreview, img, start, notification and the four
/// badge names under finishPanel. Renaming any of them in the scene stops loading or finishing at
/// the line that looks it up.
/// </summary>
public class levelLoad : MonoBehaviour
{
    // Sounds
    public AudioSource motor;
    public AudioSource startSound;
    public AudioSource startHorn;
    public AudioSource crowd;
    public AudioSource collect;

    // SCRIPTS
    scoreCount scoreScript;

    // LEVEL DATA VARIABLES
    public String levelId;
    /// <summary>
    /// Only read when the matching level is found. With both flags false, the prefab
    /// courses/&lt;course&gt;&lt;GameData.detail&gt; is spawned. simpleCourse spawns
    /// courses/simpleCourse instead, and noCourse alone spawns no course at all.
    /// </summary>
    public bool noCourse = false;
    public bool simpleCourse = false;
    /// <summary>
    /// Chooses where saveLevel writes. True writes into Resources/Levels under
    /// Application.dataPath; false writes &lt;levelToLoad&gt;.txt under
    /// Application.persistentDataPath, which is where loadLevelXML looks for a saved copy.
    /// </summary>
    public bool localSave = true;
    /// <summary>
    /// When true, copies in persistentDataPath are ignored, and both the level file and the level
    /// list come from Resources even if a saved copy exists. When false, a saved copy wins whenever
    /// the file exists.
    /// </summary>
    public bool localLoad= true;
    public int fameReq = 1;
    string levelToLoad;
    /// <summary>
    /// Set to the 1-based position of this level among the level nodes. saveCareer rewrites the
    /// line whose zero-based index among the non-null lines of careerList equals this value. The
    /// two only line up when the list file has its root tag alone on the first line and exactly one
    /// level element on each following line, in document order.
    /// </summary>
    public int careerIndex = 0;
    public bool guiOn = false;

    string course;
    /// <summary>
    /// Copied from GameData.Type in Awake. The career value selects careerLevels.txt and the
    /// careerLevels root node; any other value selects customLevels. After a finish, only career
    /// levels run checkObjectives; other types go straight to checkStatuses.
    /// </summary>
    public GameData.levelType levelType;
    /// <summary>
    /// These four flags are true when the level defines the matching objective, meaning its
    /// attribute is -1 or above. saveCareer writes -1 for any objective whose flag is false.
    /// </summary>
    bool timeTrial;
    bool collectAllCoins;
    bool comboScore;
    bool allLandings;
    /// <summary>
    /// node holds the parsed level file and careerNode the parsed level list. Start fills
    /// careerNode before findLevelDataAndPopulate runs, and findLevelDataAndPopulate fills node
    /// just before spawning begins.
    /// </summary>
    XMLNode node;
    XMLNode careerNode;
    /// <summary>
    /// Set to 1 whenever a best value, objective or first completion changes. checkStatuses then
    /// calls saveCareer and clears it. While it is nonzero, replay, goMenu, openStore, levelSelect,
    /// optionsClick and the Escape key refuse to act.
    /// </summary>
    int careerStatusFlag = 0;
    /// <summary>
    /// Set to 1 by LevelFinish and back to 0 by saveCareer or checkStatuses once results are
    /// stored. It guards the same actions as careerStatusFlag, so leaving mid-count cannot skip the
    /// save.
    /// </summary>
    int scoreCounting = 0;
    /// <summary>
    /// dollarCounter counts Dollar objects spawned in the level. dollarsGot counts those whose
    /// first child starts hidden, which marks a dollar already collected on an earlier run.
    /// gotDollar raises dollarsGot during play, and saveLevel recomputes both values from the
    /// scene.
    /// </summary>
    public int dollarCounter = 0;
    public int dollarsGot = 0;
    /// <summary>
    /// Totals set while spawning. Every object whose name contains Coin adds 1 to coinCounter, and
    /// every object named exactly Target adds 1 to landingsCounter. Both are still 0 when
    /// findLevelDataAndPopulate first writes the objective texts, which is why
    /// instantiateSceneObjects rewrites those texts afterwards.
    /// </summary>
    public int coinCounter = 0;
    public int landingsCounter = 0;

    public SpriteText scoreText;
    public SpriteText timeText;
    public UIPanel finishPanel;
	public UIPanel optionsPanel;
	public UIPanel leaderPanel;
	
	public SpriteText bestScoreText;
	public SpriteText bestComboText;
	public SpriteText bestTimeText;
	public SpriteText startTime;
	
	public SpriteText collectCoinsText;
	public SpriteText targetsText;
	
	/// <summary>
	/// Progress in the current run. gotCoin and hitTarget raise these values, replay sets both to
	/// 0, and returnToCheckpoint lowers coinGot by 1 for each coin collected after the last
	/// checkpoint.
	/// </summary>
	public int coinGot = 0;
	public int targetHit = 0;

    public UIPanel controlGui;
    public UIPanel interfaceGui;
    public SpriteText highScore;

    AudioSource music;

    //SUMMED SCORES
	public int tt = 0;
	public int cc = 0;
	public int cs = 0;
	public int al = 0;
	/// <summary>
	/// bs, bt and bc are the stored best values, kept as strings. bs and bc may carry thousands
	/// separators, so they are stripped of commas before parsing. bt holds seconds, and the value
	/// 180 is shown as 0:00:00 on the start panel instead of being formatted.
	/// </summary>
	public string bs;
	public string bt;
	public string bc;
	/// <summary>
	/// Raw lines of the level-list file in order. The array starts with one null slot and ends with
	/// the null that ReadLine returns after the last line, and saveCareer skips both nulls when
	/// rebuilding the file.
	/// </summary>
	string[] careerList;
	
	/// <summary>
	/// 1 while the options panel is open. The Escape key, the Menu key, replay and unPauseInSec all
	/// read it before changing the pause state.
	/// </summary>
	public int optionsShowing = 0;

    // LEADERBOARD
    public UIScrollList friendsLeague;
    public SpriteText globalRank;
    public GameObject item;

    // NEW STUFF
    public UIPanel levelStart;
    public SpriteText levelStatusText;

    // Objectives
    public SpriteText comboScoreText;
    public SpriteText timeTrialText;
    public SpriteText collectAllCoinsText;
    public SpriteText allLandingsText;
    public UIRadioBtn comboScoreBadge;
    public UIRadioBtn timeTrialBadge;
    public UIRadioBtn collectAllCoinsBadge;
    public UIRadioBtn allLandingsBadge;

    // Friends Panel

    public SpriteText bestComboScoreText;
    public SpriteText levelNameText;
    public SpriteText bestTimedText;
    public SpriteText bestLevelScoreText;

    public SpriteText money;
    public SpriteText qual;


    public UIScrollList ChallengesList;
    public GameObject challengeItem;


    // Challenges

    private Challenge activeChallenge;
    /// <summary>
    /// Only read in openGate, where a value of 1 shows a one-time tutorial hint guarded by its own
    /// tutorial flag.
    /// </summary>
    public int levelCaped = 0;
    private SpriteText dollarsCollectedFinish;
    private SpriteText dollarsCollectedStart;
    /// <summary>
    /// 1 while a random-stranger challenge request is in flight. It makes challengeRandom ignore
    /// further clicks, and postRandomChallenge clears it whatever the reply.
    /// </summary>
    int challenging = 0;

    private CameraControl cameraControl;

    public Transform friendBoard;
    private Texture2D friendImage;

    // Facebook friends panel
    public UIPanel fbpanel;
    public UIScrollList control;
    public UIRadioBtn gcBtn;
    public UIScrollList control2;
    public UIRadioBtn notPlayingBtn;
    public UIScrollList control3;
    public UIRadioBtn playingBtn;
    public GameObject itemTab;
    private UIActionBtn lastSelected;
    /// <summary>
    /// Which friends list is live: 0 means control, 1 means control2 and 2 means control3.
    /// challengefriend reads the last clicked button from the list this value names, so it must
    /// match the list on screen.
    /// </summary>
    private int listshowing = 1;

    public messenger Messenger;
    public SimpleSprite splash;
    private GameObject LevelObject;
    public money moneyAward;
    public PlayerScript playerScript;
    public Camera previewCamera;

    public GameObject nextButton;
    public GameObject restartButton;
    public GameObject optionsButton;

    /// <summary>
    /// Pose of max taken at the end of Start, with score 0 and time 0. replay always moves max back
    /// to this pose.
    /// </summary>
    checkpoint restartCheckpoint;
    /// <summary>
    /// Null until hitCheckpoint runs, and set back to null by replay. While it is null,
    /// returnToCheckpoint falls back to a full replay.
    /// </summary>
    checkpoint LastCheckpoint;

    /// <summary>
    /// Colliders that replay re-enables: targets hit, coins taken since the last checkpoint, other
    /// colliders, and coins to reopen. hitCheckpoint and replay start coinsToUndo afresh, and
    /// replay also replaces collidersToUndo and coinsToOpen.
    /// </summary>
    public List<Collider> TargetsToOpen;
    public List<Collider> coinsToUndo;
    public List<Collider> collidersToUndo;

    public List<Collider> coinsToOpen;

    public Transform max;

    public SpriteText timetobeat;
    public SpriteText coinstocollect;
    public SpriteText combotoachieve;
    public SpriteText targetstoland;


    public GameObject chlSelect;

    public GameObject Max_Low;

    public GameObject gate;

    public UIStateToggleBtn musicIcon;
    public UIStateToggleBtn soundIcon;

    public SpriteText randomNotification;

    public SpriteText landingText;

    /// <summary>
    /// Set to 1 by firstPanel when the start panel is reopened during play. The next startLevel
    /// then only dismisses the panel and clears the flag, instead of starting the run again.
    /// </summary>
    private int objectivesOpenInGame = 0;
    public Animation counterAnim;

    // Level info
    public string tttobeat = "0";
    /// <summary>
    /// tttobeat holds a target time in seconds and cstobeat a target level score, both read from
    /// the level list. Each keeps its default of 0 when the level does not define it.
    /// </summary>
    public string ttbronze = "0";
    public string ttsilver = "0";
    public string ttgold = "0";
    public string cstobeat = "0";
    /// <summary>
    /// Stays pending until LevelFinishChallenge sees every open objective met on a challenge level.
    /// saveCareer writes it as the level status unless levelPlayed is already completed.
    /// </summary>
    private string challengeStatus = "pending";
    private string levelname = string.Empty;
    /// <summary>
    /// The level after this one in the list, and the fame it needs. Completed challenge levels are
    /// passed over. levelSelect loads nextLevel only when GameData.fame has reached nextFame.
    /// </summary>
    private string nextLevel;
    private int nextFame;
    private string levelkey;
    private GameObject lvlImage;
    private GameObject lvlPreview;
    public GameObject levelID;
    private string levelPlayed;
    public GameObject trickText;
    public GameObject trickTextShadow;
    /// <summary>
    /// Counts spawned objects so that instantiateSceneObjects can yield once every 26 objects.
    /// </summary>
    private int loadItemsCounter;
    private AnimatePosition previewAnimation;
    /// <summary>
    /// Gravity rigidbodies held kinematic while the level spawns. They are released after the last
    /// object exists, and the list is then cleared.
    /// </summary>
    private List<Rigidbody> kinematics = new List<Rigidbody>();
    /// <summary>
    /// Start local poses of the same rigidbodies. replay and returnToCheckpoint use them to put
    /// boxes and obstacles back where they stood.
    /// </summary>
    private List<rigidReset> RigidResets = new List<rigidReset>();
    /// <summary>
    /// Animations of Hammer, Hammers, Elevator and ElevatorDown objects. They are restarted from
    /// the first frame when the gate opens and on every reset.
    /// </summary>
    private List<Animation> resetAnimations = new List<Animation>();
    /// <summary>
    /// SmallBridge objects. Each reset destroys them and rebuilds them from their prefab at the
    /// recorded pose.
    /// </summary>
    private List<replaceableItem> replaceableItems = new List<replaceableItem>();

    // Awards and friend challenge outcome
    public GameObject award;
    public UIPanel friendOutcomePanel;
    public SpriteText friendOutcomeTitle;
    public SpriteText friendOutcomeScores;
    public SpriteText rewardOutcome;
    public GameObject returnChallenge;
    public Transform datapos;
    /// <summary>
    /// The duel score from checkFriendChallenge. It is sent when a friend challenge is closed and
    /// quoted in the returned-challenge post.
    /// </summary>
    private int challengeScore;
    /// <summary>
    /// realScore divided by the rounded seconds, plus 100 for each bonus granted by addScoreBonus.
    /// It is compared with cstobeat and bs, and quoted in challenge posts.
    /// </summary>
    private float levelScore;
    public GameObject bonusText;
    public GameObject challenge_btn;
    public GameObject pointStars;
    private GameObject ChallengeResultGameObject;
    public GameObject buttonLock;
    public ParticleEmitter targetStars;
    public ParticleEmitter helmetStars;
    /// <summary>
    /// 0 until the first gotCoin call, then 1. Update counts coinsTime down while it is 1 and sets
    /// it to 2 once coinsTime reaches zero.
    /// </summary>
    private int firstCoin;
    private float coinsTime;
    /// <summary>
    /// Id of the friend to notify by Facebook post. postMessage and postReturnMessage skip ids
    /// containing G:.
    /// </summary>
    private string friendChallenged = string.Empty;

    // Tutorial
    public UIBistateInteractivePanel tutPanel;
    public playNextTut tutScript;

    private friendData userData;
    private List<Challenge> Challenges;
    /// <summary>
    /// Rows for the score league. confirmFriendsLeagueReceive fills it from the server reply, and
    /// openLeaderboards adds or updates a Me entry.
    /// </summary>
    private List<friendData> FriendsScoreList = new List<friendData>();

	public SpriteText panelText;
    public SpriteText infoText;

    /// <summary>
    /// Name fragment that fixItem matches when nudging objects.
    /// </summary>
    public string itemName = "BoxThrough";

	void Awake()
	{
        // Overwrites any inspector value. Start therefore takes the level from
        // GameData.levelToLoad unless levelId is changed between Awake and Start.
        levelId = "hub";
        GameData.Mode = GameData.GameStatus.Game;
        levelType = GameData.Type;
        LanguageModule.initLanguages();
        // Shows how many random-stranger challenges remain. postRandomChallenge lowers the stored
        // count after each success.
        int randomStrangers = PlayerPrefs.GetInt("RandomStrangers");
        randomNotification.Text = randomStrangers.ToString();
        // An interstitial is only requested when ads are not disabled, GameData.store is not 0 and
        // GameData.interstitialAdTime has passed. The banner is hidden either way.
        if ((GameData.adsFree == 0)&&(GameData.store!=0)&&(GameData.interstitialAdTime <= DateTime.Now))
        {
            BurstlyAndroid.showInterstitial();
        }
        BurstlyAndroid.hideADBanner();
	}
	
	void OnEnable()
	{
        // updateBalance removes itself after the first balance event, and OnDisable removes it
        // again. Removing a handler that is no longer attached does nothing, so both removals are
        // harmless.
        BurstlyManager.BallanceUpdatedEventSuccess += updateBalance;
    }
	
	void OnDisable()
	{
        BurstlyManager.BallanceUpdatedEventSuccess -= updateBalance;
	}

    void updateBalance(int balance)
    {
		// Credits the reported balance once, then detaches. Later balance events in this scene are
		// ignored until the component is enabled again.
		moneyAward.awardMoney(balance);
        BurstlyManager.BallanceUpdatedEventSuccess -= updateBalance;
    }
	
	// Use this for initialization
    void Start()
    {
        BurstlyAndroid.hideActivity();
        // Camera.main must carry a CameraControl and an AudioSource. Both are looked up here and
        // used for the rest of the level: the camera for following and result shots, the source
        // for music.
        cameraControl = Camera.main.GetComponent(typeof(CameraControl)) as CameraControl;
        coinsToUndo = new List<Collider>();
        coinsToOpen = new List<Collider>();
        TargetsToOpen = new List<Collider>();
        // scoreCount on the same GameObject supplies the timer, realScore, restSeconds and
        // roundedRestSeconds that every finish path scores from.
        scoreScript = GetComponent<scoreCount>();
        // Both children must exist under these names, or Start stops here.
        // findLevelDataAndPopulate writes the dollar tally into both texts.
        dollarsCollectedStart = levelStart.transform.FindChild("Start_Dollars_Text").GetComponent<SpriteText>();
        dollarsCollectedFinish = finishPanel.transform.FindChild("Finish_Dollars_Text").GetComponent<SpriteText>();



        // A nonzero lastActivetrick means toggleTrick disabled the trick during an earlier run, so
        // it is put back as the active trick.
        if (GameData.lastActivetrick != 0)
        {
            GameData.activeBikerTrick = GameData.lastActivetrick;
            GameData.lastActivetrick = 0;
        }

        music = Camera.main.GetComponent<AudioSource>();

		if(GameData.musicState == 1) music.Play();
	    // Icon states are the inverse of the stored on/off values, so a value of 1 (on) gives icon
	    // state 0.
	    musicIcon.SetState(1 - GameData.musicState);
		soundIcon.SetState(1- GameData.soundFXState);
		
		// The hub branch reads the level chosen before this scene loaded. Arriving from a level's
		// challenges button opens the Challenges tab and clears that request; otherwise the
		// Objectives tab is shown.
		if((levelId == null)||(levelId == "hub"))
		{
				//Chose Level based on next level to play
				levelToLoad = GameData.levelToLoad;
				
				if(GameData.clickedChallengesOf == levelToLoad)
				{
					seeChallenges();
                    UIRadioBtn challengeBadge = chlSelect.GetComponent<UIRadioBtn>();
                    challengeBadge.Value = true;
					GameData.clickedChallengesOf = string.Empty;
                    // Advances one tutorial step, but only on level 1, when the demoChallenge
                    // PlayerPrefs flag is 1 and tutorial flag 17 is 2. It moves the flag to 3,
                    // which challengeSelect later checks.
                    if ((levelToLoad == "level 1") && (PlayerPrefs.GetInt("demoChallenge") == 1) && (GameData.tutorialFlags[17] == 2))
                    {
                        GameData.tutorialFlags[17] = 3;
                        SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
                        String text = LanguageModule.returnText(109);
                        tutText.Text = text;
                        tutScript.hideBigCollider();
                        tutPanel.StartTransition("Bring In Back");
                        tutScript.playNext(0);
                    }
				}
				else
				{
					seeObjectives();
				}
				
			if(GameData.debug) print("DEBUG: HUB LOADING "+levelToLoad);
		}	
		else
		{
			levelToLoad = levelId;
		}
        showTip();
        status("Loading level data");
        // Challenge levels get a splash texture named splashes/<id>. Any other level hides the
        // splash by scaling it to zero.
        if (levelToLoad.IndexOf("challenge") > -1)
        {
            splash.SetTexture((Texture2D)Resources.Load("splashes/" + levelToLoad, typeof(Texture2D)));
            splash.SetUVs(new Rect(0, 0, 1, 1));
        }
        else
        {
            splash.transform.localScale = new Vector3(0, 0, 0);
        }
        playerScript.setLevelId(levelToLoad);
        this.money.Text = string.Empty + GameData.money;

        // The level list must be parsed before findLevelDataAndPopulate runs, because that method
        // reads careerNode and then loads the level file and starts spawning.
        XMLParser careerParser = new XMLParser();
        careerNode = careerParser.Parse(this.loadCareerLevelsXML());
        findLevelDataAndPopulate();

        // Game time is kept almost still while the start panel is up, so nothing moves behind it.
        // startLevel sets it back to 1.
        Time.timeScale = 0.000001f;

        levelStart.BringIn();
        // Asks the server for pending challenges on this level. The reply arrives later through
        // requestChallenges, which may switch the panel to the Challenges tab.
        checkChallenges();

        // The restart pose is captured from max here, with score and time at 0. replay uses it for
        // every restart.
        restartCheckpoint = new checkpoint(max.position, max.eulerAngles, 0, 0f);
        playerScript.controlsStatus = 1;
        motor.mute = false;
    }
    void status(string msg)
    {
        levelStatusText.Text = msg;
    }
    void firstPanel()
    {
        // Reopens the start panel during play. objectivesOpenInGame tells the next startLevel to
        // only close the panel.
        objectivesOpenInGame = 1;
        levelStart.BringIn();
    }
    void startLevel()
    {
        // The achievement is reported once. The PlayerPrefs flag is set straight away, whatever
        // the report callback later says.
        if (PlayerPrefs.GetInt("ach1") == 0)
        {
            Social.ReportProgress("ach1", 100.0f, (bool success) =>
            {
                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            });
            PlayerPrefs.SetInt("ach1", 1);
        }
        // Closing a panel reopened by firstPanel must not restart the run, so this branch only
        // dismisses it.
        if (objectivesOpenInGame == 1)
        {
            objectivesOpenInGame = 0;
            levelStart.Dismiss();
        }
        else
        {
            optionsButton.SetActive(true);
            tutPanel.StartTransition("Dismiss Forward");
            Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
            // A friend challenge on a normal level shows the friend's picture on the pacing board
            // and hides the board's default face. Otherwise the board's picture parts are hidden.
            if ((activeChallenge != null) && (levelToLoad.LastIndexOf("challenge").Equals(-1)))
            {
                SimpleSprite img2 = ((SimpleSprite)friendBoard.transform.FindChild("imgFriend").GetComponent<SimpleSprite>());
                img2.SetTexture(friendImage);
                friendBoard.transform.FindChild("polySurface3").gameObject.SetActive(false);
                img2.SetUVs(uvs);
            }
            else
            {
                friendBoard.transform.FindChild("imgFriend").gameObject.SetActive(false);
                friendBoard.transform.FindChild("FriendBoard2").gameObject.SetActive(false);
            }
            Time.timeScale = 1;
            // Registered before Dismiss so that closePreviews runs when this dismissal's
            // transition ends and hides the preview.
            levelStart.AddTempTransitionDelegate(closePreviews);

            levelStart.Dismiss();
            cameraControl.Active = true;

            // Camera control is handed over first, then the start animation runs; max stays
            // kinematic until openGate.
            playRed();
        }
    }
    void closePreviews(UIPanelBase pan, EZTransition trans)
    {
        lvlPreview.transform.localScale = new Vector3(0,0,0);
    }
    void playRed()
    {
        // max stays kinematic during the start animation so it cannot roll, and openGate releases
        // it.
        max.rigidbody.isKinematic = true;
        counterAnim.Play();
        Animation redAnim = Max_Low.transform.GetComponent<Animation>();
        redAnim.Play("StartAnim");
    }
    void soundEffect(EZAnimation anim)
    {
        startSound.Play();
    }
    public void counterSound()
    {
        startSound.Play();
    }

    public void startTimming()
    {
        // Starts the run timer and calls unKill on the score script.
        scoreScript.StartTimer(true, false, 0f);
        scoreScript.unKill();
        // With an active challenge, the friend board moves linearly to the finish line's x over
        // the challenge's time in seconds, pacing the rival. The time string is parsed with the
        // current culture, so a decimal mark must match it.
        if (activeChallenge != null)
        {
            Transform finishLine = GameObject.Find("FinishLine").transform;
            AnimatePosition.Do(friendBoard.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(finishLine.position.x, friendBoard.position.y, friendBoard.position.z), EZAnimation.linear, float.Parse(activeChallenge.time), 0, null, null);
        }
        openGate();
        startHorn.Play();
    }

    void openGate()
    {
        // Next and restart stay hidden during the run. saveCareer or checkStatuses shows them
        // again once the results are stored.
        nextButton.SetActive(false);
        restartButton.SetActive(false);
        // Without tutPanel, the method returns before the gate opens and before max leaves
        // kinematic mode.
        if(tutPanel == null) 
            return;

        AnimateRotation.Do(gate, EZAnimation.ANIM_MODE.To, new Vector3(0f, 90, 0f), EZAnimation.elasticOut, 1.5f, 0f, null, null);
        // Each hint fills the tutorial text, brings the panel in and registers
        // pauseGameAfterTransition, so the run freezes once the panel has arrived.
        if ((GameData.activeBikerTrick == 2) && (GameData.tutorialFlags[10] == 0))
        {
            SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
            String text = LanguageModule.returnText(21);
            tutText.Text = text;
            tutScript.playNext(15);
            tutPanel.AddTempTransitionDelegate(pauseGameAfterTransition);
            tutPanel.BringIn();
        }
        if ((levelCaped == 1) && (GameData.tutorialFlags[16] == 0))
        {
            GameData.tutorialFlags[16] = 1;
            Debug.Log("Open Gate");
            GameData.saveState(this);
            SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
            String text = LanguageModule.returnText(101);
            tutText.Text = text;
            tutScript.playNext(25);
            tutPanel.AddTempTransitionDelegate(pauseGameAfterTransition);
            tutPanel.BringIn();
        }
        // Physics on max starts only now, after the gate has started to open, and the scene's
        // moving obstacles restart together with it.
        max.rigidbody.isKinematic = false;
        startAnimationsInScene();
    }
    void pauseGameAfterTransition(UIPanelBase panel, EZTransition trans)
    {
        // Pauses every EZ animation, stops the run timer and nearly stops game time. optionsExit
        // and unPauseInSec undo these three together.
        EZAnimator.instance.PauseAll();
        scoreScript.StartTimer(false, true, 0f);
		Time.timeScale = 0.0000001f;
    }
    void startAnimationsInScene()
    {
        // Skipped while a scene load is in progress. Playing animations are stopped and rewound so
        // every moving obstacle restarts from its first frame at the same moment.
        if (!Application.isLoadingLevel)
        {
            foreach (Animation anim in resetAnimations)
            {
                if (anim.isPlaying)
                {
                    anim.Stop();
                    anim.Rewind();
                    anim.Play();
                }
                else
                {
                    anim.Play();
                }
            }
        }
    }
    // Loads the XML file (TextAsset) Called LevelData from our Resources folder
    string loadLevelXML()
    {
        // Any reader left open by an earlier load is closed first. A saved copy in
        // persistentDataPath is used only when it exists and localLoad is false; otherwise
        // Levels/<id> is loaded from Resources.
        GameData.theSourceFile = null;

        if (GameData.reader != null)
        {
            GameData.reader.Close();
            GameData.reader = null;
        }
        if (GameData.reader2 != null)
        {
            GameData.reader2.Close();
            GameData.reader2 = null;
        }

        GameData.theSourceFile = new FileInfo(Application.persistentDataPath + "/" + levelToLoad + ".txt");
        if ((GameData.theSourceFile != null && GameData.theSourceFile.Exists) && (!localLoad))
        {
            //Pass the file path and file name to the StreamReader constructor
            GameData.reader = GameData.theSourceFile.OpenText();
        }
        else
        {
            TextAsset txt = (TextAsset)Resources.Load("Levels/" + levelToLoad, typeof(TextAsset));
            if (txt != null)
            {
                GameData.reader = new StringReader(txt.text);
            }
        }
        // Returns null when neither source exists, which makes findLevelDataAndPopulate skip
        // spawning.
        if (GameData.reader == null)
        {
            Debug.Log(levelToLoad + ".txt not found or not readable");
            GameData.theSourceFile = null;
            return null;
        }

        // The whole file is read at once. The reader is then closed but kept in GameData.reader,
        // and the next load closes it again.
        string lvlData = GameData.reader.ReadToEnd().ToString();

        GameData.theSourceFile = null;

        GameData.reader.Close();

        return lvlData;
    }
    // Loads the XML file (TextAsset) Called LevelData from our Resources folder
    string loadCareerLevelsXML()
    {
        // Two readers over the same text are needed. reader is consumed line by line into
        // careerList for saveCareer, while reader2 returns the whole text for parsing.
        GameData.theSourceFile = null;

        if (GameData.reader != null)
        {
            GameData.reader.Close();
        }
        if (GameData.reader2 != null)
        {
            GameData.reader2.Close();
        }

        // Career and custom types keep separate list files in persistentDataPath. The Resources
        // fallback is careerLevels for both types.
        if (levelType == GameData.levelType.career)
        {
            GameData.theSourceFile = new FileInfo(Application.persistentDataPath + "/careerLevels.txt");
        }
        else
        {
            GameData.theSourceFile = new FileInfo(Application.persistentDataPath + "/customLevels.txt");
        }
        if ((GameData.theSourceFile != null && GameData.theSourceFile.Exists) && (!localLoad))
        {
            //Pass the file path and file name to the StreamReader constructor
            string result = Streams.Read(GameData.theSourceFile.FullName); 
            GameData.reader = new StringReader(result);
            GameData.reader2 = new StringReader(result);
        }
        else
        {
            TextAsset txt = (TextAsset)Resources.Load("careerLevels", typeof(TextAsset));
            GameData.reader = new StringReader(txt.text);
            GameData.reader2 = new StringReader(txt.text);
        }
        if (GameData.reader == null)
        {
            Debug.Log(levelToLoad + ".txt not found or not readable");

        }

        // careerList starts with one null slot, and the do-while also appends the final null from
        // ReadLine. The array therefore holds the file's lines between two nulls.
        careerList = new string[1] ;
        string line;
        do
        {
            line = GameData.reader.ReadLine();
            AddElement(line);
        }
        while (line != null);
        string lvlData = GameData.reader2.ReadToEnd().ToString();

        GameData.theSourceFile = null;

        GameData.reader.Close();
        
        GameData.reader2.Close();

        return lvlData;
    }

    void AddElement(string element)
    {
        // Grows the array by one, copying every element each time. Example: [null], followed by a,
        // b and the closing null, gives [null, a, b, null].
        string[] tmp = careerList;
        careerList = new string[tmp.Length + 1];
        for (int i = 0; i < tmp.Length; i++)
        {
            careerList[i] = tmp[i];
        }
        careerList[careerList.Length - 1] = element;
    }
	
    // Takes in a string that is the ammount of seconds
	// converts it to minutes and seconds as a string
    private string formatedTime(string timeString)
    {
        // Takes whole seconds only; int.Parse throws on a fractional string. Example: 125 gives
        // 125 % 60 = 5 seconds and 125 / 60 = 2 minutes, formatted 2:05.
        int totalSeconds = int.Parse(timeString);
        int seconds = (totalSeconds % 60);
        int minutes = (totalSeconds / 60);
        string timeStr = String.Format("{0:0}:{1:00}", minutes, seconds);
        return timeStr;
    }
    // Takes in a string that is the ammount of seconds
	// converts it to minutes and seconds as a string
    private string formatedTimeWithFractions(string timeString)
    {
        // The third field is hundredths, taken from the fractional part. Example: 65.5 floors to
        // 65 seconds, giving 1:05, and 6550 % 100 = 50, giving 1:05:50. float.Parse uses the
        // current culture, so the string must use its decimal mark.
        float fractAmount = float.Parse(timeString);
        int totalSeconds = Mathf.FloorToInt(fractAmount);
        int seconds = (totalSeconds % 60);
        int minutes = (totalSeconds / 60);
        int fractions = (int)((fractAmount * 100) % 100);
        string timeStr = String.Format("{0:0}:{1:00}:{2:00}", minutes, seconds, fractions);
        return timeStr;
    }

    void findLevelDataAndPopulate()
    {
        // Colour tags for plain text, objective numbers and completed objectives, prefixed to the
        // start-panel texts.
        string textData = "[#ffffff]";
        string objectiveData = "[#ffff40]";
        string completedData = "[#24e90a]";
        string id;
        int i = 0;
        int findNext = 0;
        XMLNodeList objects;
        // Both list files share the same level element layout; only the root node name differs.
        if (levelType == GameData.levelType.career)
        {
            objects = careerNode.GetNodeList("careerLevels>0>level");
        }
        else
        {
            objects = careerNode.GetNodeList("customLevels>0>level");
        }
        foreach (XMLNode objectNode in objects)
        {

            i++;
            id = objectNode["@id"] as string;

            // findNext is set when the current level is found, so the following node supplies
            // nextLevel and nextFame. A completed challenge there keeps findNext at 1, so the node
            // after it is taken instead.
            if (findNext == 1)
            {
                findNext = 0;
                string nextFameId = objectNode["@fame"] as string;
                nextFame = int.Parse(nextFameId);
                nextLevel = id;
                if (id.IndexOf("challenge") > -1)
                {
                    string statusNext = objectNode["@status"] as string;
                    if (statusNext == "completed")
                    {
                        findNext = 1;
                    }
                }
            }
            if (id == levelToLoad)
            {
                careerIndex = i;
                findNext = 1;

                lvlPreview = levelStart.transform.FindChild("levelPreview").gameObject;
                lvlImage = levelStart.transform.FindChild("img").gameObject;
                SimpleSprite img = lvlImage.GetComponent<SimpleSprite>();

                // Challenge ids load their image with an In suffix; other ids load lvlimages/<id>.
                loadImgFromResources(img, "lvlimages/" + id + ((id.IndexOf("challenge") > -1) ? "In" : string.Empty));

                levelkey = objectNode["@key"] as string;

                course = objectNode["@course"] as string;

                playerScript.course = course;

				// The course prefab name combines the course attribute with GameData.detail.
				if(!noCourse && !simpleCourse)
				{
					Instantiate(Resources.Load("courses/" + course + GameData.detail));
				} else
				if(simpleCourse)
				{
                    Instantiate(Resources.Load("courses/simpleCourse"));
				}

                levelname = objectNode["@levelname"] as string;
                levelID.transform.GetComponent<SpriteText>().Text = "\"" + levelname + "\"";

                status("loading user data");
                string fame = objectNode["@fame"] as string;
                fameReq = int.Parse(fame);
                bs = objectNode["@highscore"] as string;
                bc = objectNode["@bestcombo"] as string;
                bt = objectNode["@besttime"] as string;

                // Challenge levels hide the level-score text and the preview. levelPlayed is only
                // read for non-challenge levels and stays null otherwise.
                if (id.IndexOf("challenge") > -1)
                {
                    bestLevelScoreText.gameObject.SetActive(false);
                    lvlPreview.SetActive(false);
                }
                else
                {
                    levelPlayed = objectNode["@status"] as string;
                }
                bestLevelScoreText.Text = "[#ffffff]Level score\n[#ffff50]" + bs;
                // 180 stands for no best time and is shown as zeros instead of being formatted.
                if (bt != "180")
                {
                    bestTimedText.Text = "Best Time\n" + formatedTimeWithFractions(bt);
                }
                else
                {
                    bestTimedText.Text  = "Best Time\n0:00:00";
                }
                
                bestComboScoreText.Text = "Best Combo Score\n" + bc;
                if (id.IndexOf("challenge") > -1)
                {
                    levelNameText.Text = "Challenge\n[#ffa200]" + levelname;
					if( id == "challenge 1" )
					{
						tutScript.showBigCollider();
						SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
						String text = LanguageModule.returnText(112);
						tutText.Text = text;
						tutScript.playNext(31);
						tutPanel.BringIn();
					}
                }
                else
                {
                    levelNameText.Text = "[#ffa200]" + levelname + "[#ffffff]";
                    // Names shorter than 17 characters also get a level name heading line above
                    // them.
                    if (levelname.Length < 17)
                    {
                        levelNameText.Text = "level name\n" + levelNameText.Text;
                    }
                }

                // The four objective blocks follow one rule. -1 greys the text and badge to 30%
                // alpha and scales the finish-panel badge to zero. 0 shows the target. Any other
                // value shows the objective as completed and locks its badges on.
                tt = int.Parse(objectNode["@timetrial"] as string);
                if (tt > -1)
                {
                    timeTrial = true;
                    tttobeat = objectNode["@timetobeat"] as string;
                    int timeToBeat = int.Parse(tttobeat);
                    // The target time also goes to the score script as countDownSeconds.
                    scoreScript.countDownSeconds = timeToBeat;
                    if (tt == 0)
                    {
                        timeTrialText.Text = textData + "BEAT TIME: " + objectiveData + formatedTime(tttobeat);
                        // On a challenge level, an open time objective becomes the pacing rival.
                        // The board gets the splashes/<id>board texture, and activeChallenge
                        // becomes a Challenge whose time is the target, which startTimming uses to
                        // pace the board.
                        if (levelToLoad.IndexOf("challenge") > -1)
                        {
                            friendBoard.transform.FindChild("polySurface3").renderer.material.mainTexture = (Texture2D)Resources.Load("splashes/" + levelToLoad + "board", typeof(Texture2D));
                            Challenge ch2 = new Challenge(0, string.Empty, tttobeat, string.Empty, string.Empty);
                            activeChallenge = ch2;
                        }
                    }
                    else
                    {
                        timeTrialText.Text = completedData + "BEAT TIME";
                        timeTrialBadge.Value = true;
                        // Already earned: the start-panel badge is set, and dropBadge also sets
                        // the finish badge with no delay.
                        StartCoroutine(dropBadge("timeTrialBadge", 0));
                    }
                }
                else
                {
                    timeTrialText.Text = "BEAT TIME";
                    timeTrialText.SetColor(new Color(1, 1, 1, 0.3f));
                    timeTrialBadge.SetColor(new Color(1, 1, 1, 0.3f));
                    finishPanel.transform.FindChild("timeTrialBadge").localScale = new Vector3(0f, 0f, 0f);
                }

                cc = int.Parse(objectNode["@allcoins"] as string);
                if (cc > -1)
                {
                    collectAllCoins = true;
                    UIRadioBtn collectBadge = finishPanel.transform.FindChild("collectAllBadge").GetComponent<UIRadioBtn>();
                    if (cc == 0)
                    {
                        collectBadge.Value = false;
                        // coinCounter is still 0 here because objects spawn later;
                        // instantiateSceneObjects rewrites this text with the real count.
                        collectAllCoinsText.Text = textData + "collect " + objectiveData + coinCounter + textData + " helmets";
                    }
                    else
                    {
                        collectAllCoinsText.Text = completedData + "collected all";
                        collectAllCoinsBadge.Value = true;
                        collectBadge.Value = true;
                        collectBadge.controlIsEnabled = false;
                    }
                }
                else
                {
                    collectAllCoinsText.Text = "collect helmets";
                    collectAllCoinsText.SetColor(new Color(1, 1, 1, 0.3f));
                    collectAllCoinsBadge.SetColor(new Color(1, 1, 1, 0.3f));

                    finishPanel.transform.FindChild("collectAllBadge").localScale = new Vector3(0f, 0f, 0f);

                }
                cs = int.Parse(objectNode["@comboscore"] as string);
                if (cs > -1)
                {
                    comboScore = true;
                    cstobeat = objectNode["@scoretobeat"] as string;
                    UIRadioBtn comboBadge = finishPanel.transform.FindChild("comboScoreBadge").GetComponent<UIRadioBtn>();
                    if (cs == 0)
                    {
                        comboBadge.Value = false;
                        // The #,## format groups thousands with the current culture's separator.
                        // Example: 12000 shows as 12,000 where that separator is a comma, while 0
                        // would print as an empty string.
                        comboScoreText.Text = textData + "achieve a " + objectiveData + int.Parse(cstobeat).ToString("#,##") + textData + " level score";
                    }
                    else
                    {
                        comboScoreText.Text = completedData + "achieved level score";
                        comboScoreBadge.Value = true;
                        comboBadge.Value = true;
                        comboBadge.controlIsEnabled = false;
                    }
                }
                else
                {
                    comboScoreText.Text = "achieve level score           ";
                    comboScoreText.SetColor(new Color(1, 1, 1, 0.3f));
                    comboScoreBadge.SetColor(new Color(1, 1, 1, 0.3f));
                    finishPanel.transform.FindChild("comboScoreBadge").localScale = new Vector3(0f, 0f, 0f);
                }
                al = int.Parse(objectNode["@alllandings"] as string);
                if (al > -1)
                {
                    allLandings = true;
                    UIRadioBtn allBadge = finishPanel.transform.FindChild("allLandingsBadge").GetComponent<UIRadioBtn>();
                    if (al == 0)
                    {
                        allBadge.Value = false;
                        allLandingsText.Text = textData + "hit all " + objectiveData + landingsCounter + textData + " Targets";
                    }
                    else
                    {
                        allLandingsText.Text = completedData + "hit all Targets";
                        allLandingsBadge.Value = true;
                        allBadge.Value = true;
                        allBadge.controlIsEnabled = false;
                    }
                }
                else
                {
                    allLandingsText.Text = "hit all Targets";
                    allLandingsText.SetColor(new Color(1, 1, 1, 0.3f));
                    allLandingsBadge.SetColor(new Color(1, 1, 1, 0.3f));
                    finishPanel.transform.FindChild("allLandingsBadge").localScale = new Vector3(0f, 0f, 0f);
                }
                // dollarCounter and dollarsGot are still 0 at this point, since both are counted
                // while objects spawn.
                dollarsCollectedStart.Text = dollarsGot + "/" + dollarCounter;
                dollarsCollectedFinish.Text = dollarsGot + "/" + dollarCounter;
            }
        }

        XMLParser parser = new XMLParser();
        // The level file is read only after the list has been handled, and spawning runs as a
        // coroutine. A null result skips spawning, and with it getFriendsLeague and LevelReady,
        // which are called at the end of spawning.
        string result = loadLevelXML();
        if (result != null)
        {
            node = parser.Parse(result);
            StartCoroutine(instantiateSceneObjects());
        }
    }
    void LevelReady()
    {
        // Reached through getFriendsLeague once spawning has finished, so the start button only
        // appears on a fully built level.
        GameObject startButton = levelStart.transform.FindChild("start").gameObject;
        startButton.SetActive(true);
        PunchScale.Do(startButton, new Vector3(1,1,1), 2f, 0.1f, null, null);
    }
    void toggleTrick()
    {
        // Swaps the active trick with lastActivetrick. A nonzero saved trick is restored;
        // otherwise the active one is saved and set to 0. Start restores a saved trick on the next
        // load.
        if (GameData.lastActivetrick != 0)
        {
            GameData.activeBikerTrick = GameData.lastActivetrick;
            GameData.lastActivetrick = 0;
            trickText.GetComponent<SpriteText>().Text = "[#ffff00]" + GameData.bikerTricks[GameData.activeBikerTrick].trickName;
            trickTextShadow.GetComponent<SpriteText>().Text = GameData.bikerTricks[GameData.activeBikerTrick].trickName;
            print("Trick ENABLED");
        }
        else
        {
            GameData.lastActivetrick = GameData.activeBikerTrick;
            GameData.activeBikerTrick = 0;
            trickText.GetComponent<SpriteText>().Text = "[#cccccc]Disabled";
            trickTextShadow.GetComponent<SpriteText>().Text = "Disabled";
            print("Trick DISABLED");
        }
    }

    IEnumerator instantiateSceneObjects()
    {
        status("Building level objects");
        // All spawned objects are parented under this one GameObject.
        LevelObject = new GameObject();
        LevelObject.name = "Level Objects";
        XMLNodeList objects = node.GetNodeList("level>0>object");
        if (objects != null)
        {

            foreach (XMLNode objectNode in objects)
            {

                loadItemsCounter++;

                // After every 26 objects the coroutine waits briefly, spreading the work over
                // frames.
                if (loadItemsCounter > 25)
                {
                    yield return new WaitForSeconds(0.001f);
                    loadItemsCounter = 0;
                }
                string type = objectNode["@type"] as string;
                string x = objectNode["@x"] as string;
                string y = objectNode["@y"] as string;
                string z = objectNode["@z"] as string;
                string rx = objectNode["@rx"] as string;
                string ry = objectNode["@ry"] as string;
                string rz = objectNode["@rz"] as string;
                // Coordinates are parsed with the invariant culture, matching saveLevel, which
                // writes them that way.
                Vector3 pos = new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), float.Parse(z, CultureInfo.InvariantCulture));
                Vector3 rot = new Vector3(float.Parse(rx, CultureInfo.InvariantCulture), float.Parse(ry, CultureInfo.InvariantCulture), float.Parse(rz, CultureInfo.InvariantCulture));

                // The prefab LevelObjects/<type> must exist, and the clone's name must contain
                // (Clone) for the Substring to work. The trimmed name drives every check below.
                GameObject go = (GameObject)Instantiate(Resources.Load("LevelObjects/" + type));
               
                go.name = go.name.Substring(0, go.name.IndexOf("(Clone)"));

                // Editing parts are removed from the level copy: the root collider, the
                // MeshFilter, the Dragable component and any child named mover. Unity's Destroy
                // takes effect at the end of the frame.
                if (go.collider)
                {
                    Destroy(go.collider);
                }
				if(go.name == "Elevator")
				{
					print(go.name);
				}
                Destroy(go.GetComponent<MeshFilter>());
                Destroy(go.GetComponent<Dragable>());
                Transform mover = go.transform.FindChild("mover");
                if (mover)
                {
                    Destroy(mover.gameObject);
                }

                // Coins are matched by substring, targets by exact name; these counts set the
                // totals of both objectives.
                if (go.name.IndexOf("Coin") >= 0)
                {
                    coinCounter++;
                }
                if ((go.name == "Hammer") || (go.name == "Elevator") || (go.name == "ElevatorDown") || (go.name == "Hammers"))
                {
                    Animation anim = go.transform.GetComponentInChildren<Animation>();
                    resetAnimations.Add(anim);
                }

                if (go.name == "Target")
                {
                    landingsCounter++;
                }

                // Gravity rigidbodies in boxes, obstacle and Cone2 objects are made kinematic
                // while the level is still being built. Their local pose is recorded so resets can
                // restore it.
                if ((go.name.IndexOf("boxes") >= 0) || (go.name.IndexOf("obstacle") >= 0) || (go.name.IndexOf("Cone2") >= 0))
                {
                    Rigidbody[] rigids = go.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody rigid in rigids)
                    {
                        if (rigid.useGravity)
                        {
                            rigid.isKinematic = true;
                            kinematics.Add(rigid);
                            RigidResets.Add(new rigidReset(rigid.transform, rigid.transform.localPosition, rigid.transform.localRotation));
                        }
                    }
                }

                // vis is True or False as written by saveLevel. A hidden first child marks a
                // dollar already collected, so it counts toward dollarsGot.
                if (go.name.IndexOf("Dollar") >= 0)
                {
                    go.transform.GetChild(0).gameObject.SetActive(bool.Parse(objectNode["@vis"] as string));
                    dollarCounter++;
                    if (!go.transform.GetChild(0).gameObject.activeSelf)
                    {
                        dollarsGot++;
                    }
                }
				
                MeshRenderer[] skinRender = go.GetComponentsInChildren<MeshRenderer>();
                if (skinRender != null)
                {
                    foreach (MeshRenderer meshRen in skinRender)
                    {
                        if ((meshRen.sharedMaterial != null) && (meshRen.sharedMaterial.mainTexture != null))
                        {
                            int tw = meshRen.sharedMaterial.mainTexture.width;
                            tw++;
                        }
                    }
                }
                // Position goes on the root, and rotation on the child named object when present,
                // otherwise on the first child. replaceableItem and saveLevel follow the same
                // rule.
                go.transform.position = pos;
                Transform gameobject = go.transform.FindChild("object");
                if (gameobject)
                {
                    gameobject.eulerAngles = rot;
                }
                else
                {
                    go.transform.GetChild(0).transform.eulerAngles = rot;
                }
                // SmallBridge is recorded after its pose is set, so resets rebuild it at the
                // loaded pose.
                if (go.name == "SmallBridge")
                {
                    replaceableItems.Add(new replaceableItem(go));
                }
                go.transform.parent = LevelObject.transform;
                
                // levelname is filled in before spawning begins, so this check sees the current
                // level's name.
                if (go.name == "FinishLine")
                {
                    if (levelname.IndexOf("challenge")>-1)
                    {
                        lvlPreview.transform.localScale = new Vector3(0,0,0);
                    }
                }
            }
            // Physics is released only after every object exists, so bodies do not settle against
            // parts not yet placed.
            foreach (Rigidbody rigid in kinematics)
            {
                rigid.isKinematic = false;
            }
            string textData = "[#ffffff]";
            string objectiveData = "[#ffff40]";
            // Open objective texts are rewritten now that coinCounter and landingsCounter are
            // known.
            if (cc == 0)
            {
                collectAllCoinsText.Text = textData + "collect " + objectiveData + coinCounter + textData + " helmets";
            }
            if (al == 0)
            {
                allLandingsText.Text = textData + "hit all " + objectiveData + landingsCounter + textData + " Targets";
            }
            kinematics.Clear();
            kinematics.TrimExcess();
        }

        targetsText.Text = this.targetHit + "/" + landingsCounter;
        collectCoinsText.Text = coinGot + "/" + coinCounter;
        if (GameData.debug) print("DEBUG: Asking for friends Level scores");
        // Requests the friends league; getFriendsLeague then calls LevelReady, which reveals the
        // start button.
        getFriendsLeague();

        if (GameData.debug) print("DEBUG: LEVEL LOADED IN " + Time.timeSinceLevelLoad);
    }

    // Saves the ObjectData (TextAsset) to LevelData2
    void saveLevel(bool persistend)
    {
        // Serializes every object tagged LevelObject into the same level XML that
        // instantiateSceneObjects reads, using invariant-culture numbers. The dollar counters are
        // recounted from the scene as it goes.
        StringBuilder strBuilder = new StringBuilder();
        dollarCounter = 0;
        dollarsGot = 0;
        object[] gos = GameObject.FindGameObjectsWithTag("LevelObject");
					
        strBuilder.AppendLine("<level>\n");
        foreach (object o in gos)
        {
            GameObject go = (GameObject)o;
            // Dollars also store vis, the active state of their first child, so collected dollars
            // load hidden.
            if (go.name.IndexOf("Dollar") >= 0)
            {
                strBuilder.AppendLine("<object type=\"" + go.name + 
                                        "\" vis=\"" + go.transform.GetChild(0).gameObject.activeSelf + 
                                        "\" x=\"" + go.transform.position.x.ToString(CultureInfo.InvariantCulture) + 
                                        "\" y=\"" + go.transform.position.y.ToString(CultureInfo.InvariantCulture) + 
                                        "\" z=\"" + go.transform.position.z.ToString(CultureInfo.InvariantCulture) + 
                                        "\" rx=\"" + go.transform.GetChild(0).transform.eulerAngles.x.ToString(CultureInfo.InvariantCulture) + 
                                        "\" ry=\"" + go.transform.GetChild(0).transform.eulerAngles.y.ToString(CultureInfo.InvariantCulture) + 
                                        "\" rz=\"" + go.transform.GetChild(0).transform.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + "\"/>");
                dollarCounter++;
                if (!go.transform.GetChild(0).gameObject.activeSelf)
                {
                    dollarsGot++;
                }
            }
            else
            {
                // Rotation comes from the child named object when present, otherwise from the
                // first child, matching the loading rule.
                Transform gameobject = go.transform.FindChild("object");
                if (gameobject)
                {
                    strBuilder.AppendLine("<object type=\"" + go.name + "\" x=\"" + go.transform.position.x.ToString(CultureInfo.InvariantCulture) + "\" y=\"" + go.transform.position.y.ToString(CultureInfo.InvariantCulture) + "\" z=\"" + go.transform.position.z.ToString(CultureInfo.InvariantCulture) + "\" rx=\"" + gameobject.eulerAngles.x.ToString(CultureInfo.InvariantCulture) + "\" ry=\"" + gameobject.eulerAngles.y.ToString(CultureInfo.InvariantCulture) + "\" rz=\"" + gameobject.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + "\"/>");
                }
                else
                {
                    strBuilder.AppendLine("<object type=\"" + go.name + "\" x=\"" + go.transform.position.x.ToString(CultureInfo.InvariantCulture) + "\" y=\"" + go.transform.position.y.ToString(CultureInfo.InvariantCulture) + "\" z=\"" + go.transform.position.z.ToString(CultureInfo.InvariantCulture) + "\" rx=\"" + go.transform.GetChild(0).transform.eulerAngles.x.ToString(CultureInfo.InvariantCulture) + "\" ry=\"" + go.transform.GetChild(0).transform.eulerAngles.y.ToString(CultureInfo.InvariantCulture) + "\" rz=\"" + go.transform.GetChild(0).transform.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + "\"/>");
                }
            }
        }
        strBuilder.AppendLine("</level>");

        string newFilePath;
        // The target folder depends on localSave; the file is named after levelToLoad.
        if (!localSave)
        {
            newFilePath = Application.persistentDataPath + "/" + levelToLoad + ".txt";
        }
        else
        {
            newFilePath = Application.dataPath + "/Resources/Levels/" + levelToLoad + ".txt";
        }
        // This StreamWriter constructor overwrites any existing file at the path.
        StreamWriter newLvl = new StreamWriter(newFilePath);

        try
        {
            newLvl.WriteLine(strBuilder);
            print("Closing reader of levels");
            newLvl.Close();
            print("Level Saved");
        }
        finally
        {
            if (newLvl != null)
                ((IDisposable)newLvl).Dispose();
        }
    }
    // Saves the career progress of all levels
    void saveCareer(bool persistend)
    {
        // Rebuilds the whole list file from careerList, replacing only the line at careerIndex
        // with this level's current values. It then saves game state and shows the next and
        // restart buttons.
        StringBuilder strBuilder = new StringBuilder();
        string lineToWrite = string.Empty;
        int i = 0;
        int totalFame = 4;
        int totalAchieved = 0;
        if (tt == 1)
        {

            totalAchieved++;
        }
        if (cc == 1)
        {
            totalAchieved++;
        }
        if (cs == 1)
        {
            totalAchieved++;
        }
        if (al == 1)
        {
            totalAchieved++;
        }
        // The null slots at the start and end of careerList are skipped and do not advance i.
        foreach (string element in careerList)
        {
            if (element != null)
            {
                if (i != careerIndex)
                {
                    strBuilder.AppendLine(element);
                }
                else
                {
                    // Objectives the level does not define are written back as -1, whatever value
                    // the field held.
                    if (timeTrial == false)
                    {
                        tt = -1;
                        totalFame -= 1;
                    }
                    if (collectAllCoins == false)
                    {
                        cc = -1;
                        totalFame -= 1;
                    }
                    if (comboScore == false)
                    {
                        totalFame -= 1;
                        cs = -1;
                    }
                    if (allLandings == false)
                    {
                        totalFame -= 1;
                        al = -1;
                    }
                    // A completed status is kept once earned; otherwise challengeStatus is
                    // written, which is only completed after a successful challenge level.
                    // Example: a level whose open time objective was just met writes
                    // timetrial="1".
                    lineToWrite = "<level key =\"" + levelkey + "\" fame=\"" +
                        fameReq + "\" id=\"" + levelToLoad + "\" levelname=\"" + levelname +"\" status=\"" + ((levelPlayed == "completed") ? levelPlayed : challengeStatus) +
                        "\" course=\"" + course + "\" highscore=\"" + bs + "\" bestcombo=\"" +
                        bc + "\" besttime=\"" + bt + "\" timetrial=\"" +
                        tt + "\" alllandings=\"" + al + "\" allcoins=\"" + cc +
                        "\" comboscore=\"" + cs + "\" timetobeat=\"" +
                        tttobeat + "\" scoretobeat=\"" + cstobeat + "\" />";

                    strBuilder.AppendLine(lineToWrite);
                }
                i++;
            }
        }

        if (GameData.reader != null)
        {
            GameData.reader.Close();
        }
        if (GameData.reader2 != null)
        {
            GameData.reader2.Close();
        }

        string newFilePath;
        if (levelType == GameData.levelType.career)
        {
            newFilePath = Application.persistentDataPath + "/careerLevels.txt";
        }
        else
        {
            newFilePath = Application.persistentDataPath + "/customLevels.txt";
        }

        // Streams.Write stores the list in persistentDataPath. loadCareerLevelsXML reads that copy
        // next time when localLoad is false.
        Streams.Write(newFilePath, strBuilder.ToString());
        GameData.saveState(this);

        nextButton.SetActive(true);
        restartButton.SetActive(true);
        // Clearing scoreCounting lifts the lock on replay, menus and options.
        scoreCounting = 0;
    }

    void finishLevelTransitionComplete(UIPanelBase panel, EZTransition trans)
    {
        // Runs when the finish panel's bring-in transition ends, and starts the counting chain
        // after hiding the HUD.
        hideInterface(true);
        scoreScript.sumCombosScore();
        // The timer text starts with a colour tag, and everything after the first ] is copied.
        // Example: [#ffffff]1:23 becomes 1:23.
        string sub = scoreScript.timerTxt.Text.Substring(scoreScript.timerTxt.Text.IndexOf("]") + 1);
        timeText.Text = sub;
        // checkTime leads on through incrementScore, checkBestCombo, getLevelScore and
        // incrementLevelScore.
        checkTime();
    }
    void setFinishPanelObjectives()
    {
        // Both branches write the same text. Any objective at 0 or above gets its target or tally
        // in white, and an objective at -1 leaves its label as it was.
        if (tt > 0)
        {
            timetobeat.Text = "[#ffffff]" + formatedTime(tttobeat);
        }
        else if (tt > -1)
        {
            timetobeat.Text = "[#ffffff]" + formatedTime(tttobeat);
        }

        if (cc > 0)
        {
            coinstocollect.Text = "[#ffffff]" + coinGot + "/" + coinCounter;
        }
        else if (cc > -1)
        {
            coinstocollect.Text = "[#ffffff]" + coinGot + "/" + coinCounter;
        }

        if (cs > 0)
        {
            combotoachieve.Text = "[#ffffff]" + int.Parse(cstobeat).ToString("#,##");
        }
        else if (cs > -1)
        {
            combotoachieve.Text = "[#ffffff]" + int.Parse(cstobeat).ToString("#,##");
        }
        if (al > 0)
        {
            targetstoland.Text = "[#ffffff]" + this.targetHit + "/" + landingsCounter;
        }
        else if (al > -1)
        {
            targetstoland.Text = "[#ffffff]" + this.targetHit + "/" + landingsCounter;
        }

    }
    void LevelFinishChallenge(Transform finishline)
    {
        playerScript.controlsStatus = 0;
        scoreScript.sumCombosScore();
        // Counts only objectives still open (value 0), and how many of them this run met.
        int totalObjectives = 0;
        int totalAchieved = 0;
        if (tt == 0)
        {
            // Met when restSeconds is at or under the target. Example: 42 against a target of 45
            // counts as met.
            if (scoreScript.restSeconds <= int.Parse(tttobeat))
            {
                totalAchieved++;
            }
            totalObjectives++;
        }
        if (cc == 0)
        {
            totalObjectives++;
            if (coinGot == coinCounter)
            {
                totalAchieved++;
            }
        }
        if (cs == 0)
        {
            totalObjectives++;
            // The level score is realScore integer-divided by roundedRestSeconds rounded. Example:
            // 12345 over 41.6 gives 12345 / 42 = 293.
            int sumScore1 = scoreScript.realScore / Mathf.RoundToInt((float)scoreScript.roundedRestSeconds);
            if (sumScore1 >= int.Parse(cstobeat))
            {
                totalAchieved++;
            }
        }
        if (al == 0)
        {
            totalObjectives++;
            if (this.targetHit == landingsCounter)
            {
                totalAchieved++;
            }
        }
        // The Challenge prefab is placed 10 units before the finish line on x, and the camera
        // switches to following its first child.
        ChallengeResultGameObject = (GameObject)Instantiate(Resources.Load("Challenge", typeof(GameObject)));
        ChallengeResultGameObject.transform.position = new Vector3(finishline.position.x - 10, ChallengeResultGameObject.transform.position.y, ChallengeResultGameObject.transform.position.z);
        cameraControl.Active = false;
        cameraControl.message = true;
        cameraControl.target = ChallengeResultGameObject.transform.GetChild(0);
        cameraControl.enabled = true;

        finishPanel.AddTempTransitionDelegate(finishLevelTransitionComplete);
        setFinishPanelObjectives();
        // Delays the finish panel by 4 seconds so the result prop is seen first.
        finishPanel.GetTransition(0).animParams[0].delay = 4f;
        // All open objectives met marks the challenge completed and hides child 1; otherwise child
        // 2 is hidden. This includes the case with none open, where 0 equals 0. Example: two open
        // objectives, both met, gives 2 == 2.
        if (totalObjectives == totalAchieved)
        {
            ChallengeResultGameObject.transform.GetChild(1).gameObject.SetActive(false);
            challengeStatus = "completed";
        }
        else
        {
            ChallengeResultGameObject.transform.GetChild(2).gameObject.SetActive(false);
        }
        finishPanel.BringIn();
        optionsButton.SetActive(false);
    }

    void awardLevelComplete()
    {
        // Only the first completion is awarded: levelPlayed becomes completed, fame rises by 1,
        // and careerStatusFlag makes sure the change is saved.
        if (levelPlayed == "completed")
        {
            return;
        }
        levelPlayed = "completed";
        careerStatusFlag = 1;
        UIPanel awardPanel = award.GetComponent<UIPanel>();
        ParticleEmitter awardEmitter = award.GetComponentInChildren<ParticleEmitter>();
        SimpleSprite awardText = awardPanel.transform.FindChild("img").GetComponent<SimpleSprite>();
        awardEmitter.emit = true;
        awardPanel.audio.clip = Resources.Load("FX/award", typeof(AudioClip)) as AudioClip;
        Texture2D awardImage = (Resources.Load("awards/fameBadge", typeof(Texture2D)) as Texture2D);
        Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
        if (awardImage != null)
        {
            awardText.SetTexture(awardImage);
            awardText.SetUVs(uvs);
        }
        GameData.fame++;
        GameData.saveState(this);
        awardPanel.audio.Play();
        // When the award panel's transition ends, returnFromLevelComplete dismisses it and brings
        // in the finish panel.
        awardPanel.AddTempTransitionDelegate(returnFromLevelComplete);
        awardPanel.BringIn();
    }

    private void awardFromChallenge(string awardID)
    {
        // Shows the texture awards/<id> and applies the reward tied to that challenge id. Ids
        // without a case get only the panel.
        UIPanel awardPanel = award.GetComponent<UIPanel>();
        ParticleEmitter awardEmitter = award.GetComponentInChildren<ParticleEmitter>();
        SimpleSprite awardText = awardPanel.transform.FindChild("img").GetComponent<SimpleSprite>();
        awardEmitter.emit = true;
        awardPanel.audio.clip = Resources.Load("FX/award", typeof(AudioClip)) as AudioClip;
        Texture2D awardImage = (Resources.Load("awards/" + awardID, typeof(Texture2D)) as Texture2D);
        Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
        if (awardImage != null)
        {
            awardText.SetTexture(awardImage);
            awardText.SetUVs(uvs);
        }
        switch (awardID)
        {
            // Challenges 1 and 13 pay money only once, tracked by their PlayerPrefs flags.
            case "challenge 1":
                int firstTimeAward = PlayerPrefs.GetInt("ch1Complete");
                if (firstTimeAward < 1)
                {
                    GameData.dollarsGot += 200;
                }
                PlayerPrefs.SetInt("ch1Complete", 1);
                break;
            // Cases that replace the active trick first set the old active trick's trickItemState
            // to 1, then set the new trick's state to 2 and make it active.
            case "challenge 2":
                GameData.trickItemState[GameData.activeBikerTrick] = 1;
                GameData.trickItemState[2] = 2;
                GameData.activeBikerTrick = 2;
                break;
            case "challenge 3":
                GameData.trickItemState[3] = 2;
                GameData.canDoWheelie = 1;
                break;
            case "challenge 4":
                GameData.trickItemState[GameData.activeBikerTrick] = 1;
                GameData.trickItemState[4] = 2;
                GameData.activeBikerTrick = 4;
                break;
            case "challenge 5":
                GameData.trickItemState[1] = 1;
                GameData.trickItemState[5] = 2;
                GameData.jumpCount = 2;
                break;
            case "challenge 6":
                GameData.trickItemState[GameData.activeBikerTrick] = 1;
                GameData.trickItemState[6] = 2;
                GameData.activeBikerTrick = 6;
                break;
            case "challenge 7":
                GameData.trickItemState[7] = 2;
                GameData.doubleControl = 2f;
                break;
            case "challenge 8":
                GameData.trickItemState[GameData.activeBikerTrick] = 1;
                GameData.trickItemState[8] = 2;
                GameData.activeBikerTrick = 8;
                break;
            case "challenge 9":
                GameData.trickItemState[9] = 2;
                GameData.doubleFlip = 2;
                break;
            case "challenge 10":
                GameData.trickItemState[GameData.activeBikerTrick] = 1;
                GameData.trickItemState[10] = 2;
                GameData.activeBikerTrick = 10;
                break;
            case "challenge 11":
                GameData.trickItemState[1] = 1;
                GameData.trickItemState[5] = 1;
                GameData.trickItemState[11] = 2;
                GameData.jumpCount = 3;
                break;
            case "challenge 12":
                GameData.trickItemState[GameData.activeBikerTrick] = 1;
                GameData.trickItemState[12] = 2;
                GameData.activeBikerTrick = 12;
                break;
            case "challenge 13":
                int challenge13CompleteAward = PlayerPrefs.GetInt("ch13Complete");
                if (challenge13CompleteAward < 1)
                {
                    moneyAward.awardMoney(5000);
                }
                PlayerPrefs.SetInt("ch13Complete", 1);
                break;
        }
        // Unlocks are saved at once. returnPanel then runs checkStatuses after the panel
        // transition.
        GameData.saveState(this);
        awardPanel.audio.Play();
        awardPanel.AddTempTransitionDelegate(returnPanel);
        awardPanel.BringIn();
    }

    void returnPanel(UIPanelBase panel, EZTransition trans)
    {
        Debug.Log("call1");
        // checkStatuses runs 2 seconds later (1 plus the added second), pays pending dollars and
        // saves.
        StartCoroutine(waitAndCheckForStatusesNoChallenge(1f));
        panel.Dismiss();
    }
    void returnFromLevelComplete(UIPanelBase panel, EZTransition trans)
    {
        // Follows the first-completion award by showing the finish panel, whose bring-in then
        // starts the counting chain.
        panel.Dismiss();
        setFinishPanelObjectives();
        finishPanel.AddTempTransitionDelegate(finishLevelTransitionComplete);
        finishPanel.BringIn();
        optionsButton.SetActive(false);
    }
    IEnumerator continueToCount()
    {
        // Shows the finish panel after one second, the same way as returnFromLevelComplete.
        yield return new WaitForSeconds(1f);
        print("NOW");
        setFinishPanelObjectives();
        finishPanel.AddTempTransitionDelegate(finishLevelTransitionComplete);
        finishPanel.BringIn();
        optionsButton.SetActive(false);
    }
    public void LevelFinish(Transform finishline)
    {
		// Stops the timer and player input, and sets scoreCounting, which stays set until the save
		// at the end of the chain.
		scoreScript.StartTimer(false,true,0f);
		cameraControl.enabled = false;
        playerScript.controlsStatus = 0;
        scoreCounting = 1;
        // Three routes. A challenge level goes to LevelFinishChallenge. A normal level with an
        // accepted friend challenge goes to the duel result. Otherwise the finish panel comes in
        // now, or after the first-completion award.
        if (levelToLoad.IndexOf("challenge") > -1)
        {
            LevelFinishChallenge(finishline);
            return;
        }
        if ((levelToLoad.IndexOf("challenge") < 0) && (activeChallenge != null))
        {
            checkFriendChallenge();
            return;
        }
        if (levelPlayed == "completed")
        {
            setFinishPanelObjectives();
            finishPanel.AddTempTransitionDelegate(finishLevelTransitionComplete);
            finishPanel.BringIn();
            optionsButton.SetActive(false);
        }
        else
        {
            awardLevelComplete();
        }
    }

    void checkFriendChallenge()
    {
        scoreScript.sumCombosScore();
        // The duel score is the level score plus 100 for each defined objective met, other than
        // the combo. Example: realScore 30000 over 60 seconds gives 500, and all helmets plus all
        // targets raise it to 700.
        int sumScore = scoreScript.realScore / Mathf.RoundToInt((float)scoreScript.roundedRestSeconds);
        if ((tt > -1) && (scoreScript.restSeconds <= int.Parse(tttobeat)))
        {
            sumScore += 100;
        }
        if ((cc > -1) && (coinGot == coinCounter))
        {
            sumScore += 100;
        }
        if ((al > -1) && (this.targetHit == landingsCounter))
        {
            sumScore += 100;
        }
        controlGui.Dismiss();
        // The player must strictly beat the stored score. A challenge named Dad moves on by itself
        // after 3 seconds and is returned automatically. A won friend challenge shows the return
        // button and waits for the player.
        if (sumScore > int.Parse(activeChallenge.score))
        {
            if (activeChallenge.name != "Dad")
            {
                // Wins are counted in PlayerPrefs, and progress is the share of 10 and of 50 wins.
                // Example: 3 wins reports 30% and 6%.
                int challengesWon = PlayerPrefs.GetInt("challengesWon") + 1;
                PlayerPrefs.SetInt("challengesWon", challengesWon);
                if (challengesWon == 1)
                {
                    GameData.postAchiev("eatmydust", 100.0f, "Eat my Dust", "10 points for winning your first friend's challenge");
                }
                GameData.postProgress("champion",((double)challengesWon/10)*100);
                GameData.postProgress("supremacy",((double)challengesWon/50)*100);
                if (GameData.debug) print("DEBUG: FRIEND CHALLENGE COMPLETE\n AWARD MONEY & SEND THE SERVER DATA");
                friendOutcomeTitle.Text = "Friend's Challenge Won!";
                rewardOutcome.Text = "Reward: [#ffff00]40";
                this.friendOutcomeScores.Text = "Your Score:" + sumScore + "\nFriends score:" + activeChallenge.score;
                challengeScore = sumScore;
                returnChallenge.SetActive(true);
                friendOutcomePanel.BringIn();
            }
            else
            {
                friendOutcomeTitle.Text = "Dad's Challenge Won!";
                rewardOutcome.Text = "Reward: [#ffff00]60";
                this.friendOutcomeScores.Text = "Your Score:" + sumScore + "\nDad's score:" + activeChallenge.score;
                challengeScore = sumScore;
                returnChallenge.SetActive(false);
                friendOutcomePanel.AddTempTransitionDelegate(proceedToLevelFinishDemo);
                friendOutcomePanel.BringIn();
            }
        }
        else
        {
            friendOutcomeTitle.Text = "[#ff0000]Friend's Challenge Lost!";
            rewardOutcome.Text = "Reward: 0";
            this.friendOutcomeScores.Text = "Your Score:" + sumScore + "\nFriends score:" + activeChallenge.score;
            returnChallenge.SetActive(false);
            // A loss moves on to the finish panel 3 seconds after the outcome panel is in, without
            // closing the challenge on the server.
            friendOutcomePanel.AddTempTransitionDelegate(proceedToLevelFinish);
            friendOutcomePanel.BringIn();
        }
    }

    void returnChallengeMethod()
    {
        // Returns the won challenge, closes the outcome panel and brings in the finish panel,
        // which starts the counting chain.
        returnChallengeMethod(true);
        friendOutcomePanel.Dismiss();
        setFinishPanelObjectives();
        finishPanel.AddTempTransitionDelegate(finishLevelTransitionComplete);
        finishPanel.BringIn();
    }
    void returnChallengeMethod(bool returnIt)
    {
        // Restores the board's default face and hides the friend's picture parts.
        friendBoard.transform.FindChild("polySurface3").gameObject.SetActive(true);
        ((SimpleSprite)friendBoard.transform.FindChild("imgFriend").GetComponent<SimpleSprite>()).gameObject.SetActive(false);
        friendBoard.transform.FindChild("FriendBoard2").gameObject.SetActive(false);
        string www = "http://www.studio.example/games/maxfastwheel/postChallengeClose.php";
        // The form tells the server the challenge is closed, with the run time, duel score and
        // whether it is being thrown back.
        WWWForm form = new WWWForm();

        form.AddField("id", activeChallenge.id);
        form.AddField("gcid", GameData.gcid);
        form.AddField("fbid", GameData.fbid);
        form.AddField("levelid", levelToLoad);
        form.AddField("time", scoreScript.restSeconds + (string.Empty));
        form.AddField("name", GameData.first);
        form.AddField("ch2", activeChallenge.challengerid);
        form.AddField("score", challengeScore);
        form.AddField("return", returnIt.ToString());
        WWW post = new WWW(www, form);

        StartCoroutine(postChallengeClose(post));
        // Throwing the challenge back offers a Facebook post. Without publish_stream the player is
        // asked first; with it the post opens at once. Challenges named Dad never post.
        if (returnIt)
        {
            FlurryBinding.logEvent("ReturnedChallenge", false);
            friendChallenged = activeChallenge.challengerid;
            int pubPerms = 0;
            List<object> permissions = FacebookAndroid.getSessionPermissions();
            foreach (object perm in permissions)
            {
                Debug.Log(perm);
                if (perm.ToString() == "publish_stream")
                {
                    pubPerms = 1;
                }
            }
            if ((pubPerms == 0) && (activeChallenge.name != "Dad"))
            {
                Notifications alertBox = GameObject.Find("Notifications").GetComponent<Notifications>();
                alertBox.showAlertWithButtons("Notify Friend", "Do you want to notify friend through facebook and earn an extra 30 Awesomes?", new string[] { "Yes", "No" }, this, "PostReturnToFacebookYes", "PostReturnToFacebookNo");
            }
            else
            {
                if (activeChallenge.name != "Dad")
                {
                    postReturnMessage();
                }
            }

            // Tutorial flag 17 is raised to 4 if lower, and checkStatuses turns that into a hint.
            if (GameData.tutorialFlags[17] < 4)
            {
                GameData.tutorialFlags[17] = 4;
            }
        }
        // Returning pays 60 and keeping pays 40, both credited here.
        if (returnIt)
        {
            moneyAward.awardMoney(60, false);
        }
        else
        {
            moneyAward.awardMoney(40, false);
        }
        // Clearing activeChallenge ends the duel for the rest of this scene.
        activeChallenge = null;
    }

    void postReturnMessage()
    {
        // Ids containing G: are not Facebook ids, so no wall post is made.
        if (friendChallenged.IndexOf("G:") < 0)
        {
            GameData.LastCustomRequest = GameData.CustomRequestType.PostToFriendsWall;
            Dictionary<string, string> data;

            // The three cases differ only in the store link.
            switch (GameData.store)
            {
                case 2:
                    data = new Dictionary<string, string>()
                        {
                            { "from", GameData.fbid},
                            { "to", friendChallenged},
                            { "name", "You've been challenged in Max Awesome."},
                            { "link", "https://play.google.com/store/apps/details?id=com.zalrizo.maxawesome.android.rowgplay"},
                            { "caption", "Prove that you are better!"},
                            { "picture", "http://www.studio.example/games/maxfastwheel/icon_fb3.png"},
                            { "description", GameData.first + " has won your challenge and throws it back at you! Can you beat the new best score of " + challengeScore + " in " + levelToLoad + "?"},
                        };
                    break;
                case 0:
                    data = new Dictionary<string, string>()
                        {
                            { "from", GameData.fbid},
                            { "to", friendChallenged},
                            { "name", "You've been challenged in Max Awesome."},
                            { "link", "https://play.google.com/store/apps/details?id=com.obveno.maxawesome"},
                            { "caption", "Prove that you are better!"},
                            { "picture", "http://www.studio.example/games/maxfastwheel/icon_fb3.png"},
                            { "description", GameData.first + " has won your challenge and throws it back at you! Can you beat the new best score of " + challengeScore + " in " + levelToLoad + "?"},
                        };
                    break;
                default:
                    data = new Dictionary<string, string>()
                        {
                            { "from", GameData.fbid},
                            { "to", friendChallenged},
                            { "name", "You've been challenged in Max Awesome."},
                            { "link", "https://play.google.com/store/apps/details?id=com.zalrizo.maxawesome.android.rowgplay"},
                            { "caption", "Prove that you are better!"},
                            { "picture", "http://www.studio.example/games/maxfastwheel/icon_fb3.png"},
                            { "description", GameData.first + " has won your challenge and throws it back at you! Can you beat the new best score of " + challengeScore + " in " + levelToLoad + "?"},
                        };
                    break;
            }

            FacebookAndroid.showDialog("feed", data);
            // Each handler removes both handlers after either fires, so a completed post pays only
            // once.
            FacebookManager.dialogCompletedWithUrlEvent += HandleFacebookManagerdialogCompletedWithUrlEvent;
            FacebookManager.dialogFailedEvent += HandleFacebookManagerdialogFailedEvent;
        }
        // Detaches itself so that a later reauthorization does not post again.
        FacebookManager.reauthorizationSucceededEvent -= postReturnMessage;
    }

    IEnumerator postChallengeClose(WWW www)
    {
        // Waits for the close request, then hides the activity indicator whatever the result.
        yield return www;
        BurstlyAndroid.hideActivity();
    }

    void proceedToLevelFinishDemo(UIPanelBase pan, EZTransition trans)
    {
        // Runs when the outcome panel has arrived; waits 3 seconds, then returns the challenge.
        StartCoroutine(proceedToFinishDemo());
    }
    IEnumerator proceedToFinishDemo()
    {
        yield return new WaitForSeconds(3f);
        returnChallengeMethod();
    }
    void proceedToLevelFinish(UIPanelBase pan, EZTransition trans)
    {
        // Runs when the outcome panel has arrived; after 3 seconds it shows the finish panel.
        StartCoroutine(proceedToFinish());
    }
    IEnumerator proceedToFinish()
    {
        yield return new WaitForSeconds(3f);
        friendOutcomePanel.Dismiss();
        setFinishPanelObjectives();
        finishPanel.AddTempTransitionDelegate(finishLevelTransitionComplete);
        finishPanel.BringIn();
    }
    void proceedToLevelFinish()
    {
        // Keeps the won challenge: closes it without returning it, which pays 40, and shows the
        // finish panel.
        returnChallengeMethod(false);
        activeChallenge = null;
        friendOutcomePanel.Dismiss();
        setFinishPanelObjectives();
        finishPanel.AddTempTransitionDelegate(finishLevelTransitionComplete);
        finishPanel.BringIn();
    }


    /*
     * ANIMATIONS
     * 
     */
    private IEnumerator dropAward()
    {
        // Shows the finish panel's award child for 5 seconds.
        UIPanel award = finishPanel.transform.FindChild("award").GetComponent<UIPanel>();
        award.BringIn();
        yield return StartCoroutine(WaitForSeconds(5));
        award.Dismiss();
    }

    void checkTime()
    {
        // A restSeconds value below the stored best becomes the new best and flags a save. bt is
        // parsed with the current culture. Example: 41.2 against 45 replaces bt with 41.2.
        if (scoreScript.restSeconds < float.Parse(bt))
        {
            bestTimeText.gameObject.SetActive(true);
            bt = scoreScript.restSeconds + (string.Empty);
            careerStatusFlag = 1;
        }
        StartCoroutine(incrementScore(scoreScript.realScore));
    }
    IEnumerator incrementScore(int sumScore)
    {
        // Posts an achievement when the combo score is over 100000.
        if (sumScore > 100000)
        {
            GameData.postAchiev("overachiever", 100.0f, "Overachiever", "20 points for completing a level with a combo score over 100.000");
        }
        yield return StartCoroutine(WaitForSeconds(0.5f));
        collect.loop = true;
        collect.Play();
        // The displayed score is stripped of separators, increased and reformatted. Example: 0
        // plus 12345 shows 12,345. A total of 0 shows 0, since #,## would print nothing.
        string stripedString = scoreText.Text.Replace(",", string.Empty);
        int summedScore = int.Parse(stripedString) + sumScore;
        sumScore = 0;
        scoreText.Text = (summedScore > 0) ? summedScore.ToString("#,##") : "0";
        collect.loop = false;
        checkBestCombo();
    }
    void checkBestCombo()
    {
        // A higher realScore becomes the best combo, stored with separators, and flags a save.
        if (scoreScript.realScore > int.Parse(bc.Replace(",", string.Empty)))
        {
            bestComboText.gameObject.SetActive(true);
            bc = scoreScript.realScore.ToString("#,##");
            careerStatusFlag = 1;

        }
        getLevelScore();
    }
    void getLevelScore()
    {
        // The divisions object is found under this GameObject's first child.
        GameObject divisions = base.transform.GetChild(0).FindChild("divisions").gameObject;
        divisions.SetActive(true);
        // Same division as the duel and challenge scoring. Example: realScore 12345 with
        // roundedRestSeconds 41.6 gives 293.
        int sumScore = scoreScript.realScore / Mathf.RoundToInt((float)scoreScript.roundedRestSeconds);
        StartCoroutine(incrementLevelScore(sumScore));
    }
    IEnumerator incrementLevelScore(int sumScore)
    {
        // levelScore is set here, and checkObjectives then adds its bonuses to it.
        levelScore = (float)sumScore;
        collect.loop = true;
        collect.Play();
        yield return StartCoroutine(WaitForSeconds(0.00001f));
        string stripedString = highScore.Text.Replace(",", string.Empty);
        int summedScore = int.Parse(stripedString) + sumScore;
        highScore.Text = (summedScore > 0) ? summedScore.ToString("#,##") : "0";
        sumScore = 0;
        collect.loop = false;
        // Only career levels check objectives; custom levels go straight to checkStatuses.
        if (levelType == GameData.levelType.career)
        {
            checkObjectives();
        }
        else
        {
            print("test2");
            checkStatuses();
        }
    }

    void checkBestScore(float wait)
    {
        // levelScore already includes the objective bonuses, so they count toward the best level
        // score. wait is the delay built by checkObjectives.
        if (levelScore > int.Parse(bs.Replace(",", string.Empty)))
        {
            bestScoreText.gameObject.SetActive(true);
            bs = levelScore.ToString("#,##");
            careerStatusFlag = 1;

        }
        StartCoroutine(waitAndCheckForStatuses(wait));
    }
    void checkObjectives()
    {
        int fromChallenge = 0;
        // An unfinished challenge level skips objectives and goes to checkStatuses. A completed
        // one still updates objectives, but fromChallenge suppresses the score bonuses.
        if (levelToLoad.IndexOf("challenge") > -1)
        {
            if (challengeStatus != "completed")
            {
                print("test3");
                checkStatuses();
                return;
            }
            fromChallenge = 1;
        }
        // multiply starts at 0.2 and grows by 1 for each defined objective met; it staggers the
        // badge and bonus coroutines and the final wait. Example: time and helmets met gives
        // bonuses at 1.2 and 2.2 seconds, and 2.2 is passed to checkBestScore.
        float multiply = 0.2f;
        float add = 1;
        // Met at or under the target time. A defined objective earns a bonus, while an open one
        // (value 0) is marked earned, adds fame and objectiveAwardMoney, and may send a random
        // challenge.
        if (scoreScript.restSeconds <= int.Parse(tttobeat))
        {
            if (tt > -1)
            {
                multiply += add;
                if (fromChallenge == 0)
                {
                    StartCoroutine(addScoreBonus(0, multiply));
                }
            }
            if (tt == 0)
            {
                tt = 1;
                StartCoroutine(dropBadge("timeTrialBadge", multiply));
                GameData.fame++;
                GameData.dollarsToReceive += GameData.objectiveAwardMoney;
                careerStatusFlag = 1;
				autoChallengeRandom();
            }
            timetobeat.Text = "[#00ff00]" + formatedTime(tttobeat);
        }
        else if ((scoreScript.restSeconds > int.Parse(tttobeat)) && (tt > -1))
        {
            timetobeat.Text = "[#ff7200]" + formatedTime(tttobeat);
            // A first miss on level 1 shows a one-time tutorial hint.
            if ((levelToLoad == "level 1") &&(GameData.tutorialFlags[18] == 0))
            {
                GameData.tutorialFlags[18] = 1;
                tutScript.showBigCollider();
                SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
                string text = LanguageModule.returnText(4);
                tutScript.playNext(0);
                tutText.Text = text;
                tutScript.hideBigCollider();
                tutPanel.StartTransition("Bring In Back");
            }
        }

        // Helmets and targets follow the same pattern as time; a shortfall shows the tally in
        // orange.
        if (coinGot >= coinCounter)
        {
            if (cc > -1)
            {
                multiply += add;
				coinstocollect.Text = "[#00ff00]"+coinGot + "/" + coinCounter;
                if (fromChallenge == 0)
                {
                    StartCoroutine(addScoreBonus(1, multiply));
                }
            }
            if (cc == 0)
            {
                cc = 1;
                StartCoroutine(dropBadge("collectAllBadge", multiply));
                GameData.fame++;
                coinstocollect.Text = "[#00ff00]"+coinGot + "/" + coinCounter;
                GameData.dollarsToReceive += GameData.objectiveAwardMoney;
                careerStatusFlag = 1;
            }
        }
		else if(( coinGot < coinCounter ) && (cc > -1))
		{
			coinstocollect.Text = "[#ff7200]"+coinGot + "/" + coinCounter;
		}

        if (targetHit >= landingsCounter)
        {
            if (al > -1)
            {
                multiply += add;
                targetstoland.Text = "[#00ff00]" + this.targetHit + "/" + landingsCounter;
                if (fromChallenge == 0)
                {
                    StartCoroutine(addScoreBonus(3, multiply));
                }
            }
            if (al == 0)
            {
                al = 1;
                StartCoroutine(dropBadge("allLandingsBadge", multiply));
                GameData.fame++;
                targetstoland.Text = "[#00ff00]" + this.targetHit + "/" + landingsCounter;
                GameData.dollarsToReceive += GameData.objectiveAwardMoney;
                careerStatusFlag = 1;
            }
        }
		else if(( this.targetHit < landingsCounter ) && (al > -1))
		{
			targetstoland.Text = "[#ff7200]" + this.targetHit + "/" + landingsCounter;
		}

        // addScoreBonus adds its 100 to levelScore before its first wait. By this check,
        // levelScore therefore already includes the time, helmet and target bonuses, while the
        // combo objective grants no bonus.
        if (levelScore >= int.Parse(cstobeat))
        {
            if (cs > -1)
            {
                multiply += add;
            }
            if (cs == 0)
            {
                cs = 1;
                StartCoroutine(dropBadge("comboScoreBadge", multiply));
                GameData.fame++;
                GameData.dollarsToReceive += GameData.objectiveAwardMoney;
                careerStatusFlag = 1;
            }
            combotoachieve.Text = "[#00ff00]" + int.Parse(cstobeat).ToString("#,##");
        }
		else if(( levelScore < int.Parse(cstobeat)) && (cs > -1))
		{
			combotoachieve.Text = "[#ff7200]" + int.Parse(cstobeat).ToString("#,##");
		}
        // The best-score check then hands off to the delayed status and award step.
        checkBestScore(multiply);
    }
    IEnumerator addScoreBonus(int id, float wait)
    {
        // The 100 is added as soon as the coroutine starts; the visible effect comes after wait.
        levelScore += 100;
        yield return StartCoroutine(WaitForSeconds(wait));
        // id picks where the bonus label appears; the calls above pass 0 for time, 1 for helmets
        // and 3 for targets.
        switch (id)
        {
            case 0:
                bonusText.transform.localPosition = new Vector3(-51f, -40f, -3f);
                break;
            case 1:
                bonusText.transform.localPosition = new Vector3(-7f, -36f, -3f);
                break;
            case 2:
                bonusText.transform.localPosition = new Vector3(38f, -32.5f, -3f);
                break;
            case 3:
                bonusText.transform.localPosition = new Vector3(38f, -32f, -3f);
                break;
            default:
                break;
        }
        collect.Play();
        // The level-score text rises by 100 to match.
        highScore.Text = (int.Parse(highScore.Text.Replace(",", string.Empty)) + 100).ToString("#,##");
        bonusText.SetActive(true);
        PunchScale.Do(bonusText, new Vector3(0.4f, 0.4f, 0.4f), 0.3f, 0f, null, null);
        // The label flies to the level-score text, and turnoff hides it when the flight ends.
        AnimatePosition.Do(bonusText, EZAnimation.ANIM_MODE.To, new Vector3(highScore.transform.localPosition.x, highScore.transform.localPosition.y, -4f), EZAnimation.linear, 0.7f, 0f, null, turnoff);

        PunchScale.Do(highScore.gameObject, new Vector3(0.2f, 0.2f, 0.2f), .5f, 0.5f, null, null);
    }
    void turnoff(EZAnimation ez)
    {
        GameObject subject = ez.GetSubject() as GameObject;
        subject.SetActive(false);
    }
    IEnumerator dropBadge(string go, float wait)
    {
        // After wait seconds, sets and locks the named finish-panel badge.
        yield return StartCoroutine(WaitForSeconds(wait));
        GameObject badge = finishPanel.transform.FindChild(go).gameObject;
        badge.GetComponent<UIRadioBtn>().Value = true;
        PunchScale.Do(badge.gameObject, new Vector3(0.4f, 0.4f, 0.4f), 1f, 0f, null, null);
        badge.GetComponent<UIRadioBtn>().controlIsEnabled = false;
    }
    IEnumerator dropBadge2(UIRadioBtn go, float wait)
    {
        yield return StartCoroutine(WaitForSeconds(wait));
        GameObject badge = go.gameObject;
        go.Value = true;
        PunchScale.Do(badge.gameObject, new Vector3(0.2f, 0.2f, 0.2f), .5f, 0f, null, null);
        go.controlIsEnabled = false;
    }
    IEnumerator waitAndCheckForStatuses(float wait)
    {
        // Waits one second beyond the objective stagger. A completed challenge level goes to
        // awardFromChallenge, whose panel later runs checkStatuses. Any other case awards a first
        // completion and runs checkStatuses at once.
        yield return StartCoroutine(WaitForSeconds(wait+1f));
        if ((levelToLoad.IndexOf("challenge") > -1) && (challengeStatus == "completed"))
        {
            awardFromChallenge(levelToLoad);
        }
        else
        {
            awardLevelComplete();
            checkStatuses();
        }
    }
    
    IEnumerator waitAndCheckForStatusesNoChallenge(float wait)
    {
        yield return StartCoroutine(WaitForSeconds(wait+1f));
        checkStatuses();
    }

    void rateUsClick(string But)
    {
        // Pays 200 once, tracked by UserHasRated.
        if ((PlayerPrefs.GetInt("UserHasRated") == 0) && (But == "Yes, rate it!"))
        {
            moneyAward.awardMoney(200, false);
            PlayerPrefs.SetInt("UserHasRated", 1);
            FlurryBinding.logEvent("RatedGameFromPopup", false);
        }
    }
    void rateUs()
    {
        // Opens the store page matching GameData.store, and pays 200 if the player has not rated
        // before.
        PlayerPrefs.SetInt("ratePoped", 2);
        if (GameData.store == 1)
        {
            Application.OpenURL("market://details?id=com.zalrizo.maxawesome.android.rowgplay");
        }
        else if (GameData.store == 2)
        {
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.zalrizo.maxawesome.android.rowkindle");
        }
        else if (GameData.store == 0)
        {
            Application.OpenURL("market://details?id=com.obveno.maxawesome");
        }
        if (PlayerPrefs.GetInt("UserHasRated") == 0)
        {
            moneyAward.awardMoney(200, false);
            PlayerPrefs.SetInt("UserHasRated", 1);
        }
    }
    /// <summary>
    /// Callback for the later button; it does nothing.
    /// </summary>
    void later() { }
    void checkStatuses()
    {
        // Pays the money earned this run, then clears it.
        if (GameData.dollarsToReceive > 0)
        {
			moneyAward.awardMoney(GameData.dollarsToReceive);
            // The rating prompt only appears when more than 60 was earned, either on challenge 2
            // or on any challenge level once ratePoped is 1.
            if (GameData.dollarsToReceive > 60)
            {
                if (((PlayerPrefs.GetInt("ratePoped") == 1) && (levelToLoad.IndexOf("challenge") > -1)) || levelToLoad == "challenge 2")
                {
                    PlayerPrefs.SetInt("ratePoped", 1);
                    Notifications ratePanel = GameObject.Find("Notifications").GetComponent<Notifications>();
                    ratePanel.showAlertWithButtons("How AWESOME is Max?", "Please, let us know and will keep making outstanding games with your great help. Oh! and you'll get 200 Awesomes too.", new string[] { "Rate", "later" }, this, "rateUs", "later");
                }
            }
            GameData.dollarsToReceive = 0;
        }
        // Sends the stored bests to the server.
        reportLevelScore();

        // Tutorial flag 17 at 4 (set when a challenge is returned) shows one hint pointing at the
        // challenge button.
        if (GameData.tutorialFlags[17] == 4)
        {
            GameData.tutorialFlags[17] = 5;

            tutScript.hideBigCollider();
            SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
            String text = LanguageModule.returnText(37);
            tutText.Text = text;
            tutPanel.BringIn();

            ParticleEmitter emitter = pointStars.GetComponent<ParticleEmitter>();
            Transform toplayer = challenge_btn.transform;
            pointStars.transform.position = toplayer.transform.position - new Vector3(0, 0, 3);
            emitter.emit = true;
            Debug.Log("Tutorial Flag");
        }

        // Shows an interstitial on calls where adsCount is a multiple of 3, counting from 0, when
        // ads are enabled and GameData.store is 0.
        if (((GameData.adsCount % 3) == 0) && (GameData.adsFree == 0) && (GameData.store == 0))
        {

            if (ChartBoostAndroid.hasCachedInterstitial(null))
            {
                ChartBoostAndroid.showInterstitial(null);
            }
            else
            {
                HeyzapLib.showAd();
            }
            ChartBoostAndroid.cacheInterstitial(null);
        }
        GameData.adsCount++;

        // Both branches end by showing next and restart and clearing scoreCounting; with changes
        // to save, this goes through saveCareer.
        if (careerStatusFlag == 1)
        {
            saveCareer(true);
            careerStatusFlag = 0;
        }
        else
        {
            GameData.saveState(this);
            nextButton.SetActive(true);
            restartButton.SetActive(true);
            scoreCounting = 0;
        }
    }

    IEnumerator WaitForSeconds(float waitTime)
    {
        // Wraps Unity's WaitForSeconds so callers can yield on StartCoroutine. It uses scaled
        // time, so it barely advances while timeScale is near zero.
        yield return new WaitForSeconds(waitTime);
    }


    public void hitCheckpoint()
    {
        // Prints the snapshot for debugging.
        string txt = "CheckPoint:\n";
        txt += "Position:" + max.position + "\n";
        txt += "Rotation:" + max.eulerAngles + "\n";
        txt += "Score:" + scoreScript.realScore + "\n";
        txt += "Time:" + scoreScript.restSeconds + "\n";

        print(txt);

        // Snapshots the pose, score and restSeconds of max for returnToCheckpoint.
        LastCheckpoint = new checkpoint(max.position, max.eulerAngles, scoreScript.realScore, scoreScript.restSeconds);

        // Coins collected before this checkpoint stay collected after a return.
        coinsToUndo = new List<Collider>();
    }
    public void returnToCheckpoint()
    {

        // Clears any wheelie and landing state on the player.
        playerScript.wheelieCounterGraphic.SetActive(false);
        playerScript.wheelieCount = 0;
        playerScript.acProgressBar.Value = 0f;
        playerScript.perfectLandingActive = 0;
        pointStars.GetComponent<ParticleEmitter>().emit = false;
        // Bridges are rebuilt from their prefab with the same editing parts stripped as at load.
        // The old copy is then destroyed and replaced in the record.
        if (replaceableItems.Count > 0)
        {
            if (GameData.debug) print("Destroying and Building");
            foreach (replaceableItem it in replaceableItems)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("LevelObjects/" + it.name));
                go.name = go.name.Substring(0, go.name.IndexOf("(Clone)"));
                if (go.collider)
                {
                    Destroy(go.collider);
                }
                Destroy(go.GetComponent<MeshFilter>());
                Destroy(go.GetComponent<Dragable>());
                Transform mover = go.transform.FindChild("mover");
                if (mover)
                {
                    Destroy(mover.gameObject);
                }
                go.transform.position = it.pos;
                Transform gameobject = go.transform.FindChild("object");
                if (gameobject)
                {
                    gameobject.eulerAngles = it.rot;
                }
                else
                {
                    go.transform.GetChild(0).transform.eulerAngles = it.rot;
                }
                Destroy(it.go);
                it.go = go;
            }
        }
        // Velocity is only set while max is simulated.
        if (!max.rigidbody.isKinematic) max.rigidbody.velocity = Vector3.zero;

        startAnimationsInScene();

        // Without a checkpoint, a return is a full replay.
        if (LastCheckpoint == null)
        {
            replay();
        }
        else
        {
            checkpoint point = LastCheckpoint;

            // max is placed 1 unit above the saved position.
            max.position = point.position + Vector3.up;
            max.eulerAngles = point.rotation;
            optionsShowing = 0;
            // Every coin collected since the checkpoint is re-enabled, shown again and subtracted
            // from coinGot.
            foreach (Collider col in coinsToUndo)
            {
                col.enabled = true;
                col.transform.GetChild(0).transform.localScale = new Vector3(1, 1, 1);
                coinGot--;
            }
            collectCoinsText.Text = coinGot + "/" + coinCounter;
            coinsToUndo = new List<Collider>();

            // All bodies are reset before any is released, and each goes back to physics 0.1
            // seconds later.
            foreach (rigidReset res in RigidResets)
            {
                res.reset();
            }
            foreach (rigidReset res in RigidResets)
            {
                StartCoroutine(res.activate());
            }
            // Score and timer go back to the checkpoint values.
            scoreScript.flushScore(point.score);
            scoreScript.setStartingTime(point.time);
            scoreScript.unKill();
            // Star effects stop when a goal is no longer complete.
            if (this.targetHit < landingsCounter)
            {
                targetStars.emit = false;
            }
            if (coinGot < coinCounter)
            {
                helmetStars.emit = false;
            }
        }
    }
	void replayFromPanel()
	{

	}
    public void replay()
    {
        // Refused while finish counting or saving is running.
        if ((careerStatusFlag > 0) || (scoreCounting > 0))
        {
            Messenger.message(1, "Please wait for the score counting to complete");
            return;
        }
        playerScript.controlsStatus = 1;
        playerScript.wheelieCounterGraphic.SetActive(false);
        playerScript.wheelieCount = 0;
        playerScript.acProgressBar.Value = 0f;
        playerScript.perfectLandingActive = 0;
        landingText.Text = string.Empty;
        pointStars.GetComponent<ParticleEmitter>().emit = false;
        // Clearing LastCheckpoint makes the next return to a checkpoint a full replay.
        LastCheckpoint = null;
        playerScript.trickPlayed = 0;
        tutPanel.StartTransition("Dismiss Forward");
        if (replaceableItems.Count > 0)
        {
            if (GameData.debug) print("Destroying and Building");
            foreach (replaceableItem it in replaceableItems)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("LevelObjects/" + it.name));
                go.name = go.name.Substring(0, go.name.IndexOf("(Clone)"));
                if (go.collider)
                {
                    Destroy(go.collider);
                }
                Destroy(go.GetComponent<MeshFilter>());
                Destroy(go.GetComponent<Dragable>());
                Transform mover = go.transform.FindChild("mover");
                if (mover)
                {
                    Destroy(mover.gameObject);
                }
                go.transform.position = it.pos;
                Transform gameobject = go.transform.FindChild("object");
                if (gameobject)
                {
                    gameobject.eulerAngles = it.rot;
                }
                else
                {
                    go.transform.GetChild(0).transform.eulerAngles = it.rot;
                }
                Destroy(it.go);
                it.go = go;
            }
        }
        Destroy(ChallengeResultGameObject);
        // Colliders used during the run are re-enabled, and checkpoints also get their marker
        // colour reset to white.
        foreach (Collider col in collidersToUndo)
        {
            col.enabled = true;
            if (col.name == "CheckPoint")
            {
                checkpointScript checkpoint = col.transform.GetComponent<checkpointScript>();
                checkpoint.checkpointMaterial.renderer.material.color = Color.white;
            }
        }
        foreach (Collider col in coinsToOpen)
        {
            col.enabled = true;
            col.transform.GetChild(0).transform.localScale = new Vector3(1, 1, 1);

        }
        foreach (Collider col in TargetsToOpen)
        {
            col.enabled = true;
            col.transform.localScale = new Vector3(1, 1, 1);

        }

        foreach (rigidReset res in RigidResets)
        {
            res.reset();
        }
        foreach (rigidReset res in RigidResets)
        {
            StartCoroutine(res.activate());
        }
        // The friend board goes back to its fixed start position.
        friendBoard.position = new Vector3(-266f, 0f, 6.65f);
        coinGot = 0;
        
        this.targetHit = 0;
        gate.transform.localEulerAngles = new Vector3(0, 0, 0);
        if (!max.rigidbody.isKinematic) max.rigidbody.velocity = Vector3.zero;

        max.position = restartCheckpoint.position;
        max.eulerAngles = restartCheckpoint.rotation;
        // When replay comes from the options panel, it closes that panel and turns dragging off if
        // it was on.
        if (optionsShowing == 1)
        {
            optionsPanel.Dismiss();
            optionsShowing = 0;
            bool draging = guiInput.isDragging;
            if (draging)
            { buttonLock.GetComponent<guiInput>().DragToggle(); }
        }
        finishPanel.Dismiss();
        showInterface();
        optionsButton.SetActive(true);
        cameraControl.revert(max);
        cameraControl.enabled = true;
        cameraControl.message = false;
        cameraControl.Active = true;
        cameraControl.deathScene = false;

		// Game time resumes in case options or a tutorial had frozen it.
		Time.timeScale = 1;
        coinsToUndo = new List<Collider>();
        collidersToUndo = new List<Collider>();
        coinsToOpen = new List<Collider>();
        bestScoreText.gameObject.SetActive(false);
        highScore.Text = 0 + (string.Empty);
        bestTimeText.gameObject.SetActive(false);
        bestComboText.gameObject.SetActive(false);
        scoreText.Text = 0 + (string.Empty);
        collectCoinsText.Text = coinGot + "/" + coinCounter;
        targetsText.Text = this.targetHit + "/" + landingsCounter;
        // The start animation runs again, and max stays kinematic until the gate opens.
        playRed();
        scoreScript.flushScore(0);
        scoreScript.StartTimer(true, true, 0.5f);
		startTime.SetColor(new Color(1,1,1,0));
        if (this.targetHit < landingsCounter)
        {
            targetStars.emit = false;
        }
        if (coinGot < coinCounter)
        {
            helmetStars.emit = false;
        }
    }
    public void goMenu()
    {
        // Leaves only when no counting is running: it unpauses, shows the activity indicator and
        // loads the loader scene, which reads GameData.levelToLoad.
        if ((careerStatusFlag == 0) && (scoreCounting == 0))
        {
			EZAnimator.instance.UnpauseAll();
            Time.timeScale = 1;
			BurstlyAndroid.showActivity();
            GameData.levelToLoad = "Menu";
            Application.LoadLevel("loader");
        }
        else
        {
            Messenger.message(1, "Please wait for the score counting to complete");
        }
    }
    public void openStore()
    {
        if ((careerStatusFlag == 0) && (scoreCounting == 0))
        {

			EZAnimator.instance.UnpauseAll();
            Time.timeScale = 1;
			BurstlyAndroid.showActivity();
            // Also asks the menu to open its store.
            GameData.menuStoreIsOpen = 1;
            GameData.levelToLoad = "Menu";
            Application.LoadLevel("loader");
        }
        else
        {
            Messenger.message(1, "Please wait for the score counting to complete");
        }
    }

    public void gotDollar()
    {
        // Each dollar also adds 1 to the money paid out in checkStatuses.
        dollarsGot++;
        GameData.dollarsToReceive++;
    }

    public void hitTarget(GameObject target)
    {
        // Each target reports a TARGETS trick worth 5000 to the score script and is recorded so
        // replay can re-enable it. The stars start once all targets are hit.
        TargetsToOpen.Add(target.collider);
        this.targetHit++;
        scoreScript.addTrick("TARGETS", 5000, "[#00ffff]");

        targetsText.Text = this.targetHit + "/" + landingsCounter;

        if (this.targetHit >= landingsCounter)
        {
            targetStars.emit = true;
        }
    }
    public void gotCoin(Collider coin)
    {
        if (firstCoin == 0)
        {
            firstCoin = 1;
        }
        // Recorded for undo back to the last checkpoint. Each helmet reports a HELMETS trick worth
        // 500.
        coinsToUndo.Add(coin);
        coinGot++;
        scoreScript.addTrick("HELMETS", 500, "[#ffff00]");
        collectCoinsText.Text = coinGot + "/" + coinCounter;
        if (coinGot >= coinCounter)
        {
            helmetStars.emit = true;
        }
    }

    void Update()
    {
        // Once firstCoin is 1, coinsTime counts down each frame, and firstCoin becomes 2 when it
        // reaches zero.
        if (firstCoin == 1)
        {
            coinsTime -= Time.deltaTime;
            if (coinsTime <= 0)
            {
                firstCoin = 2;
            }
        }
        // The Menu key toggles options only while the options button is visible.
        if (Input.GetKeyUp(KeyCode.Menu))
        {
            if (optionsButton.activeSelf)
            {
                optionsClick();
            }
        }
        // Escape closes options; otherwise it leaves to level select when no counting is running.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (optionsShowing == 1)
            {
                optionsShowing = 0;
                optionsExit();
            }
            else if ((careerStatusFlag == 0) && (scoreCounting == 0))
            {
                EZAnimator.instance.UnpauseAll();
                Time.timeScale = 1;
                GameData.levelToLoad = "levelSelect";
                Application.LoadLevel("loader");
            }
            else
            {
                Messenger.message(1, "Please wait for the score counting to complete");
            }
        }
    }

    void optionsClick()
    {
        // Refused while counting is running.
        if ((careerStatusFlag != 0) || (scoreCounting != 0)) return;
        if (optionsShowing == 0)
        {
			// Opening mutes the motor, pauses animations and the timer, and nearly stops game
			// time.
			motor.mute = true;
			EZAnimator.instance.PauseAll();
            scoreScript.StartTimer(false, true, 0f);
            Time.timeScale = 0.0000001f;
            hideInterface(false);
            optionsPanel.BringIn();
            optionsShowing = 1; 
            if (GameData.tutorialFlags[9] == 0)
            {
                SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
                String text = LanguageModule.returnText(14);
                tutText.Text = text;
                tutScript.playNext(9);
                tutPanel.StartTransition("Bring In Back");
            }
        }
        else
        {
            optionsShowing = 0;
			motor.mute = false;
            optionsExit();
        }
    }
    void optionsExit()
    {
        optionsPanel.Dismiss();
        // unPauseGame is registered to run after this dismissal.
        optionsPanel.AddTempTransitionDelegate(unPauseGame);

        showInterface();
        tutPanel.StartTransition("Dismiss Forward");
    }
    void unPauseGame(UIPanelBase tool, EZTransition trans)
    {
        // Resumes only if options stayed closed.
        if (optionsShowing == 0) StartCoroutine(unPauseInSec(1));
    }

    IEnumerator unPauseInSec(int p)
    {
        // Waits on real time, because game time is nearly stopped and WaitForSeconds would take
        // far longer. optionsShowing is checked again, so reopening within the second keeps the
        // pause.
        float pauseEndTime = Time.realtimeSinceStartup + p;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        print("options:" + optionsShowing);
        if (optionsShowing == 0)
        {
            scoreScript.StartTimer(false, false, 0f);
            Time.timeScale = 1;
            EZAnimator.instance.UnpauseAll();
        }
    }

    void antialiasing()
    {
        // Cycles 0, 2, 4, 8 and back: 4 + 2 = 6 jumps to 8, and 8 + 2 = 10 wraps to 0.
        int newQuality = QualitySettings.antiAliasing;
        newQuality += 2;
        if (newQuality == 6)
        {
            newQuality = 8;
            QualitySettings.antiAliasing = newQuality;
            qual.Text = "AA" + QualitySettings.antiAliasing;
        }
        else if (newQuality == 10)
        {
            newQuality = 0;
            QualitySettings.antiAliasing = newQuality;
            qual.Text = "NOAA";
        }
        else
        {
            QualitySettings.antiAliasing = newQuality;
            qual.Text = "AA" + QualitySettings.antiAliasing;
        }
    }
    void toggleMusic()
    {
        // Music state 1 plays and 0 stops; the setting is saved.
        if (GameData.musicState == 1)
        {
            GameData.musicState = 0;
            music.Stop();
        }
        else
        {
            GameData.musicState = 1;
            music.Play();
        }
        musicIcon.SetState(1 - GameData.musicState);
        print("Toggle Music");
        GameData.saveState(this);
    }
    void toggleSFX()
    {
        if (GameData.soundFXState == 1)
        {
            GameData.soundFXState = 0;
        }
        else
        {
            GameData.soundFXState = 1;
        }
        print("Toggle SFX");
        GameData.saveState(this);
        soundIcon.SetState(1 - GameData.soundFXState);
        // Master volume follows the setting: 0 mutes everything and 1 plays at full volume.
        AudioListener.volume = GameData.soundFXState;
    }

    void hideInterface(bool buttons)
    {
        // Controls are only hidden when buttons is true.
        if (buttons)
        {
            controlGui.Dismiss();
        }
        interfaceGui.Dismiss();
    }

    void showInterface()
    {
        controlGui.BringIn();
        interfaceGui.BringIn();
    }

    // Shows the High scores panel
    public void openLeaderboards()
    {
        // Requests this level's global rank; the reply fills globalRank later.
        getUserGlobalRankFromLeaderboard(levelToLoad + "score");
		finishPanel.Dismiss();
        leaderPanel.BringIn();
        int foundMe = 0;
        // An existing Me entry gets the current bests; otherwise one is added.
        foreach (friendData friend in FriendsScoreList)
        {
            if (friend.name == "Me")
            {
                friend.score = bs.Replace(",", string.Empty);
                friend.time = bt;
                foundMe = 1;
            }
        }
        if (foundMe == 0)
        {
            // The local user's image is used unless its width is 76, 3 or 32. Otherwise the entry
            // is tagged MAX2 when a Facebook id is known, and MAX if not.
            if (Social.localUser.image.width != 76 && Social.localUser.image.width != 3 && Social.localUser.image.width != 32)
            {
                userData = new friendData("MAX1", GameData.gcid, "Me", bs.Replace(",", string.Empty), bt, Social.localUser.image);
            }
            else
            {
                if (GameData.fbid != string.Empty)
                {
                    userData = new friendData("MAX2", GameData.fbid, "Me", bs.Replace(",", string.Empty), bt, null);
                }
                else
                {
                    userData = new friendData("MAX", GameData.fbid, "Me", bs.Replace(",", string.Empty), bt, null);
                }
            }
            FriendsScoreList.Add(userData);
        }
        // If the league list is already built, it is re-sorted in place; otherwise it is built
        // from the entries.
        if (friendsLeague.Count > 0)
        {
            byScore();
        }
        else
            showList(FriendsScoreList, 1);

    }

    // Closes the high score panel
    void closeLeaderboards()
    {
		// The finish panel returns as the league panel leaves.
		finishPanel.BringIn();
        leaderPanel.Dismiss();
    }

    void getUserGlobalRankFromLeaderboard(string leadID)
    {
        if (GameData.debug) print("DEBUG: Getting Global Rank");
        string www = "http://www.studio.example/games/maxfastwheel/requestGlobalRank.php";
        WWWForm form = new WWWForm();

        form.AddField("userID", GameData.UserID);
        form.AddField("levelid", levelToLoad);
        WWW post = new WWW(www, form);
        StartCoroutine(postGlobalRank(post));
    }
    IEnumerator postGlobalRank(WWW www)
    {
        yield return www;
        // Only a successful reply is shown, as raw text.
        if (www.error == null)
        {
            if (GameData.debug) print("DEBUG: Return for global rank:" + www.text);
            globalRank.Text = "Level Global Ranking: " + www.text;

        }
    }

    void ReportScore(string leaderboard, float score)
    {
    }
    void ConfirmScoreReported(bool success)
    {
        if (success)
        {
            if (GameData.debug) print("DEBUG: Score reported");
        }
    }
	
    void challengeList()
    {
		pointStars.GetComponent<ParticleEmitter>().emit =false;
		// Friends cannot be challenged from a challenge level, and the list needs at least one
		// Facebook friends list loaded.
		if(levelToLoad.IndexOf("challenge") > -1)
		{
			Messenger.message(1,"You cannot challenge friends in A challenge level. \nTry again in another one!");
		}
		else
		if ((GameData.FBFriendsNotPlaying != null) || (GameData.FBFriendsPlaying != null))
		{
			showFBFriendsList();
            if (GameData.tutorialFlags[15] == 1)
            {
                GameData.tutorialFlags[15] = 2;
                tutScript.hideBigCollider();
                SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
                string text = LanguageModule.returnText(39);
                tutText.Text = text;
                tutScript.playNext(0);
                tutPanel.BringIn();
                Debug.Log("Challenge List");
                GameData.saveState(this);
            }
		}
		else
		{
			Messenger.message(1,"You have to be logged in to facebook to challenge friends. [#ffff00]Go do it now[#ffffff] and you will get [#ffff00]200 free awesomes[#ffffff]!");
			print("DEBUG: no connection");
		}
    }
    void showDemoList()
    {
        // When the list is empty, it fills both lists with 50 generated friends each: ids 0 to 49
        // playing and 50 to 99 not playing.
        if (control.Count == 0)
        {
            GameData.FBFriendsPlaying = new List<GameData.facebookFriend>();
            GameData.facebookFriend friend;
            for (int i = 0; i < 50; i++)
            {
                friend = new GameData.facebookFriend(i+(string.Empty),"test"+i);
                GameData.FBFriendsPlaying.Add(friend);
            }
            GameData.FBFriendsNotPlaying = new List<GameData.facebookFriend>();
            for (int i = 50; i < 100; i++)
            {
                friend = new GameData.facebookFriend(i+(string.Empty), "test"+i);
                GameData.FBFriendsNotPlaying.Add(friend);
            }
        }
        showFBFriendsList();
    }
    // Description: Shows the pop up with the facebook friends
    void showFBFriendsList()
    {
        if (GameData.debug) print("DEBUG: Showing Friends List");
        fbpanel.BringIn();
        control.ScrollListTo(0);
        // The lists are built only the first time.
        if (control.Count == 0)
        {
            if(GameData.FBFriendsPlaying != null)
			{
	            // Friends already playing go into control2. Each button calls challengefriend, and
	            // the friend id is kept as the item data.
	            foreach (GameData.facebookFriend friend in GameData.FBFriendsPlaying)
	            {	
	                UIListItemContainer play = (UIListItemContainer)control2.CreateItem(itemTab);
	                play.Data = friend.id;
	                UIActionBtn play_btn = (UIActionBtn)play.GetElement("chalenge_btn");
	                play_btn.scriptWithMethodToInvoke = this;
	                play_btn.methodToInvoke = "challengefriend";
	                SpriteText play_text = play.GetTextElement("name");
	                play_text.Text = friend.name;
	            }
			}
			control3.gameObject.SetActive(false);
            control3.controlIsEnabled = false;

            // With no playing friends, the not-playing list (control) is shown; otherwise control2
            // is shown.
            if (control2.Count == 0)
            {
                control2.transform.localScale = new Vector3(0, 1, 1); 
                control2.controlIsEnabled = false;

                notPlayingBtn.Value = true;
                control.transform.localScale = new Vector3(1, 1, 1);
                control.controlIsEnabled = true;
                control.PositionItems();
            }
            else
            {
                control.transform.localScale = new Vector3(0, 1, 1); 
                control.controlIsEnabled = false;
                
                playingBtn.Value = true;
                control2.transform.localScale = new Vector3(1, 1, 1);
                control2.controlIsEnabled = true;
                control2.PositionItems();
            }
            if (GameData.FBFriendsNotPlaying != null)
            {
                int count = 0;
                foreach (GameData.facebookFriend friend in GameData.FBFriendsNotPlaying)
                {
                    // Only the first 20 not-playing friends are added now; batchRestOfFriends adds
                    // the rest.
                    if (count == 20)
                    {
                        StartCoroutine(batchRestOfFriends());
                        break;
                    }
                    UIListItemContainer play = (UIListItemContainer)control.CreateItem(itemTab);
                    play.Data = friend.id;
                    UIActionBtn play_btn = (UIActionBtn)play.GetElement("chalenge_btn");
                    play_btn.scriptWithMethodToInvoke = this;
                    play_btn.methodToInvoke = "challengefriend";
                    SpriteText play_text = play.GetTextElement("name");
                    play_text.Text = friend.name;
                    count++;
                }
            }
        }
    }

    IEnumerator batchRestOfFriends()
    {
        // Continues from index 20, adding one friend every 0.2 seconds of game time.
        int count = 20;
        while (count < GameData.FBFriendsNotPlaying.Count)
        {
            yield return StartCoroutine(WaitForSeconds(0.2f));
            GameData.facebookFriend friend = GameData.FBFriendsNotPlaying[count];
            UIListItemContainer item = (UIListItemContainer)control.CreateItem(itemTab);
            item.Data = friend.id;
            UIActionBtn radio = (UIActionBtn)item.GetElement("chalenge_btn");
            radio.scriptWithMethodToInvoke = this;
            radio.methodToInvoke = "challengefriend";
            SpriteText text = item.GetTextElement("name");
            text.Text = friend.name;
            count++;
        }
    }
    void challengefriend()
    {
        // Reads the last clicked button from the list that listshowing names.
        switch (listshowing)
        {
            case 0: challengeConfirm((UIActionBtn)control.LastClickedControl); break;
            case 1: challengeConfirm((UIActionBtn)control2.LastClickedControl); break;
            case 2: challengeConfirm((UIActionBtn)control3.LastClickedControl); break;
        }
    }
    void challengeConfirm(UIActionBtn clickedActionBtn)
    {
        // Two taps on the same button send the challenge: the first marks it sure?, and the second
        // posts it with the stored bests. Tapping another button moves the mark.
        if (lastSelected == clickedActionBtn)
        {
            clickedActionBtn.Text = "challenge";
            lastSelected = null;

			BurstlyAndroid.showActivity();
            if (GameData.debug) print("DEBUG: Sending Challenge");
            string www = "http://www.studio.example/games/maxfastwheel/postChallenge.php";
            WWWForm form = new WWWForm();

            form.AddField("gcid", GameData.gcid);
            form.AddField("fbid", GameData.fbid);
            form.AddField("levelid", levelToLoad);
            form.AddField("time", bt);
            form.AddField("name", GameData.first);
            form.AddField("score", bs.Replace(",", string.Empty));
            form.AddField("ch2", (((IEZDragDrop)clickedActionBtn.Container).Data) + (string.Empty));
            WWW post = new WWW(www, form);
            string id = ((IEZDragDrop)clickedActionBtn.Container).Data as string;
            StartCoroutine(postChallenge(post, id));
        }
        else
        {
            if (lastSelected != null)
            {
                lastSelected.Text = "Challenge";
            }
            lastSelected = clickedActionBtn;
            clickedActionBtn.Text = "sure?";
        }
    }
	
	void autoChallengeRandom()
	{
		// Needs a Facebook id.
		if(GameData.fbid==string.Empty)
			return;
		int rnd = 0;
		
		// Levels 6 to 8 send with even odds, since Range(0, 2) returns 0 or 1. Level 9 always
		// sends, and other levels never do.
		if(levelToLoad == "level 6" || levelToLoad == "level 7" || levelToLoad=="level 8")
		{
			rnd = UnityEngine.Random.Range(0,2);
		}
		Debug.Log(rnd);
		if(rnd>0 || levelToLoad == "level 9")
		{
			print("DEBUG: Sending Random Challenge:" + GameData.gcid + " " + GameData.fbid + " " + bt + " " + GameData.first + " " + bs.Replace(",", string.Empty));
            if (GameData.debug) print("DEBUG: Sending Random Challenge");
            string www = "http://www.studio.example/games/maxfastwheel/postRandomChallenge.php";
            WWWForm form = new WWWForm();

            form.AddField("gcid", GameData.gcid);
            form.AddField("fbid", GameData.fbid);
            form.AddField("levelid", levelToLoad);
            form.AddField("time", bt);
            form.AddField("name", GameData.first);
            form.AddField("score", bs.Replace(",", string.Empty));
            WWW post = new WWW(www, form);
            PlayerPrefs.SetInt("hasRandomChallenged", 1);
		}
	}
	
    void challengeRandom()
    {
        // challenging blocks repeats until the request finishes.
        if (challenging == 1) return;
        challenging = 1;
        int randomStrangers =  PlayerPrefs.GetInt("RandomStrangers");
        // Needs a remaining count of random strangers above zero.
        if (randomStrangers > 0)
        {
			if(lastSelected!=null)
	        {
	            lastSelected.Text = "Challenge";
	        }
            if (GameData.debug) print("DEBUG: Sending Random Challenge");
            string www = "http://www.studio.example/games/maxfastwheel/postRandomChallenge.php";
            WWWForm form = new WWWForm();

            form.AddField("gcid", GameData.gcid);
            form.AddField("fbid", GameData.fbid);
            form.AddField("levelid", levelToLoad);
            form.AddField("time", bt);
            form.AddField("name", GameData.first);
            form.AddField("score", bs.Replace(",", string.Empty));
            WWW post = new WWW(www, form);
			StartCoroutine(postRandomChallenge(post));
        }
        else
        {
            Messenger.message(1, "You cannot challenge anymore strangers today.");
			challenging = 0;
        }
    }

    void closeFBpanel()
    {
        fbpanel.Dismiss();
    }
    void showPlaying()
    {
        // Hidden lists are scaled to zero width and disabled, and listshowing records which one is
        // live.
        listshowing = 1;
        control.transform.localScale = new Vector3(0, 1, 1); 
        control.controlIsEnabled = false;
        control2.transform.localScale = new Vector3(1, 1, 1);
        control2.controlIsEnabled = true;
        control2.PositionItems();
        control3.transform.localScale = new Vector3(0, 1, 1); 
        control3.controlIsEnabled = false;
    }
    void showNotPlaying()
    {
        listshowing = 0;
        control.transform.localScale = new Vector3(1, 1, 1);
        control.controlIsEnabled = true;
        control.PositionItems();
        control2.transform.localScale = new Vector3(0, 1, 1); 
        control2.controlIsEnabled = false;
        control3.transform.localScale = new Vector3(0, 1, 1); 
        control3.controlIsEnabled = false;
    }
    void showgamecenterfriends()
    {
        listshowing = 2;
        control.transform.localScale = new Vector3(0, 1, 1);
        control.controlIsEnabled = false;
        control2.transform.localScale = new Vector3(0, 1, 1);
        control2.controlIsEnabled = false;
        control3.transform.localScale = new Vector3(0, 1, 1);
        control3.controlIsEnabled = true;
        control3.PositionItems();
    }

    void checkChallenges()
    {
        // Only asks when the user has a Facebook or social id.
        if ((GameData.fbid != string.Empty) | (GameData.gcid != string.Empty))
        {
            if (GameData.debug) print("DEBUG WWW: Requesting Challenges based on:" + GameData.fbid + " or:" + GameData.gcid);
            string www = "http://www.studio.example/games/maxfastwheel/requestChalenges.php";
            WWWForm form = new WWWForm();

            form.AddField("gcid", GameData.gcid);
            form.AddField("fbid", GameData.fbid);
            form.AddField("levelid", levelToLoad);
            WWW post = new WWW(www, form);
            StartCoroutine(requestChallenges(post));
        }
        else
        {
            if (GameData.debug) print("DEBUG WWW: User is not logged in in a social network. Aborting request");
        }
    }

    void postRandomChallengePop()
    {
		// Performs the same success steps as postRandomChallenge.
		fbpanel.Dismiss();
		Messenger.message(1, "Your challenge has been sent to a random player.");
		moneyAward.awardMoney(20, false);
		int randomStrangers = PlayerPrefs.GetInt("RandomStrangers") - 1;
		PlayerPrefs.SetInt("RandomStrangers", randomStrangers);
		randomNotification.Text = randomStrangers.ToString();
		challenging = 0;
		print("posted random challenge");
    }
    IEnumerator postRandomChallenge(WWW www)
    {
        yield return www;
        if (GameData.debug) print("DEBUG: Received Challenge Return data:" + www.text);
        if (www.error == null)
        {
			fbpanel.Dismiss();
			Messenger.message(1, "Your challenge has been sent to a random player.");
			FlurryBinding.logEvent("ChallengedStranger",false);
            moneyAward.awardMoney(20, false);
			int randomStrangers = PlayerPrefs.GetInt("RandomStrangers") - 1;
			PlayerPrefs.SetInt("RandomStrangers", randomStrangers);
			randomNotification.Text = randomStrangers.ToString();
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
		// challenging is cleared whatever the outcome.
		challenging = 0;
    }
    void postMessage()
    {
        // Same as postReturnMessage, except that the text quotes levelScore.
        if (friendChallenged.IndexOf("G:") < 0)
        {
            GameData.LastCustomRequest = GameData.CustomRequestType.PostToFriendsWall;

            Dictionary<string, string> data;
            switch (GameData.store)
            {
                case 2: data = new Dictionary<string, string>()
                        {
                            { "from", GameData.fbid},
                            { "to", friendChallenged},
                            { "name", "You've been challenged in Max Awesome."},
                            { "link", "https://play.google.com/store/apps/details?id=com.zalrizo.maxawesome.android.rowgplay"},
                            { "caption", "Prove that you are better!"},
                            { "picture", "http://www.studio.example/games/maxfastwheel/icon_fb3.png"},
                            { "description", GameData.first + " has challenged you to beat the score of " + levelScore + " in " + levelToLoad + ". Show them what you can do and get 40 awesomes!"},
                        };
                    break;
                case 0:
                    data = new Dictionary<string, string>()
                        {
                            { "from", GameData.fbid},
                            { "to", friendChallenged},
                            { "name", "You've been challenged in Max Awesome."},
                            { "link", "https://play.google.com/store/apps/details?id=com.obveno.maxawesome"},
                            { "caption", "Prove that you are better!"},
                            { "picture", "http://www.studio.example/games/maxfastwheel/icon_fb3.png"},
                            { "description", GameData.first + " has challenged you to beat the score of " + levelScore + " in " + levelToLoad + ". Show them what you can do and get 40 awesomes!"},
                        };
                    break;
                default: data = new Dictionary<string, string>()
                        {
                            { "from", GameData.fbid},
                            { "to", friendChallenged},
                            { "name", "You've been challenged in Max Awesome."},
                            { "link", "https://play.google.com/store/apps/details?id=com.zalrizo.maxawesome.android.rowgplay"},
                            { "caption", "Prove that you are better!"},
                            { "picture", "http://www.studio.example/games/maxfastwheel/icon_fb3.png"},
                            { "description", GameData.first + " has challenged you to beat the score of " + levelScore + " in " + levelToLoad + ". Show them what you can do and get 40 awesomes!"},
                        };
                    break;
            }

            FacebookAndroid.showDialog("feed", data);
            FacebookManager.dialogCompletedWithUrlEvent += HandleFacebookManagerdialogCompletedWithUrlEvent;
            FacebookManager.dialogFailedEvent += HandleFacebookManagerdialogFailedEvent;
        }
        FacebookManager.reauthorizationSucceededEvent -= postMessage;
    }

    void HandleFacebookManagerdialogFailedEvent(string obj)
    {
        Debug.Log("Dialog failed with:" + obj);
        // Removes both handlers, so the next post starts clean.
        FacebookManager.dialogFailedEvent -= HandleFacebookManagerdialogFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent -= HandleFacebookManagerdialogCompletedWithUrlEvent;
    }

    void HandleFacebookManagerdialogCompletedWithUrlEvent(string obj)
    {
        Debug.Log("Completion graph request:" + obj);
        // Pays 30 for the completed post.
        moneyAward.awardMoney(30, false);
        FacebookManager.dialogFailedEvent -= HandleFacebookManagerdialogFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent -= HandleFacebookManagerdialogCompletedWithUrlEvent;
    }

    void alertPostClicked(string text)
    {
        if (text == "Yes")
        {
        }
    }
    void RequestPost()
    {
    }

    void alertPostReturnClicked(string text)
    {
        if (text == "Yes")
        {
        }
    }


    IEnumerator postChallenge(WWW www, string challengiee)
    {
        yield return www;
        BurstlyAndroid.hideActivity();
        if (GameData.debug) print("DEBUG: Received Challenge Return data:" + www.text);
        if (www.error == null)
        {
            // A reply containing present means the friend already has an open challenge on this
            // level.
            if (www.text.IndexOf("present") > -1)
            {
                if (GameData.debug) print("DEBUG: There is an active challenge for the same user");
                Messenger.message(1, "There is already an active challenge for your friend in this level. Wait for him to finish it or pick someone else");
            }
            else
            {
                // Tutorial flag 15 at 2 finishes its step, saves it and posts an achievement.
                if (GameData.tutorialFlags[15] == 2)
                {
                    GameData.tutorialFlags[15] = 3;
                    tutScript.hideBigCollider();
                    SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
                    string text = LanguageModule.returnText(40);
                    tutText.Text = text;
                    tutPanel.BringIn();
                    tutScript.endTutorial(6);
                    Debug.Log("Post Challenge");
                    GameData.saveState(this);
                    GameData.postAchiev("beatthis", 100.0f, "Beat This", "10 points for challenging your first friend");
                }

                fbpanel.Dismiss();
                Messenger.message(1, "Your challenge has been sent to your friend.");
                FlurryBinding.logEvent("ChallengedFriend", false);
                moneyAward.awardMoney(20, false);
                // The friend id is kept for the post that follows.
                friendChallenged = challengiee;

                
                int pubPerms = 0;
                List<object> permissions = FacebookAndroid.getSessionPermissions();
                foreach (object perm in permissions)
                {
                    if (GameData.debug) print(perm);
                    if (perm.ToString() == "publish_stream")
                    {
                        pubPerms = 1;
                    }
                }
                // Without publish_stream, the player is asked first; with it, the post opens at
                // once.
                if (pubPerms == 0)
                {
                    Notifications alertBox = GameObject.Find("Notifications").GetComponent<Notifications>();
                    alertBox.showAlertWithButtons("Notify Friend", "Do you want to notify friend through facebook and earn an extra 30 Awesomes?", new string[] { "Yes", "No" }, this, "PostToFacebookYes", "PostToFacebookNo");
                }
                else
                {
                    postMessage();
                }
            }
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }

    }

    void PostReturnToFacebookYes()
    {
        // Requests publish permissions; postReturnMessage runs on success and then removes itself.
        string[] perm = { "publish_actions", "publish_stream" };
        FacebookAndroid.reauthorizeWithPublishPermissions(perm, FacebookSessionDefaultAudience.EVERYONE);
        FacebookManager.reauthorizationSucceededEvent += postReturnMessage;

        Notifications alert = GameObject.Find("Notifications").GetComponent<Notifications>();
        alert.Dismiss();
    }
    void PostReturnToFacebookNo()
    {
        Notifications alert = GameObject.Find("Notifications").GetComponent<Notifications>();
        alert.Dismiss();
    }
    void PostToFacebookYes()
    {
        // Requests publish permissions; postMessage runs on success and then removes itself.
        string[] perm = { "publish_actions", "publish_stream" };
        FacebookAndroid.reauthorizeWithPublishPermissions(perm, FacebookSessionDefaultAudience.EVERYONE);
        FacebookManager.reauthorizationSucceededEvent += postMessage;

        Notifications alert = GameObject.Find("Notifications").GetComponent<Notifications>();
        alert.Dismiss();
    }
    void PostToFacebookNo()
    {
        Notifications alert = GameObject.Find("Notifications").GetComponent<Notifications>();
        alert.Dismiss();
    }

    IEnumerator requestChallenges(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            string friends = string.Empty;
            // Only replies containing a challenges element are parsed.
            if (www.text.IndexOf("<challenges>") > -1)
            {
                XMLParser challenges = new XMLParser();
                XMLNode challengeData = challenges.Parse(www.text);
                Challenges = new List<Challenge>();
                XMLNodeList challenge = challengeData.GetNodeList("challenges>0>challenge");
                if (challenge != null)
                {
                    foreach (XMLNode challengeNode in challenge)
                    {
                        string id = challengeNode["@id"] as string;
                        string challengie = challengeNode["@chalengie"] as string;
                        string time = challengeNode["@time"] as string;
                        string name = challengeNode["@name"] as string;
                        string score = challengeNode["@score"] as string;
                        friends += "Challenge:" + id + " challengie:" + challengie + " time:" + time + " score:" + score + "\n";
                        Challenge data = new Challenge(int.Parse(id), challengie, time, name, score);
                        Challenges.Add(data);
                    }
                    // Each reply replaces Challenges. The list and notification update only when
                    // challenge nodes exist.
                    setupChallengesList();
                    setChallengesNotification();
                }
            }
            else
            {
                if (GameData.debug) print("Challenges:" + www.text);
            }

        }
        else
        {
            if (GameData.debug) Debug.Log("DEBUG WWW Error: " + www.text);
        }
    }

    void setupChallengesList()
    {
        int i = 0;
        foreach (Challenge ch in Challenges)
        {
            UIListItemContainer item = (UIListItemContainer)ChallengesList.CreateItem(challengeItem);
            
            UIRadioBtn radio_btn = (UIRadioBtn)item.GetElement("accepted");
            radio_btn.scriptWithMethodToInvoke = this;
            radio_btn.methodToInvoke = "challengeSelect";
            UIActionBtn radio_btn2 = (UIActionBtn)item.GetElement("x_Back");
            radio_btn2.scriptWithMethodToInvoke = this;
            
            SpriteText radio_scoree = item.GetTextElement("score");
            radio_scoree.Text = ch.score;
            
            SimpleSprite img = (SimpleSprite)item.GetElement("img");
            SimpleSprite img2 = (SimpleSprite)item.GetElement("imgp");
            // Ids containing G: use the social platform image; others load the Facebook picture.
            if (ch.challengerid.IndexOf("G:") > -1) { 
                loadImgForGC(img, ch.challengerid);
                loadImgFromResources(img2, "gcicon");
            
            }
            else { 
                StartCoroutine(loadImageFor(img, ch.challengerid, true));
                loadImgFromResources(img2, "fbicon");
            }
            
            SpriteText radio_name = item.GetTextElement("name");
            radio_name.Text = ch.name;
            // Data holds the index into Challenges, which challengeSelect and alertButtonClicked
            // read back.
            item.Data = i;
            // The first challenge is selected and accepted at once, and its picture is loaded for
            // the rival board.
            if (i == 0)
            {
                int firstChallenge = 0;
                radio_btn.Value = true;
                StartCoroutine(loadImageForFriend(ch.challengerid));
                challengeAccepted(Challenges[firstChallenge]);
            }
            i++;
        }
        ChallengesList.gameObject.SetActive(false);
        ChallengesList.ScrollToItem(0, 0f);
    }

    void challengeSelect()
    {
        if (GameData.debug) print("DEBUG: Challenge Clicked - " + ChallengesList.LastClickedControl.name);
        // The delete button shares the list, so its clicks are ignored here.
        if (ChallengesList.LastClickedControl.name != "x_Back")
        {
            int dataIndex = int.Parse(((IEZDragDrop)ChallengesList.LastClickedControl.Container).Data.ToString());
            Transform face = ((IUIObject)ChallengesList.LastClickedControl.Container).transform.FindChild("img");
            // The row's picture, when loaded, becomes the board picture.
            if (face.renderer.material.mainTexture != null)
            {
                friendImage = (Texture2D)face.renderer.material.mainTexture;
            }
            challengeAccepted(Challenges[dataIndex]);
            if ((GameData.tutorialFlags[17] == 3)&&(levelToLoad == "level 1"))
            {
                SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
                String text = LanguageModule.returnText(110);
                tutText.Text = text;
                tutScript.hideBigCollider();
                tutPanel.StartTransition("Bring In Back");
                tutScript.endTutorialNoUnpause(5);
            }
        }
    }

    void alertButtonClicked(string text)
    {
        // Deletes the clicked challenge on the server and removes its row. Challenges itself is
        // not shortened, so the remaining rows' indexes still match.
        if (text == "Yes")
        {
            int dataIndex = int.Parse(((IEZDragDrop)ChallengesList.LastClickedControl.Container).Data.ToString());
            string www = "http://www.studio.example/games/maxfastwheel/deleteChallenge.php";
            WWWForm form = new WWWForm();

            form.AddField("id", Challenges[dataIndex].id);
            WWW post = new WWW(www, form);
            StartCoroutine(confirmDelete(post));
            ChallengesList.RemoveItem(ChallengesList.LastClickedControl.Container as IUIListObject, false, true);
        }
    }

    IEnumerator confirmDelete(WWW www)
    {
        yield return www;
        if (GameData.debug) print(www.text);
    }

    void setChallengesNotification()
    {
        GameObject notification = levelStart.transform.FindChild("notification").gameObject;
        notification.SetActive(true);
        UIActionBtn not = notification.transform.GetComponent<UIActionBtn>();
        // The count appears when the punch animation ends, and the panel switches to the
        // Challenges tab.
        PunchScale.Do(not.gameObject, new Vector3(0.2f, 0.2f, 0.2f), .5f, 2f, setNotCount, null);
        seeChallenges();
    }
    void setNotCount(EZAnimation not)
    {
        UIActionBtn notBtn = levelStart.transform.FindChild("notification").GetComponent<UIActionBtn>();
        notBtn.Text = Challenges.Count + (string.Empty);
    }

    void seeObjectives()
    {
        //Show
        comboScoreText.gameObject.SetActive(true);
        timeTrialText.gameObject.SetActive(true);
        collectAllCoinsText.gameObject.SetActive(true);
        allLandingsText.gameObject.SetActive(true);
        comboScoreBadge.gameObject.SetActive(true);
        timeTrialBadge.gameObject.SetActive(true);
        collectAllCoinsBadge.gameObject.SetActive(true);
        allLandingsBadge.gameObject.SetActive(true);

        //Hide
        ChallengesList.gameObject.SetActive(false);
        panelText.Text = "Objectives";
        showTip();
    }

    void showTip()
    {
        infoText.text = "[#f3b202]TIP:[#fffff] ";
        // One localized tip per known level or challenge id; other ids get only the prefix.
        switch (levelToLoad)
        {
            case "level 1": infoText.Text += LanguageModule.returnText(41); break;
            case "level 2": infoText.Text += LanguageModule.returnText(42); break;
            case "challenge 1": infoText.Text += LanguageModule.returnText(43); break;
            case "level 3": infoText.Text += LanguageModule.returnText(44); break;
            case "level 4": infoText.Text += LanguageModule.returnText(45); break;
            case "level 5": infoText.Text += LanguageModule.returnText(46); break;
            case "level 6": infoText.Text += LanguageModule.returnText(47); break;
            case "level 7": infoText.Text += LanguageModule.returnText(48); break;
            case "level 8": infoText.Text += LanguageModule.returnText(49); break;
            case "level 9": infoText.Text += LanguageModule.returnText(50); break;
            case "level 10": infoText.Text += LanguageModule.returnText(51); break;
            case "level 11": infoText.Text += LanguageModule.returnText(52); break;
            case "level 12": infoText.Text += LanguageModule.returnText(53); break;
            case "level 13": infoText.Text += LanguageModule.returnText(54); break;
            case "level 14": infoText.Text += LanguageModule.returnText(55); break;
            case "level 15": infoText.Text += LanguageModule.returnText(56); break;
            case "level 16": infoText.Text += LanguageModule.returnText(57); break;
            case "level 17": infoText.Text += LanguageModule.returnText(58); break;
            case "level 18": infoText.Text += LanguageModule.returnText(59); break;
            case "level 19": infoText.Text += LanguageModule.returnText(60); break;
            case "level 20": infoText.Text += LanguageModule.returnText(61); break;
            case "level 21": infoText.Text += LanguageModule.returnText(62); break;
            case "level 22": infoText.Text += LanguageModule.returnText(63); break;
            case "level 23": infoText.Text += LanguageModule.returnText(64); break;
            case "level 24": infoText.Text += LanguageModule.returnText(65); break;
            case "level 25": infoText.Text += LanguageModule.returnText(66); break;
            case "level 26": infoText.Text += LanguageModule.returnText(67); break;
            case "level 27": infoText.Text += LanguageModule.returnText(68); break;
            case "level 28": infoText.Text += LanguageModule.returnText(69); break;
            case "level 29": infoText.Text += LanguageModule.returnText(70); break;
            case "level 30": infoText.Text += LanguageModule.returnText(71); break;
            case "level 31": infoText.Text += LanguageModule.returnText(72); break;
            case "level 32": infoText.Text += LanguageModule.returnText(73); break;
            case "level 33": infoText.Text += LanguageModule.returnText(74); break;
            case "level 34": infoText.Text += LanguageModule.returnText(75); break;
            case "level 35": infoText.Text += LanguageModule.returnText(76); break;
            case "level 36": infoText.Text += LanguageModule.returnText(77); break;
            case "level 37": infoText.Text += LanguageModule.returnText(78); break;
            case "level 38": infoText.Text += LanguageModule.returnText(79); break;
            case "level 39": infoText.Text += LanguageModule.returnText(80); break;
            case "level 40": infoText.Text += LanguageModule.returnText(81); break;
            case "level 41": infoText.Text += LanguageModule.returnText(82); break;
            case "level 42": infoText.Text += LanguageModule.returnText(83); break;
            case "level 43": infoText.Text += LanguageModule.returnText(84); break;
            case "level 44": infoText.Text += LanguageModule.returnText(85); break;
            case "level 45": infoText.Text += LanguageModule.returnText(86); break;
            case "level 46": infoText.Text += LanguageModule.returnText(87); break;
            case "level 47": infoText.Text += LanguageModule.returnText(88); break;
            //Challenges
            case "challenge 2": infoText.Text += LanguageModule.returnText(89); break;
            case "challenge 3": infoText.Text += LanguageModule.returnText(90); break;
            case "challenge 4": infoText.Text += LanguageModule.returnText(91); break;
            case "challenge 5": infoText.Text += LanguageModule.returnText(92); break;
            case "challenge 6": infoText.Text += LanguageModule.returnText(93); break;
            case "challenge 7": infoText.Text += LanguageModule.returnText(94); break;
            case "challenge 8": infoText.Text += LanguageModule.returnText(95); break;
            case "challenge 9": infoText.Text += LanguageModule.returnText(96); break;
            case "challenge 10": infoText.Text += LanguageModule.returnText(97); break;
            case "challenge 11": infoText.Text += LanguageModule.returnText(98); break;
            case "challenge 12": infoText.Text += LanguageModule.returnText(99); break;
            case "challenge 13": infoText.Text += LanguageModule.returnText(100); break;
        }
    }

    void seeChallenges()
    {
        //Hide
        comboScoreText.gameObject.SetActive(false);
        timeTrialText.gameObject.SetActive(false);
        collectAllCoinsText.gameObject.SetActive(false);
        allLandingsText.gameObject.SetActive(false);
        comboScoreBadge.gameObject.SetActive(false);
        timeTrialBadge.gameObject.SetActive(false);
        collectAllCoinsBadge.gameObject.SetActive(false);
        allLandingsBadge.gameObject.SetActive(false);
        //Show
        ChallengesList.gameObject.SetActive(true);
        ChallengesList.clipContents = true;
        panelText.Text = "Challenges";
        infoText.Text = "[#ffde00]Friends can send you challenges. Click to activate them and beat their score to earn awesomes.";
    }

    void challengeAccepted(Challenge challenge)
    {
        if (GameData.debug) print(challenge.id + ":" + challenge.name + ":" + challenge.score+ ":" + challenge.time);
        // The accepted challenge drives the rival board in startLevel and startTimming, and the
        // duel branch in LevelFinish.
        activeChallenge = challenge;
    }

    void reportLevelScore()
    {
        if (GameData.debug) print("DEBUG REPORTING: Level Score");
        string www = "http://www.studio.example/games/maxfastwheel/updateScore.php";
        WWWForm form = new WWWForm();

        form.AddField("userID", GameData.UserID);
        form.AddField("gcid", GameData.gcid);
        form.AddField("score", bs.Replace(",", string.Empty));
        form.AddField("time", bt);
        form.AddField("levelid", levelToLoad);
        form.AddField("fbid", GameData.fbid);
        form.AddField("name", GameData.first);
        // The flag sent is the inverse of Application.genuine.
        form.AddField("jailbroken", !Application.genuine + (string.Empty));

        // The build label follows GameData.store.
        if (GameData.store == 1) form.AddField("build", "GPlay");
        else if (GameData.store == 2) form.AddField("build", "Kindle");
        else form.AddField("build", "Rebel");
        WWW post = new WWW(www, form);
    }

    void getFriendsLeague()
    {
        // Each id is followed by a comma, Facebook friends first and then social platform friends.
        string friendsList = string.Empty;
        if (GameData.debug) print("DEBUG: Getting friends league" + 
                                  "\nDEBUG: FBFriendsPlaying is:" + GameData.FBFriendsPlaying + 
                                  "\nDEBUG: GameCenter Status is:" + Social.localUser.authenticated + 
                                  ":" + Social.localUser.id);
        if (GameData.FBFriendsPlaying != null)
        {
            foreach (GameData.facebookFriend friend in GameData.FBFriendsPlaying)
            {
                friendsList = friendsList + friend.id + ",";
            }
        }
        if (Social.localUser.authenticated)
        {
            foreach (UnityEngine.SocialPlatforms.IUserProfile gcFriend in Social.localUser.friends)
            {
                friendsList = friendsList + gcFriend.id + ",";
            }
        }
        // Asks only when there is at least one id.
        if (friendsList.Length > 0)
        {
            string www = "http://www.studio.example/games/maxfastwheel/getFriendsScores.php";
            WWWForm form = new WWWForm();

            form.AddField("friendslist", friendsList);
            form.AddField("levelid", levelToLoad);

            WWW post = new WWW(www, form);
            StartCoroutine(confirmFriendsLeagueReceive(post));

        }
        else
        {
            if (GameData.debug) print("DEBUG: No friends loaded - proceeding without facebook or Game Center");
        }
        // LevelReady is called without waiting for the reply.
        LevelReady();
    }
    IEnumerator confirmFriendsLeagueReceive(WWW www)
    {
        status("WWW: Receiving Friends League");
        yield return www;
        string friends = string.Empty;
        if (www.error == null)
        {
            // Only replies containing score are parsed.
            if (www.text.IndexOf("score") > -1)
			{
	            XMLParser friendsListObject = new XMLParser();
	            XMLNode friendsData = friendsListObject.Parse(www.text);
	            XMLNodeList friendsScore = friendsData.GetNodeList("friendsScores>0>score");
	            if (friendsScore != null)
	            {
	                foreach (XMLNode scoreNode in friendsScore)
	                {
	                    string id = scoreNode["@id"] as string;
	                    string name = scoreNode["@name"] as string;
	                    string score = scoreNode["@score"] as string;
	                    string time = scoreNode["@time"] as string;
	                    friends += "ListItem:" + id + " name:" + name + " score:" + score + " time:" + time + "\n";
	                    friendData one;
	                    // Ids containing G: become GC rows; others become FB rows.
	                    if (id.IndexOf("G:") > -1)
	                    {
	                        one = new friendData("GC", id, name, score, time, null);
	                    }
	                    else
	                    {
	                        one = new friendData("FB", id, name, score, time, null);
	                    }
	                    FriendsScoreList.Add(one);
	                }
	            }
			}
        }
        else if (GameData.debug)
        {
			Debug.Log("WWW Error: " + www.text);
            print("Something went wrong with the friends list from facebook");
        }
    }
    IEnumerator confirmFriendsLeaguePost(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            Debug.Log("Status:" + www.text);
        }
        else { Debug.Log("WWW Error: " + www.text); }
    }

    void byScore()
    {
        // Sorts lowest score first; sortByScore then moves each row to the top in turn, leaving
        // the highest on top.
        FriendsScoreList.Sort(CompareByScoreReverse);
        StartCoroutine(sortByScore());
    }
	
	IEnumerator sortByScore()
    {
        IUIListObject me = null;
        int rank = 0;
        SpriteText type = ((IUIObject)friendsLeague.Container).transform.FindChild("Type").GetComponent<SpriteText>();
        type.Text = "Scores";
        // Example: scores 100, 200 and 300 get ranks 3, 2 and 1, and because each is inserted at
        // index 0, the list reads 300, 200, 100.
        foreach (friendData friend in FriendsScoreList)
        {
            if (friend.name == "Me")
                me = friend.index;
            IUIListObject item = friend.index;
            ((IUIObject)item).transform.FindChild("score").GetComponent<SpriteText>().Text = int.Parse(friend.score).ToString("#,##") + (string.Empty);
            ((IUIObject)item).transform.FindChild("rank").GetComponent<SpriteText>().Text = (FriendsScoreList.Count - rank) + ".";

            // A 0.1 second pause between rows animates the reorder.
            yield return StartCoroutine(WaitForSeconds(.1f));
            friendsLeague.RemoveItem(item, false, true);
            // Dividers alternate by rank.
            if (rank % 2 == 0)
            {
                ((IUIObject)item).transform.FindChild("divider").localScale = new Vector3(0f, 0f, 0f);
                ((IUIObject)item).transform.FindChild("divider2").localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                ((IUIObject)item).transform.FindChild("divider").localScale = new Vector3(1f, 1f, 1f);
                ((IUIObject)item).transform.FindChild("divider2").localScale = new Vector3(0f, 0f, 0f);
            }
            friendsLeague.InsertItem(item, 0, true);
            rank++;
        }
        // Ends scrolled to the Me row.
        friendsLeague.ScrollToItem(me, 1f);
        friendsLeague.RepositionItems();
    }

    void byTimes()
    {
        // Sorts longest time first, so after sortByTime the fastest is on top with rank 1.
        FriendsScoreList.Sort(CompareByTime);
        StartCoroutine(sortByTime());
    }
    IEnumerator sortByTime()
    {
        IUIListObject me = null;
        int rank = 0;
        SpriteText type = ((IUIObject)friendsLeague.Container).transform.FindChild("Type").GetComponent<SpriteText>();
        type.Text = "Times";
        foreach (friendData friend in FriendsScoreList)
        {
            if (friend.name == "Me")
                me = friend.index;
            IUIListObject item = friend.index;
            ((IUIObject)item).transform.FindChild("score").GetComponent<SpriteText>().Text = formatedTimeWithFractions(friend.time + (string.Empty)) + " ";
            ((IUIObject)item).transform.FindChild("rank").GetComponent<SpriteText>().Text = (FriendsScoreList.Count - rank) + ".";

            yield return StartCoroutine(WaitForSeconds(.1f));
            friendsLeague.RemoveItem(item, false, true);
            if (rank % 2 == 0)
            {
                ((IUIObject)item).transform.FindChild("divider").localScale = new Vector3(0f, 0f, 0f);
                ((IUIObject)item).transform.FindChild("divider2").localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                ((IUIObject)item).transform.FindChild("divider").localScale = new Vector3(1f, 1f, 1f);
                ((IUIObject)item).transform.FindChild("divider2").localScale = new Vector3(0f, 0f, 0f);
            }
            friendsLeague.InsertItem(item, 0, true);
            rank++;
        }
        friendsLeague.ScrollToItem(me, 1f);
        friendsLeague.RepositionItems();
    }

    private int CompareByScore(friendData x, friendData y)
    {
        // Highest score first. int.Parse throws on separators, so scores here must be plain
        // digits.
        int x1 = int.Parse(x.score);
        int y1 = int.Parse(y.score);
        if (x1 > y1) return -1;
        if (x1 < y1) return 1;
        return 0;
    }
    private int CompareByScoreReverse(friendData x, friendData y)
    {
        // Lowest score first.
        int x1 = int.Parse(x.score);
        int y1 = int.Parse(y.score);
        if (x1 > y1) return 1;
        if (x1 < y1) return -1;
        return 0;
    }
    private int CompareByTime(friendData x, friendData y)
    {
        // Longest time first, parsed with the current culture.
        float x1 = float.Parse(x.time);
        float y1 = float.Parse(y.time);
        if (x1 > y1) return -1;
        if (x1 < y1) return 1;
        return 0;
    }
    private void Display(List<friendData> list)
    {
        string result = "------------------------\n";
        foreach (friendData friend in list)
        {
            result += friend.platform + " " + friend.id + " " + friend.score + " " + friend.time + "\n";
        }
    }
    private void showList(List<friendData> list, int sortBy)
    {
        // Builds rows highest score first, with ranks from 1; the Me row is yellow.
        list.Sort(CompareByScore);
        int in1 = 1;
        string color = string.Empty;
        Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
        foreach (friendData friend in list)
        {
            if (friend.name == "Me")
            {
                color = "[#ffff55]";
            }
            else
            {
                color = "[#ffffff]";
            }
            UIListItemContainer item = (UIListItemContainer)friendsLeague.CreateItem(this.item);
            SpriteText itemName = item.GetTextElement("name");
            itemName.Text = color + friend.name;
            SpriteText itemScore = item.GetTextElement("score");
            itemScore.Text = int.Parse(friend.score).ToString("#,##") + (string.Empty);
            SpriteText itemRank = item.GetTextElement("rank");
            itemRank.Text = in1 + ".";
            in1++;
            friend.index = item;
            // in1 has already been incremented, so the 1st, 3rd and 5th rows show divider2.
            if (in1 % 2 == 0)
            {
                item.transform.FindChild("divider").localScale = new Vector3(0f, 0f, 0f);
                item.transform.FindChild("divider2").localScale = new Vector3(1f, 1f, 1f);
            }
            SimpleSprite platformImg = (SimpleSprite)item.GetElement("imgp");
            // The picture source depends on the platform. FB loads the Facebook picture, GC looks
            // up the social friend, MAX1 uses the stored image, MAX2 loads the Facebook picture,
            // and others a bundled icon. Only FB and GC show a platform icon.
            if (friend.platform == "FB") {
                loadImgFromResources(platformImg, "fbicon");
                StartCoroutine(loadImageFor((SimpleSprite)item.GetElement("img"), friend.id, false));
            }
            else
                if (friend.platform == "GC")
                {
                    loadImgFromResources(platformImg, "gcicon");
                    foreach (UnityEngine.SocialPlatforms.IUserProfile gcFriend in Social.localUser.friends)
                    {
                        if (gcFriend.id == friend.id)
                        {
                            Texture2D image;
                            // Uses the profile image unless its width is 76, 3 or 32, otherwise
                            // gcdefault.
                            if (gcFriend.image.width != 76 && gcFriend.image.width != 3 && gcFriend.image.width != 32)
                            {
                                image = gcFriend.image;
                            }
                            else
                            {
                                image = (Texture2D)Resources.Load("gcdefault", typeof(Texture2D));
                            }
                            item.GetElement("img").SetTexture(image);
                            item.GetElement("img").SetUVs(uvs);
                        }
                    }
                }
                else
                    if (friend.platform == "MAX1")
                    {
                        platformImg.transform.localScale = new Vector3(0f, 0f, 0f);
                        item.GetElement("img").SetTexture(friend.image);
                        item.GetElement("img").SetUVs(uvs);
                    }
                    else
                        if (friend.platform == "MAX2")
                        {
                            platformImg.transform.localScale = new Vector3(0f, 0f, 0f);
                            StartCoroutine(loadImageFor((SimpleSprite)item.GetElement("img"), friend.id, false));
                        }
                        else
                        {
                            platformImg.transform.localScale = new Vector3(0f, 0f, 0f);
                            loadImgFromResources((SimpleSprite)item.GetElement("img"), "maxicon");
                        }
        }
    }
    IEnumerator loadImageFor(SimpleSprite img, string fbid, bool challenge)
    {

        WWW imageRequest = new WWW("http://graph.facebook.com/" + fbid + "/picture?type=normal");
        yield return imageRequest;
        // The picture is fitted inside the sprite, keeping its aspect. Example: a 100x100 sprite
        // with a 200x100 picture becomes 100x50.
        if (imageRequest.error == null && imageRequest.texture != null)
        {
            float width = img.width;
            float height = img.height;
            float imgWidth = imageRequest.texture.width;
            float imgHeight = imageRequest.texture.height;
            if (imgWidth > imgHeight)
            {
                height = img.height / (imgWidth / imgHeight);
            }
            else
            {
                width = img.width / (imgHeight / imgWidth);
            }

            img.SetSize(width, height);

            Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
            img.SetTexture(imageRequest.texture);
            img.SetUVs(uvs);
        }
        else
        {
            if (GameData.debug) print("DEBUG: error loading pic from FB");
        }
    }
    IEnumerator loadImageForFriend(string fbid)
    {

        WWW imageRequest = new WWW("http://graph.facebook.com/" + fbid + "/picture?type=normal");
        yield return imageRequest;
        // On success, the picture becomes friendImage for the rival board.
        if (imageRequest.error == null && imageRequest.texture != null)
        {
            friendImage = imageRequest.texture;
        }
        else
        {
            if (GameData.debug) print("DEBUG: error loading pic from FB");
        }
    }
    void loadImgFromResources(SimpleSprite img, string imgName)
    {
        Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
        img.SetTexture(Resources.Load(imgName, typeof(Texture2D)) as Texture2D);
        img.SetUVs(uvs);
    }
    void loadImgForGC(SimpleSprite img, string gcid)
    {
        Rect uvs = Rect.MinMaxRect(0, 0, 1, 1);
        // Starts from gcdefault and swaps in the matching friend's image when its width is not 76,
        // 3 or 32.
        Texture2D image = (Texture2D)Resources.Load("gcdefault", typeof(Texture2D));
        foreach (UnityEngine.SocialPlatforms.IUserProfile gcFriend in Social.localUser.friends)
        {
            if (gcid == gcFriend.id)
            {
                if (gcFriend.image.width != 76 && gcFriend.image.width != 3 && gcFriend.image.width != 32)
                {
                    image = gcFriend.image;
                }
            }
        }
        img.SetTexture(image);
        img.SetUVs(uvs);
    }
    void goLevelSelect()
    {
        GameData.levelToLoad = nextLevel;
		BurstlyAndroid.showActivity();
        GameData.levelToLoad = "levelSelect";
        // Loads the loader scene without the counting guard that levelSelect uses.
        Camera.mainCamera.DoClear();
        Application.LoadLevel("loader");
    }
    void levelSelect()
    {
        if ((careerStatusFlag == 0) && (scoreCounting == 0))
        {
            GameData.levelToLoad = nextLevel;
            // Goes to the next level when its fame requirement is met; otherwise goes to level
            // select.
            if (nextFame <= GameData.fame)
            {
				BurstlyAndroid.showActivity();
                Application.LoadLevel("loader");
            }
            else
            {
				BurstlyAndroid.showActivity();
                GameData.levelToLoad = "levelSelect";
                Application.LoadLevel("loader");
            }
        }
        else
        {
            Messenger.message(1, "Please wait for the score counting to complete");
        }
    }

    void fixItem(int pos)
    {
        object[] gos = GameObject.FindGameObjectsWithTag("LevelObject");
        foreach (object o in gos)
        {
            GameObject go = (GameObject)o;
            // Moves each matching object 0.1 units: 1 up, 2 down, 3 to lower x and 4 to higher x.
            // Other values do nothing.
            if (go.name.IndexOf(itemName) >=0)
            {
                if (pos == 1)
                {
                    go.transform.position += new Vector3(0, 0.1f, 0);
                }
                else if (pos == 2)
                {
                    go.transform.position -= new Vector3(0, 0.1f, 0);
                }
                else if (pos == 3)
                {
                    go.transform.position -= new Vector3(0.1f, 0, 0);
                }
                else if (pos == 4)
                {
                    go.transform.position += new Vector3(0.1f, 0, 0);
                }
            }
        }
    }

    private class checkpoint
    {
        /// <summary>
        /// Euler angles, world position, realScore and restSeconds captured for a restart point.
        /// </summary>
        public Vector3 rotation;
        public Vector3 position;
        public int score;
        public float time;


        public checkpoint(Vector3 position, Vector3 rotation, int score, float time)
        {
            this.position = position;
            this.rotation = rotation;
            this.score = score;
            this.time = time;
        }
    }
    /// <summary>
    /// A challenge from the server. score and time stay strings and are parsed where used, and a
    /// challengerid containing G: marks a social platform id.
    /// </summary>
    public class Challenge
    {
        public int id;
        public string challengerid;
        public string time;
        public string name;
        public string score;
        public Challenge(int id, string challengerid, string time, string name, string score)
        {
            this.id = id;
            this.challengerid = challengerid;
            this.time = time;
            this.name = name;
            this.score = score;
        }
    }
    /// <summary>
    /// Records a level object's prefab name and pose so it can be rebuilt. The object needs a child
    /// named object, which supplies the rotation.
    /// </summary>
    public class replaceableItem
    {
        public Vector3 pos;
        public Vector3 rot;
        public string name;
        public GameObject go;
        public replaceableItem(GameObject obj)
        {
            go = obj;
            name = obj.name;
            pos = obj.transform.position;
            rot = obj.transform.FindChild("object").eulerAngles;
        }
    }
    /// <summary>
    /// Holds a body's start local pose. reset freezes and repositions it, and activate, run as a
    /// coroutine, hands it back to physics after 0.1 seconds.
    /// </summary>
    public class rigidReset
	{
		public Vector3 pos;
		public Quaternion rot;
		public Transform obj;
		public rigidReset(Transform obj, Vector3 pos, Quaternion rot)
		{
			this.obj = obj;
			this.pos = pos;
			this.rot = rot;
		}
		public void reset()
		{
			obj.rigidbody.isKinematic = true; 
			obj.localPosition = pos;
			obj.localRotation = rot;
		}
		public IEnumerator activate()
		{
			yield return new WaitForSeconds(0.1f);
			obj.rigidbody.isKinematic = false;
		}
	}
    /// <summary>
    /// One league row. platform is FB, GC, MAX, MAX1 or MAX2 and picks the picture source in
    /// showList, and index links to the list row that the sort coroutines move.
    /// </summary>
    private class friendData
    {
        public string platform;
        public string id;
        public string name;
        public string score;
        public string time;
        public Texture2D image;
        public IUIListObject index;
        public friendData(string platform, string id, string name, string score, string time, Texture2D image)
        {
            this.platform = platform;
            this.id = id;
            this.name = name;
            this.score = score;
            this.time = time;
            this.image = image;
        }
    }
}
