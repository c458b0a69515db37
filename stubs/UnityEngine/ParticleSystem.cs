// Stand-in for the Unity engine: ParticleSystem (nothing is played).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}
}
