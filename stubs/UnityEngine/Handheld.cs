// Stand-in for the Unity engine: Handheld (device feedback; does nothing here).
namespace UnityEngine
{
	public static class Handheld
	{
		public static void Vibrate()
		{
		}
	}
}
