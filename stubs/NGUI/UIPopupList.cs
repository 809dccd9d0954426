// Stand-in for NGUI's UIPopupList: a list of items and the selected one; onChange runs when the selection changes.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour {
	// The list whose onChange is running.
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;

	public string value {
		get { return mSelectedItem; }
		set {
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (value == null) return;
			UIPopupList before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}

	// Removes every item; the selection stays.
	public void Clear() {
		items.Clear();
	}
}
