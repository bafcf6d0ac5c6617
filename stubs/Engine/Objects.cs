// Plain stand-in for the engine's API (objects, game objects, components, behaviours), written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Base of everything the engine owns. A destroyed object compares equal to null.</summary>
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>Destroys a game object, a component or an asset at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (obj != null) EngineHost.QueueDestroy(obj);
		}

		/// <summary>Components (or game objects) of type T on active game objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			var found = new List<T>();
			foreach (GameObject go in EngineHost.AllObjects()) {
				if (!go.activeInHierarchy) continue;
				if (go is T g) found.Add(g);
				foreach (Component c in go.components) if (c is T t) found.Add(t);
			}
			return found.ToArray();
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;

		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;

		public override int GetHashCode() => base.GetHashCode();

		public override string ToString() => name + " (" + GetType().Name + ")";
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; internal set; }

		public GameObject(string name = "New Game Object", params Type[] components) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			EngineHost.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active == value) return;
			ChangeActivation(this, () => active = value);
		}

		/// <summary>Applies a change that may (de)activate the subtree, then wakes, enables or disables its behaviours.</summary>
		internal static void ChangeActivation(GameObject root, Action change) {
			var subtree = new List<GameObject>();
			root.Collect(subtree);
			var was = subtree.ConvertAll(go => go.activeInHierarchy);
			change();
			for (int i = 0; i < subtree.Count; i++) {
				GameObject go = subtree[i];
				bool now = go.activeInHierarchy;
				if (now && !was[i]) EngineHost.Wake(go);
				else if (!now && was[i]) {
					foreach (Component c in go.components.ToArray()) {
						if (c is MonoBehaviour mb) {
							mb.Refresh();
							EngineHost.StopCoroutines(mb);
						}
					}
				}
			}
		}

		/// <summary>This object and its descendants, parents first.</summary>
		internal void Collect(List<GameObject> list) {
			list.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Collect(list);
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var objects = new List<GameObject>();
			Collect(objects);
			var list = new List<T>();
			foreach (GameObject go in objects) {
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the components that RequireComponent asks for first. A RectTransform replaces the Transform.</summary>
		public Component AddComponent(Type type) {
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type required in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 }) {
					if (required != null && GetComponent(required) == null) AddComponent(required);
				}
			}
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform(new RectTransform());
				return transform;
			}
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			EngineHost.Added(component);
			return component;
		}

		void ReplaceTransform(Transform next) {
			Transform old = transform;
			next.gameObject = this;
			next.CopyFrom(old);
			components[components.IndexOf(old)] = next;
			transform = next;
			old.destroyed = true;
		}

		public bool CompareTag(string tag) => this.tag == tag;

		/// <summary>First active object with this name, in all loaded scenes.</summary>
		public static GameObject Find(string name) {
			// Only an exact name match counts here. Unity's GameObject.Find also accepts a path
			// such as "a/b" and walks down the hierarchy.
			foreach (GameObject go in EngineHost.AllObjects()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that was never defined just yields null here. Unity throws an exception for
			// it.
			foreach (GameObject go in EngineHost.AllObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			var objects = new List<GameObject>();
			Collect(objects);
			EngineHost.Send(objects, methodName, parameter, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		public bool CompareTag(string tag) => gameObject.tag == tag;

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.BroadcastMessage(methodName, parameter, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, null, options); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		/// <summary>Toggling calls OnEnable/OnDisable when the object is active.</summary>
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb) mb.Refresh();
			}
		}

	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

		public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }

		/// <summary>Calls OnEnable or OnDisable when the behaviour starts or stops being enabled on an active object.</summary>
		internal void Refresh() {
			bool should = awoken && !destroyed && enabled && gameObject.activeInHierarchy;
			if (should == live) return;
			live = should;
			EngineHost.Call(this, should ? "OnEnable" : "OnDisable");
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) {
			m_Type2 = requiredComponent3;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute {
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute {
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
