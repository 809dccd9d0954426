// Stand-in for the Unity engine (UnityEngine.LayerMask): layer names, the engine's built-in ones plus the project's
// user layers (8..31), which the host names with SetLayerName (the project settings' tag manager).
namespace UnityEngine {
	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		// Host: names a user layer (8..31), as the project settings would.
		public static void SetLayerName(int layer, string name) {
			if (layer >= 8 && layer < names.Length) names[layer] = name ?? "";
		}

		public static int NameToLayer(string name) {
			for (int i = 0; i < names.Length; i++) if (names[i].Length > 0 && names[i] == name) return i;
			return -1;
		}
	}
}
