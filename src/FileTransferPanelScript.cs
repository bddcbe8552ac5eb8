/*
 * Panel for uploading the local save to the server or restoring one from an account. Upload needs
 * an account: with one it saves and sends at once, without one it first asks the user to create
 * one. A static timestamp limits successful uploads to one per 600 seconds across all instances of
 * the panel. Success handlers close the panel; failure handlers show an alert and leave it open.
 */
using UnityEngine;

public class FileTransferPanelScript : AlertPanelScript
{
	public tk2dUIItem uploadButton;
	public tk2dUIItem downloadButton;
	public tk2dTextMesh uploadDescription;
	public tk2dTextMesh downloadDescription;
	public tk2dTextMesh warning;
	
	/// <summary>
	/// Static, so the cooldown carries over when the panel is closed and opened again. A value of 0
	/// means no upload yet.
	/// </summary>
	private static float lastUploadTime = 0f;
	/// <summary>
	/// Ten minutes, in seconds of Time.time.
	/// </summary>
	private const float UPLOAD_COOLDOWN = 600f;
	
	protected override void Start()
	{
		base.Start();
		
		uploadButton.OnClick += UploadButtonHandler;
		downloadButton.OnClick += DownloadButtonHandler;
	}
	
	protected override void UpdateLanguage(Language language)
	{
		base.UpdateLanguage(language);
		var loc = Singleton<LocalizationModel>.instance;
		
		loc.SetFont(title);
		title.text = loc.GetLocalizedString("FILE_TRANSFER");
		loc.SetFont(description);
		description.text = loc.GetLocalizedString("FILE_TRANSFER_DESC");
		loc.SetFont(uploadDescription);
		uploadDescription.text = loc.GetLocalizedString("UPLOAD_BUTTON_DESC");
		loc.SetFont(downloadDescription);
		downloadDescription.text = loc.GetLocalizedString("DOWNLOAD_BUTTON_DESC");
		loc.SetFont(warning);
		warning.text = loc.GetLocalizedString("FILE_TRANSFER_WARNING");
	}

	protected void UploadButtonHandler()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);

		// Example: an upload at 100 s and another try at 500 s gives 400, which is under 600, so
		// the failure alert appears and nothing is sent.
		if (lastUploadTime > 0 && Time.time - lastUploadTime < UPLOAD_COOLDOWN)
		{
			UploadFailHandler();
			return;
		}

		if (AccountModel.AccountExists())
		{
			SaveToCloud();
		}
		else
		{
			// Without an account the user confirms first, then goes through account creation with
			// the upload success and failure handlers. No save is sent on that path.
			Singleton<PanelModel>.instance.CreateConfirmationPanel(_ => {
				Singleton<PanelModel>.instance.CreateLoginPanel(
					LoginPanelMode.CreateAccount,
					null, null,
					UploadSuccessHandler, UploadFailHandler
				);
			}, null, null, "CREATE_ACCOUNT_FIRST");
		}
	}

	protected void SaveToCloud()
	{
		// Saves locally first so the encrypted string read next reflects the current state.
		Singleton<SaveModel>.instance.Save(true);
		var data = Singleton<SaveModel>.instance.GetEncryptedStringFromSaveFile();
		var trophies = (int)Singleton<PlayerModel>.instance.bossTrophies;
		var blockerID = Singleton<HUD>.instance.AddScreenBlocker();
		ServerAPI.Save(data, trophies, (response) => {
			// The screen blocker is removed before either outcome is handled, so the UI is
			// unblocked whatever happens.
			Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
			if (response.IsSuccess)
				UploadSuccessHandler();
			else
			{
				// A "401" response opens the relogin panel, which is given SaveToCloud to run
				// again. The failure alert is skipped in that case.
				if (response.ErrorCode == "401") {
					Singleton<PanelModel>.instance.CreateReloginPanel(SaveToCloud);
					return;
				}
				UploadFailHandler();
			}
		});
	}

	protected void DownloadButtonHandler()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		// Download always asks for confirmation first, then opens the account recovery login with
		// the download handlers.
		Singleton<PanelModel>.instance.CreateConfirmationPanel(_ => {
			Singleton<PanelModel>.instance.CreateLoginPanel(
				LoginPanelMode.AccountRecovery,
				null, null,
				DownloadSuccessHandler, DownloadFailHandler
			);
		}, null, null, "DOWNLOAD_WARNING");
	}

	protected void UploadSuccessHandler()
	{
		// Only a successful upload starts the cooldown. Failed attempts leave lastUploadTime as it
		// was.
		lastUploadTime = Time.time;
		Singleton<NotificationModel>.instance.CreateNotification("UPLOAD_SUCCESS");
		Destroy();
	}

	protected void UploadFailHandler()
	{
		Singleton<PanelModel>.instance.CreateAlertPanel("UPLOAD_FAILED", AlertPanelSize.Normal);
	}

	protected void DownloadSuccessHandler()
	{
		Singleton<PanelModel>.instance.CreateAlertPanel("SAVE_DOWNLOAD_SUCCESS", AlertPanelSize.Normal);
		Destroy();
	}

	protected void DownloadFailHandler()
	{
		Singleton<PanelModel>.instance.CreateAlertPanel("SAVE_DOWNLOAD_FAIL", AlertPanelSize.Normal);
	}
}
