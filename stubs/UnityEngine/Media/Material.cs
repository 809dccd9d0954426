// Stand-in for the Unity engine (UnityEngine.Material): named shader properties (colors, floats, textures)
// kept as data. color is "_Color" (white at first), mainTexture "_MainTex". The property tables are replaced,
// never changed in place, so a shallow copy (Instantiate) never shares changes with its original.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		Dictionary<string, Color> m_colors = new Dictionary<string, Color> { { "_Color", Color.white } };
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		// The renderer that made this material as its own instance (see Renderer.materials).
		internal Renderer m_owner;

		internal Material() { }
		public Material(Material source) {
			name = source.name;
			m_colors = source.m_colors;
			m_floats = source.m_floats;
			m_textures = source.m_textures;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		static Dictionary<string, T> With<T>(Dictionary<string, T> d, string key, T value) {
			Dictionary<string, T> copy = new Dictionary<string, T>(d);
			copy[key] = value;
			return copy;
		}
		public void SetColor(string name, Color value) { m_colors = With(m_colors, name, value); }
		public Color GetColor(string name) { return m_colors.TryGetValue(name, out Color c) ? c : Color.clear; }
		public void SetFloat(string name, float value) { m_floats = With(m_floats, name, value); }
		public float GetFloat(string name) { return m_floats.TryGetValue(name, out float f) ? f : 0f; }
		public void SetTexture(string name, Texture value) { m_textures = With(m_textures, name, value); }
		public Texture GetTexture(string name) { return m_textures.TryGetValue(name, out Texture t) ? t : null; }
	}
}
