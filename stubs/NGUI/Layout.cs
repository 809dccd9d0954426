// Stand-in for NGUI's layout components (UIGrid, UITable, UIWrapContent): UIGrid and UIWrapContent set their children's
// local positions in plain rows and columns, in child order (inactive children are skipped).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Cells per row; 0 = no limit.
	public int maxPerLine;
	// Which point of the laid-out block sits at the grid's origin.
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	// Set it to lay the children out in the next Update.
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update() {
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// Cell i goes to (column * cellWidth, -row * cellHeight), then the block is moved so its pivot is at the origin.
	public void Reposition() {
		List<Transform> cells = UILayout.ActiveChildren(transform);
		int perLine = maxPerLine > 0 ? maxPerLine : int.MaxValue;
		int maxCol = 0, maxRow = 0;
		int[] cols = new int[cells.Count], rows = new int[cells.Count];
		for (int i = 0; i < cells.Count; i++) {
			cols[i] = i % perLine;
			rows[i] = i / perLine;
			maxCol = Mathf.Max(maxCol, cols[i]);
			maxRow = Mathf.Max(maxRow, rows[i]);
		}
		float share = UILayout.PivotShare(pivot), px = share * maxCol * cellWidth, py = share * maxRow * cellHeight;
		for (int i = 0; i < cells.Count; i++)
			cells[i].localPosition = new Vector3(cols[i] * cellWidth - px, py - rows[i] * cellHeight, cells[i].localPosition.z);
	}
}

// Only the component type (the game just looks for one); it lays nothing out here.
public class UITable : MonoBehaviour { }

public class UIWrapContent : MonoBehaviour {
	// Distance between the items' centres along x.
	public int itemSize = 100;
	public bool cullContent = true;

	// Orders the children by name and places them itemSize apart along x.
	public void SortAlphabetically() {
		List<Transform> items = UILayout.ActiveChildren(transform);
		items.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < items.Count; i++) {
			items[i].SetSiblingIndex(i);
			Vector3 p = items[i].localPosition;
			items[i].localPosition = new Vector3(i * itemSize, p.y, p.z);
		}
	}
}

static class UILayout {
	internal static List<Transform> ActiveChildren(Transform parent) {
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++) {
			Transform t = parent.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}
	// Where the pivot lies across and down the block, as a share of its size: 0 top left, 0.5 centre.
	internal static float PivotShare(UIWidget.Pivot p) { return p == UIWidget.Pivot.TopLeft ? 0f : 0.5f; }
}
