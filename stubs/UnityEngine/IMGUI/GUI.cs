// Stand-in for the Unity engine (UnityEngine.GUI): immediate-mode GUI that draws nothing. It records the texts
// drawn in each OnGUI pass and lets the host type into a text field and press a button by its caption.
// Host API: HostType(text): the first TextField drawn after the call returns text (once; later passes return what
// the caller passes back in, as usual). HostPress(caption): the first Button with that caption drawn after the call
// returns true (once). A typed text or press waits until a field / matching button is drawn. DrawnText: the texts of
// labels, boxes, buttons, text fields and areas drawn in the last complete OnGUI pass, in drawing order.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		static List<string> s_drawing = new List<string>();
		static List<string> s_drawn = new List<string>();
		static string s_typed;
		static readonly List<string> s_presses = new List<string>();
		static GUISkin s_skin;

		public static GUISkin skin {
			get { if (s_skin == null) s_skin = new GUISkin(); return s_skin; }
		}
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }

		public static List<string> DrawnText { get { return s_drawn; } }
		public static void HostType(string text) { s_typed = text ?? ""; }
		public static void HostPress(string caption) { s_presses.Add(caption); }

		internal static void Drawn(string text) { s_drawing.Add(text ?? ""); }
		internal static string TypedInto(string text) {
			if (s_typed != null) { text = s_typed; s_typed = null; }
			Drawn(text);
			return text;
		}
		internal static bool Pressed(string caption) {
			Drawn(caption);
			return s_presses.Remove(caption);
		}

		internal static void OnGUIFrameBegin() {
			s_drawing = new List<string>();
			matrix = Matrix4x4.identity;
		}
		internal static void OnGUIFrameEnd() { s_drawn = s_drawing; }

		internal static void Reset() {
			s_drawing = new List<string>();
			s_drawn = new List<string>();
			s_typed = null;
			s_presses.Clear();
			s_skin = null;
			matrix = Matrix4x4.identity;
		}
	}
}
