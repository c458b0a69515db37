// Stand-in for the Unity engine: AudioListener.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		static float sVolume = 1f;

		/// The master volume, 0..1.
		public static float volume
		{
			get { return sVolume; }
			set { sVolume = value; }
		}
	}
}
