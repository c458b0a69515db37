// Stand-in for the Unity engine: Screen.
namespace UnityEngine
{
	public static class Screen
	{
		static Screen()
		{
			width = 1280;
			height = 720;
			autorotateToPortrait = true;
			autorotateToPortraitUpsideDown = true;
			autorotateToLandscapeLeft = true;
			autorotateToLandscapeRight = true;
			orientation = ScreenOrientation.LandscapeLeft;
			sleepTimeout = SleepTimeout.SystemSetting;
		}

		/// Size in pixels; the host sets it.
		public static int width { get; internal set; }
		public static int height { get; internal set; }

		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }

		/// Seconds before the screen dims, or a SleepTimeout value.
		public static int sleepTimeout { get; set; }
	}

	public enum ScreenOrientation
	{
		LandscapeLeft = 3,
		AutoRotation = 5,
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
