using UnityEngine;

// The level editor "editorHUB": the level with its bike and LevelLoader (as levelHUB), the action camera,
// the editor cameras, the view switch, the editor camera's buttons and the items list of the packs bought.
public static partial class Scenes
{
	static partial void RegisterEditor()
	{
		// The editor's level objects carry the tag saveLevel and fixItem look for.
		foreach (string type in levelObjectTypes) ((GameObject)Resources.Load("LevelObjects/" + type)).tag = "LevelObject";
		Engine.RegisterScene("editorHUB", delegate
		{
			GameObject cam = Host.Obj("MainCamera", null);
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(-8f, 5f, -20f);
			Camera action = cam.AddComponent<Camera>();
			AudioSource music = cam.AddComponent<AudioSource>();
			music.clip = new AudioClip { name = "music", length = 120f };
			music.loop = true;
			music.playOnAwake = false;
			CameraControl follow = cam.AddComponent<CameraControl>();
			PlayerScript player = Bike();
			follow.target = player.transform;
			levelLoad level = LevelLoader(player);
			level.localSave = false;
			level.itemName = "Coin";

			// The orthographic editor camera moves itself with its buttons; the perspective one follows the bike.
			GameObject editorCam = Host.Obj("editorCamera", null);
			editorCam.transform.position = new Vector3(-28f, 20f, -50f);
			Camera editor = editorCam.AddComponent<Camera>();
			editor.orthographic = true;
			editor.orthographicSize = 21.42f;
			editor.enabled = false;
			GameObject persp = Host.Obj("editorCameraPersp", null);
			persp.AddComponent<Camera>().enabled = false;
			CameraControl2 follow2 = persp.AddComponent<CameraControl2>();
			follow2.target = player.transform;
			follow2.origCameraZ = -20f;

			GameObject gui = Host.Obj("editorGUI", null);
			toggleGUI toggle = gui.AddComponent<toggleGUI>();
			toggle.controlGui = level.controlGui.gameObject;
			toggle.interfaceGui = level.interfaceGui.gameObject;
			toggle.actionCamera = action;
			toggle.editorCamera = editor;
			toggle.editorCameraPersp = persp.camera;
			Host.Button("toggle", gui, toggle, "toggleGUIButtons");
			moveEditorCamera move = editorCam.AddComponent<moveEditorCamera>();
			move.editorCamera = editor;
			move.mainEditorScript = gui.AddComponent<editorInput>();
			foreach (string dir in new string[] { "right", "left", "up", "down" }) Host.Control<UIActionBtn>(dir, gui, move, dir).repeat = true;
			move.zoomBtn = Host.Control<UIActionBtn>("zoom", gui, move, "zoom");
			move.zoomBtn.Text = "1:1";

			// Pack 1 is the editor's own; packs 2 to 5 are the store's editor packs 1 to 4.
			editorPacks packs = gui.AddComponent<editorPacks>();
			packs.itemsList = Host.Add<UIScrollList>("items", gui);
			GameObject shelf = Host.Obj("packs", gui);
			packs.pack1 = EditorItems(shelf, "FinishLine Coin Target Dollar CheckPoint");
			packs.pack2 = EditorItems(shelf, "SmallBridge boxes");
			packs.pack3 = EditorItems(shelf, "obstacle Cone2 Spikes");
			packs.pack4 = EditorItems(shelf, "Hammer Hammers Elevator ElevatorDown");
			packs.pack5 = EditorItems(shelf, "Flame Saw Bomb");
		});
	}

	// One list item per level object type.
	static GameObject[] EditorItems(GameObject parent, string types)
	{
		string[] names = types.Split(' ');
		GameObject[] items = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) items[i] = Host.Add<UIListItemContainer>(names[i], parent).gameObject;
		return items;
	}
}
