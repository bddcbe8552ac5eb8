using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu, store and option screens' placeholders.
/// </summary>
public static partial class Scenes
{
	static void RegisterScreenPrefabs()
	{
		// The friends panel's rows and the friend banner (registered here before the panel's own
		// line in RegisterPrefabs, which then finds it).
		Prefab("Prefabs/HUD/friendsPanel", go =>
		{
			FriendsPanelScript friends = go.GetComponent<FriendsPanelScript>();
			friends.friendContainerPrefab = Prefab("Prefabs/HUD/FriendContainer", typeof(FriendsListItemScript), typeof(UIListItemContainer));
			friends.friendsCategoryContainerPrefab = Prefab("Prefabs/HUD/FriendsCategoryContainer", typeof(FriendsCategoryListItemScript), typeof(UIListItemContainer));
			friends.friendsPartyContainerPrefab = Prefab("Prefabs/HUD/FriendsPartyContainer", typeof(FriendsPartyListItemScript), typeof(UIListItemContainer));
			friends.chatPanel.chatListIemPrefab = Prefab("Prefabs/HUD/ChatListItem", typeof(ChatListItemScript), typeof(UIListItemContainer));
			TextInputLabels(go);
		}, typeof(FriendsPanelScript));
		Prefab("Prefabs/HUD/addFriendPanel", TextInputLabels, typeof(AddFriendPanelScript));
		Prefab("Prefabs/HUD/FriendNotification", go => Child(go, "BG").AddComponent<MeshRenderer>(), typeof(FriendNotificationContainer));
	}

	/// <summary>
	/// Gives each text input under go the text meshes it shows its text and its empty text on.
	/// </summary>
	static void TextInputLabels(GameObject go)
	{
		foreach (tk2dUITextInput input in go.GetComponentsInChildren<tk2dUITextInput>(true))
		{
			input.inputLabel = Child(input.gameObject, "inputLabel").AddComponent<tk2dTextMesh>();
			input.emptyDisplayLabel = Child(input.gameObject, "emptyDisplayLabel").AddComponent<tk2dTextMesh>();
		}
	}
}
