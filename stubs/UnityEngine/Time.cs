// Stand-in for the Unity engine: Time, the clock the player loop advances.
namespace UnityEngine
{
	public class Time
	{
		internal static double s_time;
		internal static double s_unscaledTime;
		static float s_timeScale = 1f;

		// Scaled seconds since the start (or since Engine.Reset).
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(float frameTime)
		{
			frameCount++;
			deltaTime = frameTime * s_timeScale;
			s_unscaledTime += frameTime;
			s_time += deltaTime;
		}

		internal static void Clear()
		{
			s_time = 0;
			s_unscaledTime = 0;
			s_timeScale = 1f;
			deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
