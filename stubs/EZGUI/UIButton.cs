// Stand-in for EZ GUI's UIButton: keeps the input delegates the game registers and raises them when
// the host presses the button (the events the library sends after its own hit test of a tap).
using UnityEngine;

public class UIButton : MonoBehaviour, IHostPressable, IHostHoldable
{
	// Height of the button's sprite; nothing is drawn, the value is kept.
	public float height;

	private EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	// A tap on the control: the pointer goes down (PRESS) and comes up over it without dragging
	// (TAP). An object that is not active in the hierarchy cannot be hit, so it gets nothing.
	public void HostPress()
	{
		HostDown();
		HostUp();
	}

	// The pointer goes down on the control (PRESS), and later comes up over it (TAP).
	public void HostDown()
	{
		if (gameObject.activeInHierarchy)
		{
			Raise(POINTER_INFO.INPUT_EVENT.PRESS);
		}
	}

	public void HostUp()
	{
		if (gameObject.activeInHierarchy)
		{
			Raise(POINTER_INFO.INPUT_EVENT.TAP);
		}
	}

	private void Raise(POINTER_INFO.INPUT_EVENT evt)
	{
		if (inputDelegate == null)
		{
			return;
		}
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		inputDelegate(ref ptr);
	}
}
