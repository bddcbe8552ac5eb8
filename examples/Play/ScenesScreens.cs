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
		// The script execution order of the project's settings: the boss's looks are built before
		// GameController's Start spawns the saved boss, and WeaponController's Awake builds the weapon
		// queues before GameController's Awake loads the saved ones into them (WeaponController.cs:564).
		EngineHost.ExecutionOrder[typeof(BossCustomizationModel)] = -1;
		EngineHost.ExecutionOrder[typeof(WeaponController)] = -1;

		// The friends panel's rows and the friend banner.
		Prefab("Prefabs/HUD/friendsPanel", go =>
		{
			FriendsPanelScript friends = go.GetComponent<FriendsPanelScript>();
			friends.friendContainerPrefab = Prefab("Prefabs/HUD/FriendContainer", typeof(FriendsListItemScript), typeof(UIListItemContainer));
			friends.friendsCategoryContainerPrefab = Prefab("Prefabs/HUD/FriendsCategoryContainer", typeof(FriendsCategoryListItemScript), typeof(UIListItemContainer));
			friends.friendsPartyContainerPrefab = Prefab("Prefabs/HUD/FriendsPartyContainer", typeof(FriendsPartyListItemScript), typeof(UIListItemContainer));
			friends.chatPanel.chatListIemPrefab = Prefab("Prefabs/HUD/ChatListItem", typeof(ChatListItemScript), typeof(UIListItemContainer));
			// The panel slides in (and counts as shown, so its list is sorted in) by its background's collider.
			friends.panelBG.gameObject.AddComponent<BoxCollider>().size = new Vector3(6.64f, 12.8f, 1f);
			TextInputLabels(go);
		}, typeof(FriendsPanelScript));
		Prefab("Prefabs/HUD/addFriendPanel", TextInputLabels, typeof(AddFriendPanelScript));
		Prefab("Prefabs/HUD/FriendNotification", go => Child(go, "BG").AddComponent<MeshRenderer>(), typeof(FriendNotificationContainer));

		// The bird slot game: its slots, each a button with a cover film, and the boss's line and the
		// prize line each in a container the game shows and hides.
		Prefab("Prefabs/HUD/BirdGamePrefab", go =>
		{
			BirdGame game = go.GetComponent<BirdGame>();
			game.prizeSlotPrefab = Prefab("Prefabs/HUD/BirdGameSlot", slot => Film(slot.GetComponent<BirdGameSlot>().coverLwf, "LWFSprites/BirdGameSlot/AnimationFlags", Enum.GetNames(typeof(BirdGameSlotAnimation))), typeof(BirdGameSlot), typeof(tk2dUIItem));
			game.bossDialogueText.transform.SetParent(Child(go, "bossDialogue").transform, false);
			game.gotPrizeText.transform.SetParent(Child(go, "gotPrize").transform, false);
		}, typeof(BirdGame));

		// The crown boss calendar: a place for each of its 30 days and the day's item.
		Prefab("Prefabs/HUD/CrownBossPanelPrefab", go =>
		{
			CrownBossPanel panel = go.GetComponent<CrownBossPanel>();
			for (int day = 1; day <= 30; day++)
			{
				panel.calendarItemPositions.Add(Child(go, "day" + day).AddComponent<tk2dSprite>());
			}
			panel.calendarItemPrefab = Prefab("Prefabs/HUD/CrownBossPanelCalendarItem", typeof(CrownBossPanelCalendarItem));
		}, typeof(CrownBossPanel));

		// The fairy: its propellers' frames, the collider its button is touched by, and its chest.
		Prefab("Prefabs/Fairy", go =>
		{
			FairyScript fairy = go.GetComponent<FairyScript>();
			FillArray(fairy, "topPropeller", 3);
			FillArray(fairy, "sidePropeller", 3);
			fairy.fairyButton.gameObject.AddComponent<BoxCollider>();
			fairy.chestObject.chestCollider = fairy.chestObject.gameObject.AddComponent<BoxCollider>();
		}, typeof(FairyScript));

		// The rate panel's feedback input takes texts longer than the shortest kept (minCharForFeedback).
		Prefab("Prefabs/HUD/RateGamePanel", go =>
		{
			RateGamePanel rate = go.GetComponent<RateGamePanel>();
			FillArray(rate, "rateButtons", 5);
			rate.feedbackInput.maxCharacterLength = 500;
			TextInputLabels(go);
		}, typeof(RateGamePanel));

		// The bosses panel's rows of three items.
		Prefab("Prefabs/HUD/BossesPanelContainer", typeof(BossesContainer), typeof(UIListItemContainer));
		Prefab("Prefabs/HUD/BossesPanelCustomContainer", go =>
		{
			foreach (CustomBossesItem item in go.GetComponentsInChildren<CustomBossesItem>(true))
			{
				item.mainIcon.AddComponent<tk2dSprite>();
				BossFilm(item.lwf);
			}
		}, typeof(CustomBossesContainer), typeof(UIListItemContainer));
		// The weapon paint preview: the paintable weapons' (their paint on one sprite) and the fallback.
		foreach (WeaponID weapon in new[] { WeaponID.Shotgun, WeaponID.SplatoonGun })
		{
			Prefab("WeaponCustomizationIcons/" + weapon + "CustomizationPrefab", go => go.GetComponent<WeaponCustomizationWeaponPrefab>().customizationSprites.Add(PaintSprite(go)), typeof(WeaponCustomizationWeaponPrefab));
		}
		Prefab("WeaponCustomizationIcons/NoneCustomizationPrefab", typeof(WeaponCustomizationPrefabNone));
		EngineHost.RegisterPlaceholderFolder("WeaponCustomizations", typeof(Texture2D));
		Prefab("Prefabs/HUD/bloodCustomizationPanel", go =>
		{
			// Each colour swatch is itself the button the panel listens to, its colour shown through its sprite's material.
			foreach (BloodCustomizationPanelListItem swatch in go.GetComponentsInChildren<BloodCustomizationPanelListItem>(true))
			{
				swatch.gameObject.AddComponent<tk2dUIItem>();
				PaintRenderer(swatch.mainSprite.gameObject);
			}
		}, typeof(BloodCustomizationPanel));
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
	/// The store list's in-app packs, one button a diamond pack, and its social networks' buttons,
	/// each named for what it sells or opens.
	/// </summary>
	static void StorePanelParts(StorePanel store)
	{
		for (IAPItem item = IAPItem.diamonds1; item <= IAPItem.diamonds6; item++)
		{
			IAPPurchaseButton pack = Child(store.IAPpackagesGO, "IAP_" + item).AddComponent<IAPPurchaseButton>();
			pack.iapItem = item;
			Wire(pack, 0);
			pack.button.name = item.ToString();
		}
		foreach (SocialMediaType network in new[] { SocialMediaType.FACEBOOK, SocialMediaType.TWITTER })
		{
			GameObject row = Child(store.socialMediaGO, "Social_" + network);
			row.AddComponent<tk2dSprite>();
			SocialMediaButton social = row.AddComponent<SocialMediaButton>();
			social.smt = network;
			social.url = "https://social.example/" + network.ToString().ToLowerInvariant();
			Wire(social, 0);
			social.button.name = network.ToString();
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
		// The preview's films play the boss's clips.
		foreach (BossLWFSprite film in panel.customizationPanel.GetComponentsInChildren<BossLWFSprite>(true))
		{
			BossFilm(film);
		}
	}

	/// <summary>
	/// A WeaponCustomizationSprite on a child of go, with the renderer it paints.
	/// </summary>
	static WeaponCustomizationSprite PaintSprite(GameObject go)
	{
		GameObject sprite = Child(go, "paintSprite");
		PaintRenderer(sprite);
		return sprite.AddComponent<WeaponCustomizationSprite>();
	}

	/// <summary>
	/// A renderer whose material holds the texture a WeaponCustomizationSprite paints over.
	/// </summary>
	static void PaintRenderer(GameObject sprite)
	{
		Material material = new Material();
		material.mainTexture = new Texture2D(4, 4);
		sprite.AddComponent<MeshRenderer>().material = material;
	}
}
