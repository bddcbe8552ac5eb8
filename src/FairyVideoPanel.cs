/*
 * Alert panel offering a fairy bonus for watching a video or an interstitial. InitializePanel sets
 * the bonus icon, or closes the panel when no movie is offered. UpdateLanguage writes the texts
 * for the current mode. The yes button only calls the owner's delegate, and the owner decides when
 * to collect through CanCollectReward.
 */
using UnityEngine;
using System.Collections;

public class FairyVideoPanel : AlertPanelScript 
{
	public tk2dSprite fairyBonusIcon;
	
	private FairyBonusInfo panelInfo;
	private bool videoWatched = false;
	private bool isInterstitial = false;
	
	public void InitializePanel(FairyBonusInfo panelInfo)
	{
		this.panelInfo = panelInfo;
		// A null info or one without a movie hides the panel and then tells the close delegate, if
		// one is set.
		if (this.panelInfo != null && this.panelInfo.movie)
		{
			// Sprite name is the fixed prefix followed by the bonus ID's text.
			fairyBonusIcon.SetSprite("fairyVideoIcon" + this.panelInfo.fairyBonusID.ToString());
		}
		else
		{
			HideAndDestroyPanel();
			if (closeButtonDelegate != null) {
				closeButtonDelegate(this);
			}
		}
	}
	
	protected override void UpdateLanguage(Language language)
	{
		base.UpdateLanguage(language);
		LocalizationModel loc = Singleton<LocalizationModel>.instance;
		loc.SetFont(title);
		loc.SetFont(description);
		loc.SetFont(yesButtonText);
		title.text = loc.GetLocalizedString("REWARD");
		
		// The interstitial mode has its own button and description. In both modes the "[XXX]"
		// token is replaced with the bonus text from FairyController.
		if (isInterstitial)
		{
			yesButtonText.text = loc.GetLocalizedString("WATCH_INTERSTITIAL");
			string descriptionText = loc.GetLocalizedString("FAIRY_PANEL_INTERSTITIAL");
			descriptionText = Utils.ReplaceStringInString(descriptionText, "[XXX]", Singleton<FairyController>.instance.GetFairyBonusString(panelInfo));
			description.text = descriptionText;
		}
		else
		{
			string descriptionText = loc.GetLocalizedString("FAIRY_PANEL_DESCRIPTION");
			descriptionText = Utils.ReplaceStringInString(descriptionText,"[XXX]", Singleton<FairyController>.instance.GetFairyBonusString(panelInfo));
			description.text = descriptionText;
			// After a video has been watched the button changes from watch to collect.
			if (videoWatched)
			{
				yesButtonText.text = loc.GetLocalizedString("COLLECT");
			}
			else
			{
				yesButtonText.text = loc.GetLocalizedString("WATCH");
			}
		}
	}
	
	/// <summary>
	/// Does not hide the panel; playing the sound and calling yesButtonDelegate is all it does.
	/// </summary>
	protected override void YesButtonHandler()
	{
		if (playClickSound) {
			AudioController.instance.PlaySound(SoundEnum.soundButtonClick);
		}
		if (yesButtonDelegate != null) {
			yesButtonDelegate(this);
		}
	}
	
	public void SetVideoWatched()
	{
		// Runs only once, so repeated calls do not redo the text refresh.
		if (!videoWatched)
		{
			videoWatched = true;
			// Refreshes the texts so the button shows the collect label.
			UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
		}
	}
	
	public void HandleShowingInterstitial()
	{
		// Only sets the flag. Texts change on the next UpdateLanguage call.
		isInterstitial = true;
	}
	
	public bool CanCollectReward()
	{
		bool isOK = false;
		// Collecting is allowed after a watched video or in interstitial mode.
		if (videoWatched || isInterstitial)
		{
			isOK = true;
		}
		return isOK;
	}
	
	public void ForceRewardSoon()
	{
		StartCoroutine(ForceRewardSoonAction());
	}

	IEnumerator ForceRewardSoonAction()
	{
		// Marks the video watched after 0.1 seconds, unless it was already marked.
		yield return new WaitForSeconds(0.1f);
		if (!videoWatched)
		{
			SetVideoWatched();
		}
	}
}
