// Stand-in for 2D Toolkit's tk2dUIToggleButton: an on/off UI button. Setting IsOn to a new value raises OnToggle; turning on a button of a tk2dUIToggleButtonGroup
// selects it in the group. The host's press (UnityEngine.IHostPressable) is a click: it flips the button, or, in a group, turns it on (an on button stays on).
using System;
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour, IHostPressable
{
	[SerializeField]
	private bool isOn;

	/// <summary>The group this button belongs to, set by the group.</summary>
	internal tk2dUIToggleButtonGroup group;

	public event Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (isOn == value)
				return;
			isOn = value;
			if (OnToggle != null)
				OnToggle(this);
			if (isOn && group != null)
				group.ButtonTurnedOn(this);
		}
	}

	public void HostPress()
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		if (group != null)
			IsOn = true;
		else
			IsOn = !IsOn;
	}
}
