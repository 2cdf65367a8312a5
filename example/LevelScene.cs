/*
 * Registers the "levelHUB" scene builder and, at registration, the assets the level scripts load
 * by path. These are the courses in normal and "_low" form, one template per level object type,
 * tutorial images, the ragdoll and ragdoll bike, the challenge marker, the skid mark, the online
 * list items and the helmets. When the scene loads, the builder makes the camera, the bike from
 * Bike, a performance object, the LevelLoader and a ceiling. LevelLoader ties levelLoad,
 * scoreCount and PlayerScript to each other and to the panels it creates; the editor scene builds
 * its level with the same Bike and LevelLoader. In LevelLoader, fields are set by hand first and
 * Host.Fill runs last, because Fill only fills fields still empty; audio sources that Fill creates
 * get their clips after it.
 */
using UnityEngine;

// The level scene "levelHUB": the camera, the bike and rider, the LevelLoader with its panels and
// controls, and the placeholder courses, level objects, ragdolls and helmets the scripts load.
public static partial class Scenes
{
	/// <summary>
	/// Each name becomes the asset "LevelObjects/&lt;name&gt;". The editor's five packs list these
	/// same 17 names. SmallBridge matches no case in LevelObject, so it gets only the root collider
	/// and the "object" child.
	/// </summary>
	static readonly string[] levelObjectTypes = { "FinishLine", "Coin", "Target", "Dollar", "CheckPoint", "SmallBridge", "Hammer", "Hammers",
		"Elevator", "ElevatorDown", "boxes", "obstacle", "Cone2", "Spikes", "Flame", "Saw", "Bomb" };

	static partial void RegisterLevel()
	{
		// The delegate runs on each load of the scene; everything after it in this method runs
		// once, at registration.
		Engine.RegisterScene("levelHUB", delegate
		{
			CameraControl follow = LevelCamera();
			follow.gameObject.AddComponent<CrystalSlimline>();
			follow.gameObject.AddComponent<HUDFPS1>();
			PlayerScript player = Bike();
			follow.target = player.transform;
			// Low detail for every device, set (in Awake) before levelLoad.Start loads the course.
			GameObject detail = Host.Obj("performance", null);
			// The object is deactivated before the component is added and reactivated once
			// shadowProjector is set, so performance's Awake, run on activation, already sees the
			// field.
			detail.SetActive(false);
			detail.AddComponent<performance>().shadowProjector = Host.Obj("shadowProjector", detail);
			detail.SetActive(true);
			// The LevelLoader comes after the bike because it links every piece to the player.
			LevelLoader(player);
			GameObject ceiling = Host.Obj("Ceiling", null);
			ceiling.AddComponent<BoxCollider>();
			ceiling.AddComponent<headBump>().controlScript = player;
		});
		// Each course is registered twice, for example "courses/beach" and "courses/beach_low";
		// both beach versions get the tutorial boxes (see LevelCourse).
		foreach (string course in new string[] { "beach", "docks", "simpleCourse" })
		{
			LevelCourse("courses/" + course);
			LevelCourse("courses/" + course + "_low");
		}
		foreach (string type in levelObjectTypes) LevelObject(type);
		// These two images match the imgName values LevelTutorial is given: "duck" for one box,
		// "duck" and "jump" for the other.
		foreach (string img in new string[] { "duck", "jump" }) Engine.RegisterAsset("tutorialImages/" + img, new Texture2D(4, 4));
		GameObject ragdoll = LevelAsset("ragdoll");
		ragdoll.AddComponent<Rigidbody>();
		LevelRenderer(ragdoll);
		// The inner call runs first, so the chain is ragdoll/Max_Spine/max_Spine1/max_Neck. The
		// neck carries the name checkpointScript and dollarPickup compare against.
		GameObject neck = Host.Obj("max_Neck", Host.Obj("max_Spine1", Host.Obj("Max_Spine", ragdoll)));
		neck.AddComponent<SphereCollider>();
		Host.Obj("ActiveHelmet", neck);
		Host.Add<ParticleEmitter>("Smoke Trail", ragdoll);
		GameObject ragdollBike = LevelAsset("ragdollBike");
		ragdollBike.AddComponent<Rigidbody>();
		ragdollBike.AddComponent<FixedJoint>();
		LevelRenderer(ragdollBike);
		GameObject challenge = LevelAsset("Challenge");
		Host.Obj("target", challenge);
		Host.Obj("lost", challenge);
		Host.Obj("won", challenge);
		LevelAsset("skidmark");
		LevelOnlineItems();
		foreach (string helmet in new string[] { "HelmetRed", "HelmetThunder", "HelmetFireRed", "HelmetSpeed", "HelmetFireBlack", "HelmetArmy", "RugbyHelmet", "HelmetGreek", "HelmetCross", "HelmetSkeleton" })
			LevelAsset("items/" + helmet).AddComponent<SphereCollider>();
	}

	// The main camera: it plays the music and follows its target (set it to the bike).
	public static CameraControl LevelCamera()
	{
		// Position (-8, 5, -20) and a looping "music" source that does not play on awake, as the
		// editor scene also sets up.
		GameObject cam = Host.Obj("MainCamera", null);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(-8f, 5f, -20f);
		cam.AddComponent<Camera>();
		AudioSource music = cam.AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "music", length = 120f };
		music.loop = true;
		music.playOnAwake = false;
		return cam.AddComponent<CameraControl>();
	}

	// The bike and rider "MainBody", facing +x with its wheels on the ground; PlayerScript's GUI fields are
	// joined by LevelLoader.
	public static PlayerScript Bike()
	{
		GameObject body = Host.Obj("MainBody", null);
		body.AddComponent<Rigidbody>().mass = 5f;
		body.AddComponent<BoxCollider>();
		LevelRenderer(body);
		body.AddComponent<AudioSource>().playOnAwake = false;
		Host.Obj("Audio", body);
		Host.Obj("frame", body).AddComponent<BoxCollider>();
		PlayerScript player = body.AddComponent<PlayerScript>();
		player.accel = PlayerScript.ControlsB.none;
		// Wheel centres sit 0.5 below the body at local z -0.8 and +0.8. After the body is raised
		// to y 0.5 and turned 90° about y, local z maps to world x: the back wheel is at x -0.8
		// and the front at x +0.8, both at y 0.
		player.BackWheel = LevelWheel("BackWheel", body, -0.8f);
		player.FrontRightWheel = LevelWheel("FrontRightWheel", body, 0.8f);
		player.com = Host.Obj("com", body).transform;
		player.bikerGO = Host.Obj("biker", body);
		player.biker = player.bikerGO.AddComponent<Animation>();
		player.biker.playAutomatically = false;
		// Thirteen trick and move clips share one length; the two rotation clips below get 14.4
		// instead.
		foreach (string clip in new string[] { "SpeedUp", "wheelie", "Brake", "Jump", "StartAnim", "Duck", "backwards", "NoHands", "Superman", "Salute", "Ballet", "Uaretheman", "Screwdriver" })
			player.biker.AddClip(Clip(clip, 0.5f, null), clip);
		player.biker.AddClip(Clip("RotationAir", 14.4f, null), "RotationAir");
		player.biker.AddClip(Clip("RotationGround", 14.4f, null), "RotationGround");
		// The rider's face blinks and shows the expressions faceAnimations sets on the biker's animation events.
		GameObject face = Host.Obj("face", player.bikerGO);
		LevelRenderer(face);
		blink eyes = face.AddComponent<blink>();
		// ConvertAll keeps order, so materials[0] is "open", [1] "blink", and so on to [5]
		// "angry".
		eyes.materials = System.Array.ConvertAll("open blink wink mouthO wideMouth angry".Split(' '), look => new Texture2D(4, 4) { name = look });
		player.bikerGO.AddComponent<AudioSource>().playOnAwake = false;
		// Fill runs first so almostFall, whistle1 and whistle2 exist as children named after their
		// fields; each clip then takes that name, for example "whistle1".
		faceAnimations expressions = Host.Fill(player.bikerGO.AddComponent<faceAnimations>());
		expressions.faceAnimationsTarget = eyes;
		foreach (AudioSource voice in new AudioSource[] { expressions.almostFall, expressions.whistle1, expressions.whistle2 })
		{
			voice.playOnAwake = false;
			voice.clip = new AudioClip { name = voice.name };
		}
		GameObject hips = player.bikerGO;
		// Each name nests under the previous one, so Max_Hips ends four levels below biker, and
		// only it gets a renderer.
		foreach (string part in "group1/pasted__group/pasted__pasted__Character1_Reference/Max_Hips".Split('/')) hips = Host.Obj(part, hips);
		LevelRenderer(hips);
		// This neck hangs straight off the body at height 1.5, apart from the biker's hips chain.
		player.neck = Host.Obj("max_Neck", body);
		player.neck.transform.localPosition = new Vector3(0f, 1.5f, 0f);
		player.neck.AddComponent<BoxCollider>();
		Host.Obj("ActiveHelmet", player.neck);
		// "skidmark" is registered by RegisterLevel, which runs before any scene is built, so the
		// load finds it.
		player.SlipPrefab = (GameObject)Resources.Load("skidmark");
		SoundController sound = body.AddComponent<SoundController>();
		sound.engineSource = Host.Add<AudioSource>("engine", body);
		sound.engineSource.clip = new AudioClip { name = "engine" };
		sound.engineSource.loop = true;
		sound.engineSource.playOnAwake = false;
		body.AddComponent<slideControls>();
		body.AddComponent<ignoreWheels>();
		// Placed and turned last; the children's local positions set above stay relative to the
		// body.
		body.transform.position = new Vector3(0f, 0.5f, 0f);
		body.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		return player;
	}

	// The LevelLoader (levelLoad, scoreCount, the countdown) with its panels, the control buttons, the gate,
	// the start light and the friend board, all joined to the bike.
	public static levelLoad LevelLoader(PlayerScript player)
	{
		GameObject root = Host.Obj("LevelLoader", null);
		levelLoad level = root.AddComponent<levelLoad>();
		scoreCount score = root.AddComponent<scoreCount>();
		level.localLoad = false;
		// The links go both ways: the level knows the player and its transform, and the player
		// knows the level and the score counter on the same object.
		level.playerScript = player;
		level.max = player.transform;
		player.levelKeeper = level;
		player.ScoreCount = score;
		level.counterAnim = root.AddComponent<Animation>();
		level.counterAnim.playAutomatically = false;
		AnimationClip countdown = Clip("countdown", 3f, "startTimming");
		// Events at 0, 1 and 2 call counterSound three times, one second apart, inside the 3-long
		// clip.
		foreach (float t in new float[] { 0f, 1f, 2f }) countdown.AddEvent(new AnimationEvent { time = t, functionName = "counterSound" });
		level.counterAnim.clip = countdown;

		// Child 0: the finish panel (it holds the divisions).
		level.finishPanel = Host.Panel("finishPanel", root, false);
		GameObject finish = level.finishPanel.gameObject;
		LevelText("Finish_Dollars_Text", finish, "");
		foreach (string badge in new string[] { "timeTrialBadge", "collectAllBadge", "comboScoreBadge", "allLandingsBadge" }) Host.Add<UIRadioBtn>(badge, finish);
		level.award = Host.Panel("award", finish, false).gameObject;
		level.award.AddComponent<AudioSource>().playOnAwake = false;
		Host.EmitOff(level.award.AddComponent<ParticleEmitter>());
		Host.Add<SimpleSprite>("img", level.award);
		// The divisions and, below, the best-score, best-combo, best-time and bonus texts all
		// start inactive.
		Host.Obj("divisions", finish).SetActive(false);
		level.timeText = LevelText("time", finish, "");
		level.scoreText = LevelText("score", finish, "0");
		level.highScore = LevelText("levelScore", finish, "0");
		level.bestScoreText = LevelText("bestScore", finish, "best level score!");
		level.bestComboText = LevelText("bestCombo", finish, "best combo!");
		level.bestTimeText = LevelText("bestTime", finish, "best time!");
		level.bonusText = LevelText("bonus", finish, "+100").gameObject;
		foreach (GameObject off in new GameObject[] { level.bestScoreText.gameObject, level.bestComboText.gameObject, level.bestTimeText.gameObject, level.bonusText }) off.SetActive(false);
		level.timetobeat = LevelText("timetobeat", finish, "");
		level.coinstocollect = LevelText("coinstocollect", finish, "");
		level.combotoachieve = LevelText("combotoachieve", finish, "");
		level.targetstoland = LevelText("targetstoland", finish, "");
		// next sends levelSelect and restart sends replay; only these two buttons are kept on the
		// level.
		level.nextButton = Host.Button("next", finish, level, "levelSelect").gameObject;
		level.restartButton = Host.Button("restart", finish, level, "replay").gameObject;
		Host.Button("levelselect", finish, level, "goLevelSelect");
		Host.Button("menu", finish, level, "goMenu");
		Host.Button("store_btn", finish, level, "openStore");
		Host.Button("leaderboards", finish, level, "openLeaderboards");

		// The objectives panel shown before the start.
		level.levelStart = Host.Panel("levelStart", root, false);
		GameObject start = level.levelStart.gameObject;
		LevelText("Start_Dollars_Text", start, "");
		Host.Obj("levelPreview", start);
		Host.Add<PackedSprite>("curtain", start).gameObject.AddComponent<fadeto>();
		Host.Add<SimpleSprite>("img", start);
		// The start button and the notification start inactive.
		Host.Button("start", start, level, "startLevel").gameObject.SetActive(false);
		Host.Add<UIActionBtn>("notification", start).gameObject.SetActive(false);
		level.panelText = LevelText("title", start, "");
		level.levelID = LevelText("levelID", start, "").gameObject;
		level.levelNameText = LevelText("levelName", start, "");
		level.infoText = LevelText("tip", start, "");
		level.levelStatusText = LevelText("status", start, "");
		level.timeTrialText = LevelText("timeTrial", start, "");
		level.collectAllCoinsText = LevelText("collectAllCoins", start, "");
		level.allLandingsText = LevelText("allLandings", start, "");
		level.comboScoreText = LevelText("comboScore", start, "");
		level.bestTimedText = LevelText("bestTime", start, "");
		level.bestComboScoreText = LevelText("bestCombo", start, "");
		level.bestLevelScoreText = LevelText("bestLevelScore", start, "");
		level.money = LevelText("money", start, "");
		Host.Button("objectives", start, level, "seeObjectives");
		level.chlSelect = Host.Control<UIRadioBtn>("challenges", start, level, "seeChallenges").gameObject;
		level.ChallengesList = Host.Add<UIScrollList>("ChallengesList", start);

		// The score, timer, combo and counters.
		level.interfaceGui = Host.Panel("interfaceGui", root, true);
		GameObject hud = level.interfaceGui.gameObject;
		score.scoreTxt = LevelText("Score_Text", hud, "0");
		score.timerTxt = LevelText("timer", hud, "0:00:00");
		score.comboTxt = LevelText("combo", hud, "");
		score.onFireScoreText = LevelText("onFireScore", hud, "");
		level.collectCoinsText = LevelText("helmets", hud, "");
		level.targetsText = LevelText("targets", hud, "");
		// One text object serves both the level and the player as the landing text.
		level.landingText = player.landingText = LevelText("landing", hud, "");
		player.acText = LevelText("ac", hud, "");
		player.fsText = LevelText("fs", hud, "");
		player.smText = LevelText("sm", hud, "");
		player.acProgressBar = Host.Add<UIProgressBar>("trickBar", hud);
		player.wheelieCounterAnimation = Host.Add<PackedSprite>("wheelieCounter", hud);
		player.wheelieCounterGraphic = player.wheelieCounterAnimation.gameObject;
		player.onFireGO = Host.Obj("onFire", hud);
		player.wheelieCounterGraphic.SetActive(false);
		player.onFireGO.SetActive(false);
		// A non-repeating action button that starts inactive, like the wheelie counter and fire
		// markers above.
		level.optionsButton = LevelAction("Button_options", hud, level, "optionsClick", false).gameObject;
		level.optionsButton.SetActive(false);

		// The control buttons, each with guiInput reading its name.
		level.controlGui = Host.Panel("controlGui", root, true);
		GameObject pad = level.controlGui.gameObject;
		player.gui = pad;
		// Five pad buttons: gas, brake, two flips and Button_D at index 4, which has no target and
		// an empty method and carries the two duck sprites. The Trick button stays out of the
		// array.
		Transform[] buttons = {
			LevelAction("Button_Arrow_F", pad, player, "gas", true).transform, LevelAction("Button_Arrow_B", pad, player, "brake", true).transform,
			LevelAction("Button_F", pad, player, "flipForward", true).transform, LevelAction("Button_B", pad, player, "flipBackward", true).transform,
			LevelAction("Button_D", pad, null, "", false).transform };
		Host.Add<PackedSprite>("duck", buttons[4].gameObject);
		Host.Add<PackedSprite>("duckJump", buttons[4].gameObject);
		UIActionBtn trick = LevelAction("Trick", pad, player, "playTrick", true);
		player.trickBtn = trick.gameObject;
		level.trickText = LevelText("trickText", player.trickBtn, "").gameObject;
		level.trickTextShadow = LevelText("trickTextShadow", player.trickBtn, "").gameObject;
		Host.Add<ParticleEmitter>("stars", player.trickBtn);
		// x = -60 + 30·i gives -60, -30, 0, 30 and 60, all at y -40; Trick keeps its origin
		// position.
		for (int i = 0; i < buttons.Length; i++) buttons[i].localPosition = new Vector3(-60f + 30f * i, -40f, 0f);

		// The options panel (pause), with the lock and tilt toggles.
		level.optionsPanel = Host.Panel("optionsPanel", root, false);
		GameObject options = level.optionsPanel.gameObject;
		Host.Button("resume", options, level, "optionsClick");
		level.musicIcon = Stretcher(Host.Control<UIStateToggleBtn>("music", options, level, "toggleMusic"), "Music");
		level.soundIcon = Stretcher(Host.Control<UIStateToggleBtn>("sound", options, level, "toggleSFX"), "Sound");
		Host.Button("antialiasing", options, level, "antialiasing");
		level.qual = LevelText("quality", options, "NOAA");
		Host.Button("trick", options, level, "toggleTrick");
		Host.Button("objectives", options, level, "firstPanel");
		Host.Button("restart", options, level, "replay");
		Host.Button("levelselect", options, level, "goLevelSelect");
		Host.Button("menu", options, level, "goMenu");
		Host.Button("store", options, level, "openStore");
		// Each toggle's guiInput holds the five pad buttons and gets a UIButton that calls back
		// into itself: DragToggle for Button_Lock, AccelToggle for Button_Accel_toggle.
		foreach (string name in new string[] { "Button_Lock", "Button_Accel_toggle" })
		{
			guiInput input = Host.Add<guiInput>(name, options);
			input.Buttons = buttons;
			input.gameObject.AddComponent<UIButton>().scriptWithMethodToInvoke = input;
			input.GetComponent<UIButton>().methodToInvoke = name == "Button_Lock" ? "DragToggle" : "AccelToggle";
		}
		// Found again by name among the options panel's children.
		level.buttonLock = options.transform.FindChild("Button_Lock").gameObject;

		// Tutorial boards, popups and the award counter.
		level.tutPanel = player.tutPanel = Host.Panel<UIBistateInteractivePanel>("tutPanel", root, false);
		GameObject board = level.tutPanel.gameObject;
		LevelText("text", board, "");
		board.AddComponent<AudioSource>().playOnAwake = false;
		level.tutScript = player.tutScript = Host.Fill(board.AddComponent<playNextTut>());
		// Set after Fill, so this value stands whatever Fill left in the field.
		level.tutScript.scoreScript = score;
		GameObject tutorial = Host.Panel("tutorialPanel", root, false).gameObject;
		foreach (string text in new string[] { "title", "tutorialText" }) LevelText(text, tutorial, "");
		foreach (string img in new string[] { "img", "img2" }) Host.Add<SimpleSprite>(img, tutorial);
		Host.Button("close", tutorial, tutorial.AddComponent<turorialClose>(), "closePanel");
		// Two root objects, HoldtoDuck and HoldtoFlip, each with an "arrow" child.
		foreach (string name in new string[] { "HoldtoDuck", "HoldtoFlip" }) Host.Obj("arrow", Host.Obj(name, root));
		level.pointStars = Host.Add<ParticleEmitter>("PointStars", root).gameObject;
		Notifications alertBox;
		level.Messenger = Popups(root, out alertBox);
		level.moneyAward = Host.Obj("moneyAward", root).AddComponent<money>();
		// The award panel and text are set before Fill(level.moneyAward), so Fill leaves them and
		// only fills the rest.
		level.moneyAward.awardPanel = Host.Panel("awardPanel", level.moneyAward.gameObject, false);
		level.moneyAward.awesomeText = Host.Add<UIActionBtn>("awesomes", level.moneyAward.awardPanel.gameObject);
		level.moneyAward.tutPanel = level.tutPanel;
		level.moneyAward.tutScript = level.tutScript;
		Host.Fill(level.moneyAward);

		// Scene pieces the level moves: the gate, the start light (the bike roars as it ends) and the friend board.
		level.gate = Host.Obj("gate", null);
		level.Max_Low = Host.Obj("Max_Low", null);
		Animation light = level.Max_Low.AddComponent<Animation>();
		light.playAutomatically = false;
		light.AddClip(Clip("StartAnim", 3f, "playRoarSound"), "StartAnim");
		level.Max_Low.AddComponent<AudioSource>().playOnAwake = false;
		level.Max_Low.AddComponent<playRoar>();
		level.friendBoard = Host.Obj("friendBoard", null).transform;
		Host.Add<SimpleSprite>("imgFriend", level.friendBoard.gameObject);
		LevelRenderer(Host.Obj("polySurface3", level.friendBoard.gameObject));
		Host.Obj("FriendBoard2", level.friendBoard.gameObject);
		// The friend board sits at x -266 in world space, while the bike starts near the origin.
		level.friendBoard.position = new Vector3(-266f, 0f, 6.65f);
		// LevelOnline runs before Fill(level), so the fields it sets by hand are kept.
		LevelOnline(level, root);
		Host.Fill(level);
		Host.Fill(player);
		// startSound and startHorn are only filled by Fill(level) just above, as children named
		// after the fields, so their clips are named "startSound" and "startHorn".
		foreach (AudioSource beep in new AudioSource[] { level.startSound, level.startHorn })
		{
			beep.playOnAwake = false;
			beep.clip = new AudioClip { name = beep.name };
		}
		// Inactive objects are included, so guiInputs on objects switched off above, such as
		// Button_options, also get the tutorial panel and script.
		foreach (guiInput input in root.GetComponentsInChildren<guiInput>(true))
		{
			input.tutPanel = level.tutPanel;
			input.tutScript = level.tutScript;
		}
		return level;
	}

	// The finish panel's challenge buttons, the friends panel (not playing / playing / Game Center lists and their tabs),
	// the friends leaderboard and the friend challenge outcome (return and keep are one group, hidden when there is no choice).
	static void LevelOnline(levelLoad level, GameObject root)
	{
		GameObject finish = level.finishPanel.gameObject;
		// The challenge button is kept on the level; the demo button is not.
		level.challenge_btn = Host.Button("challenge", finish, level, "challengeList").gameObject;
		Host.Button("challengeDemo", finish, level, "showDemoList");
		level.fbpanel = Host.Panel("fbpanel", root, false);
		GameObject fb = level.fbpanel.gameObject;
		level.control = Host.Add<UIScrollList>("notPlayingList", fb);
		level.control2 = Host.Add<UIScrollList>("playingList", fb);
		level.control3 = Host.Add<UIScrollList>("gameCenterList", fb);
		// Three radio tabs, one per list, each sending to the level; unlike the career friends
		// panel, this one has a Game Center tab.
		level.notPlayingBtn = Host.Control<UIRadioBtn>("notPlaying", fb, level, "showNotPlaying");
		level.playingBtn = Host.Control<UIRadioBtn>("playing", fb, level, "showPlaying");
		level.gcBtn = Host.Control<UIRadioBtn>("gameCenter", fb, level, "showgamecenterfriends");
		level.randomNotification = LevelText("strangersLeft", fb, "");
		Buttons(level.fbpanel, level, "challengeRandom closeFBpanel");
		level.itemTab = (GameObject)Resources.Load("friendItem");
		level.challengeItem = (GameObject)Resources.Load("levelChallengeItem");

		level.leaderPanel = Host.Panel("leaderPanel", root, false);
		GameObject board = level.leaderPanel.gameObject;
		level.friendsLeague = Host.Add<UIScrollList>("friendsLeague", board);
		LevelText("Type", board, "Scores");
		level.globalRank = LevelText("globalRank", board, "");
		Buttons(level.leaderPanel, level, "byScore byTimes closeLeaderboards");
		level.item = (GameObject)Resources.Load("leaderItem");

		// returnChallenge is a plain object holding both the return and keep buttons, so one
		// switch shows or hides both.
		level.friendOutcomePanel = Host.Panel("friendOutcomePanel", root, false);
		GameObject outcome = level.friendOutcomePanel.gameObject;
		level.friendOutcomeTitle = LevelText("title", outcome, "");
		level.friendOutcomeScores = LevelText("scores", outcome, "");
		level.rewardOutcome = LevelText("reward", outcome, "");
		level.returnChallenge = Host.Obj("returnChallenge", outcome);
		Host.Button("return", level.returnChallenge, level, "returnChallengeMethod");
		Host.Button("keep", level.returnChallenge, level, "proceedToLevelFinish");
	}

	// The list items the online pieces fill: a friend to challenge, a challenge waiting, a leaderboard row.
	static void LevelOnlineItems()
	{
		// The template names match the Resources.Load paths in LevelOnline: friendItem,
		// levelChallengeItem and leaderItem.
		GameObject friend = LevelAsset("friendItem");
		friend.AddComponent<UIListItemContainer>();
		Host.Add<UIActionBtn>("chalenge_btn", friend).Text = "Challenge";
		Host.Add<SpriteText>("name", friend);
		GameObject picture = Host.Obj("picture", friend);
		LevelRenderer(picture);
		picture.AddComponent<SimpleSprite>();
		picture.AddComponent<imageLoading>();
		GameObject waiting = LevelAsset("levelChallengeItem");
		waiting.AddComponent<UIListItemContainer>();
		Host.Add<UIRadioBtn>("accepted", waiting);
		Host.Add<UIActionBtn>("x_Back", waiting);
		foreach (string text in new string[] { "name", "score" }) Host.Add<SpriteText>(text, waiting);
		LevelRenderer(Host.Add<SimpleSprite>("img", waiting).gameObject);
		Host.Add<SimpleSprite>("imgp", waiting);
		GameObject row = LevelAsset("leaderItem");
		row.AddComponent<UIListItemContainer>();
		foreach (string text in new string[] { "rank", "name", "score" }) Host.Add<SpriteText>(text, row);
		foreach (string divider in new string[] { "divider", "divider2" }) Host.Obj(divider, row);
		foreach (string img in new string[] { "img", "imgp" }) Host.Add<SimpleSprite>(img, row);
	}

	static SpriteText LevelText(string name, GameObject parent, string text)
	{
		SpriteText t = Host.Add<SpriteText>(name, parent);
		t.Text = text;
		return t;
	}


	// A control button with guiInput; a repeating one sends its method every frame while held.
	static UIActionBtn LevelAction(string name, GameObject parent, MonoBehaviour target, string method, bool repeat)
	{
		UIActionBtn b = Host.Control<UIActionBtn>(name, parent, target, method);
		b.repeat = repeat;
		// Every pad and options action made here carries a guiInput, which LevelLoader later hands
		// the tutorial panel and script.
		b.gameObject.AddComponent<guiInput>();
		return b;
	}

	static WheelCollider LevelWheel(string name, GameObject body, float z)
	{
		WheelCollider wheel = Host.Add<WheelCollider>(name, body);
		// Each wheel hangs 0.5 below its body, with z giving its place along the bike.
		wheel.transform.localPosition = new Vector3(0f, -0.5f, z);
		return wheel;
	}

	static void LevelRenderer(GameObject go)
	{
		// A blank material with no shader, so Show can report the renderer.
		go.AddComponent<MeshRenderer>().material = new Material((Shader)null);
	}

	// An inactive template kept out of the scene.
	static GameObject LevelAsset(string path)
	{
		// Same naming as Prefab in the career scene: "items/HelmetRed" gives an object named
		// "HelmetRed".
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Engine.RegisterAsset(path, go);
		return go;
	}

	// The ground and the pieces a rider can hit (Ark1, Cube, cone, a Tube's wall), the trigger before the arch, the
	// scenery props and, on the beach, the tutorial boxes the bike's frame enters.
	static void LevelCourse(string path)
	{
		GameObject course = LevelAsset(path);
		// The ground takes a MeshCollider; the other solids take BoxColliders, the Tube's one on
		// its nested Tube/pipe/wall child.
		Host.Obj("ground", course).AddComponent<MeshCollider>();
		foreach (string part in new string[] { "Ark1", "Cube", "cone" }) Host.Obj(part, course).AddComponent<BoxCollider>();
		Host.Obj("wall", Host.Obj("pipe", Host.Obj("Tube", course))).AddComponent<BoxCollider>();
		Host.Obj("obstacleTrigger", course).AddComponent<BoxCollider>().isTrigger = true;
		CourseProps(course);
		// Only paths starting "courses/beach" go on, which covers "courses/beach" and
		// "courses/beach_low"; docks and simpleCourse stop here.
		if (!path.StartsWith("courses/beach")) return;
		// Text 41 shows the duck image alone; text 44 shows duck and jump.
		LevelTutorial("tutorialDuck", course, 41, "duck", "");
		LevelTutorial("tutorialJump", course, 44, "duck", "jump");
	}

	// A box whose caps fly off when the frame enters, a net that stops bodies, the 360 tank turned by the frame
	// entering its left or right trigger, a billboard.
	static void CourseProps(GameObject course)
	{
		capsOff box = LevelTrigger<capsOff>("capsBox", course);
		// The box and both caps have gravity off; the caps are siblings under the course, not
		// children of the box.
		box.gameObject.AddComponent<Rigidbody>().useGravity = false;
		box.caps = new Rigidbody[] { Host.Add<Rigidbody>("cap1", course), Host.Add<Rigidbody>("cap2", course) };
		box.caps[0].useGravity = box.caps[1].useGravity = false;
		LevelTrigger<levelNet>("net", course);
		Tank_360 tank = Host.Add<Tank_360>("tank360", course);
		Animation turn = tank.gameObject.AddComponent<Animation>();
		foreach (string clip in new string[] { "tank360AnimRight", "Tank360AnimLeft" }) turn.AddClip(Clip(clip, 2f, null), clip);
		// Both triggers share the tank as mover, either and bridge, so either side turns the same
		// tank and writes its bridgeCount.
		TriggerLeft360 left = LevelTrigger<TriggerLeft360>("TriggerLeft360", course);
		left.mover = tank.gameObject;
		left.either = tank.transform;
		left.bridge = tank;
		TriggerRight360 right = LevelTrigger<TriggerRight360>("TriggerRight360", course);
		right.mover = tank.gameObject;
		right.either = tank.transform;
		right.bridge = tank;
		Host.Obj("billboard", course).AddComponent<billboard>();
	}

	static T LevelTrigger<T>(string name, GameObject parent) where T : Component
	{
		T script = Host.Add<T>(name, parent);
		// Every trigger script made here gets its own BoxCollider set as a trigger.
		script.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		return script;
	}

	static void LevelTutorial(string name, GameObject course, int textid, string img, string img2)
	{
		GameObject box = Host.Obj(name, course);
		box.AddComponent<BoxCollider>().isTrigger = true;
		tutorialTrigger tutorial = box.AddComponent<tutorialTrigger>();
		tutorial.textid = textid;
		tutorial.imgName = img;
		tutorial.imgName2 = img2;
	}

	// A level object as the editor places it: a root with the editor's collider (dropped when played) and its
	// "object" child, plus the triggers and scripts its type has.
	static void LevelObject(string type)
	{
		// Trigger colliders go on the root for FinishLine, Dollar, CheckPoint and Flame, and on
		// the "object" child for Coin, Target, Spikes, Saw and Bomb.
		GameObject go = LevelAsset("LevelObjects/" + type);
		go.AddComponent<BoxCollider>();
		// "object" is the root's first child, so for a Dollar it is the child 0 that dollarPickup
		// hides once taken.
		GameObject part = Host.Obj("object", go);
		switch (type)
		{
		case "FinishLine":
			go.AddComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<AudioSource>().playOnAwake = false;
			Host.Fill(go.AddComponent<endLine>());
			break;
		case "Coin":
			part.AddComponent<SphereCollider>().isTrigger = true;
			part.AddComponent<AudioSource>().playOnAwake = false;
			part.AddComponent<objPickup>();
			Host.Obj("helmet", part);
			Host.Add<ParticleEmitter>("stars", go);
			break;
		case "Target":
			part.AddComponent<BoxCollider>().isTrigger = true;
			part.AddComponent<AudioSource>().playOnAwake = false;
			part.AddComponent<targetHit>();
			Host.Add<ParticleEmitter>("stars", part);
			break;
		case "Dollar":
			go.AddComponent<SphereCollider>().isTrigger = true;
			go.AddComponent<dollarPickup>();
			break;
		case "CheckPoint":
			go.AddComponent<BoxCollider>().isTrigger = true;
			GameObject flag = Host.Obj("flag", part);
			LevelRenderer(flag);
			// The flag is given a renderer just above, so checkpointScript can tint it green when
			// the checkpoint is taken.
			go.AddComponent<checkpointScript>().checkpointMaterial = flag;
			break;
		case "Hammer":
		case "Hammers":
		case "Elevator":
		case "ElevatorDown":
			Animation anim = part.AddComponent<Animation>();
			// Elevator and ElevatorDown use "ElevatorAnim" and both hammers use "hammer"; each
			// loops and waits to be started.
			anim.clip = Clip(type.StartsWith("Elevator") ? "ElevatorAnim" : "hammer", 2f, null);
			anim.playAutomatically = false;
			anim.wrapMode = WrapMode.Loop;
			// Hammers gets a child named "Hammer"; the other three get a child named after their
			// type.
			Host.Obj(type == "Hammers" ? "Hammer" : type, part).AddComponent<BoxCollider>();
			break;
		case "boxes":
		case "obstacle":
		case "Cone2":
			// boxes, obstacle and Cone2 become loose physics bodies on their "object" child.
			part.AddComponent<BoxCollider>();
			part.AddComponent<Rigidbody>();
			break;
		case "Flame":
			go.AddComponent<BoxCollider>().isTrigger = true;
			break;
		case "Spikes":
		case "Saw":
		case "Bomb":
			part.AddComponent<BoxCollider>().isTrigger = true;
			break;
		}
	}
}
