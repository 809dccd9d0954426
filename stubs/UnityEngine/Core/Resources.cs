// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): assets read from the Resources folder
// (GAME_RESOURCES, default <app>/Resources). Text files become TextAssets; any other file is a blank placeholder,
// loaded as an empty object of the asked type named after the file (a prefab GameObject for Object/GameObject).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		byte[] m_bytes;
		internal TextAsset(byte[] bytes, string name) { m_bytes = bytes; m_name = name; }
		public string text {
			get {
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public static class Resources {
		static readonly string[] s_textExt = { ".json", ".txt", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
		static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		static string Root {
			get {
				// Assets come from a plain folder on disk in this stub, unlike Unity, which reads
				// its Resources folders from the packed assets of the build.
				string r = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				return string.IsNullOrEmpty(r) ? Path.Combine(AppContext.BaseDirectory, "Resources") : r;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance) {
			if (string.IsNullOrEmpty(path)) return null;
			string dir = FindDir(Path.GetDirectoryName(path.Replace('\\', '/')));
			if (dir == null) return null;
			string name = Path.GetFileName(path);
			foreach (string file in Files(dir)) {
				if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) continue;
				Object o = Make(file, systemTypeInstance);
				if (o != null) return o;
			}
			return null;
		}
		public static T[] LoadAll<T>(string path) where T : Object {
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
		// One asset per file of that folder.
		public static Object[] LoadAll(string path, Type systemTypeInstance) {
			List<Object> list = new List<Object>();
			string dir = FindDir(path);
			if (dir != null)
				foreach (string file in Files(dir)) {
					Object o = Make(file, systemTypeInstance);
					if (o != null) list.Add(o);
				}
			return list.ToArray();
		}
		internal static void Reset() { s_cache.Clear(); }

		// The folder under the root, matching each part of the path without regard to case.
		static string FindDir(string rel) {
			string dir = Root;
			if (!Directory.Exists(dir)) return null;
			if (string.IsNullOrEmpty(rel)) return dir;
			foreach (string part in rel.Replace('\\', '/').Split('/')) {
				if (part.Length == 0) continue;
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				if (next == null) return null;
				dir = next;
			}
			return dir;
		}
		static List<string> Files(string dir) {
			List<string> files = new List<string>();
			foreach (string f in Directory.GetFiles(dir)) if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) files.Add(f);
			files.Sort(StringComparer.Ordinal);
			return files;
		}

		// The same file asked as the same type gives the same object until it is destroyed or Reset.
		static Object Make(string file, Type type) {
			string key = type.FullName + "|" + file;
			if (s_cache.TryGetValue(key, out Object cached) && !Object.IsNull(cached)) return cached;
			Object o = Create(file, type);
			if (o != null) s_cache[key] = o;
			return o;
		}
		static Object Create(string file, Type type) {
			string name = Path.GetFileNameWithoutExtension(file);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (Array.IndexOf(s_textExt, ext) >= 0)
				return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(file), name) : null;
			if (type == typeof(TextAsset)) return null;
			// Gives an empty GameObject named after the file, unlike Unity, which loads the
			// prefab's saved children and components.
			if (type.IsAssignableFrom(typeof(GameObject))) return new GameObject(name, true);
			if (typeof(Component).IsAssignableFrom(type)) {
				if (type.IsAbstract) return null;
				GameObject prefab = new GameObject(name, true);
				return prefab.AddComponent(type);
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			MethodInfo fromWav = ext == ".wav" ? type.GetMethod("FromWav", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null) : null;
			try {
				Object o = fromWav != null ? fromWav.Invoke(null, new object[] { file }) as Object : null;
				// The object gets default field values, since no file data is read into it, unlike
				// Unity, which loads the asset's imported contents (a .wav goes through the type's
				// FromWav method when it has one).
				if (o == null) o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				return o;
			} catch (Exception e) {
				Debug.LogError("Resources.Load: cannot make a " + type.Name + " from " + file + ": " + (e.InnerException ?? e).Message);
				return null;
			}
		}
	}
}
