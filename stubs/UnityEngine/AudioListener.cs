// Stand-in for the Unity engine: AudioListener.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		/// The master volume, 0..1.
		public static float volume { get; set; } = 1f;
	}
}
