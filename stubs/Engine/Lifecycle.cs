// Plain stand-in for the engine's API (scenes, frames, life cycle, messages, coroutines, Time), written from the game's
// calls, plus the host hooks that the start and the tests use to play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {
	public static class EngineHost {
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<(int scene, bool additive, AsyncOperation op)> loads = new List<(int, bool, AsyncOperation)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool building;
		internal static int activeScene = -1;
		internal static int phase;

		public static bool QuitRequested { get; internal set; }

		/// <summary>Scene index = order of registration.</summary>
		public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }

		/// <summary>Loads now: unloads all, builds the scene, wakes it. Used to open the first scene.</summary>
		public static void LoadScene(string name) {
			int index = SceneIndex(name);
			if (index >= 0) Load(index, false);
		}

		/// <summary>Runs one frame (1/60 s), then applies pending destroys and scene loads.</summary>
		public static void Frame() {
			Time.Advance();
			Input.BeginFrame();
			for (bool any = true; any;) {
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray()) {
					if (!b.live || b.started) continue;
					b.started = any = true;
					if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
				}
			}
			foreach (MonoBehaviour b in behaviours.FindAll(m => m.live && m.started)) if (b.live) Call(b, "Update");
			Resume(false);
			foreach (MonoBehaviour b in behaviours.FindAll(m => m.live && m.started)) if (b.live) Call(b, "LateUpdate");
			Resume(true);
			while (doomed.Count > 0) {
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			while (loads.Count > 0) {
				var load = loads[0];
				loads.RemoveAt(0);
				Load(load.scene, load.additive);
				if (load.op != null) load.op.isDone = true;
			}
		}

		/// <summary>Unloads every scene, clears registrations, input and time. PlayerPrefs stay.</summary>
		public static void Reset() {
			DestroyAll();
			scenes.Clear();
			loads.Clear();
			doomed.Clear();
			coroutines.Clear();
			activeScene = -1;
			QuitRequested = false;
			Input.Reset();
			Time.Reset();
		}

		/// <summary>The objects of all loaded scenes.</summary>
		public static IEnumerable<GameObject> AllObjects() => objects.FindAll(go => !go.destroyed);

		/// <summary>Every line the stand-ins print goes through here.</summary>
		internal static void Print(string line) { Console.WriteLine(line); }

		internal static int SceneIndex(string name) {
			int index = scenes.FindIndex(s => s.name == name);
			if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return index;
		}

		internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "";

		internal static void QueueLoad(int index, bool additive, AsyncOperation op) {
			if (index >= 0 && index < scenes.Count) loads.Add((index, additive, op));
			else Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
		}

		/// <summary>Objects created while the builder runs wake together once it returns, in creation order.</summary>
		static void Load(int index, bool additive) {
			if (!additive) {
				DestroyAll();
				activeScene = index;
			}
			int first = objects.Count;
			building = true;
			try {
				scenes[index].build();
			} catch (Exception e) {
				Report(e);
			} finally {
				building = false;
			}
			foreach (GameObject go in objects.GetRange(first, objects.Count - first)) {
				if (go.activeInHierarchy) Wake(go);
			}
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>A component added to an active object at runtime wakes at once.</summary>
		internal static void Added(Component c) {
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (!building && c.gameObject.activeInHierarchy) {
				mb.awoken = true;
				Call(mb, "Awake");
				mb.Refresh();
			}
		}

		/// <summary>Awake (once) and OnEnable for each behaviour of an object that became active.</summary>
		internal static void Wake(GameObject go) {
			if (building) return;
			foreach (Component c in go.components.ToArray()) {
				if (!go.activeInHierarchy) return;
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (!mb.awoken) {
					mb.awoken = true;
					Call(mb, "Awake");
				}
				mb.Refresh();
			}
		}

		internal static void QueueDestroy(Object o) { doomed.Add(o); }

		static void DestroyAll() {
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent is null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
		}

		/// <summary>OnDisable, then OnDestroy for each behaviour that woke; coroutines stop.</summary>
		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			var dying = new List<Component>();
			if (o is GameObject go) {
				var subtree = new List<GameObject>();
				go.Collect(subtree);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (GameObject g in subtree) dying.AddRange(g.components);
				foreach (GameObject g in subtree) {
					g.destroyed = true;
					objects.Remove(g);
				}
			} else if (o is Component c && !(c is Transform)) {
				dying.Add(c);
				c.gameObject.components.Remove(c);
			}
			foreach (Component c in dying) {
				if (c is MonoBehaviour mb && mb.live) {
					mb.live = false;
					Call(mb, "OnDisable");
				}
			}
			foreach (Component c in dying) {
				if (c is MonoBehaviour mb) {
					if (mb.awoken) Call(mb, "OnDestroy");
					StopCoroutines(mb);
					behaviours.Remove(mb);
				}
				c.destroyed = true;
			}
			o.destroyed = true;
		}

		/// <summary>Finds a message by name on the class hierarchy (private too); the most derived declaration wins.</summary>
		static MethodInfo Find(Type type, string name, int argc) {
			if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(flags)) {
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
				}
			}
			return methods[(type, name, argc)] = found;
		}

		/// <summary>Calls a message; an exception is printed and the frame goes on.</summary>
		internal static object Call(MonoBehaviour b, string name) {
			MethodInfo m = Find(b.GetType(), name, 0);
			return m == null ? null : Invoke(b, m, null);
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args) {
			try {
				return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Report(e);
				return null;
			}
		}

		/// <summary>BroadcastMessage: every behaviour on the active objects given, disabled ones too.</summary>
		internal static void Send(List<GameObject> targets, string name, object value, SendMessageOptions options) {
			bool received = false;
			foreach (GameObject go in targets) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (!(c is MonoBehaviour mb)) continue;
					MethodInfo m = value == null ? null : Find(mb.GetType(), name, 1);
					if (m != null) Invoke(mb, m, new[] { value });
					else if ((m = Find(mb.GetType(), name, 0)) != null) Invoke(mb, m, null);
					received |= m != null;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver && targets.Count > 0) {
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		/// <summary>Prints "[exception] Type: message at Class.Method".</summary>
		internal static void Report(Exception e) {
			Print("[exception] " + e.GetType().Name + ": " + e.Message.Replace('\n', ' ') + " at " + Where(e));
		}

		static string Where(Exception e) {
			foreach (StackFrame frame in new StackTrace(e).GetFrames()) {
				MethodBase m = frame.GetMethod();
				Type t = m?.DeclaringType;
				if (t == null || t.Assembly == typeof(object).Assembly || t.Assembly.GetName().Name.StartsWith("System")) continue;
				string method = m.Name;
				// Iterators and lambdas live in generated classes named after the method that holds them.
				for (; t.DeclaringType != null && t.Name.StartsWith("<"); t = t.DeclaringType) {
					if (t.Name.IndexOf('>') > 1) method = t.Name.Substring(1, t.Name.IndexOf('>') - 1);
				}
				if (method.StartsWith("<")) method = method.Substring(1, method.IndexOf('>') - 1);
				return t.Name + "." + method;
			}
			return "?";
		}

		/// <summary>Runs the first step at once; an inactive object can't start one.</summary>
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine c in coroutines) {
				if (ReferenceEquals(c.owner, owner)) c.done = true;
			}
		}

		/// <summary>Resumes the coroutines whose wait is over: after Update, or at the end of the frame.</summary>
		static void Resume(bool endOfFrame) {
			int tick = ++phase;
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.Ready(endOfFrame, tick)) c.Step();
			coroutines.RemoveAll(c => c.done);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		object wait;
		int frame, stamp;
		double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Ready(bool endOfFrame, int tick) {
			if (wait is WaitForEndOfFrame) return endOfFrame && stamp < tick;
			if (endOfFrame || frame >= Time.frameCount) return false;
			if (wait is WaitForSeconds) return Time.now + 1e-9 >= resumeAt;
			if (wait is AsyncOperation op) return op.isDone;
			if (wait is Coroutine inner) return inner.done;
			return true;
		}

		/// <summary>One step; a coroutine that throws ends.</summary>
		internal void Step() {
			try {
				if (!routine.MoveNext()) done = true;
			} catch (Exception e) {
				EngineHost.Report(e);
				done = true;
			}
			if (done) return;
			wait = routine.Current;
			if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
			if (wait is WaitForSeconds w) resumeAt = Time.now + w.seconds;
			frame = Time.frameCount;
			stamp = EngineHost.phase;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	/// <summary>Frame time: a fixed step of 1/60 s from the start, scaled by timeScale.</summary>
	public static class Time {
		const float Step = 1f / 60f;
		internal static double now;
		static float scale = 1f;

		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		public static float deltaTime => Step * scale;
		public static int frameCount { get; private set; }

		internal static void Advance() {
			frameCount++;
			now += deltaTime;
		}

		internal static void Reset() {
			frameCount = 0;
			now = 0;
			scale = 1f;
		}
	}
}
