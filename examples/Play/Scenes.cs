using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part that the scene files did: the game ships no scenes, so the two scenes it loads
/// by name are built here, with the objects they hold and their inspector references.
/// </summary>
public static class Scenes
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
	/// The cameras, GameController and every singleton of the play scene, and the HUD. Inside a
	/// builder (LoadScene or EngineHost.Build) their Awake runs in this order once all are there.
	/// </summary>
	public static GameController BuildPlayScene()
	{
		Camera main = NewCamera("Main Camera");
		main.tag = "MainCamera";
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
		foreach (Type model in SceneModels)
		{
			Wire(new GameObject(model.Name).AddComponent(model), 2);
		}
		Wire(new GameObject("HUD").AddComponent<HUD>(), 2);
		return gameController;
	}

	/// <summary>
	/// Fills the inspector references of a game script the way a scene file would: every public or
	/// [SerializeField] field of a Unity object type left empty gets an object of that type on a child
	/// (game scripts are wired in turn, depth levels down), and arrays and lists start empty.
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
				if (fieldType.IsArray)
				{
					field.SetValue(script, Array.CreateInstance(fieldType.GetElementType(), 0));
				}
				else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
				{
					field.SetValue(script, Activator.CreateInstance(fieldType));
				}
				else if (fieldType == typeof(GameObject))
				{
					GameObject child = new GameObject(field.Name);
					child.transform.SetParent(script.transform, false);
					field.SetValue(script, child);
				}
				else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && fieldType != typeof(Transform))
				{
					GameObject child = new GameObject(field.Name);
					child.transform.SetParent(script.transform, false);
					Component component = child.AddComponent(fieldType);
					field.SetValue(script, component);
					if (depth > 0 && fieldType.Assembly == typeof(GameController).Assembly)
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

	public static Camera NewCamera(string name)
	{
		Camera camera = new GameObject(name).AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		return camera;
	}
}
