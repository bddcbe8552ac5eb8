/*
 * Runs one account form in five modes: create, edit, login, save recovery and Facebook unlinking.
 * SetPanelMode stores the mode, shows or hides the rows and the Facebook choice panel, and calls
 * ReorganizePanel to stack the visible rows. UpdateLanguage, the submit handler and the Facebook
 * button all branch on that same stored mode. Submitting validates the inputs and calls the
 * matching ServerAPI method behind a HUD screen blocker, which each callback removes first.
 * Response handlers write results into the AccountModel singleton, save, and close through
 * Destroy, which runs the success or fail action given to SetReturnActions.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class LoginPanelScript : AlertPanelScript 
{
	public GameObject LoginNameGO;
	public tk2dTextMesh LoginNameLabel;
	public tk2dUITextInput LoginNameText;
	public GameObject LoginNameTextLine;
	public GameObject PasswordGO;
	public tk2dTextMesh PasswordLabel;
	public tk2dUITextInput PasswordText;
	public GameObject PasswordConfirmGO;
	public tk2dTextMesh PasswordConfirmLabel;
	public tk2dUITextInput PasswordConfirmText;
	public GameObject EmailGO;
	public tk2dTextMesh EmailLabel;
	public tk2dUITextInput EmailText;
	public tk2dTextMesh EmailWarning;
	public tk2dUIItem passwordRecoveryButton;
	public tk2dTextMesh passwordRecoveryButtonText;
	public GameObject facebookPanel;
	public tk2dUIItem facebookButton;
	public tk2dTextMesh facebookButtonText;
	public tk2dTextMesh facebookHeaderText;
	public tk2dUIItem normalButton;
	public tk2dTextMesh normalButtonText;
	public tk2dTextMesh normalHeaderText;
	public GameObject joeDiamond;

	/// <summary>
	/// Selects the rows shown, the texts set and the server call made on submit or Facebook click.
	/// It keeps its default value until SetPanelMode assigns it.
	/// </summary>
	private LoginPanelMode mode;
	/// <summary>
	/// Both actions are optional. Destroy(true) runs successAction, any other Destroy call runs
	/// failAction, and a null action is skipped.
	/// </summary>
	private System.Action successAction;
	private System.Action failAction;
	/// <summary>
	/// Records whether this mode opened with the Facebook choice panel visible.
	/// SmallCloseButtonHandler uses it to go back to that panel instead of closing once the user
	/// has moved on to the form.
	/// </summary>
	private bool useFBPanel;

	protected override void Awake()
	{
		base.Awake();

		// The handlers read the stored mode when clicked, so SetPanelMode can run after Awake.
		passwordRecoveryButton.OnClick += PasswordRecoveryButtonHandler;
		facebookButton.OnClick += FacebookButtonHandler;
		normalButton.OnClick += NormalButtonHandler;
	}
	/// <summary>
	/// Calling with no arguments clears both actions.
	/// </summary>
	public void SetReturnActions(System.Action successAction = null, System.Action failAction = null)
	{
		this.successAction = successAction;
		this.failAction = failAction;
	}
	public void SetPanelMode(LoginPanelMode mode)
	{
		this.mode = mode;

		// With an existing account, the stored login name is filled in and the input is disabled
		// with its underline hidden, so every mode submits that name. YesButtonHandler still
		// validates it.
		if (AccountModel.AccountExists())
		{
			LoginNameText.Text = Singleton<AccountModel>.instance.loginName;
			LoginNameText.enabled = false;
			LoginNameTextLine.SetActive(false);
		}
		// A stored address prefills the field and hides the warning row, which ReorganizePanel
		// then leaves out of the layout.
		if (!string.IsNullOrEmpty(Singleton<AccountModel>.instance.emailAddress))
		{
			EmailText.Text = Singleton<AccountModel>.instance.emailAddress;
			EmailWarning.gameObject.SetActive(false);
		}
		// The diamond decoration is shown only for account creation.
		joeDiamond.SetActive(mode == LoginPanelMode.CreateAccount);

		if (mode == LoginPanelMode.CreateAccount)
		{
			// Create, login and recovery open with the Facebook choice panel over the form, and
			// NormalButtonHandler hides it to reveal the fields.
			facebookPanel.SetActive(true);
			description.gameObject.SetActive(false);
			LoginNameGO.SetActive(true);
			PasswordGO.SetActive(true);
			PasswordConfirmGO.SetActive(true);
			EmailGO.SetActive(true);
			passwordRecoveryButton.gameObject.SetActive(false);
		}
		else if (mode == LoginPanelMode.EditAccount)
		{
			// Edit mode leaves the description's visibility untouched, and UpdateLanguage fills it
			// with the edit text.
			facebookPanel.SetActive(false);
			LoginNameGO.SetActive(true);
			PasswordGO.SetActive(true);
			PasswordConfirmGO.SetActive(true);
			EmailGO.SetActive(true);
			passwordRecoveryButton.gameObject.SetActive(false);
		}
		else if (mode == LoginPanelMode.Login)
		{
			facebookPanel.SetActive(true);
			description.gameObject.SetActive(false);
			LoginNameGO.SetActive(true);
			PasswordGO.SetActive(true);
			PasswordConfirmGO.SetActive(false);
			EmailGO.SetActive(false);
			EmailWarning.gameObject.SetActive(false);
			passwordRecoveryButton.gameObject.SetActive(true);
			// In login the base flag bigCloseButtonNeedToDestroyPanel is cleared. The small close
			// button stays hidden until NormalButtonHandler shows it for the form view.
			bigCloseButtonNeedToDestroyPanel = false;
			ShowSmallCloseButton(false);
		}
		else if (mode == LoginPanelMode.AccountRecovery)
		{
			facebookPanel.SetActive(true);
			description.gameObject.SetActive(false);
			LoginNameGO.SetActive(true);
			PasswordGO.SetActive(true);
			PasswordConfirmGO.SetActive(false);
			EmailGO.SetActive(false);
			EmailWarning.gameObject.SetActive(false);
			passwordRecoveryButton.gameObject.SetActive(true);
		}
		else if (mode == LoginPanelMode.UnlinkFacebook)
		{
			facebookPanel.SetActive(false);
			// Unlinking hides the name row, and only a new password and email are sent.
			LoginNameGO.SetActive(false);
			PasswordGO.SetActive(true);
			PasswordConfirmGO.SetActive(true);
			EmailGO.SetActive(true);
			passwordRecoveryButton.gameObject.SetActive(false);
		}		
		// Read after the branches so it reflects this mode's setting, before any button can hide
		// the panel.
		useFBPanel = facebookPanel.activeSelf;
		// Layout must follow the activations above because ReorganizePanel reads each row's
		// activeSelf.
		ReorganizePanel();
	}
	/// <summary>
	/// Stacks the active rows top to bottom, centred on local y 0, using fixed heights per row plus
	/// two spacers that grow as fewer rows are shown. Example for login with the submit button
	/// active: name, password, submit and recovery give four rows, so a spacer of (8-4)*0.2=0.8
	/// goes before submit. The heights 0.8, 0.8, 0.8, 1 and 1 sum to 4.4, so placement starts at
	/// 2.2 and the rows land at 1.8, 1.0, -0.7 and -1.7.
	/// </summary>
	protected void ReorganizePanel()
	{
		List<GameObject> panelObjects = new List<GameObject>();
		List<float> panelDimensions = new List<float>();
		
		// Eight is the number of rows this method can list, so the spacer sizes below never go
		// negative. With all eight rows shown, both spacers are zero.
		int columnCount = 8;
		if (description.gameObject.activeSelf)
		{
			panelObjects.Add(description.gameObject);
			panelDimensions.Add(1.2f);
		}
		if (LoginNameGO.activeSelf)
		{
			panelObjects.Add(LoginNameGO);
			panelDimensions.Add(0.8f);
		}
		if (PasswordGO.activeSelf)
		{
			panelObjects.Add(PasswordGO);
			panelDimensions.Add(0.8f);
		}
		if (PasswordConfirmGO.activeSelf)
		{
			panelObjects.Add(PasswordConfirmGO);
			panelDimensions.Add(0.8f);
		}
		if (EmailGO.activeSelf)
		{
			panelObjects.Add(EmailGO);
			panelDimensions.Add(0.8f);
		}
		if (EmailWarning.gameObject.activeSelf)
		{
			panelObjects.Add(EmailWarning.gameObject);
			panelDimensions.Add(0.8f);
		}
		if (yesButton.gameObject.activeSelf)
		{
			panelObjects.Add(yesButton.gameObject);
			panelDimensions.Add(1f);
		}
		if (passwordRecoveryButton.gameObject.activeSelf)
		{
			panelObjects.Add(passwordRecoveryButton.gameObject);
			panelDimensions.Add(1f);
		}

		// Counted before the spacers are inserted, so only real rows shrink the spacers.
		int columnDifference = panelObjects.Count;
		if (description.gameObject.activeSelf)
		{
			// Spacer after the description, 0.1 per unused row.
			int index = panelObjects.IndexOf(description.gameObject) + 1;
			panelObjects.Insert(index, null);
			panelDimensions.Insert(index, (columnCount - columnDifference) * 0.1f);
		}
		if (yesButton.gameObject.activeSelf)
		{
			// Inserting at the button's own index places this spacer of 0.2 per unused row above
			// it and pushes the button down one slot.
			int index = panelObjects.IndexOf(yesButton.gameObject);
			panelObjects.Insert(index, null);
			panelDimensions.Insert(index, (columnCount - columnDifference) * 0.2f);
		}
		
		float totalLength = 0;
		for (int index = 0; index < panelDimensions.Count; index++)
		{
			totalLength += panelDimensions[index];
		}
		
		// Placement starts at half the total height, and each object is set at the centre of its
		// slot.
		float currentPosition = totalLength / 2;
		for (int index = 0; index < panelObjects.Count; index++)
		{
			// Spacer entries are null and only consume height.
			if (panelObjects[index] != null)
			{
				panelObjects[index].transform.localPosition = new Vector3(0, currentPosition - panelDimensions[index] / 2, -0.1f);
			}
			
			currentPosition -= panelDimensions[index];
		}
	}
	/// <summary>
	/// Fonts are reapplied to every label, but titles and header texts are set only in the current
	/// mode's branch. Labels that branch does not touch keep whatever text they held.
	/// </summary>
	protected override void UpdateLanguage(Language language)
	{
		base.UpdateLanguage(language);
		
		LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
		
		localizationModel.SetFont(title);
		localizationModel.SetFont(description);
		localizationModel.SetFont(LoginNameLabel);
		LoginNameLabel.text = localizationModel.GetLocalizedString("USERNAME");
		localizationModel.SetFont(PasswordLabel);
		PasswordLabel.text = localizationModel.GetLocalizedString("PASSWORD");
		localizationModel.SetFont(PasswordConfirmLabel);
		PasswordConfirmLabel.text = localizationModel.GetLocalizedString("PASSWORD_CONFIRM");
		localizationModel.SetFont(EmailLabel);
		EmailLabel.text = localizationModel.GetLocalizedString("EMAIL");
		localizationModel.SetFont(EmailWarning);
		EmailWarning.text = localizationModel.GetLocalizedString("EMAIL_WARNING");
		localizationModel.SetFont(yesButtonText);
		yesButtonText.text = localizationModel.GetLocalizedString("SUBMIT");
		localizationModel.SetFont(passwordRecoveryButtonText);
		passwordRecoveryButtonText.text = localizationModel.GetLocalizedString("PASSWORD_RECOVERY");
		localizationModel.SetFont(facebookButtonText);
		localizationModel.SetFont(facebookHeaderText);
		localizationModel.SetFont(normalButtonText);
		localizationModel.SetFont(normalHeaderText);
		
		if (mode == LoginPanelMode.CreateAccount)
		{
			title.text = localizationModel.GetLocalizedString("ACCOUNT_CREATION");
			facebookHeaderText.text = localizationModel.GetLocalizedString("FB_CREATE_TITLE");
			facebookButtonText.text = localizationModel.GetLocalizedString("FB_CREATE_DESC");
			normalHeaderText.text = localizationModel.GetLocalizedString("ACCOUNT_CREATE_TITLE");
			normalButtonText.text = localizationModel.GetLocalizedString("ACCOUNT_CREATE_DESC");
		}
		else if (mode == LoginPanelMode.EditAccount)
		{
			description.text = localizationModel.GetLocalizedString("EDIT_ACCOUNT");
			// Edit mode shows asterisks in the empty password field. An empty password there skips
			// validation in YesButtonHandler and, with an unchanged email, skips the server call
			// in EditAccount.
			PasswordText.emptyDisplayText = "******";
			PasswordText.emptyDisplayLabel.text = "******";
		}
		else if (mode == LoginPanelMode.Login)
		{
			title.text = localizationModel.GetLocalizedString("ACCOUNT_LOGIN");
			facebookHeaderText.text = localizationModel.GetLocalizedString("FB_LOGIN_TITLE");
			facebookButtonText.text = localizationModel.GetLocalizedString("FB_LOGIN_DESC");
			normalHeaderText.text = localizationModel.GetLocalizedString("ACCOUNT_LOGIN_TITLE");
			normalButtonText.text = localizationModel.GetLocalizedString("ACCOUNT_LOGIN_DESC");
		}
		else if (mode == LoginPanelMode.AccountRecovery)
		{
			title.text = localizationModel.GetLocalizedString("ACCOUNT_RECOVERY");
			facebookHeaderText.text = localizationModel.GetLocalizedString("FB_RECOVERY_TITLE");
			facebookButtonText.text = localizationModel.GetLocalizedString("FB_RECOVERY_DESC");
			normalHeaderText.text = localizationModel.GetLocalizedString("ACCOUNT_RECOVERY_TITLE");
			normalButtonText.text = localizationModel.GetLocalizedString("ACCOUNT_RECOVERY_DESC");
		}
		else if (mode == LoginPanelMode.UnlinkFacebook)
		{
			description.text = localizationModel.GetLocalizedString("ENTER_NEW_PASSWORD");
		}

		// The Facebook text may carry a [XXX] marker, which is replaced by
		// ServerVarsModel.facebookDiamond; 5 is the marker's length. Only the first marker is
		// replaced, so "Get [XXX] now" with a value of 50 becomes "Get 50 now".
		string facebookText = facebookButtonText.text;
		if (facebookText.Contains("[XXX]"))
		{
			facebookText = facebookText.Substring(0, facebookText.IndexOf("[XXX]")) + ServerVarsModel.facebookDiamond + facebookText.Substring(facebookText.IndexOf("[XXX]") + 5);
			facebookButtonText.text = facebookText;
		}
	}
	/// <summary>
	/// Checks run in order and only the first failure raises an alert. [\W] matches any non-word
	/// character, so letters, digits and underscore pass while spaces or punctuation fail. Allowed
	/// lengths are 6 to 12 inclusive: "player1" (7) passes and "abc" fails as too short. A null
	/// string makes Regex.IsMatch throw.
	/// </summary>
	protected bool ValidateLoginName(string checkString)
	{
		if (Regex.IsMatch(checkString, @"[\W]"))
		{
			Singleton<PanelModel>.instance.CreateAlertPanel("ALPHANUMERIC_ONLY", AlertPanelSize.Normal);
			return false;
		}
		if (checkString.Length < 6)
		{
			Singleton<PanelModel>.instance.CreateAlertPanel("USERNAME_TOO_SHORT", AlertPanelSize.Normal);
			return false;
		}
		if (checkString.Length > 12)
		{
			Singleton<PanelModel>.instance.CreateAlertPanel("USERNAME_TOO_LONG", AlertPanelSize.Normal);
			return false;
		}
		return true;
	}
	/// <summary>
	/// Uses the same character and 6 to 12 length rules as login names, with its own alert keys.
	/// checkString2 only switches the match check on: when it is non-null, the input fields
	/// PasswordText and PasswordConfirmText are compared, not the arguments.
	/// </summary>
	protected bool ValidatePassword(string checkString, string checkString2 = null)
	{
		if (Regex.IsMatch(checkString, @"[\W]"))
		{
			Singleton<PanelModel>.instance.CreateAlertPanel("ALPHANUMERIC_ONLY", AlertPanelSize.Normal);
			return false;
		}
		if (checkString.Length < 6)
		{
			Singleton<PanelModel>.instance.CreateAlertPanel("PASSWORD_TOO_SHORT", AlertPanelSize.Normal);
			return false;
		}
		if (checkString.Length > 12)
		{
			Singleton<PanelModel>.instance.CreateAlertPanel("PASSWORD_TOO_LONG", AlertPanelSize.Normal);
			return false;
		}
		if (checkString2 != null && PasswordText.Text != PasswordConfirmText.Text)
		{
			Singleton<PanelModel>.instance.CreateAlertPanel("PASSWORD_NO_MATCH", AlertPanelSize.Normal);
			return false;
		}
		return true;
	}
	protected bool ValidateEmail(string checkString)
	{
		bool result = Regex.IsMatch(checkString, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
		if (!result)
		{
			// The alert is raised here, so callers only need to stop on false.
			Singleton<PanelModel>.instance.CreateAlertPanel("INVALID_EMAIL", AlertPanelSize.Normal);
		}
		return result;
	}

	protected override void YesButtonHandler()
	{
		base.YesButtonHandler();

		// The name is validated in every mode, including unlink where its row is hidden. There it
		// checks whatever LoginNameText holds, which is the stored name when an account exists.
		if (!ValidateLoginName(LoginNameText.Text))
		{
			return;
		}
		string password = PasswordText.Text;
		string passwordConfirm = PasswordConfirmText.Text;
		// Login and recovery have no confirm row, so a null confirm value turns off the match
		// check.
		if (mode == LoginPanelMode.Login || mode == LoginPanelMode.AccountRecovery)
		{
			passwordConfirm = null;
		}
		else if (mode == LoginPanelMode.EditAccount && string.IsNullOrEmpty(PasswordText.Text))
		{
			passwordConfirm = null;
		}
		// Only edit mode with an empty password skips password validation, which would otherwise
		// fail the length check.
		if (mode != LoginPanelMode.EditAccount || password.Length > 0)
		{
			if (!ValidatePassword(password, passwordConfirm))
			{
				return;
			}
		}
		// Email is optional. A non-empty value must pass ValidateEmail even in modes where its row
		// is hidden but was prefilled.
		if (EmailText.Text.Length > 0 && !ValidateEmail(EmailText.Text))
		{
			return;
		}
		
		if (mode == LoginPanelMode.CreateAccount)
		{
			CreateAccount();
		}
		else if (mode == LoginPanelMode.EditAccount)
		{
			EditAccount();
		}
		else if (mode == LoginPanelMode.Login)
		{
			Login();
		}
		else if (mode == LoginPanelMode.AccountRecovery)
		{
			RecoverAccountStats();
		}
		else if (mode == LoginPanelMode.UnlinkFacebook)
		{
			UnlinkFacebook();
		}
	}
	protected override void NoButtonHandler()
	{
		// Cancelling closes with Destroy(), so the fail action runs.
		base.NoButtonHandler();
		
		Destroy();
	}
	protected void PasswordRecoveryButtonHandler()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		// The recovery prompt is a separate text-input panel. An invalid email leaves it open
		// after ValidateEmail's alert, while a server reply of either kind closes it after showing
		// the result. The current language name is sent along with the address.
		TextInputPanelScript panelScript = Singleton<PanelModel>.instance.CreateTextInputPanel("PASSWORD_RECOVERY_DESC", "EMAIL", delegate(TextInputPanelScript panel)
		{
			string emailArgument = panel.GetTextInput();
			if (ValidateEmail(emailArgument))
			{
				int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
				ServerAPI.RecoverPassword(emailArgument, Singleton<LocalizationModel>.instance.currentLanguage.ToString(), delegate(ServerResponse response)
				{
					Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
					if (response.IsSuccess)
					{
						Singleton<PanelModel>.instance.CreateAlertPanel("PASSWORD_RECOVERY_CONFIRM", AlertPanelSize.Normal);
					}
					else
					{
						Singleton<PanelModel>.instance.CreateAlertPanel(response.ErrorMessage, AlertPanelSize.Normal);
					}
					panel.Destroy();
				});
			}
		}, delegate(TextInputPanelScript panel)
		{
			panel.Destroy();
		});
		// The prompt is prefilled with the stored email when an account exists.
		if (AccountModel.AccountExists())
		{
			panelScript.SetTextInput(Singleton<AccountModel>.instance.emailAddress);
		}
	}
	/// <summary>
	/// Only create, login and recovery show the Facebook panel, so the other modes have no branch
	/// here. Each call passes true to take the Facebook route.
	/// </summary>
	protected void FacebookButtonHandler()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);

		if (mode == LoginPanelMode.CreateAccount)
		{
			CreateAccount(true);
		}
		else if (mode == LoginPanelMode.Login)
		{
			Login(true);
		}
		else if (mode == LoginPanelMode.AccountRecovery)
		{
			RecoverAccountStats(true);
		}
	}
	protected void NormalButtonHandler()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		// Hiding the choice panel reveals the form, and in login the small close button appears so
		// the user can go back.
		facebookPanel.SetActive(false);
		if (mode == LoginPanelMode.Login)
		{
			ShowSmallCloseButton(true);
		}
	}
	protected override void SmallCloseButtonHandler()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
		
		// If the choice panel is showing, or this mode never had it, the close goes to the base
		// handler. Otherwise the user is on the form and is returned to the choice panel.
		if (facebookPanel.activeSelf || !useFBPanel)
		{
			base.SmallCloseButtonHandler();
		}
		else
		{
			facebookPanel.SetActive(true);
		}
		
		// Login hides the small close button again after either path.
		if (mode == LoginPanelMode.Login)
		{
			ShowSmallCloseButton(false);
		}
	}
	/// <summary>
	/// Runs in two passes when no player ID is stored. Register is called first, the returned
	/// player_id is saved in AccountModel, and the method calls itself with the same useFacebook
	/// value, now taking the else branch. A failed registration shows an alert and closes with the
	/// fail action.
	/// </summary>
	protected void CreateAccount(bool useFacebook = false)
	{
		if (string.IsNullOrEmpty(Singleton<AccountModel>.instance.playerID))
		{
			int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
			ServerAPI.Register(delegate(ServerResponse response)
			{
				Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
				if (response.IsSuccess)
				{
					Singleton<AccountModel>.instance.playerID = response.GetString("player_id");
					CreateAccount(useFacebook);
				}
				else
				{
					Singleton<PanelModel>.instance.CreateAlertPanel(response.ErrorMessage, AlertPanelSize.Normal);
					Destroy();
				}
			});
		}
		else
		{
			// Save is called before the encrypted save string and the truncated trophy count are
			// captured. The callbacks below reuse these captured values.
			Singleton<SaveModel>.instance.Save(true);
			string saveString = Singleton<SaveModel>.instance.GetEncryptedStringFromSaveFile();
			int trophyCount = (int)Singleton<PlayerModel>.instance.bossTrophies;
			if (useFacebook)
			{
				// The Facebook path asks for a login name in a prompt that cannot be cancelled,
				// and a name that fails ValidateLoginName keeps the prompt open.
				Singleton<FacebookController>.instance.GetAccessToken(delegate(string token)
				{
					TextInputPanelScript panelScript = Singleton<PanelModel>.instance.CreateTextInputPanel("ENTER_USERNAME", "USERNAME", delegate(TextInputPanelScript panel)
					{
						string loginName = panel.GetTextInput();
						if (ValidateLoginName(loginName))
						{
							int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
							ServerAPI.CreateAccountWithFacebook(loginName, token, saveString, trophyCount, delegate(ServerResponse response)
							{
								Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
								CreateAccountReponseHandler(response, useFacebook);
								
								// A 409 reply, shown as LOGIN_EXISTS, keeps the prompt open for
								// another name, and any other reply closes it. A success also
								// grants the 100-diamond bonus if bonus slot 2 is still 0, then
								// sets the slot to 1 and saves so this path does not grant it
								// again.
								if (response.ErrorCode != "409")
								{
									if (Singleton<SocialMediaModel>.instance.socialMediaBonuses[2] == 0 && response.IsSuccess)
									{
										Singleton<PlayerModel>.instance.AddDiamond(100);
										Singleton<SocialMediaModel>.instance.socialMediaBonuses[2] = 1;
										Singleton<SaveModel>.instance.Save(true);
									}
									panel.Destroy();
								}
							});
						}
					});
					panelScript.SetCancelable(false);
				}, FacebookFailedHandler);
			}
			else
			{
				// The plain path sends the form's name, password and email.
				int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
				ServerAPI.CreateAccount(LoginNameText.Text, PasswordText.Text, EmailText.Text, saveString, trophyCount, delegate(ServerResponse response)
				{
					Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
					CreateAccountReponseHandler(response, useFacebook);
				});
			}
		}
	}
	/// <summary>
	/// On success the returned IDs and token are stored, the email falls back to the form field
	/// when the server returns none, and the panel closes with the success action. A 406 on the
	/// Facebook path logs out of Facebook, and a 409 reports an existing name; both keep the panel
	/// open for another try. Any other error closes the panel with the fail action.
	/// </summary>
	protected void CreateAccountReponseHandler(ServerResponse response, bool useFacebook)
	{
		if (response.IsSuccess)
		{
			Singleton<AccountModel>.instance.playerID = response.GetString("player_id");
			Singleton<AccountModel>.instance.loginName = response.GetString("login_name");
			Singleton<AccountModel>.instance.authToken = response.GetString("auth_token");
			string emailAddress = response.GetString("email");
			if (string.IsNullOrEmpty(emailAddress))
			{
				emailAddress = EmailText.Text;
			}
			Singleton<AccountModel>.instance.emailAddress = emailAddress;
			Singleton<AccountModel>.instance.facebookID = FacebookController.GetUserID();
			Singleton<SaveModel>.instance.Save(true);
			Singleton<NotificationModel>.instance.CreateNotification("ACCOUNT_CREATE_SUCCESS");
			Singleton<BossController>.instance.UpdateLocalBossID();
			Destroy(true);
		}
		else if (response.ErrorCode == "406" && useFacebook != false)
		{
			Singleton<FacebookController>.instance.Logout();
			Singleton<PanelModel>.instance.CreateAlertPanel("FB_ALREADY_LINKED", AlertPanelSize.Normal);
		}
		else if (response.ErrorCode == "409")
		{
			Singleton<PanelModel>.instance.CreateAlertPanel("LOGIN_EXISTS", AlertPanelSize.Normal);
		}
		else
		{
			Singleton<PanelModel>.instance.CreateAlertPanel(response.ErrorMessage, AlertPanelSize.Normal);
			Destroy();
		}
	}
	protected void EditAccount()
	{
		// When the password is empty and the email equals the stored one, nothing changed, so the
		// panel closes as a success without a request.
		if (string.IsNullOrEmpty(PasswordText.Text) && EmailText.Text.Equals(Singleton<AccountModel>.instance.emailAddress))
		{
			Destroy(true);
			return;
		}
		int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
		ServerAPI.EditAccount(PasswordText.Text, EmailText.Text, delegate(ServerResponse response)
		{
			Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
			if (response.IsSuccess)
			{
				Singleton<AccountModel>.instance.emailAddress = EmailText.Text;
				Singleton<SaveModel>.instance.Save(true);
				Singleton<NotificationModel>.instance.CreateNotification("ACCOUNT_UPDATE_SUCCESS");
				Destroy(true);
			}
			else if (response.ErrorCode == "401")
			{
				// A 401 opens the relogin panel with YesButtonHandler as the retry, so the form is
				// validated and submitted again.
				Singleton<PanelModel>.instance.CreateReloginPanel(YesButtonHandler);
			}
			else
			{
				Singleton<PanelModel>.instance.CreateAlertPanel(response.ErrorMessage, AlertPanelSize.Normal);
				Destroy();
			}
		});
	}
	protected void Login(bool useFacebook = false)
	{
		// On the Facebook route the blocker is added only once a token arrives, and a token
		// failure goes to FacebookFailedHandler.
		if (useFacebook)
		{
			Singleton<FacebookController>.instance.GetAccessToken(delegate(string token)
			{
				int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
				ServerAPI.LoginWithFacebook(token, delegate(ServerResponse response)
				{
					Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
					LoginHandler(response, useFacebook);
				});
			}, FacebookFailedHandler);
		}
		else
		{
			int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
			ServerAPI.Login(LoginNameText.Text, PasswordText.Text, delegate(ServerResponse response)
			{
				Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
				LoginHandler(response, useFacebook);
			});
		}
	}

	/// <summary>
	/// A successful login is accepted only if the returned login_name equals the locally stored
	/// one, and only then is the new auth token kept and saved. A mismatch or a 403 logs out of
	/// Facebook on that route, and on the password route a 403 clears the password field. Every
	/// failure here leaves the panel open.
	/// </summary>
	protected void LoginHandler(ServerResponse response, bool useFacebook = false)
	{
		if (response.IsSuccess)
		{
			string loginName = response.GetString("login_name");
			if (loginName == Singleton<AccountModel>.instance.loginName)
			{
				Singleton<AccountModel>.instance.authToken = response.GetString("auth_token");
				Singleton<SaveModel>.instance.Save(true);
				Destroy(true);
			}
			else if (useFacebook != false)
			{
				Singleton<FacebookController>.instance.Logout();
				Singleton<PanelModel>.instance.CreateAlertPanel("FB_NO_MATCH", AlertPanelSize.Normal);
			}
			else
			{
				Singleton<PanelModel>.instance.CreateAlertPanel("LOGIN_NO_MATCH", AlertPanelSize.Normal);
			}
		}
		else if (response.ErrorCode == "403")
		{
			if (useFacebook != false)
			{
				Singleton<FacebookController>.instance.Logout();
				Singleton<PanelModel>.instance.CreateAlertPanel("FB_NO_MATCH", AlertPanelSize.Normal);
			}
			else
			{
				Singleton<PanelModel>.instance.CreateAlertPanel("INVALID_PASSWORD", AlertPanelSize.Normal);
				PasswordText.Text = string.Empty;
			}
		}
		else if (response.ErrorCode == "409")
		{
			Singleton<PanelModel>.instance.CreateAlertPanel("LOGIN_EXCEED_LIMIT", AlertPanelSize.Normal);
		}
		else
		{
			Singleton<PanelModel>.instance.CreateAlertPanel(response.ErrorMessage, AlertPanelSize.Normal);
		}
	}
	/// <summary>
	/// Recovery takes two steps. This request's reply supplies the trophy count and upload time
	/// shown for confirmation, and RecoverAccount downloads the save afterwards.
	/// </summary>
	protected void RecoverAccountStats(bool useFacebook = false)
	{
		if (useFacebook)
		{
			Singleton<FacebookController>.instance.GetAccessToken(delegate(string token)
			{
				int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
				ServerAPI.RecoverAccountStatsWithFacebook(token, delegate(ServerResponse response)
				{
					Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
					RecoverAccountStatsHandler(response, true);
				});
			}, FacebookFailedHandler);
		}
		else
		{
			int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
			ServerAPI.RecoverAccountStats(LoginNameText.Text, PasswordText.Text, delegate(ServerResponse response)
			{
				Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
				RecoverAccountStatsHandler(response, false);
			});
		}
	}
	protected void RecoverAccountStatsHandler(ServerResponse response, bool useFacebook = false)
	{
		if (response.IsSuccess)
		{
			int trophyCount = response.GetInt("boss_trophies");
			System.DateTime uploadTime = response.GetDateTime("upload_time");
			// The prompt lists the localized replace warning, then the trophy count and the upload
			// time converted to local time, one per line.
			string text = Singleton<LocalizationModel>.instance.GetLocalizedString("REPLACE_SAVE_DATA");
			text += ("\n" + Singleton<LocalizationModel>.instance.GetLocalizedString("BOSS_TROPHIES") + ": " + trophyCount);
			text += ("\n" + Singleton<LocalizationModel>.instance.GetLocalizedString("UPLOAD_TIME") + ": " + uploadTime.ToLocalTime());
			Singleton<PanelModel>.instance.CreateConfirmationPanel(delegate(PanelScript panelScript)
			{
				// Confirming repeats the same route, so the Facebook path requests a token again
				// in RecoverAccount.
				RecoverAccount(useFacebook);
			}, null, null, text, string.Empty, false);
		}
		else if (response.ErrorCode == "403")
		{
			if (useFacebook != false)
			{
				Singleton<FacebookController>.instance.Logout();
				Singleton<PanelModel>.instance.CreateAlertPanel("FB_NO_MATCH", AlertPanelSize.Normal);
			}
			else
			{
				Singleton<PanelModel>.instance.CreateAlertPanel("INVALID_PASSWORD", AlertPanelSize.Normal);
				PasswordText.Text = string.Empty;
			}
		}
		else
		{
			// Errors other than 403 close the panel with the fail action.
			Singleton<PanelModel>.instance.CreateAlertPanel(response.ErrorMessage, AlertPanelSize.Normal);
			Destroy();
		}
	}
	protected void RecoverAccount(bool useFacebook = false)
	{
		if (useFacebook)
		{
			Singleton<FacebookController>.instance.GetAccessToken(delegate(string token)
			{
				int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
				ServerAPI.RecoverAccountWithFacebook(token, delegate(ServerResponse response)
				{
					Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
					RecoverAccountReponseHandler(response);
				});
			});
		}
		else
		{
			int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
			ServerAPI.RecoverAccount(LoginNameText.Text, PasswordText.Text, delegate(ServerResponse response)
			{
				Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
				RecoverAccountReponseHandler(response);
			});
		}
	}
	protected void RecoverAccountReponseHandler(ServerResponse response)
	{
		if (response.IsSuccess)
		{
			// The downloaded save is decrypted, and its AccountModel entries for name, token,
			// email and Facebook ID are overwritten with the server's values before it replaces
			// the local save.
			string saveFileString = response.GetString("save_file");
			string authToken = response.GetString("auth_token");
			string loginName = response.GetString("login_name");
			string emailAddress = response.GetString("email");
			string facebookID = response.GetString("facebook_id");
			
			SaveFile saveFile = Singleton<SaveModel>.instance.GetSaveFileFromEncryptedString(saveFileString);
			Singleton<SaveModel>.instance.ModifySaveFile(saveFile, "AccountModel", "loginName", loginName);
			Singleton<SaveModel>.instance.ModifySaveFile(saveFile, "AccountModel", "authToken", authToken);
			Singleton<SaveModel>.instance.ModifySaveFile(saveFile, "AccountModel", "emailAddress", emailAddress);
			Singleton<SaveModel>.instance.ModifySaveFile(saveFile, "AccountModel", "facebookID", facebookID);
			Singleton<SaveModel>.instance.ReplaceSaveFile(saveFile);
			
			// Both buttons of the restart alert restart the game.
			Singleton<PanelModel>.instance.CreateAlertPanel(delegate(PanelScript panelScript)
			{
				GameController.RestartGame();
			}, delegate(PanelScript panelScript)
			{
				GameController.RestartGame();
			}, "RESTART_GAME", string.Empty, AlertPanelSize.Normal);
			// Destroy(true) runs right after the alert is created, so the success action runs
			// before the player picks a restart button.
			Destroy(true);
		}
		else
		{
			Singleton<PanelModel>.instance.CreateAlertPanel(response.ErrorMessage, AlertPanelSize.Normal);
			Destroy();
		}
	}
	protected void UnlinkFacebook()
	{
		int blockerID = Singleton<HUD>.instance.AddScreenBlocker();
		// Sends the new password and email. On success the Facebook ID is cleared, the email is
		// stored and saved, and the Facebook session is logged out.
		ServerAPI.UnlinkFacebook(PasswordText.Text, EmailText.Text, delegate(ServerResponse response)
		{
			Singleton<HUD>.instance.RemoveScreenBlocker(blockerID);
			if (response.IsSuccess)
			{
				Singleton<AccountModel>.instance.emailAddress = EmailText.Text;
				Singleton<AccountModel>.instance.facebookID = string.Empty;
				Singleton<SaveModel>.instance.Save(true);
				Singleton<NotificationModel>.instance.CreateNotification("FB_UNLINK_SUCCESS");
				Singleton<FacebookController>.instance.Logout();
				Destroy(true);
			}
			else if (response.ErrorCode == "401")
			{
				// A 401 retries UnlinkFacebook directly after relogin, without rerunning the form
				// validation.
				Singleton<PanelModel>.instance.CreateReloginPanel(UnlinkFacebook);
			}
			else
			{
				// Other errors use a fixed alert key rather than the server message.
				Singleton<PanelModel>.instance.CreateAlertPanel("FB_UNLINK_FAIL", AlertPanelSize.Normal);
				Destroy();
			}
		});
	}
	protected void FacebookFailedHandler()
	{
		// The login panel is not closed here.
		Singleton<PanelModel>.instance.CreateAlertPanel("FB_LINK_FAIL", AlertPanelSize.Normal);
	}
	
	/// <summary>
	/// Shadows the base Destroy with a result flag. The base panel is destroyed first, then
	/// successAction runs on true and failAction otherwise. Every plain Destroy() call, such as
	/// cancel or a server error, therefore reports failure.
	/// </summary>
	public void Destroy(bool isSuccess = false)
	{
		base.Destroy();
		if (isSuccess)
		{
			if (successAction != null)
			{
				successAction();
			}
		}
		else
		{
			if (failAction != null)
			{
				failAction();
			}
		}
	}
}
