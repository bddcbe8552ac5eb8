// Stand-in for UnityEngine.Time: frame timing advanced by the host's frames (EngineHost.Step).
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_UnscaledTime;
		internal static float s_UnscaledDeltaTime;
		internal static float s_FixedTime;
		internal static float s_LevelLoadTime;
		internal static int s_FrameCount;
		internal static bool s_InFixedStep;
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;
		static float s_MaximumDeltaTime = 1f / 3f;

		// Scaled time since start; in FixedUpdate, the time of the fixed step.
		public static float time
		{
			get { return s_InFixedStep ? s_FixedTime : s_Time; }
		}

		public static float deltaTime
		{
			get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		// The time of the latest fixed step.
		public static float fixedTime
		{
			get { return s_FixedTime; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		// Unscaled time since start, counted from the host's frames (not the wall clock).
		public static float realtimeSinceStartup
		{
			get { return s_UnscaledTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		internal static void BeginFrame(float dt)
		{
			if (dt < 0f)
				dt = 0f;
			s_FrameCount++;
			s_UnscaledDeltaTime = dt;
			s_UnscaledTime += dt;
			float clamped = dt > s_MaximumDeltaTime ? s_MaximumDeltaTime : dt;
			s_DeltaTime = clamped * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_UnscaledTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_FixedTime = 0f;
			s_LevelLoadTime = 0f;
			s_FrameCount = 0;
			s_InFixedStep = false;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_MaximumDeltaTime = 1f / 3f;
		}
	}
}
