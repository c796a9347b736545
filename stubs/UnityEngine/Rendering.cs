// Stand-in for the Unity engine: cameras (a fixed projection), renderers and their visibility, materials, textures (PNG sizes, screen reads recorded), fonts, text meshes, trails, particle emitters.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine {
	// looks down +z whatever its rotation; focal length = Screen.height pixels
	public class Camera : Behaviour {
		public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		public static Camera[] allCameras => Engine.All<Camera>().Where(c => c.enabled).ToArray();
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 c = transform.position;
			float f = Screen.height, d = position.z - c.z;
			return new Vector3(Screen.width / 2f + (position.x - c.x) * f / d, Screen.height / 2f + (position.y - c.y) * f / d, d);
		}
		public Ray ScreenPointToRay(Vector3 position) {
			float f = Screen.height;
			return new Ray(transform.position, new Vector3((position.x - Screen.width / 2f) / f, (position.y - Screen.height / 2f) / f, 1));
		}
	}

	public class Renderer : Component {
		Material[] mats = new Material[1];
		public bool enabled { get; set; } = true;
		public bool isVisible { get; private set; } = true;
		public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
		// the renderer's own copy, made from the shared one on first use
		public Material material {
			get => Own(0);
			set {
				sharedMaterial = value;
				if (value != null && value.owner == null) value.owner = this;
			}
		}
		public Material[] materials {
			get {
				for (int i = 0; i < mats.Length; i++) Own(i);
				return (Material[])mats.Clone();
			}
			set => mats = (Material[])value.Clone();
		}
		Material Own(int i) {
			if (i >= mats.Length || mats[i] == null) return null;
			if (!ReferenceEquals(mats[i].owner, this)) mats[i] = new Material(mats[i]) { owner = this };
			return mats[i];
		}
		internal override void Cloned(Dictionary<object, object> map) => mats = (Material[])mats.Clone();

		// invisible when its position is off the main camera's screen or behind it
		internal static void UpdateVisibility() {
			Camera cam = Camera.main;
			if (cam == null) return;
			foreach (Renderer r in Engine.All<Renderer>()) {
				Vector3 s = cam.WorldToScreenPoint(r.transform.position);
				bool v = r.enabled && s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
				// Only OnBecameInvisible is sent here; Unity also sends OnBecameVisible when a
				// renderer comes into view.
				if (r.isVisible && !v) {
					r.isVisible = false;
					r.gameObject.SendMessage("OnBecameInvisible");
				}
				r.isVisible = v;
			}
		}
	}

	public class TrailRenderer : Renderer { }

	public class Material : Object {
		internal Renderer owner;
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Material() { }
		public Material(Material source) {
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
		}
	}

	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
		// takes the size from a PNG header
		public bool LoadImage(byte[] data) {
			// A JPG, which Unity's LoadImage also decodes, returns false here, and only the size
			// is read, never the pixels.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		// no renderer: the screen read is recorded, the pixels stay blank
		public void ReadPixels(Rect source, int destX, int destY) => Engine.Record("ReadPixels " + source.x + "," + source.y + " " + source.width + "x" + source.height);
		/// <summary>
		/// Empty: Unity's Apply uploads the changed pixels to the graphics card, but here there are
		/// none.
		/// </summary>
		public void Apply() { }
		// a blank (transparent) PNG of the texture's size
		public byte[] EncodeToPNG() {
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
				var row = new byte[1 + 4 * width];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			Put(header, 0, width);
			Put(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data) {
			var b = new byte[12 + data.Length];
			Put(b, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			Put(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class Font : Object {
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
	}

	public class ParticleEmitter : Component {
		public bool enabled { get; set; } = true;
		public float minEnergy { get; set; }
		public float maxEnergy { get; set; }
	}
}
