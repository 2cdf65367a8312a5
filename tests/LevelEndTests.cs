/*
 * Plays career and challenge levels through Ride and Harness commands such as enter, hit, press,
 * tilt and wait, then checks pickups, checkpoints, crashes, the finish panel and its saves, the
 * options, the saved button layout and challenge rewards. Played compares the saved
 * careerLevels.txt with the bundled copy line by line, so a finish test shows that only the played
 * level's line changed. The finish test starts a GameServer, gives its address to the game through
 * GAME_SERVER and clears and stops it in finally. Dispose fails any test after which a script has
 * reported an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using UnityEngine;
using Xunit;

// J3 in a level, J12-J16: pickups, checkpoints, crashes, the finish and its results, the options, challenge levels.
public class LevelEndTests : IDisposable
{
	// No script threw on the way.
	public void Dispose()
	{
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Added to enter and hit commands as the rider's body part; the leading space separates it
	/// from the target path, as in "enter Coin/object MainBody/max_Neck".
	/// </summary>
	const string Neck = " MainBody/max_Neck";

	static string[] Career()
	{
		return File.ReadAllText(Path.Combine(Harness.DataFolder, "careerLevels.txt")).Trim().Split('\n');
	}

	static string[] Bundled()
	{
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "careerLevels.txt")).Trim().Split('\n');
	}

	// Every line as bundled but the one of the level played.
	static string Played(string id)
	{
		string[] saved = Career(), bundled = Bundled();
		// Both files must have the same number of lines, so the line-by-line comparison below
		// lines up.
		Assert.Equal(bundled.Length, saved.Length);
		string line = null;
		for (int i = 0; i < saved.Length; i++)
			if (saved[i].Contains("id=\"" + id + "\"")) line = saved[i];
			else Assert.Equal(bundled[i].Trim(), saved[i].Trim());
		return line;
	}

	[Fact]
	public void PickupsJoinTheComboAndTheCheckpointAndTheDollarAreKept()
	{
		levelLoad level = Ride.Level("level 1");
		Ride.Start();
		// Neither star emitter is on before any pickup.
		Assert.False(level.helmetStars.emit || level.targetStars.emit);
		string took = Harness.Run("enter Coin/object" + Neck, "enter Target/object" + Neck, "enter CheckPoint" + Neck, "enter Dollar" + Neck);
		Assert.Equal(Vector3.zero, Host.Find("Coin/object/helmet").transform.localScale);
		Assert.Contains("HELMETS[#FFFFFF]x500", Ride.Text("combo"));
		Assert.Contains("TARGETS[#FFFFFF]x5000", Ride.Text("combo"));
		Assert.Equal("1/1", Ride.Text("helmets"));
		Assert.Equal("1/1", Ride.Text("targets"));
		Assert.True(level.helmetStars.emit && level.targetStars.emit);
		Assert.Contains("CheckPoint:\nPosition:", took);
		Assert.Equal(Color.green, Host.Find("CheckPoint/object/flag").renderer.material.color);
		Assert.False(Host.Find("Dollar/object").activeSelf);
		// Entering the same coin and dollar again counts neither twice: helmets stay 1/1 and one
		// dollar is held.
		Harness.Run("enter Coin/object" + Neck, "enter Dollar" + Neck);
		Assert.Equal("1/1", Ride.Text("helmets"));
		Assert.Equal(1, level.dollarsGot);
		Assert.Equal(1, GameData.dollarsToReceive);
	}

	[Fact]
	public void AHardHitCrashesAndTheRiderComesBackAtTheCheckpointWithItsScoreAndHelmets()
	{
		levelLoad level = Ride.Level("level 1");
		Ride.Start();
		// Holding forward over the 4 second wait carries the bike on, so the checkpoint and at are
		// taken further along the course.
		Harness.Run("press Button_Arrow_F", "enter Target/object" + Neck, "wait 4", "enter CheckPoint" + Neck);
		float at = level.max.position.x;
		Harness.Run("enter Coin/object" + Neck, "hit" + Neck + " ground", "release Button_Arrow_F");
		// The crash slows time to half speed until the rider is back.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("timesDied"));
		Assert.True(GameObject.Find("ragdoll(Clone)").transform.position.x > at);
		Assert.Equal(1, Ride.Score.killed);
		Harness.Run("wait 6");
		Assert.InRange(level.max.position.x, at - 1f, at);
		// Back at the checkpoint, the 5000 from the target taken before it is kept, while the coin
		// taken after it is counted as not collected and its helmet is shown again.
		Assert.Equal(5000, Ride.Score.realScore);
		Assert.Equal("0/1", Ride.Text("helmets"));
		Assert.Equal(Vector3.one, Host.Find("Coin/object/helmet").transform.localScale);
		Assert.Equal(1f, Time.timeScale);
	}

	// Soft hits and harmless parts do nothing; a Hammer or Spikes always crash, the helmet on the ceiling only from
	// another body; with no checkpoint the level restarts; a hard hit from a collider with no parent crashes too.
	[Fact]
	public void OnlyHardOrDeadlyHitsCrashAndWithoutACheckpointTheLevelRestarts()
	{
		levelLoad level = Ride.Level("level 1");
		Ride.Start();
		// Hitting the ground while standing still, and hitting Cube, cone and wall at speed, all
		// leave timesDied at 0.
		Harness.Run("hit" + Neck + " ground", "press Button_Arrow_F", "wait 1", "hit" + Neck + " Cube", "hit" + Neck + " cone", "hit" + Neck + " wall");
		Assert.Equal(0, PlayerPrefs.GetInt("timesDied"));
		Harness.Run("release Button_Arrow_F", "enter Coin/object" + Neck, "wait 4", "enter Spikes/object" + Neck, "wait 6");
		Assert.Equal(1, PlayerPrefs.GetInt("timesDied"));
		// With no checkpoint taken, the rider goes back to the start at (0, 0.5, 0), held
		// kinematic while the counter animation plays.
		Assert.Equal(new Vector3(0f, 0.5f, 0f), level.max.position);
		Assert.True(level.max.rigidbody.isKinematic && level.counterAnim.isPlaying);
		Assert.Equal(0, Ride.Score.realScore);
		Assert.Equal("0/1", Ride.Text("helmets"));
		Harness.Run("wait 4", "hit" + Neck + " Hammer/object/Hammer");
		Assert.Equal(2, PlayerPrefs.GetInt("timesDied"));
		// The helmet belongs to the bike's body: the ceiling hit by it is hit by MainBody, which is left out.
		Assert.Equal("HeadBumb\n", Harness.Run("wait 6", "hit Ceiling MainBody/max_Neck/ActiveHelmet 20"));
		Assert.Equal(2, PlayerPrefs.GetInt("timesDied"));
		// The boulder hit at speed is the existing comment's collider with no parent, and it
		// counts a third crash.
		Harness.Run("wait 4", "press Button_Arrow_F", "wait 1", "hit" + Neck + " boulder", "release Button_Arrow_F");
		Assert.Equal(3, PlayerPrefs.GetInt("timesDied"));
	}

	[Fact]
	public void CrossingTheFinishShowsTheResultsAwardsPostsAndSavesOnlyThisLevelsLine()
	{
		string server = GameServer.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		try { Finish(server); }
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
			GameServer.Stop();
		}
	}

	static void Finish(string server)
	{
		levelLoad level = Ride.Level("level 1", Ride.Seen(13));
		Ride.Start();
		ParticleEmitter award = level.award.GetComponent<ParticleEmitter>();
		Assert.False(award.emit);
		Harness.Run("enter Coin/object" + Neck, "enter Target/object" + Neck, "wait 4", "enter FinishLine" + Neck, "wait 0.5", "tap finishPanel/menu");
		// Tapping the menu while the score is still counting only shows this message, and Escape
		// loads no scene for three frames.
		Assert.Equal("Please wait for the score counting to complete", level.Messenger.GetComponentInChildren<UIActionBtn>().Text);
		Assert.DoesNotContain("scene:", Harness.Run("key Escape", "frames 3"));
		Harness.Run("wait 8");
		// The rest seconds are read after the counting; for 11 seconds the level score would be
		// 5500 / 11 + 300 = 800, and the division is on integers.
		int seconds = Ride.Score.roundedRestSeconds;
		// 5,500 is the target's 5000 plus the helmet's 500 from the combo.
		Assert.Equal("5,500", Ride.Text("finishPanel/score"));
		Assert.Equal((5500 / seconds + 300).ToString("#,##"), Ride.Text("finishPanel/levelScore"));
		Assert.Equal("[#00ff00]0:40", Ride.Text("timetobeat"));
		Assert.Equal("[#00ff00]1/1", Ride.Text("coinstocollect"));
		Assert.Equal("[#00ff00]1/1", Ride.Text("targetstoland"));
		Assert.Equal("[#00ff00]100", Ride.Text("combotoachieve"));
		Assert.True(Host.Find("finishPanel/bestTime").activeSelf && Host.Find("finishPanel/bestCombo").activeSelf);
		Assert.Equal(5, GameData.fame);
		Assert.True(award.emit);
		Assert.Equal(4 * 75, PlayerPrefs.GetInt("dollarsGot"));
		Assert.True(level.nextButton.activeSelf && level.restartButton.activeSelf);
		// Waits for the game's pending web requests, so the rank posted at the finish has reached
		// the server before it is asked.
		WWW.WaitAll(5000);
		FormUrlEncodedContent mine = new FormUrlEncodedContent(new Dictionary<string, string> { { "userID", GameData.UserID }, { "levelid", "level 1" } });
		// The server ranks this user first on level 1.
		Assert.Equal("1", new HttpClient().PostAsync(server + "/requestGlobalRank.php", mine).Result.Content.ReadAsStringAsync().Result);
		string line = Played("level 1");
		Assert.Contains("status=\"completed\"", line);
		// The saved besttime is the level's own bt value as text.
		Assert.Contains("bestcombo=\"5,500\" besttime=\"" + level.bt + "\" timetrial=\"1\" alllandings=\"1\" allcoins=\"1\" comboscore=\"1\"", line);
		// Next loads levelHUB with level 2 to load.
		Assert.Contains("scene: levelHUB", Harness.Run("tap next", "frames 3"));
		Assert.Equal("level 2", GameData.levelToLoad);
	}

	// Met objectives show green, missed ones orange; fame and awesomes come only the first time each is met.
	[Fact]
	public void ObjectivesMetOrMissedAndFameOnlyTheFirstTime()
	{
		levelLoad level = Ride.Level("level 1", Ride.Seen(13, 18));
		Ride.Start();
		// Taking no target and waiting 41 seconds misses both the landing objective and the 0:40
		// time to beat.
		Harness.Run("enter Coin/object" + Neck, "enter CheckPoint" + Neck, "wait 41", "enter FinishLine" + Neck, "wait 8");
		Assert.Equal("[#ff7200]0/1", Ride.Text("targetstoland"));
		Assert.Equal("[#ff7200]0:40", Ride.Text("timetobeat"));
		Assert.Equal("[#00ff00]1/1", Ride.Text("coinstocollect"));
		Assert.Equal(new int[] { 1, 1, 0 }, new int[] { CareerTests.Mark("finishPanel/allLandingsBadge"), CareerTests.Mark("finishPanel/timeTrialBadge"), CareerTests.Mark("finishPanel/collectAllBadge") });
		// The first finish gives fame 3, with timetrial and alllandings saved as 0.
		Assert.Equal(3, GameData.fame);
		Assert.Contains("timetrial=\"0\" alllandings=\"0\" allcoins=\"1\"", Played("level 1"));

		// Restart clears the checkpoint flag, the helmets and the score, and the checkpoint can be
		// taken again.
		Harness.Run("tap restart", "wait 4");
		Assert.Equal(Color.white, Host.Find("CheckPoint/object/flag").renderer.material.color);
		Assert.Equal("0/1", Ride.Text("helmets"));
		Assert.Equal("0", Ride.Text("finishPanel/score"));
		Assert.Contains("CheckPoint:", Harness.Run("enter CheckPoint" + Neck));
		Harness.Run("enter Coin/object" + Neck, "enter Target/object" + Neck, "wait 2", "enter FinishLine" + Neck, "wait 8");
		Assert.Equal("[#00ff00]1/1", Ride.Text("targetstoland"));
		// Meeting the rest on the second run raises fame only to 5 and pays dollars once.
		Assert.Equal(5, GameData.fame);
		Assert.Equal(4 * 75, GameData.dollarsGot);
		Assert.Contains("status=\"completed\"", Played("level 1"));
		Assert.Contains("alllandings=\"1\" allcoins=\"1\"", Played("level 1"));
	}

	[Fact]
	public void OptionsPauseTheLevelAndTheirTogglesAreSaved()
	{
		// activeTrick=2 is placed as a pref before the level loads.
		levelLoad level = Ride.Level("level 1", "activeTrick=2", Ride.Seen(10));
		Ride.Start();
		Harness.Run("key Menu", "wait 1");
		Assert.True(level.optionsPanel.IsShowing && Time.timeScale < 0.001f);
		Assert.Equal(LanguageModule.returnText(14), Ride.Text("tutPanel/text"));
		string time = Ride.Text("timer");
		Harness.Run("tap music", "tap sound", "tap trick", "wait 2");
		// The timer is unchanged over 2 seconds of paused play.
		Assert.Equal(time, Ride.Text("timer"));
		Assert.Equal(0, PlayerPrefs.GetInt("music") + PlayerPrefs.GetInt("sound"));
		Assert.False(Camera.main.audio.isPlaying);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(1, level.musicIcon.StateNum);
		Assert.Equal("[#cccccc]Disabled", Ride.Text("trickText"));
		string aa = "";
		// Each tap moves to the next antialiasing setting, and the fourth wraps back to none.
		for (int i = 0; i < 4; i++) aa += Harness.Run("tap antialiasing") + level.qual.Text + " ";
		Assert.Equal("AA2 AA4 AA8 NOAA ", aa);
		Harness.Run("tap trick", "tap resume", "wait 0.5");
		Assert.Equal("[#ffff00]NoHands", Ride.Text("trickText"));
		// Half a second after resume the level is still held; it runs at full speed one second
		// later.
		Assert.True(Time.timeScale < 0.001f);
		Harness.Run("wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(time, Ride.Text("timer"));
		// Escape first closes the options; the next Escape leaves for levelSelect.
		Harness.Run("key Menu", "wait 1", "key Escape", "wait 2");
		Assert.False(level.optionsPanel.IsShowing);
		Assert.Contains("scene: levelSelect", Harness.Run("key Escape", "frames 3"));
	}

	// Escape on the start panel, which holds the level still, loads the next scene at full speed.
	[Fact]
	public void EscapeBeforeTheStartLeavesForTheLevelSelectAtFullSpeed()
	{
		Ride.Level("level 1");
		Assert.True(Time.timeScale < 0.001f);
		Assert.Contains("scene: loader", Harness.Run("key Escape"));
		Assert.Equal(1f, Time.timeScale);
		// levelSelect follows three frames after the loader.
		Assert.Contains("scene: levelSelect", Harness.Run("frames 3"));
	}

	// The lock lets the buttons be dragged and saves the layout the next level starts with; the tilt toggle hides the
	// buttons tilting replaces and tilting then flips.
	[Fact]
	public void DraggedButtonsAreSavedForTheNextLevelAndTiltCanFlip()
	{
		Ride.Level("level 1");
		Ride.Start();
		// Only while the lock is open can Button_F be dragged; the tilt toggle then turns on
		// tilting before play resumes.
		Harness.Run("key Menu", "wait 1", "tap Button_Lock", "drag Button_F 100 50", "tap Button_Lock", "tap Button_Accel_toggle", "tap resume", "wait 1.5");
		Assert.False(Host.Find("Button_F").activeSelf || Host.Find("Button_B").activeSelf);
		// With tilting on, tilting to 0 -1 0 for a second gives a front flip.
		Harness.Run("press Button_D", "release Button_D", "tilt 0 -1 0", "wait 1", "tilt 0 0 0");
		Assert.Contains("FRONTFLIP", Ride.Text("combo"));
		Harness.Run("load levelHUB", "wait 1");
		// The next level starts with Button_F at its dragged place, and visible again.
		Assert.Equal(new Vector3(100f, 50f, 0f), Host.Find("Button_F").transform.localPosition);
		Assert.True(Host.Find("Button_F").activeSelf);
	}

	[Fact]
	public void AChallengeWonNeedsAllItsObjectivesAndPaysItsRewardOnce()
	{
		// fame=1 is placed as a pref before the challenge loads.
		Ride.Level("challenge 1", "fame=1", Ride.Seen(13));
		Ride.Start();
		Harness.Run("enter Coin/object" + Neck, "wait 2", "enter FinishLine" + Neck, "wait 16");
		Assert.False(Host.Find("Challenge(Clone)/won").activeSelf);
		Assert.Contains("status=\"pending\"", Played("challenge 1"));
		// Finishing with only the coin loses the challenge: it stays pending and pays nothing.
		Assert.Equal(0, GameData.dollarsGot);

		Harness.Run("tap restart", "wait 4", "enter Coin/object" + Neck, "enter Target/object" + Neck, "wait 2", "enter FinishLine" + Neck, "wait 16");
		Assert.False(Host.Find("Challenge(Clone)/lost").activeSelf);
		Assert.Contains("status=\"completed\"", Played("challenge 1"));
		Assert.Equal(1, PlayerPrefs.GetInt("ch1Complete"));
		int paid = GameData.dollarsGot;
		// Winning pays 200 plus 4 times 75.
		Assert.Equal(200 + 4 * 75, paid);

		Harness.Run("tap restart", "wait 4", "enter Coin/object" + Neck, "enter Target/object" + Neck, "wait 2", "enter FinishLine" + Neck, "wait 16");
		// Winning again pays nothing more.
		Assert.Equal(paid, GameData.dollarsGot);
	}
}
