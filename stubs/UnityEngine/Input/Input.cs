// Stand-in for the Unity engine (UnityEngine.Input): reads only what the host feeds.
// Host API: SetTouches, Tap, SetMousePosition, SetMouseButton, SetKey. Input fed between frames is seen by
// the next frame; "Down" flags and Began/Ended touches last one frame (OnFrameEnd, called by the player loop).
// As on a phone, the first touch also drives the mouse: mousePosition follows it and button 0 goes down on Began
// and up on Ended.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly List<Touch> s_touches = new List<Touch>();
		// Fingers put down by Tap: they end one frame after they began.
		static readonly HashSet<int> s_tapFingers = new HashSet<int>();
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>();
		static readonly bool[] s_mouseHeld = new bool[3], s_mouseDown = new bool[3], s_mouseUp = new bool[3];
		static Vector3 s_mousePosition;

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static int touchCount { get { return s_touches.Count; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_mouseUp[button]; }

		// Host: the touches of the coming frame (replaces the current ones).
		public static void SetTouches(params Touch[] touches) {
			s_touches.Clear();
			s_tapFingers.Clear();
			if (touches != null) s_touches.AddRange(touches);
			MouseFromFirstTouch();
		}
		// Host: a tap at a screen point: a touch that begins in the coming frame and ends in the frame after.
		public static void Tap(Vector2 screenPos) {
			int id = 0;
			foreach (Touch t in s_touches) if (t.fingerId >= id) id = t.fingerId + 1;
			Touch touch = new Touch { fingerId = id, position = screenPos, phase = TouchPhase.Began };
			s_touches.Add(touch);
			s_tapFingers.Add(id);
			MouseFromFirstTouch();
		}
		public static void SetMousePosition(Vector3 position) { s_mousePosition = position; }
		public static void SetMouseButton(int button, bool down) {
			if (s_mouseHeld[button] == down) return;
			s_mouseHeld[button] = down;
			if (down) s_mouseDown[button] = true; else s_mouseUp[button] = true;
		}
		public static void SetKey(KeyCode key, bool down) {
			if (down && s_held.Add(key)) s_down.Add(key);
			else if (!down) s_held.Remove(key);
		}

		static void MouseFromFirstTouch() {
			if (s_touches.Count == 0) return;
			Touch t = s_touches[0];
			s_mousePosition = t.position;
			if (t.phase == TouchPhase.Began) SetMouseButton(0, true);
			else if (t.phase == TouchPhase.Ended) SetMouseButton(0, false);
		}

		// After each frame: one-frame flags clear, ended touches go, begun ones stay (taps end).
		internal static void OnFrameEnd() {
			s_down.Clear();
			for (int i = 0; i < 3; i++) { s_mouseDown[i] = false; s_mouseUp[i] = false; }
			for (int i = s_touches.Count - 1; i >= 0; i--) {
				Touch t = s_touches[i];
				if (t.phase == TouchPhase.Ended) {
					s_touches.RemoveAt(i);
					s_tapFingers.Remove(t.fingerId);
					continue;
				}
				t.phase = s_tapFingers.Contains(t.fingerId) ? TouchPhase.Ended : TouchPhase.Stationary;
				s_touches[i] = t;
			}
			MouseFromFirstTouch();
		}

		internal static void Reset() {
			s_touches.Clear();
			s_tapFingers.Clear();
			s_held.Clear();
			s_down.Clear();
			for (int i = 0; i < 3; i++) { s_mouseHeld[i] = false; s_mouseDown[i] = false; s_mouseUp[i] = false; }
			s_mousePosition = Vector3.zero;
		}
	}
}
