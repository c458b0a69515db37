// Stand-in for the Unity engine: ParticleEmitter (keeps its particles; they are not moved or drawn).
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		Particle[] mParticles = new Particle[0];

		public float minEmission { get; set; }
		public float maxEmission { get; set; }
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }

		/// A copy of the particles alive; setting replaces them.
		public Particle[] particles
		{
			get { return (Particle[])mParticles.Clone(); }
			set { mParticles = (Particle[])value.Clone(); }
		}

		/// Adds one particle.
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
		{
			Particle p = new Particle();
			p.position = pos;
			p.velocity = velocity;
			p.size = size;
			p.energy = energy;
			p.rotation = rotation;
			Particle[] grown = new Particle[mParticles.Length + 1];
			mParticles.CopyTo(grown, 0);
			grown[mParticles.Length] = p;
			mParticles = grown;
		}
	}
}
