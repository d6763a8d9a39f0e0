// Stand-in of the Unity engine's runtime services: Time (a simulated clock the Engine advances), Debug (prints the log),
// Application (levels switch through the Engine), PlayerPrefs (kept in a file), Resources (reads the Resources folder and the prefabs a caller registers),
// and plain holders for Screen, Input, SystemInfo and QualitySettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's static runtime services as plain state: clock and input values are fields
	/// that Engine or a caller sets, levels load through Engine, and preferences persist as
	/// escaped, tab-separated lines in a file.
	/// </summary>
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20 }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Keypad1 = 257, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup, timeSinceLevelLoad, unscaledDeltaTime;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		// The exception and the frame it was thrown in.
		public static void LogException(Exception exception)
		{
			Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " " + (exception.StackTrace ?? "").Split('\n')[0].Trim());
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is only 0 or 1 here; Unity reports values in between while a level loads.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public static class Application
	{
		/// <summary>The stand-in runs as the phone player the game is built for.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate = -1;
		/// <summary>The app's data folder: GAME_DATA_PATH, else a folder under the system's temp folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		/// <summary>URLs the game asked the system to open.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quit;

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevel(int index) { Engine.LoadLevel(Engine.LevelName(index)); }
		/// <summary>
		/// Both LoadLevelAdditive overloads are empty here; Unity adds the level's objects to the
		/// current scene.
		/// </summary>
		public static void LoadLevelAdditive(string name) { }
		public static void LoadLevelAdditive(int index) { }
		/// <summary>
		/// The level loads through Engine before the operation is returned, not over later frames
		/// as in Unity.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.LoadLevel(name);
			return Engine.pendingLoad = new AsyncOperation();
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.LevelName(index)); }
		/// <summary>
		/// Only records the URL, where Unity opens it; Quit likewise only sets a flag and does not
		/// end the program.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); }
		public static void Quit() { quit = true; }
	}

	/// <summary>Saved preferences, kept in PlayerPrefs.txt in the app's data folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		/// <summary>
		/// Every change is written to the file at once; Unity writes on Save or when the
		/// application quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// All values are stored as text, so after SetString(k, "5") GetInt(k) gives 5 here; Unity
		/// returns the default for a key saved as another type.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
	}

	/// <summary>Loads from the Resources folder beside the program: text files as TextAsset, pictures and missing art as blank textures.</summary>
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml" };
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static Object FromFile(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (TextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			return new Texture2D(2, 2) { name = name };
		}

		static string FindFile(string path)
		{
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}

		/// <summary>Engine assets that are no files (prefabs), by path, as a caller registers them.</summary>
		public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>
		/// For a path with no file, a blank texture comes back whenever the requested type allows
		/// one; Unity returns null.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
			var file = FindFile(path);
			Object found = file != null ? FromFile(file) : null;
			if (found != null && type.IsInstanceOfType(found)) return found;
			// Missing art: a blank texture.
			if (file == null && (type == typeof(Object) || type.IsAssignableFrom(typeof(Texture2D)))) return new Texture2D(2, 2) { name = Path.GetFileName(path) };
			return null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(FromFile).Where(type.IsInstanceOfType).ToArray();
		}
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
	}

	public static class Screen
	{
		public static int width = 640, height = 1136;
		public static int sleepTimeout;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
		public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) { SetResolution(w, h, fullscreen); }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public class Gyroscope
	{
		public bool enabled;
		public Vector3 gravity;
	}

	/// <summary>The device's input: nothing is pressed or touched unless a caller sets it.</summary>
	public static class Input
	{
		public static Vector3 mousePosition, acceleration;
		public static Touch[] touches = new Touch[0];
		public static string inputString = "";
		public static readonly Gyroscope gyro = new Gyroscope();
		/// <summary>Keys held, and keys and mouse buttons pressed or released this frame, as a caller sets them.</summary>
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<int> buttonsHeld = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }
	}

	public static class TouchScreenKeyboard
	{
		public static bool visible;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Stand-in Phone";
		public static string deviceUniqueIdentifier = "stand-in-device";
		public static string graphicsDeviceVendor = "Stand-in";
		public static string operatingSystem = "Android OS 4.4";
		public static int processorCount = Environment.ProcessorCount;
		public static bool supportsGyroscope;
		public static int systemMemorySize = 2048;
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}
}
