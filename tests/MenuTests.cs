/*
 * Drives the main menu scene through Harness: Begin opens a scene with the given key=value prefs,
 * Run plays commands such as tap, wait, key, send, load and frames and returns what they log, and
 * Host.Find reaches objects by path. The helpers below read a control's text, whether a panel is
 * showing, a sprite's state, whether an animation plays, and build a saved date. The tests cover
 * first-run seeding, saved settings, navigation, one-time rewards, the daily pot and the Facebook
 * buttons. The Facebook test feeds its account through environment variables and clears them in
 * finally.
 */
using System;
using UnityEngine;
using Xunit;

// J2–J6, J20: the main menu, its options, navigation, rewards, daily pot and Facebook connection.
public class MenuTests
{
	/// <summary>
	/// Twenty zeros joined by bars, "0|0|…|0", the same value the first-run test expects to be
	/// saved, so every tutorial counts as unseen.
	/// </summary>
	static readonly string Flags = "tutorialFlags=" + string.Join("|", new int[20]);

	/// <summary>
	/// Uses the SpriteText when the object has one and otherwise the AutoSpriteControlBase text, so
	/// a path with neither throws.
	/// </summary>
	internal static string Text(string path)
	{
		GameObject go = Host.Find(path);
		SpriteText t = go.GetComponent<SpriteText>();
		return t != null ? t.Text : go.GetComponent<AutoSpriteControlBase>().Text;
	}

	internal static bool In(string path)
	{
		// The object at the path must carry a UIPanelBase, or the call fails instead of returning
		// false.
		return Host.Find(path).GetComponent<UIPanelBase>().IsShowing;
	}

	/// <summary>
	/// For the music and sound toggles, 0 means on and 1 means off, as the first-run and
	/// saved-prefs tests show.
	/// </summary>
	static int State(string path)
	{
		return Host.Find(path).GetComponent<AutoSpriteBase>().StateNum;
	}

	static bool Playing(string path)
	{
		return Host.Find(path).animation.isPlaying;
	}

	static string Day(int daysAgo, int yearsAgo = 0)
	{
		// The lastdate pref is DateTime.ToBinary of now moved back as a long in text form: Day(1)
		// is this time yesterday and Day(0, 1) this moment a year ago. The pot tests read it back
		// with long.Parse and FromBinary.
		return "lastdate=" + DateTime.Now.AddYears(-yearsAgo).AddDays(-daysAgo).ToBinary();
	}

	[Fact]
	public void FirstRunInitsANewUserAndSavesTheDefaults()
	{
		Harness.Begin("Menu");
		// No prefs were passed, so the menu takes the new-user path and writes the defaults
		// checked below.
		Assert.Contains("Init New User", Harness.Output);
		Assert.Contains("Burstly: showADBanner", Harness.Output);
		// newUser is set to 1 once the defaults are saved, and later tests pass newUser=1 so that
		// nothing is seeded over their prefs.
		Assert.Equal(1, PlayerPrefs.GetInt("newUser"));
		Assert.Equal(0, PlayerPrefs.GetInt("dollarsGot"));
		Assert.Equal(string.Join("|", new int[20]), PlayerPrefs.GetString("tutorialFlags"));
		Assert.Equal(5, PlayerPrefs.GetInt("RandomStrangers"));
		// Buttons are shown or hidden through their scale, so a scale of one means visible and
		// zero means hidden.
		Assert.Equal(Vector3.one, Host.Find("fbconnect").transform.localScale);
		Assert.Equal(Vector3.zero, Host.Find("fblogout").transform.localScale);
		Assert.Equal(0, State("toggleMusic") + State("toggleSFX"));
		// menu1 only comes in after about two seconds, so the panel and the rebNot badge are
		// checked after that wait.
		Harness.Run("wait 2.1");
		Assert.True(In("menu1"));
		Assert.Equal("1", Text("rebNot"));
	}

	[Fact]
	public void ALaterRunLoadsTheSavedStateAndSeedsNothingAgain()
	{
		// Flags is passed as a bar-joined string, and RandomsSetup=1 keeps the saved
		// RandomStrangers value of 2 from being reset to 5.
		Harness.Begin("Menu", "newUser=1", "dollarsGot=700", "fame=12", "gamescore=4500", "music=0", "sound=1", "RandomsSetup=1", "RandomStrangers=2", Flags);
		Assert.DoesNotContain("Init New User", Harness.Output);
		Assert.Equal("700", Text("userMoney"));
		Assert.Equal("12", Text("famePoints"));
		// The score is shown with a thousands separator inside colour tags, so 4500 becomes 4,500.
		Assert.Equal("[#ffff00]Game Score: [#ffffff]4,500 points", Text("gameScore"));
		// music=0 gives the music toggle state 1 and keeps the camera's music from playing, while
		// sound=1 leaves the sound toggle at 0.
		Assert.Equal(1, State("toggleMusic"));
		Assert.Equal(0, State("toggleSFX"));
		Assert.False(Camera.main.audio.isPlaying);
		Assert.Equal(2, PlayerPrefs.GetInt("RandomStrangers"));
	}

	[Fact]
	public void MusicAndSoundTogglesFlipStateIconAndVolumeAndAreSaved()
	{
		Harness.Begin("Menu");
		AudioSource music = Camera.main.audio;
		Assert.True(music.isPlaying);
		// The options panel is opened first so the two toggles receive the taps.
		Harness.Run("tap openOptions", "tap toggleMusic", "tap toggleSFX");
		Assert.False(music.isPlaying);
		// Turning sound off mutes through the global AudioListener.volume rather than one source,
		// and turning it back on restores 1.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(2, State("toggleMusic") + State("toggleSFX"));
		// Each toggle saves at once: 0 for both when off, 1 each (a sum of 2) when on.
		Assert.Equal(0, PlayerPrefs.GetInt("music") + PlayerPrefs.GetInt("sound"));
		Harness.Run("tap toggleMusic", "tap toggleSFX");
		Assert.True(music.isPlaying);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(0, State("toggleMusic") + State("toggleSFX"));
		Assert.Equal(2, PlayerPrefs.GetInt("music") + PlayerPrefs.GetInt("sound"));
	}

	[Fact]
	public void ButtonsAndEscapeMoveBetweenViewsPanelsAndScenes()
	{
		Harness.Begin("Menu");
		// morePress slides the camera from -4.5 to 13 in under 2.5 seconds, and Escape from that
		// view slides it back.
		Harness.Run("tap morePress", "wait 2.5");
		Assert.Equal(13f, Camera.main.transform.position.x);
		Harness.Run("key Escape", "wait 2.5");
		Assert.Equal(-4.5f, Camera.main.transform.position.x);
		// Escape on the main view asks to exit: btn2 dismisses the dialog and btn1 quits.
		Harness.Run("key Escape", "wait 0.5");
		Assert.True(In("Notifications"));
		Assert.Equal("Exit Game", Text("Notifications/title"));
		Harness.Run("tap Notifications/btn2", "wait 0.5");
		Assert.False(In("Notifications"));
		// RunAll reads commands one per line from the reader. The Quit log shows that btn1
		// confirms the exit, and the options tap after it leaves that panel out.
		Host.RunAll(new System.IO.StringReader("key Escape\ntap Notifications/btn1\ntap openOptions\nwait 0.5"));
		Assert.Contains("Quit", Harness.Output);
		Assert.False(In("options"));
		// No button of the menu brings the game type panel in (PlayTypeSelect goes straight to the career).
		Harness.Run("tap openOptions", "tap openEULA", "send gameTypeSelect BringIn", "tap customSelect", "wait 0.5");
		Assert.True(In("options") && In("eulaPanel") && In("customLevelSelect") && In("tutPanel"));
		Assert.False(In("gameTypeSelect"));
		// Each link tap logs an OpenURL line, and all three are gathered from one Run.
		string links = Harness.Run("tap linkEULA", "tap linkPolicy", "tap linkTerms");
		Assert.Contains("OpenURL: http://legal.publisher.example/legalapp/mobileeula/US/en/OTHER/", links);
		Assert.Contains("OpenURL: http://legal.publisher.example/legalapp/WEBPRIVACY/US/en/PC/", links);
		Assert.Contains("OpenURL: http://legal.publisher.example/legalapp/WEBTERMS/US/en/PC/", links);
		// The two return buttons send the menu back to menu1 and leave both selection panels out.
		Harness.Run("tap customReturn", "tap PlayTypeReturn", "wait 0.5");
		Assert.True(In("menu1") && !In("gameTypeSelect") && !In("customLevelSelect"));
		Assert.Contains("scene: editorHUB", Harness.Run("tap editor", "frames 1"));
		// The career path passes through the loader scene before levelSelect, and (.|\n)* lets the
		// pattern span the log lines between them.
		string career = Harness.Run("load Menu", "tap PlayTypeSelect", "frames 3");
		Assert.Matches("scene: loader\n(.|\n)*scene: levelSelect\n", career);
	}

	[Fact]
	public void AwardPanelCountsTheMultipliedAwardUpAndTheMenuShowsTheTotal()
	{
		Harness.Begin("Menu");
		// Rating opens the store page and brings in the award panel with 200.
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.zalrizo.maxawesome.android.rowgplay", Harness.Run("tap rateUs", "wait 0.5"));
		Assert.True(In("awardPanel"));
		Assert.Equal("200", Text("awesomeText"));
		// After two seconds the award has been counted into the money shown.
		Harness.Run("wait 2");
		Assert.Equal("200", Text("userMoney"));
		// send calls awardMoney on the panel with 100. The panel shows 200 with an X2 tag, and the
		// total goes from 200 to 400 and is saved.
		Harness.Run("send awardPanel awardMoney 100", "wait 6");
		Assert.Equal("200[#f6d000]X2", Text("awesomeText"));
		Assert.Equal("400", Text("userMoney"));
		Assert.Equal(400, PlayerPrefs.GetInt("dollarsGot"));
		// The banner hides the logo, and closing the banner brings the logo back.
		Harness.Run("tap rebNot", "wait 0.5");
		Assert.True(In("ballilandBanner"));
		Assert.False(In("logo"));
		Assert.Contains("OpenURL: market://details?id=com.obveno.balliland", Harness.Run("tap gotoStore", "tap closeBanner", "wait 0.5"));
		Assert.True(In("logo"));
		Assert.Contains("Burstly: showOffers", Harness.Run("tap openOfferWall"));
	}

	[Fact]
	public void OneTimeRewardsArePaidOnlyOnce()
	{
		Harness.Begin("Menu");
		// Every reward is triggered twice (two taps and, below, two install callbacks), yet the
		// total is 900 and each of the three flags is 1, so a repeat pays nothing.
		Harness.Run("tap rateUs", "tap rateUs", "tap maxCharacter");
		Assert.True(Playing("maxCharacter"));
		Harness.Run("tap maxCharacter");
		BurstlyManager.ballilandInstalled();
		BurstlyManager.ballilandInstalled();
		Harness.Run("wait 5");
		Assert.Equal(900, PlayerPrefs.GetInt("dollarsGot"));
		Assert.Equal(3, PlayerPrefs.GetInt("UserHasRated") + PlayerPrefs.GetInt("touchedMax") + PlayerPrefs.GetInt("ballilandShow"));
	}

	[Fact]
	public void NextDayShowsThePotToItsDayAndCollectPaysSavesAndRestarts()
	{
		// With potNum 3 and a last date of yesterday, the pot shows before the menu, and only the
		// panels for days 1 to 3 play.
		Harness.Begin("Menu", "shouldShowPot=1", "potNum=3", Day(1));
		Harness.Run("wait 0.5");
		Assert.True(In("awesomePot"));
		Assert.False(In("menu1"));
		Assert.True(Playing("awesomePanel1") && Playing("awesomePanel3"));
		Assert.False(Playing("awesomePanel4"));
		// Collect is tapped twice but pays 300 only once. It saves potNum 1 and stamps today's
		// date, then shows the login panel.
		Harness.Run("tap collectpot", "tap collectpot", "wait 0.5");
		Assert.Equal(300, PlayerPrefs.GetInt("dollarsGot"));
		Assert.Equal(1, PlayerPrefs.GetInt("potNum"));
		Assert.Equal(DateTime.Now.Date, DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("lastdate"))).Date);
		Assert.True(In("loginPanel"));
		Harness.Run("tap closeLogin", "wait 0.5");
		Assert.True(In("menu1"));
		Assert.True(In("tutPanel"));
		// After login is closed, the tutorial panel opens on text 1, because Begin passed no
		// tutorial flags.
		Assert.Equal(LanguageModule.returnText(1), Text("tutText"));
	}

	[Fact]
	public void PotDayFollowsTheSavedDate()
	{
		// A last date of today means the pot was already shown, so the menu opens directly.
		Harness.Begin("Menu", "shouldShowPot=1", "potNum=4", Day(0));
		Harness.Run("wait 0.5");
		Assert.True(In("menu1"));
		Assert.False(In("awesomePot"));
		// A three-day gap restarts the pot at day 1, so only the first panel plays.
		Harness.Begin("Menu", "shouldShowPot=1", "potNum=4", Day(3));
		Harness.Run("wait 0.5");
		Assert.True(Playing("awesomePanel1"));
		Assert.False(Playing("awesomePanel2"));
		// awesomerPot also saves the day and the date, here moving potNum to 2.
		Harness.Run("tap awesomerPot");
		Assert.Equal(2, PlayerPrefs.GetInt("potNum"));
		Assert.Equal(DateTime.Now.Date, DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("lastdate"))).Date);
		// With no potNum and no lastdate, the pot still shows, starting at day 1.
		Harness.Begin("Menu", "shouldShowPot=1");
		Harness.Run("wait 0.5");
		Assert.True(In("awesomePot") && Playing("awesomePanel1"));
		Assert.False(Playing("awesomePanel2"));
		// The same day or the next one a year back is a gap: the pot starts again.
		foreach (string yearAgo in new string[] { Day(0, 1), Day(1, 1) })
		{
			Harness.Begin("Menu", "shouldShowPot=1", "potNum=4", yearAgo);
			Harness.Run("wait 0.5");
			Assert.True(In("awesomePot") && Playing("awesomePanel1"));
			Assert.False(Playing("awesomePanel2"));
		}
		// potNum 5 hides awesomerPot, collect then pays 1200, and dontShowLogin=1 skips the login
		// panel after it.
		Harness.Begin("Menu", "shouldShowPot=1", "potNum=5", "dontShowLogin=1", Day(1));
		Assert.Equal(Vector3.zero, Host.Find("awesomerPot").transform.localScale);
		Harness.Run("tap collectpot", "wait 0.5");
		Assert.Equal(1200, PlayerPrefs.GetInt("dollarsGot"));
		Assert.True(In("menu1"));
		Assert.False(In("loginPanel"));
	}

	[Fact]
	public void FacebookConnectSavesTheUserSwapsTheButtonsAndPaysTheBonusOnce()
	{
		Harness.Begin("Menu");
		// Without FB_ID set, connecting gets no session and saves no fbid.
		Harness.Run("tap fbconnect", "frames 5");
		Assert.False(FacebookAndroid.isSessionValid());
		Assert.Equal("", PlayerPrefs.GetString("fbid"));
		// No FB_EMAIL: the account gives no email, as when that permission is declined.
		Environment.SetEnvironmentVariable("FB_ID", "1001");
		Environment.SetEnvironmentVariable("FB_NAME", "Ann Rider");
		// Friends are "id:name:flag" entries joined by commas. Flag 1 counts as playing, and flag
		// 0 or a missing flag counts as not playing, so this list gives one playing friend and two
		// who are not.
		Environment.SetEnvironmentVariable("FB_FRIENDS", "7:Bob:1,8:Cy:0,9:Dee");
		try
		{
			Harness.Run("tap fbconnect", "frames 5");
			Assert.Equal("1001", PlayerPrefs.GetString("fbid"));
			// Only the first word of the account name is saved.
			Assert.Equal("Ann", PlayerPrefs.GetString("name"));
			Assert.Single(GameData.FBFriendsPlaying);
			Assert.Equal(2, GameData.FBFriendsNotPlaying.Count);
			Assert.Equal(Vector3.zero, Host.Find("fbconnect").transform.localScale);
			Assert.Equal(Vector3.one, Host.Find("fblogout").transform.localScale);
			// The bonus is paid after the waits and a menu reload: 200 goes into dollarsGot and
			// FBBonus becomes 1, while the buttons stay swapped.
			Harness.Run("wait 8", "load Menu", "wait 5");
			Assert.Equal(200, PlayerPrefs.GetInt("dollarsGot"));
			Assert.Equal(1, PlayerPrefs.GetInt("FBBonus"));
			Assert.Equal(Vector3.zero, Host.Find("fbconnect").transform.localScale);
			// Logging out ends the session and swaps the two buttons back.
			Harness.Run("tap fblogout");
			Assert.False(FacebookAndroid.isSessionValid());
			Assert.Equal(Vector3.one, Host.Find("fbconnect").transform.localScale);
			Assert.Equal(Vector3.zero, Host.Find("fblogout").transform.localScale);
		}
		finally
		{
			// Cleared in finally so later tests start without this account even when an assertion
			// fails.
			Environment.SetEnvironmentVariable("FB_ID", null);
			Environment.SetEnvironmentVariable("FB_NAME", null);
			Environment.SetEnvironmentVariable("FB_FRIENDS", null);
		}
	}
}
