// Stand-in for the game engine's services (UnityEngine): Time, Input fed by the start through the
// game's input settings, Application with scene loading through the scenes the start registers,
// PlayerPrefs saved to a file, Resources read from the game's Resources folder, Debug and the
// platform types, kept as state only. Not the engine itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the engine's global services as static state. Time and Input move on only when
	/// Advance, BeginFrame and EndFrame are called. Axes and buttons come from a settings file read
	/// on first use. Scene loads set pending fields on Engine, and PlayerPrefs and Resources read
	/// and write files under set paths.
	/// </summary>
	public static class Time
	{
		static float timeNow, frameDelta;
		internal static float levelLoadTime;
		internal static bool inFixed;
		/// <summary>
		/// realtimeSinceStartup is a writable field that Advance raises by Engine.FrameTime,
		/// ignoring timeScale, rather than the wall clock Unity reads.
		/// </summary>
		public static float timeScale = 1, fixedDeltaTime = 0.02f, realtimeSinceStartup;
		public static int frameCount;
		public static float time { get { return timeNow; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		/// <summary>
		/// Returns the raw frame delta, with no smoothing as in Unity.
		/// </summary>
		public static float smoothDeltaTime { get { return frameDelta; } }
		public static float timeSinceLevelLoad { get { return timeNow - levelLoadTime; } }
		internal static void Reset() { timeNow = frameDelta = levelLoadTime = realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; inFixed = false; }
		internal static void Advance()
		{
			frameDelta = Engine.FrameTime * timeScale;
			timeNow += frameDelta;
			realtimeSinceStartup += Engine.FrameTime;
			frameCount++;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, LeftShift, RightShift, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0, Mouse1, Menu,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public static class Input
	{
		class Axis { public List<KeyCode> pos = new List<KeyCode>(), neg = new List<KeyCode>(); public int padAxis; }
		static Dictionary<string, Axis> axes;
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>(), fed = new HashSet<KeyCode>();
		static bool[] mouseHeld = new bool[3], mouseWas = new bool[3], mouseFed = new bool[3];
		static float[] padAxes = new float[12];
		static List<string> joysticks = new List<string>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;
		public static bool multiTouchEnabled;

		// The start's side: what the player holds now; the next frame sees it.
		public static void SetKey(KeyCode k, bool down) { if (down) fed.Add(k); else fed.Remove(k); }
		public static void SetMouse(int button, bool down) { mouseFed[button] = down; }
		public static void SetPadAxis(int axis, float value) { padAxes[axis] = value; }
		public static void PlugPad(string name) { joysticks.Add(name); }
		internal static void Reset()
		{
			held.Clear(); wasHeld.Clear(); fed.Clear(); joysticks.Clear();
			mouseHeld = new bool[3]; mouseWas = new bool[3]; mouseFed = new bool[3]; padAxes = new float[12];
			mousePosition = Vector3.zero; touches = new Touch[0];
		}
		internal static void BeginFrame()
		{
			held = new HashSet<KeyCode>(fed);
			mouseHeld = (bool[])mouseFed.Clone();
		}
		internal static void EndFrame()
		{
			wasHeld = new HashSet<KeyCode>(held);
			mouseWas = (bool[])mouseHeld.Clone();
		}

		// The game's input settings: "Name = positive keys | negative keys | pad axis".
		static Axis Find(string name)
		{
			if (axes == null)
			{
				axes = new Dictionary<string, Axis>();
				foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.txt")))
				{
					if (line.Trim().StartsWith("#") || !line.Contains("=")) continue;
					string[] parts = line.Substring(line.IndexOf('=') + 1).Split('|');
					Axis a = new Axis();
					a.pos = Keys(parts[0]);
					if (parts.Length > 1) a.neg = Keys(parts[1]);
					if (parts.Length > 2 && parts[2].Trim() != "") a.padAxis = int.Parse(parts[2].Trim());
					axes[line.Substring(0, line.IndexOf('=')).Trim()] = a;
				}
			}
			Axis found;
			if (!axes.TryGetValue(name, out found)) throw new ArgumentException("Input Axis " + name + " is not setup.");
			return found;
		}
		static List<KeyCode> Keys(string s) { return s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)).ToList(); }

		public static float GetAxisRaw(string name)
		{
			Axis a = Find(name);
			float v = (a.pos.Any(held.Contains) ? 1 : 0) - (a.neg.Any(held.Contains) ? 1 : 0);
			if (v == 0 && a.padAxis > 0 && joysticks.Count > 0) v = padAxes[a.padAxis];
			return v;
		}
		/// <summary>
		/// Has no smoothing: it gives GetAxisRaw's value at once, whereas Unity eases key axes
		/// toward it by the axis's sensitivity and gravity.
		/// </summary>
		public static float GetAxis(string name) { return GetAxisRaw(name); }
		// A button is either key of its axis, as with the engine's key axes.
		static IEnumerable<KeyCode> Buttons(string name) { Axis a = Find(name); return a.pos.Concat(a.neg); }
		public static bool GetButton(string name) { return Buttons(name).Any(held.Contains); }
		public static bool GetButtonDown(string name) { return Buttons(name).Any(GetKeyDown); }
		public static bool GetButtonUp(string name) { return Buttons(name).Any(GetKeyUp); }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return held.Contains(k) && !wasHeld.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !held.Contains(k) && wasHeld.Contains(k); }
		public static bool anyKey { get { return held.Count > 0 || mouseHeld.Any(b => b); } }
		public static bool anyKeyDown { get { return held.Any(k => !wasHeld.Contains(k)) || Enumerable.Range(0, 3).Any(GetMouseButtonDown); } }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseHeld[b] && !mouseWas[b]; }
		public static bool GetMouseButtonUp(int b) { return !mouseHeld[b] && mouseWas[b]; }
		public static string[] GetJoystickNames() { return joysticks.ToArray(); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static void ResetInputAxes() { held.Clear(); fed.Clear(); }
		/// <summary>
		/// Always zero, where Unity reads the device's accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor = 7,
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, FlashPlayer = 15
	}
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class AsyncOperation : YieldInstruction
	{
		internal int level;
		public float progress;
		public bool isDone, allowSceneActivation = true;
		public int priority;
		// Loading moves on a tenth a frame up to 0.9; it activates (loads the scene) only when allowed.
		internal void Tick()
		{
			if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.1f); return; }
			if (!allowSceneActivation) return;
			Engine.pendingAsync = null;
			Engine.LoadScene(level);
			progress = 1; isDone = true;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel = -1;
		public static string loadedLevelName = "";
		public static bool isEditor, isLoadingLevel;
		public static string absoluteURL = "", srcValue = "";
		public static int targetFrameRate = -1;
		public static List<string> openedURLs = new List<string>();
		public static bool isWebPlayer { get { return platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get { return Path.GetDirectoryName(PlayerPrefs.path); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int levelCount { get { return Engine.scenes.Count; } }
		internal static void Reset() { loadedLevel = -1; loadedLevelName = ""; openedURLs.Clear(); }

		static int Index(string name)
		{
			int i = Engine.scenes.FindIndex(s => s.Key == name);
			if (i < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return i;
		}
		public static void LoadLevel(int index) { if (index >= 0 && index < Engine.scenes.Count) Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { LoadLevel(Index(name)); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation { level = index };
			if (index >= 0 && index < Engine.scenes.Count) Engine.pendingAsync = op;
			return op;
		}
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Index(name)); }
		public static bool CanStreamedLevelBeLoaded(int level) { return level < Engine.scenes.Count; }
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.scenes.Any(s => s.Key == name); }
		public static float GetStreamProgressForLevel(int level) { return 1; }
		public static float GetStreamProgressForLevel(string name) { return 1; }
		/// <summary>
		/// Records and prints the address instead of opening it as Unity does; ExternalCall and
		/// ExternalEval below likewise only print and run no page script.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Engine.output("[open URL " + url + "]"); }
		public static void Quit() { Engine.output("[quit]"); Engine.quit = true; }
		public static void ExternalCall(string f, params object[] args) { Engine.output("[external call " + f + "]"); }
		public static void ExternalEval(string js) { Engine.output("[external eval]"); }
	}

	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "racer-prefs.txt");
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(path)) return values;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] p = line.Split('\t');
					if (p.Length < 3) continue;
					string v = p[2].Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
					values[p[0]] = p[1] == "int" ? (object)int.Parse(v) : p[1] == "float" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
				}
				return values;
			}
		}
		// Forgets what was read, so the next call reads the file at path.
		public static void Reload() { values = null; }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, Values.OrderBy(k => k.Key, StringComparer.Ordinal).Select(k => k.Key + "\t" +
				(k.Value is int ? "int" : k.Value is float ? "float" : "string") + "\t" +
				Convert.ToString(k.Value, System.Globalization.CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t")));
		}
		/// <summary>
		/// Each change, deletion or clear is written to the file at once, where Unity keeps changes
		/// in memory until Save or quit.
		/// </summary>
		static void Set(string k, object v) { Values[k] = v; Save(); }
		public static void SetInt(string k, int v) { Set(k, v); }
		public static void SetFloat(string k, float v) { Set(k, v); }
		public static void SetString(string k, string v) { Set(k, v ?? ""); }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { object v; return Values.TryGetValue(k, out v) && v is int ? (int)v : d; }
		public static float GetFloat(string k) { return GetFloat(k, 0); }
		public static float GetFloat(string k, float d) { object v; return Values.TryGetValue(k, out v) && v is float ? (float)v : d; }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { object v; return Values.TryGetValue(k, out v) && v is string ? (string)v : d; }
		public static bool HasKey(string k) { return Values.ContainsKey(k); }
		public static void DeleteKey(string k) { Values.Remove(k); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static IEnumerable<KeyValuePair<string, object>> All() { return Values.OrderBy(k => k.Key, StringComparer.Ordinal); }
	}

	public class TextAsset : Object
	{
		public string text;
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Textures, audio clips, GUISkins and Materials come back as placeholders even when no
		/// file exists, where Unity returns null for a missing asset.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab)) return type.IsInstanceOfType(prefab) ? prefab : null;
			string key = type.Name + ":" + path;
			Object o;
			if (loaded.TryGetValue(key, out o)) return o;
			string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(folder, path)))
				? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(folder, path)), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file != null && typeof(ScriptableObject).IsAssignableFrom(type))
			{
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				LitJson.JsonData data = LitJson.JsonMapper.ToObject(File.ReadAllText(file));
				foreach (string field in data.Keys)
				{
					System.Reflection.FieldInfo f = type.GetField(field);
					if (f != null) f.SetValue(so, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, data[field].ToString()) : Convert.ChangeType(f.FieldType == typeof(bool) ? (object)(bool)data[field] : data[field].ToString(), f.FieldType));
				}
				o = so;
			}
			else if (file != null && (type == typeof(TextAsset) || type == typeof(Object))) o = new TextAsset { text = File.ReadAllText(file) };
			else if (typeof(Texture).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type) || type == typeof(GUISkin) || type == typeof(Material))
				o = Placeholder.Make(type, path);
			else return null;
			o.name = Path.GetFileName(path);
			return loaded[key] = o;
		}
		public static Object[] FindObjectsOfTypeAll(Type t) { return Object.FindObjectsOfType(t); }
		/// <summary>
		/// Returns a finished operation and frees nothing; the cache keeps every loaded asset.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
	}

	// Missing art: a blank texture, a silent clip, a plain skin, named by its path or field.
	public static class Placeholder
	{
		public static Object Make(Type type, string name)
		{
			Object o = type == typeof(RenderTexture) ? new RenderTexture(64, 64, 0) : type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(64, 64) : (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild;
		public static void Log(object m) { Engine.output(Convert.ToString(m)); }
		public static void LogWarning(object m) { Engine.output("Warning: " + m); }
		public static void LogError(object m) { Engine.output("Error: " + m); }
		public static void LogException(Exception e) { Engine.output("Exception: " + e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public struct Resolution { public int width, height, refreshRate; }
	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static float dpi = 96;
		public static bool fullScreen, showCursor = true, autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo
	{
		public static string deviceModel = "Stand-in PC", deviceUniqueIdentifier = "stand-in", operatingSystem = "Linux";
		public static DeviceType deviceType = DeviceType.Desktop;
		public static int systemMemorySize = 4096, graphicsMemorySize = 512, graphicsPixelFillrate = 10000, processorCount = 2;
	}

	public static class QualitySettings
	{
		public static int antiAliasing, level;
		public static void SetQualityLevel(int l) { level = l; }
		public static void SetQualityLevel(int l, bool expensive) { level = l; }
	}
	public static class RenderSettings { public static bool fog; public static Color ambientLight; }
	public static class AudioListener { public static float volume = 1; public static bool pause; }
	/// <summary>
	/// Any name but "Default", even an undefined one, gets a number from its hash in 8 to 31. Unity
	/// returns -1 for an undefined name and fixed low indices for its built-in layers.
	/// </summary>
	public static class LayerMask { public static int NameToLayer(string n) { return n == "Default" ? 0 : Math.Abs(n.GetHashCode() % 24) + 8; } }

	// A download: no server here, so only file addresses are read; others fail with an error.
	public class WWW : YieldInstruction
	{
		public string url, text = "", error;
		public bool isDone = true;
		public float progress = 1;
		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, (byte[])null) { }
		public WWW(string url, byte[] post)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://")) text = File.ReadAllText(new Uri(url).LocalPath);
				else error = "no network here";
			}
			catch (Exception e) { error = e.Message; }
		}
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
	public class WWWForm
	{
		public Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string k, string v) { fields[k] = v; }
		public void AddField(string k, int v) { fields[k] = v.ToString(); }
	}
}
