/*
 * Dialog that sends a friend request for the username typed into its input field when the yes
 * button is pressed, and relabels its title, button and field label for the current language.
 */
using System;
using Facebook.Unity;

public class AddFriendPanelScript : AlertPanelScript
{
    public tk2dTextMesh friendCodeText;

    public tk2dUITextInput friendCodeInput;

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void YesButtonHandler()
    {
        // Trimming and lowercasing normalise the typed name before it is sent, so " Bob " goes out
        // as "bob".
        string code = friendCodeInput.Text.Trim().ToLower();
        Singleton<FriendsController>.instance.SendFriendRequest(code);
        base.YesButtonHandler();
    }

    protected override void UpdateLanguage(Language language)
    {
        base.UpdateLanguage(language);
        LocalizationModel instance = Singleton<LocalizationModel>.instance;
        instance.SetFont(title);
        instance.SetFont(yesButtonText);
        instance.SetFont(friendCodeText);
        title.text = instance.GetLocalizedString("FRIENDS_PANEL_ADD");
        yesButtonText.text = instance.GetLocalizedString("ADD");
        friendCodeText.text = instance.GetLocalizedString("USERNAME") + ":";
        friendCodeInput.emptyDisplayText = instance.GetLocalizedString(string.Empty);
    }
}
