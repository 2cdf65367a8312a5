using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J23–J27: level props, rider face, fame chart, screen helpers, bike prototype and mesh merge. Props, face and helpers
// sit first on blank objects built here with what each script reads, then are seen where the scenes place them.
public class ScreensTests
{
	[Fact]
	public void LevelPropsReactToWhatEntersOrHitsThem()
	{
		Harness.Begin("warningSign");
		boom bomb = Host.Fill(Trigger<boom>("Bomb"));
		boom playing = Host.Fill(Trigger<boom>("Bomb2"));
		playing.boomsound.clip = new AudioClip();
		playing.boomsound.Play();
		capsOff box = Trigger<capsOff>("boxes");
		box.gameObject.AddComponent<Rigidbody>().useGravity = false;
		box.caps = new Rigidbody[] { Host.Add<Rigidbody>("cap1", null), Host.Add<Rigidbody>("cap2", null) };
		box.caps[0].useGravity = box.caps[1].useGravity = false;
		Trigger<levelNet>("net");
		Rigidbody crate = Host.Add<Rigidbody>("crate", null);
		crate.gameObject.AddComponent<BoxCollider>();
		crate.velocity = new Vector3(3f, 0f, 0f);
		Tank_360 tank = Host.Add<Tank_360>("tank", null);
		Animation anim = tank.gameObject.AddComponent<Animation>();
		anim.AddClip(Scenes.Clip("tank360AnimRight", 2f, null), "tank360AnimRight");
		anim.AddClip(Scenes.Clip("Tank360AnimLeft", 2f, null), "Tank360AnimLeft");
		TriggerLeft360 left = Trigger<TriggerLeft360>("left360");
		TriggerRight360 right = Trigger<TriggerRight360>("right360");
		left.mover = right.mover = tank.gameObject;
		left.either = right.either = tank.transform;
		left.bridge = right.bridge = tank;
		obstacleCrash obstacle = Host.Fill(Trigger<obstacleCrash>("obstacle"));
		obstacle.crash.clip = new AudioClip();
		obstacle.crash.clip.name = "crash";
		endLine finish = Host.Fill(Trigger<endLine>("FinishLine"));
		finish.gameObject.AddComponent<AudioSource>();
		Harness.Run("enter Bomb wheel", "enter Bomb2 ragdoll", "enter boxes wheel", "enter left360 wheel", "hit obstacle wheel", "enter FinishLine frame");
		Assert.Null(bomb.boomsound.lastOneShot);
		Assert.Null(playing.boomsound.lastOneShot);
		Assert.False(box.rigidbody.isKinematic || anim.isPlaying || obstacle.crash.isPlaying);
		Assert.Equal(0, finish.end1.particleCount);

		Harness.Run("enter Bomb ragdoll");
		Assert.Equal("bomb", bomb.boomsound.lastOneShot.name);

		Harness.Run("enter boxes frame");
		Assert.Equal(2f, box.transform.position.y);
		Assert.True(box.rigidbody.isKinematic);
		foreach (Rigidbody cap in box.caps)
		{
			Assert.InRange(cap.velocity.x, -15f, 14f);
			Assert.InRange(cap.velocity.y, 9f, 14f);
			Assert.InRange(cap.velocity.z, -25f, -11f);
			Assert.InRange(cap.angularVelocity.z, 0f, 6f * Time.fixedDeltaTime);
		}

		string net = Harness.Run("enter net crate", "show crate");
		Assert.Contains("(body velocity (0.0, 0.0, 0.0) spin (0.0, 0.0, 0.0) kinematic asleep)", net);

		tank.transform.localPosition = new Vector3(10f, 0f, 0f);
		Assert.Contains("(playing tank360AnimRight)", Harness.Run("enter right360 frame", "enter left360 frame", "show tank"));
		Assert.Equal(3f, anim["tank360AnimRight"].speed);
		Assert.Equal(0, tank.bridgeCount);
		tank.transform.localPosition = new Vector3(40f, 0f, 0f);
		Assert.Contains("(playing Tank360AnimLeft)", Harness.Run("enter left360 frame", "enter right360 frame", "show tank"));
		Assert.Equal(1, tank.bridgeCount);

		Assert.Contains("(sound crash)", Harness.Run("hit obstacle MainBody", "show obstacle"));
		string end = Harness.Run("enter FinishLine max_Neck", "show FinishLine");
		Assert.Contains("FinishLine (one-shot Cheering)", end);
		Assert.Contains("end1 (particles 100)", end);
		Assert.Contains("end2 (particles 100)", end);

		Harness.Begin("Menu");
		string course = Harness.Run("load levelHUB", "wait 1", "enter capsBox MainBody/frame", "enter TriggerLeft360 frame", "enter net MainBody", "show");
		Assert.Contains("  capsBox (body velocity (0.0, 0.0, 0.0) spin (0.0, 0.0, 0.0) kinematic) at (0.0, 2.0, 0.0)\n", course);
		Assert.Contains("  tank360 (playing tank360AnimRight)\n", course);
		Assert.Contains("MainBody (body velocity (0.0, 0.0, 0.0) spin (0.0, 0.0, 0.0) kinematic asleep)", course);
	}

	[Fact]
	public void SceneryPropsPlaceBannerRoarStartElevatorIgnoreWheelsAndLowerDetail()
	{
		Harness.Begin("warningSign");
		Host.Obj("billboard", null).AddComponent<billboard>();
		GameObject elevator = Host.Obj("Elevator", null);
		elevator.AddComponent<Animation>().clip = Scenes.Clip("ElevatorAnim", 20f, null);
		elevator.AddComponent<elevatorDelay>();
		GameObject bike = Host.Obj("bike", null);
		bike.AddComponent<AudioSource>();
		bike.AddComponent<playRoar>();
		bike.AddComponent<Animation>().AddClip(Scenes.Clip("start", 1f, "playRoarSound"), "start");
		bike.AddComponent<ignoreWheels>();
		GameObject level = Host.Obj("level", null);
		level.SetActive(false);
		GameObject shadow = Host.Obj("shadowProjector", level);
		level.AddComponent<performance>().shadowProjector = shadow;
		Assert.False(Physics.GetIgnoreLayerCollision(10, 11));
		level.SetActive(true);
		Harness.Run("frames 1");

		Transform banner = GameObject.Find("billboard").transform.GetChild(0);
		int n = int.Parse(Regex.Match(banner.name, @"^banner([1-5])\(Clone\)$").Groups[1].Value);
		Assert.Equal(new Vector3(n == 5 ? -0.1f : 0f, n == 5 ? 9.2f : n == 4 ? 9f : 10f, 1.1f), banner.localPosition);
		Assert.InRange(elevator.animation["ElevatorAnim"].time, 10f, 10.1f);
		Assert.True(elevator.animation.IsPlaying("ElevatorAnim"));
		Assert.Contains("layers 10 and 11 do not collide", Harness.Run("show"));
		Assert.False(shadow.activeSelf);
		Assert.Equal("_low", GameData.detail);

		bike.animation.Play("start");
		Assert.Contains("bike (one-shot motoRoar) volume 0.2", Harness.Run("wait 1.1", "show bike"));

		Harness.Begin("Menu");
		string shown = Harness.Run("load levelHUB", "wait 1", "tap start", "wait 3.1", "show");
		Assert.Matches(@"\nbeach_low\(Clone\)\n(  .*\n)*  billboard\n    banner[1-5]\(Clone\) at ", shown);
		Assert.Contains("Max_Low (one-shot motoRoar) volume 0.2", shown);
		Assert.Contains("performance\n  shadowProjector (inactive)\n", shown);
		Assert.Contains("layers 10 and 11 do not collide", shown);
	}

	[Fact]
	public void FaceBlinksAndShowsOnlyTheExpressionWhoseFlagIsAloneSet()
	{
		Harness.Begin("warningSign");
		GameObject face = Host.Obj("face", null);
		face.AddComponent<MeshRenderer>().material = new Material((Shader)null);
		blink eyes = face.AddComponent<blink>();
		eyes.materials = new Texture2D[] { Tex("open"), Tex("closed"), Tex("wink"), Tex("mouthO"), Tex("wideMouth"), Tex("angry") };
		faceAnimations rider = Host.Fill(Host.Add<faceAnimations>("rider", null));
		rider.gameObject.AddComponent<AudioSource>();
		rider.faceAnimationsTarget = eyes;
		rider.almostFall.clip = rider.whistle1.clip = rider.whistle2.clip = new AudioClip();
		Harness.Run("wait 0.2");
		Assert.Equal("open", Texture(face));
		for (int i = 0; i < 16 * 60 && Texture(face) == "open"; i++) Harness.Run("frames 1");
		Assert.Equal("closed", Texture(face));
		Assert.InRange(Time.time, 6f, 15.2f);
		Harness.Run("wait 0.12");
		Assert.Equal("open", Texture(face));

		Harness.Run("send rider winkOpen");
		Assert.Equal("wink", Texture(face));
		Harness.Run("send rider mouthOOpen");
		Assert.Equal("wink", Texture(face));
		Harness.Run("send rider winkClose");
		Assert.Equal("mouthO", Texture(face));
		Harness.Run("send rider mouthOClose", "send rider mouthWideOpen");
		Assert.Equal("wideMouth", Texture(face));
		Harness.Run("send rider mouthWideClose", "send rider angryOpen");
		Assert.Equal("angry", Texture(face));
		Harness.Run("send rider angryClose");
		Assert.Equal("open", Texture(face));

		Harness.Run("send rider playAlmostFall", "send rider whistle");
		Assert.True(rider.almostFall.isPlaying);
		Assert.True(rider.whistle1.isPlaying ^ rider.whistle2.isPlaying);
		Harness.Run("send rider almostFallStop", "send rider stopWhistle");
		Assert.False(rider.almostFall.isPlaying || rider.whistle1.isPlaying || rider.whistle2.isPlaying);
		Assert.Contains("rider (one-shot oooU) volume 0.2", Harness.Run("send rider playOooU", "show rider"));
		Assert.Contains("rider (one-shot ilikeit)\n", Harness.Run("send rider ilkeit", "show rider"));

		Harness.Begin("Menu");
		string biker = Harness.Run("load levelHUB", "wait 1", "send MainBody/biker angryOpen", "send MainBody/biker playAlmostFall", "frames 1", "show MainBody/biker");
		Assert.Contains("  face texture=angry\n  almostFall (sound almostFall)\n", biker);
	}

	[Fact]
	public void FameChartShowsFameNumbersFromTheScrollTargetAndScrolls()
	{
		Harness.Begin("warningSign");
		GameData.fame = 40;
		Assert.Contains("points text=\"40\"", Harness.Run("load fameChart", "show maxPanel"));
		Harness.Run("wait 1.05");
		Assert.Equal(0.05f, Scrolled(0.1f), 3);
		string chart = Harness.Run("wait 1", "show chartList");
		Assert.Equal(3f / 9f, ChartScroll(), 3);
		Assert.Contains("  rival3 at (0.0, -2.0, 0.0)\n    pos text=\"\"\n  rival4 at (0.0, -3.0, 0.0)\n    pos text=\"4\"", chart);
		Assert.Contains("  max at (0.0, -9.0, 0.0)\n    pos text=\"10\"", chart);
		float x = GameObject.Find("chartCamera").transform.position.x;
		Harness.Run("wait 5");
		Assert.Equal(x + 1f, GameObject.Find("chartCamera").transform.position.x, 3);
	}

	// The list scrolls to the row of the rank (rank / 9 of the list) in 2 s / rank: in 0.1 s it moves rank * rank / 180.
	[Theory]
	[InlineData(35, 4)]
	[InlineData(2, 9)]
	public void FameChartRanksAtTheFirstRivalWithFewerPoints(int fame, int rank)
	{
		Harness.Begin("warningSign");
		GameData.fame = fame;
		Harness.Run("load fameChart", "wait 1.05");
		Assert.Equal(rank * rank / 180f, Scrolled(0.1f), 3);
		Harness.Run("wait 2");
		Assert.Equal(rank / 9f, ChartScroll(), 3);
	}

	[Fact]
	public void ScreenHelpersTurnHideFitCountFadeAndShowTheProfile()
	{
		Harness.Begin("warningSign");
		Host.Add<CrystalSlimline>("crystal", null);
		actionsIfDroid droid = Host.Add<actionsIfDroid>("gameCenter", null);
		droid.changeText = Host.Add<SpriteText>("label", null);
		droid.to = "Google Play";
		UIStateToggleBtn paper = Host.Add<UIStateToggleBtn>("paper", null);
		paper.height = 3f;
		Host.Add<SpriteText>("text", paper.gameObject).Text = "[#ffff00]Musik an";
		paper.gameObject.AddComponent<stretcherToggle>().correction = 5;
		Host.Add<HUDFPS1>("fps", null);
		PackedSprite curtain = Host.Add<PackedSprite>("curtain", null);
		curtain.gameObject.AddComponent<fadeto>();
		GameData.fame = 12;
		GameData.gameScore = 4321;
		profile card = Host.Fill(Host.Add<profile>("profile", null));
		Harness.Run("frames 1");
		Assert.False(droid.gameObject.activeSelf);
		Assert.Equal("Google Play", droid.changeText.Text);
		Assert.Equal("12", card.famePoints.Text);
		Assert.Equal("[#ffff00]Game Score: [#ffffff]4,321 points", card.gameScore.Text);
		GameData.gameScore = 12345;
		card.setScore();
		Assert.Equal("[#ffff00]Game Score: [#ffffff]12,345 points", card.gameScore.Text);

		foreach (string o in new string[] { "LandscapeRight", "Portrait", "PortraitUpsideDown", "LandscapeLeft" })
			Assert.Contains("screen " + o + "\n", Harness.Run("orient " + o, "show"));
		Assert.Contains("screen LandscapeLeft\n", Harness.Run("orient FaceUp", "orient Unknown", "show"));

		Assert.Equal(0f, paper.width);
		GameData.languageSelected = "de";
		Assert.Contains("Width:8", Harness.Run("frames 1"));
		Assert.Equal(15f, paper.width);
		Assert.Equal(3f, paper.height);

		string shown = Harness.Run("wait 2", "show");
		Assert.Contains("curtain colour " + Color.black, shown);
		Assert.Contains("label \"60.00\"", shown);

		Harness.Begin("Menu");
		GameData.languageSelected = "de";
		string menu = Harness.Run("orient Portrait", "show");
		Assert.Contains("screen Portrait\n", menu);
		Assert.Contains("  openLeaderboards [UIButton NORMAL]\n    label text=\"Google Play\"", menu);
		Assert.Contains("  gameCenter (inactive)", menu);
		Assert.Equal(7f, GameObject.Find("toggleMusic").GetComponent<UIStateToggleBtn>().width);
		string level = Harness.Run("load levelHUB", "wait 2", "show");
		Assert.Contains("curtain colour " + Color.black, level);
		Assert.Contains("label \"60.00\"", level);
	}

	[Fact]
	public void PopupsShowTheirMessageOrAlertAndGoAwayAndPicturesTakeTheErrorPath()
	{
		Harness.Begin("warningSign");
		Notifications alert;
		messenger msg = Scenes.Popups(null, out alert);
		SimpleSprite icon = msg.GetComponentInChildren<SimpleSprite>();
		Harness.Run("frames 1");

		msg.message(1, "Hello");
		Assert.Contains("messenger (panel in)\n  text [UIActionBtn NORMAL \"Hello\"]\n  img texture=says", Harness.Run("wait 0.31", "show messenger"));
		Assert.Contains("messenger (panel out)", Harness.Run("wait 0.31", "show messenger"));
		msg.message(0, "Info");
		Assert.Equal("info", icon.texture.name);
		msg.message(2, "Other");
		Assert.Equal("info", icon.texture.name);

		alert.showAlertWithButtons("Exit Game", "Sure?", new string[] { "Yes", "No" }, alert, "Dismiss", "Pop");
		Assert.Contains("Notifications (panel in)\n  title text=\"Exit Game\"\n  text text=\"Sure?\"\n  btn1 [UIActionBtn NORMAL \"Yes\"]\n  btn2 [UIActionBtn NORMAL \"No\"]", Harness.Run("wait 0.31", "show Notifications"));
		Assert.Contains("Notifications (panel out)", Harness.Run("tap Notifications/btn1", "wait 0.31", "show Notifications"));

		Harness.Begin("Menu");
		Harness.Run("load levelHUB", "wait 1", "tap start", "wait 4", "enter FinishLine MainBody/max_Neck", "wait 10");
		GameData.debug = true;
		GameData.FBFriendsPlaying = new System.Collections.Generic.List<GameData.facebookFriend> { new GameData.facebookFriend("1234", "Ann") };
		Harness.Run("tap finishPanel/challenge", "wait 1.1");
		WWW.WaitAll(6000);
		Harness.Run("frames 2");
		Assert.Contains("DEBUG: error loading pic from FB", Harness.Output);
	}

	[Fact]
	public void NotificationsSetInTheInspectorTakeTheirTextsAndTitledHandlers()
	{
		Harness.Begin("warningSign");
		GameObject box = Host.Obj("Notifications", null);
		box.SetActive(false);
		box.AddComponent<UIPanel>();
		Notifications alert = box.AddComponent<Notifications>();
		alert.scriptWithMethodToInvoke = alert;
		alert.Title = "Rate";
		alert.Text = "Like it?";
		alert.btn1Title = "OK";
		alert.btn2Title = "Later";
		alert.methodToInvoke = "choose";
		alert.spriteTitle = Host.Add<SpriteText>("title", box);
		alert.spriteText = Host.Add<SpriteText>("text", box);
		alert.btn1 = Host.Add<UIActionBtn>("btn1", box);
		alert.btn2 = Host.Add<UIActionBtn>("btn2", box);
		box.SetActive(true);
		Assert.Equal("Rate|Like it?|OK|Later", alert.spriteTitle.Text + "|" + alert.spriteText.Text + "|" + alert.btn1.Text + "|" + alert.btn2.Text);
		Assert.Equal("choose(OK)", alert.btn1.methodToInvoke);
		Assert.Equal("choose(Later)", alert.btn2.methodToInvoke);
		Assert.Same(alert, alert.btn2.scriptWithMethodToInvoke);
	}

	[Fact]
	public void BikeKeepsItsCenterOfMassJumpsOncePerPressAndTurnsByKey()
	{
		Harness.Begin("bikePrototype");
		Rigidbody body = GameObject.Find("bike").rigidbody, wheel = GameObject.Find("BackWheel").rigidbody;
		body.centerOfMass = Vector3.zero;
		string jump = Harness.Run("hold w", "frames 3", "up w");
		Assert.Equal(new Vector3(0f, -0.5f, 0f), body.centerOfMass);
		Assert.Single(Regex.Matches(jump, "jump"));
		Assert.Equal(10f, body.velocity.y, 3);

		Harness.Run("hold RightArrow", "up RightArrow");
		Assert.Equal(-100f * Time.fixedDeltaTime, wheel.angularVelocity.z, 3);
		Harness.Run("hold LeftArrow", "up LeftArrow");
		Assert.Equal(0f, wheel.angularVelocity.z, 3);
		Assert.Contains("flip", Harness.Run("hold d", "up d"));
		Assert.Equal(-50f * Time.fixedDeltaTime, body.angularVelocity.z, 3);
		Harness.Run("hold a", "up a");
		Assert.Equal(0f, body.angularVelocity.z, 3);
	}

	[Fact]
	public void MeshMergerJoinsTheChildMeshesIntoOneSkinnedMesh()
	{
		Harness.Begin("bikePrototype");
		GameObject bike = GameObject.Find("model");
		Material paint = bike.transform.GetChild(0).renderer.sharedMaterial;
		Assert.Contains("model (skinned mesh 6 vertices, 2 triangles, 2 bones)\n    part0 (off)\n    part1 (off)\n", Harness.Run("show bike"));

		SkinnedMeshRenderer skin = bike.GetComponent<SkinnedMeshRenderer>();
		Mesh merged = skin.sharedMesh;
		Assert.Equal(new Vector3(1f, 1f, 0f), merged.vertices[4]);
		Assert.Equal(6, merged.normals.Length);
		Assert.Equal(new Vector2(1f, 0.5f), merged.uv[5]);
		Assert.Equal(new int[] { 0, 1, 2, 3, 4, 5 }, merged.triangles);
		Assert.Equal(new int[] { 0, 0, 0, 1, 1, 1 }, System.Array.ConvertAll(merged.boneWeights, w => w.boneIndex0));
		Assert.All(merged.boneWeights, w => Assert.Equal(1f, w.weight0));
		Assert.Equal(new Transform[] { bike.transform.GetChild(0), bike.transform.GetChild(1) }, skin.bones);
		Assert.False(bike.transform.GetChild(0).renderer.enabled || bike.transform.GetChild(1).renderer.enabled);
		Assert.Same(paint, skin.sharedMaterial);
	}

	static T Trigger<T>(string name) where T : Component
	{
		T script = Host.Add<T>(name, null);
		script.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		return script;
	}

	// Where the fame chart's list stands (0 at the first row, 1 at the last).
	static float ChartScroll()
	{
		return GameObject.Find("chartList").GetComponent<UIScrollList>().ScrollPosition;
	}

	// How far the fame chart's list moves in the given time.
	static float Scrolled(float seconds)
	{
		float from = ChartScroll();
		Harness.Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
		return ChartScroll() - from;
	}

	static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D(4, 4);
		t.name = name;
		return t;
	}

	static string Texture(GameObject go)
	{
		return go.renderer.sharedMaterial.mainTexture.name;
	}
}
