// Stand-in for the Unity engine (UnityEngine.LayerMask): a bit mask of layers; layer names are the engine's built-in ones
// plus the project's user layers (8..31), which the host names with SetLayerName (the project settings' tag manager).
namespace UnityEngine {
	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		// Host: names a user layer (8..31), as the project settings would.
		public static void SetLayerName(int layer, string name) {
			if (layer >= 8 && layer < names.Length) names[layer] = name ?? "";
		}
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.m_Mask = i; return m; }

		public static int NameToLayer(string name) {
			for (int i = 0; i < names.Length; i++) if (names[i].Length > 0 && names[i] == name) return i;
			return -1;
		}
	}
}
