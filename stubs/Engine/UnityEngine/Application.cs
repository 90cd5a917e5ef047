// Stand-in for the engine's application services: paths under the data folder, scene loads, time,
// screen, logging, saved preferences and resources.
using System;
using System.Collections.Generic;
using System.IO;
using StandIns;

namespace UnityEngine
{
	public enum SystemLanguage { Chinese, ChineseTraditional, English, Japanese, Korean, Thai }

	public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android, LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback _logCallback;

		// Set when the game asks to quit; the host ends its loop.
		public static bool quitRequested;

		static string Folder(string name)
		{
			string path = Path.Combine(Settings.DataFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static string persistentDataPath { get { return Folder("persistent"); } }

		public static string temporaryCachePath { get { return Folder("cache"); } }

		public static string dataPath { get { return Folder("Assets"); } }

		public static bool isPlaying { get { return true; } }

		public static string unityVersion { get { return "4.6.stand-in"; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static SystemLanguage systemLanguage
		{
			get { return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), Settings.Get("LANGUAGE", "English")); }
		}

		// GAME_OFFLINE=1 stands for a phone without a connection.
		public static NetworkReachability internetReachability
		{
			get { return Settings.Get("OFFLINE", "") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Runtime.LoadSceneAsync(levelName); }

		// The scene replaces every object not kept with DontDestroyOnLoad, at the start of the next frame.
		public static void LoadLevel(string levelName) { Runtime.LoadSceneAsync(levelName)._single = true; }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit() { quitRequested = true; }

		public static void RegisterLogCallback(LogCallback handler) { _logCallback = handler; }
	}

	public static class Time
	{
		public static float time { get { return Runtime._time; } }

		public static float deltaTime { get { return Runtime._deltaTime; } }
	}

	public static class Screen
	{
		public static int width { get { return int.Parse(Settings.Get("SCREEN_WIDTH", "640")); } }

		public static int height { get { return int.Parse(Settings.Get("SCREEN_HEIGHT", "960")); } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "stand-in"; } }

		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class Debug
	{
		static void Write(string kind, object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(kind + text);
			if (Application._logCallback != null) Application._logCallback(text, Environment.StackTrace, type);
		}

		public static void Log(object message) { Write("", message, LogType.Log); }

		public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }

		public static void LogError(object message) { Write("Error: ", message, LogType.Error); }

		public static void LogException(Exception e)
		{
			Console.Error.WriteLine("Exception: " + e);
			if (Application._logCallback != null) Application._logCallback(e.GetType().Name + ": " + e.Message, ScriptFrames(e.StackTrace), LogType.Exception);
		}

		// The frames of the game's code, up to the reflection that calls it here (the engine's calls
		// leave none, so the same fault gives the same trace each time).
		static string ScriptFrames(string stackTrace)
		{
			if (stackTrace == null) return "";
			List<string> frames = new List<string>();
			foreach (string line in stackTrace.Split('\n'))
			{
				string frame = line.TrimStart();
				if (frame.StartsWith("at System.Reflection.") || frame.StartsWith("at System.RuntimeMethodHandle.") || frame.StartsWith("at InvokeStub_")) break;
				frames.Add(line);
			}
			return string.Join("\n", frames);
		}
	}

	// Kept in a file under the data folder, written through on each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;

		static string FilePath { get { return Path.Combine(Settings.DataFolder, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) _values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return _values;
			}
		}

		// Forgets what was read, so the next call reads the file again (a new start of the program).
		public static void Reload() { _values = null; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { Values.Remove(key); Save(); }

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			int result;
			return Values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
	}

	public static class Resources
	{
		static readonly string[] _textExtensions = { ".txt", ".bytes", ".json", ".csv", ".xml" };
		static readonly string[] _imageExtensions = { ".png", ".jpg" };

		// Prefabs and other assets from the host's table; text and images from the tool-written
		// Assets/Resources folder under the data folder, then from the data that ships with the game;
		// else a blank placeholder.
		public static Object Load(string path)
		{
			GameObject prefab = Runtime.LoadPrefab(path);
			if (prefab != null) return prefab;
			Object asset = Runtime.LoadAsset(path) ?? LoadFile(path);
			if (asset != null) return asset;
			GameObject blank = null;
			Runtime.BuildAsset(() => blank = new GameObject(Path.GetFileName(path)));
			return blank;
		}

		internal static Object LoadFile(string path)
		{
			foreach (string root in new[] { Path.Combine(Application.dataPath, "Resources"), Settings.ResourcesFolder })
			{
				foreach (string ext in _textExtensions)
				{
					string file = Path.Combine(root, path + ext);
					if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
				}
				foreach (string ext in _imageExtensions)
				{
					string file = Path.Combine(root, path + ext);
					if (!File.Exists(file)) continue;
					Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
					texture.LoadImage(File.ReadAllBytes(file));
					texture.name = Path.GetFileName(path);
					return texture;
				}
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation(null);
			op._isDone = true;
			return op;
		}
	}
}
