using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds what the play scene holds, the way the scene would, for the tests. The engine is one
/// static world, so every test starts from EngineHost.Reset() and an empty save folder.
/// </summary>
public static class TestScene
{
	public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId, "data");

	static TestScene()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		EngineHost.LogToConsole = false;
	}

	/// <summary>
	/// An empty world: no objects, no save files, time at zero.
	/// </summary>
	public static void Reset()
	{
		EngineHost.Reset();
		string parent = Path.GetDirectoryName(DataPath);
		if (Directory.Exists(parent))
		{
			Directory.Delete(parent, true);
		}
		Directory.CreateDirectory(DataPath);
		EngineHost.LoggedExceptions.Clear();
	}

	/// <summary>
	/// The cameras and the GameController of the play scene. GameController.Awake loads the save.
	/// </summary>
	public static GameController BuildPlayScene()
	{
		Reset();
		GameController gameController = null;
		EngineHost.Build(() =>
		{
			Camera main = NewCamera("Main Camera");
			main.tag = "MainCamera";
			GameObject go = new GameObject("GameController");
			gameController = go.AddComponent<GameController>();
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
			audio.masterMixer = audio.ambientMixer = audio.soundMixer = audio.playerMixer = audio.weaponMixer = audio.uiMixer = new UnityEngine.Audio.AudioMixer();
			new GameObject("ServerController").AddComponent<ExceptionHandlerScript>();
			foreach (Type model in SceneModels)
			{
				Wire(new GameObject(model.Name).AddComponent(model), 2);
			}
			Wire(new GameObject("HUD").AddComponent<HUD>(), 2);
		});
		return gameController;
	}

	/// <summary>
	/// The scene's singletons that need no inspector reference, in the order their Awake runs
	/// after GameController's.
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

	public static T Model<T>() where T : MonoBehaviour
	{
		return Singleton<T>.instance as T;
	}
}
