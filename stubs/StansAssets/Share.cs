// Stand-in for Stan's Assets' share and native popup plug-ins (UM_ShareUtility, MNPopup): nothing is shown; every
// share and every popup shown (in order) is recorded; the host answers a shown popup with Press(action title).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UM_ShareUtility {
	public struct Share {
		public string Title;
		public string Message;
		public Texture2D Image;
	}

	public static readonly List<Share> Shared = new List<Share>();

	public static void ShareMedia(string title, string message) { ShareMedia(title, message, null); }

	public static void ShareMedia(string title, string message, Texture2D image) {
		Shared.Add(new Share { Title = title, Message = message, Image = image });
	}
}

public class MNPopup {
	public static readonly List<MNPopup> Shown = new List<MNPopup>();

	public readonly string Title;
	public readonly string Message;
	public readonly List<string> Actions = new List<string>();
	public bool IsOpen;
	readonly List<Action> handlers = new List<Action>();

	public MNPopup(string title, string message) {
		Title = title;
		Message = message;
	}

	public void AddAction(string title, Action handler) {
		Actions.Add(title);
		handlers.Add(handler);
	}

	public void Show() {
		IsOpen = true;
		Shown.Add(this);
	}

	// Host/test: the user taps the action with this title; the popup closes.
	public void Press(string title) {
		int i = Actions.IndexOf(title);
		if (i < 0) throw new ArgumentException("No action " + title);
		IsOpen = false;
		if (handlers[i] != null) handlers[i]();
	}
}
