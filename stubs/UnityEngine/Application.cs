// Stand-in for UnityEngine.Application with RuntimePlatform and SystemLanguage: paths (persistent data
// in the folder named by GAME_DATA_PATH, default ~/.local/share/game), platform and language (set by the
// host), scene loading by name through the builders registered with EngineHost, log callbacks, URLs
// opened (recorded and printed to the log), Quit (a flag plus OnApplicationQuit).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Application: platform and language are static fields with fixed defaults,
	/// scene loads go by name to EngineCore, and opened URLs are recorded and logged rather than
	/// opened.
	/// </summary>
	public enum RuntimePlatform
	{
		OSXPlayer,
		WindowsPlayer,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public enum SystemLanguage
	{
		Chinese,
		Danish,
		Dutch,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Norwegian,
		Portuguese,
		Russian,
		Spanish,
		Swedish,
		Turkish
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

		static readonly List<LogCallback> s_LogCallbacks = new List<LogCallback>();
		static string s_PersistentDataPath;
		internal static RuntimePlatform s_Platform = RuntimePlatform.LinuxPlayer;
		internal static SystemLanguage s_Language = SystemLanguage.English;
		internal static bool s_QuitRequested;
		internal static readonly List<string> s_OpenedUrls = new List<string>();

		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					if (string.IsNullOrEmpty(path))
						path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
					path = Path.GetFullPath(path);
					Directory.CreateDirectory(path);
					s_PersistentDataPath = path;
				}
				return s_PersistentDataPath;
			}
		}

		public static string dataPath
		{
			// Gives the running assembly's folder, not a game data folder as Unity's player does.
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static RuntimePlatform platform
		{
			get { return s_Platform; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return s_Language; }
		}

		public static int targetFrameRate { get; set; }

		// ---- scenes --------------------------------------------------------------------------------

		public static void LoadLevel(string name)
		{
			EngineCore.RequestScene(name);
		}

		public static void LoadLevel(int index)
		{
			string name = EngineCore.SceneNameAt(index);
			if (name == null)
			{
				Debug.LogWarning("Scene with build index " + index + " couldn't be loaded because it has not been registered.");
				return;
			}
			EngineCore.RequestScene(name);
		}

		public static string loadedLevelName
		{
			get { return EngineCore.loadedLevelName; }
		}

		// ---- misc ----------------------------------------------------------------------------------

		public static void OpenURL(string url)
		{
			s_OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			// Unlike Unity's player, which exits, this flags the quit, sends OnApplicationQuit and
			// saves PlayerPrefs; nothing here ends the process.
			if (s_QuitRequested)
				return;
			s_QuitRequested = true;
			EngineCore.BroadcastToAll("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			s_LogCallbacks.Clear();
			if (handler != null)
				s_LogCallbacks.Add(handler);
		}

		// No advertising identifier on this platform: answers false and never calls back.
		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
		{
			return false;
		}

		internal static void RaiseLogCallbacks(string condition, string stackTrace, LogType type)
		{
			foreach (LogCallback cb in s_LogCallbacks.ToArray())
				cb(condition, stackTrace, type);
		}

		internal static void Reset()
		{
			s_LogCallbacks.Clear();
			s_PersistentDataPath = null;
			s_QuitRequested = false;
			s_OpenedUrls.Clear();
		}
	}
}
