// Stand-in for the Unity engine: Application, Time, Debug, Input, Screen, Resources and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
	public static class Application {
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>
		/// Settable here so the host can redirect saves; in Unity, persistentDataPath is read-only.
		/// </summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TrickyShot");
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int levelCount => Engine.scenes.Count;
		public static bool isQuitting { get; internal set; }

		public static void LoadLevel(int index) => Engine.QueueLoad(index, false);
		public static void LoadLevel(string name) => Load(name, false);
		public static void LoadLevelAdditive(int index) => Engine.QueueLoad(index, true);
		public static void LoadLevelAdditive(string name) => Load(name, true);
		static void Load(string name, bool additive) {
			int i = Engine.SceneIndex(name);
			if (i < 0) Engine.Record((additive ? "LoadLevelAdditive " : "LoadLevel ") + name + " (no such scene)");
			else Engine.QueueLoad(i, additive);
		}
		/// <summary>
		/// Only logs the URL here, unlike Unity, which opens it in the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) => Engine.Record("OpenURL " + url);
		public static void Quit() {
			Engine.Record("Quit");
			isQuitting = true;
			foreach (GameObject go in Engine.Live()) go.SendMessage("OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
		internal static void Reset() {
			time = deltaTime = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public static class Debug {
		/// <summary>
		/// Always false here, unlike Unity, which gives true in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild => false;
		/// <summary>
		/// Prints to stderr only when Engine.Verbose is set, unlike Unity, which always logs the
		/// message.
		/// </summary>
		public static void Log(object message) { if (Engine.Verbose) Console.Error.WriteLine(message); }
	}

	public static class Screen {
		/// <summary>
		/// Settable here so the host can pick a size; in Unity, width and height are read-only.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	// what the host set, taken at the start of each frame
	public static class Input {
		static Vector3 mouse;
		static bool held, down, up;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static int touches;
		internal static void Update() {
			down = Engine.MouseHeld && !held;
			up = !Engine.MouseHeld && held;
			held = Engine.MouseHeld;
			mouse = Engine.MousePosition;
			keys = new HashSet<KeyCode>(Engine.KeysHeld);
			touches = Engine.TouchCount;
		}
		internal static void Reset() {
			held = false;
			Update();
		}
		public static Vector3 mousePosition => mouse;
		/// <summary>
		/// Only button 0 is simulated; other buttons always read false here, unlike Unity, which
		/// also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static int touchCount => touches;
	}

	public static class Resources {
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly (string ext, Type kind)[] kinds = { (".png", typeof(Texture2D)), (".wav", typeof(AudioClip)), (".mat", typeof(Material)), (".ttf", typeof(Font)) };

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance) {
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab) && systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
			if (Engine.ResourcesRoot == null) return null;
			foreach (var (ext, kind) in kinds) {
				string file = Path.Combine(Engine.ResourcesRoot, path + ext);
				if (!systemTypeInstance.IsAssignableFrom(kind) || !File.Exists(file)) continue;
				if (!cache.TryGetValue(file, out Object o)) cache[file] = o = Read(file, ext);
				return o;
			}
			return null;
		}
		static Object Read(string file, string ext) {
			string name = Path.GetFileNameWithoutExtension(file);
			if (ext == ".png") {
				var t = new Texture2D(0, 0) { name = name };
				t.LoadImage(File.ReadAllBytes(file));
				return t;
			}
			if (ext == ".wav") return new AudioClip(name, WavLength(File.ReadAllBytes(file)));
			if (ext == ".mat") return new Material { name = name };
			return new Font(name);
		}
		// seconds of sound: the data chunk's size over the fmt chunk's byte rate
		static float WavLength(byte[] b) {
			int rate = 0, data = 0;
			for (int i = 12, size; i + 8 <= b.Length && (size = BitConverter.ToInt32(b, i + 4)) >= 0; i += 8 + size + (size & 1)) {
				string id = Encoding.ASCII.GetString(b, i, 4);
				if (id == "fmt " && i + 20 <= b.Length) rate = BitConverter.ToInt32(b, i + 16);
				if (id == "data") data = size;
			}
			return rate > 0 ? (float)data / rate : 0;
		}
		public static void UnloadAsset(Object assetToUnload) {
			foreach (string k in cache.Where(e => ReferenceEquals(e.Value, assetToUnload)).Select(e => e.Key).ToList()) cache.Remove(k);
		}
		/// <summary>
		/// Does nothing here, unlike Unity, which unloads assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	// kept in persistentDataPath/PlayerPrefs.txt, one "kind key value" a line
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;
		static Dictionary<string, object> Prefs { get { if (prefs == null) Load(); return prefs; } }
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		internal static void Load() {
			prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath)) {
				string[] p = line.Split(' ');
				if (p.Length != 3) continue;
				string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
				prefs[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Prefs.Select(e => (e.Value is int ? "i " : e.Value is float ? "f " : "s ") + Uri.EscapeDataString(e.Key) + " " +
				Uri.EscapeDataString(e.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(e.Value, CultureInfo.InvariantCulture))));
		}
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteAll() => Prefs.Clear();
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0);
		public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static void SetString(string key, string value) => Prefs[key] = value ?? "";
	}
}
