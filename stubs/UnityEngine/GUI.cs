// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIContent, GUIUtility).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIContent {
		public string text;
		public GUIContent() { text = ""; }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		/// <summary>
		/// Size is a fixed 0.6 × font size per character wide and 1.2 × size high, with 12 used
		/// when fontSize is 0, so "abc" at size 10 gives (18, 12); Unity measures with the style's
		/// font instead.
		/// </summary>
		public Vector2 CalcSize(GUIContent content) {
			float size = fontSize > 0 ? fontSize : 12;
			return new Vector2(0.6f * size * (content?.text ?? "").Length, 1.2f * size);
		}
		// a style named in a GUI call is looked up in the current skin
		public static implicit operator GUIStyle(string name) => GUI.skin.GetStyle(name);
	}

	public class GUISkin : ScriptableObject {
		public Font font;
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		public GUIStyle box => GetStyle("box");
		// made on first use; the blank background stands in for the missing art
		public GUIStyle GetStyle(string styleName) {
			if (!styles.TryGetValue(styleName, out GUIStyle style)) {
				style = new GUIStyle { name = styleName };
				style.normal.background = new Texture2D(40, 40);
				styles[styleName] = style;
			}
			return style;
		}
	}

	public class GUI {
		public class DrawCall {
			public string Kind, Style, Text;
			public Rect Rect;
			public override string ToString() => Kind + " " + Style + " \"" + Text + "\" " + Rect;
		}
		public static readonly List<DrawCall> DrawList = new List<DrawCall>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static GUISkin current, defaultSkin;
		// the controls the mouse went down on: a click is a press and a release on the same control, as in Unity
		static readonly HashSet<string> pressed = new HashSet<string>();
		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static GUISkin skin {
			get {
				if (current != null) return current;
				if (defaultSkin == null) defaultSkin = new GUISkin { name = "GameSkin" };
				return defaultSkin;
			}
			set { current = value; }
		}

		internal static void BeginFrame() {
			DrawList.Clear();
			groups.Clear();
			if (Input.GetMouseButtonDown(0)) pressed.Clear();
		}
		internal static void ResetState() {
			BeginFrame();
			pressed.Clear();
			current = defaultSkin = null;
			color = Color.white;
			depth = 0;
			matrix = Matrix4x4.identity;
		}

		static Vector2 Offset => groups.Count > 0 ? groups.Peek() : Vector2.zero;
		// draws (records) the call; true when the mouse, pressed on this control, is released inside it (y from the top)
		static bool Draw(string kind, GUIStyle style, string text, Rect r) {
			// Only the group offset moves the rect; unlike Unity, GUI.matrix, GUI.color and
			// GUI.depth change neither the record nor the hit test.
			Vector2 o = Offset;
			r.x += o.x; r.y += o.y;
			DrawList.Add(new DrawCall { Kind = kind, Style = style?.name ?? "", Text = text ?? "", Rect = r });
			Vector3 m = Input.mousePosition;
			bool inside = r.Contains(new Vector2(m.x, Screen.height - m.y));
			string id = kind + " " + style?.name + " " + text;
			if (Input.GetMouseButtonDown(0) && inside) pressed.Add(id);
			return Input.GetMouseButtonUp(0) && inside && pressed.Contains(id);
		}

		public static bool Button(Rect position, string text) => Draw("Button", null, text, position);
		public static bool Button(Rect position, string text, GUIStyle style) => Draw("Button", style, text, position);
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => Draw("Toggle", style, text, position) ? !value : value;
		public static void Box(Rect position, string text) { Draw("Box", skin.box, text, position); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", style, text, position); }
		public static void Label(Rect position, string text) { Draw("Label", null, text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", style, text, position); }
		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		/// <summary>
		/// scaleMode is ignored here, unlike Unity, which fits the texture into the rect according
		/// to it.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Draw("Texture", null, image != null ? image.name : "", position); }
		public static void BeginGroup(Rect position) { groups.Push(Offset + new Vector2(position.x, position.y)); }
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
	}

	public class GUIUtility {
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) {
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void RotateAroundPivot(float angle, Vector2 pivot) {
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
