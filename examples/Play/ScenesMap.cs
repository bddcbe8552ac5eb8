using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's, boss battles', finishers', stage features' and level-ups' placeholders.
/// </summary>
public static partial class Scenes
{
	// The clips the finisher films play for Stage1's three action groups: scenes 1 and 2, their
	// loops (scene 2's loop has no name in FinisherAnimations, so it plays under its number) and
	// the mash.
	static readonly string[] FinisherClips = { "Scene01", "Scene02", "Wait01", "12", "Mash" };

	// The Mash clip outlasts Stage1's mash input (3 s in FinisherQTEDesign.json, at the LWF stand-in's
	// 30 frames a second) by one placeholder clip, so the taps are counted before the film ends.
	const int MashClipFrames = 3 * 30 + FilmClipFrames;

	static void RegisterMapPrefabs()
	{
		// Map n holds stages 3n-2 to 3n on its three buildings; the custom boss spot is left out.
		foreach (MapID id in Enum.GetValues(typeof(MapID)))
		{
			MapID mapID = id;
			Prefab("Prefabs/Maps/" + id, go =>
			{
				MapScript map = go.GetComponent<MapScript>();
				map.mapID = mapID;
				map.customizableBossPosition = null;
				map.mapBuilding1.buildingStage = (StageID)((int)mapID * 3 - 2);
				map.mapBuilding2.buildingStage = (StageID)((int)mapID * 3 - 1);
				map.mapBuilding3.buildingStage = (StageID)((int)mapID * 3);
			}, typeof(MapScript));
			string atlas = "Map" + (int)id + "HeadCollection";
			Prefab("Collections/" + atlas + " Data/" + atlas, typeof(tk2dSpriteCollectionData));
		}
		Prefab("Prefabs/Maps/MapSelector", typeof(MapSelectorScript));
		Prefab("Prefabs/Maps/MapSelectorButton", typeof(MapSelectorButtonScript), typeof(UIListItemContainer));
		Prefab("Prefabs/Maps/MapBuildingButtonBG");
		Prefab("Prefabs/HUD/MapLockedPanel", typeof(MapLockedPanelScript));

		Prefab("Prefabs/HUD/BossBattleHUD", typeof(BossBattleHUD));
		Prefab("Prefabs/BossBattleRedBorder", typeof(BossBattleRedBorder));
		Prefab("LWFSprites/Gui/BossBattleBanner/BossBattleBanner", go => Film(go.GetComponent<BossBattleBannerScript>(), "LWFSprites/Gui/BossBattleBanner/AnimationFlags",
			"BannerStart", "BannerLoop", "BannerEnd"), typeof(BossBattleBannerScript));
		Prefab("Prefabs/Items/GotchaBall", typeof(Rigidbody), typeof(SphereCollider), typeof(GotchaBall));

		Prefab("Prefabs/Finisher/Blocker");
		Prefab("Prefabs/Finisher/FinisherCoinUI", typeof(FinisherCoinUI));
		foreach (Type input in new[] { typeof(TapFinisherActionInput), typeof(SwipeFinisherActionInput), typeof(MultiTapFinisherActionInput) })
		{
			Prefab("Prefabs/Finisher/" + input.Name, go => Film(go.GetComponent<FinisherActionInput>().inputLWF, "LWFSprites/Finisher/Input/AnimationFlags",
				Enum.GetNames(typeof(FinisherInputAnimations))), input);
		}

		foreach (string thrown in new[] { "PenCup", "Coffee", "Stapler" })
		{
			Prefab("Prefabs/Stage1/" + thrown, typeof(Rigidbody), typeof(BoxCollider), typeof(Stage1ThrownWeapon));
		}
		Prefab("Prefabs/HUD/LevelUpPanel", typeof(LevelUpPanel));
	}

	/// <summary>
	/// Stage1's scenery: the coworkers (there from the start) with their film, and two features
	/// that a touch sets off, the thermostat and the trash can, shown as features 1 and 2 unlock.
	/// </summary>
	static void Stage1Scenery(GameObject stage)
	{
		Stage1CoworkerFeature coworkers = Child(stage, "Feature1Coworkers").AddComponent<Stage1CoworkerFeature>();
		Wire(coworkers, 1);
		foreach (Stage1CoworkerLWF coworker in new[] { coworkers.coworker1, coworkers.coworker2 })
		{
			Film(coworker, "LWFSprites/Stage1/Coworker/AnimationFlags", Enum.GetNames(typeof(Stage1CoworkerAnimations)));
		}
		StageScript script = stage.GetComponent<StageScript>();
		GameObject thermostat = Feature(script, "Feature2Thermostat", new Vector3(4f, 2f, 0f));
		Stage1ThermostatScript dial = thermostat.AddComponent<Stage1ThermostatScript>();
		dial.toucher = thermostat.GetComponent<TouchableObject>();
		Wire(dial, 0);
		// Below left of the boss's head, on the line its paper is thrown along (three up to one across).
		GameObject trash = Feature(script, "Feature3TrashCan", new Vector3(-1.5f, -4.5f, 0f));
		Stage1TrashCan trashCan = trash.AddComponent<Stage1TrashCan>();
		trashCan.touchableObject = trash.GetComponent<TouchableObject>();
		// The paper balls that fill the can, and the paper it throws, built as the coworkers' items.
		trashCan.trashBalls = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			trashCan.trashBalls.Add(Child(trash, "TrashBall" + i));
		}
		trashCan.paperWeaponPrefab = Prefab("Prefabs/Stage1/Paper", typeof(Rigidbody), typeof(BoxCollider), typeof(Stage1ThrownWeapon));
		Wire(trashCan, 0);
	}

	/// <summary>
	/// A hidden stage feature at that place that a touch reaches, listed in the stage's features.
	/// </summary>
	static GameObject Feature(StageScript stage, string name, Vector3 position)
	{
		GameObject feature = Child(stage.gameObject, name);
		feature.transform.localPosition = position;
		stage.stageFeatures.Add(feature.AddComponent<StageFeatureScript>());
		feature.AddComponent<BoxCollider>();
		feature.AddComponent<TouchableObject>();
		feature.SetActive(false);
		return feature;
	}

	/// <summary>
	/// The prefab references of the scene's objects that the boss battle and the finisher use.
	/// </summary>
	static void SetMapPrefabReferences()
	{
		Singleton<StageController>.instance.gotchaBallPrefab = Load("Prefabs/Items/GotchaBall");
		Singleton<FinisherController>.instance.coinsUIPrefab = Load("Prefabs/Finisher/FinisherCoinUI");
		Film(Load("Prefabs/Finisher/FinisherLWF").GetComponent<FinisherLWFSprite>(), "LWFSprites/Finisher/Stage1/FinisherLWF/AnimationFlags", MashClipFrames, FinisherClips);
	}
}
