// Stand-in for NGUI's NGUITools helpers used by the game.
using UnityEngine;

public static class NGUITools {
	// A copy of prefab (or a new empty object) as a child of parent, at the parent's origin with unit scale.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
		if (parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Destroys at the end of the frame; a GameObject leaves its parent at once, so a grid laid out now skips it.
	public static void Destroy(Object obj) {
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj) {
		if (obj != null) Object.DestroyImmediate(obj);
	}

	// Widgets would look for their panel again; no panel draws anything here, so there is nothing to update.
	public static void MarkParentAsChanged(GameObject go) { }

	// The first T on the object or one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component {
		return go == null ? null : FindInParents<T>(go.transform);
	}
	public static T FindInParents<T>(Transform trans) where T : Component {
		for (Transform t = trans; t != null; t = t.parent) {
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
