/*
 * A pulsing light. FixedUpdate waits out a delay, then runs one pulse lasting fade-in plus
 * fade-out and schedules the next delay with noise. Update maps the pulse phase to a rising and
 * falling ramp and lerps the intensity, resting at aIntensityMin during the delay.
 */
using UnityEngine;
using System;

public class ImpulseLight : MonoBehaviour
{
	public float aIntensityMin = 0.5f;
	public float aIntensityMax = 4.0f;
	public float aImpulseDelay = 1.0f;
	public float aFadeInTime = 0.01f;
	public float aFadeOutTime = 0.4f;
	public float aRandomDelay;
	
	private float mTime;
	private float mImpulseLength;
	private float mImpulseDelay;
	private Light mLight;
	private LNoise mNoise = new LNoise();
	
	public void Start()
	{
		mTime = 0.0f;
		mImpulseDelay = aImpulseDelay;
		mLight = light;
		// The 0.001 floors keep Update's divisions away from zero.
		aFadeInTime = Math.Max(aFadeInTime, 0.001f);
		aFadeOutTime = Math.Max(aFadeOutTime, 0.001f);
	}
	
	public void FixedUpdate()
	{
		if(mImpulseDelay > 0.0f)
		{
			mImpulseDelay -= Time.fixedDeltaTime;
		}
		else
		{
			mTime += Time.fixedDeltaTime;
			if(mTime > aFadeInTime + aFadeOutTime)
			{
				mTime = 0.0f;
				// The seed comes from the truncated Time.time * 123.3. With aRandomDelay at 0, the
				// gap between pulses is constant.
				mImpulseDelay = aImpulseDelay + mNoise.RandomNumberNorm((int)(Time.time * 123.3f)) * aRandomDelay;
			}
		}
	}
	
	public void Update()
	{
		float intensity = 0.0f;
		if(mImpulseDelay <= 0.0f)
		{
			// With fade-in 0.01, fade-out 0.4 and mTime 0.21, intensity is 1 - 0.2 / 0.4 = 0.5,
			// giving a light of 2.25.
			float time = mTime % (aFadeInTime + aFadeOutTime);

			if(time < aFadeInTime)
				intensity = time / aFadeInTime;
			else
				intensity = 1.0f - (time - aFadeInTime) / aFadeOutTime;
		}

		mLight.intensity = Mathf.Lerp(aIntensityMin, aIntensityMax, intensity);
	}
}
