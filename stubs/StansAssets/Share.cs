// Stand-in for Stan's Assets' share and native popup plug-ins (UM_ShareUtility, MNPopup): nothing is shown; every
// share and every popup shown (in order) is recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UM_ShareUtility {
	public struct Share {
		public Texture2D Image;
	}

	public static readonly List<Share> Shared = new List<Share>();

	public static void ShareMedia(string title, string message) { ShareMedia(title, message, null); }

	public static void ShareMedia(string title, string message, Texture2D image) {
		Shared.Add(new Share { Image = image });
	}
}

public class MNPopup {
	public static readonly List<MNPopup> Shown = new List<MNPopup>();

	public readonly string Title;
	public readonly string Message;

	public MNPopup(string title, string message) {
		Title = title;
		Message = message;
	}

	public void AddAction(string title, Action handler) { }

	public void Show() {
		Shown.Add(this);
	}
}
