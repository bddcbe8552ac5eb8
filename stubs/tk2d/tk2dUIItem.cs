// Stand-in for 2D Toolkit's tk2dUIItem: a pressable UI item. The host's press (UnityEngine.IHostPressable) stands for a touch that went down and came up on the item,
// and raises what the library raises then, in its order: down, up, click, release; each as the C# events and as the message sent to sendMessageTarget
// with the item as argument when that method's name is set. A disabled item, or one on an inactive object, is not hit and raises nothing.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour, IHostPressable, IHostHoldable
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";

	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;

	public void HostPress()
	{
		HostDown();
		HostUp();
	}

	// The touch going down on the item (the first half of a press; the host holds it between the two).
	public void HostDown()
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;

		if (OnDown != null)
			OnDown();
		SendToTarget(SendMessageOnDownMethodName);
	}

	// The touch coming up on the item.
	public void HostUp()
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;

		if (OnUp != null)
			OnUp();
		SendToTarget(SendMessageOnUpMethodName);

		if (OnClick != null)
			OnClick();
		if (OnClickUIItem != null)
			OnClickUIItem(this);
		SendToTarget(SendMessageOnClickMethodName);

		SendToTarget(SendMessageOnReleaseMethodName);
	}

	private void SendToTarget(string methodName)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
			sendMessageTarget.SendMessage(methodName, this);
	}
}
