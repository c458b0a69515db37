/*
 * A pulsing light that hops between points. After each pulse, FixedUpdate schedules a delay with
 * noise and advances mPointIndex cyclically. Update sets the intensity from the pulse phase and
 * moves the Light child to the current point.
 */
using UnityEngine;
using System;

public class JumpLight : MonoBehaviour
{
	public float aIntensityMin = 0.5f;
	public float aIntensityMax = 4.0f;
	public float aImpulseDelay = 0.1f;
	public float aFadeInTime = 0.1f;
	public float aFadeOutTime = 0.3f;
	public float aRandomDelay;
	/// <summary>
	/// Needs at least one non-null entry. An empty array makes the modulo divide by zero and Update
	/// index out of range.
	/// </summary>
	public Transform[] aJumpPoints = new Transform[1];
	
	private float mTime;
	private float mImpulseLength;
	private float mImpulseDelay;
	private int mPointIndex;
	private Transform mLightTrs;
	private Light mLight;
	private LNoise mNoise = new LNoise();
	
	public void Start()
	{
		mTime = 0.0f;
		mImpulseDelay = aImpulseDelay;
		mPointIndex = 0;
		mLightTrs = transform.Find("Light");
		mLight = mLightTrs.light;
		// The floors keep Update's divisions away from zero.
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
				mImpulseDelay = aImpulseDelay + mNoise.RandomNumberNorm((int)(Time.time * 123.3f)) * aRandomDelay;
				// With three points the index runs 0, 1, 2, 0. The move happens as a pulse ends,
				// so the light jumps while it sits at aIntensityMin.
				mPointIndex = (mPointIndex + 1) % aJumpPoints.Length;
			}
		}
	}
	
	public void Update()
	{
		// compute intensity
		float intensity = 0.0f;
		if(mImpulseDelay <= 0.0f)
		{
			float time = mTime % (aFadeInTime + aFadeOutTime);
			
			if(time < aFadeInTime)
				intensity = time / aFadeInTime;
			else
				intensity = 1.0f - (time - aFadeInTime) / aFadeOutTime;
		}
		
		mLight.intensity = Mathf.Lerp(aIntensityMin, aIntensityMax, intensity);
		
		// light position
		mLightTrs.position = aJumpPoints[mPointIndex].position;
	}
}
