using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// A level played as a player reaches it: the menu first (it sets the game up), saved prefs changed there,
// then levelHUB for the level picked.
public static class Ride
{
	// "key=value": a float when it has a point, a string when it has a bar, else an int.
	public static levelLoad Level(string level, params string[] prefs)
	{
		Harness.Begin("Menu");
		foreach (string p in prefs)
		{
			string[] kv = p.Split('=');
			if (kv[1].Contains(".")) PlayerPrefs.SetFloat(kv[0], float.Parse(kv[1], System.Globalization.CultureInfo.InvariantCulture));
			else if (kv[1].Contains("|")) PlayerPrefs.SetString(kv[0], kv[1]);
			else PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
		}
		GameData.levelToLoad = level;
		Harness.Run("load levelHUB", "wait 1");
		return GameObject.Find("LevelLoader").GetComponent<levelLoad>();
	}

	// The start button, then the countdown: the level runs.
	public static string Start()
	{
		return Harness.Run("tap start", "wait 3.2");
	}

	// Saved tutorial flags with the given ones seen (the boards that pause or pay are not in the way).
	public static string Seen(params int[] flags)
	{
		int[] all = new int[20];
		foreach (int f in flags) all[f] = 1;
		return "tutorialFlags=" + string.Join("|", all);
	}

	public static string Text(string path)
	{
		return Host.Find(path).GetComponent<SpriteText>().Text;
	}

	public static scoreCount Score
	{
		get { return GameObject.Find("LevelLoader").GetComponent<scoreCount>(); }
	}
}

// J10, J11: the level's objectives and start, riding, flips and combos.
public class RideTests : System.IDisposable
{
	// No script threw on the way.
	public void Dispose()
	{
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ObjectivesCountTheLevelFileAndTheTimerRunsAfterTheCountdown()
	{
		levelLoad level = Ride.Level("level 2");
		Assert.Equal("[#ffffff]BEAT TIME: [#ffff40]0:45", Ride.Text("timeTrial"));
		Assert.Equal("[#ffffff]collect [#ffff40]3[#ffffff] helmets", Ride.Text("collectAllCoins"));
		Assert.Equal("[#ffffff]hit all [#ffff40]2[#ffffff] Targets", Ride.Text("allLandings"));
		Assert.Equal("level name\n[#ffa200]Sand Jumps[#ffffff]", Ride.Text("levelName"));
		Assert.Equal("Best Time\n0:00:00", Ride.Text("levelStart/bestTime"));
		Assert.StartsWith("[#f3b202]TIP:[#fffff] ", Ride.Text("tip"));
		Assert.Equal("0/3", Ride.Text("helmets"));
		Assert.Equal("0/2", Ride.Text("targets"));
		Assert.Equal(11, GameObject.Find("Level Objects").transform.childCount);
		foreach (UIRadioBtn badge in new UIRadioBtn[] { level.timeTrialBadge, level.collectAllCoinsBadge, level.allLandingsBadge, level.comboScoreBadge })
			Assert.Equal(1, badge.StateNum);
		Assert.True(level.levelStart.IsShowing && Host.Find("levelStart/start").activeSelf);
		Assert.True(Time.timeScale < 0.001f);

		Harness.Run("tap start", "wait 1");
		Assert.False(level.levelStart.IsShowing);
		Assert.True(level.counterAnim.IsPlaying("countdown") && level.max.rigidbody.isKinematic && level.startSound.isPlaying);
		Harness.Run("wait 2.2");
		Assert.True(level.startHorn.isPlaying);
		Harness.Run("wait 1.3");
		Assert.Equal("[#ffffff]0:01:50", Ride.Text("timer"));
		Assert.False(level.max.rigidbody.isKinematic);
		Assert.Equal(90f, level.gate.transform.localEulerAngles.y, 1);
		Harness.Run("wait 41");
		Assert.StartsWith("[#ffff00]0:42", Ride.Text("timer"));
		Harness.Run("wait 3");
		Assert.StartsWith("[#ff0000]0:45", Ride.Text("timer"));
	}

	// A custom level is found in, and read from, the custom list.
	[Fact]
	public void ACustomLevelIsReadFromTheCustomList()
	{
		Harness.Begin("Menu");
		Harness.Run("load levelSelect");
		File.WriteAllText(Path.Combine(Harness.DataFolder, "customLevels.txt"), "<customLevels>\n<level key =\"m1\" fame=\"0\" id=\"level 1\" levelname=\"My Ride\" status=\"pending\" course=\"beach\" highscore=\"0\" bestcombo=\"0\" besttime=\"180\" timetrial=\"0\" alllandings=\"0\" allcoins=\"0\" comboscore=\"0\" timetobeat=\"40\" scoretobeat=\"100\" />\n</customLevels>\n");
		GameData.Type = GameData.levelType.custom;
		GameData.levelToLoad = "level 1";
		Harness.Run("load levelHUB", "wait 1");
		Assert.Equal("level name\n[#ffa200]My Ride[#ffffff]", Ride.Text("levelName"));
	}

	[Fact]
	public void AJumpAndAHeldFlipBankFrontflipTimesSmIntoTheScore()
	{
		Ride.Level("level 1", "fullsm=0.2");
		Ride.Start();
		Harness.Run("press Button_D", "release Button_D", "press Button_F", "wait 0.9", "release Button_F");
		Assert.Equal("1x[#0cfd17]FRONTFLIP[#FFFFFF]x1000 \n[#FFFFFF][#08dd21]x1.2\n", Ride.Text("combo"));
		Harness.Run("wait 5");
		Assert.Equal(1200, Ride.Score.realScore);
		Assert.Equal("1,200", Ride.Text("Score_Text"));
		Assert.Equal("", Ride.Text("combo"));
	}

	// Landing on the rear wheel two frames before the front is perfect; two perfect landings in a row set the fire.
	[Fact]
	public void TwoPerfectLandingsInARowSetTheRiderOnFire()
	{
		levelLoad level = Ride.Level("level 1");
		Ride.Start();
		for (int i = 0; i < 2; i++) Harness.Run("press Button_D", "release Button_D", "press Button_F", "frames 34", "release Button_F", "wait 1.5");
		Assert.Equal("PERFECT!", Ride.Text("landing"));
		Assert.Contains("PERFECT LANDING[#FFFFFF]x1000", Ride.Text("combo"));
		Assert.Equal(1, Ride.Score.onFire);
		Assert.True(level.playerScript.onFireGO.activeSelf && level.playerScript.wheelsFire.emit);
		// A new trick on fire adds half its points once the fire lapses, to the score kept as to the one shown.
		Harness.Run("enter Target/object MainBody/max_Neck", "wait 10");
		Assert.Equal(0, Ride.Score.onFire);
		Assert.Equal(Ride.Score.realScore.ToString("#,##"), Ride.Text("Score_Text"));
	}

	[Fact]
	public void RidingSpeedsUpToTheCapBrakesWithASkidAndTheEngineFollows()
	{
		levelLoad level = Ride.Level("level 1");
		Ride.Start();
		Harness.Run("press Button_Arrow_F", "wait 3");
		Rigidbody bike = level.max.rigidbody;
		Assert.Equal(40f, bike.velocity.x, 1);
		AudioSource engine = Host.Find("MainBody/engine").audio;
		Assert.Equal(0.4f + 0.3f * level.playerScript.rpm / 1000f, engine.pitch, 3);
		Assert.InRange(Camera.main.transform.position.x, bike.position.x - 9f, bike.position.x - 8f);
		Harness.Run("release Button_Arrow_F", "press Button_Arrow_B", "frames 10", "release Button_Arrow_B");
		Assert.NotNull(GameObject.Find("skidmark(Clone)"));
		Assert.True(bike.velocity.x < 20f);
	}

	[Fact]
	public void AnEquippedTrickFillsItsBarWhenHeldAfterADoubleTapAndRewindsWhenLetGoEarly()
	{
		levelLoad level = Ride.Level("level 1", "activeTrick=2", "jumpCount=2", Ride.Seen(10));
		Ride.Start();
		string early = Harness.Run("press Button_D", "release Button_D", "frames 6", "press Button_D", "release Button_D", "frames 3",
			"press Button_D", "frames 40", "release Button_D");
		Assert.Contains("reset", early);
		Assert.Equal(0f, level.playerScript.acProgressBar.Value);
		Harness.Run("wait 3", "press Button_D", "release Button_D", "frames 6", "press Button_D", "release Button_D", "frames 3",
			"press Button_D", "frames 90", "release Button_D");
		Assert.Contains("NoHands[#FFFFFF]x15000", Ride.Text("combo"));
	}

	[Fact]
	public void AWheelieScoresAndMovesTheMeterOnAKeyboardDevice()
	{
		System.Environment.SetEnvironmentVariable("DEVICE_MODEL", "Sony Experia");
		try
		{
			levelLoad level = Ride.Level("level 1", "canDoWheelie=1");
			Ride.Start();
			Harness.Run("hold RightArrow", "frames 5", "hold a", "frames 110");
			Assert.Contains("x[#4edad9]WHEELIE[#FFFFFF]x10", Ride.Text("combo"));
			Assert.Contains("x[#FFee00]MAX WHEELIE[#FFFFFF]x200", Ride.Text("combo"));
			Assert.Equal(32, level.playerScript.wheelieCount);
			Assert.True(level.playerScript.wheelieCounterGraphic.activeSelf);
			Harness.Run("up a", "up RightArrow", "wait 4", "hold w", "frames 3", "up w", "hold d", "wait 0.9", "up d");
			Assert.Contains("FRONTFLIP", Ride.Text("combo"));
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("DEVICE_MODEL", null);
		}
	}

	// The rules addTrick and breakAirCombo keep: a second flip of one air doubles it, a third makes the dance of death,
	// mixed directions make the hangover (single) or udidwhat (on a double); flips of an earlier air stay apart.
	[Fact]
	public void FlipsMergeByTheComboRulesWithinOneAirAndAKilledComboIsDropped()
	{
		Ride.Level("level 1");
		scoreCount s = Ride.Score;
		Assert.Equal("DOUBLE FRONTFLIP:2500", Combo(s, "FRONTFLIP", "FRONTFLIP"));
		Assert.Equal("DOUBLE BACKFLIP:3500", Combo(s, "BACKFLIP", "BACKFLIP"));
		Assert.Equal("DANCE OF DEATH:7000", Combo(s, "FRONTFLIP", "FRONTFLIP", "FRONTFLIP"));
		Assert.Equal("DANCE OF DEATH:7000", Combo(s, "BACKFLIP", "BACKFLIP", "BACKFLIP"));
		Assert.Equal("HANGOVER:4000", Combo(s, "FRONTFLIP", "BACKFLIP"));
		Assert.Equal("HANGOVER:4000", Combo(s, "BACKFLIP", "FRONTFLIP"));
		Assert.Equal("UDIDWHAT?:8000", Combo(s, "FRONTFLIP", "FRONTFLIP", "BACKFLIP"));
		Assert.Equal("UDIDWHAT?:8000", Combo(s, "BACKFLIP", "BACKFLIP", "FRONTFLIP"));
		Assert.Equal("FRONTFLIPx2:1000", Combo(s, "FRONTFLIP", "landed", "FRONTFLIP"));
		Assert.Equal("FRONTFLIP:1000 DOUBLE FRONTFLIP:2500", Combo(s, "FRONTFLIP", "landed", "FRONTFLIP", "FRONTFLIP"));
		Assert.Equal("BACKFLIP:1000 HANGOVER:4000", Combo(s, "BACKFLIP", "landed", "BACKFLIP", "FRONTFLIP"));
		Assert.Equal("BACKFLIP:1000 FRONTFLIPx2:1000", Combo(s, "FRONTFLIP", "landed", "BACKFLIP", "FRONTFLIP"));

		Combo(s, "FRONTFLIP");
		s.kill();
		s.addTrick("BACKFLIP", 1000);
		s.sumCombosScore();
		Assert.Empty(s.comboList);
		Assert.Equal(0, s.realScore);
	}

	static string Combo(scoreCount s, params string[] tricks)
	{
		s.flushScore(0);
		foreach (string t in tricks)
			if (t == "landed") s.breakAirCombo();
			else s.addTrick(t, 1000);
		List<string> list = s.comboList.ConvertAll(t => t.name + (t.quantity > 1 ? "x" + t.quantity : "") + ":" + t.score);
		return string.Join(" ", list);
	}
}
