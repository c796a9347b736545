// Stand-in for the Unity engine: the frame loop, scenes, prefabs, messages and the controls a host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static string ResourcesRoot;
		public static bool Verbose;
		public static Vector3 MousePosition;
		public static bool MouseHeld;
		public static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();
		public static int TouchCount;
		public static readonly List<string> Log = new List<string>();
		public static void Record(string line) => Log.Add(line);

		internal class Invocation { public MonoBehaviour mb; public string name; public float time, rate; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly SortedDictionary<int, KeyValuePair<string, Action>> scenes = new SortedDictionary<int, KeyValuePair<string, Action>>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Component> pendingAwake;
		static int pendingLevel = -1;
		static bool pendingAdditive;
		static float fixedTime;

		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) go.Kill(false);
			objects.Clear();
			scenes.Clear();
			prefabs.Clear();
			Resources.cache.Clear();
			Log.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingAwake = null;
			pendingLevel = -1;
			fixedTime = 0;
			Time.Reset();
			MousePosition = Vector3.zero;
			MouseHeld = false;
			KeysHeld.Clear();
			TouchCount = 0;
			Input.Reset();
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Application.isQuitting = false;
			GUI.ResetState();
			Social.ResetState();
			WWW.ResetState();
			PlayerPrefs.Load();
		}

		public static void RegisterScene(int index, string name, Action build) => scenes[index] = new KeyValuePair<string, Action>(name, build);
		public static GameObject Prefab(string name) {
			var go = new GameObject(name);
			go.MakePrefab();
			return go;
		}
		public static void RegisterPrefab(string path, GameObject prefab) => prefabs[path] = prefab;

		public static void Frame(float deltaTime) {
			Input.Update();
			Time.frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;

			float step = Time.fixedDeltaTime;
			if (Time.timeScale > 0 && step > 0) {
				fixedTime += Time.deltaTime;
				float frameDelta = Time.deltaTime;
				for (int n = 0; fixedTime >= step; n++) {
					if (n == 10) { fixedTime = 0; break; }
					fixedTime -= step;
					RunStarts();
					Time.deltaTime = step;
					foreach (MonoBehaviour mb in Behaviours(true)) if (mb.started) Call(mb, "FixedUpdate", null);
					foreach (Rigidbody rb in All<Rigidbody>()) rb.Step(step);
				}
				Time.deltaTime = frameDelta;
			}

			RunStarts();
			foreach (MonoBehaviour mb in Behaviours(true)) if (mb.started) Call(mb, "Update", null);

			foreach (Invocation inv in invokes.OrderBy(i => i.time).ToList()) {
				if (inv.time > Time.time || !invokes.Contains(inv)) continue;
				if (inv.rate > 0) inv.time += inv.rate;
				else invokes.Remove(inv);
				Call(inv.mb, inv.name, null);
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				// A coroutine whose object is inactive is only skipped here and resumes once the
				// object is active again, unlike Unity, which stops the coroutines of a
				// deactivated object.
				if (c.done || !c.mb.gameObject.active || c.frame >= Time.frameCount || Time.time < c.until || (c.wait != null && !c.wait.done)) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);

			foreach (Animation a in All<Animation>()) if (a.enabled) a.Advance(Time.deltaTime);
			foreach (AudioSource s in All<AudioSource>()) s.Advance(deltaTime);
			Renderer.UpdateVisibility();

			GUI.BeginFrame();
			// OnGUI runs once per frame here, unlike Unity, which calls it several times a frame,
			// once for layout and again for each event.
			foreach (MonoBehaviour mb in Behaviours(true)) if (mb.started) Call(mb, "OnGUI", null);

			foreach (var d in destroys.ToArray()) if (d.Value <= Time.time) {
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadNow(level, pendingAdditive);
			}
		}

		// physics messages the stand-in does not simulate
		public static void Collide(GameObject a, GameObject b, Vector3 relativeVelocity) {
			// An object with no Collider at all still receives the messages here, unlike Unity,
			// where collisions and triggers need a collider on each object.
			if (ColliderOff(a) || ColliderOff(b)) return;
			SendPhysics(a, "OnCollisionEnter", CollisionWith(b, relativeVelocity));
			SendPhysics(b, "OnCollisionEnter", CollisionWith(a, relativeVelocity));
		}
		static Collision CollisionWith(GameObject o, Vector3 v) {
			var c = o.GetComponent<Collider>();
			return new Collision { gameObject = o, collider = c, transform = o.transform, rigidbody = c != null ? c.attachedRigidbody : o.rigidbody, relativeVelocity = v };
		}
		public static void Trigger(GameObject a, GameObject b, bool enter) {
			if (ColliderOff(a) || ColliderOff(b)) return;
			string msg = enter ? "OnTriggerEnter" : "OnTriggerExit";
			SendPhysics(a, msg, b.GetComponent<Collider>());
			SendPhysics(b, msg, a.GetComponent<Collider>());
		}
		// a disabled collider takes no part in collisions or triggers
		static bool ColliderOff(GameObject o) {
			var c = o.GetComponent<Collider>();
			return c != null && !c.enabled;
		}
		static void SendPhysics(GameObject go, string msg, object arg) {
			if (go == null || !go.active) return;
			go.SendMessage(msg, arg);
			Rigidbody rb = go.collider != null ? go.collider.attachedRigidbody : null;
			if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(msg, arg);
		}

		internal static IEnumerable<GameObject> Live() => objects.Where(g => g.active && !g.destroyed).ToList();
		internal static IEnumerable<Component> Find(Type type) => Live().SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToList();
		internal static List<T> All<T>() where T : Component => Find(typeof(T)).Cast<T>().ToList();
		static List<MonoBehaviour> Behaviours(bool enabledOnly) => All<MonoBehaviour>().FindAll(mb => mb.awoken && (!enabledOnly || mb.enabled));
		static void RunStarts() {
			for (bool again = true; again;) {
				again = false;
				foreach (MonoBehaviour mb in Behaviours(true)) if (!mb.started && !mb.destroyed) {
					mb.started = again = true;
					Call(mb, "Start", null);
				}
			}
		}

		// Awake now, or after the scene builder returns
		internal static void Wake(Component c) {
			if (pendingAwake != null) { pendingAwake.Add(c); return; }
			if (c.awoken || c.destroyed || c.go.prefab || !c.go.active) return;
			c.awoken = true;
			c.Awake();
		}

		internal static void DestroyNow(Object o) {
			if (o == null) return;
			if (o is GameObject go) go.Kill(true);
			else if (o is Component c && !(c is Transform)) {
				c.Kill(true);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		internal static void QueueLoad(int index, bool additive) {
			if (!scenes.ContainsKey(index)) { Record((additive ? "LoadLevelAdditive " : "LoadLevel ") + index + " (no such scene)"); return; }
			pendingLevel = index;
			pendingAdditive = additive;
		}
		public static int SceneIndex(string name) => scenes.FirstOrDefault(s => s.Value.Key == name, new KeyValuePair<int, KeyValuePair<string, Action>>(-1, default)).Key;
		static void LoadNow(int index, bool additive) {
			var scene = scenes[index];
			Record((additive ? "LoadLevelAdditive " : "LoadLevel ") + index + " " + scene.Key);
			if (!additive) foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.keep) go.Kill(true);
			Application.loadedLevel = index;
			Application.loadedLevelName = scene.Key;
			List<Component> outer = pendingAwake, made = pendingAwake = new List<Component>();
			try { scene.Value?.Invoke(); } finally { pendingAwake = outer; }
			foreach (Component c in made) Wake(c);
			foreach (MonoBehaviour mb in Behaviours(false)) Call(mb, "OnLevelWasLoaded", index);
		}

		// messages: found by name on the script's type, any access level, inherited ones too
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo Method(Type type, string name) {
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}
		internal static void Call(MonoBehaviour mb, string name, object arg) {
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null || mb.destroyed) return;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				args = new[] { pt.IsInstanceOfType(arg) ? arg : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			try {
				// Any message that returns an IEnumerator is run as a coroutine here, Update and
				// OnGUI included, unlike Unity, which does so only for some messages such as
				// Start.
				if (m.Invoke(mb, args) is IEnumerator e) StartCoroutine(mb, e);
			} catch (TargetInvocationException ex) {
				Fail(mb, name, ex.InnerException);
			}
		}
		// as in Unity, a script's exception is logged and the frame goes on
		static void Fail(MonoBehaviour mb, string where, Exception e) {
			Record("Exception " + e.GetType().Name + ": " + e.Message + " (" + mb.GetType().Name + "." + where + ")");
			if (Verbose) Console.Error.WriteLine(e);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			var c = new Coroutine { mb = mb, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) { c.done = true; return; }
			} catch (Exception e) {
				c.done = true;
				Fail(c.mb, "coroutine", e);
				return;
			}
			object y = c.routine.Current;
			c.frame = Time.frameCount;
			c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0;
			c.wait = y as Coroutine ?? (y is IEnumerator e2 ? StartCoroutine(c.mb, e2) : null);
		}
	}
}
