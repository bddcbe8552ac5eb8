// Stand-in for 2D Toolkit's tk2dButton: the older button component, which hit-tests touches through viewCamera itself. The host's press (UnityEngine.IHostPressable)
// stands for a press released on the button and raises ButtonPressedEvent. A disabled button, or one on an inactive object, raises nothing.
using UnityEngine;

public class tk2dButton : MonoBehaviour, IHostPressable
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public Camera viewCamera;

	public event ButtonHandlerDelegate ButtonPressedEvent;

	public void HostPress()
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		if (ButtonPressedEvent != null)
			ButtonPressedEvent(this);
	}
}
