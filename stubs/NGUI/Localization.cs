// Stand-in for NGUI's Localization: texts read from the game's text asset "Localization" (stubs/Shared/TermsFile).
// The language starts as env GAME_LANGUAGE when the file has it, else the first column.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
	static string sLanguage;

	// The languages the file has, in column order.
	public static string[] knownLanguages {
		get { return TermsFile.Current().Languages; }
	}

	// Setting a language the file has makes it current and sends OnLocalize to every active object; other names are ignored.
	public static string language {
		get { return TermsFile.Current().Language(sLanguage); }
		set {
			if (value == null || Array.IndexOf(knownLanguages, value) < 0 || value == language) return;
			sLanguage = value;
			Broadcast("OnLocalize");
		}
	}

	// The key's text in the current language, or the key itself when there is none.
	public static string Get(string key) {
		return TermsFile.Current().Text(key, language) ?? key;
	}

	static void Broadcast(string message) {
		HashSet<GameObject> seen = new HashSet<GameObject>();
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (mb != null && seen.Add(mb.gameObject)) mb.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
