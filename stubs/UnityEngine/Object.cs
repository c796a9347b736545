// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, coroutine types and script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName = "";
		public virtual string name { get => objName; set => objName = value; }

		// destroyed objects count as null, as in Unity
		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		/// <summary>
		/// The type name here has no namespace, where Unity prints the full one, as in "Player
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";
		internal Object Copy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) => Clone(original, false, Vector3.zero, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, true, position, rotation);
		static Object Clone(Object o, bool place, Vector3 pos, Quaternion rot) {
			if (o == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go == null) {
				Object x = o.Copy();
				x.name = o.name + "(Clone)";
				return x;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<Component>();
			GameObject copy = go.CloneTree(null, map, made);
			copy.name = go.name + "(Clone)";
			foreach (Component c in made) c.Cloned(map);
			copy.transform.position = place ? pos : go.transform.position;
			copy.transform.rotation = place ? rot : go.transform.rotation;
			foreach (Component c in made) Engine.Wake(c);
			return (Object)map[o];
		}

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target) {
			Transform t = (target as GameObject)?.transform ?? (target as Component)?.transform;
			// Here the root of any object is kept; Unity honours DontDestroyOnLoad only for root
			// objects or components on them, and warns otherwise.
			if (t != null) t.root.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type type) => Engine.Find(type).FirstOrDefault();
		public static Object[] FindSceneObjectsOfType(Type type) {
			List<Component> all = Engine.Find(type).ToList();
			var a = Array.CreateInstance(type, all.Count);
			for (int i = 0; i < all.Count; i++) a.SetValue(all[i], i);
			return (Object[])a;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, keep;
		bool act = true;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		GameObject(string name, bool withTransform) {
			this.name = name;
			Engine.objects.Add(this);
			if (withTransform) components.Add(new Transform { go = this });
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool active {
			get => act;
			set {
				if (act == value) return;
				act = value;
				if (value) foreach (Component c in components.ToArray()) Engine.Wake(c);
			}
		}
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.Wake(c);
			return c;
		}
		public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		public T GetComponentInChildren<T>() => GetComponentInChildren(typeof(T)) is T t ? t : default;
		public Component GetComponentInChildren(Type type) => InChildren(type).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => InChildren(typeof(T)).OfType<T>().ToArray();
		// active objects only, as in Unity
		IEnumerable<Component> InChildren(Type type) {
			if (!act) yield break;
			foreach (Component c in components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			foreach (Transform t in transform) foreach (Component c in t.gameObject.InChildren(type)) yield return c;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, methodName, value);
		}

		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

		internal GameObject CloneTree(Transform parent, Dictionary<object, object> map, List<Component> made) {
			var g = new GameObject(name, false) { tag = tag, layer = layer, act = act };
			map[this] = g;
			foreach (Component c in components) {
				// MemberwiseClone copies every field, private and non-serialized ones included,
				// while Unity's Instantiate carries over only serialized fields, so a clone can
				// keep values here that Unity would reset.
				var k = (Component)c.Copy();
				k.go = g;
				k.awoken = false;
				g.components.Add(k);
				map[c] = k;
				made.Add(k);
			}
			Transform t = g.transform;
			t.children = new List<Transform>();
			t.p = parent;
			parent?.children.Add(t);
			foreach (Transform ch in transform.children) ch.gameObject.CloneTree(t, map, made);
			return g;
		}
		internal void MakePrefab() {
			prefab = true;
			Engine.objects.Remove(this);
			foreach (Transform t in transform.children) t.gameObject.MakePrefab();
		}
		internal void Kill(bool messages) {
			if (destroyed) return;
			Transform t = transform;
			foreach (Transform ch in t.children.ToArray()) ch.gameObject.Kill(messages);
			foreach (Component c in components.ToArray()) c.Kill(messages);
			destroyed = true;
			Engine.objects.Remove(this);
			t.p?.children.Remove(t);
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public Rigidbody rigidbody => go.rigidbody;
		public Collider collider => go.collider;
		public Renderer renderer => go.renderer;
		public AudioSource audio => go.audio;
		public Camera camera => go.camera;
		public Animation animation => go.animation;
		public ParticleEmitter particleEmitter => go.GetComponent<ParticleEmitter>();

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component GetComponent(string type) => go.GetComponent(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public void SendMessage(string methodName) => go.SendMessage(methodName, null);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

		internal virtual void Awake() { }
		internal virtual void Cloned(Dictionary<object, object> map) { }
		internal virtual void Kill(bool messages) { destroyed = true; }
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invocation { mb = this, name = methodName, time = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.mb, this));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.mb, this) && i.name == methodName);
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => ReferenceEquals(i.mb, this) && i.name == methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() { foreach (Coroutine c in Engine.coroutines) if (ReferenceEquals(c.mb, this)) c.done = true; }

		internal override void Awake() => Engine.Call(this, "Awake", null);
		internal override void Cloned(Dictionary<object, object> map) {
			started = false;
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(this);
					// Only fields typed as an Object or an Object array are remapped to the clone;
					// references held in lists or nested serializable classes still point at the
					// original, unlike Unity, which remaps those as well.
					if (v is Object && map.TryGetValue(v, out object n)) f.SetValue(this, n);
					else if (v is Object[] a) {
						a = (Object[])a.Clone();
						for (int i = 0; i < a.Length; i++) if (a[i] is object e && map.TryGetValue(e, out object m)) a[i] = (Object)m;
						f.SetValue(this, a);
					}
				}
		}
		internal override void Kill(bool messages) {
			if (awoken && messages) Engine.Call(this, "OnDestroy", null);
			CancelInvoke();
			StopAllCoroutines();
			base.Kill(messages);
		}
	}

	public class ScriptableObject : Object { }

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour mb;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float until;
		internal Coroutine wait;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}
