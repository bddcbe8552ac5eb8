using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part that the scene files did: the game ships no scenes, so the two scenes it loads
/// by name are built here, with the objects they hold and their inspector references; the prefabs
/// it loads by path, whose art is not shipped, are blank placeholders.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The play scene's singletons that need no inspector reference, in the order their Awake runs
	/// after GameController's (which loads the save into them first).
	/// </summary>
	public static readonly Type[] SceneModels =
	{
		typeof(SaveModel), typeof(GameModel), typeof(ServerVarsModel), typeof(SecurityModel), typeof(LocalizationModel),
		typeof(PlayerModel), typeof(WeaponModel), typeof(WeaponController), typeof(WeaponCustomizationModel),
		typeof(WeaponCustomizationController), typeof(StageModel), typeof(StageController), typeof(BossModel),
		typeof(BossController), typeof(BossCustomizationModel), typeof(BossCustomizationController), typeof(BossBattleController),
		typeof(MapModel), typeof(MapController), typeof(NarratorModel), typeof(ObjectiveModel), typeof(ObjectiveController),
		typeof(FairyModel), typeof(FairyController), typeof(CrownBossModel), typeof(CrownBossController), typeof(FavouritesModel),
		typeof(BloodModel), typeof(BloodCustomizationModel), typeof(IAPModel), typeof(AdsModel), typeof(AnalyticsModel),
		typeof(AccountModel), typeof(SocialMediaModel), typeof(FriendsController), typeof(FacebookController),
		typeof(LocalNotificationController), typeof(AssetBundleModel), typeof(AssetBundleController), typeof(NotificationModel),
		typeof(PanelModel), typeof(FinisherController), typeof(CameraController), typeof(BackgroundMessageController),
		typeof(TouchController), typeof(CryptoController),
	};

	/// <summary>
	/// The weapons of WeaponInfo: the manager class the code names for each (Machete and Landmine
	/// have none of their own, so they take the plain WeaponManager that throws what it creates) and
	/// the weapon script of what it throws, with any component that script requires.
	/// </summary>
	static readonly Dictionary<WeaponID, Type[]> WeaponManagers = new Dictionary<WeaponID, Type[]>
	{
		{ WeaponID.Pencil, new[] { typeof(PencilWeaponManager), typeof(PencilWeaponScript), typeof(TrailRenderer) } },
		{ WeaponID.Shotgun, new[] { typeof(ShotgunWeaponManager), typeof(GunWeaponScript) } },
		{ WeaponID.SplatoonGun, new[] { typeof(SplatoonGunWeaponManager), typeof(SplatoonGunWeaponScript) } },
		{ WeaponID.Machete, new[] { typeof(WeaponManager), typeof(MacheteWeaponScript), typeof(DraggableObject) } },
		{ WeaponID.Landmine, new[] { typeof(WeaponManager), typeof(LandmineWeaponScript) } },
	};

	// Speed a weapon is thrown (or shot) at least: a hit needs 20 (WeaponScript.collisionBossVelocity).
	const float WeaponLaunchSpeed = 40f;

	public static void Register()
	{
		EngineHost.RegisterScene("LoadingScene", () => BuildLoadingScene());
		EngineHost.RegisterScene("PlayScene", () => BuildPlayScene());
	}

	public static LoadingScene BuildLoadingScene()
	{
		NewCamera("Main Camera").tag = "MainCamera";
		LoadingScene loadingScene = new GameObject("LoadingScene").AddComponent<LoadingScene>();
		Wire(loadingScene, 0);
		loadingScene.privacyPanelGO.SetActive(false);
		return loadingScene;
	}

	/// <summary>
	/// The cameras, GameController, every singleton and static-instance object of the play scene, and
	/// the HUD with its panels. Inside a builder (LoadScene or EngineHost.Build) their Awake runs in
	/// this order once all are there.
	/// </summary>
	public static GameController BuildPlayScene()
	{
		RegisterPrefabs();
		Camera main = NewCamera("Main Camera");
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0f, 0f, -50f);
		GameController gameController = new GameObject("GameController").AddComponent<GameController>();
		gameController.mainCamera = main;
		gameController.hudCamera = NewCamera("HUD Camera");
		gameController.fpsCamera = NewCamera("FPS Camera");
		gameController.bossMaskCamera = NewCamera("Boss Mask Camera");
		gameController.depthMaskCamera = NewCamera("Depth Mask Camera");
		gameController.renderObject = new GameObject("RenderObject");
		gameController.renderObject.AddComponent<MeshRenderer>();
		main.gameObject.AddComponent<MainCameraScript>();
		new GameObject("FPSCamera").AddComponent<FPSCamera>().camera = gameController.fpsCamera;
		AudioController audio = new GameObject("AudioController").AddComponent<AudioController>();
		audio.audioListener = main.gameObject.AddComponent<AudioListener>();
		Wire(audio, 0);
		new GameObject("ServerController").AddComponent<ExceptionHandlerScript>();
		new GameObject("MultiplayerController").AddComponent<MultiplayerController>();
		new GameObject("ChatController").AddComponent<ChatController>();
		new GameObject("RenderTextureHelper").AddComponent<MeshRenderer>().gameObject.AddComponent<RenderTextureHelperScript>();
		new GameObject("MaskTextureHelper").AddComponent<MeshRenderer>().gameObject.AddComponent<MaskTextureHelperScript>();
		List<Component> models = new List<Component>();
		foreach (Type model in SceneModels)
		{
			models.Add(new GameObject(model.Name).AddComponent(model));
		}
		HUD hud = new GameObject("HUD").AddComponent<HUD>();
		// The kill cam zooms the main camera.
		((CameraController)models.Find(model => model is CameraController)).camToMod = main;
		foreach (Component model in models)
		{
			Wire(model, 2);
		}
		Wire(hud, 2);
		BuildHUDParts(hud);
		SetPrefabReferences(hud);
		return gameController;
	}

	/// <summary>
	/// What the scene holds under the HUD beyond its own references: the anchors' layout, the icons
	/// it finds by name, the level badge, the panels it reaches with GetComponent and the store's
	/// list items, and the bosses panel.
	/// </summary>
	static void BuildHUDParts(HUD hud)
	{
		foreach (GameObject anchor in new[] { hud.topLeftGO, hud.topRightGO, hud.leftGO })
		{
			anchor.AddComponent<UILocationInfo>();
		}
		// The tutorial finds the heart button by its object name (Narrator.cs:1164).
		hud.heartButton.name = "HeartButton";
		Child(hud.heartButton.gameObject, "heartIcon").AddComponent<tk2dSprite>();
		Child(hud.currentGold, "goldIcon");
		Child(hud.currentDiamond, "diamondsIcon");
		PlayerInfoButton levelBadge = hud.playerInfoButton.gameObject.AddComponent<PlayerInfoButton>();
		levelBadge.playerInfoButton = hud.playerInfoButton;
		Wire(levelBadge, 0);

		WeaponPanel weaponPanel = hud.weaponsPanel.AddComponent<WeaponPanel>();
		Wire(weaponPanel, 0);
		FillArray(weaponPanel, "weaponScrollLists", Enum.GetValues(typeof(WeaponCategory)).Length);
		for (int i = 0; i < weaponPanel.weaponScrollLists.Length; i++)
		{
			GameObject toggle = Child(weaponPanel.weaponCategoriesGroup.gameObject, "Category" + i);
			toggle.AddComponent<tk2dUIToggleButton>();
			Child(toggle, "NewIcon");
		}
		// The menu's tabs are radio buttons under their group, the weapons tab selected; the main
		// menu's tutorials find the group at "Top/Tabs" (Narrator.cs:1799, :1972).
		GameObject tabs = Child(Child(hud.mainMenu.gameObject, "Top"), "Tabs");
		foreach (tk2dUIToggleButton tab in new tk2dUIToggleButton[] { hud.weaponsTab, hud.bossTab, hud.storeTab })
		{
			tab.transform.SetParent(tabs.transform, false);
		}
		tabs.AddComponent<tk2dUIToggleButtonGroup>();
		StorePanel store = hud.storePanel.AddComponent<StorePanel>();
		Wire(store, 1);
		StorePanelParts(store);
		foreach (GameObject item in new[] { store.birdGameButtonGO, store.crownBossButtonGO, store.starterPackGO, store.freeDiamondsGO, store.socialMediaGO, store.IAPpackagesGO })
		{
			item.AddComponent<UIListItemContainer>();
		}
		BirdGameButton birdGame = store.birdGameButtonGO.AddComponent<BirdGameButton>();
		Wire(birdGame, 0);
		// The claim button sits in its own row, which is shown only while a ticket is due.
		birdGame.claimTicketButton.transform.SetParent(Child(birdGame.gameObject, "claimRow").transform, false);
		Wire(store.crownBossButtonGO.AddComponent<CrownBossButton>(), 0);
		Wire(store.starterPackGO.AddComponent<StarterPackButton>(), 0);
		Wire(store.freeDiamondsGO.AddComponent<StoreScrollList>(), 0);
		BossesPanel bossesPanel = Child(hud.bossPanel, "BossesPanel").AddComponent<BossesPanel>();
		Wire(bossesPanel, 1);
		BossesPanelParts(bossesPanel);
	}

	/// <summary>
	/// The prefab references of the scene's objects.
	/// </summary>
	static void SetPrefabReferences(HUD hud)
	{
		// PanelModel's panels are registered under their field names (the two alerts under the
		// paths it falls back to); the big alert and the TT2 panel are alerts too.
		PanelModel panels = Singleton<PanelModel>.instance;
		foreach (FieldInfo field in typeof(PanelModel).GetFields())
		{
			GameObject prefab = Load("Prefabs/HUD/" + field.Name);
			if (prefab != null)
			{
				field.SetValue(panels, prefab);
			}
		}
		panels.alertPanelBigPrefab = panels.tt2PanelPrefab = panels.alertPanelPrefab;
		StageController stage = Singleton<StageController>.instance;
		stage.coinPrefab = Load("Prefabs/Items/Coin");
		stage.diamondPrefab = Load("Prefabs/Items/Diamond");
		stage.heartPrefab = Load("Prefabs/Items/Heart");
		stage.trophyPrefab = Load("Prefabs/Items/BossTrophy");
		Singleton<BossController>.instance.bossPrefab = Load("Prefabs/Boss");
		Singleton<FinisherController>.instance.finisherLWFGOPrefab = Load("Prefabs/Finisher/FinisherLWF");
		Singleton<FairyController>.instance.fairyPrefab = Load("Prefabs/Fairy");
		NotificationModel notifications = Singleton<NotificationModel>.instance;
		notifications.centerNotificationPrefab = Load("Prefabs/HUD/CenterNotification");
		notifications.fairyNotificationPrefab = Load("Prefabs/HUD/FairyNotification");
		notifications.fairyTimerNotificationPrefab = Load("Prefabs/HUD/FairyTimerNotification");
		notifications.friendsNotificationPrefab = Load("Prefabs/HUD/FriendNotification");
		hud.loadingGamePrefab = Load("Prefabs/HUD/LoadingAnimation");
		hud.favouritesPanel.listItemPrefab = Load("Prefabs/HUD/FavouriteListItem");
		hud.weaponCustomizationPanel.customizationNoneListItemPrefab = Load("Prefabs/HUD/NoneCustomizationRowPrefab");
		hud.weaponCustomizationPanel.customizationListItemPrefab = Load("Prefabs/HUD/SkinCustomizationRowPrefab");
		SetMapPrefabReferences();
	}

	/// <summary>
	/// Blank placeholders for the prefabs and art the game loads by path or holds as references,
	/// each with only the components the code requires of it. Prefabs are assets that outlive
	/// scenes, so one already registered at a path stays.
	/// </summary>
	static void RegisterPrefabs()
	{
		// Sounds are loaded untyped by path (AudioController, BossScript.LoadOneSound).
		EngineHost.RegisterPlaceholderFolder("Audio", typeof(AudioClip));
		foreach (string font in Enum.GetNames(typeof(LocalizationModel.GHFont)))
		{
			Prefab("Font/Font" + font + "data", typeof(tk2dFontData));
		}
		for (StageID id = StageID.Stage1; id <= StageID.Stage30; id++)
		{
			StageID stageID = id;
			Prefab("Prefabs/Stages/" + id, go =>
			{
				go.GetComponent<StageScript>().stageID = stageID;
				if (stageID == StageID.Stage1)
				{
					Stage1Scenery(go);
				}
			}, typeof(StageScript));
		}
		foreach (KeyValuePair<WeaponID, Type[]> weapon in WeaponManagers)
		{
			WeaponID id = weapon.Key;
			// A melee weapon stays where it is made (no launch, no gravity), for the player to drag it
			// (itself) into the boss.
			bool melee = typeof(MeleeWeaponScript).IsAssignableFrom(weapon.Value[1]);
			List<Type> thrownParts = new List<Type> { typeof(Rigidbody), typeof(SphereCollider) };
			thrownParts.AddRange(weapon.Value[1..]);
			GameObject thrown = Prefab("Prefabs/Weapons/" + id + "Weapon", go =>
			{
				WeaponScript script = go.GetComponent<WeaponScript>();
				script.weaponID = id;
				script.explosionDamagesBoss = id == WeaponID.Landmine;
				GrenadeWeaponScript grenade = script as GrenadeWeaponScript;
				if (grenade != null)
				{
					grenade.grenadeExplosionPrefabs = new GameObject[2];
				}
				MacheteWeaponScript machete = script as MacheteWeaponScript;
				if (machete != null)
				{
					machete.bloodImage.AddComponent<tk2dSprite>();
				}
				SplatoonGunWeaponScript splatoon = script as SplatoonGunWeaponScript;
				if (splatoon != null)
				{
					splatoon.splashPrefab = Prefab("Prefabs/Weapons/SplatoonGunSplash", typeof(tk2dSprite));
				}
				// Thrown weapons fly in the stage's plane, as the game locks its own thrown clips;
				// the landmine slows to rest by the boss, where it goes off.
				Rigidbody body = go.GetComponent<Rigidbody>();
				body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
				body.drag = grenade != null ? 10f : 0f;
				body.useGravity = !melee;
				DraggableObject dragger = go.GetComponent<DraggableObject>();
				if (dragger != null)
				{
					dragger.draggedObject = go;
				}
			}, thrownParts.ToArray());
			Prefab("Prefabs/Weapons/" + id + "WeaponManagerPrefab", go =>
			{
				WeaponManager manager = go.GetComponent<WeaponManager>();
				manager.weaponID = id;
				manager.weaponPrefab = thrown;
				if (!melee)
				{
					manager.autoAim = true;
					manager.minimumLaunchForce = WeaponLaunchSpeed;
				}
				GunWeaponManager gun = manager as GunWeaponManager;
				if (gun != null)
				{
					gun.ammoCount = new[] { 6, 6 };
					gun.reloadTime = new[] { 2f, 2f };
				}
				SplatoonGunWeaponManager splatoonGun = manager as SplatoonGunWeaponManager;
				if (splatoonGun != null)
				{
					splatoonGun.splatColors = new[] { Color.red, Color.green, Color.blue, Color.yellow, Color.magenta, Color.cyan };
				}
			}, weapon.Value[0]);
		}
		RegisterScreenPrefabs();
		RegisterMapPrefabs();
		Prefab("Prefabs/NarratorTapToStartPrefab", go =>
		{
			go.AddComponent<BoxCollider>();
			go.AddComponent<TouchableObject>();
		});
		Prefab("LWFSprites/IntroLWF/IntroAnimation", go =>
		{
			IntroLWFHelper intro = go.GetComponent<IntroLWFHelper>();
			foreach (LWFSprite film in new LWFSprite[] { intro.bossLWF, intro.backLWF, intro.frontLWF })
			{
				Film(film, "LWFSprites/IntroLWF/IntroAnimationFlags", Enum.GetNames(typeof(IntroAnimations)));
			}
		}, typeof(IntroLWFHelper));
		Prefab("Prefabs/Boss", root => BossPrefab(root, typeof(BossScript)));
		// The boss's copies that his states spawn, each leaving a puff when it goes.
		GameObject puff = Prefab("Boss/BossPuffPS");
		Prefab("Boss/TinyBossPrefab", root => ((BossTinyScript)BossPrefab(root, typeof(BossTinyScript))).destroyPS = puff);
		Prefab("Boss/DuplicateBossPrefab", root => ((BossDuplicateScript)BossPrefab(root, typeof(BossDuplicateScript))).destroyPS = puff);
		Prefab("Boss/SpawnPS", typeof(FollowTransformScript));
		Prefab("Boss/BulletHolePrefab");
		Prefab("ShieldSphere/SheildSphereParent", go =>
		{
			go.AddComponent<MeshRenderer>();
			go.AddComponent<SphereCollider>();
			go.AddComponent<SheildSphereScript>();
			go.AddComponent<BodyPartShield>().spritesContainer = Child(go, "Sprites");
		});
		foreach (DroppedItem.ItemType type in new[] { DroppedItem.ItemType.Coin, DroppedItem.ItemType.Diamond, DroppedItem.ItemType.Heart, DroppedItem.ItemType.BossTrophy })
		{
			Prefab("Prefabs/Items/" + type, go =>
			{
				// The stage floor an item lands on is art the plain physics does not hold: it stays where it drops.
				go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
				DroppedItem item = type == DroppedItem.ItemType.Coin ? go.AddComponent<DroppedCoin>() : go.AddComponent<DroppedItem>();
				item.droppedItemType = type;
			});
		}
		Prefab("Prefabs/Finisher/FinisherLWF", go =>
		{
			FinisherLWFSprite lwf = go.AddComponent<FinisherLWFSprite>();
			lwf.loadOnStart = false;
			lwf.playOnStart = false;
		});

		// The HUD's panels and list rows.
		Prefab("Prefabs/HUD/AlertPanelPrefab", typeof(AlertPanelScript));
		Prefab("Prefabs/HUD/AlertPanelSmallPrefab", typeof(AlertPanelScript));
		Prefab("Prefabs/HUD/objectivePanel", go =>
		{
			FillArray(go.GetComponent<ObjectivePanel>(), "spots", 3);
			go.GetComponent<ObjectivePanel>().objectiveContainerPrefab = Prefab("Prefabs/HUD/ObjectiveContainer", typeof(ObjectiveContainer));
		}, typeof(ObjectivePanel));
		Prefab("Prefabs/HUD/diamondFundingPanel", typeof(DiamondFundingPanel));
		Prefab("Prefabs/HUD/coinFundingPanel", typeof(CoinFundingPanel));
		// The login panel stays open after Submit until the server answers (it closes itself then).
		Prefab("Prefabs/HUD/loginPanel", go => go.GetComponent<LoginPanelScript>().pressButtonDestroyPanel = false, typeof(LoginPanelScript));
		Prefab("Prefabs/HUD/textInputPanel", typeof(TextInputPanelScript));
		Prefab("Prefabs/HUD/playerInfoPanel", go => BossFilm(go.GetComponent<PlayerInfoPanel>().lwf), typeof(PlayerInfoPanel));
		Prefab("Prefabs/HUD/inventoryPanel", go => go.GetComponent<InventoryPanel>().inventoryPanelItemPrefab = Prefab("Prefabs/HUD/InventoryPanelItemPrefab", typeof(InventoryPanelItem)), typeof(InventoryPanel));
		Prefab("Prefabs/HUD/fairyVideoPanel", typeof(FairyVideoPanel));
		Prefab("Prefabs/HUD/deleteFriendPanel", typeof(DeleteFriendPanelScript));
		Prefab("Prefabs/HUD/customizationConfirmPanel", typeof(CustomizationConfirmScript));
		Prefab("Prefabs/HUD/AccountCreationPromptPanel", typeof(AlertPanelScript));
		Prefab("Prefabs/HUD/NewWeaponsNotificationPanel", typeof(NewWeaponsNotificationPanelScript));
		Prefab("Prefabs/HUD/bossBattleFailedPanel", typeof(BossBattleFailedPanelScript));
		Prefab("Prefabs/HUD/MapBuildingPanel", go =>
		{
			foreach (string array in new[] { "bossHead", "bossRed", "bossLock", "bossButtons", "bossFightText", "rewardImagesHUD", "rewardImagesWeaponPart", "rewardTexts", "rewardCollected" })
			{
				FillArray(go.GetComponent<MapBuildingInfoPanelScript>(), array, 3);
			}
		}, typeof(MapBuildingInfoPanelScript));
		Prefab("Prefabs/HUD/OptionPanelPrefab", go =>
		{
			OptionPanel options = go.GetComponent<OptionPanel>();
			FillArray(options, "bossVolumeIcons", Enum.GetValues(typeof(SoundLevel)).Length);
			FillArray(options, "mainVolumeIcons", Enum.GetValues(typeof(SoundLevel)).Length);
			FillArray(options, "languageChangeButtons", Enum.GetValues(typeof(Language)).Length);
		}, typeof(OptionPanel));
		Prefab("Prefabs/HUD/CrownBossRewardPanelPrefab", typeof(CrownBossRewardPanel));
		Prefab("Prefabs/HUD/FileTransferPanelPrefab", typeof(FileTransferPanelScript));
		Prefab("Prefabs/HUD/AssemblyPanel", go => FillArray(go.GetComponent<AssemblyPanel>(), "assemblyParts", 3), typeof(AssemblyPanel));
		Prefab("Prefabs/HUD/CenterNotification", go => Child(go, "BG").AddComponent<MeshRenderer>(), typeof(CenterNotificationContainer));
		Prefab("Prefabs/HUD/FairyNotification", typeof(FairyNotificationScript));
		Prefab("Prefabs/HUD/FairyTimerNotification", typeof(FairyTimerNotificationScript));
		Prefab("Prefabs/HUD/LoadingAnimation", typeof(LoadingAnimationScript));
		Prefab("Prefabs/HUD/FavouriteListItem", go => go.GetComponent<FavouriteListItemScript>().container = go.GetComponent<UIListItemContainer>(), typeof(FavouriteListItemScript), typeof(UIListItemContainer));
		Prefab("Prefabs/HUD/WeaponPanelRowPrefab", typeof(WeaponPanelRow), typeof(UIListItemContainer));
		Prefab("Prefabs/HUD/WeaponPanelItemPrefab", go =>
		{
			// The price text and the coin icon sit in a price box that the cell shows and hides.
			WeaponPanelItem cell = go.GetComponent<WeaponPanelItem>();
			GameObject priceBox = Child(go, "price");
			cell.priceText.transform.SetParent(priceBox.transform, false);
			cell.coinIcon.transform.SetParent(priceBox.transform, false);
		}, typeof(WeaponPanelItem));
		foreach (string row in new[] { "NoneCustomizationRowPrefab", "SkinCustomizationRowPrefab" })
		{
			Prefab("Prefabs/HUD/" + row, go =>
			{
				// The paint is shown through the row sprite's material texture.
				Material material = new Material();
				material.mainTexture = new Texture2D(4, 4);
				go.GetComponent<WeaponCustomizationPanelListItem>().mainSprite.gameObject.AddComponent<MeshRenderer>().material = material;
			}, typeof(WeaponCustomizationPanelListItem), typeof(UIListItemContainer));
		}
	}

	/// <summary>
	/// Gives a film of the boss every boss animation in its frame table.
	/// </summary>
	static void BossFilm(BossLWFSprite film)
	{
		List<string> clips = new List<string>(Enum.GetNames(typeof(BossAnimations)));
		clips.Remove(BossAnimations.None.ToString());
		Film(film, "LWFSprites/Boss/BossAnimationFlags", clips.ToArray());
	}

	/// <summary>
	/// The boss's script on the root with its action machine, its LWF sprite (every boss animation in its
	/// frame table), its speech bubble, and the six body parts, each with its sprites container,
	/// rigidbody, collider and drag handle.
	/// </summary>
	static BossScript BossPrefab(GameObject root, Type script)
	{
		BossScript boss = (BossScript)root.AddComponent(script);
		boss.bossLWFSprite = Child(root, "BossLWF").AddComponent<BossLWFSprite>();
		BossFilm(boss.bossLWFSprite);
		// Below the film, so the film has its clips when the machine's first state plays one.
		boss.bossActionMachine = Child(root, "BossActionMachine").AddComponent<BossActionMachine>();
		boss.bossActionMachine.ownerBossScript = boss;
		boss.bubblePrefab = Prefab("Prefabs/Boss/SpeechBubble", typeof(tk2dSprite), typeof(BoxCollider), typeof(BubbleScript));
		boss.body = BodyPart<BodyPartBody>(root, BodyPartType.Body, new Vector3(0f, -1.5f, 0f));
		boss.head = BodyPart<BodyPartHead>(root, BodyPartType.Head, Vector3.zero);
		boss.leftHand = BodyPart<BodyPartHand>(root, BodyPartType.LeftHand, new Vector3(-0.7f, -1.5f, 0f));
		boss.rightHand = BodyPart<BodyPartHand>(root, BodyPartType.RightHand, new Vector3(0.7f, -1.5f, 0f));
		boss.leftFoot = BodyPart<BodyPartFoot>(root, BodyPartType.LeftFoot, new Vector3(-0.4f, -2.2f, 0f));
		boss.rightFoot = BodyPart<BodyPartFoot>(root, BodyPartType.RightFoot, new Vector3(0.4f, -2.2f, 0f));
		boss.head.connectedBody = boss.leftHand.connectedBody = boss.rightHand.connectedBody = boss.leftFoot.connectedBody = boss.rightFoot.connectedBody = boss.body;
		boss.body.connectedHead = boss.head;
		boss.body.connectedLeftHand = boss.leftHand;
		boss.body.connectedRightHand = boss.rightHand;
		boss.body.connectedLeftFoot = boss.leftFoot;
		boss.body.connectedRightFoot = boss.rightFoot;
		return boss;
	}

	static T BodyPart<T>(GameObject root, BodyPartType type, Vector3 localPosition) where T : BodyPart
	{
		// Named as the boss's fields are, as the code finds the parts ("head", "leftHand"...).
		GameObject go = Child(root, char.ToLowerInvariant(type.ToString()[0]) + type.ToString().Substring(1));
		go.tag = GameConstants.TAG_BODY_PART;
		go.layer = LayerMask.NameToLayer("BodyPart");
		go.transform.localPosition = localPosition;
		// The ragdoll stands on the stage floor, held by joints, which the plain physics does not simulate: it does not
		// move by itself (an infinite drag stops it at once; his states rewrite his constraints, not his drag).
		go.AddComponent<Rigidbody>().drag = float.PositiveInfinity;
		// The hands' colliders are the capsules the boss's states switch to triggers.
		go.AddComponent(typeof(T) == typeof(BodyPartHand) ? typeof(CapsuleCollider) : typeof(SphereCollider));
		go.AddComponent<DraggableObject>();
		T part = go.AddComponent<T>();
		part.bodyPartType = type;
		part.spritesContainer = Child(go, "Sprites");
		part.woundPrefab = Prefab("Prefabs/Boss/Wound", typeof(WoundScript));
		return part;
	}

	// Frames each clip of a placeholder film lasts: a third of a second at the LWF stand-in's rate.
	const int FilmClipFrames = 10;

	/// <summary>
	/// Gives a film the game plays by name a blank frame table (art data the game does not ship)
	/// listing the clips the code plays on it, one after another, each FilmClipFrames long.
	/// </summary>
	public static void Film(LWFSprite sprite, string flagsPath, params string[] clips)
	{
		Film(sprite, flagsPath, FilmClipFrames, clips);
	}

	/// <summary>
	/// The same, with the last clip lastClipFrames long.
	/// </summary>
	public static void Film(LWFSprite sprite, string flagsPath, int lastClipFrames, params string[] clips)
	{
		if (Resources.Load(flagsPath, typeof(TextAsset)) == null)
		{
			string table = string.Empty;
			for (int i = 0; i < clips.Length; i++)
			{
				table += clips[i] + "," + (1 + i * FilmClipFrames) + "," + (i == clips.Length - 1 ? lastClipFrames : FilmClipFrames) + "\n";
			}
			EngineHost.RegisterAsset(flagsPath, new TextAsset(table));
		}
		sprite.animationFlagsPath = flagsPath;
	}

	static GameObject Load(string path)
	{
		return Resources.Load<GameObject>(path);
	}

	public static GameObject Prefab(string path, params Type[] components)
	{
		return Prefab(path, null, components);
	}

	/// <summary>
	/// The prefab registered at path, or else a new one holding these components with their
	/// inspector references filled (game scripts one level down); setup finishes it before it
	/// leaves the scene, unwoken.
	/// </summary>
	public static GameObject Prefab(string path, Action<GameObject> setup, params Type[] components)
	{
		GameObject prefab = Load(path);
		if (prefab != null)
		{
			return prefab;
		}
		EngineHost.Build(() =>
		{
			prefab = new GameObject(Path.GetFileName(path));
			foreach (Type type in components)
			{
				Component component = prefab.AddComponent(type);
				if (type.Assembly == typeof(GameController).Assembly)
				{
					Wire(component, 1);
				}
			}
			if (setup != null)
			{
				setup(prefab);
			}
			EngineHost.RegisterPrefab(path, prefab);
		});
		return prefab;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>
	/// Gives an array field of a script count entries, each on a child object.
	/// </summary>
	public static void FillArray(Component script, string fieldName, int count)
	{
		FieldInfo field = script.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		Type elementType = field.FieldType.GetElementType();
		Array array = Array.CreateInstance(elementType, count);
		for (int i = 0; i < count; i++)
		{
			GameObject child = Child(script.gameObject, fieldName + i);
			if (elementType == typeof(GameObject))
			{
				array.SetValue(child, i);
			}
			else if (elementType == typeof(Transform))
			{
				array.SetValue(child.transform, i);
			}
			else
			{
				Component component = child.AddComponent(elementType);
				array.SetValue(component, i);
				if (elementType.Assembly == typeof(GameController).Assembly)
				{
					Wire(component, 0);
				}
			}
		}
		field.SetValue(script, array);
	}

	/// <summary>
	/// Fills the inspector references of a game script the way a scene file would: every public or
	/// [SerializeField] field of a Unity object type left empty gets an object of that type on a child
	/// (game scripts are wired in turn, depth levels down), or, for a singleton's type, the scene's
	/// instance; arrays and lists start empty and strings blank, as the inspector saves them (also
	/// below depth).
	/// </summary>
	public static void Wire(Component script, int depth)
	{
		for (Type type = script.GetType(); type != null && type.Assembly == typeof(GameController).Assembly; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.IsInitOnly || field.IsNotSerialized || field.GetValue(script) != null)
				{
					continue;
				}
				Type fieldType = field.FieldType;
				if (depth < 0 && !(fieldType == typeof(string) || fieldType.IsArray || fieldType.IsGenericType))
				{
					continue;
				}
				if (fieldType == typeof(string))
				{
					field.SetValue(script, string.Empty);
				}
				else if (fieldType.IsArray)
				{
					field.SetValue(script, Array.CreateInstance(fieldType.GetElementType(), 0));
				}
				else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
				{
					field.SetValue(script, Activator.CreateInstance(fieldType));
				}
				else if (fieldType == typeof(GameObject))
				{
					field.SetValue(script, Child(script.gameObject, field.Name));
				}
				else if (fieldType == typeof(Transform))
				{
					field.SetValue(script, Child(script.gameObject, field.Name).transform);
				}
				else if (IsSingleton(fieldType))
				{
					field.SetValue(script, UnityEngine.Object.FindObjectOfType(fieldType));
				}
				else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
				{
					Component component = Child(script.gameObject, field.Name).AddComponent(fieldType);
					field.SetValue(script, component);
					if (fieldType.Assembly == typeof(GameController).Assembly)
					{
						Wire(component, depth - 1);
					}
				}
				else if (typeof(UnityEngine.Object).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && fieldType.GetConstructor(Type.EmptyTypes) != null)
				{
					field.SetValue(script, Activator.CreateInstance(fieldType));
				}
			}
		}
	}

	static bool IsSingleton(Type type)
	{
		for (Type t = type.BaseType; t != null; t = t.BaseType)
		{
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Singleton<>))
			{
				return true;
			}
		}
		return false;
	}

	public static Camera NewCamera(string name)
	{
		Camera camera = new GameObject(name).AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		return camera;
	}
}
