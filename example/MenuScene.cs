/*
 * Registers the Menu and loader scene builders, plus the placeholder assets the menu loads by
 * path, and builds each scene from blank objects when the engine runs it. The Menu build puts one
 * menuFunctions component on the camera and wires the menu panels' buttons to it by method name.
 * The daily pot, award counter and store get their own components, which hold references back to
 * the menu, its panels and the shared tutorial board. The itemTab and challengeItem templates are
 * fetched with Resources.Load under the names RegisterMenu gives them, so registration has to run
 * before the Menu scene is built. The helpers at the end build the repeated pieces: rows of named
 * buttons, labelled toggles, store lists and skinned renderers.
 */
using UnityEngine;

// The main menu (menus, options, daily pot, award panel, Facebook, store) and the loader between scenes.
public static partial class Scenes
{
	static partial void RegisterMenu()
	{
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("loader", Loader);
		// Each helmet is registered under "items/" + name as an empty GameObject that carries that
		// name, so all ten resolve by path.
		foreach (string helmet in "HelmetRedOnly HelmetThunderOnly HelmetFireRed HelmetSpeed HelmetFireBlack HelmetArmy RugbyHelmetOnly HelmetGreek HelmetCross HelmetSkeleton".Split(' '))
			Engine.RegisterAsset("items/" + helmet, new GameObject(helmet));
		// The uniform, bike and skeleton skins only need to exist as textures here, so each gets a
		// 4x4 placeholder.
		foreach (string tex in "defaultUni uniPizza uniFireRed uniSpeed uniFireBlack uniArmy uniBaby uniGreek uniThunder uniRugby uniSkeleton redBike bikePizza bikeRedFire bikeGreen bikeBlackFire bikeArmy bikePurple bikeGreek bikeBlueLight skeleton".Split(' '))
			Engine.RegisterAsset("items/" + tex, new Texture2D(4, 4));
		// These two icons are registered unconditionally; RegisterScreens runs after RegisterMenu
		// and only adds them when they are still missing, so these are the ones kept.
		Engine.RegisterAsset("msgicons/says", new Texture2D(4, 4));
		Engine.RegisterAsset("msgicons/info", new Texture2D(4, 4));
		foreach (string fx in "money collect bellring tutorialBoard".Split(' '))
			Engine.RegisterAsset("FX/" + fx, new AudioClip());
		// A store item: its texts, image and buttons, found by name (GetElement).
		GameObject tab = new GameObject("itemTab");
		Engine.RegisterAsset("itemTab", tab);
		tab.AddComponent<UIListItemContainer>();
		foreach (string text in "attribute attributeNum name price".Split(' ')) Host.Add<SpriteText>(text, tab);
		Host.Add<SimpleSprite>("img", tab);
		Host.Add<UIActionBtn>("selection", tab);
		// Only the two action buttons get preset labels; the four texts are left empty.
		Host.Add<UIActionBtn>("buy_btn", tab).Text = "Buy";
		Host.Add<UIActionBtn>("equip_btn", tab).Text = "EQUIP";
		// The row template for the challenges list, loaded back by name in Menu.
		GameObject challenge = new GameObject("challengeItem");
		Engine.RegisterAsset("challengeItem", challenge);
		challenge.AddComponent<UIListItemContainer>();
		Host.Add<SimpleSprite>("img", challenge);
		Host.Add<SpriteText>("name", challenge);
		Host.Add<UIButton>("select", challenge);
	}

	// menuFunctions sits on the main camera, which slides between the main view (x -4.5) and the "more" view (x 13).
	static void Menu()
	{
		GameObject cam = Host.Obj("menuCamera", null);
		// The tag lets Camera.main resolve to this camera.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(-4.5f, 9f, 18.3f);
		cam.AddComponent<Camera>();
		cam.AddComponent<CrystalSlimline>();
		AudioSource music = cam.AddComponent<AudioSource>();
		// With playOnAwake off and looping on, the music starts only when something plays it
		// explicitly and then repeats.
		music.playOnAwake = false;
		music.loop = true;
		music.clip = new AudioClip();
		music.clip.name = "menuMusic";
		menuFunctions menu = cam.AddComponent<menuFunctions>();

		// The third argument sets whether a panel starts in; here only logo and menu2 start in.
		menu.logo = Host.Panel("logo", null, true);
		menu.menu1 = Host.Panel("menu1", null, false);
		GameObject m1 = menu.menu1.gameObject;
		Host.Button("PlayTypeSelect", m1, menu, "PlayTypeSelect");
		Host.Button("store_btn", m1, menu, "openStore");
		Host.Button("openOptions", m1, menu, "openOptions");
		Host.Button("morePress", m1, menu, "morePress");
		Host.Button("fbconnect", m1, menu, "fbconnect");
		Host.Button("fblogout", m1, menu, "fblogout");
		menu.rebelNotification = Host.Obj("rebelNotification", m1);
		Host.Control<UIActionBtn>("rebNot", menu.rebelNotification, menu, "clickRebel");
		// The two notification roots are wired first and then hidden, so their buttons already
		// target menu when they are shown.
		menu.rebelNotification.SetActive(false);
		menu.notifications = Host.Obj("notifications", m1);
		Host.Control<UIActionBtn>("notification", menu.notifications, menu, "showChallenges");
		menu.notifications.SetActive(false);

		menu.menu2 = Host.Panel("menu2", null, true);
		GameObject m2 = menu.menu2.gameObject;
		// Each name here is both the button's name and the menuFunctions method it calls.
		foreach (string method in "backPress openLeaderboards openAchievements editor rateUs openOfferWall".Split(' ')) Host.Button(method, m2, menu, method);
		menu.maxCharacter = Host.Button("maxCharacter", m2, menu, "touchMax").gameObject;
		// A one-second "pushed" clip with no end event.
		menu.maxCharacter.AddComponent<Animation>().AddClip(Clip("pushed", 1f, null), "pushed");
		// Game Center's button is for other platforms: hidden here, the leaderboards' label names Google Play.
		actionsIfDroid droid = Host.Button("gameCenter", m2, menu, "openAchievements").gameObject.AddComponent<actionsIfDroid>();
		droid.changeText = Host.Add<SpriteText>("label", m2.transform.Find("openLeaderboards").gameObject);
		droid.to = "Google Play";

		menu.options = Host.Panel("options", null, false);
		menu.musicIcon = Stretcher(Host.Control<UIStateToggleBtn>("toggleMusic", menu.options.gameObject, menu, "toggleMusic"), "Music");
		menu.soundIcon = Stretcher(Host.Control<UIStateToggleBtn>("toggleSFX", menu.options.gameObject, menu, "toggleSFX"), "Sound");
		Buttons(menu.options, menu, "closeOptions openEULA restoreUnlock");
		menu.eulaPanel = Host.Panel("eulaPanel", null, false);
		Buttons(menu.eulaPanel, menu, "closeEULA linkEULA linkPolicy linkTerms");
		menu.gameTypeSelect = Host.Panel("gameTypeSelect", null, false);
		Buttons(menu.gameTypeSelect, menu, "careerSelect customSelect PlayTypeReturn");
		menu.profile = Host.Panel("profile", null, false);
		Host.Fill(menu.profile.gameObject.AddComponent<profile>());
		menu.levelSelect = Host.Panel("levelSelect", null, false);
		Host.Add<UIScrollList>("levelList", menu.levelSelect.gameObject);
		Buttons(menu.levelSelect, menu, "levelSelectReturn");
		menu.customLevelSelect = Host.Panel("customLevelSelect", null, false);
		Buttons(menu.customLevelSelect, menu, "customReturn");
		menu.downloadPanel = Host.Panel("downloadPanel", null, false);
		menu.ballilandBanner = Host.Panel<UIBistateInteractivePanel>("ballilandBanner", null, false);
		Buttons(menu.ballilandBanner, menu, "gotoStore closeBanner");
		// The login panel and the Facebook first panel are the same object, so showing or hiding
		// either field affects both.
		menu.loginPanel = menu.fbfirstPanel = Host.Panel("loginPanel", null, false);
		Buttons(menu.loginPanel, menu, "fbconnectPanel");
		UIPanel fbPanel = Host.Panel("fbPanel", null, false);
		menu.control = Host.Add<UIScrollList>("friendsList", fbPanel.gameObject);
		menu.control2 = Host.Add<UIScrollList>("inviteList", fbPanel.gameObject);
		Buttons(fbPanel, menu, "getFacebookFriends closeFBpanel");
		menu.challengesPanel = Host.Panel("challengesPanel", null, false);
		menu.challengesList = Host.Add<UIScrollList>("challengesList", menu.challengesPanel.gameObject);
		// Rows picked in the challenges list call menu.selected.
		menu.challengesList.scriptWithMethodToInvoke = menu;
		menu.challengesList.methodToInvoke = "selected";
		// Loads the challengeItem template registered in RegisterMenu; it would be null if the
		// Menu build ran before registration.
		menu.challengeItem = (GameObject)Resources.Load("challengeItem", typeof(GameObject));
		Buttons(menu.challengesPanel, menu, "challengesReturn");
		menu.notificationPopup = Host.Panel("notificationPopup", null, false);
		menu.notificationText = Host.Add<SpriteText>("notificationText", menu.notificationPopup.gameObject);
		Buttons(menu.notificationPopup, menu, "notificationNow notificationLater");
		menu.loading = Host.Panel("loading", null, false);
		menu.storeBackdrop = Host.Panel("storeBackdrop", null, false);
		menu.buy = Host.Panel("buy", null, false);
		Buttons(menu.buy, menu, "closeBuy");

		// Popups: the alert box, the messenger, the tutorial board (child 0 is its text).
		Notifications alertBox;
		menu.Messenger = Popups(null, out alertBox);
		UIBistateInteractivePanel tutPanel = Host.Panel<UIBistateInteractivePanel>("tutPanel", null, false);
		Host.Add<SpriteText>("tutText", tutPanel.gameObject);
		tutPanel.gameObject.AddComponent<AudioSource>();
		playNextTut tut = Host.Fill(tutPanel.gameObject.AddComponent<playNextTut>());
		menu.tutPanel = tutPanel;
		Host.Add<ParticleEmitter>("PointStars", null);

		// The award panel counts the awesomes up; the menu shows the total.
		UIPanel awardPanel = Host.Panel("awardPanel", null, false);
		money award = awardPanel.gameObject.AddComponent<money>();
		award.awardPanel = awardPanel;
		award.awesomeText = Host.Add<UIActionBtn>("awesomeText", awardPanel.gameObject);
		// The money total text sits on menu1, not on the award panel, so it stays visible with the
		// main menu.
		award.userMoney = Host.Add<SpriteText>("userMoney", m1);
		award.tutPanel = tutPanel;
		award.tutScript = tut;
		Host.Fill(award);
		menu.moneyAward = award;

		// The daily pot: panels 1..5 play their clips; wait for more or collect.
		awesomePot pot = Host.Panel("awesomePot", null, false).gameObject.AddComponent<awesomePot>();
		// The awesomePot component sits on the panel's own GameObject, so this finds the panel
		// Host.Panel just created.
		pot.thisPanel = pot.GetComponent<UIPanel>();
		pot.menu1 = menu.menu1;
		pot.loginPanel = menu.loginPanel;
		pot.menuScript = menu;
		pot.tutPanel = tutPanel;
		// There are six slots; slot 0 gets no animation, and slots 1 to 5 each get a two-second
		// clip named awesomepanel1 to awesomepanel5.
		pot.awesomePanel = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			pot.awesomePanel[i] = Host.Obj("awesomePanel" + i, pot.gameObject);
			if (i > 0) pot.awesomePanel[i].AddComponent<Animation>().AddClip(Clip("awesomepanel" + i, 2f, null), "awesomepanel" + i);
		}
		pot.beAwesomer = Host.Control<UIActionBtn>("awesomerPot", pot.gameObject, pot, "awesomerPot");
		pot.collect = Host.Control<UIActionBtn>("collectpot", pot.gameObject, pot, "collectpot");
		// These two login buttons call the pot, not the menu, so the pot has to exist before this
		// line.
		Buttons(menu.loginPanel, pot, "dontShowLogin closeLogin");

		// The store: six lists sending selected, their tabs, the stats, and the rider it dresses.
		menu.store = Host.Panel("store", null, false);
		GameObject st = menu.store.gameObject;
		storeScript store = st.AddComponent<storeScript>();
		menu.storeList = store;
		store.store = menu.store;
		store.notifications = alertBox;
		store.menuCalls = menu;
		store.tutPanel = tutPanel;
		store.itemTab = (GameObject)Resources.Load("itemTab", typeof(GameObject));
		store.helmetBtn = Host.Control<UIActionBtn>("openHelmetList", st, store, "openHelmetList");
		store.uniBtn = Host.Control<UIActionBtn>("openUniList", st, store, "openUniList");
		store.bikeBtn = Host.Control<UIActionBtn>("openBikeList", st, store, "openBikeList");
		store.moveBtn = Host.Control<UIActionBtn>("openTrickList", st, store, "openTrickList");
		store.editBtn = Host.Control<UIActionBtn>("openEditList", st, store, "openEditList");
		store.moneyBtn = Host.Control<UIActionBtn>("openMoneyList", st, store, "openMoneyList");
		// control and helmetList are one list, and it is the only list that starts active (see
		// List).
		store.control = store.helmetList = List("helmetList", st, store);
		store.uniList = List("uniList", st, store);
		store.bikeList = List("BikeList", st, store);
		store.trickList = List("trickList", st, store);
		store.moneyList = List("moneyList", st, store);
		store.editList = List("editList", st, store);
		// The rider the store dresses: a helmet with head and Active children, plus renderers for
		// the uniform, pants and bike.
		GameObject max = Host.Obj("max", st);
		store.helmet = Host.Obj("helmet", max);
		Host.Obj("head", store.helmet);
		Host.Obj("Active", store.helmet);
		store.uniform = Skin("uniform", max);
		store.pants = Skin("pants", max);
		store.bike = Skin("bike", max);
		// Closing the store and opening the buy panel go to menuFunctions, while the tabs and
		// lists call storeScript.
		Buttons(menu.store, menu, "closeStore openBuy");
		Host.Fill(store);
	}

	static void Loader()
	{
		GameObject cam = Host.Obj("loaderCamera", null);
		cam.AddComponent<Camera>();
		// The loader gets the camera it is created beside.
		Host.Add<loader>("loader", null).loaderCamera = cam;
	}

	// A root panel, in or out as placed in the scene.

	// One button per method, named after it.
	static void Buttons(Component parent, MonoBehaviour target, string methods)
	{
		// The names are split on single spaces; a doubled space or an empty string yields a button
		// named "" wired to method "".
		foreach (string method in methods.Split(' ')) Host.Button(method, parent.gameObject, target, method);
	}

	// An options toggle with its text, its paper fitting the text.
	static UIStateToggleBtn Stretcher(UIStateToggleBtn toggle, string text)
	{
		// The label lives in a child named "text" under the toggle.
		Host.Add<SpriteText>("text", toggle.gameObject).Text = text;
		toggle.gameObject.AddComponent<stretcherToggle>();
		return toggle;
	}

	// A store list; all but the first tab's start hidden.
	static UIScrollList List(string name, GameObject parent, MonoBehaviour store)
	{
		UIScrollList list = Host.Add<UIScrollList>(name, parent);
		list.scriptWithMethodToInvoke = store;
		list.methodToInvoke = "selected";
		// Only the list named exactly "helmetList" starts active; for example, "uniList" and
		// "BikeList" start hidden.
		list.gameObject.SetActive(name == "helmetList");
		return list;
	}

	static Renderer Skin(string name, GameObject parent)
	{
		Renderer r = Host.Add<MeshRenderer>(name, parent);
		// The cast picks the Material(Shader) constructor, since a bare null would be ambiguous
		// between the overloads.
		r.material = new Material((Shader)null);
		return r;
	}
}
