/*
 * Extends the alert panel with a text field. Init stores localization keys and optional callbacks,
 * and UpdateLanguage turns those keys into localized description, label and Submit text. The yes
 * and no handlers run the base behaviour first, then pass the panel to the submit or cancel
 * callback so it can read the entered text.
 */
using System;
using UnityEngine;

public class TextInputPanelScript : AlertPanelScript
{
	public void Init(string description, string label, Action<TextInputPanelScript> submitAction = null, Action<TextInputPanelScript> cancelAction = null)
	{
		this.inputDescription = description;
		this.inputLabel = label;
		this.submitAction = submitAction;
		this.cancelAction = cancelAction;
	}

	/// <summary>
	/// Depends on Init having stored the keys; before that, both keys are empty strings.
	/// </summary>
	protected override void UpdateLanguage(Language language)
	{
		base.UpdateLanguage(language);
		Singleton<LocalizationModel>.instance.SetFont(this.description, false);
		this.description.text = Singleton<LocalizationModel>.instance.GetLocalizedString(this.inputDescription);
		Singleton<LocalizationModel>.instance.SetFont(this.textLabel, false);
		this.textLabel.text = Singleton<LocalizationModel>.instance.GetLocalizedString(this.inputLabel);
		Singleton<LocalizationModel>.instance.SetFont(this.yesButtonText, false);
		this.yesButtonText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("Submit");
	}

	public string GetTextInput()
	{
		return this.textInput.Text;
	}

	public void SetTextInput(string text)
	{
		this.textInput.Text = text;
	}

	/// <summary>
	/// Disables the input component and hides its underline together, so a read-only field also
	/// looks read-only.
	/// </summary>
	public void SetEditable(bool canEdit)
	{
		this.textInput.enabled = canEdit;
		this.textInputLine.SetActive(canEdit);
	}

	public void SetCancelable(bool canCancel)
	{
		this.ShowSmallCloseButton(canCancel);
	}

	protected override void YesButtonHandler()
	{
		base.YesButtonHandler();
		if (this.submitAction != null)
		{
			this.submitAction(this);
		}
	}

	protected override void NoButtonHandler()
	{
		base.NoButtonHandler();
		if (this.cancelAction != null)
		{
			this.cancelAction(this);
		}
	}

	public tk2dTextMesh textLabel;

	public tk2dUITextInput textInput;

	public GameObject textInputLine;

	private Action<TextInputPanelScript> submitAction;

	private Action<TextInputPanelScript> cancelAction;

	private string inputDescription = string.Empty;

	private string inputLabel = string.Empty;
}
