// Plain stand-in for the engine's API (cameras, animation, audio, physics queries, meshes, materials, assets),
// written from the game's calls. Nothing is rendered, simulated or played: sounds print a line.
using System;
using UnityEngine.Rendering;

namespace UnityEngine {
	public sealed class Camera : Behaviour {
		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (GameObject go in EngineHost.AllObjects()) {
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}
	}

	public sealed class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1f;
	}

	public sealed class Animator : Behaviour {
		/// <summary>
		/// This does nothing here. In Unity it sets the trigger parameter that the animator
		/// controller's transitions consume.
		/// </summary>
		public void SetTrigger(string name) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
	}

	/// <summary>The animator always reports its Idle state.</summary>
	public struct AnimatorStateInfo {
		public bool IsName(string name) => name == "Idle";
	}

	public struct Keyframe {
		public float time { get; set; }
		public float value { get; set; }

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between keys, clamped at the ends.</summary>
	public sealed class AnimationCurve {
		public Keyframe[] keys { get; set; }

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		/// <summary>
		/// Unity evaluates a curve as a spline through each key's tangents. This straight blend
		/// between neighbouring keys matches Unity only for straight-line curves such as those
		/// Linear builds.
		/// </summary>
		public float Evaluate(float time) {
			if (keys == null || keys.Length == 0) return 0f;
			Keyframe[] k = (Keyframe[])keys.Clone();
			Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
			if (time <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Length; i++) {
				if (time <= k[i].time) return Mathf.Lerp(k[i - 1].value, k[i].value, (time - k[i - 1].time) / (k[i].time - k[i - 1].time));
			}
			return k[k.Length - 1].value;
		}
	}

	public sealed class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour {
		/// <summary>Prints "[sound] clip volume".</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
			if (clip == null) Debug.LogError("PlayOneShot was called with a null AudioClip.");
			else EngineHost.Print("[sound] " + clip.name + " " + Maths.Format("{0:0.00}", volumeScale));
		}
	}

	public sealed class AudioListener : Behaviour { }

	public struct RaycastHit {
		public Vector3 point { get; set; }
	}

	/// <summary>There are no colliders, so nothing is ever hit.</summary>
	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			return false;
		}
	}

	/// <summary>Fixed layers: Default = 0, Ball = 8, Table = 9.</summary>
	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ball", "Table" };

		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName ?? "");

		public static int GetMask(params string[] layerNames) {
			int mask = 0;
			foreach (string n in layerNames) {
				int layer = NameToLayer(n);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}
	}

	public sealed class SphereCollider : Component { }

	public class Renderer : Component {
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
	}

	public sealed class Mesh : Object {
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
		public Color[] colors { get; set; }
		public int vertexCount => vertices.Length;

		public void RecalculateBounds() { }
	}

	public sealed class Material : Object {
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public static class Graphics {
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture {
		/// <summary>
		/// The size is dropped here. Unity creates a texture of that size and reports it through
		/// width and height.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public sealed class Sprite : Object { }

	public sealed class Font : Object {
		public Font(string name) { this.name = name; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.Rendering {
	public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}
