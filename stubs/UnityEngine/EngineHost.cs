// Host-side control of the engine stand-in (not an engine type): everything that only the host program
// or the tests call — run frames, reset, register and load scenes, register prefabs and assets, feed
// input, set the screen, press UI objects, quit, and see the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<Exception> s_LoggedExceptions = new List<Exception>();

		// Every log line (type, text) as it is written.
		public static event Action<LogType, string> OnLog;

		// Whether log lines are also written to standard error (default true).
		public static bool LogToConsole { get; set; } = true;

		// Exceptions logged with Debug.LogException (by the game or by the frame loop catching a callback).
		public static List<Exception> LoggedExceptions
		{
			get { return s_LoggedExceptions; }
		}

		// ---- frames --------------------------------------------------------------------------------

		// Runs one frame: Start for new scripts, FixedUpdate (per fixed step), Update, Invokes, coroutines,
		// LateUpdate, then the end-of-frame destroys and a pending scene load.
		public static void Step(float dt = 1f / 60f)
		{
			EngineCore.Step(dt);
		}

		public static void Run(int frames, float dt = 1f / 60f)
		{
			for (int i = 0; i < frames; i++)
				EngineCore.Step(dt);
		}

		public static void RunSeconds(float seconds, float dt = 1f / 60f)
		{
			if (dt <= 0f)
				throw new ArgumentException("dt must be positive", "dt");
			int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
			Run(frames, dt);
		}

		// Runs frames until the condition holds (checked before each frame); false if it never did.
		public static bool RunUntil(Func<bool> condition, int maxFrames, float dt = 1f / 60f)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
					return true;
				EngineCore.Step(dt);
			}
			return condition();
		}

		public static int FrameCount
		{
			get { return Time.frameCount; }
		}

		// Destroys every object of the scene (also DontDestroyOnLoad ones), stops coroutines and
		// Invokes, sets time back to 0, clears input, the log and the quit flag, resets the screen to
		// 1280x720, the random seed, and re-reads GAME_DATA_PATH, PlayerPrefs and the Resources folder. Registered scenes,
		// prefabs and assets stay.
		public static void Reset()
		{
			EngineCore.Reset();
			Time.Reset();
			Input.Reset();
			Random.Reset();
			Application.Reset();
			PlayerPrefs.Reload();
			Resources.Rescan();
			Screen.s_Width = 1280;
			Screen.s_Height = 720;
			s_LoggedExceptions.Clear();
		}

		// The project's script execution order: Awake and OnEnable of a scene load, and Start, run first
		// on the scripts of a lower number (0 when not listed), in creation order among equals.
		public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

		// Forgets registered scenes, prefabs and assets as well.
		public static void ClearRegistrations()
		{
			EngineCore.ClearScenes();
			Resources.ClearRegistrations();
			EngineCore.ForgetAssets();
		}

		// ---- scenes and building -------------------------------------------------------------------

		// A scene is a builder that creates its objects; the scene's build index is the order of
		// registration.
		public static void RegisterScene(string name, Action builder)
		{
			EngineCore.RegisterScene(name, builder);
		}

		// Loads a scene now: destroys all objects not marked DontDestroyOnLoad, then runs the builder.
		// Awake/OnEnable of the new objects run after the builder has finished, as in a scene load.
		public static void LoadScene(string name)
		{
			EngineCore.LoadSceneNow(name);
		}

		public static string CurrentScene
		{
			get { return EngineCore.loadedLevelName; }
		}

		// Runs a builder with Awake/OnEnable of what it creates held back until it has finished, so
		// fields can be set on new scripts before they wake.
		public static void Build(Action builder)
		{
			EngineCore.Build(builder);
		}

		// Makes an object a prefab for Resources.Load(path): it leaves the scene (no messages, not found
		// by Find) and serves as a template for Instantiate. Build it inside Build(...) so that its
		// scripts do not wake at all.
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			if ((object)prefab != null)
				EngineCore.MarkAsset(prefab);
			Resources.Register(path, prefab);
		}

		// Any other asset for Resources.Load(path) (a texture, a clip, a text...).
		public static void RegisterAsset(string path, Object asset)
		{
			Resources.Register(path, asset);
		}

		// Untyped Resources.Load(path) under this folder gives a blank placeholder of the type, for art
		// that is not shipped (e.g. "Audio/" -> AudioClip).
		public static void RegisterPlaceholderFolder(string folder, Type type)
		{
			Resources.RegisterPlaceholderPrefix(folder, type);
		}

		// Folder that Resources.Load reads (default: "Resources" beside the running program).
		public static string ResourcesPath
		{
			get { return Resources.RootPath; }
			set { Resources.RootPath = value; }
		}

		// ---- screen, platform, language ------------------------------------------------------------

		public static void SetScreenSize(int width, int height)
		{
			Screen.s_Width = width;
			Screen.s_Height = height;
		}

		public static RuntimePlatform Platform
		{
			get { return Application.s_Platform; }
			set { Application.s_Platform = value; }
		}

		public static SystemLanguage Language
		{
			get { return Application.s_Language; }
			set { Application.s_Language = value; }
		}

		// ---- input ---------------------------------------------------------------------------------

		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		// Mouse position in pixels (origin bottom left) and the left button.
		public static void SetMouse(Vector3 position, bool down)
		{
			Input.SetMousePosition(position);
			Input.SetMouseButton(0, down);
		}

		public static void SetMouseButton(int button, bool down)
		{
			Input.SetMouseButton(button, down);
		}

		// The touches the next frame sees. After each frame Began/Moved become Stationary and
		// Ended/Canceled touches are removed.
		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		public static Touch MakeTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			Touch t = new Touch();
			t.fingerId = fingerId;
			t.position = position;
			t.phase = phase;
			t.tapCount = 1;
			return t;
		}

		// Characters the next frame sees in Input.inputString.
		public static void TypeText(string text)
		{
			Input.TypeText(text);
		}

		public static void SetAcceleration(Vector3 acceleration)
		{
			Input.SetAcceleration(acceleration);
		}

		// Calls HostPress() on every component of the object implementing IHostPressable.
		public static void Press(GameObject target)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			foreach (Component c in target.m_Components.ToArray())
			{
				IHostPressable p = c as IHostPressable;
				if (p == null)
					continue;
				try
				{
					p.HostPress();
				}
				catch (Exception e)
				{
					Debug.LogException(e, c);
				}
			}
		}

		// Presses the UI item (or EZ GUI button) on the object, keeps the touch down while the seconds run, then releases it.
		public static void Hold(GameObject target, float seconds)
		{
			IHostHoldable item = target.GetComponent(typeof(IHostHoldable)) as IHostHoldable;
			if (item == null)
				throw new ArgumentException(target.name + " holds no UI item");
			item.HostDown();
			RunSeconds(seconds);
			item.HostUp();
		}

		// ---- application ---------------------------------------------------------------------------

		public static void Quit()
		{
			Application.Quit();
		}

		public static bool QuitRequested
		{
			get { return Application.s_QuitRequested; }
		}

		public static List<string> OpenedUrls
		{
			get { return Application.s_OpenedUrls; }
		}

		public static void SendApplicationPause(bool paused)
		{
			EngineCore.BroadcastToAll("OnApplicationPause", paused, true);
		}

		public static void SendApplicationFocus(bool focused)
		{
			EngineCore.BroadcastToAll("OnApplicationFocus", focused, true);
		}

		// ---- log -----------------------------------------------------------------------------------

		internal static void RecordException(Exception e)
		{
			s_LoggedExceptions.Add(e);
		}

		internal static void EmitLog(LogType type, string condition, string stackTrace)
		{
			Action<LogType, string> hook = OnLog;
			if (hook != null)
			{
				try
				{
					hook(type, condition);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[Exception in OnLog] " + e);
				}
			}
			if (LogToConsole)
			{
				if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace))
					Console.Error.WriteLine("[" + type + "] " + condition + "\n" + stackTrace);
				else
					Console.Error.WriteLine("[" + type + "] " + condition);
			}
		}
	}
}
