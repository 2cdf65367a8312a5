// Stand-in for Unity 4's UnityEngine.PlayerPrefs (not the real engine): written for this project's scripts; kept in memory and in prefs.txt of the persistent data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps every pref in one dictionary. It rewrites the whole file whenever SetInt, SetFloat or
	/// SetString changes a value, DeleteKey removes a present key, DeleteAll runs or Save is
	/// called. Unity, by contrast, writes prefs to disk only on Save or when the application quits.
	/// </summary>
	public sealed class PlayerPrefs
	{
		const string FileName = "prefs.txt";
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Prefs().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Prefs().TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Prefs().TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static bool HasKey(string key) { return Prefs().ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Prefs().Remove(key)) Write();
		}

		public static void DeleteAll()
		{
			Prefs().Clear();
			Write();
		}

		public static void Save() { Write(); }

		static void Set(string key, object value)
		{
			if (key == null) throw new ArgumentNullException("key");
			Dictionary<string, object> p = Prefs();
			object old;
			if (p.TryGetValue(key, out old) && old.Equals(value)) return;
			p[key] = value;
			Write();
		}

		// host side: the persistent data folder (setting GAME_DATA, else save/ under the current folder), created if missing
		public static string DataFolder()
		{
			string dir = FolderPath();
			Directory.CreateDirectory(dir);
			return dir;
		}

		static string FolderPath()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_DATA");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
			return Path.GetFullPath(dir);
		}

		static Dictionary<string, object> Prefs()
		{
			if (prefs == null || loadedFrom != FolderPath()) Reload();
			return prefs;
		}

		// host side: re-reads prefs.txt of the current persistent data folder (called when the engine is reset)
		public static void Reload()
		{
			loadedFrom = FolderPath();
			prefs = new Dictionary<string, object>();
			string file = Path.Combine(loadedFrom, FileName);
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i":
						int i;
						if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) prefs[key] = i;
						break;
					case "f":
						float f;
						if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) prefs[key] = f;
						break;
					case "s":
						prefs[key] = value;
						break;
				}
			}
		}

		// host side: the sorted "key = value" lines, for the example's `prefs` command
		public static string[] Dump()
		{
			List<string> keys = new List<string>(Prefs().Keys);
			keys.Sort(StringComparer.Ordinal);
			string[] lines = new string[keys.Count];
			for (int n = 0; n < keys.Count; n++) lines[n] = keys[n] + " = " + Format(prefs[keys[n]]);
			return lines;
		}

		static string Format(object value)
		{
			if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
			if (value is int) return ((int)value).ToString(CultureInfo.InvariantCulture);
			return (string)value;
		}

		static void Write()
		{
			string dir = DataFolder();
			StringBuilder sb = new StringBuilder();
			List<string> keys = new List<string>(prefs.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string key in keys)
			{
				object v = prefs[key];
				string type = v is int ? "i" : v is float ? "f" : "s";
				sb.Append(type).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(Format(v))).Append('\n');
			}
			string file = Path.Combine(dir, FileName);
			string tmp = file + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, file, true);
		}

		static string Escape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\t': sb.Append("\\t"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int n = 0; n < s.Length; n++)
			{
				char c = s[n];
				if (c != '\\' || n + 1 >= s.Length) { sb.Append(c); continue; }
				char e = s[++n];
				switch (e)
				{
					case 't': sb.Append('\t'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					default: sb.Append(e); break;
				}
			}
			return sb.ToString();
		}
	}
}
