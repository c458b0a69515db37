using UnityEngine;

/// <summary>
/// Flickers a child light on and off from noise. A slow noise decides when the light is on. While
/// it is on, fast noise sets its brightness and jitters its position within aPositionRange.
/// </summary>
public class FlashLight : MonoBehaviour {
	public float aIntensityMin = 1.0f;
	public float aIntensityMax = 8.0f;
	public float aThreshold = 0.75f;
	public Vector3 aPositionRange = new Vector3(2.0f, 0.5f, 4.0f);
	private float mSeed;
	private Light mLight;
	private Transform mLightTrs;
	private LNoise mNoise = new LNoise();

	public void Start() {
		mLightTrs = transform.Find("Light");
		mLight = mLightTrs.light;
		mSeed = transform.position.x * 63.3f + transform.position.y * 54.7f;
	}

	public void Update() {
		float intensity = 0;
		
		// The slow noise is halved and shifted up by half, and the light is on only while the
		// result reaches aThreshold.
		if (mNoise.Interpolation(Time.time * 3.33f + mSeed, LNoise.eInterpolation.kLinear) * 0.5f + 0.5f >= aThreshold) {
			// Noise of -1 maps to aIntensityMin and 1 maps to aIntensityMax. Noise of 0 gives the
			// middle, which is 4.5 with the defaults.
			intensity = LAUX.Remap(mNoise.Interpolation(Time.time * 123.456f + mSeed, LNoise.eInterpolation.kLinear), -1, 1, aIntensityMin, aIntensityMax);
			
			mLightTrs.localPosition = new Vector3(	mNoise.Interpolation(Time.time * 21.343f + mSeed, LNoise.eInterpolation.kLinear) * aPositionRange.x,
													mNoise.Interpolation(Time.time * 32.545f + mSeed, LNoise.eInterpolation.kLinear) * aPositionRange.y,
													mNoise.Interpolation(Time.time * 33.767f + mSeed, LNoise.eInterpolation.kLinear) * aPositionRange.z);
		}
		
		// While the light is off, the intensity stays 0.
		mLight.intensity = intensity;
	}
}
