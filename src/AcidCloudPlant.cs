/*
 * While its body is on screen, the plant releases an acid cloud from its knot when the ship comes
 * within aTriggerRadius, hurts the ship inside a growing radius, then rearms over aReloadTime.
 * FixedUpdate runs the timers that Update reads. Update shakes the plant and scales the knot from
 * mKnotScale, which FixedUpdate eases toward the reload fraction. Start must run first to cache
 * child transforms, components and clip ids.
 */
using UnityEngine;

// -- AcidCloudPlant
public class AcidCloudPlant : MonoBehaviour
{
	private	const	float	cEmitTime = 1.5f;
	private	const	float	cDamageTime = 2.5f;
	
	public	float	aTriggerRadius = 4.0f;
	public	float	aReloadTime = 5.0f;
	
	private	float	mReloadTime;
	private	float	mDamageTime;
	private	float	mEmitTime;
	private	float	mKnotScale;
	private	float	mShake;
	private	float	mSeed;
	private	Vector3	mPos;
	private	Transform			mTransform;
	private	Quaternion			mOrigRotation;
	private	Transform			mKnotTrs;
	private	Renderer			mBodyRnd;
	private	ParticleEmitter		mEmitter;
	private	GameControl			mGameControlScript;
	private	ShipControl			mShipControlScript;
	private	LAudioPool			mAudioPool;
	private	LAudioPool.sClipID	mCLIPID_leafRustle = new LAudioPool.sClipID();
	private	LAudioPool.sClipID	mCLIPID_acidCloud = new LAudioPool.sClipID();
	private	LNoise	mNoise = new LNoise();
	
	public void Start()
	{
		mReloadTime = aReloadTime;
		mDamageTime = 0.0f;
		mEmitTime = 0.0f;
		mKnotScale = 1.0f;
		mShake = 0.0f;
		mSeed = Random.value * 1000.0f;
		mPos = transform.position;
		mTransform = transform;
		mKnotTrs = transform.FindChild("Knot");
		mOrigRotation = transform.rotation;
		mBodyRnd = transform.Find("Body").renderer;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_leafRustle.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_leafRustle");
		mCLIPID_acidCloud.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_acidCloud");
	}
	
	public void FixedUpdate()
	{
		// Off screen the plant neither fires nor damages; the else branch stops emission, cancels
		// damage and leaves the plant armed.
		if (mBodyRnd.isVisible)
		{
			// Check ship position
			Vector3 sourcePos = mKnotTrs.position;
			Vector3 destPos = mShipControlScript.GetShipPosition();
			Vector3 v = destPos - sourcePos;
			float d = v.magnitude;
			
			if (mReloadTime >= aReloadTime)
			{
				if (d <= aTriggerRadius)
				{
					mEmitter = (Instantiate(mGameControlScript.aAcidCloudPT.transform, mKnotTrs.position, mKnotTrs.rotation) as Transform).particleEmitter;
					mDamageTime = cDamageTime;
					mReloadTime = 0.0f;
					mEmitTime = 0.0f;
					mShake = 3.0f;
					mAudioPool.Play(mCLIPID_acidCloud, mKnotTrs.position);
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
					// The newest cloud emits at a fixed rate of 6 for cEmitTime (1.5 s), then is
					// held at zero.
					mEmitter.maxEmission = mEmitter.minEmission = 0.6f * 10.0f;
					mEmitTime = System.Math.Min(mEmitTime + Time.fixedDeltaTime, cEmitTime);
				}
				else
				{
					mEmitter.maxEmission = mEmitter.minEmission = 0.0f * 10.0f;
				}
			}
			
			if (mDamageTime > 0.0f)
			{
				// The damage radius grows as the timer runs out: at release it is 1.5, with 1.25 s
				// left it is 2.0, and near the end it is 2.5. The ship gets one AcidCloudDamage(1)
				// call per fixed step inside it.
				if (d <= Mathf.Lerp(cDamageTime, cEmitTime, mDamageTime / cDamageTime))
				{
					mShipControlScript.AcidCloudDamage(1.0f);
				}
				mDamageTime = System.Math.Max(mDamageTime - Time.fixedDeltaTime, 0.0f);
			}
			
			float s = mReloadTime / aReloadTime;
			// Moves the knot scale 1% per fixed step toward the reload fraction, so the knot
			// shrinks after a release and regrows while rearming.
			mKnotScale += (s - mKnotScale) * 0.01f;
		}
		else
		{
			if (mEmitter != null)
			{
				mEmitter.maxEmission = mEmitter.minEmission = 0.0f * 10.0f;
			}
			
			mDamageTime = 0.0f;
			mReloadTime = aReloadTime;
		}
	}
	
	public void Update()
	{
		if (mBodyRnd.isVisible)
		{
			// Start shake
			if (mShake == 0.0f && mNoise.RandomNumberNorm((int)(Time.time * 11.0f + mSeed)) > 0.97f)
			{
				mShake = cEmitTime;
				
				mAudioPool.Play(mCLIPID_leafRustle, mPos);
			}
			// Update shake
			if (mShake > 0.0f)
			{
				mTransform.localRotation = mOrigRotation * Quaternion.Euler(
					Mathf.Sin(Time.time * 30.0f) * 4.0f * mShake * mNoise.Interpolation(Time.time + mSeed, LNoise.eInterpolation.kSmooth),
					Mathf.Sin(Time.time * 28.0f) * 4.0f * mShake * mNoise.Interpolation(Time.time + mSeed + 123.1f, LNoise.eInterpolation.kSmooth),
					Mathf.Sin(Time.time * 31.0f) * 4.0f * mShake * mNoise.Interpolation(Time.time + mSeed + 234.2f, LNoise.eInterpolation.kSmooth));
				// The clamp lets the shake reach exactly zero, which the start test above needs.
				mShake = System.Math.Max(mShake - Time.fixedDeltaTime * 0.5f, 0.0f);
			}
			else
			{
				mTransform.localRotation = mOrigRotation;
			}
			
			// Update size
			float size = mKnotScale * 1.6f + 0.15f + Mathf.Sin(Time.time * 22.0f) * 0.08f * mKnotScale;
			mKnotTrs.localScale = new Vector3(size, size, size);
		}
	}
}
// -- AcidCloudPlant
