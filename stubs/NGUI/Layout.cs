// Stand-in for NGUI's layout components (UIGrid, UITable, UIWrapContent): they set their children's local positions in
// plain rows and columns, in child order (inactive children are skipped).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Cells per row (Horizontal) or column (Vertical); 0 = no limit.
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
			int along = i % perLine, across = i / perLine;
			cols[i] = arrangement == Arrangement.Horizontal ? along : across;
			rows[i] = arrangement == Arrangement.Horizontal ? across : along;
			maxCol = Mathf.Max(maxCol, cols[i]);
			maxRow = Mathf.Max(maxRow, rows[i]);
		}
		float px = UILayout.PivotX(pivot) * maxCol * cellWidth, py = UILayout.PivotY(pivot) * maxRow * cellHeight;
		for (int i = 0; i < cells.Count; i++)
			cells[i].localPosition = new Vector3(cols[i] * cellWidth - px, py - rows[i] * cellHeight, cells[i].localPosition.z);
	}
}

public class UITable : MonoBehaviour {
	// Cells per row; 0 = one row.
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update() {
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// Each cell takes its widget's width and height (0 without a widget) plus the padding on both sides.
	public void Reposition() {
		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		foreach (Transform t in UILayout.ActiveChildren(transform)) {
			UIWidget w = t.GetComponent<UIWidget>();
			t.localPosition = new Vector3(x + padding.x, y - padding.y, t.localPosition.z);
			x += (w != null ? w.width : 0) + 2f * padding.x;
			rowHeight = Mathf.Max(rowHeight, (w != null ? w.height : 0) + 2f * padding.y);
			if (columns > 0 && ++col >= columns) {
				col = 0;
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
		}
	}
}

public class UIWrapContent : MonoBehaviour {
	// Distance between the items' centres along the scroll view's direction.
	public int itemSize = 100;
	public bool cullContent = true;

	// Orders the children by name and places them itemSize apart: along x, or down y when the scroll view above is vertical.
	public void SortAlphabetically() {
		List<Transform> items = UILayout.ActiveChildren(transform);
		items.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
		bool vertical = view != null && view.movement == UIScrollView.Movement.Vertical;
		for (int i = 0; i < items.Count; i++) {
			items[i].SetSiblingIndex(i);
			Vector3 p = items[i].localPosition;
			items[i].localPosition = vertical ? new Vector3(p.x, -i * itemSize, p.z) : new Vector3(i * itemSize, p.y, p.z);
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
	// 0 for a left pivot, 0.5 centre, 1 right.
	internal static float PivotX(UIWidget.Pivot p) {
		if (p == UIWidget.Pivot.TopLeft || p == UIWidget.Pivot.Left || p == UIWidget.Pivot.BottomLeft) return 0f;
		if (p == UIWidget.Pivot.TopRight || p == UIWidget.Pivot.Right || p == UIWidget.Pivot.BottomRight) return 1f;
		return 0.5f;
	}
	// 0 for a top pivot, 0.5 centre, 1 bottom.
	internal static float PivotY(UIWidget.Pivot p) {
		if (p == UIWidget.Pivot.TopLeft || p == UIWidget.Pivot.Top || p == UIWidget.Pivot.TopRight) return 0f;
		if (p == UIWidget.Pivot.BottomLeft || p == UIWidget.Pivot.Bottom || p == UIWidget.Pivot.BottomRight) return 1f;
		return 0.5f;
	}
}
