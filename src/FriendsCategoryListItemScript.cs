/*
 * Labels a friends-list category header. Each public setter takes the LocalizationModel singleton,
 * applies its font to titleText, then fills titleText with the localized string for one key. The
 * setters differ only in that key, which covers online, offline, party and pending friends.
 */
using UnityEngine;


public class FriendsCategoryListItemScript : MonoBehaviour {
	public tk2dTextMesh titleText;
	public GameObject partyImage;
	public GameObject onlineImage;
	public GameObject offlineImage;

	public void SetCategoryOnline(){
		LocalizationModel loc = Singleton<LocalizationModel>.instance;
		loc.SetFont(titleText);
		titleText.text = loc.GetLocalizedString("FRIENDS_ONLINE");
	}
	
	public void SetCategoryOffline(){
		LocalizationModel loc = Singleton<LocalizationModel>.instance;
		loc.SetFont(titleText);
		titleText.text = loc.GetLocalizedString("FRIENDS_OFFLINE");
	}
	
	public void SetCategoryParty(){
		LocalizationModel loc = Singleton<LocalizationModel>.instance;
		loc.SetFont(titleText);
		titleText.text = loc.GetLocalizedString("MY_PARTY");
	}
	
	public void SetCategoryPending(){
		LocalizationModel loc = Singleton<LocalizationModel>.instance;
		loc.SetFont(titleText);
		titleText.text = loc.GetLocalizedString("FRIENDS_PENDING");
	}
	
	private void MoveIconPosition(GameObject icon){
		Vector3 fPos = icon.transform.localPosition;
		icon.transform.localPosition = fPos;
	}
}
