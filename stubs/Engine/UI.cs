// Plain stand-in for the engine's UI API (UnityEngine.UI, UnityEngine.Events), written from the game's calls.
// Nothing is drawn: the widgets keep their values and fire their events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Listeners run in order; one that throws is printed and the others still run.</summary>
	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) {
				try { call(); } catch (Exception e) { EngineHost.Report(e); }
			}
		}
	}

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in listeners.ToArray()) {
				try { call(arg0); } catch (Exception e) { EngineHost.Report(e); }
			}
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour {
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
		public Font font { get; set; }
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }
	}

	public class Selectable : MonoBehaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable {
		public UnityEvent onClick { get; set; } = new UnityEvent();
	}

	/// <summary>Setting a different isOn fires onValueChanged.</summary>
	public class Toggle : Selectable {
		bool on;

		public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

		public bool isOn {
			get { return on; }
			set {
				// No toggle group is kept here, so turning one toggle on never turns others off,
				// as Unity's Toggle does when it belongs to a ToggleGroup.
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>value stays within minValue..maxValue (whole when wholeNumbers); a change fires onValueChanged.</summary>
	public class Slider : Selectable {
		float min, max = 1f, current;
		bool whole;

		public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

		public float minValue { get { return min; } set { min = value; Set(current); } }
		public float maxValue { get { return max; } set { max = value; Set(current); } }
		public bool wholeNumbers { get { return whole; } set { whole = value; Set(current); } }
		public float value { get { return current; } set { Set(value); } }

		void Set(float v) {
			v = Mathf.Clamp(v, min, max);
			if (whole) v = Mathf.Round(v);
			if (v == current) return;
			current = v;
			onValueChanged.Invoke(v);
		}
	}

	public class InputField : Selectable {
		public string text { get; set; } = "";
		public Text textComponent { get; set; }
	}

	public class CanvasScaler : MonoBehaviour {
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

		public ScaleMode uiScaleMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
		public ScreenMatchMode screenMatchMode { get; set; }
		public float matchWidthOrHeight { get; set; }
		public float referencePixelsPerUnit { get; set; } = 100f;
	}
}
