// Stand-in for the Unity engine (UnityEngine.Texture, Texture2D, TextureFormat, Sprite): textures are pixel
// data only. Nothing is rendered, so ReadPixels reads an opaque black screen. PackTextures lays the textures
// out in rows (shelves) no wider than the maximum atlas size, copies their pixels and returns their rects in
// 0..1 atlas space.
using System;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object {
		internal int m_width, m_height;
		public virtual int width { get { return m_width; } }
		public virtual int height { get { return m_height; } }
	}

	public class Texture2D : Texture {
		TextureFormat m_format = TextureFormat.RGBA32;
		byte[] m_rgba = new byte[0];

		internal Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			m_format = format;
			Resize(width, height);
		}

		// A small texture (4x4) with all white pixels.
		static Texture2D s_white;
		public static Texture2D whiteTexture {
			get {
				if (s_white == null) {
					s_white = new Texture2D(4, 4) { name = "UnityWhite" };
					for (int i = 0; i < s_white.m_rgba.Length; i++) s_white.m_rgba[i] = 255;
				}
				return s_white;
			}
		}

		void Resize(int w, int h) {
			m_width = Math.Max(0, w);
			m_height = Math.Max(0, h);
			m_rgba = new byte[m_width * m_height * 4];
			// A new texture is opaque black in formats without alpha, clear otherwise.
			if (m_format == TextureFormat.RGB24)
				for (int i = 3; i < m_rgba.Length; i += 4) m_rgba[i] = 255;
		}

		// Copies the rect of the (black) screen to destX, destY.
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) {
					int tx = destX + x, ty = destY + y;
					if (tx < 0 || ty < 0 || tx >= m_width || ty >= m_height) continue;
					int i = (ty * m_width + tx) * 4;
					m_rgba[i] = m_rgba[i + 1] = m_rgba[i + 2] = 0;
					m_rgba[i + 3] = 255;
				}
		}
		public void Apply() { }

		public Rect[] PackTextures(Texture2D[] textures, int padding) { return PackTextures(textures, padding, 2048); }
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) {
			int n = textures.Length;
			int[] px = new int[n], py = new int[n];
			int x = 0, y = 0, rowH = 0, w = 0;
			for (int i = 0; i < n; i++) {
				int tw = textures[i] == null ? 0 : textures[i].m_width, th = textures[i] == null ? 0 : textures[i].m_height;
				if (x > 0 && x + tw > maximumAtlasSize) { x = 0; y += rowH + padding; rowH = 0; }
				px[i] = x; py[i] = y;
				x += tw + padding;
				rowH = Math.Max(rowH, th);
				w = Math.Max(w, px[i] + tw);
			}
			int h = y + rowH;
			Resize(w, h);
			Rect[] rects = new Rect[n];
			for (int i = 0; i < n; i++) {
				Texture2D t = textures[i];
				if (t == null || w == 0 || h == 0) continue;
				for (int row = 0; row < t.m_height; row++)
					Buffer.BlockCopy(t.m_rgba, row * t.m_width * 4, m_rgba, ((py[i] + row) * w + px[i]) * 4, t.m_width * 4);
				rects[i] = new Rect((float)px[i] / w, (float)py[i] / h, (float)t.m_width / w, (float)t.m_height / h);
			}
			return rects;
		}
	}

	public class Sprite : Object {
		internal Sprite() { }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { name = texture == null ? "" : texture.name };
		}
	}
}
