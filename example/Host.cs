/*
 * Drives the engine from text: Start resets it, registers the scenes and loads the first one, then
 * RunAll reads one command per line. Each command becomes a tap, key, tilt, trigger, collision or
 * message, and most then step one frame. Objects are named by slash paths that Find resolves
 * against the live scene, and Show prints the scene tree with each component's visible state. The
 * lower half is the builder kit the Scenes classes use: Obj, Add, Control, Button, Panel and Fill
 * create blank named objects and wire controls to target methods. The static quit flag is shared
 * by Start, Run and RunAll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

// Plays Unity's part: the scene registry, the frames and the typed commands (see README).
public static class Host
{
	/// <summary>
	/// Set by the "quit" command; RunAll tests it before reading each line, and Start clears it.
	/// </summary>
	public static bool quit;

	// A fresh engine (no objects, time 0, prefs reloaded), the scenes registered, then the first scene.
	public static void Start(string scene)
	{
		// Clearing quit first lets a new Start read input again after an earlier "quit". Reset
		// comes before Register, so the scenes register into the emptied engine.
		quit = false;
		Engine.Reset();
		Scenes.Register();
		Application.LoadLevel(scene);
		Frames(2);
	}

	// Each frame gives the replies under way up to a frame's real time, as a device would.
	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
			// 16 ms per frame is about one frame at 60 frames a second, the rate Wait assumes.
			WWW.WaitAll(16);
		}
	}

	public static void Wait(float seconds)
	{
		// Rounded up to whole frames: 0.5 s gives 30 frames, 0.01 s gives 1 (ceil of 0.6), and 0
		// gives none.
		Frames(Mathf.CeilToInt(seconds * 60f));
	}

	public static void RunAll(TextReader reader)
	{
		string line;
		// The stop conditions are tested before reading, so no line after "quit" is consumed.
		while (!quit && !Application.hasQuit && (line = reader.ReadLine()) != null)
		{
			// Only argument, format and index errors are printed and skipped, such as an unknown
			// path, a bad number or a missing word (for example "drag x" reading a[2]). Any other
			// exception leaves RunAll.
			try { Run(line); }
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine(e.Message); }
		}
	}

	public static void Run(string line)
	{
		// Split on spaces with empties dropped; blank lines and lines starting with "#" do
		// nothing. arg is the second word, or null when there is none.
		string[] a = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		string arg = a.Length > 1 ? a[1] : null;
		switch (a[0])
		{
		// load steps its own two frames and returns. Like wait, frames, show, prefs, file, quit
		// and unknown commands, it skips the single frame at the end.
		case "load": Application.LoadLevel(arg); Frames(2); return;
		case "tap": EZInput.Tap(Need(arg)); break;
		case "press": EZInput.Press(Need(arg)); break;
		case "release": EZInput.Release(Need(arg)); break;
		case "drag": EZInput.Drag(Need(arg), F(a[2]), F(a[3])); break;
		// Down, one frame, up, then the shared frame below: the key reads as held for exactly one
		// frame.
		case "key": Input.SimKeyDown(Key(arg)); Engine.Frame(); Input.SimKeyUp(Key(arg)); break;
		// hold and up split a key press across commands, so a key can stay down through waits and
		// other inputs.
		case "hold": Input.SimKeyDown(Key(arg)); break;
		case "up": Input.SimKeyUp(Key(arg)); break;
		case "mouse": Input.SimMouse(new Vector3(F(a[1]), F(a[2]), 0f), true); break;
		case "mouseup": Input.SimMouse(Input.mousePosition, false); break;
		case "tilt": Input.SimAcceleration(new Vector3(F(a[1]), F(a[2]), F(a[3]))); break;
		case "orient": Input.SimOrientation((DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), arg)); break;
		// The other object gets a BoxCollider when it has none. A path not in the scene becomes a
		// new root with a BoxCollider (see Other), so a collider is always passed.
		case "enter": Engine.Trigger(Need(arg), Other(a[2]).collider ?? Other(a[2]).AddComponent<BoxCollider>(), "OnTriggerEnter"); break;
		// Impact velocity along x, 10 by default: "hit MainBody wall" passes (10,0,0) and "hit
		// MainBody wall 3.5" passes (3.5,0,0).
		case "hit": Engine.Collide(Need(arg), Other(a[2]), new Vector3(a.Length > 3 ? F(a[3]) : 10f, 0f, 0f)); break;
		case "send":
			// With a fourth word, the message carries one argument, which is an int when it parses
			// as one (see Value).
			if (a.Length > 3) Need(arg).SendMessage(a[2], Value(a[3]));
			else Need(arg).SendMessage(a[2]);
			break;
		case "wait": Wait(F(arg)); return;
		case "frames": Frames(int.Parse(arg)); return;
		case "show": Show(arg); return;
		case "prefs": foreach (string l in PlayerPrefs.Dump()) Console.WriteLine(l); return;
		case "file":
			// The file name is everything after "file " on the trimmed line, so names with spaces
			// survive; it is taken relative to persistentDataPath.
			string path = Path.Combine(Application.persistentDataPath, line.Trim().Substring(5));
			Console.WriteLine(File.Exists(path) ? File.ReadAllText(path) : "no file " + path);
			return;
		case "quit": quit = true; return;
		default: Console.WriteLine("unknown command: " + a[0]); return;
		}
		// Input commands that break out of the switch get one frame so the engine reacts before
		// the next line.
		Engine.Frame();
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same whatever the machine's locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	static object Value(string s)
	{
		int i;
		// "12" gives int 12 and "-3" gives -3; "1.5" or "abc" stays a string.
		if (int.TryParse(s, out i)) return i;
		return s;
	}

	static KeyCode Key(string s)
	{
		// Case is ignored, so "space" and "SPACE" both give KeyCode.Space; an unknown name throws
		// ArgumentException, which RunAll prints.
		return (KeyCode)Enum.Parse(typeof(KeyCode), s, true);
	}

	static GameObject Need(string path)
	{
		GameObject go = Find(path);
		// Thrown as ArgumentException so RunAll prints "no object <path>" and goes on.
		if (go == null) throw new ArgumentException("no object " + path);
		return go;
	}

	// The object at <path> in the scene, or a blank collider so named.
	static GameObject Other(string path)
	{
		GameObject go = Find(path);
		if (go != null) return go;
		go = new GameObject(path);
		go.AddComponent<BoxCollider>();
		return go;
	}

	// Roots by name, then children by name; a number under a list is its item; "name#k" is the k-th (from 0)
	// of several so named. An unknown first name is looked up anywhere in the scene.
	public static GameObject Find(string path)
	{
		// For "LevelLoader/finishPanel/next", the root LevelLoader is picked, then its child
		// finishPanel, then next. For "career/2", career is not a root, so it is found anywhere,
		// and 2 becomes the list's item at index 2.
		string[] parts = path.Split('/');
		List<Transform> roots = new List<Transform>();
		foreach (GameObject root in Engine.Roots) roots.Add(root.transform);
		Transform t = Pick(roots, parts[0]);
		// The scene-wide search walks parents before children, so when several objects share a
		// name the shallowest wins unless "#k" picks another.
		if (t == null) t = Pick(Everything(), parts[0]);
		for (int i = 1; t != null && i < parts.Length; i++)
		{
			int index;
			UIScrollList list = t.GetComponent<UIScrollList>();
			List<Transform> children = new List<Transform>();
			foreach (Transform c in t) children.Add(c);
			// A number under a list is always an index; a missing item ends the walk with null.
			// Under anything else, a number is looked up as a child name.
			if (list != null && int.TryParse(parts[i], out index)) t = list.GetItem(index) != null ? list.GetItem(index).transform : null;
			else t = Pick(children, parts[i]);
		}
		return t == null ? null : t.gameObject;
	}

	static Transform Pick(List<Transform> candidates, string part)
	{
		// "Button#1" becomes name "Button" with k = 1. Because mark must be above 0, a leading "#"
		// is kept as part of the name. A non-numeric suffix such as "a#x" leaves the name whole,
		// and the failed parse sets k to 0.
		int k = 0, mark = part.LastIndexOf('#');
		if (mark > 0 && int.TryParse(part.Substring(mark + 1), out k)) part = part.Substring(0, mark);
		// k is compared before it is decremented, so "#1" returns the second match; with too few
		// matches the result is null.
		foreach (Transform t in candidates) if (t.name == part && k-- == 0) return t;
		return null;
	}

	// Every object of the scene, parents before children.
	static List<Transform> Everything()
	{
		List<Transform> all = new List<Transform>();
		foreach (GameObject root in Engine.Roots) all.Add(root.transform);
		// all.Count is re-read on every pass while children are appended, so the list grows level
		// by level into a breadth-first order.
		for (int i = 0; i < all.Count; i++) foreach (Transform c in all[i]) all.Add(c);
		return all;
	}

	public static void Show(string path)
	{
		StringBuilder sb = new StringBuilder();
		// With no path, every root is printed followed by the device lines; with a path, only that
		// subtree is printed, and an unknown path throws.
		if (path == null) foreach (GameObject root in Engine.Roots) Describe(root.transform, 0, sb);
		else Describe(Need(path).transform, 0, sb);
		if (path == null) Device(sb);
		Console.Write(sb.ToString());
	}

	// Sounds, bodies, particles, textures, renderers off, skinned meshes, sprite colours and scroll positions.
	static void State(Component c, StringBuilder sb)
	{
		AudioSource a = c as AudioSource;
		// Casting to object makes each test a plain reference check rather than any == operator
		// the engine type defines.
		if ((object)a != null && a.isPlaying) sb.Append(" (sound ").Append(a.clip.name).Append(')');
		if ((object)a != null && a.lastOneShot) sb.Append(" (one-shot ").Append(a.lastOneShot.name).Append(')');
		// Volume is printed only when it differs from 1.
		if ((object)a != null && a.volume != 1f) sb.Append(" volume ").Append(a.volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
		Rigidbody r = c as Rigidbody;
		if ((object)r != null) sb.Append(" (body velocity ").Append(r.velocity).Append(" spin ").Append(r.angularVelocity).Append(r.isKinematic ? " kinematic" : "").Append(r.IsSleeping() ? " asleep" : "").Append(')');
		if (c is ParticleEmitter && ((ParticleEmitter)c).particleCount > 0) sb.Append(" (particles ").Append(((ParticleEmitter)c).particleCount).Append(')');
		if (c is ParticleEmitter && ((ParticleEmitter)c).emit) sb.Append(" (emitting)");
		Renderer ren = c as Renderer;
		if ((object)ren != null && ren.sharedMaterial && ren.sharedMaterial.mainTexture) sb.Append(" texture=").Append(ren.sharedMaterial.mainTexture.name);
		if ((object)ren != null && !ren.enabled) sb.Append(" (off)");
		SkinnedMeshRenderer skin = c as SkinnedMeshRenderer;
		// The triangle list holds three indices per triangle, so 36 indices print as 12 triangles.
		if ((object)skin != null && skin.sharedMesh) sb.Append(" (skinned mesh ").Append(skin.sharedMesh.vertices.Length).Append(" vertices, ").Append(skin.sharedMesh.triangles.Length / 3).Append(" triangles, ").Append(skin.bones.Length).Append(" bones)");
		if (c is SpriteRoot && ((SpriteRoot)c).texture) sb.Append(" texture=").Append(((SpriteRoot)c).texture.name);
		if (c is SpriteRoot && ((SpriteRoot)c).color != Color.white) sb.Append(" colour ").Append(((SpriteRoot)c).color);
		Camera cam = c as Camera;
		// Size is printed only for orthographic cameras; the editor camera prints " (camera off
		// size 21.42)" until it is switched on.
		if ((object)cam != null) sb.Append(cam.enabled ? " (camera on" : " (camera off").Append(cam.orthographic ? " size " + cam.orthographicSize.ToString(System.Globalization.CultureInfo.InvariantCulture) : "").Append(')');
		if (c is UIScrollList) sb.Append(" (scroll ").Append(((UIScrollList)c).ScrollPosition.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(')');
	}

	// The screen's orientation, the labels OnGUI drew in the last frame, the layers that do not collide.
	static void Device(StringBuilder sb)
	{
		sb.Append("screen ").Append(Screen.orientation).Append('\n');
		sb.Append("volume ").Append(AudioListener.volume.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
		foreach (string label in GUILayout.labels) sb.Append("label \"").Append(label).Append("\"\n");
		// j starts at i, so each unordered pair is tested once, including a layer with itself: 528
		// tests.
		for (int i = 0; i < 32; i++)
			for (int j = i; j < 32; j++)
				if (Physics.GetIgnoreLayerCollision(i, j)) sb.Append("layers ").Append(i).Append(" and ").Append(j).Append(" do not collide\n");
	}

	static void Describe(Transform t, int depth, StringBuilder sb)
	{
		// Two spaces of indent per level of depth.
		sb.Append(new string(' ', depth * 2)).Append(t.name);
		if (!t.gameObject.activeSelf) sb.Append(" (inactive)");
		// A zero x or y scale is reported as hidden even when the object is active.
		if (t.localScale.x == 0f || t.localScale.y == 0f) sb.Append(" (hidden)");
		foreach (Component c in t.GetComponents<Component>())
		{
			if (c is SpriteText) sb.Append(" text=\"").Append(((SpriteText)c).Text).Append('"');
			else if (c is AutoSpriteControlBase)
			{
				AutoSpriteControlBase b = (AutoSpriteControlBase)c;
				sb.Append(" [").Append(c.GetType().Name);
				// UIButton shows its controlState; other controls show their state number.
				if (c is UIButton) sb.Append(' ').Append(((UIButton)c).controlState);
				else sb.Append(" state ").Append(b.StateNum);
				if (!string.IsNullOrEmpty(b.Text)) sb.Append(" \"").Append(b.Text).Append('"');
				sb.Append(']');
			}
			else if (c is UIPanelBase) sb.Append(((UIPanelBase)c).IsShowing ? " (panel in)" : " (panel out)");
			else if (c is Animation) foreach (AnimationState s in (Animation)c) if (s.enabled) sb.Append(" (playing ").Append(s.name).Append(')');
			// State runs for every component, after any kind-specific text.
			State(c, sb);
		}
		// Position is printed only when it is not the local origin.
		if (t.localPosition != Vector3.zero) sb.Append(" at ").Append(t.localPosition);
		sb.Append('\n');
		foreach (Transform child in t) Describe(child, depth + 1, sb);
	}

	// A blank placeholder object under <parent> (null: a root).
	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		// Each call makes a new object, so two Adds with one name give siblings that Find tells
		// apart with "#0" and "#1".
		return EmitOff(Obj(name, parent).AddComponent<T>());
	}

	// An emitter starts with emit off: the scripts turn it on, or fire it with Emit(n).
	public static T EmitOff<T>(T component) where T : Component
	{
		ParticleEmitter emitter = component as ParticleEmitter;
		// The as-cast yields null for any other component type, which passes through unchanged.
		if (emitter != null) emitter.emit = false;
		return component;
	}

	// A button under <parent> that sends <method> to <target> when tapped.
	public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		return Control<UIButton>(name, parent, target, method);
	}

	// A panel under <parent>, in or out at the start.
	public static UIPanel Panel(string name, GameObject parent, bool showing)
	{
		return Panel<UIPanel>(name, parent, showing);
	}

	public static T Panel<T>(string name, GameObject parent, bool showing) where T : UIPanelBase
	{
		T panel = Add<T>(name, parent);
		panel.showing = showing;
		return panel;
	}

	// A control of kind T under <parent> that sends <method> to <target> when tapped.
	public static T Control<T>(string name, GameObject parent, MonoBehaviour target, string method) where T : AutoSpriteControlBase
	{
		T b = Add<T>(name, parent);
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	// Fills the script's still-unset public reference fields of engine and kit types with blank objects
	// named after the field, under the script's object.
	public static T Fill<T>(T script) where T : Component
	{
		// Only public instance fields are visited. A field is skipped when it already holds an
		// object, or when its type does not come from the assembly that defines GameObject. A
		// GameObject field gets a child object. A concrete Component field gets a child with that
		// component, emitters off. Textures get a 4×4 Texture2D, and clips and materials get blank
		// ones named after the field. Other engine types, and abstract components, stay empty.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(script) as UnityEngine.Object != null || t.Assembly != typeof(GameObject).Assembly) continue;
			if (t == typeof(GameObject)) f.SetValue(script, Obj(f.Name, script.gameObject));
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(script, EmitOff(Obj(f.Name, script.gameObject).AddComponent(t)));
			else if (t == typeof(Texture2D) || t == typeof(Texture)) f.SetValue(script, Named(new Texture2D(4, 4), f.Name));
			else if (t == typeof(AudioClip)) f.SetValue(script, Named(new AudioClip(), f.Name));
			else if (t == typeof(Material)) f.SetValue(script, Named(new Material((Shader)null), f.Name));
		}
		return script;
	}

	/// <summary>
	/// Returns the same object so the renamed asset can be passed straight to SetValue.
	/// </summary>
	static UnityEngine.Object Named(UnityEngine.Object o, string name)
	{
		o.name = name;
		return o;
	}
}
