// Stand-in for the Unity engine (UnityEngine.GUILayout, GUILayoutOption): automatic-layout IMGUI controls. Layout
// is not computed; the controls record their text and take host input through GUI (see GUI.cs).
namespace UnityEngine {
	public static class GUILayout {
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Drawn(text); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Drawn(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.TypedInto(text); }
		public static string TextArea(string text, params GUILayoutOption[] options) { GUI.Drawn(text); return text; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			return Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
	}

	public sealed class GUILayoutOption {
		internal GUILayoutOption() { }
	}
}
