// Stand-in for Unity 4's UnityEngine input and device classes (Input, Screen, SystemInfo, QualitySettings, GUILayout, Debug, AddComponentMenu, ExecuteInEditMode, AndroidJavaObject; not the real engine): written for this project's scripts.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		static readonly Dictionary<string, KeyCode> names = BuildNames();
		static Vector3 mouse;
		static Vector3 accel;
		static DeviceOrientation orientation = DeviceOrientation.Unknown;

		static Dictionary<string, KeyCode> BuildNames()
		{
			Dictionary<string, KeyCode> d = new Dictionary<string, KeyCode>();
			for (int i = 0; i < 26; i++) d[((char)('a' + i)).ToString()] = KeyCode.A + i;
			for (int i = 0; i < 10; i++)
			{
				d[i.ToString()] = KeyCode.Alpha0 + i;
				d["[" + i + "]"] = KeyCode.Keypad0 + i;
			}
			for (int i = 0; i < 15; i++) d["f" + (i + 1)] = KeyCode.F1 + i;
			for (int i = 0; i < 7; i++) d["mouse " + i] = KeyCode.Mouse0 + i;
			for (int i = 0; i < 20; i++) d["joystick button " + i] = KeyCode.JoystickButton0 + i;
			string[] pairs = {
				"backspace", "Backspace", "tab", "Tab", "clear", "Clear", "return", "Return", "pause", "Pause",
				"escape", "Escape", "space", "Space", "delete", "Delete",
				"[.]", "KeypadPeriod", "[/]", "KeypadDivide", "[*]", "KeypadMultiply", "[-]", "KeypadMinus",
				"[+]", "KeypadPlus", "enter", "KeypadEnter", "equals", "KeypadEquals",
				"up", "UpArrow", "down", "DownArrow", "right", "RightArrow", "left", "LeftArrow",
				"insert", "Insert", "home", "Home", "end", "End", "page up", "PageUp", "page down", "PageDown",
				"numlock", "Numlock", "caps lock", "CapsLock", "scroll lock", "ScrollLock",
				"right shift", "RightShift", "left shift", "LeftShift", "right ctrl", "RightControl", "left ctrl", "LeftControl",
				"right alt", "RightAlt", "left alt", "LeftAlt", "right cmd", "RightCommand", "left cmd", "LeftCommand",
				"left super", "LeftWindows", "right super", "RightWindows", "alt gr", "AltGr",
				"help", "Help", "print", "Print", "sys req", "SysReq", "break", "Break", "menu", "Menu",
				"!", "Exclaim", "\"", "DoubleQuote", "#", "Hash", "$", "Dollar", "&", "Ampersand", "'", "Quote",
				"(", "LeftParen", ")", "RightParen", "*", "Asterisk", "+", "Plus", ",", "Comma", "-", "Minus",
				".", "Period", "/", "Slash", ":", "Colon", ";", "Semicolon", "<", "Less", "=", "Equals",
				">", "Greater", "?", "Question", "@", "At", "[", "LeftBracket", "\\", "Backslash", "]", "RightBracket",
				"^", "Caret", "_", "Underscore", "`", "BackQuote"
			};
			for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = (KeyCode)Enum.Parse(typeof(KeyCode), pairs[i + 1]);
			return d;
		}

		static KeyCode FromName(string name)
		{
			KeyCode k;
			if (name != null && names.TryGetValue(name.ToLowerInvariant(), out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKey(string name) { return held.Contains(FromName(name)); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyDown(string name) { return pressed.Contains(FromName(name)); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool GetKeyUp(string name) { return released.Contains(FromName(name)); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return pressed.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return released.Contains(KeyCode.Mouse0 + button); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return pressed.Count > 0; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get { return accel; } }
		public static DeviceOrientation deviceOrientation { get { return orientation; } }
		/// <summary>
		/// Always 0 in this stub, so no script ever sees a touch, while Unity reports the touches
		/// currently on the screen.
		/// </summary>
		public static int touchCount { get { return 0; } }

		// host side: called by the example
		public static void SimKeyDown(KeyCode key)
		{
			if (held.Add(key)) pressed.Add(key);
		}

		// host side: called by the example
		public static void SimKeyUp(KeyCode key)
		{
			if (held.Remove(key)) released.Add(key);
		}

		// host side: called by the example (button 0 follows `down`)
		public static void SimMouse(Vector3 position, bool down)
		{
			mouse = position;
			if (down) SimKeyDown(KeyCode.Mouse0);
			else SimKeyUp(KeyCode.Mouse0);
		}

		// host side: called by the example
		public static void SimAcceleration(Vector3 value) { accel = value; }

		// host side: called by the example
		public static void SimOrientation(DeviceOrientation value) { orientation = value; }

		// host side: called by the engine after each frame, clears the one-frame down/up edges
		public static void EndFrame()
		{
			pressed.Clear();
			released.Clear();
		}

		// host side: called when the engine is reset (also resets Screen and QualitySettings)
		public static void Reset()
		{
			held.Clear();
			pressed.Clear();
			released.Clear();
			mouse = Vector3.zero;
			accel = Vector3.zero;
			orientation = DeviceOrientation.Unknown;
			Screen.width = 1280;
			Screen.height = 720;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.dpi = 160f;
			QualitySettings.antiAliasing = 0;
		}
	}

	public sealed class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static float dpi { get; set; } = 160f;
	}

	public sealed class SystemInfo
	{
		public static string deviceModel
		{
			get
			{
				// The model comes from the DEVICE_MODEL environment variable, falling back to PC
				// when it is unset or empty, whereas Unity reports the model of the device it runs
				// on.
				string model = Environment.GetEnvironmentVariable("DEVICE_MODEL");
				return string.IsNullOrEmpty(model) ? "PC" : model;
			}
		}

		// A stable id, kept in the file device_id of the persistent data folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(PlayerPrefs.DataFolder(), "device_id");
				if (File.Exists(file))
				{
					string id = File.ReadAllText(file).Trim();
					if (id.Length > 0) return id;
				}
				string fresh = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, fresh + "\n");
				return fresh;
			}
		}
	}

	public sealed class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}

	public sealed class GUILayoutOption
	{
	}

	// Drawing makes no output; the labels of the last OnGUI pass are kept.
	public sealed class GUILayout
	{
		static readonly List<string> drawn = new List<string>();

		// Host side: the labels drawn in the last frame.
		public static string[] labels { get { return drawn.ToArray(); } }

		internal static void NewFrame() { drawn.Clear(); }

		public static void Label(string text, params GUILayoutOption[] options) { drawn.Add(text); }
	}

	public sealed class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		/// <summary>
		/// Log, LogWarning and LogError all write the same plain line to standard output in this
		/// stub, while Unity's console keeps warnings and errors marked with their own severity.
		/// </summary>
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogError(object message) { Console.Out.WriteLine(Text(message)); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
		public string componentMenu { get; private set; }
	}

	// Marks a script that Unity's editor also runs outside play mode; there is no editor here.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	// This is not Android: calls answer default values; an AndroidJavaObject result is a blank object.
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		static T Answer<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
			return default(T);
		}

		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>(methodName); }
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>(methodName); }
		public FieldType Get<FieldType>(string fieldName) { return Answer<FieldType>(fieldName); }
		public FieldType GetStatic<FieldType>(string fieldName) { return Answer<FieldType>(fieldName); }
		public void Dispose() { }
		public override string ToString() { return "AndroidJavaObject(" + className + ")"; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
