/*
 * Registers the "levelSelect" scene builder and, at registration, builds the list templates the
 * career list uses: one panel per course, plus the item, locked and present cards, each a
 * UIListItemContainer with named children. LevelSelect builds the scene when it loads. It adds the
 * camera, the popups, the profile and the updater. It then builds the career scroll list, whose
 * selection calls career.selected, and the friends panel driven by facebookFriendLists. The
 * templates are registered with Engine.RegisterAsset and fetched back in LevelSelect through
 * Resources.Load with the same path.
 */
using UnityEngine;

// The career level select: the courses and level cards list, its popups and the career list update.
public static partial class Scenes
{
	/// <summary>
	/// The templates are built once here, at registration, and shared by every later load of the
	/// scene; LevelSelect itself only runs when the scene is loaded.
	/// </summary>
	static partial void RegisterCareer()
	{
		Engine.RegisterScene("levelSelect", LevelSelect);
		foreach (string course in new string[] { "beach", "docks" })
		{
			// "coursesPanels/beach" registers an object named "beach", since Prefab keeps only the
			// text after the last slash; each course panel gets a "count" text child.
			GameObject panel = Prefab("coursesPanels/" + course);
			panel.AddComponent<UIListItem>();
			Host.Add<SpriteText>("count", panel);
		}
		GameObject item = Prefab("itemObj");
		item.AddComponent<UIListItemContainer>();
		Host.Add<UIButton>("play", item);
		Host.Add<SimpleSprite>("img", item);
		// One radio button per objective, as four siblings under the item card.
		foreach (string objective in new string[] { "timetrial", "allcoins", "alllandings", "comboscore" }) Host.Add<UIRadioBtn>(objective, item);
		foreach (string text in new string[] { "Score", "levelName", "levelNameShadow", "Time" }) Host.Add<SpriteText>(text, item);
		Host.Add<UIButton>("challenge", item);
		// On the locked card, "course" and "lock" are blank objects with no component.
		GameObject locked = Prefab("lockedObj");
		locked.AddComponent<UIListItemContainer>();
		Host.Obj("course", locked);
		Host.Add<UIButton>("locked", locked);
		Host.Add<SimpleSprite>("img", locked);
		Host.Obj("lock", locked);
		Host.Add<SpriteText>("fame", locked);
		Host.Add<SpriteText>("levelId", locked);
		GameObject present = Prefab("presentObj");
		present.AddComponent<UIListItemContainer>();
		Host.Add<UIButton>("present", present);
		Host.Add<SimpleSprite>("img", present);
		Host.Add<SpriteText>("fame", present);
		Host.Add<SpriteText>("status", present);
	}

	// An inactive template kept out of the scene, registered under <path>.
	static GameObject Prefab(string path)
	{
		// With "coursesPanels/docks" the name is "docks". With "itemObj" there is no slash, so
		// LastIndexOf gives -1, +1 gives 0, and the whole path becomes the name.
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Engine.RegisterAsset(path, go);
		return go;
	}

	// The popups and the profile come first, so they are ready when career.Start uses them.
	static void LevelSelect()
	{
		Host.Obj("Main Camera", null).AddComponent<Camera>().gameObject.tag = "MainCamera";
		Notifications notifications;
		// Popups returns the messenger and hands back the notifications object through the out
		// parameter; both are passed to the career script below.
		messenger msg = Popups(null, out notifications);
		UIPanel profilePanel = Host.Add<UIPanel>("profile", null);
		// The profile script sits on the panel's own object, so career.profile (the UIPanel) and
		// the profile script share one object.
		Host.Fill(profilePanel.gameObject.AddComponent<profile>());
		Host.Fill(Host.Add<updater>("updater", null));

		GameObject levels = Host.Obj("levels", null);
		levels.AddComponent<UIPanel>();
		// The list lives under the "levels" panel; a selection invokes "selected" on the career
		// script set just below.
		UIScrollList list = Host.Add<UIScrollList>("career", levels);
		career script = list.gameObject.AddComponent<career>();
		list.scriptWithMethodToInvoke = script;
		list.methodToInvoke = "selected";
		script.Messenger = msg;
		script.notifications = notifications;
		script.profile = profilePanel;
		// Both buttons are roots that send to the career script; only their objects are kept.
		script.backBtn = Host.Button("backBtn", null, script, "goBack").gameObject;
		script.menuBtn = Host.Button("menuBtn", null, script, "goMenu").gameObject;
		script.itemObj = (GameObject)Resources.Load("itemObj");
		script.lockedObj = (GameObject)Resources.Load("lockedObj");
		script.presentObj = (GameObject)Resources.Load("presentObj");
		// Both panels start out (showing false).
		script.loading = Host.Panel("loading", null, false);
		script.friendlist = Host.Panel("friendlist", null, false);
		// facebookScript shares the messenger and takes the friendlist panel as its fbpanel, so
		// the friends controls below are built inside that panel.
		script.facebookScript = Host.Add<facebookFriendLists>("facebookScript", null);
		script.facebookScript.Messenger = msg;
		script.facebookScript.fbpanel = script.friendlist;
		// The friends panel: not playing / playing lists with their tabs, the random challenge, the award it pays.
		facebookFriendLists fb = script.facebookScript;
		GameObject friends = script.friendlist.gameObject;
		// Three lists, but only two tabs: no radio button switches to gameCenterList here.
		fb.control = Host.Add<UIScrollList>("notPlayingList", friends);
		fb.control2 = Host.Add<UIScrollList>("playingList", friends);
		fb.control3 = Host.Add<UIScrollList>("gameCenterList", friends);
		fb.notPlayingBtn = Host.Add<UIRadioBtn>("notPlaying", friends);
		fb.notPlayingBtn.scriptWithMethodToInvoke = fb;
		fb.notPlayingBtn.methodToInvoke = "showNotPlaying";
		fb.playingBtn = Host.Add<UIRadioBtn>("playing", friends);
		fb.playingBtn.scriptWithMethodToInvoke = fb;
		fb.playingBtn.methodToInvoke = "showPlaying";
		fb.randomNotification = Host.Add<SpriteText>("strangersLeft", friends);
		Host.Button("challengeRandom", friends, fb, "challengeRandom");
		// The close button sends to the career script, not to facebookFriendLists.
		Host.Button("closeFBpanel", friends, script, "closeFBpanel");
		fb.itemTab = (GameObject)Resources.Load("friendItem");
		fb.moneyAward = Host.Fill(Host.Add<money>("moneyAward", null));
		// Filled last, after every hand-set field, because Fill leaves any field that already
		// holds an object.
		Host.Fill(script.facebookScript);
		Host.Fill(script);
	}
}
