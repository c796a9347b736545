using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// Plays Unity's part: starts the game, runs its frames and turns commands into the player's input
public class Game {
	/// <summary>
	/// Length of one stepped frame; wait turns seconds into frames with it, so wait 0.5 steps
	/// round(0.5 × 60) = 30 frames.
	/// </summary>
	public const float FrameTime = 1f / 60f;
	public const string PromoHost = "promo-server.example";
	/// <summary>
	/// What Report has already printed: the level number (-1, so the first report always names one)
	/// and how many Engine.Log lines.
	/// </summary>
	int shownLevel = -1, logSeen;
	string shownScreen = "", loading;

	// src/Assets/Resources, found above the program's folder
	public static string ResourcesFolder() {
		// Walks up from the program's folder, checking that folder first and then each parent; the
		// nearest match wins, and passing the file system root throws.
		for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) {
			string p = Path.Combine(d.FullName, "src", "Assets", "Resources");
			if (Directory.Exists(p)) return p;
		}
		throw new DirectoryNotFoundException("src/Assets/Resources not found above " + AppContext.BaseDirectory);
	}

	// Starts the game as Unity would (scene 0, then the main menu); returns what the screen shows
	public string Start(string dataPath = null, int promoPort = 0, RuntimePlatform platform = RuntimePlatform.WindowsPlayer, SystemLanguage language = SystemLanguage.English) {
		// Set before Engine.Reset, which reloads PlayerPrefs from this folder; null keeps the
		// current path.
		if (dataPath != null) Application.persistentDataPath = dataPath;
		Engine.Reset();
		BillingPluginAndroid.Reset();
		FacebookPluginAndroid.Reset();
		GameServicesPluginAndroid.Logged = AdPluginAndroid.BannerVisible = AndroidToolsPlugin.QuitDialogShown = false;
		Engine.ResourcesRoot = ResourcesFolder();
		Screen.width = 1024;
		Screen.height = 768;
		Application.platform = platform;
		Application.systemLanguage = language;
		if (promoPort > 0) WWW.HostMap[PromoHost] = "127.0.0.1:" + promoPort;
		// Registered after Engine.Reset, which clears the scene table.
		Scenes.Register();
		shownLevel = -1;
		shownScreen = "";
		logSeen = 0;
		Application.LoadLevel(0);
		// The load queued above happens at the end of the next frame; up to 100 frames are stepped
		// for scene 0 to reach main_menu, and if it never does Start goes on without error.
		for (int i = 0; i < 100 && Application.loadedLevelName != "main_menu"; i++) Step();
		Frames(3);
		return Report();
	}

	// Runs one command and returns what changed
	public string Run(string command) {
		List<string> a = Words(command);
		if (a.Count == 0) return "";
		string said = null;
		try {
			said = Do(a);
		} catch (Exception e) {
			// ArgumentException and its subclasses print only their message, which covers the
			// host's own usage errors and a List index out of range when a command has too few
			// words; others, such as a FormatException from a bad number, also print their type
			// name.
			said = "error: " + (e is ArgumentException ? "" : e.GetType().Name + ": ") + e.Message + "\n";
		}
		// Report runs after a failure too, so whatever the command changed before throwing is
		// still printed.
		return said + Report();
	}

	string Do(List<string> a) {
		// a single name may be given without quotes
		string arg = a.Count > 1 ? string.Join(" ", a.Skip(1)) : null;
		switch (a[0]) {
		case "tap": Tap(new Vector3(F(a[1]), F(a[2]), 0)); break;
		case "swipe":
			// The middle point is used only when both its numbers are given (more than seven
			// words); a lone sixth number is ignored.
			Swipe(new Vector3(F(a[1]), F(a[2]), 0), new Vector3(F(a[3]), F(a[4]), 0), F(a[5]), a.Count > 7 ? new Vector3(F(a[6]), F(a[7]), 0) : (Vector3?)null);
			break;
		case "click": Tap(ClickPoint(arg)); break;
		case "touch": Tap(ScreenPoint(arg)); break;
		case "collide": Engine.Collide(Find(a[1]), Find(a[2]), new Vector3(0, 0, a.Count > 3 ? F(a[3]) : 5f)); break;
		case "enter":
		case "exit": Engine.Trigger(Find(a[1]), Find(a[2]), a[0] == "enter"); break;
		case "push": (Find(a[1]).rigidbody ?? throw new ArgumentException(a[1] + " has no Rigidbody")).AddForce(new Vector3(F(a[2]), F(a[3]), F(a[4])), ForceMode.Impulse); break;
		case "break": Find(arg).SendMessage("OnJointBreak", 100f); break;
		// Rounded to whole frames: wait 0.01 gives round(0.6) = 1 frame, and wait 0 steps none.
		case "wait": Frames(Mathf.RoundToInt(F(a[1]) / FrameTime)); break;
		case "key":
			KeyCode key = Parse<KeyCode>(arg);
			// Held across two frames, so GetKey reads true in both before the key is let go.
			Engine.KeysHeld.Add(key);
			Frames(2);
			Engine.KeysHeld.Remove(key);
			break;
		case "lang": Application.systemLanguage = Parse<SystemLanguage>(arg); break;
		case "platform": Application.platform = Parse<RuntimePlatform>(arg); break;
		case "quit": AndroidToolsPlugin.AnswerQuitDialog(arg == "yes"); break;
		case "billing": BillingPluginAndroid.Available = arg == "on"; break;
		case "friend": FacebookPluginAndroid.AddFriend(a[1], a.Count > 2 ? int.Parse(a[2]) : 0); break;
		case "ads":
			if (arg == "hide") AdManager.Instance.hideAd();
			else AdManager.Instance.Enable(arg == "on");
			break;
		case "level": // as if picked from the menu: leave the current screen (done or pause menu), then load the scene
			int level = int.TryParse(arg, out int n) ? n : Scene(arg);
			if (level < Scenes.StartLevel || level >= Application.levelCount) throw new ArgumentException("no level " + arg);
			// The menu is left first from any level but StartLevel, or when StartLevel itself is
			// asked for: at level 5, level 7 calls GotoMainMenu then LoadLevel(7); at StartLevel
			// it only calls LoadLevel(7); asking for StartLevel only calls GotoMainMenu.
			if (Application.loadedLevel != Scenes.StartLevel || level == Scenes.StartLevel) LevelManager.Instance.GotoMainMenu();
			if (level != Scenes.StartLevel) LevelManager.Instance.LoadLevel(level);
			break;
		case "show": return Show(arg);
		default: throw new ArgumentException("unknown command " + a[0] + " (tap swipe click touch collide enter exit push break wait key lang platform quit billing friend ads level show)");
		}
		// Three frames let a load queued by the command finish and the GUI draw again.
		Frames(3);
		return null;
	}

	#region Input
	public void Step() {
		// The level is read before the frame because a queued load runs at the end of
		// Engine.Frame, after OnGUI, so when it changed, GUI.DrawList still holds that frame's
		// drawing; the -1 before the first load and scene 0 are left out.
		int level = Application.loadedLevel;
		Engine.Frame(FrameTime);
		// the frame that loaded a level drew the screen shown while loading
		if (level != Application.loadedLevel && level > 0) {
			string tex = string.Join(", ", GUI.DrawList.Where(d => d.Kind == "Texture").Select(d => d.Text));
			if (tex != "") loading = tex;
		}
	}
	public void Frames(int n) { for (int i = 0; i < n && !Application.isQuitting; i++) Step(); }

	// press and release at a screen point (pixels, origin bottom left)
	public void Tap(Vector3 p) {
		// Pressed on one frame and released on the next, so GetMouseButtonDown and
		// GetMouseButtonUp each read true on one frame.
		Engine.MousePosition = p;
		Engine.MouseHeld = true;
		Step();
		Engine.MouseHeld = false;
		Step();
	}

	// press, move frame by frame over the duration (through a middle point if given), release
	public void Swipe(Vector3 from, Vector3 to, float seconds, Vector3? mid = null) {
		// At least one move step; 0.5 seconds gives 30. With a middle point, the first half of t
		// runs from to mid and the second half from mid to to, so t = 0.5 lands exactly on mid.
		int n = Math.Max(1, Mathf.RoundToInt(seconds / FrameTime));
		Engine.MousePosition = from;
		Engine.MouseHeld = true;
		Step();
		for (int i = 1; i <= n; i++) {
			float t = (float)i / n;
			Engine.MousePosition = mid == null ? Vector3.Lerp(from, to, t) : t < 0.5f ? Vector3.Lerp(from, mid.Value, 2 * t) : Vector3.Lerp(mid.Value, to, 2 * t - 1);
			Step();
		}
		Engine.MouseHeld = false;
		Step();
	}

	// a point inside the last drawn button or toggle of that style (or text), clear of the others
	public Vector3 ClickPoint(string style) {
		List<GUI.DrawCall> all = GUI.DrawList.Where(d => (d.Kind == "Button" || d.Kind == "Toggle") && d.Rect.width > 0 && d.Rect.height > 0).ToList();
		// A style match is preferred over a text match, and among matches the last one drawn,
		// which lies on top.
		GUI.DrawCall b = all.LastOrDefault(d => d.Style == style) ?? all.LastOrDefault(d => d.Text == style);
		if (b == null) throw new ArgumentException("no button " + style + " on the screen");
		Rect r = b.Rect;
		Vector2 p = r.center;
		// Tries the centre, the four quarter points, then two near-corner points, and takes the
		// first that no other button covers; if all are covered, the centre is used.
		foreach (float[] f in new[] { new[] { .5f, .5f }, new[] { .25f, .25f }, new[] { .75f, .25f }, new[] { .25f, .75f }, new[] { .75f, .75f }, new[] { .1f, .1f }, new[] { .9f, .9f } }) {
			var q = new Vector2(r.x + r.width * f[0], r.y + r.height * f[1]);
			if (!all.Any(o => o != b && o.Rect.Contains(q))) { p = q; break; }
		}
		// GUI rectangles measure y down from the top, input up from the bottom: with a height of
		// 768, y = 100 becomes 668.
		return new Vector3(p.x, Screen.height - p.y, 0);
	}

	// where the main camera shows the named object
	public Vector3 ScreenPoint(string name) {
		GameObject go = Find(name);
		Collider c = go.collider;
		Vector3 s = Camera.main.WorldToScreenPoint(c != null ? go.transform.TransformPoint(c.center) : go.transform.position);
		if (s.z <= 0 || s.x < 0 || s.x > Screen.width || s.y < 0 || s.y > Screen.height) throw new ArgumentException(name + " is not on the screen");
		return new Vector3(s.x, s.y, 0);
	}
	#endregion

	#region Lookups
	public static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);
	public static T Find<T>(string name) where T : Component => Find(name).GetComponent<T>();
	public static int Scene(string name) {
		int i = Engine.SceneIndex(name);
		return i >= 0 ? i : throw new ArgumentException("no level " + name);
	}
	static float F(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	static T Parse<T>(string s) where T : struct => Enum.TryParse(s, true, out T v) ? v : throw new ArgumentException("unknown " + typeof(T).Name + " " + s);
	// words of a command up to a # comment; "quoted words" keep their spaces
	static List<string> Words(string line) {
		var words = new List<string>();
		int hash = line.IndexOf('#');
		if (hash >= 0) line = line.Substring(0, hash);
		// After splitting on quotes, the odd pieces were inside quotes and are marked so they stay
		// whole: click "Play Now" x gives click, Play Now, x, and an unclosed quote keeps the rest
		// of the line as one word.
		foreach (string part in line.Trim().Split('"').Select((p, i) => i % 2 == 1 ? "\"" + p : p))
			if (part.StartsWith("\"")) words.Add(part.Substring(1));
			else words.AddRange(part.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
		return words;
	}
	#endregion

	#region What is printed
	// what the screen shows: the last frame's GUI calls, empty rectangles left out
	public static string ScreenText() {
		var sb = new StringBuilder();
		foreach (GUI.DrawCall d in GUI.DrawList) {
			if (d.Rect.width <= 0 || d.Rect.height <= 0) continue;
			sb.Append("  " + d.Kind + " " + (d.Style == "" ? "-" : d.Style) + (d.Text != "" ? " \"" + d.Text + "\"" : ""));
			sb.AppendLine(" " + Mathf.RoundToInt(d.Rect.x) + "," + Mathf.RoundToInt(d.Rect.y) + " " + Mathf.RoundToInt(d.Rect.width) + "x" + Mathf.RoundToInt(d.Rect.height));
		}
		return sb.ToString();
	}

	// new log lines, the loaded level and the screen when they changed
	string Report() {
		var sb = new StringBuilder();
		for (; logSeen < Engine.Log.Count; logSeen++) sb.AppendLine("log: " + Engine.Log[logSeen]);
		if (loading != null) sb.AppendLine("drawn while loading: " + loading);
		loading = null;
		if (shownLevel != Application.loadedLevel) {
			shownLevel = Application.loadedLevel;
			sb.AppendLine("level: " + shownLevel + " " + Application.loadedLevelName);
		}
		string screen = ScreenText();
		// The screen is compared as text and printed only when it differs, so a frame that redraws
		// the same GUI adds nothing.
		if (screen != shownScreen) {
			shownScreen = screen;
			sb.Append(screen == "" ? "screen: nothing drawn\n" : "screen:\n" + screen);
		}
		return sb.ToString();
	}

	// an object and its children (position, screen point, components), or the game's state
	public static string Show(string name) {
		if (name == null)
			return "time scale " + Time.timeScale + ", sound " + (AudioManager.Instance.IsSoundEnabled() ? "on" : "off") + ", volume " + AudioListener.volume
				+ ", camera " + (Camera.main != null ? Camera.main.name : "none") + ", banner " + (AdPluginAndroid.BannerVisible ? "shown" : "hidden") + "\n";
		var sb = new StringBuilder();
		Describe(Find(name).transform, "", sb);
		return sb.ToString();
	}
	static void Describe(Transform t, string indent, StringBuilder sb) {
		sb.Append(indent + t.name + " at " + V(t.position));
		if (t.rotation != Quaternion.identity) sb.Append(" turned " + V(t.eulerAngles));
		Camera cam = Camera.main;
		if (cam != null && cam.transform != t) {
			Vector3 s = cam.WorldToScreenPoint(t.position);
			if (s.z > 0) sb.Append(" screen " + Mathf.RoundToInt(s.x) + "," + Mathf.RoundToInt(s.y));
		}
		// GetComponentsInChildren also returns the children's components; only this object's own,
		// minus its Transform, are kept, since children get their own lines.
		foreach (Component c in t.GetComponentsInChildren<Component>()) if (c.transform == t && !(c is Transform)) sb.Append(" " + Describe(c));
		sb.AppendLine();
		// Children are listed down to four levels below the named object; deeper ones are left
		// out.
		if (indent.Length < 8) foreach (Transform ch in t) Describe(ch, indent + "  ", sb);
	}
	static string Describe(Component c) {
		string on(bool b) => b ? "on" : "off";
		switch (c) {
		case Renderer r: return c.GetType().Name + "(" + on(r.enabled) + (r.sharedMaterial?.name is string mat && mat != "" ? " " + mat : "") + Tex(r.sharedMaterial?.mainTexture) + ")";
		case AudioSource a: return "AudioSource(" + (a.clip != null ? a.clip.name : "-") + (a.isPlaying ? " playing" : "") + ")";
		case TextMesh m: return "TextMesh(\"" + m.text.Replace("\n", "\\n") + "\")";
		case Camera k: return "Camera(" + on(k.enabled) + ")";
		case Rigidbody b: return "Rigidbody(" + V(b.velocity) + (b.IsSleeping() ? " asleep" : "") + (b.isKinematic ? " kinematic" : "") + ")";
		case Collider k: return "Collider(" + on(k.enabled) + (k.isTrigger ? " trigger" : "") + ")";
		case Animation n: return "Animation(" + (n.isPlaying ? "playing" : "still") + ")";
		case ParticleEmitter p: return "ParticleEmitter(" + on(p.enabled) + " " + p.maxEnergy + ")";
		case Cloth k: return "Cloth(" + on(k.enabled) + ")";
		// The first matching case wins, so the cases above take precedence for any type that is
		// also a Behaviour.
		case Behaviour b: return c.GetType().Name + (b.enabled ? "" : "(off)");
		default: return c.GetType().Name;
		}
	}
	static string Tex(Texture t) => t == null ? "" : " " + (t.name != "" ? t.name + " " : "") + t.width + "x" + t.height;
	static string V(Vector3 v) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", R(v.x), R(v.y), R(v.z));
	/// <summary>
	/// Rounds to two places; adding 0.0 turns -0 into 0, so V never prints -0.
	/// </summary>
	static double R(float f) => Math.Round(f, 2) + 0.0;
	#endregion
}
