// Stand-in for UnityEngine.Screen, SleepTimeout and QualitySettings: the screen size set by the host
// (EngineHost.SetScreenSize, default 1280x720) and settings that are only kept.
namespace UnityEngine
{
	public static class Screen
	{
		internal static int s_Width = 1280;
		internal static int s_Height = 720;

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}
}
