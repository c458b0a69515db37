/*
 * Animates a blocker piece slamming from its start pose onto a target pose once Trigger is called,
 * with a voice warning, camera rumble, sounds, smoke and device vibration. Start caches the
 * BlockerGrp and TargetPosition children and the scene scripts, so it must run before the first
 * triggered FixedUpdate. Each fixed step then advances several clamped timers, all offset from the
 * trigger by aDelay. The main delay and animation timers move the piece, while separate timers
 * drive the start rumble with its sound and the falling smoke trail. GetMotionVector exposes the
 * last step's displacement recorded by the animation.
 */
using UnityEngine;

public class Blocker : MonoBehaviour 
{
	public float aDelay = 0.5f;
	
	public bool aVoiceWarning = false;
	
	public float aAnimTime = 1.5f;
	
	public float aTranslateYDelay = 0.0f;
	
	public float aSourceParticleTime = 1.1f;
	public float aSourceParticleDelay = 0f;
	
	public float aStartRumbleTime = 0.6f;
	public float aStartRumbleDelay = 0f;
	
	public bool aEmitSourceParticle = true;
	public bool aEmitTargetParticle = true;
	public bool aDestroyOnImpact = false;
	public float aStartRumble = 1f;
	public float aImpactRumble = 1f;
	
	public Transform aTargetPosition = null; // direct access only useful in level editor
	public Transform aSourceParticle = null;
	public Transform aTargetParticle = null;
	
	/// <summary>
	/// Elapsed-time counters, each advanced by Time.fixedDeltaTime and clamped to its own limit so
	/// the comparisons against those limits become exactly true.
	/// </summary>
	private float mDelayTime;
	private float mAnimTime;
	private float mSourceParticleDelay;
	private float mSourceParticleTime;
	private float mStartRumbleDelay;
	private float mStartRumbleTime;
	
	/// <summary>
	/// Set by Trigger and cleared on the impact step; while it is false FixedUpdate does nothing.
	/// </summary>
	private bool mTriggered = false;
	
	private Vector3 mOrigPos;
	private Vector3 mTargetPos;
	private Quaternion mOrigRot;
	private Quaternion mTargetRot;
	
	/// <summary>
	/// Group position before and after the latest animation step; their difference is the motion
	/// vector, which is zero before the slam starts and after the final snap.
	/// </summary>
	private Vector3 mLastPos;
	private Vector3 mCurrentPos;
	
	private Transform mGroupTrs;
	private Transform mTargetTrs;
	
	private ParticleEmitter mSourceParticleEmitter = null;
	
	private GameControl mGameControlScript = null;
	private ShipControl mShipControlScript = null;
	private VoiceControl mVoiceControlScript = null;
	private LevelBuilder mLevelBuilderScript = null;
	private LAudioPool mAudioPool = null;
	private LAudioPool.sClipID mCLIPID_blockerStart = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_blockerImpact = new LAudioPool.sClipID();
	
	private LAUX mLAUX = new LAUX();
	
	public void Start()
	{
		mDelayTime = 0;
		mAnimTime = 0;
		mSourceParticleDelay = 0;
		mSourceParticleTime = 0;
		mStartRumbleDelay = 0;
		mStartRumbleTime = 0;
		
		mTriggered = false;
		
		mGroupTrs = transform.FindChild("BlockerGrp");
		mTargetTrs = transform.FindChild("TargetPosition");
		mSourceParticleEmitter = null;
		
		mOrigPos = mGroupTrs.position;
		mTargetPos = mTargetTrs.position;
		mOrigRot = mGroupTrs.rotation;
		mTargetRot = mTargetTrs.rotation;
		
		mLastPos = mOrigPos;
		mCurrentPos = mOrigPos;
		
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
		mLevelBuilderScript = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_blockerStart.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_blockerStart");
		mCLIPID_blockerImpact.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_blockerImpact");
	}
	
	public void FixedUpdate()
	{
		if(mTriggered)
		{
			// warn the player to move away
			if(aVoiceWarning && (mDelayTime >= aDelay-1))
			{
				mVoiceControlScript.Play(VoiceControl.eAudioClips.kCaution,20,0,10,false);
				aVoiceWarning = false;
			}
			
			// initial delay before slamming down
			if(mDelayTime >= aDelay)
			{
				if(mAnimTime < aAnimTime)
				{
					// inverted ease-out
					float lPosIn = Mathf.SmoothStep(0.0f,1.0f,(mAnimTime/aAnimTime)*0.5f)*2.0f;
					// Height uses the same curve, but it is held at the start until
					// aTranslateYDelay of the animation has passed and then remapped over the
					// rest; with 0.5, height stays put until halfway. This expects a value below 1
					// so the divisor stays positive.
					float lPosInY = Mathf.SmoothStep(0.0f,1.0f,Mathf.Clamp01(((mAnimTime/aAnimTime) - aTranslateYDelay)/(1.0f - aTranslateYDelay))*0.5f)*2.0f;
				
					mLastPos = mGroupTrs.position;  // save the last position for Penetrate penalty
					
					Vector3 lPos = Vector3.Lerp(mOrigPos,mTargetPos,lPosIn);
					lPos.y = Mathf.Lerp(mOrigPos.y,mTargetPos.y,lPosInY);
					mGroupTrs.position = lPos;
					
					mGroupTrs.rotation = Quaternion.Lerp(mOrigRot,mTargetRot,lPosIn);
					
					mCurrentPos = lPos;  // save the current position for Penetrate penalty
				}
				else
				{
					if(aDestroyOnImpact)
					{
						DestroyObject(gameObject,2.0f);
					}
					else
					{
						// make sure the blocker stops colliding
						mGroupTrs.position = mLastPos = mCurrentPos = mTargetPos;
						mGroupTrs.rotation = mTargetRot;
					
						// impact dustcloud
						if (aEmitTargetParticle) 
						{
							GameObject lObject = Instantiate(mGameControlScript.aBlockerSmokePT,aTargetParticle.position,aTargetParticle.rotation) as GameObject;
							mLAUX.BoxParticleEmit(lObject.particleEmitter,aTargetParticle.localScale*0.5f,15,0.6f,1.5f,1.0f);
							lObject.renderer.material.SetColor("_TintColor",mLevelBuilderScript.GetLightSample(transform.position));
							aEmitTargetParticle = false;
						}
					
						// rumble camera every tick
						mShipControlScript.CameraRumble(aImpactRumble);
						
						// audio
						mAudioPool.Play(mCLIPID_blockerImpact,mTargetPos);
					}
						
					// rumble device
					LVibrate.VibrateSequence(Defines.vibrateBlockerImpact,-1);
					
					mTriggered = false;
				}
				
				// keep track of animation time
				mAnimTime = System.Math.Min(mAnimTime + Time.fixedDeltaTime, aAnimTime);
			}
			else
			{
				// Animation begins on the step after this reaches aDelay, since the timer only
				// grows in this branch.
				mDelayTime = System.Math.Min(mDelayTime + Time.fixedDeltaTime, aDelay);
			}
			
			// start camera rumble and sound
			if(mStartRumbleDelay >= aStartRumbleDelay+aDelay)
			{
				float lTime = mStartRumbleTime/aStartRumbleTime;
				
				if(lTime < 1.0f)
				{
					// rundle camera every tick
					mShipControlScript.CameraRumble((1.0f-(0.5f+(Mathf.Cos(lTime*Mathf.PI)*0.5f)))*aStartRumble*0.15f);
					
					// keep track of the delay time
					mStartRumbleTime = System.Math.Min(mStartRumbleTime + Time.fixedDeltaTime, aStartRumbleTime);
					
					// audio
					mAudioPool.Play(mCLIPID_blockerStart,mOrigPos);
				}
			}
			else
			{
				mStartRumbleDelay = System.Math.Min(mStartRumbleDelay + Time.fixedDeltaTime, aStartRumbleDelay+aDelay);
			}
			
			// run when the blocker is falling
			if (aEmitSourceParticle) 
			{
				if(mSourceParticleDelay >= aSourceParticleDelay+aDelay)
				{
					float lTime = mSourceParticleTime/aSourceParticleTime;
					
					if(lTime < 1.0f)
					{
						// create the object first 
						if(mSourceParticleEmitter == null)
						{
							GameObject lObject = Instantiate(mGameControlScript.aBlockerSmokePT,aSourceParticle.position,aSourceParticle.rotation) as GameObject;
							mSourceParticleEmitter = lObject.particleEmitter;
							mSourceParticleEmitter.renderer.material.SetColor("_TintColor",mLevelBuilderScript.GetLightSample(transform.position));
						}
					
						// emit smoke trail
						mLAUX.BoxParticleEmit(mSourceParticleEmitter,
											  aSourceParticle.localScale*0.5f,
											  (int)((1.0f-(0.5f+(Mathf.Cos(lTime*Mathf.PI)*0.5f)))*2.0f),
						                      0.8f,1.3f,1.0f);
					
						mSourceParticleTime = System.Math.Min(mSourceParticleTime + Time.fixedDeltaTime, aSourceParticleTime);
					}
					else
					{
						// stop
						aEmitSourceParticle = false;
					}
				}
				else
				{
					mSourceParticleDelay = System.Math.Min(mSourceParticleDelay + Time.fixedDeltaTime, aSourceParticleDelay+aDelay);
				}
			}
		}
	}
	
	public void Trigger()
	{
		mTriggered = true;
	}
	
	/// <summary>
	/// Displacement of the blocker group during the most recent animation step, in world units.
	/// </summary>
	public Vector3 GetMotionVector()
	{
		return mCurrentPos - mLastPos;
	}
}
