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

		// The bosses panel's rows of three items.
		Prefab("Prefabs/HUD/BossesPanelContainer", typeof(BossesContainer), typeof(UIListItemContainer));
		Prefab("Prefabs/HUD/BossesPanelCustomContainer", go =>
		{
			foreach (CustomBossesItem item in go.GetComponentsInChildren<CustomBossesItem>(true))
			{
				item.mainIcon.AddComponent<tk2dSprite>();
			}
		}, typeof(CustomBossesContainer), typeof(UIListItemContainer));
		foreach (BossCustomizationCategory category in Enum.GetValues(typeof(BossCustomizationCategory)))
		{
			string atlas = "Boss" + category + "IconCollection";
			if (category != BossCustomizationCategory.NewBoss)
				Prefab("Collections/" + atlas + " Data/" + atlas, typeof(tk2dSpriteCollectionData));
		}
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

	/// <summary>
	/// The bosses panel's tabs, tab i for category i (the custom bosses' first), each with its
	/// scroll list.
	/// </summary>
	static void BossesPanelParts(BossesPanel panel)
	{
		BossCustomizationCategory[] categories = (BossCustomizationCategory[])Enum.GetValues(typeof(BossCustomizationCategory));
		FillArray(panel, "tabButtons", categories.Length);
		FillArray(panel, "bossesScrollLists", categories.Length);
		for (int i = 0; i < categories.Length; i++)
		{
			panel.tabButtons[i].gameObject.AddComponent<BossesTab>().category = categories[i];
			panel.tabButtons[i].name = categories[i] + "Tab";
		}
		// The preview draws the parts into its sheet, the texture of the head's renderer (a Normal sheet).
		Material sheet = new Material();
		sheet.mainTexture = new Texture2D(1024, 1024);
		panel.customizationPanel.headSkin.gameObject.AddComponent<MeshRenderer>().material = sheet;
	}
}
