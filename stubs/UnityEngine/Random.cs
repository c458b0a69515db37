// Stand-in for the Unity engine: Random.
namespace UnityEngine
{
	/// Pseudo-random numbers from a fixed seed, so runs repeat.
	public static class Random
	{
		static System.Random sRandom = new System.Random(0);

		/// 0..1, both ends included.
		public static float value
		{
			get { return (float)(sRandom.Next(0, 16777217) / 16777216.0); }
		}
	}
}
