// Stand-in for the game's promo server: serves the promo description and the textures it names from a folder, on 127.0.0.1 only.
using System;
using System.IO;
using System.Net;
using System.Threading;

public static class PromoServerApp
{
	public const int DefaultPort = 8765;

	// Usage: PromoServer [--port N] [--folder PATH]
	public static int Main(string[] args)
	{
		int port = DefaultPort;
		string folder = null;
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			else if (args[i] == "--folder") folder = args[i + 1];
		}
		using (Start(port, folder)) {
			Console.WriteLine("Promo server on http://127.0.0.1:" + port + "/promo/promo");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
		}
		return 0;
	}

	// The "promo" folder beside this project, found from the running program's folder
	public static string DefaultFolder()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) {
			foreach (string sub in new[] { "promo", Path.Combine("stubs", "PromoServer", "promo") }) {
				string path = Path.Combine(d.FullName, sub);
				if (File.Exists(Path.Combine(path, "promo.json"))) return path;
			}
		}
		return null;
	}

	// Serves until the returned object is disposed
	public static IDisposable Start(int port, string folder = null)
	{
		folder = Path.GetFullPath(folder ?? DefaultFolder() ?? throw new DirectoryNotFoundException("promo folder not found"));
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Thread thread = new Thread(() => {
			while (listener.IsListening) {
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch (Exception) { break; }
				Serve(context, folder);
			}
		});
		thread.IsBackground = true;
		thread.Start();
		return listener;
	}

	// GET /promo/promo?lang=... -> promo.json; GET /promo/<file> -> that file of the folder
	static void Serve(HttpListenerContext context, string folder)
	{
		HttpListenerResponse response = context.Response;
		try {
			string path = context.Request.Url.AbsolutePath;
			string name = path.StartsWith("/promo/") ? path.Substring(7) : "";
			string file = name == "promo" ? "promo.json" : name;
			string full = Path.Combine(folder, file);
			if (context.Request.HttpMethod != "GET" || file.Length == 0 || file != Path.GetFileName(file) || file == ".." || !File.Exists(full)) {
				response.StatusCode = 404;
				return;
			}
			byte[] body = File.ReadAllBytes(full);
			response.ContentType = file.EndsWith(".json") ? "application/json" : "image/png";
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		} catch (Exception) {
			response.StatusCode = 500;
		} finally {
			response.Close();
		}
	}
}
