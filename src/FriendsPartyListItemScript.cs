/*
 * Party options row that ReorderFriendsList places below the party members: one button opens party
 * chat through FriendsController, the other leaves the friendly room or turns random matching off,
 * and a badge shows FriendsController.partyChatNotificationCount. Both handlers play a short scale
 * pulse on PRESS and act only on TAP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendsPartyListItemScript : MonoBehaviour
{
    public UIButton partyChatButton;
    public UIButton partyLeaveButton;
    public tk2dTextMesh partyChatText;
    public tk2dTextMesh partyLeaveText;
    public GameObject chatPic;
    public GameObject chatCircle;
    public tk2dTextMesh chatCircleNumber;

    void Start()
    {
        partyChatButton.AddInputDelegate(PartyChatButtonHandler);
        partyLeaveButton.AddInputDelegate(PartyLeaveButtonHandler);
        UpdateLanguage();
        UpdateChatCount();
    }

    private void PartyChatButtonHandler(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
            Singleton<FriendsController>.instance.ShowFriendsChatPanel(true);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            ScaleUpGO(partyChatButton.gameObject);
        }
    }

    private void PartyLeaveButtonHandler(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            AudioController.instance.PlayUISound(SoundEnum.soundButtonClick);
			// In a random room leaving means turning off random matching, then refreshing the
			// friends panel so its public match status shows disabled; in any other state only the
			// click sound plays.
			if (MultiplayerController.instance.roomState == RoomState.InFriendly)
			{
				MultiplayerController.instance.LeaveRoom();
			}
			else if(MultiplayerController.instance.roomState == RoomState.InRandom)
			{
				MultiplayerController.instance.SetRandomMatching(false);
				if (Singleton<FriendsController>.instance.friendsPanel != null)
				{
					Singleton<FriendsController>.instance.friendsPanel.UpdatePanel();
				}
			}
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            ScaleUpGO(partyLeaveButton.gameObject);
        }
    }

    public void UpdateChatCount()
    {
		int count = Singleton<FriendsController>.instance.partyChatNotificationCount;
		// The badge hides at zero or below and shows the count otherwise.
		if (count > 0)
        {
            chatCircle.SetActive(true);
            chatCircleNumber.text = count.ToString();
        }
        else
        {
            chatCircle.SetActive(false);
        }
    }

    void ScaleUpGO(GameObject iGO)
    {
        StartCoroutine("ScaleUpGOHelper", iGO);
    }

    IEnumerator ScaleUpGOHelper(GameObject iGO)
    {
        // Grows to 1.1 over 0.1 seconds, then returns to the scale read when the coroutine
        // started.
        Vector3 originalScale = iGO.transform.localScale;
        float DUR = 0.1f;
        Utils.ScaleTo(iGO, new Vector3(1.1f, 1.1f, 1.1f), DUR);
        yield return new WaitForSeconds(DUR);
        Utils.ScaleTo(iGO, originalScale, DUR);
    }

    private void UpdateLanguage()
    {
        LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
        localizationModel.SetFont(partyLeaveText, false);
        localizationModel.SetFont(partyChatText, false);

        partyLeaveText.text = localizationModel.GetLocalizedString("LEAVE_PARTY");
        partyChatText.text = localizationModel.GetLocalizedString("PARTY_CHAT");
    }
}
