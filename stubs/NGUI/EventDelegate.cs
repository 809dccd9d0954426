// Stand-in for NGUI's EventDelegate: a callback kept in a list (a button's onClick, a tween's onFinished, a list's onChange).
using System.Collections.Generic;

public class EventDelegate {
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }


	public void Execute() {
		if (mCallback != null) mCallback();
	}

	// Runs every delegate of the list in order (a copy, so a handler may change the list).
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) {
		if (list == null || callback == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && del.mCallback == callback) return del;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}
}
