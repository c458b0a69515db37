// Stand-in for the Unity engine: AudioClip (no samples; a name and a length).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip()
		{
		}

		/// A clip of that name; length in seconds, 0 when unknown.
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}
}
