// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// keeps the world position, rotation and scale, as Unity does
		public Transform parent {
			get => p;
			set {
				if (ReferenceEquals(p, value)) return;
				Vector3 pos = position, s = lossyScale;
				Quaternion rot = rotation;
				p?.children.Remove(this);
				p = value;
				if (p != null) {
					p.children.Add(this);
					if (p.go.prefab && !go.prefab) go.MakePrefab();
				}
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) => b != 0 ? a / b : a;
		public Transform root => p != null ? p.root : this;
		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException; Unity throws its
		/// own UnityException.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);

		public Vector3 TransformPoint(Vector3 point) {
			point = localPosition + localRotation * Vector3.Scale(localScale, point);
			return p != null ? p.TransformPoint(point) : point;
		}
		public Vector3 InverseTransformPoint(Vector3 point) {
			if (p != null) point = p.InverseTransformPoint(point);
			point = Quaternion.Inverse(localRotation) * (point - localPosition);
			return new Vector3(Div(point.x, localScale.x), Div(point.y, localScale.y), Div(point.z, localScale.z));
		}
		public Vector3 position {
			get => p != null ? p.TransformPoint(localPosition) : localPosition;
			set => localPosition = p != null ? p.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation {
			get => p != null ? p.rotation * localRotation : localRotation;
			set => localRotation = p != null ? Quaternion.Inverse(p.rotation) * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// The scales are multiplied axis by axis and rotation is ignored, so under a rotated,
		/// unevenly scaled parent this differs from Unity's lossyScale, which is taken from the
		/// world matrix.
		/// </summary>
		public Vector3 lossyScale => p != null ? Vector3.Scale(p.lossyScale, localScale) : localScale;
		public Vector3 forward => rotation * Vector3.forward;

		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles, Space.Self);
		public void Rotate(Vector3 eulerAngles, Space relativeTo) {
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		// the old form: turns about a world axis through the own position (angle in radians)
		public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}
}
