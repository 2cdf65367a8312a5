/*
 * Plays friend challenges, menu notifications and the friends leaderboard against an HTTP game
 * server started in-process, using the same Harness commands as the other tests. Online wraps each
 * test: it starts the server, points the game at it through GAME_SERVER, runs the body, fails on
 * any logged engine error, and in finally clears the settings and stops the server. Player signs
 * an account in from environment settings and opens the menu. Race loads level 1 and rides it to
 * the finish. Reply lets pending requests settle. Post calls server pages directly to seed
 * challenges or inspect them.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

// J17-J19 against the server stand-in: friend challenges in a level and from the level select, menu challenges and
// notifications, the friends leaderboard.
public class OnlineTests
{
	/// <summary>
	/// The enter command takes a trigger path and then the path of the object entering it, and this
	/// leading space separates the two.
	/// </summary>
	const string Neck = " MainBody/max_Neck";
	// Every tutorial seen (15 and 17 at their last steps), so no board stops a ride.
	const string Seen = "tutorialFlags=1|1|1|1|1|1|1|1|1|1|1|1|1|1|1|3|1|5|1|1";
	/// <summary>
	/// Base address from GameServer.Start. Post builds page addresses from it, so it is only
	/// meaningful inside Online.
	/// </summary>
	static string server;

	// The server started in-process; the server and Facebook settings cleared afterwards whatever happened.
	static void Online(Action test)
	{
		server = GameServer.Start(0);
		// The game reads its server address from this variable, so it must be set before any scene
		// starts.
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		try
		{
			test();
			// Checked inside the try so a script error fails the test while the cleanup still
			// runs.
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			// Also clears the account variables that Player sets, so the next test starts with no
			// account.
			foreach (string name in new string[] { "GAME_SERVER", "FB_ID", "FB_NAME", "FB_FRIENDS" }) Environment.SetEnvironmentVariable(name, null);
			GameServer.Stop();
		}
	}

	// The Facebook account of the settings (the last one signed out), in the menu of a fresh data folder with these
	// prefs (a returning player).
	static void Player(string id, string name, string friends, params string[] prefs)
	{
		FacebookAndroid.logout();
		Environment.SetEnvironmentVariable("FB_ID", id);
		Environment.SetEnvironmentVariable("FB_NAME", name);
		Environment.SetEnvironmentVariable("FB_FRIENDS", friends);
		// newUser=1 is added so the menu treats these prefs as a returning player's and seeds no
		// defaults over them.
		string[] all = new string[prefs.Length + 1];
		prefs.CopyTo(all, 0);
		all[prefs.Length] = "newUser=1";
		Harness.Begin("Menu", all);
		// Lets the requests made as the menu starts (sign-in, challenge checks) finish before the
		// test goes on.
		Reply();
	}

	// Frames once the server's replies are in (twice: a reply may send the next request).
	static void Reply()
	{
		// Each WaitAll lets pending requests finish, and the two frames after it let scripts
		// handle the replies. A reply handled in the first round may start a request that the
		// second round collects, but a chain three requests deep would need another round.
		WWW.WaitAll(5000);
		Harness.Run("frames 2");
		WWW.WaitAll(5000);
		Harness.Run("frames 2");
	}

	// Level 1 loaded (its challenges listed), the commands before the start, then a ride taking the helmet and the
	// target and crossing the finish <seconds> after the gate opens.
	static levelLoad Race(float seconds, params string[] before)
	{
		// The level is chosen through GameData before levelHUB loads, and levelHUB reads it when
		// it starts.
		GameData.levelToLoad = "level 1";
		Harness.Run("load levelHUB", "wait 1");
		Reply();
		// Commands such as accepting a listed challenge run here, while the level start panel is
		// still up.
		Harness.Run(before);
		// The 3.2-second wait covers the countdown. The helmet and the target are then taken at
		// once, and the finish comes after seconds. Race(2) therefore finishes about two seconds
		// sooner than Race(4), which is how the second player beats the first.
		Harness.Run("tap start", "wait 3.2", "enter Coin/object" + Neck, "enter Target/object" + Neck, "wait " + seconds, "enter FinishLine" + Neck, "frames 2");
		return GameObject.Find("LevelLoader").GetComponent<levelLoad>();
	}

	static string Post(string page, string form)
	{
		StringContent body = new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded");
		// Sends the form as urlencoded text and blocks on Result for the reply body, so the test
		// waits for the server.
		return new HttpClient().PostAsync(server + "/" + page, body).Result.Content.ReadAsStringAsync().Result;
	}

	static string Text(string path)
	{
		Component c = Host.Find(path).GetComponent<SpriteText>();
		return c != null ? ((SpriteText)c).Text : Host.Find(path).GetComponent<AutoSpriteControlBase>().Text;
	}

	[Fact]
	public void AChallengeSentFromAFinishedLevelIsRacedWonAndReturnedByTheFriend()
	{
		Online(delegate
		{
			// The second friend's flag 0 puts that friend on the not-playing list. demoChallenge=1
			// stops the demo challenge from being inserted, which the badge test shows happening
			// when the pref is absent.
			Player("ann", "Ann A", "bob:Bob B:1,cid:Cid C:0", Seen, "demoChallenge=1");
			Harness.Run("tap fbconnect");
			Reply();
			levelLoad ann = Race(4);
			Harness.Run("wait 10", "tap finishPanel/challenge", "wait 1");
			Assert.True(ann.fbpanel.IsShowing);
			Assert.Equal("Bob B", Text("playingList/0/name"));
			Assert.Equal("Cid C", Text("notPlayingList/0/name"));
			// The first tap only turns the button into a "sure?" prompt, and the second tap sends
			// the challenge.
			Harness.Run("tap playingList/0/chalenge_btn");
			Assert.Equal("sure?", Text("playingList/0/chalenge_btn"));
			int money = GameData.dollarsGot;
			Harness.Run("tap playingList/0/chalenge_btn");
			Reply();
			Assert.Equal("Your challenge has been sent to your friend.", Text("messenger/text"));
			// Sending a challenge pays 20.
			Assert.Equal(money + 20, GameData.dollarsGot);
			Assert.Equal("Notify Friend", Text("Notifications/title"));
			string yes = Harness.Run("tap Notifications/btn1", "frames 3");
			// Agreeing to notify asks for publish permissions and then opens a feed dialog.
			Assert.Contains("granted publish_actions,publish_stream", yes);
			Assert.Contains("showDialog feed", yes);
			// Commas are removed from the best score so it matches the challenge list text of the
			// next player.
			string score = ann.bs.Replace(",", "");

			// The fbid and name prefs sign this player in without a connect tap, and the friends
			// list makes the first player a playing friend.
			Player("bob", "Bob B", "ann:Ann A:1", Seen, "demoChallenge=1", "fbid=bob", "name=Bob");
			levelLoad bob = Race(2);
			Assert.Equal("Ann", Text("ChallengesList/0/name"));
			Assert.Equal(score, Text("ChallengesList/0/score"));
			// friendBoard has slid on screen, to the right of x -266, to show the outcome.
			Assert.True(bob.friendBoard.position.x > -266f);
			Assert.Equal("Friend's Challenge Won!", bob.friendOutcomeTitle.Text);
			Assert.Equal(1, PlayerPrefs.GetInt("challengesWon"));
			money = GameData.dollarsGot;
			// Returning the challenge pays 60 and sends it back, so afterwards the second player
			// has no open challenges and the first has one from "bob".
			Harness.Run("tap return", "wait 1");
			Reply();
			Assert.Equal(money + 60, GameData.dollarsGot);
			Assert.True(bob.finishPanel.IsShowing);
			Assert.Equal("Notify Friend", Text("Notifications/title"));
			Assert.Equal("<challenges></challenges>", Post("checkAllChallenges.php", "fbid=bob"));
			Assert.Contains("chalengie=\"bob\"", Post("checkAllChallenges.php", "fbid=ann"));
		});
	}

	// Lost: no reward; won against a friend and kept: 40 and no return; won against Dad: 60 after 3 s.
	[Fact]
	public void LostWonAndKeptAndDadsChallengePay0And40And60()
	{
		Online(delegate
		{
			// Two challenges for "bob": a score of 999999 cannot be beaten and a score of 10 can.
			// The first, listed first, is the one raced when nothing is accepted.
			Post("postChallenge.php", "fbid=ann&levelid=level 1&time=30&name=Ann&score=999999&ch2=bob");
			Post("postChallenge.php", "fbid=cid&levelid=level 1&time=30&name=Cid&score=10&ch2=bob");
			Player("bob", "Bob B", "", Seen, "fbid=bob", "name=Bob");
			levelLoad bob = Race(2);
			Assert.Equal("[#ff0000]Friend's Challenge Lost!", bob.friendOutcomeTitle.Text);
			Assert.Equal("Reward: 0", bob.rewardOutcome.Text);
			// No return button after a loss, and waiting brings the finish panel without any pay.
			Assert.False(bob.returnChallenge.activeSelf);
			int money = GameData.dollarsGot;
			Harness.Run("wait 4");
			Assert.True(bob.finishPanel.IsShowing);
			Assert.Equal(money, GameData.dollarsGot);
			Assert.Equal(0, PlayerPrefs.GetInt("challengesWon"));
			// This player has no session, because Player logged out and no connect was tapped, so
			// the challenge button asks for a sign-in.
			Harness.Run("tap finishPanel/challenge", "wait 1");
			Assert.StartsWith("You have to be logged in to facebook", Text("messenger/text"));
			Harness.Run("tap challengeDemo", "wait 7", "tap notPlaying");
			// The demo friends panel fills both lists with 50 entries. After the notPlaying tap,
			// the not-playing list is shown and the playing list is scaled to zero on x.
			Assert.Equal(50, bob.control2.Count);
			Assert.Equal(50, bob.control.Count);
			Assert.Equal(Vector3.one, bob.control.transform.localScale);
			Assert.Equal(0f, bob.control2.transform.localScale.x);

			Harness.Run("wait 10");
			// Accepting the second row races the score of 10, which Race(2) beats.
			bob = Race(2, "tap ChallengesList/1/accepted");
			Assert.Equal("Friend's Challenge Won!", bob.friendOutcomeTitle.Text);
			money = GameData.dollarsGot;
			// Keeping the win pays 40, counts a won challenge and removes the challenge from both
			// sides, so neither player's list names the other.
			Harness.Run("tap keep");
			Reply();
			Assert.Equal(money + 40, GameData.dollarsGot);
			Assert.Equal(1, PlayerPrefs.GetInt("challengesWon"));
			Assert.DoesNotContain("chalengie=\"bob\"", Post("checkAllChallenges.php", "fbid=cid"));
			Assert.DoesNotContain("chalengie=\"cid\"", Post("checkAllChallenges.php", "fbid=bob"));

			Harness.Run("wait 10");
			// With that challenge gone, the second row is the inserted Dad challenge.
			bob = Race(2, "tap ChallengesList/1/accepted");
			Assert.Equal("Dad", Text("ChallengesList/1/name"));
			Assert.Equal("Dad's Challenge Won!", bob.friendOutcomeTitle.Text);
			Assert.False(bob.returnChallenge.activeSelf);
			money = GameData.dollarsGot;
			// Dad's 60 arrives about three seconds after the finish: nothing at 2.5 seconds, paid
			// by 3.5. challengesWon stays 1, so this win is not counted.
			Harness.Run("wait 2.5");
			Assert.Equal(money, GameData.dollarsGot);
			Harness.Run("wait 1");
			Assert.Equal(money + 60, GameData.dollarsGot);
			Assert.Equal(1, PlayerPrefs.GetInt("challengesWon"));
		});
	}

	// The random player is the only other one known; five a day (here one left); the friend already challenged answers present.
	[Fact]
	public void RandomStrangersRunOutAndASecondChallengeToTheSameFriendIsRefused()
	{
		Online(delegate
		{
			// Registers "bob" on the server, which makes it the only other player a random
			// challenge can reach.
			Post("adduser.php", "fbid=bob&name=Bob B");
			// RandomsSetup=1 keeps the saved allowance of one stranger instead of the seeded five.
			Player("ann", "Ann A", "bob:Bob B:1", Seen, "demoChallenge=1", "RandomsSetup=1", "RandomStrangers=1");
			Harness.Run("tap fbconnect");
			Reply();
			levelLoad ann = Race(4);
			Harness.Run("wait 10", "tap finishPanel/challenge", "wait 1");
			Assert.Equal("1", Text("fbpanel/strangersLeft"));
			int money = GameData.dollarsGot;
			// The random challenge pays 20, uses up the last stranger and reaches "bob", as the
			// server's list shows.
			Harness.Run("tap challengeRandom");
			Reply();
			Assert.Equal("Your challenge has been sent to a random player.", Text("messenger/text"));
			Assert.Equal(money + 20, GameData.dollarsGot);
			Assert.Equal(0, PlayerPrefs.GetInt("RandomStrangers"));
			Assert.Equal("0", Text("fbpanel/strangersLeft"));
			Assert.Contains("chalengie=\"ann\"", Post("checkAllChallenges.php", "fbid=bob"));
			Harness.Run("wait 3", "tap finishPanel/challenge", "tap challengeRandom");
			Assert.Equal("You cannot challenge anymore strangers today.", Text("messenger/text"));

			// "bob" already holds this player's random challenge, so a friend challenge to "bob"
			// is refused and pays nothing.
			Harness.Run("wait 3", "tap playingList/0/chalenge_btn", "tap playingList/0/chalenge_btn");
			Reply();
			Assert.StartsWith("There is already an active challenge for your friend", Text("messenger/text"));
			Assert.Equal(money + 20, GameData.dollarsGot);
		});
	}

	// No session yet: the card's challenge button signs in first, then the friends panel opens.
	[Fact]
	public void TheLevelSelectCardSignsInAndChallengesAFriend()
	{
		Online(delegate
		{
			// FBBonus=1 means the connect bonus is already paid, so signing in adds no money
			// between the checks below.
			Player("ann", "Ann A", "bob:Bob B:1", Seen, "FBBonus=1");
			string file = Path.Combine(Harness.DataFolder, "careerLevels.txt");
			// The first load writes careerLevels.txt into the data folder, where it can be edited.
			Harness.Run("load levelSelect");
			// Replaces only the first highscore="0" with "1,675", so the first career card has a
			// score to challenge with.
			File.WriteAllText(file, new System.Text.RegularExpressions.Regex("highscore=\"0\"").Replace(File.ReadAllText(file), "highscore=\"1,675\"", 1));
			// The second load reads the edited file, and the card's challenge button starts a
			// sign-in before the friend list opens.
			Harness.Run("load levelSelect", "tap career/0", "wait 1", "tap career/0/challenge");
			Reply();
			Harness.Run("wait 1.5");
			Assert.True(Host.Find("friendlist").GetComponent<UIPanel>().IsShowing);
			int money = GameData.dollarsGot;
			Harness.Run("tap playingList/0/chalenge_btn", "tap playingList/0/chalenge_btn");
			Reply();
			Assert.Equal("Your challenge has been sent to your friend.", Text("messenger/text"));
			Assert.Equal(money + 20, GameData.dollarsGot);
			// The server stores the score without its comma and the time as 180.
			Assert.Contains("chalengie=\"ann\" time=\"180\" name=\"Ann\" score=\"1675\"", Post("checkAllChallenges.php", "fbid=bob"));
		});
	}

	[Fact]
	public void TheMenuBadgeCountsChallengesTheListGroupsThemByLevelAndAPickLoadsThatLevel()
	{
		Online(delegate
		{
			// Three challenges for "bob" across two levels, one from "ann" in each and one from
			// "cid" in level 2.
			Post("postChallenge.php", "fbid=ann&levelid=level 1&time=30&name=Ann&score=500&ch2=bob");
			Post("postChallenge.php", "fbid=ann&levelid=level 2&time=30&name=Ann&score=500&ch2=bob");
			Post("postChallenge.php", "fbid=cid&levelid=level 2&time=30&name=Cid&score=700&ch2=bob");
			Player("bob", "Bob B", "", Seen, "fbid=bob", "name=Bob");
			// demoChallenge is absent, so the menu inserts the demo challenge and saves the pref
			// as 1.
			Assert.Contains("DEMO CHALLENGE:Inserted", Harness.Output);
			Assert.Equal(1, PlayerPrefs.GetInt("demoChallenge"));
			Harness.Run("wait 3");
			// The badge counts 4: the three posted challenges plus the demo. Level 1 therefore
			// lists two (the one from "ann" and the demo) and level 2 lists two.
			Assert.Equal("4", Text("notifications/notification"));
			Harness.Run("tap notification");
			Assert.Equal("level 1\n2 open challenges", Text("challengesList/0/name"));
			Assert.Equal("level 2\n2 open challenges", Text("challengesList/1/name"));
			// Picking a level row loads levelHUB for that level, which opens on its challenges.
			Assert.Contains("scene: levelHUB", Harness.Run("tap challengesList/1/select", "wait 1"));
			Assert.Equal("level 2", GameData.levelToLoad);
			Reply();
			Harness.Run("wait 3");
			Assert.Equal("Challenges", Text("levelStart/title"));
			Assert.Equal("Ann", Text("ChallengesList/0/name"));
			Assert.Equal("700", Text("ChallengesList/1/score"));
			Assert.Equal(new int[] { 0, 1 }, new int[] { CareerTests.Mark("ChallengesList/0/accepted"), CareerTests.Mark("ChallengesList/1/accepted") });
			// The level's own badge counts only the two challenges in level 2.
			Assert.Equal("2", Text("levelStart/notification"));
		});
	}

	// The newest notification first; later shows the next, Go now loads its level with its challenges.
	[Fact]
	public void ANotificationPopsUpInTheMenuLaterShowsTheNextAndGoNowLoadsItsLevel()
	{
		Online(delegate
		{
			Post("postChallenge.php", "fbid=ann&levelid=level 1&time=30&name=Ann&score=500&ch2=bob");
			Post("postChallenge.php", "fbid=cid&levelid=level 2&time=30&name=Cid&score=700&ch2=bob");
			Player("bob", "Bob B", "", Seen, "demoChallenge=1", "fbid=bob", "name=Bob");
			Harness.Run("wait 1");
			// The challenge posted last is shown first.
			Assert.Equal("Cid has challenged you in level 2!", Text("notificationText"));
			Assert.True(Host.Find("notificationPopup").GetComponent<UIPanel>().IsShowing);
			Harness.Run("tap notificationLater", "wait 1");
			Assert.Equal("Ann has challenged you in level 1!", Text("notificationText"));
			// Go now loads the level of the notification shown, with that challenge first on the
			// level's list.
			Assert.Contains("scene: levelHUB", Harness.Run("tap notificationNow", "wait 1"));
			Assert.Equal("level 1", GameData.levelToLoad);
			Reply();
			Assert.Equal("Ann", Text("ChallengesList/0/name"));
			Assert.Equal("Challenges", Text("levelStart/title"));
		});
	}

	[Fact]
	public void TheLeaderboardShowsTheGlobalRankAndRanksFriendsAndMeByScoreOrTime()
	{
		Online(delegate
		{
			// Stored scores for two other accounts on level 1, a score of 99999 at 30 seconds and
			// a score of 10 at 20 seconds. The second account's friend flag is 0, so only the
			// first appears on the friends board.
			Post("updateScore.php", "userID=bob-device&fbid=bob&name=Bob&levelid=level 1&score=99999&time=30");
			Post("updateScore.php", "userID=cid-device&fbid=cid&name=Cid&levelid=level 1&score=10&time=20");
			Player("ann", "Ann A", "bob:Bob B:1,cid:Cid C:0", Seen, "demoChallenge=1");
			Harness.Run("tap fbconnect");
			Reply();
			levelLoad ann = Race(4);
			Harness.Run("wait 10");
			Reply();
			Harness.Run("tap leaderboards", "wait 1");
			Reply();
			// The global rank is 2, below the 99999 score.
			Assert.Equal("Level Global Ranking: 2", ann.globalRank.Text);
			Assert.True(ann.leaderPanel.IsShowing);
			Assert.Equal("1. [#ffffff]Bob 99,999", Row(0));
			Assert.Equal("2. [#ffff55]Me " + ann.bs, Row(1));
			// Sorted by times, this player's ride of a few seconds comes ahead of the 0:30 time.
			Harness.Run("tap byTimes", "wait 1");
			Assert.Equal("Times", Text("leaderPanel/Type"));
			Assert.StartsWith("1. [#ffff55]Me", Row(0));
			Assert.StartsWith("2. [#ffffff]Bob 0:30", Row(1));
			Harness.Run("tap byScore", "wait 1");
			Assert.Equal("Scores", Text("leaderPanel/Type"));
			Assert.StartsWith("1. [#ffffff]Bob", Row(0));
			Harness.Run("tap byTimes", "wait 1", "tap closeLeaderboards", "wait 1");
			Assert.True(ann.finishPanel.IsShowing && !ann.leaderPanel.IsShowing);
			// Opened again, the board is ranked by score once more.
			Harness.Run("tap leaderboards", "wait 1");
			Reply();
			Assert.Equal("Scores", Text("leaderPanel/Type"));
			Assert.StartsWith("1. [#ffffff]Bob", Row(0));
			Assert.StartsWith("2. [#ffff55]Me", Row(1));
		});
	}

	static string Row(int i)
	{
		// Joins the rank, name and score texts with spaces. The name text carries its colour tag,
		// as in "1. [#ffffff]Bob 99,999".
		return Text("friendsLeague/" + i + "/rank") + " " + Text("friendsLeague/" + i + "/name") + " " + Text("friendsLeague/" + i + "/score");
	}
}
