/*
 * Draws a lamp glowing in its energy color, fading up over a load time set by aSeed while it has
 * energy and back down when energy is lost. FixedUpdate moves mAnimTime between 0 and that load
 * time, and Update turns it into a 0–1 ratio that drives the glass tint and, for fixed lamps, the
 * light intensity. Swinging lamps instead rotate a child group with sine waves plus smooth noise
 * and play a squeak whose volume and pitch follow the swing speed.
 */
using System;
using UnityEngine;

public class Lamp : MonoBehaviour 
{
	const float cLoadTime = 2.0F;

	public int aEnergyID;
	public int aSeed;
	public int aEnergyColorOffset = 0;
	public bool aHasEnergy = true;
	public float aBrightness = 3.0F;
	public bool aIsSwingingLamp = true;
	public float aSwingIntensity = 5.0F;
	public float aSwingNoiseIntensity = 0.4F;
	public float aSwingSpeed = 2.5F;

	private float mAnimTime;
	private float mRandomLoadTime;
	private float mSwingSeedX,mSwingSeedY;

	private Color mEnergyColor;
	private Vector3 mPos;
	private Transform mLampGrpTrs;
	private Material mMaterial;
	private Light mLight;

	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_lampSqueak = new LAudioPool.sClipID();

	private LNoise mNoise = new LNoise();

	// Use this for initialization
	public void Start() 
	{
		mAnimTime = 0.0F;
		// Load time is 2 s plus a value from aSeed, so lamps with different seeds fade in at
		// different speeds.
		mRandomLoadTime = cLoadTime + mNoise.RandomNumberNorm(aSeed);
		// X and Z swing use different seeds, so their phases differ.
		mSwingSeedX = mNoise.RandomNumber(aSeed) * 99.9F;
		mSwingSeedY = mNoise.RandomNumber(aSeed + 12345) * 99.9F;

		mPos = transform.position;

		if (aIsSwingingLamp)
		{
			mLampGrpTrs = transform.Find("LampGrp");
			mMaterial = mLampGrpTrs.Find("LampGlass").renderer.material;
			// Swinging lamps have no light, so the light checks in Start and Update skip them.
			mLight = null;

			mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
			mCLIPID_lampSqueak.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
				"sfx_lampSqueak");
		}
		else
		{
			mMaterial = transform.Find("LampGlass").renderer.material;
			mLight = transform.Find("Light").light;
		}

        // Find energy color
        int energyOffset = aEnergyID + aEnergyColorOffset;
        // An energy index outside the color table falls back to the default color.
        if (energyOffset < 0 || energyOffset >= Defines.energyColors.Length)
            mEnergyColor = Defines.defaultEnergyColor;
        else
            mEnergyColor = Defines.energyColors[energyOffset];

		// Light shines in a desaturated energy color
		if (mLight != null)
			mLight.color = LAUX.Desaturate(mEnergyColor,0.4F);
	}

	public void FixedUpdate() 
	{
        // Counting up clamps to mRandomLoadTime and counting down clamps to 0, so the ratio in
        // Update stays within 0–1.
        if (aHasEnergy)
            mAnimTime = Math.Min(mAnimTime + Time.fixedDeltaTime,mRandomLoadTime);
        else
            mAnimTime = Math.Max(mAnimTime - Time.fixedDeltaTime,0.0F);
	}

	public void Update()
    {
        // Example: a 2.5 s load time after 1.0 s gives 0.4.
        float anim = mAnimTime / mRandomLoadTime;
        if (mLight != null)
            mLight.intensity = anim * aBrightness;

		// The squeak is remapped from swing speed: at 2.5 it plays at volume 0.05 and pitch shift
		// 0, and at 5.0 at volume 0.15 and pitch shift 0.35.
		if (aIsSwingingLamp)
		{
            float t = Time.time;
            mLampGrpTrs.localRotation = Quaternion.Euler(
                (Mathf.Sin(t * aSwingSpeed * 1.1F + mSwingSeedX) + mNoise.Interpolation(t * aSwingSpeed * 0.49F + mSwingSeedX,
					LNoise.eInterpolation.kSmooth) * aSwingNoiseIntensity) * aSwingIntensity,
                (Mathf.Sin(t * aSwingSpeed * 0.89F + mSwingSeedX) + mNoise.Interpolation(t * aSwingSpeed * 0.41F + mSwingSeedX,
					LNoise.eInterpolation.kSmooth) * aSwingNoiseIntensity) * aSwingIntensity * 0.2F,
                (Mathf.Sin(t * aSwingSpeed * 0.99F + mSwingSeedY) + mNoise.Interpolation(t * aSwingSpeed * 0.51F + mSwingSeedY,
					LNoise.eInterpolation.kSmooth) * aSwingNoiseIntensity) * aSwingIntensity);

			// Squeaking sound gets faster/louder the more the lamp swings
			mCLIPID_lampSqueak.clipPlayID = mAudioPool.Play(mCLIPID_lampSqueak,
				LAUX.Remap(aSwingSpeed,2.5F,5.0F,0.05F,0.15F),
				LAUX.Remap(aSwingSpeed,2.5F,5.0F,0.0F,0.35F),
				mPos);
        }

        // The glass never goes fully dark, ranging from 0.05 with no charge to 0.55 fully loaded.
        float animDamped = anim * 0.5F + 0.05F;
        mMaterial.SetColor("_Tint",new Color(
            mEnergyColor.r * animDamped,
            mEnergyColor.g * animDamped,
            mEnergyColor.b * animDamped));
    }
}
