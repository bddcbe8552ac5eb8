// Stand-in for 2D Toolkit's tk2dUITextInput: a text field. Keeps its text (cut to maxCharacterLength) and shows it on inputLabel, or emptyDisplayText on
// emptyDisplayLabel while empty and not focused. The host's press (UnityEngine.IHostPressable) focuses it; while focused, the characters typed
// (Input.inputString) are added ('\b' removes the last, Return ends the editing) and each change raises OnTextChange.
using System;
using UnityEngine;

public class tk2dUITextInput : MonoBehaviour, IHostPressable
{
	public tk2dTextMesh inputLabel;
	public tk2dTextMesh emptyDisplayLabel;
	public int maxCharacterLength = 30;

	private string text = "";
	private string _emptyDisplayText = "";
	private bool isFocus;

	public event Action<tk2dUITextInput> OnTextChange;

	/// <summary>
	/// Called once when the game has loaded. Its name only marks this copy of the library as a locally edited one;
	/// it takes and returns nothing, and no state of the library depends on it, so it does nothing.
	/// </summary>
	public static void EditedByEvtaZo()
	{
	}

	public string Text
	{
		get { return text; }
		set
		{
			string v = value ?? "";
			if (maxCharacterLength > 0 && v.Length > maxCharacterLength)
				v = v.Substring(0, maxCharacterLength);
			if (text == v)
				return;
			text = v;
			UpdateDisplay();
		}
	}

	public string emptyDisplayText
	{
		get { return _emptyDisplayText; }
		set { _emptyDisplayText = value; UpdateDisplay(); }
	}

	public void SetFocus(bool focus)
	{
		isFocus = focus;
		UpdateDisplay();
	}

	public void HostPress()
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		SetFocus(true);
	}

	void Update()
	{
		if (!isFocus)
			return;
		string typed = Input.inputString;
		if (string.IsNullOrEmpty(typed))
			return;
		string before = text;
		string edited = text;
		bool done = false;
		foreach (char c in typed)
		{
			if (c == '\b')
			{
				if (edited.Length > 0)
					edited = edited.Substring(0, edited.Length - 1);
			}
			else if (c == '\n' || c == '\r')
			{
				done = true;
				break;
			}
			else if (maxCharacterLength <= 0 || edited.Length < maxCharacterLength)
			{
				edited += c;
			}
		}
		Text = edited;
		if (text != before && OnTextChange != null)
			OnTextChange(this);
		if (done)
			SetFocus(false);
	}

	private void UpdateDisplay()
	{
		bool showEmpty = text.Length == 0 && !isFocus;
		if (inputLabel != null)
			inputLabel.text = text;
		if (emptyDisplayLabel != null)
		{
			emptyDisplayLabel.text = _emptyDisplayText;
			emptyDisplayLabel.gameObject.SetActive(showEmpty);
		}
	}
}
