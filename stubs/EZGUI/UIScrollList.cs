// Stand-in for EZ GUI's UIScrollList: holds its items in order, adds, inserts, removes, finds and
// clears them, parents them under a "Mover" child and stacks them top to bottom by their edges.
// Nothing is drawn and there is no touch dragging: scrolling sets the scroll position at once and
// moves the mover to match.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	// Order in which items are laid out.
	public enum DIRECTION
	{
		TtoB_LtoR
	}

	public DIRECTION direction = DIRECTION.TtoB_LtoR;
	public Vector2 viewableArea;
	public bool touchScroll = true;
	public Camera renderCamera;

	protected List<IUIListObject> items = new List<IUIListObject>();
	protected float scrollPos;
	protected bool isScrolling;

	private GameObject moverObject;
	private float contentLength;

	// The object the items are parented to; moving it scrolls the items.
	protected GameObject mover
	{
		get
		{
			if (moverObject == null)
			{
				moverObject = new GameObject("Mover");
				moverObject.transform.parent = transform;
				moverObject.transform.localPosition = Vector3.zero;
				moverObject.transform.localRotation = Quaternion.identity;
				moverObject.transform.localScale = Vector3.one;
			}
			return moverObject;
		}
	}

	protected Vector2 viewableAreaActual
	{
		get { return viewableArea; }
	}

	// The viewable area around the list's position, in world space.
	protected Rect clientClippingRect
	{
		get
		{
			Vector3 p = transform.position;
			return new Rect(p.x - viewableArea.x * 0.5f, p.y - viewableArea.y * 0.5f, viewableArea.x, viewableArea.y);
		}
	}

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject GetItem(int index)
	{
		if (index < 0 || index >= items.Count)
		{
			return null;
		}
		return items[index];
	}

	// Adds the list item found on this object (a component implementing IUIListObject).
	public void AddItem(GameObject itemGO)
	{
		if (itemGO == null)
		{
			return;
		}
		IUIListObject item = itemGO.GetComponent(typeof(IUIListObject)) as IUIListObject;
		if (item == null)
		{
			Debug.LogError("UIScrollList: " + itemGO.name + " has no IUIListObject component");
			return;
		}
		AddItem(item);
	}

	public void AddItem(IUIListObject item)
	{
		InsertItem(item, items.Count);
	}

	// Puts the item at the given position (past the end appends). An item already in the list is
	// moved there.
	public void InsertItem(IUIListObject item, int position)
	{
		if (item == null)
		{
			return;
		}
		items.Remove(item);
		if (position < 0)
		{
			position = 0;
		}
		if (position > items.Count)
		{
			position = items.Count;
		}
		UIListItemContainer container = item as UIListItemContainer;
		if (container != null)
		{
			container.ScanIfNeeded();
		}
		item.transform.parent = mover.transform;
		items.Insert(position, item);
		PositionItems();
	}

	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= items.Count)
		{
			return;
		}
		IUIListObject item = items[index];
		items.RemoveAt(index);
		if (destroy && item != null && item.gameObject != null)
		{
			Destroy(item.gameObject);
		}
		PositionItems();
	}

	public void RemoveItem(IUIListObject item, bool destroy)
	{
		RemoveItem(items.IndexOf(item), destroy);
	}

	public void ClearList(bool destroy)
	{
		List<IUIListObject> old = new List<IUIListObject>(items);
		items.Clear();
		if (destroy)
		{
			foreach (IUIListObject item in old)
			{
				if (item != null && item.gameObject != null)
				{
					Destroy(item.gameObject);
				}
			}
		}
		PositionItems();
	}

	// 0 shows the start of the list, 1 its end.
	public void ScrollListTo(float pos)
	{
		scrollPos = Mathf.Clamp01(pos);
		Vector3 p = mover.transform.localPosition;
		p.y = scrollPos * Mathf.Max(0f, contentLength - viewableArea.y);
		mover.transform.localPosition = p;
	}

	// Brings the item to the top of the viewable area (at once; the time is not waited).
	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
		int index = items.IndexOf(item);
		if (index < 0)
		{
			return;
		}
		float span = Mathf.Max(0f, contentLength - viewableArea.y);
		float itemTop = viewableArea.y * 0.5f - (item.transform.localPosition.y + item.TopLeftEdge.y);
		ScrollListTo(span > 0f ? itemTop / span : 0f);
	}

	// Applies a changed viewable area or camera: lays the items out again.
	public void UpdateCamera()
	{
		PositionItems();
	}

	// Stacks the items downwards from the top of the viewable area, each below the previous one's
	// bottom edge, and renumbers them.
	private void PositionItems()
	{
		float offset = 0f;
		for (int i = 0; i < items.Count; i++)
		{
			IUIListObject item = items[i];
			if (item == null || item.gameObject == null)
			{
				continue;
			}
			item.Index = i;
			Vector2 topLeft = item.TopLeftEdge;
			Vector2 bottomRight = item.BottomRightEdge;
			Vector3 p = item.transform.localPosition;
			p.y = viewableArea.y * 0.5f - offset - topLeft.y;
			item.transform.localPosition = p;
			offset += topLeft.y - bottomRight.y;
		}
		contentLength = offset;
		ScrollListTo(scrollPos);
	}
}
