// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value preferences kept in
// <persistentDataPath>/playerprefs.txt, loaded when a different persistentDataPath is first used, written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class PlayerPrefs {
		static string s_file;
		static Dictionary<string, string> s_values = new Dictionary<string, string>();

		// Lines "<kind>\t<escaped key>\t<escaped value>" (kind i: an int).
		static Dictionary<string, string> Values {
			get {
				// Preferences live in a text file under persistentDataPath in this stub, unlike
				// Unity, which uses platform storage such as the Windows registry.
				string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
				if (file == s_file) return s_values;
				s_file = file;
				s_values = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file)) {
						string[] parts = line.Split('\t');
						if (parts.Length == 3) s_values[Unescape(parts[1])] = parts[0] + Unescape(parts[2]);
					}
				return s_values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				} else sb.Append(s[i]);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Each Set rewrites the whole file at once in this stub, whereas Unity keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		static void Set(string key, char kind, string value) { Values[key] = kind + value; Save(); }
		static string Get(string key, char kind) {
			return Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == kind ? v.Substring(1) : null;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static void Save() {
			Dictionary<string, string> values = Values;
			List<string> lines = new List<string>();
			foreach (var kv in values) lines.Add(kv.Value[0] + "\t" + Escape(kv.Key) + "\t" + Escape(kv.Value.Substring(1)));
			File.WriteAllLines(s_file, lines);
		}
		internal static void Reset() { s_file = null; s_values = new Dictionary<string, string>(); }
	}
}
