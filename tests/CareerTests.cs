/*
 * Drives the levelSelect scene through Harness and Host, then checks the careerLevels.txt it
 * writes into the data folder and the counts, cards and texts it shows. Save and Edit write that
 * file directly between runs, so a test sets up saved progress and then reruns "load levelSelect"
 * to have the scene read it. Text, Mark and Cards read what is shown by path. Harness.Begin has to
 * come first in each test, because it creates the fresh data folder these helpers use.
 */
using System.IO;
using UnityEngine;
using Xunit;

// J8, J9: the career level list update and the level select.
public class CareerTests
{
	/// <summary>
	/// A saved line whose levelname, timetobeat and scoretobeat differ from the bundled b1 while it
	/// carries progress; the first test expects those three to come back as bundled and the
	/// progress to stay.
	/// </summary>
	const string B1 = "<level key =\"b1\" fame=\"0\" id=\"level 1\" levelname=\"Old Name\" status=\"completed\" course=\"beach\" highscore=\"12,500\" bestcombo=\"40\" besttime=\"75.42\" timetrial=\"1\" alllandings=\"0\" allcoins=\"1\" comboscore=\"0\" timetobeat=\"99\" scoretobeat=\"1\" />";

	static string Saved
	{
		get { return File.ReadAllText(Path.Combine(Harness.DataFolder, "careerLevels.txt")); }
	}

	/// <summary>
	/// Replaces the whole file with the given lines inside a careerLevels root, one per line,
	/// ending in a newline.
	/// </summary>
	static void Save(params string[] levels)
	{
		File.WriteAllText(Path.Combine(Harness.DataFolder, "careerLevels.txt"), "<careerLevels>\n" + string.Join("\n", levels) + "\n</careerLevels>\n");
	}

	// The saved list with one level's attribute changed (the rest as first written).
	static void Edit(string key, string from, string to)
	{
		string[] lines = Saved.Split('\n');
		// Matching on the quoted key, such as "\"b1\"", finds the line where some attribute equals
		// exactly that key; when from is absent from it, the line is written back unchanged.
		for (int i = 0; i < lines.Length; i++) if (lines[i].Contains("\"" + key + "\"")) lines[i] = lines[i].Replace(from, to);
		// Splitting on '\n' and joining on '\n' rebuilds every untouched line exactly, so only the
		// edited line differs.
		File.WriteAllText(Path.Combine(Harness.DataFolder, "careerLevels.txt"), string.Join("\n", lines));
	}

	static string Text(string path)
	{
		return Host.Find(path).GetComponent<SpriteText>().Text;
	}

	internal static int Mark(string path)
	{
		return Host.Find(path).GetComponent<UIRadioBtn>().StateNum;
	}

	static string Cards()
	{
		UIScrollList list = Host.Find("career").GetComponent<UIScrollList>();
		string s = "";
		// A clone named "itemObj(Clone)" becomes "item ", and the Trim below drops the last space,
		// so four cards read "item item present locked".
		for (int i = 0; i < list.Count; i++) s += list.GetItem(i).name.Replace("Obj(Clone)", " ");
		return s.Trim();
	}

	[Fact]
	public void UpdateKeepsSavedProgressByKeyAndTakesNewBundledValues()
	{
		Harness.Begin("levelSelect");
		// The second line's key "gone" is not in the bundled list, and its id "level 9" must be
		// absent after the load.
		Save(B1, B1.Replace("\"b1\"", "\"gone\"").Replace("level 1", "level 9"));
		PlayerPrefs.SetFloat("clv", 0.05f);
		Harness.Run("load levelSelect");
		string[] lines = Saved.Trim().Split('\n');
		// Eight lines are the root's opening tag, the six bundled levels and the closing tag:
		// "gone" is dropped and nothing is added.
		Assert.Equal(8, lines.Length);
		Assert.Equal("<level key =\"b1\" fame=\"0\" id=\"level 1\" levelname=\"First Ride\" status=\"completed\" course=\"beach\" highscore=\"12,500\" bestcombo=\"40\" besttime=\"75.42\" timetrial=\"1\" alllandings=\"0\" allcoins=\"1\" comboscore=\"0\" timetobeat=\"40\" scoretobeat=\"100\" />", lines[1].Trim());
		Assert.Contains("key =\"b2\" fame=\"0\" id=\"level 2\" levelname=\"Sand Jumps\" status=\"pending\"", lines[2]);
		Assert.DoesNotContain("level 9", Saved);
		// Whatever clv was before the load, the value in PlayerPrefs afterwards matches
		// GameData.clv.
		Assert.Equal(GameData.clv, PlayerPrefs.GetFloat("clv"));
	}

	[Fact]
	public void MissingOrEmptySavedListMergesAsNothingSaved()
	{
		Harness.Begin("levelSelect");
		string first = Saved;
		// Splitting on "<level " gives one more piece than there are levels, hence the minus one;
		// six levels means the whole bundled list, with none completed.
		Assert.Equal(6, first.Split(new string[] { "<level " }, System.StringSplitOptions.None).Length - 1);
		Assert.DoesNotContain("completed", first);
		// An empty file with clv at 0 must be rebuilt into exactly the list that was written when
		// nothing was saved.
		File.WriteAllText(Path.Combine(Harness.DataFolder, "careerLevels.txt"), "");
		PlayerPrefs.SetFloat("clv", 0f);
		Harness.Run("load levelSelect");
		Assert.Equal(first, Saved);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelSelectShowsCoursesAndCardsFromTheSavedListAndATapLoadsTheLevel()
	{
		Harness.Begin("Menu");
		Harness.Run("load levelSelect");
		// The from text has to match the saved b1 line exactly, or Edit leaves it unchanged and
		// the assertions below fail.
		Edit("b1", "highscore=\"0\" bestcombo=\"0\" besttime=\"180\" timetrial=\"0\" alllandings=\"0\" allcoins=\"0\"", "highscore=\"12,500\" bestcombo=\"0\" besttime=\"75.42\" timetrial=\"1\" alllandings=\"0\" allcoins=\"1\"");
		Harness.Run("load levelSelect");
		Assert.Equal("2/4", Text("career/0/count"));
		Assert.Equal("0/2", Text("career/1/count"));
		// The saved highscore "12,500" is read as 12500 despite its group separator.
		Assert.Equal(12500, GameData.gameScore);
		Assert.Equal("[#ffff00]Game Score: [#ffffff]12,500 points", Text("profile/gameScore"));
		Harness.Run("tap career/0", "wait 1");
		Assert.Equal("item item present locked", Cards());
		Assert.Equal(0, Mark("career/0/timetrial"));
		Assert.Equal(1, Mark("career/0/alllandings"));
		Assert.Equal(Vector3.zero, Host.Find("career/1/comboscore").transform.localScale);
		Assert.Equal("[#ffffff]12,500", Text("career/0/Score"));
		Assert.Equal("\"First Ride\"", Text("career/0/levelName"));
		// The saved besttime of 75.42 seconds is shown as 1 minute, 15 seconds and 42 hundredths.
		Assert.Equal("[#ffffff]1:15:42", Text("career/0/Time"));
		Assert.Equal("[#ffffff]0:00:00", Text("career/1/Time"));
		Assert.True(Host.Find("career/0/challenge").activeSelf);
		Assert.False(Host.Find("career/1/challenge").activeSelf);
		string output = Harness.Run("tap career/1/play", "wait 1");
		Assert.Equal("level 2", GameData.levelToLoad);
		Assert.Contains("scene: loader", output);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Fame 3 opens the fourth card and names the challenge on the present; unlockedAll opens the
	/// fourth card, but the present stays Locked.
	/// </summary>
	[Theory]
	[InlineData(0, 0, "2/4", "0/2", "item item present locked", "[#ffffff]Locked")]
	[InlineData(3, 0, "4/4", "0/2", "item item present item", "[#ffffff]challenge 1")]
	[InlineData(0, 1, "3/4", "1/2", "item item present item", "[#ffffff]Locked")]
	public void LevelsOpenByFameOrUnlockedAllButChallengesOnlyByFame(int fame, int unlockedAll, string beach, string docks, string cards, string present)
	{
		Harness.Begin("levelSelect");
		GameData.fame = fame;
		GameData.unlockedAll = unlockedAll;
		Harness.Run("load levelSelect");
		Assert.Equal(beach, Text("career/0/count"));
		Assert.Equal(docks, Text("career/1/count"));
		Harness.Run("tap career/0", "wait 1");
		Assert.Equal(cards, Cards());
		Assert.Equal(present, Text("career/2/status"));
	}

	[Fact]
	public void ChallengePresentGoesWhenPendingAndIsClosedWhenCompleted()
	{
		Harness.Begin("levelSelect");
		GameData.fame = 1;
		Harness.Run("load levelSelect", "tap career/0", "wait 1");
		// With fame 1 the pending challenge's present offers to start.
		Assert.Equal("[#ffff00]go", Text("career/2/fame"));
		Harness.Run("tap career/2/present", "wait 1");
		Assert.Equal("challenge 1", GameData.levelToLoad);
		Edit("c1", "pending", "completed");
		GameData.fame = 1;
		Harness.Run("load levelSelect", "tap career/0", "wait 1");
		Assert.Equal("[#ffffff]completed", Text("career/2/status"));
		// A completed challenge's present loads no scene.
		Assert.DoesNotContain("scene:", Harness.Run("tap career/2/present", "wait 1"));
	}

	[Fact]
	public void LockedCardAsksForFameAndUnlockStaysUnpaid()
	{
		Harness.Begin("Menu");
		Harness.Run("tap PlayTypeSelect", "wait 3", "tap career/0", "wait 1", "tap career/3/locked", "wait 1");
		Assert.Equal("Fame Points Needed", Text("Notifications/title"));
		Assert.StartsWith("Complete 3 more objectives", Text("Notifications/text"));
		// The unlock-all attempt fails, so unlockedAll stays 0 and the count stays at 2/4.
		Assert.Contains("unlockall: failed", Harness.Run("tap Notifications/btn1", "wait 1"));
		Assert.Equal(0, GameData.unlockedAll);
		Assert.Equal("2/4", Text("career/0/count"));
		Harness.Run("tap career/1", "wait 1", "tap career/0/locked", "wait 1", "tap Notifications/btn2", "wait 1");
		Assert.False(Host.Find("Notifications").GetComponent<UIPanel>().IsShowing);
	}

	[Fact]
	public void BackAndEscapeReturnToTheCoursesThenTheMenu()
	{
		Harness.Begin("levelSelect", "famePointsAlert=3");
		// The alert count placed as 3 before the start reads 4 once the scene has started.
		Assert.Equal(4, PlayerPrefs.GetInt("famePointsAlert"));
		Harness.Run("load levelSelect");
		Assert.Equal("", Host.Find("messenger/text").GetComponent<UIActionBtn>().Text);
		Harness.Run("tap career/0", "wait 1", "tap backBtn");
		Assert.Equal("2/4", Text("career/0/count"));
		// Back while the cards are still coming in: no card follows the courses.
		Harness.Run("tap career/0", "tap backBtn", "wait 1");
		// Only the two course entries remain: a card that was still to arrive after the tap on
		// back is not added.
		Assert.Equal(2, Host.Find("career").GetComponent<UIScrollList>().Count);
		Harness.Run("tap career/1", "wait 1", "key Escape");
		Assert.Equal("0/2", Text("career/1/count"));
		// One Escape goes from the cards back to the courses; the next one leaves for the Menu
		// scene.
		Assert.Contains("scene: Menu", Harness.Run("key Escape"));
	}
}
