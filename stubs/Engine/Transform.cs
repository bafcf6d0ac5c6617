// Plain stand-in for the engine's API (Transform hierarchy, RectTransform), written from the game's calls.
// Left-handed, y up, like the engine: forward = rotation * (0, 0, 1).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		internal void CopyFrom(Transform old) {
			localPos = old.localPos;
			localRot = old.localRot;
			localScl = old.localScl;
			parentTransform = old.parentTransform;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform child in children) child.parentTransform = this;
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, parentTransform)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			GameObject.ChangeActivation(gameObject, () => {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = p;
				if (p != null) p.children.Add(this);
			});
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>A direct child by name (inactive ones too); "a/b" walks down.</summary>
		public Transform Find(string n) {
			Transform t = this;
			foreach (string part in n.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }

		public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = (parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value).Normalized(); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 right => rotation * Vector3.right;

		public Vector3 up => rotation * Vector3.up;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRot * q;
			else rotation = q * rotation;
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = localRot * Vector3.Scale(localScl, p) + localPos;
			return parentTransform == null ? v : parentTransform.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRot) * (v - localPos);
			return new Vector3(v.x / localScl.x, v.y / localScl.y, v.z / localScl.z);
		}

		/// <summary>
		/// This matrix is built from world position, rotation and the componentwise lossyScale, so
		/// it cannot hold the shear that a rotated child of a non-uniformly scaled parent produces.
		/// Unity's localToWorldMatrix is the full product of the parents' matrices and does carry
		/// that shear.
		/// </summary>
		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);
	}

	public enum Space { World, Self }

	/// <summary>A Transform with the UI layout fields; adding it to an object replaces the Transform.</summary>
	public sealed class RectTransform : Transform {
		internal RectTransform() { }

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchoredPosition { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
	}
}
