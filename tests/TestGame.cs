using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The game started from scene 0 on its own data folder, driven by the host's commands
public sealed class TestGame : IDisposable {
	public const string GoldenBall = "trickyshot.store.bundleskip";
	public readonly Game Game = new Game();
	/// <summary>
	/// A fresh folder per game, so no two tests share saves or promo files.
	/// </summary>
	public readonly string Data = Path.Combine(Path.GetTempPath(), "trickyshot-test-" + Guid.NewGuid().ToString("N"));
	RuntimePlatform platform;
	SystemLanguage language;
	int port;
	IDisposable promo;

	public TestGame(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, SystemLanguage language = SystemLanguage.English) {
		this.platform = platform;
		this.language = language;
	}

	// starts (or starts again, on the same data folder); returns what was printed
	public string Start() => NoScriptError(Game.Start(Data, port, platform, language));

	// the saved game before a start (what an earlier run left)
	public TestGame Saved(string key, object value) {
		// Pointed at this game's folder first, so Start later reads what is saved here.
		Application.persistentDataPath = Data;
		Engine.Reset();
		// Anything but an int must be a boxed float; the unboxing cast throws otherwise.
		if (value is int i) PlayerPrefs.SetInt(key, i);
		else PlayerPrefs.SetFloat(key, (float)value);
		PlayerPrefs.Save();
		return this;
	}

	// the promo server on a free loopback port, serving promo.json with that text (changed on later calls) and two textures
	public TestGame Promo(string json) {
		string folder = Path.Combine(Data, "promo-server");
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "promo.json"), json);
		// Later calls only change promo.json; the running server and textures stay.
		if (promo != null) return this;
		File.WriteAllBytes(Path.Combine(folder, "menu_promo.png"), new Texture2D(300, 150).EncodeToPNG());
		File.WriteAllBytes(Path.Combine(folder, "level_promo.png"), new Texture2D(500, 100).EncodeToPNG());
		// Port 0 lets the system pick a free port; the listener is stopped so the promo server can
		// bind it.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		promo = PromoServerApp.Start(port, folder);
		return this;
	}
	public static string PromoJson(int id, float probability = 1f, string url = "http://promo.example/game") =>
		"{\"id\": " + id + ", \"menu_texture\": \"menu_promo.png\", \"level_texture\": \"level_promo.png\", \"promo_url\": \"" + url + "\", \"promo_probability\": " + probability.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}";

	public string Run(params string[] commands) => NoScriptError(string.Concat(commands.Select(c => Game.Run(c))));
	// a script's exception is logged by the engine and the frame goes on: fail on it here
	static string NoScriptError(string printed) {
		// The whole log is searched, so an exception from any earlier step also fails here.
		string error = Engine.Log.Find(l => l.StartsWith("Exception "));
		Xunit.Assert.True(error == null, error);
		return printed;
	}

	// loads a level scene as the level tiles do and closes its tip window
	public string Play(int scene) {
		string s = Run("level " + scene);
		// Only levels with a tip window have a close button to click.
		return Screen.Contains("CloseButton") ? s + Run("click CloseButton") : s;
	}
	// a straight swipe up from the ball
	public string Kick() => Run("swipe 512 218 512 600 0.3");
	// a kick that reaches the goal; the done screen shows after its delay
	public string Score() => Kick() + Run("enter Ball Goal", "wait 4");

	public static string Screen => Game.ScreenText();
	public static string Level => Application.loadedLevelName;
	public static bool Logged(string line) => Engine.Log.Any(l => l.StartsWith(line));
	public static int Count(string line) => Engine.Log.Count(l => l.StartsWith(line));
	// an object by name, or by "name/child" path
	public static GameObject Find(string path) {
		string[] names = path.Split('/');
		Transform t = GameObject.Find(names[0])?.transform;
		// A missing step ends the walk and gives null.
		for (int i = 1; i < names.Length && t != null; i++) t = t.FindChild(names[i]);
		return t != null ? t.gameObject : null;
	}
	/// <summary>
	/// The path must exist; a missing object throws here.
	/// </summary>
	public static T Find<T>(string path) where T : Component => Find(path).GetComponent<T>();
	public static string Texture(string path) => Find<Renderer>(path).material.mainTexture?.name;
	public static int TextureWidth(string path) => Find<Renderer>(path).material.mainTexture.width;
	public static string Text(string path) => Find(path).GetComponentInChildren<TextMesh>().text;

	public void Dispose() {
		promo?.Dispose();
		// A folder still held open must not fail the test.
		try { Directory.Delete(Data, true); } catch (IOException) { }
	}
}
