// Stand-in for I2 Localization (I2.Loc.LocalizationManager): terms read from the game's text asset "Localization"
// (CSV: a header "KEY,<language>,<language>,..." then "term,text,text,..."; fields may be "quoted" with "" escapes).
// The current language starts from env GAME_LANGUAGE when the file has it, else the first language column.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc {
	public static class LocalizationManager {
		static string loadedText;
		static string[] languages = new string[0];
		static Dictionary<string, string[]> terms = new Dictionary<string, string[]>();
		static string chosen;

		// Host/test: set to pick a language; null goes back to the starting language.
		public static string CurrentLanguage {
			get {
				Load();
				if (chosen != null && Array.IndexOf(languages, chosen) >= 0) return chosen;
				string env = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
				if (env != null && Array.IndexOf(languages, env) >= 0) return env;
				return languages.Length > 0 ? languages[0] : null;
			}
			set { chosen = value; }
		}

		// The translation of term in the current language; null when the term or its text is missing.
		public static string GetTermTranslation(string term, bool fixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true) {
			string language = CurrentLanguage;
			string[] texts;
			if (term == null || language == null || !terms.TryGetValue(term, out texts)) return null;
			int i = Array.IndexOf(languages, language);
			return i < texts.Length && texts[i].Length > 0 ? texts[i] : null;
		}

		// Reads the asset at each use and parses it again only when its text changed.
		static void Load() {
			TextAsset asset = Resources.Load<TextAsset>("Localization");
			string text = asset != null ? asset.text : null;
			if (text == loadedText) return;
			loadedText = text;
			languages = new string[0];
			terms = new Dictionary<string, string[]>();
			if (text == null) return;
			List<List<string>> rows = ParseCsv(text.TrimStart('\uFEFF'));
			if (rows.Count == 0) return;
			languages = rows[0].GetRange(1, rows[0].Count - 1).ConvertAll(s => s.Trim()).ToArray();
			for (int r = 1; r < rows.Count; r++) {
				List<string> row = rows[r];
				if (row.Count == 0 || row[0].Length == 0) continue;
				terms[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
			}
		}

		static List<List<string>> ParseCsv(string text) {
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false, any = false;
			for (int i = 0; i < text.Length; i++) {
				char c = text[i];
				if (quoted) {
					if (c != '"') field.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				} else if (c == '"') {
					quoted = true; any = true;
				} else if (c == ',') {
					row.Add(field.ToString()); field.Clear(); any = true;
				} else if (c == '\n' || c == '\r') {
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
					if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
					row = new List<string>(); field.Clear(); any = false;
				} else {
					field.Append(c); any = true;
				}
			}
			if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
			return rows;
		}
	}
}
