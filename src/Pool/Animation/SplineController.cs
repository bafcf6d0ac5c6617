using System.Collections.Generic;
using UnityEngine;

namespace Pool.Animation {
	/// <summary>
	/// Moves the transform from where it stands through the children of SplineRoot, taken in the
	/// order of their names, along a Catmull-Rom curve in Duration seconds. The rotation turns as
	/// the points' rotations turn. Ends on the last point and then calls the callback once.
	/// </summary>
	public class SplineController : MonoBehaviour {
		public GameObject SplineRoot;
		public float Duration = 1f;

		readonly List<Vector3> positions = new List<Vector3>();
		readonly List<Quaternion> rotations = new List<Quaternion>();
		// Distance along the polyline up to each point; time is shared out by these lengths.
		readonly List<float> distances = new List<float>();
		Quaternion lastRotation;
		float elapsed;
		bool interpolating;
		System.Action onCompleted;

		public void StartInterpolation(System.Action onCompleted) {
			List<Transform> nodes = new List<Transform>();
			Transform root = SplineRoot.transform;
			for (int i = 0; i < root.childCount; i++) {
				nodes.Add(root.GetChild(i));
			}
			// Shorter names first, so CP2 comes before CP10.
			nodes.Sort((a, b) => a.name.Length != b.name.Length ?
				a.name.Length.CompareTo(b.name.Length) : string.CompareOrdinal(a.name, b.name));

			positions.Clear();
			rotations.Clear();
			distances.Clear();
			positions.Add(transform.position);
			rotations.Add(nodes.Count > 0 ? nodes[0].rotation : transform.rotation);
			distances.Add(0f);
			foreach (Transform node in nodes) {
				distances.Add(distances[distances.Count - 1] + Vector3.Distance(positions[positions.Count - 1], node.position));
				positions.Add(node.position);
				rotations.Add(node.rotation);
			}

			lastRotation = rotations[0];
			elapsed = 0f;
			this.onCompleted = onCompleted;
			interpolating = true;
		}

		public void StopInterpolation() {
			interpolating = false;
			onCompleted = null;
		}

		void Update() {
			if (!interpolating) return;

			elapsed += Time.deltaTime;
			int last = positions.Count - 1;
			if (elapsed >= Duration) {
				interpolating = false;
				transform.position = positions[last];
				Turn(rotations[last]);
				System.Action callback = onCompleted;
				onCompleted = null;
				if (callback != null) callback();
				return;
			}

			float distance = elapsed / Duration * distances[last];
			int i = 1;
			while (i < last && distances[i] < distance) i++;
			float length = distances[i] - distances[i - 1];
			float t = length > 0f ? (distance - distances[i - 1]) / length : 1f;
			transform.position = CatmullRom(positions[Mathf.Max(i - 2, 0)], positions[i - 1], positions[i],
				positions[Mathf.Min(i + 1, last)], t);
			Turn(Quaternion.Slerp(rotations[i - 1], rotations[i], t));
		}

		/// <summary>
		/// Applies the change of the path's rotation since the last frame, so a spin that another
		/// script gives the transform is kept.
		/// </summary>
		void Turn(Quaternion rotation) {
			transform.rotation = rotation * Quaternion.Inverse(lastRotation) * transform.rotation;
			lastRotation = rotation;
		}

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
			float t2 = t * t;
			float t3 = t2 * t;
			return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2
				+ (3f * p1 - p0 - 3f * p2 + p3) * t3);
		}
	}
}
