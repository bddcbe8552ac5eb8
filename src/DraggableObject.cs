using UnityEngine;

/// <summary>
/// A touch that begins on this object drags draggedObject (this object unless set): each physics
/// step its rigidbody is sent towards the finger, dragSpeed times the distance per second, until the
/// touch ends. draggingObjectDelegate hears true on every drag event and false when the drag ends.
/// </summary>
public class DraggableObject : TouchableObject
{
	public GameObject draggedObject;
	public float dragSpeed = 20f;

	public System.Action<bool> draggingObjectDelegate;

	public bool isBeingDragged { get; private set; }
	/// <summary>
	/// The rigidbody's own drag (dragging does not change it); water scales it through
	/// SetOriginalDrag.
	/// </summary>
	public float origDrag
	{
		get { return draggedRigidbody != null ? draggedRigidbody.drag : 0f; }
	}

	protected bool isDraggable = true;
	protected Rigidbody draggedRigidbody;
	private int dragTouchIndex = -1;
	private Vector3 touchPosition;

	protected virtual void Awake()
	{
		if (draggedObject == null)
		{
			draggedObject = gameObject;
		}
		draggedRigidbody = draggedObject.GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		if (isBeingDragged && draggedRigidbody != null)
		{
			Vector3 offset = touchPosition - draggedObject.transform.position;
			offset.z = 0f;
			draggedRigidbody.velocity = offset * dragSpeed;
		}
	}

	/// <summary>
	/// Only the touch that started the drag moves or ends it.
	/// </summary>
	public override void TouchAction(int touchIndex, TouchType touchType, Vector3 position)
	{
		base.TouchAction(touchIndex, touchType, position);

		if (touchType == TouchType.Began)
		{
			if (!isBeingDragged)
			{
				dragTouchIndex = touchIndex;
				TouchBegan(position);
			}
		}
		else if (isBeingDragged && touchIndex == dragTouchIndex)
		{
			if (touchType == TouchType.Moved)
			{
				TouchMoved(position);
			}
			else
			{
				TouchEnded(position);
			}
		}
	}

	protected virtual void TouchBegan(Vector3 position)
	{
		if (!isDraggable)
		{
			return;
		}
		isBeingDragged = true;
		touchPosition = position;
		if (draggingObjectDelegate != null)
		{
			draggingObjectDelegate(true);
		}
	}

	protected virtual void TouchMoved(Vector3 position)
	{
		touchPosition = position;
		if (draggingObjectDelegate != null)
		{
			draggingObjectDelegate(true);
		}
	}

	protected virtual void TouchEnded(Vector3 position)
	{
		isBeingDragged = false;
		dragTouchIndex = -1;
		if (draggingObjectDelegate != null)
		{
			draggingObjectDelegate(false);
		}
	}

	/// <summary>
	/// Lets go of the object as if the touch had ended.
	/// </summary>
	public void ResetTouch()
	{
		if (isBeingDragged)
		{
			TouchEnded(touchPosition);
		}
	}

	/// <summary>
	/// With a delay the change happens that many seconds later; any change still waiting is
	/// dropped. Turning dragging off lets go of the object.
	/// </summary>
	public void SetDraggable(bool iDraggable, float iDelay = 0f)
	{
		CancelInvoke("EnableDrag");
		CancelInvoke("DisableDrag");
		if (iDelay > 0f)
		{
			Invoke(iDraggable ? "EnableDrag" : "DisableDrag", iDelay);
			return;
		}

		isDraggable = iDraggable;
		if (!isDraggable)
		{
			ResetTouch();
		}
	}

	public void EnableDrag()
	{
		SetDraggable(true);
	}

	public void DisableDrag()
	{
		SetDraggable(false);
	}

	public void SetOriginalDrag(float iDrag)
	{
		if (draggedRigidbody != null)
		{
			draggedRigidbody.drag = iDrag;
		}
	}
}
