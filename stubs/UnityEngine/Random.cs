// Stand-in for the Unity engine: Random.
namespace UnityEngine
{
	/// Pseudo-random numbers from a fixed seed, so runs repeat.
	public static class Random
	{
		static int sSeed;
		static System.Random sRandom = new System.Random(0);

		public static int seed
		{
			get { return sSeed; }
			set
			{
				sSeed = value;
				sRandom = new System.Random(value);
			}
		}

		/// 0..1, both ends included.
		public static float value
		{
			get { return (float)(sRandom.Next(0, 16777217) / 16777216.0); }
		}

		/// min..max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// min..max-1; min when max is not above min.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return sRandom.Next(min, max);
		}
	}
}
