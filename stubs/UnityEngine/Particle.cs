// Stand-in for the Unity engine: Particle (one particle of a ParticleEmitter).
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position { get; set; }
		public Vector3 velocity { get; set; }
		public float energy { get; set; }
		public float size { get; set; }
		public float rotation { get; set; }
	}
}
