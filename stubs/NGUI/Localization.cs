// Stand-in for NGUI's Localization: texts read at first use from the text asset "Localization" (Resources/Localization.txt),
// a CSV whose first line is "KEY,<language>,<language>,..." and each further line "key,text,text,..." (fields may be
// "quoted", with "" for a quote). The language starts as env GAME_LANGUAGE when the file has it, else the first column.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization {
	static TextAsset sAsset;
	static string[] sLanguages;
	static Dictionary<string, string[]> sTexts = new Dictionary<string, string[]>();
	static string sLanguage;

	// The languages the file has, in column order.
	public static string[] knownLanguages {
		get { Load(); return sLanguages; }
	}

	// Setting a language the file has makes it current and sends OnLocalize to every active object; other names are ignored.
	public static string language {
		get {
			Load();
			if (sLanguage != null && Array.IndexOf(sLanguages, sLanguage) >= 0) return sLanguage;
			string env = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
			if (env != null && Array.IndexOf(sLanguages, env) >= 0) return env;
			return sLanguages.Length > 0 ? sLanguages[0] : null;
		}
		set {
			Load();
			if (value == null || Array.IndexOf(sLanguages, value) < 0 || value == language) return;
			sLanguage = value;
			Broadcast("OnLocalize");
		}
	}

	// The key's text in the current language, or the key itself when there is none.
	public static string Get(string key) {
		string lang = language;
		string[] texts;
		if (key == null || lang == null || !sTexts.TryGetValue(key, out texts)) return key;
		int i = Array.IndexOf(sLanguages, lang);
		return i < texts.Length ? texts[i] : key;
	}

	static void Broadcast(string message) {
		HashSet<GameObject> seen = new HashSet<GameObject>();
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (mb != null && seen.Add(mb.gameObject)) mb.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	// Parsed again whenever Resources gives another asset (after an engine reset).
	static void Load() {
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (sLanguages != null && ReferenceEquals(asset, sAsset)) return;
		sAsset = asset;
		sLanguages = new string[0];
		sTexts = new Dictionary<string, string[]>();
		if (asset == null) return;
		List<List<string>> rows = ParseCsv(asset.text.TrimStart('\uFEFF'));
		if (rows.Count == 0) return;
		sLanguages = rows[0].GetRange(1, rows[0].Count - 1).ConvertAll(s => s.Trim()).ToArray();
		for (int r = 1; r < rows.Count; r++)
			if (rows[r][0].Length > 0) sTexts[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
	}

	static List<List<string>> ParseCsv(string text) {
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; i++) {
			char c = i < text.Length ? text[i] : '\n';
			if (quoted) {
				if (c != '"' || i == text.Length) field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
			} else if (c == '"') {
				quoted = true;
			} else if (c == ',') {
				row.Add(field.ToString());
				field.Clear();
			} else if (c == '\r' || c == '\n') {
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(field.ToString());
				field.Clear();
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
				row = new List<string>();
			} else {
				field.Append(c);
			}
		}
		return rows;
	}
}
