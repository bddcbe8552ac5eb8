/*
 * Asks the player to rate the game with one of the rating buttons. The top rating sends the player
 * to the store page through the ads model and closes the panel; any lower rating hides the rating
 * view and shows a feedback form. Pressing Submit then reports the chosen rating and the typed
 * feedback to the server together, and the panel closes.
 */
using System;
using UnityEngine;

public class RateGamePanel : PanelScript
{
	public tk2dTextMesh titleText;
	public tk2dUIItem closeButton;

	public GameObject RateGameGO;
	public tk2dTextMesh rateGameDescription1Text;
	public tk2dTextMesh rateGameDescription2Text;
	public tk2dTextMesh rateGameDescription3Text;
	public tk2dUIItem[] rateButtons;

	public GameObject FeedbackGO;
	public tk2dTextMesh feedbackDescriptionText;
	public tk2dTextMesh submitButtonText;
	public tk2dUITextInput feedbackInput;
	public tk2dUIItem submitButton;

	/// <summary>
	/// Rating derived from the tapped button's position in rateButtons; it is set before the
	/// feedback view appears and is what SubmitButtonClicked reports.
	/// </summary>
	private int userRating;

	protected override void Awake()
	{
		base.Awake();

		closeButton.OnClick += delegate
		{
			Destroy();
		};

		// One handler serves every rating button and tells them apart by array position, so
		// rateButtons must run from lowest to highest rating.
		foreach (tk2dUIItem b in rateButtons)
		{
			b.OnClickUIItem += RateButtonClicked;
		}

		submitButton.OnClick += SubmitButtonClicked;

		UpdateLanguage();
	}

	private void UpdateLanguage()
	{
		titleText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("RATE_GAME_PANEL_TITLE");
		rateGameDescription1Text.text = Singleton<LocalizationModel>.instance.GetLocalizedString("RATE_GAME_PANEL_DESCRIPTION1");
		rateGameDescription2Text.text = Singleton<LocalizationModel>.instance.GetLocalizedString("RATE_GAME_PANEL_DESCRIPTION2");
		rateGameDescription3Text.text = Singleton<LocalizationModel>.instance.GetLocalizedString("RATE_GAME_PANEL_DESCRIPTION3");
		feedbackDescriptionText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("FEEDBACK_DESCRIPTION1");
		feedbackInput.emptyDisplayText = Singleton<LocalizationModel>.instance.GetLocalizedString("FEEDBACK_DESCRIPTION2");
		submitButtonText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("SUBMIT");
	}

	private void RateButtonClicked(tk2dUIItem button)
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick);
		// Index plus one gives the rating, so the fifth button (index 4) yields 5 and takes the
		// store branch.
		userRating = Array.IndexOf(rateButtons, button) + 1;

		if (userRating == 5)
		{
			Debug.LogError("Need to forward to store!");
			Singleton<AdsModel>.instance.ShowRateGamePage();
			Destroy();
		}
		else
		{
			RateGameGO.SetActive(false);
			FeedbackGO.SetActive(true);
		}
	}

	private void SubmitButtonClicked()
	{
		AudioController.instance.PlaySound(SoundEnum.soundButtonClick);

		string feedback = feedbackInput.Text;
		// Feedback no longer than ServerVarsModel.minCharForFeedback is sent as an empty string
		// while the rating is still reported; with a minimum of 10, a 10-character text is dropped
		// and an 11-character one is kept.
		if (feedback.Length <= ServerVarsModel.minCharForFeedback)
		{
			feedback = string.Empty;
		}
		ServerAPI.ReportFeedback(userRating, feedback, null);

		Destroy();	
	}
}
