// Stand-in for the Unity engine: Time. A frame lasts 1/30 s of real time; game time runs at timeScale.
namespace UnityEngine
{
	public sealed class Time
	{
		internal const float FrameDuration = 1.0f / 30.0f;

		// Sums are kept in double so that N frames last N/30 s without drift.
		private static double sm_time;
		private static float sm_deltaTime;
		private static float sm_timeScale = 1.0f;
		private static double sm_realtime;
		private static int sm_frameCount;

		private Time()
		{
		}

		public static float time
		{
			get { return (float)sm_time; }
		}

		public static float deltaTime
		{
			get { return sm_deltaTime; }
		}

		public static float timeScale
		{
			get { return sm_timeScale; }
			set
			{
				if (value < 0.0f)
				{
					Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
					return;
				}
				sm_timeScale = value;
			}
		}

		public static float realtimeSinceStartup
		{
			get { return (float)sm_realtime; }
		}

		internal static int frameCount
		{
			get { return sm_frameCount; }
		}

		// Starts a new frame: deltaTime is the frame's duration times timeScale (0 while paused).
		internal static void Advance()
		{
			sm_frameCount++;
			sm_deltaTime = FrameDuration * sm_timeScale;
			sm_time += (1.0 / 30.0) * sm_timeScale;
			sm_realtime += 1.0 / 30.0;
		}

		internal static void Reset()
		{
			sm_time = 0.0;
			sm_deltaTime = 0.0f;
			sm_timeScale = 1.0f;
			sm_realtime = 0.0;
			sm_frameCount = 0;
		}
	}
}
