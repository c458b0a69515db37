using UnityEngine;
using System;

/// <summary>
/// Deterministic noise: the same seed or time always gives the same value.
/// </summary>
public class LNoise
{
	public enum eInterpolation { kLinear, kSmooth };

	/// <summary>
	/// Integer hash of the seed in -1..1.
	/// </summary>
	public float RandomNumber(int seed)
	{
		int n = (seed << 13) ^ seed;
		n = (n * (n * n * 15731 + 789221) + 1376312589) & 0x7fffffff;
		return 1.0f - n / 1073741824.0f;
	}

	/// <summary>
	/// The same hash in 0..1.
	/// </summary>
	public float RandomNumberNorm(int seed)
	{
		return RandomNumber(seed) * 0.5f + 0.5f;
	}

	/// <summary>
	/// 1-D value noise in -1..1: the lattice values RandomNumber(floor(t)) and RandomNumber(floor(t) + 1)
	/// are blended linearly or along a cosine curve (kSmooth), so the value is continuous in t.
	/// </summary>
	public float Interpolation(float t, eInterpolation mode)
	{
		int i = (int)Math.Floor(t);
		float f = t - i;
		if (mode == eInterpolation.kSmooth)
			f = (1.0f - (float)Math.Cos(f * Math.PI)) * 0.5f;

		float a = RandomNumber(i);
		float b = RandomNumber(i + 1);
		return a + (b - a) * f;
	}
}
