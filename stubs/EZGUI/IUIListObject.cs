// Stand-in for EZ GUI's IUIListObject: what a UIScrollList holds as one of its items.
using UnityEngine;

public interface IUIListObject
{
	// Position in the owning list; the list keeps it up to date.
	int Index { get; set; }

	// Outer edges of the item in its own local space (x right, y up).
	Vector2 TopLeftEdge { get; }
	Vector2 BottomRightEdge { get; }

	bool Clipped { get; set; }
	Rect ClippingRect { get; set; }

	void Hide(bool tf);

	GameObject gameObject { get; }
	Transform transform { get; }
}
