// Stand-in for Unity 4's Application, Time, Resources and TextAsset (not the real engine): plain and deterministic, written for this project's scripts.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public sealed class Application
	{
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestLoad(levelName); }
		public static bool isLoadingLevel { get { return Engine.LoadPending; } }
		public static string loadedLevelName { get; internal set; } = "";

		// The output folder: its Resources/ holds the copied data.
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string persistentDataPath { get { return PlayerPrefs.DataFolder(); } }

		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
		/// <summary>
		/// Only prints and sets hasQuit; Unity's player closes the application.
		/// </summary>
		public static void Quit() { Console.Out.WriteLine("Quit"); hasQuit = true; }
		// Host side: Quit was called; the host ends the run.
		public static bool hasQuit { get; internal set; }

		public static bool genuine { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Always Android here, whatever the host; Unity reports the platform it actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
	}

	public sealed class Time
	{
		static double now, real, levelStart;
		static float scale = 1f;

		public static float deltaTime { get; private set; } = Engine.FrameTime;
		public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
		/// <summary>
		/// No smoothing in this stub: it equals deltaTime, whereas Unity's value is smoothed over
		/// recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get { return (float)now; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

		internal static void Restart()
		{
			now = real = levelStart = 0.0;
			scale = 1f;
			frameCount = 0;
			deltaTime = fixedDeltaTime = Engine.FrameTime;
		}

		internal static void Advance()
		{
			double dt = (double)Engine.FrameTime * scale;
			// fixedDeltaTime is overwritten with the scaled frame time each frame, so a value a
			// script sets does not last; in Unity it is a setting that stays as set.
			deltaTime = fixedDeltaTime = (float)dt;
			now += dt;
			// Real time also grows by a fixed 1/60 s per frame, not by the wall clock as in Unity.
			real += Engine.FrameTime;
			frameCount++;
		}

		internal static void LevelLoaded() { levelStart = now; }
	}

	public sealed class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// The example's registered assets first, then a TextAsset from <dataPath>/Resources/<path>.txt, else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Engine.LoadAsset(path);
			if (asset && systemTypeInstance.IsInstanceOfType(asset)) return asset;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this(new byte[0]) { }

		// Host side: a text asset for the asset registry.
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }

		internal TextAsset(byte[] data) { this.data = data; }

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}
}
