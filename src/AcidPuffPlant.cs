/*
 * A puff plant like the acid cloud one, which fires when the ship nears its emit point. Its
 * trigger and damage tests are measured in the DamageArea child's local space. FixedUpdate handles
 * arming, emission and damage, and Update shakes the plant.
 */
using UnityEngine;

// -- AcidPuffPlant
public class AcidPuffPlant : MonoBehaviour
{
	private	const	float	cEmitTime = 1.2f;
	private	const	float	cDamageTime = 2.0f;
	
	public	float	aTriggerRadius = 2.0f;
	public	float	aReloadTime = 5.0f;
	
	private	float	mReloadTime;
	private	float	mDamageTime;
	private	float	mEmitTime;
	private	float	mShake;
	private	float	mSeed;
	private	Vector3	mPos;
	
	private	Transform			mTransform;
	private	Quaternion			mOrigRotation;
	private	Transform			mEmitTrs;
	private	Transform			mDamagerAreaTrs;
	private	Renderer			mTubeRnd;
	private	ParticleEmitter		mEmitter;
	private	GameControl			mGameControlScript;
	private	ShipControl			mShipControlScript;
	private	LAudioPool			mAudioPool;
	private	LAudioPool.sClipID	mCLIPID_leafRustle = new LAudioPool.sClipID();
	private	LAudioPool.sClipID	mCLIPID_acidPuff = new LAudioPool.sClipID();
	private	LNoise	mNoise = new LNoise();
	
	public void Start()
	{
		mReloadTime = aReloadTime;
		mDamageTime = 0.0f;
		mEmitTime = 0.0f;
		mShake = 0.0f;
		mSeed = Random.value * 1000.0f;
		mPos = transform.position;
		mTransform = transform;
		mOrigRotation = transform.rotation;
		mEmitTrs = transform.FindChild("EmitPos");
		mDamagerAreaTrs = mEmitTrs.FindChild("DamageArea");
		mTubeRnd = transform.Find("Tube").renderer;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_leafRustle.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_leafRustle");
		mCLIPID_acidPuff.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_acidPuff");
	}
	
	public void FixedUpdate()
	{
		if (mTubeRnd.isVisible)
		{
			// Get ship position in local space
			Vector3 v = mDamagerAreaTrs.InverseTransformPoint(mShipControlScript.GetShipPosition());
			float d = v.magnitude;
			
			if (mReloadTime >= aReloadTime)
			{
				if (d <= aTriggerRadius)
				{
					mEmitter = (Instantiate(mGameControlScript.aAcidPuffPT.transform, mEmitTrs.position, mEmitTrs.rotation) as Transform).particleEmitter;
					mDamageTime = cDamageTime;
					mReloadTime = 0.0f;
					mEmitTime = 0.0f;
					mShake = 3.0f;
					mAudioPool.Play(mCLIPID_acidPuff, mEmitTrs.position);
					mAudioPool.Play(mCLIPID_leafRustle, mPos);
				}
			}
			else
			{
				mReloadTime = System.Math.Min(mReloadTime + Time.fixedDeltaTime, aReloadTime);
			}
			
			if (mEmitter != null)
			{
				if (mEmitTime < cEmitTime)
				{
					// The newest puff emits at rate 10 for cEmitTime (1.2 s) after release, then
					// is held at zero.
					mEmitter.maxEmission = mEmitter.minEmission = 1.0f * 10.0f;
					mEmitTime = System.Math.Min(mEmitTime + Time.fixedDeltaTime, cEmitTime);
				}
				else
				{
					mEmitter.maxEmission = mEmitter.minEmission = 0.0f * 10.0f;
				}
			}
			
			if (mDamageTime > 0.0f)
			{
				// Damage starts only 0.5 s after release, once the 2 s timer falls below 1.5. It
				// then lasts 1.5 s, with one AcidPuffDamage(1) call per fixed step while the ship
				// is inside the unit sphere.
				if (mDamageTime < 1.5f && d <= 1.0f)
				{
					mShipControlScript.AcidPuffDamage(1.0f);
				}
				mDamageTime = System.Math.Max(mDamageTime - Time.fixedDeltaTime, 0.0f);
			}
		}
		else
		{
			if (mEmitter != null)
			{
				mEmitter.maxEmission = mEmitter.minEmission = 0.0f * 10.0f;
			}
			
			mDamageTime = 0.0f;
			// Leaving the plant armed means it can fire as soon as it becomes visible again.
			mReloadTime = aReloadTime;
		}
	}
	
	public void Update()
	{
		if (mTubeRnd.isVisible)
		{
			// Start shake
			if (mShake == 0.0f && mNoise.RandomNumberNorm((int)(Time.time * 11.0f + mSeed)) > 0.97f)
			{
				// Idle shakes use strength 1.5, half of the 3.0 set on release. The wobble below
				// turns only about x and y.
				mShake = 1.5f;
				
				mAudioPool.Play(mCLIPID_leafRustle, mPos);
			}
			// Update shake
			if (mShake > 0.0f)
			{
				mTransform.localRotation = mOrigRotation * Quaternion.Euler(
					Mathf.Sin(Time.time * 27.0f) * 2.0f * mShake * mNoise.Interpolation(Time.time + mSeed, LNoise.eInterpolation.kSmooth),
					Mathf.Sin(Time.time * 15.0f) * 0.8f * mShake * mNoise.Interpolation(Time.time + mSeed + 123.1f, LNoise.eInterpolation.kSmooth),
					0.0f);
				mShake = System.Math.Max(mShake - Time.fixedDeltaTime * 0.5f, 0.0f);
			}
			else
			{
				mTransform.localRotation = mOrigRotation;
			}
		}
	}
}
// -- AcidPuffPlant
