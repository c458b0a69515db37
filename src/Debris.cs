/*
 * Spawns a debris particle effect at this object's position the first time Trigger is called. The
 * effect is tinted with the level's light sample there and comes with a sound and optional
 * vibration. FixedUpdate then tapers its emission until it stops.
 */
using UnityEngine;

public class Debris : MonoBehaviour
{
	private bool mTriggered;
	private float mTime;
	private Vector3 mPos;
	private ParticleEmitter mParticleEmitter;
	private GameControl mGameControlScript;
	private LevelBuilder mLevelBuilderScript;
	private GlobalData mGlobalDataScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_debris = new LAudioPool.sClipID();

	public void Start()
	{
		mTriggered = false;
		// Emission starts at 1.5 × 10 + 4 = 19 and falls to 4 as mTime reaches zero, then drops to
		// 0.
		mTime = 1.50f;
		mPos = transform.position;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mLevelBuilderScript = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;

		mCLIPID_debris.clipID = (int)mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_debris");
	}
	
	public void FixedUpdate()
	{
		if (mTriggered && mParticleEmitter != null)
		{
			if (mTime > 0.0f)
			{
				mParticleEmitter.minEmission = mParticleEmitter.maxEmission = mTime * 10.0f + 4.0f;
			}
			else
			{
				mParticleEmitter.minEmission = mParticleEmitter.maxEmission = 0.0f;
			}
			
			mTime -= Time.fixedDeltaTime;
		}
	}
	
	public void Trigger()
	{
		// mTriggered makes repeat calls do nothing, so only one effect is ever spawned.
		if (!mTriggered)
		{
			GameObject debrisObj = Instantiate(mGameControlScript.aDebrisPT, mPos, Quaternion.identity) as GameObject;
			debrisObj.renderer.material.SetColor("_TintColor", mLevelBuilderScript.GetLightSample(this.transform.position));
			mParticleEmitter = debrisObj.particleEmitter;
			
			if (mGlobalDataScript.aRumble)
			{
				LVibrate.VibrateSequence(Defines.vibrateDebris, -1);
			}

			mAudioPool.Play(mCLIPID_debris, mPos);
			
			mTriggered = true;
		}
	}
}
