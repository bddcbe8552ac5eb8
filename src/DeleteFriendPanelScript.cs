/*
 * Confirmation dialog for removing a friend. SetupDeleteFriendPanel stores the friend and fills in
 * the texts, and the yes button asks the server to remove that login name.
 */
using UnityEngine;

public class DeleteFriendPanelScript : AlertPanelScript
{
	private FriendsInfo deleteFriend;

	public void SetupDeleteFriendPanel(FriendsInfo friend)
	{
		// A null friend closes the panel at once.
		if (friend != null)
		{
			deleteFriend = friend;
			UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
		}
		else
		{
			HideAndDestroyPanel();
		}
	}

	protected override void YesButtonHandler()
	{
		base.YesButtonHandler();
		ServerAPI.FriendRemove(deleteFriend.loginName, Singleton<FriendsController>.instance.RemoveFriendSuccessful);
	}

	protected override void UpdateLanguage(Language language)
	{
		base.UpdateLanguage(language);
		LocalizationModel instance = Singleton<LocalizationModel>.instance;
		// The texts are left alone until a friend is stored; setup then calls this again, so [XXX]
		// gets the login name.
		if (deleteFriend != null)
		{
			instance.SetFont(title);
			instance.SetFont(description);
			title.text = instance.GetLocalizedString("DELETE_FRIEND");
			description.text = Utils.ReplaceStringInString(instance.GetLocalizedString("DELETE_PANEL_TEXT"), "[XXX]", deleteFriend.loginName);
		}
	}
}
