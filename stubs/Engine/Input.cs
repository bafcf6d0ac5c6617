// Plain stand-in for the engine's API (Input, KeyCode, touches, Screen, Cursor), written from the game's calls,
// plus the host hooks that feed input. Input fed between frames takes effect in the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static partial class Input {
		/// <summary>Held switches with the presses and releases fed since the last frame.</summary>
		sealed class Switches<T> {
			HashSet<T> held = new HashSet<T>(), down = new HashSet<T>(), up = new HashSet<T>();
			readonly HashSet<T> nextHeld = new HashSet<T>(), nextDown = new HashSet<T>(), nextUp = new HashSet<T>();

			public bool Held(T k) => held.Contains(k);
			public bool Down(T k) => down.Contains(k);
			public bool Up(T k) => up.Contains(k);
			public bool AnyDown => down.Count > 0;

			public void Set(T k, bool pressed) {
				if (pressed && nextHeld.Add(k)) nextDown.Add(k);
				else if (!pressed && nextHeld.Remove(k)) nextUp.Add(k);
			}

			public void Advance() {
				held = new HashSet<T>(nextHeld);
				down = new HashSet<T>(nextDown);
				up = new HashSet<T>(nextUp);
				nextDown.Clear();
				nextUp.Clear();
			}
		}

		static Switches<KeyCode> keys = new Switches<KeyCode>();
		static Switches<int> buttons = new Switches<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 mouse, nextMouse, mouseDelta;
		static Touch touch, nextTouch;
		static bool touching, touchFed;

		/// <summary>
		/// Both are fixed to true, while Unity reports what the device actually has.
		/// </summary>
		public static bool mousePresent => true;
		public static bool touchSupported => true;
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;

		public static bool GetKey(KeyCode key) => keys.Held(key);
		public static bool GetKeyDown(KeyCode key) => keys.Down(key);
		public static bool GetKeyUp(KeyCode key) => keys.Up(key);
		public static bool GetMouseButton(int button) => buttons.Held(button);
		public static bool GetMouseButtonDown(int button) => buttons.Down(button);
		public static bool GetMouseButtonUp(int button) => buttons.Up(button);
		public static bool anyKeyDown => keys.AnyDown || buttons.AnyDown;
		public static Vector3 mousePosition => mouse;

		/// <summary>"Horizontal"/"Vertical" from arrows and WASD, "Mouse X"/"Mouse Y" from the mouse motion, plus SetAxis.</summary>
		public static float GetAxis(string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			// Keys jump straight to 1 without the smoothing Unity's axes apply, and an unknown
			// axis name gives 0 here, while Unity throws ArgumentException.
			switch (axisName) {
				case "Horizontal": return value + Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return value + Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
				case "Mouse X": return value + mouseDelta.x * 0.1f;
				case "Mouse Y": return value + mouseDelta.y * 0.1f;
			}
			return value;
		}

		static float Pair(KeyCode a, KeyCode b) => keys.Held(a) || keys.Held(b) ? 1f : 0f;

		/// <summary>
		/// There is at most one touch, while Unity tracks several at once.
		/// </summary>
		public static int touchCount => touching ? 1 : 0;

		public static Touch GetTouch(int index) {
			if (index != 0 || !touching) throw new ArgumentException("Index out of bounds.");
			return touch;
		}

		// Host hooks: feeding input between frames.

		public static void SetKey(KeyCode key, bool down) { keys.Set(key, down); }

		public static void SetMouseButton(int button, bool down) { buttons.Set(button, down); }

		public static void SetMousePosition(Vector3 position) { nextMouse = position; }

		/// <summary>Added to the axis while it is non-zero.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }

		/// <summary>One touch; after a frame Began/Moved become Stationary, Ended/Canceled are removed.</summary>
		public static void SetTouch(Vector2 position, TouchPhase phase) {
			nextTouch = new Touch { position = position, phase = phase };
			touchFed = true;
		}

		internal static void BeginFrame() {
			keys.Advance();
			buttons.Advance();
			mouseDelta = nextMouse - mouse;
			mouse = nextMouse;
			if (touchFed) {
				touch = nextTouch;
				touching = true;
				touchFed = false;
			} else if (touching) {
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) touching = false;
				else touch.phase = TouchPhase.Stationary;
			}
		}

		internal static void Reset() {
			keys = new Switches<KeyCode>();
			buttons = new Switches<int>();
			axes.Clear();
			mouse = nextMouse = mouseDelta = Vector3.zero;
			touching = touchFed = false;
		}
	}

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Screen {
		/// <summary>
		/// The size and dpi are fixed, while Unity reports the real screen.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static float dpi => 96f;
	}

	public static class Cursor {
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}

	public enum CursorLockMode { None, Locked }

	/// <summary>
	/// This is a subset numbered in sequence, while Unity's values follow character codes (Space is
	/// 32), so casts between ints and keys differ.
	/// </summary>
	public enum KeyCode {
		None, Backspace, Tab, Clear, Return, Pause, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
		UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		CapsLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Comma, Minus, Period, Slash, Semicolon, Equals, LeftBracket, Backslash, RightBracket, BackQuote, Quote
	}
}
