// Stand-in for EZ GUI's UIListItemContainer: a list item made of the controls under it. Nothing is
// drawn; its outer edges come from the heights of the buttons found by ScanChildren (no widths are
// known, so x edges stay 0), and hiding and clipping are kept as state.
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	private readonly List<UIButton> buttons = new List<UIButton>();
	private bool scanned;
	private bool hidden;
	private bool clipped;
	private Rect clippingRect;

	public int Index { get; set; }

	// Finds the controls under this item again (after children were added or changed).
	public void ScanChildren()
	{
		buttons.Clear();
		buttons.AddRange(GetComponentsInChildren<UIButton>(true));
		scanned = true;
	}

	internal void ScanIfNeeded()
	{
		if (!scanned)
		{
			ScanChildren();
		}
	}

	public Vector2 TopLeftEdge
	{
		get
		{
			float top;
			float bottom;
			FindVerticalEdges(out top, out bottom);
			return new Vector2(0f, top);
		}
	}

	public Vector2 BottomRightEdge
	{
		get
		{
			float top;
			float bottom;
			FindVerticalEdges(out top, out bottom);
			return new Vector2(0f, bottom);
		}
	}

	private void FindVerticalEdges(out float top, out float bottom)
	{
		top = 0f;
		bottom = 0f;
		bool any = false;
		foreach (UIButton b in buttons)
		{
			if (b == null)
			{
				continue;
			}
			float y = b.transform == transform ? 0f : transform.InverseTransformPoint(b.transform.position).y;
			float half = b.height * 0.5f;
			if (!any || y + half > top)
			{
				top = y + half;
			}
			if (!any || y - half < bottom)
			{
				bottom = y - half;
			}
			any = true;
		}
	}

	public bool Clipped
	{
		get { return clipped; }
		set { clipped = value; }
	}

	public Rect ClippingRect
	{
		get { return clippingRect; }
		set
		{
			clippingRect = value;
			clipped = true;
		}
	}

	public void Hide(bool tf)
	{
		hidden = tf;
	}
}
