// Stand-in for the Unity engine: YieldInstruction and WaitForSeconds, what a coroutine can wait for.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// Waits the given seconds of game time (scaled by Time.timeScale).
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}
}
