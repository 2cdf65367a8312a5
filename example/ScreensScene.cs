using UnityEngine;

// The fame chart scene, the props on the level objects, and the placeholder assets the props and screen helpers
// load: sounds, banners, message icons.
public static partial class Scenes
{
	static partial void RegisterScreens()
	{
		Engine.RegisterScene("fameChart", FameChart);
		Engine.RegisterScene("bikePrototype", BikePrototype);
		foreach (string fx in new string[] { "bomb", "endFireworks", "Cheering", "motoRoar", "oooU", "ilikeit" })
			if (Missing("FX/" + fx)) Engine.RegisterAsset("FX/" + fx, new AudioClip());
		for (int i = 1; i <= 5; i++) if (Missing("banners/banner" + i)) Engine.RegisterAsset("banners/banner" + i, new GameObject("banner" + i));
		if (Missing("msgicons/says")) Engine.RegisterAsset("msgicons/says", new Texture2D(4, 4));
		if (Missing("msgicons/info")) Engine.RegisterAsset("msgicons/info", new Texture2D(4, 4));
		LevelProps();
	}

	// The props on the level objects' templates that example/LevelScene.cs registers (when it has them): the
	// bomb's sound, an obstacle's crash sound, the down elevator's late start.
	static void LevelProps()
	{
		GameObject bomb = Resources.Load("LevelObjects/Bomb") as GameObject;
		if (bomb) Host.Fill(bomb.transform.Find("object").gameObject.AddComponent<boom>());
		GameObject obstacle = Resources.Load("LevelObjects/obstacle") as GameObject;
		if (obstacle)
		{
			AudioSource crash = Host.Fill(obstacle.transform.Find("object").gameObject.AddComponent<obstacleCrash>()).crash;
			crash.clip = new AudioClip { name = "crash" };
			crash.playOnAwake = false;
		}
		GameObject elevator = Resources.Load("LevelObjects/ElevatorDown") as GameObject;
		if (elevator) elevator.transform.Find("object").gameObject.AddComponent<elevatorDelay>();
	}

	// Not registered yet by another scene's file.
	static bool Missing(string path)
	{
		return Resources.Load(path) == null;
	}

	// The bike prototype, the host's part only: a body with BikeScript and its back wheel body, both free of gravity
	// and angular drag so the keys' pushes can be read; a model whose two parts (a triangle each) MeshMerger joins.
	static void BikePrototype()
	{
		Rigidbody body = Host.Add<Rigidbody>("bike", null);
		Rigidbody wheel = Host.Add<Rigidbody>("BackWheel", body.gameObject);
		foreach (Rigidbody r in new Rigidbody[] { body, wheel })
		{
			r.useGravity = false;
			r.angularDrag = 0f;
		}
		body.centerOfMass = new Vector3(0f, -0.5f, 0f);
		body.gameObject.AddComponent<BikeScript>().BackWheel = wheel.transform;
		GameObject model = Host.Obj("model", body.gameObject);
		Material paint = new Material((Shader)null) { name = "paint" };
		for (int i = 0; i < 2; i++)
		{
			GameObject part = Host.Obj("part" + i, model);
			Mesh m = part.AddComponent<MeshFilter>().mesh;
			m.vertices = new Vector3[] { new Vector3(i, 0f, 0f), new Vector3(i, 1f, 0f), new Vector3(i, 0f, 1f) };
			m.normals = new Vector3[] { Vector3.up, Vector3.up, Vector3.up };
			m.uv = new Vector2[] { new Vector2(i, 0f), new Vector2(i, 1f), new Vector2(i, 0.5f) };
			m.triangles = new int[] { 0, 1, 2 };
			part.AddComponent<MeshRenderer>().material = paint;
		}
		model.AddComponent<MeshMerger>();
	}

	// The chart list: a row per rival and Max's row last, each with its pos text; Max's panel with his points;
	// the chart camera.
	static void FameChart()
	{
		Host.Obj("chartCamera", null).AddComponent<Camera>().gameObject.AddComponent<FameChartCamera>();
		GameObject maxPanel = Host.Obj("maxPanel", null);
		Host.Add<SpriteText>("points", maxPanel);
		UIScrollList list = Host.Add<UIScrollList>("chartList", null);
		string[] rows = { "rival1", "rival2", "rival3", "rival4", "rival5", "rival6", "rival7", "rival8", "rival9", "max" };
		list.sceneItems = new GameObject[rows.Length];
		for (int i = 0; i < rows.Length; i++)
		{
			list.sceneItems[i] = Host.Obj(rows[i], list.gameObject);
			Host.Add<SpriteText>("pos", list.sceneItems[i]);
		}
		FameChartScript chart = list.gameObject.AddComponent<FameChartScript>();
		chart.maxPanel = maxPanel;
		chart.points = new int[] { 90, 70, 50, 35, 25, 15, 10, 5, 2 };
	}
}
