// Stand-in for the Unity engine: colliders as boxes for raycasts, rigid bodies moved by their velocity (no collision detection), joints, cloth.
using System.Collections.Generic;

namespace UnityEngine {
	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 } };
		public static int NameToLayer(string layerName) {
			// An unknown name gets a new layer number here, starting at 8, unlike Unity, which
			// returns -1 for a layer that is not defined.
			if (!layers.TryGetValue(layerName, out int l)) layers[layerName] = l = 8 + layers.Count - 4;
			return l;
		}
	}

	public static class Physics {
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, -5);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo, distance, -5);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = default;
			bool any = false;
			foreach (Collider c in Engine.All<Collider>())
				if (((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out RaycastHit h, distance) && (!any || h.distance < hitInfo.distance)) {
					hitInfo = h;
					any = true;
				}
			return any;
		}
	}

	public class PhysicMaterial : Object {
		public float bounciness { get; set; }
	}

	// an axis-aligned box: size and center scaled by the object's scale
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		public PhysicMaterial material { get; set; } = new PhysicMaterial();
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = default;
			if (!enabled || !gameObject.active) return false;
			Vector3 c = transform.TransformPoint(center), half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 normal = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				float o = Axis(ray.origin, i) - Axis(c, i), d = Axis(ray.direction, i), h = System.Math.Abs(Axis(half, i));
				if (d == 0) {
					if (o < -h || o > h) return false;
					continue;
				}
				float t1 = (-h - o) / d, t2 = (h - o) / d;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > near) {
					near = t1;
					normal = Vector3.zero;
					if (i == 0) normal.x = -System.Math.Sign(d); else if (i == 1) normal.y = -System.Math.Sign(d); else normal.z = -System.Math.Sign(d);
				}
				if (t2 < far) far = t2;
			}
			if (near > far || near < 0 || near > distance) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(near), normal = normal, distance = near, collider = this };
			return true;
		}
		static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		internal override void Cloned(Dictionary<object, object> map) => material = new PhysicMaterial { name = material.name, bounciness = material.bounciness };
	}

	public class MeshCollider : Collider {
		public bool convex { get; set; }
	}

	public class Rigidbody : Component {
		Vector3 v, w;
		/// <summary>
		/// A new body starts asleep, so gravity does not move it until a force, a nonzero velocity
		/// or WakeUp wakes it, unlike Unity, where bodies start awake.
		/// </summary>
		bool awake, pushed;
		public Vector3 velocity { get => v; set { v = value; if (v != Vector3.zero) awake = true; } }
		public Vector3 angularVelocity { get => w; set { w = value; if (w != Vector3.zero) awake = true; } }
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		Vector3 Change(Vector3 f, ForceMode mode) {
			pushed = awake = true;
			return mode == ForceMode.Force ? f * (Time.fixedDeltaTime / mass) : mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime : mode == ForceMode.Impulse ? f / mass : f;
		}
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) v += Change(force, mode); }
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		/// <summary>
		/// The position is ignored, so no torque results, unlike Unity, which also turns the body
		/// when the force acts off its centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => AddForce(force, mode);
		public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
		public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) w += Change(torque, mode); }
		// pushes away from the centre (straight up at the centre), weaker with distance
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			Vector3 d = transform.position - explosionPosition;
			float k = explosionRadius > 0 ? 1 - d.magnitude / explosionRadius : 1;
			if (k > 0) AddForce((d == Vector3.zero ? Vector3.up : d.normalized) * (explosionForce * k));
		}
		public void WakeUp() => awake = true;
		public void Sleep() {
			awake = false;
			v = w = Vector3.zero;
		}
		public bool IsSleeping() => !awake;

		internal void Step(float dt) {
			if (awake && !isKinematic) {
				if (useGravity) v += Physics.gravity * dt;
				v *= 1 / (1 + drag * dt);
				w *= 1 / (1 + angularDrag * dt);
				transform.position += v * dt;
				if (v.magnitude < 0.1f && !pushed) Sleep();
			}
			pushed = false;
		}
	}

	/// <summary>
	/// Holds only a break force that nothing reads; unlike Unity, it attaches no bodies to each
	/// other.
	/// </summary>
	public class FixedJoint : Component {
		public float breakForce { get; set; } = float.PositiveInfinity;
	}

	public class Cloth : Component {
		public bool enabled { get; set; } = true;
	}
}
