// Stand-in for the Unity engine: ParticleAnimator (state only).
namespace UnityEngine
{
	public class ParticleAnimator : Component
	{
		public Vector3 force { get; set; }
		public Vector3 rndForce { get; set; }
	}
}
