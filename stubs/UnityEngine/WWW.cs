// Stand-in for the Unity engine: WWW downloads (http(s) on this machine only, and file://), done at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public class WWW : YieldInstruction {
		// host name -> "127.0.0.1:port": where a named server is reached on this machine
		public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public readonly string url;
		public readonly byte[] bytes = new byte[0];
		public readonly string error;
		public bool isDone => true;
		Texture2D tex;

		public WWW(string url) {
			this.url = url;
			try {
				var uri = new UriBuilder(url);
				if (uri.Scheme == "file") bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else if (uri.Scheme == "http" || uri.Scheme == "https") {
					if (HostMap.TryGetValue(uri.Host, out string to)) {
						int colon = to.LastIndexOf(':');
						uri.Host = colon > 0 ? to.Substring(0, colon) : to;
						if (colon > 0) uri.Port = int.Parse(to.Substring(colon + 1));
					}
					// Any host other than this machine fails with this error, where Unity would go
					// out to the network.
					if (!IsLoopback(uri.Host)) throw new Exception("Cannot resolve destination host: " + uri.Host);
					using (HttpResponseMessage res = client.GetAsync(uri.Uri).GetAwaiter().GetResult()) {
						bytes = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
				else error = "Unsupported protocol: " + uri.Scheme;
			} catch (Exception e) {
				error = e.Message;
			}
		}

		static bool IsLoopback(string host) => host.Equals("localhost", StringComparison.OrdinalIgnoreCase) || (IPAddress.TryParse(host.Trim('[', ']'), out IPAddress ip) && IPAddress.IsLoopback(ip));

		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture {
			get {
				if (tex == null) {
					var t = new Texture2D(2, 2);
					if (t.LoadImage(bytes)) tex = t;
				}
				return tex;
			}
		}

		internal static void ResetState() { HostMap.Clear(); }
	}
}
