// Stand-in of NGUI's panels and controls (UIPanel, UITable, UIDraggablePanel, UIDragPanelContents, UIInput, UISlider,
// UIScrollBar, UIRoot, UICamera, NGUITools): each holds its state; a table lays its children out in rows.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
	public float alpha = 1f;
}

public class UITable : MonoBehaviour
{
	/// <summary>Children per row; 0 puts them all in one row.</summary>
	public int columns;
	/// <summary>Space on each side of a cell.</summary>
	public Vector2 padding = Vector2.zero;
	/// <summary>Lays children out in order of name rather than in the order they were added.</summary>
	public bool sorted;

	void Start() { Reposition(); }

	/// <summary>
	/// Lays the active children out in cells, left to right and then downward: each column is as wide and each row as
	/// tall as its widest and tallest child's widgets, and each child's widgets sit at its cell's top-left corner.
	/// </summary>
	public void Reposition()
	{
		var children = transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		var bounds = children.Select(t => UIWidget.WidgetBounds(t, t)).ToList();
		var widths = new Dictionary<int, float>();
		var heights = new Dictionary<int, float>();
		for (int i = 0; i < children.Count; i++)
		{
			int column = columns > 0 ? i % columns : i, row = columns > 0 ? i / columns : 0;
			widths[column] = Mathf.Max(widths.TryGetValue(column, out var w) ? w : 0f, bounds[i].size.x);
			heights[row] = Mathf.Max(heights.TryGetValue(row, out var h) ? h : 0f, bounds[i].size.y);
		}
		for (int i = 0; i < children.Count; i++)
		{
			int column = columns > 0 ? i % columns : i, row = columns > 0 ? i / columns : 0;
			float x = padding.x, y = -padding.y;
			for (int c = 0; c < column; c++) x += widths[c] + padding.x * 2f;
			for (int r = 0; r < row; r++) y -= heights[r] + padding.y * 2f;
			children[i].localPosition = new Vector3(x - bounds[i].min.x, y - bounds[i].max.y, children[i].localPosition.z);
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	// Not NGUI's: the project's copy of NGUI had it (stops dragging).
	public bool forceStop;
	Bounds mBounds;
	bool calculatedBounds;

	/// <summary>Bounds of the widgets under the panel, in the panel's space; measured once until recalculated.</summary>
	public Bounds bounds
	{
		get
		{
			if (!calculatedBounds) ReCalculateTheFuckingBounds();
			return mBounds;
		}
	}

	// Not NGUI's: the project's copy of NGUI had it (recomputes bounds from the children).
	public void ReCalculateTheFuckingBounds()
	{
		mBounds = UIWidget.WidgetBounds(transform, transform);
		calculatedBounds = true;
	}

	/// <summary>Nothing is dragged here, so there is no scroll to undo; the bounds are measured afresh.</summary>
	public void ResetPosition() { calculatedBounds = false; }
}

public class UIDragPanelContents : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars;
	string mText = "";

	/// <summary>The typed text; it shows on the label (the first label below the input when none is set).</summary>
	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label == null) label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = mText;
		}
	}
}

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	// Not NGUI's: the project's copy of NGUI had it (while true, taps reach nothing).
	public static bool noFuckingControl;
	/// <summary>The touch being handled.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public LayerMask eventReceiverMask = -1;
	public bool allowMultiTouch = true;

}

public static class NGUITools
{
	/// <summary>Puts the object and everything under it on the layer.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}
}
