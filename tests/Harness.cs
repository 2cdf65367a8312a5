using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

// Each test: a fresh data folder, the game's static state as at first load, the engine started afresh
// through the example, and what the game prints collected.
public static class Harness
{
	static Dictionary<FieldInfo, object> initial;
	static StringWriter output;

	public static string DataFolder;

	public static string Output { get { return output.ToString(); } }

	public static void Begin(string scene, params string[] prefsFile)
	{
		DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataFolder);
		Environment.SetEnvironmentVariable("GAME_DATA", DataFolder);
		if (prefsFile.Length > 0) Place(prefsFile);
		ResetStatics();
		output = new StringWriter();
		Console.SetOut(output);
		Host.Start(scene);
	}

	// Runs the commands, one a line, as a user types them.
	public static string Run(params string[] commands)
	{
		int from = output.ToString().Length;
		foreach (string c in commands) Host.Run(c);
		return output.ToString().Substring(from);
	}

	// Saved prefs placed before the start, "key=value" (an int when it parses as one).
	static void Place(string[] prefs)
	{
		UnityEngine.PlayerPrefs.Reload();
		foreach (string p in prefs)
		{
			string[] kv = p.Split(new char[] { '=' }, 2);
			int i;
			if (int.TryParse(kv[1], out i)) UnityEngine.PlayerPrefs.SetInt(kv[0], i);
			else UnityEngine.PlayerPrefs.SetString(kv[0], kv[1]);
		}
	}

	// The game's static fields (and the plugin stand-ins' events) back to their values at first load.
	static void ResetStatics()
	{
		List<Type> types = new List<Type>(typeof(GameData).Assembly.GetTypes());
		foreach (Type t in typeof(FacebookManager).Assembly.GetTypes()) if (t.Namespace == null) types.Add(t);
		bool first = initial == null;
		if (first) initial = new Dictionary<FieldInfo, object>();
		foreach (Type t in types)
		{
			if (t.IsGenericTypeDefinition) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsLiteral || f.IsInitOnly) continue;
				if (first) initial[f] = Copy(f.GetValue(null));
				else if (initial.ContainsKey(f)) f.SetValue(null, Copy(initial[f]));
			}
		}
	}

	// Collections and the game's own data objects are copied, so a test's changes never reach the next.
	static object Copy(object v)
	{
		if (v == null || v is string || v.GetType().IsPrimitive || v is Delegate || v is UnityEngine.Object) return v;
		if (v is Array)
		{
			Array a = (Array)((Array)v).Clone();
			for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i)), i);
			return a;
		}
		if (v is IList && v.GetType().IsGenericType)
		{
			IList l = (IList)Activator.CreateInstance(v.GetType());
			foreach (object o in (IList)v) l.Add(Copy(o));
			return l;
		}
		if (v.GetType().IsClass && v.GetType().Assembly == typeof(GameData).Assembly)
		{
			object c = RuntimeHelpers.GetUninitializedObject(v.GetType());
			foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(c, Copy(f.GetValue(v)));
			return c;
		}
		return v;
	}
}
