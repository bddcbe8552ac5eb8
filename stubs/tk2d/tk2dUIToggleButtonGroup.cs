// Stand-in for 2D Toolkit's tk2dUIToggleButtonGroup: radio buttons. Selecting one (by SelectedIndex or by turning a button on) turns the others off and raises OnChange
// when the selection changed. An index outside the buttons leaves none on. The buttons are the toggleBtns set on it, or else the toggle buttons below it.
using System;
using UnityEngine;

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	public tk2dUIToggleButton[] toggleBtns;
	[SerializeField]
	private int selectedIndex;

	private bool selecting;

	public event Action<tk2dUIToggleButtonGroup> OnChange;

	public tk2dUIToggleButton[] ToggleBtns
	{
		get
		{
			tk2dUIToggleButton[] buttons = toggleBtns != null ? toggleBtns : GetComponentsInChildren<tk2dUIToggleButton>(true);
			foreach (tk2dUIToggleButton b in buttons)
			{
				if (b != null)
					b.group = this;
			}
			return buttons;
		}
	}

	public int SelectedIndex
	{
		get { return selectedIndex; }
		set { Select(value); }
	}

	void Start()
	{
		// The buttons take the selection the group starts with.
		ApplySelection(ToggleBtns);
	}

	internal void ButtonTurnedOn(tk2dUIToggleButton button)
	{
		if (selecting)
			return;
		int index = Array.IndexOf(ToggleBtns, button);
		if (index >= 0)
			Select(index);
	}

	private void Select(int index)
	{
		bool changed = index != selectedIndex;
		selectedIndex = index;
		ApplySelection(ToggleBtns);
		if (changed && OnChange != null)
			OnChange(this);
	}

	private void ApplySelection(tk2dUIToggleButton[] buttons)
	{
		selecting = true;
		try
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				if (buttons[i] != null && i != selectedIndex)
					buttons[i].IsOn = false;
			}
			if (selectedIndex >= 0 && selectedIndex < buttons.Length && buttons[selectedIndex] != null)
				buttons[selectedIndex].IsOn = true;
		}
		finally
		{
			selecting = false;
		}
	}
}
