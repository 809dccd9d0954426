// Shared by the stand-ins of NGUI's Localization and I2 Localization: the game's text asset "Localization"
// (Resources/Localization.txt), a CSV whose first line is "KEY,<language>,<language>,..." and each further line
// "key,text,text,..." (fields may be "quoted", with "" for a quote).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal sealed class TermsFile {
	static TermsFile s_current = new TermsFile(null);

	readonly string m_text;
	public readonly string[] Languages = new string[0];
	readonly Dictionary<string, string[]> m_texts = new Dictionary<string, string[]>();

	// The file as Resources gives it now, parsed again only when its text changed.
	public static TermsFile Current() {
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		string text = asset != null ? asset.text : null;
		if (text != s_current.m_text) s_current = new TermsFile(text);
		return s_current;
	}

	TermsFile(string text) {
		m_text = text;
		if (text == null) return;
		List<List<string>> rows = ParseCsv(text.TrimStart('\uFEFF'));
		if (rows.Count == 0) return;
		Languages = rows[0].GetRange(1, rows[0].Count - 1).ConvertAll(s => s.Trim()).ToArray();
		for (int r = 1; r < rows.Count; r++)
			if (rows[r][0].Length > 0) m_texts[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
	}

	// chosen when the file has it, else env GAME_LANGUAGE when the file has it, else the first language.
	public string Language(string chosen) {
		if (chosen != null && Array.IndexOf(Languages, chosen) >= 0) return chosen;
		string env = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
		if (env != null && Array.IndexOf(Languages, env) >= 0) return env;
		return Languages.Length > 0 ? Languages[0] : null;
	}

	// The key's text in that language, or null when the key or its column is missing.
	public string Text(string key, string language) {
		string[] texts;
		if (key == null || language == null || !m_texts.TryGetValue(key, out texts)) return null;
		int i = Array.IndexOf(Languages, language);
		return i >= 0 && i < texts.Length ? texts[i] : null;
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
