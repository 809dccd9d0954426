// Stand-in for the Unity engine (UnityEngine.Gizmos): editor drawing aids; nothing is drawn.
namespace UnityEngine {
	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
