// Stand-in for the Unity engine: Time, advanced by the frame loop with a fixed frame length.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double sTime;
		internal static double sFixedTime;
		internal static double sRealtime;
		internal static double sLevelLoadTime;
		internal static float sDeltaTime;
		internal static bool sInFixedUpdate;
		static float sFixedDeltaTime = 0.02f;
		static float sTimeScale = 1f;

		/// Game time in seconds; inside FixedUpdate the time of the fixed step, as in Unity.
		public static float time { get { return (float)(sInFixedUpdate ? sFixedTime : sTime); } }

		public static float fixedDeltaTime
		{
			get { return sFixedDeltaTime; }
			set { sFixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = value; }
		}

		public static float realtimeSinceStartup { get { return (float)sRealtime; } }

		public static float timeSinceLevelLoad { get { return (float)((sInFixedUpdate ? sFixedTime : sTime) - sLevelLoadTime); } }

		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			sTime = sFixedTime = sRealtime = sLevelLoadTime = 0;
			sDeltaTime = 0f;
			sInFixedUpdate = false;
			sFixedDeltaTime = 0.02f;
			sTimeScale = 1f;
			frameCount = 0;
		}

		internal static void BeginFrame(float frameTime)
		{
			frameCount++;
			sRealtime += frameTime;
			sDeltaTime = frameTime * sTimeScale;
			sTime += sDeltaTime;
		}
	}
}
