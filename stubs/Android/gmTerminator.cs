// Stand-in for the game's Android bridge and debug helper (gmTerminator): messages to the Android side are
// recorded in Sent (no Android here); the debug key is F12 (Input.GetKeyDown(DebugKey)); the debug dumps log plainly.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class gmTerminator {
	public struct Message {
		public string Method;
		public string Msg;
	}

	public static readonly gmTerminator gm = new gmTerminator();
	public static readonly List<Message> Sent = new List<Message>();
	public static KeyCode DebugKey = KeyCode.F12;

	public void gmst_sendMsgToAndroid(string method, string msg) {
		Sent.Add(new Message { Method = method, Msg = msg });
	}

	// Runs the callback in the frame the debug key goes down.
	public void gmst_keydown(System.Action callback) {
		if (callback != null && Input.GetKeyDown(DebugKey)) callback();
	}

	public void gmst_showNowSencen() {
		Debug.Log("gmTerminator: scene " + SceneManager.GetActiveScene().name);
	}

	public void gmst_getGameObjectScript(GameObject go) {
		if (go == null) return;
		List<string> names = new List<string>();
		foreach (Component c in go.GetComponents<Component>()) names.Add(c == null ? "null" : c.GetType().Name);
		Debug.Log("gmTerminator: " + go.name + " has " + string.Join(", ", names));
	}
}
