/*
 * Opens the level editor from the menu and checks saving and rebuilding a level, switching between
 * the game and editor views, camera stepping, zoom, the items list and reading the custom level
 * list. OpenEditor is the usual entry, and Dispose fails the test if any script reported an error.
 * LevelObjects turns each level object into one comparable string, so a saved level can be checked
 * against its rebuild.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// J22: the level editor, reached from the menu's editor button.
public class EditorTests : System.IDisposable
{
	// No script threw on the way.
	public void Dispose()
	{
		// xUnit disposes the test class after each test, so this check runs after the test body.
		Assert.Empty(Engine.Errors);
	}

	// The menu sets the game up; its editor button opens editorHUB with "level 1"; then the commands given.
	static void OpenEditor(params string[] then)
	{
		Harness.Begin("Menu");
		// The wait gives the scene switch time to finish before the next commands.
		Assert.Contains("scene: editorHUB", Harness.Run("tap editor", "wait 2"));
		Harness.Run(then);
	}

	static Transform Cam(string name)
	{
		return GameObject.Find(name).transform;
	}

	// Each level object: type, position, its part's rotation and, for a dollar, whether it is still there.
	static List<string> LevelObjects()
	{
		List<string> list = new List<string>();
		foreach (Transform t in GameObject.Find("Level Objects").transform)
			list.Add(t.name + t.position + t.Find("object").eulerAngles + (t.name == "Dollar" ? t.GetChild(0).gameObject.activeSelf.ToString() : ""));
		return list;
	}

	// On a device whose numbers take a decimal comma the level file still holds points.
	[Fact]
	public void SavedLevelIsRebuiltWithTheSameObjects()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE formats decimals with a comma; the finally block puts the old culture back so
		// other tests are not affected.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { SaveAndRebuild(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	static void SaveAndRebuild()
	{
		OpenEditor();
		Harness.Run("send LevelLoader fixItem 1", "send LevelLoader fixItem 1", "send LevelLoader fixItem 2", "send LevelLoader fixItem 3");
		Transform coin = GameObject.Find("Level Objects/Coin").transform;
		// Compared to 4 decimal places, because float positions may not hit 19.9 exactly.
		Assert.Equal(19.9f, coin.position.x, 4);
		Assert.Equal(2.1f, coin.position.y, 4);
		// Both changes are made after the level was built, so the saved file must record rz 30 and
		// vis False.
		GameObject.Find("Level Objects/Target/object").transform.eulerAngles = new Vector3(0f, 0f, 30f);
		GameObject.Find("Level Objects/Dollar/object").SetActive(false);
		List<string> before = LevelObjects();
		Assert.Contains("Level Saved", Harness.Run("send LevelLoader saveLevel 1"));
		string saved = File.ReadAllText(Path.Combine(Harness.DataFolder, "level 1.txt"));
		Assert.Contains("<object type=\"Dollar\" vis=\"False\"", saved);
		Assert.Contains("<object type=\"Target\" x=\"40\" y=\"3\" z=\"0\" rx=\"0\" ry=\"0\" rz=\"30\"/>", saved);
		// Even under de-DE the coordinates are written with a point, "19.9" and not "19,9".
		Assert.Contains("<object type=\"Coin\" x=\"19.9\" y=\"2.1\"", saved);
		Harness.Run("load editorHUB", "wait 2");
		// Reloading editorHUB rebuilds from the saved file, and the rebuilt objects must match the
		// seven taken before the save.
		Assert.Equal(before, LevelObjects());
		Assert.Equal(7, before.Count);
	}

	[Fact]
	public void ViewSwitchSlidesThePanelsAndSwapsTheCameras()
	{
		OpenEditor();
		Camera action = Camera.main, editor = GameObject.Find("editorCamera").camera;
		// The horizontal offset between the two cameras, which must be kept when the view
		// switches.
		float gap = action.transform.position.x - editor.transform.position.x;
		Assert.Contains("Started in Edit Mode", Harness.Output);
		Harness.Run("tap start", "wait 3.5", "press Button_Arrow_F", "wait 1", "release Button_Arrow_F", "tap right");
		Transform bike = GameObject.Find("MainBody").transform;
		Assert.True(bike.position.x > 1f);
		// The perspective editor camera follows the bike at an offset of about 4.5 to 5 in x and
		// 4.5 to 5.5 in y.
		Assert.InRange(Cam("editorCameraPersp").position.x - bike.position.x, 4.5f, 5f);
		Assert.InRange(Cam("editorCameraPersp").position.y - bike.position.y, 4.5f, 5.5f);
		float x = action.transform.position.x;
		Assert.Contains("toggle", Harness.Run("tap toggle"));
		Assert.Equal(GameData.GameStatus.Editor, GameData.Mode);
		Assert.Equal(x - gap, editor.transform.position.x, 3);
		// Right after the toggle the game camera is still on; the cameras swap only after the 0.5
		// second wait, when the panels have slid to -100 and 100.
		Assert.True(action.enabled && !editor.enabled);
		Harness.Run("wait 0.5");
		Assert.True(!action.enabled && editor.enabled);
		Assert.Equal(-100f, Cam("controlGui").localPosition.y, 3);
		Assert.Equal(100f, Cam("interfaceGui").localPosition.y, 3);
		Harness.Run("tap toggle");
		Assert.True(action.enabled && !editor.enabled);
		Assert.Equal(GameData.GameStatus.Game, GameData.Mode);
		Harness.Run("wait 0.35");
		// 0.35 seconds after toggling back, the control panel has not moved yet; it is back at 0
		// after another 0.5 seconds.
		Assert.Equal(-100f, Cam("controlGui").localPosition.y, 3);
		Harness.Run("wait 0.5");
		Assert.Equal(0f, Cam("controlGui").localPosition.y, 3);
		Assert.Equal(0f, Cam("interfaceGui").localPosition.y, 3);
	}

	[Fact]
	public void CameraStepGrowsWhileHeldResetsAfterAPauseAndStopsNear15()
	{
		OpenEditor("tap start", "wait 0.2");
		Transform cam = Cam("editorCamera");
		float x = cam.position.x;
		Harness.Run("tap right");
		// A single tap moves the camera 0.1.
		Assert.Equal(x + 0.1f, cam.position.x, 4);
		Harness.Run("press right", "wait 0.5", "release right");
		// Held for 0.5 seconds it covers more than 5, so the step grows while the button is held.
		Assert.True(cam.position.x - x > 5f);
		x = cam.position.x;
		Harness.Run("wait 0.2", "tap left");
		// After a 0.2 second pause the step is back to 0.1.
		Assert.Equal(x - 0.1f, cam.position.x, 4);
		Harness.Run("press down", "wait 3", "release down");
		// After 3 seconds held down, the camera has stopped between 14 and 15.
		Assert.InRange(cam.position.y, 14f, 15f);
		float y = cam.position.y;
		Harness.Run("wait 0.2", "tap down");
		// A further step down leaves y unchanged, while a step up still moves it 0.1.
		Assert.Equal(y, cam.position.y);
		Harness.Run("wait 0.2", "tap up");
		Assert.Equal(y + 0.1f, cam.position.y, 4);
	}

	[Fact]
	public void ZoomCyclesOnTheButtonTextAndRecentresOnTheEditedObject()
	{
		OpenEditor();
		Camera editor = GameObject.Find("editorCamera").camera;
		string[] texts = { "1:2", "2:1", "1:1" };
		// Each tap goes to the next size, 30, then 10, then 21.42, and shows the next label on the
		// button.
		float[] sizes = { 30f, 10f, 21.42f };
		for (int i = 0; i < 3; i++)
		{
			Harness.Run("tap zoom");
			Assert.Equal(texts[i], GameObject.Find("zoom").GetComponent<UIActionBtn>().Text);
			Assert.Equal(sizes[i], editor.orthographicSize);
		}
		Assert.Equal(20f, editor.transform.position.y);
		// With Target set as the edited object, the next zoom recentres on it: y goes from 20 to
		// 3, the Target's saved y.
		GameObject.Find("editorGUI").GetComponent<editorInput>().myObject = GameObject.Find("Level Objects/Target");
		Harness.Run("tap zoom");
		Assert.Equal(3f, editor.transform.position.y);
	}

	// A level left for the menu leaves "Menu" as the level to load: the editor opens with no level built.
	[Fact]
	public void ItemsListHoldsTheEditorPackAndThePacksBought()
	{
		OpenEditor();
		Assert.Equal("FinishLine Coin Target Dollar CheckPoint", Items());
		Harness.Begin("Menu");
		// 700 dollars are placed before the two editor packs are bought in the store.
		PlayerPrefs.SetInt("dollarsGot", 700);
		Harness.Run("load Menu", "tap store_btn", "wait 1", "tap openEditList", "tap editList/0/buy_btn", "tap editList/1/buy_btn", "tap closeStore", "wait 0.5");
		Assert.Equal("1|1|1|0|0", PlayerPrefs.GetString("editorItemsState"));
		Harness.Run("tap PlayTypeSelect", "wait 2", "tap career/0", "wait 1", "tap career/0/play", "wait 2", "tap start", "wait 3.2", "key Menu", "wait 1", "tap optionsPanel/menu", "wait 3");
		// Leaving the level for the menu left "Menu" as the level to load, so the editor finds no
		// Menu.txt.
		Assert.Contains("Menu.txt not found or not readable", Harness.Run("tap editor", "wait 2"));
		// The bought packs' items follow the editor pack's five items.
		Assert.Equal("FinishLine Coin Target Dollar CheckPoint SmallBridge boxes obstacle Cone2 Spikes", Items());
		Harness.Run("tap toggle", "wait 0.5");
		Assert.Equal(GameData.GameStatus.Editor, GameData.Mode);
		Assert.Equal(-100f, Cam("controlGui").localPosition.y, 3);
		Harness.Run("tap toggle");
		Assert.True(Camera.main.enabled && !GameObject.Find("editorCamera").camera.enabled);
	}

	static string Items()
	{
		List<string> names = new List<string>();
		UIScrollList list = GameObject.Find("items").GetComponent<UIScrollList>();
		for (int i = 0; i < list.Count; i++) names.Add(list.GetItem(i).gameObject.name);
		return string.Join(" ", names);
	}

	[Fact]
	public void CustomLevelListIsReadLineByLine()
	{
		Harness.Begin("Menu");
		Loaders.loadCustomLevelsXML(false);
		// With no customLevels.txt the list still holds the opening and closing tags, with null
		// entries at both ends.
		Assert.Equal(new string[] { null, "<customLevels>", "</customLevels>", null }, Loaders.customLevelList);
		File.WriteAllText(Path.Combine(Harness.DataFolder, "customLevels.txt"), "<customLevels>\n<level id=\"mine\"/>\n</customLevels>\n");
		Assert.Equal("<customLevels>\n<level id=\"mine\"/>\n</customLevels>\n", Loaders.loadCustomLevelsXML(false));
		Assert.Equal("<level id=\"mine\"/>", Loaders.customLevelList[2]);
		// A file of three lines with a trailing newline gives five entries, with file line n at
		// index n: the level line is at index 2.
		Assert.Equal(5, Loaders.customLevelList.Length);
		string career = File.ReadAllText(Path.Combine(Application.dataPath, "Resources/careerLevels.txt"));
		// Passing true reads the bundled careerLevels.txt from Resources and returns its text.
		Assert.Equal(career, Loaders.loadCustomLevelsXML(true));
		// The first line may end in '\r' when the file has CRLF endings; the stored entry has no
		// '\r'.
		Assert.Equal(career.Split('\n')[0].TrimEnd('\r'), Loaders.customLevelList[1]);
		Assert.Contains("Career Loaded from Resources", Harness.Output);
	}
}
