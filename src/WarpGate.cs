/*
 * Runs a warp gate that spins up over three seconds while powered. Once the ship is inside a box
 * around the gate and every objective is done, it locks the ship's controls, pulls the ship to the
 * centre and runs a warp sequence that hides the ship and ends the game as a win. FixedUpdate
 * advances the timers (mRunupTime, mWarpRunupTime, mWarpTime, mAnimTime) and applies forces and
 * sounds. Update only reads those timers to tint and spin the three rings and drive the warp
 * effect material. If objectives are missing, a voice line and HUD message are issued on entry
 * instead.
 */
using UnityEngine;

public class WarpGate : MonoBehaviour 
{
	private const float cRunupTime = 3.0f;
	private const float cWarpRunupTime = 3.0f;
	public int aEnergyID;
	/// <summary>
	/// When false, FixedUpdate does nothing, so every timer stays at zero and Update's charge
	/// values, and with them the ring tints, stay black.
	/// </summary>
	public bool aHasEnergy = true;
	
	private float mAnimTime;
	private float mRunupTime;
	private float mWarpRunupTime;
	/// <summary>
	/// Grows at a rate scaled by the warp run-up fraction, so it gains only about 1.5 during the 3
	/// s run-up and then 1 per second; it passes 4 roughly 5.5 s after the warp is triggered.
	/// </summary>
	private float mWarpTime;
	
	private bool mWarpTriggered;
	private bool mShipWarped;
	
	/// <summary>
	/// Whether the ship was inside the gate box on the previous fixed step, so the "objective not
	/// achieved" voice and message fire on entry rather than every step.
	/// </summary>
	private bool mMachineEntered;
	
	private Vector3 mPos;
	
	private Transform mTransform;
	private Transform mTransformRingA;
	private Transform mTransformRingB;
	private Transform mTransformRingC;	

	private Material mRingAMat;
	private Material mRingBMat;
	private Material mRingCMat;
	
	private Material mEffectMat;
	private GameObject mEffectObj;
	
	private GameControl mGameControlScript;
	private ShipControl mShipControlScript;

	private VoiceControl mVoiceControlScript;	
	private GameHUD mGameHUDScript;	
	
	private Objective mObjectiveScript;
	private GlobalData mGlobalDataScript;
	private LAudioPool mAudioPool;
	private GameCam mGameCam;
	
	/// <summary>
	/// Each holds the clip ID looked up in Start plus the play ID returned by the pool's Play,
	/// which is stored back on every call.
	/// </summary>
	private LAudioPool.sClipID mCLIPID_warp = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_warpEnergy = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_warpServo = new LAudioPool.sClipID();
	
	//===========================================================
    
	private LNoise mNoise = new LNoise();
	
	//===========================================================
	
	public void Start() 
	{
		mAnimTime = 0;
		mRunupTime = 0;
		mWarpRunupTime = 0;
		mWarpTime = 0;
		
		mWarpTriggered = false;
		mShipWarped = false;
		
		mMachineEntered = false;
		
		mPos = transform.position;
		
		mTransform = transform;
		mTransformRingA = mTransform.Find("WarpRingA");
		mTransformRingB = mTransform.Find("WarpRingB");
		mTransformRingC = mTransform.Find("WarpRingC");
		
		mRingAMat = mTransformRingA.renderer.material;
		mRingBMat = mTransformRingB.renderer.material;
		mRingCMat = mTransformRingC.renderer.material;

		mEffectObj = mTransform.Find("WarpEffect").gameObject;
		mEffectMat = mEffectObj.renderer.material;
		
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;	
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
		
		mObjectiveScript = GameObject.Find("Objective").GetComponent("Objective") as Objective;

		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mGameCam = GameObject.Find("Camera").GetComponent("GameCam") as GameCam;
		
		
		mCLIPID_warp.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+ "sfx_warp");
		mCLIPID_warpEnergy.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+ "sfx_warpEnergy");
		mCLIPID_warpServo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+ "sfx_warpServo");
		
		// The warp effect stays hidden until Update sees mWarpTriggered.
		mEffectObj.active = false;
	}
	//---------------------------------------------------------------------------------------
	
	public void FixedUpdate() 
	{
		if (aHasEnergy) 
		{
			// if runup not finished
			if (mRunupTime < cRunupTime) 
			{
				// Clamped at cRunupTime so runup fractions derived from it never exceed 1.
				mRunupTime = Mathf.Min(mRunupTime+Time.fixedDeltaTime, cRunupTime);
			}
			// if run time finished
			else 
			{
				// if ship nearby
				Vector3 localPos = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition());
				// The test uses the ship's position in the gate's local space, so the box follows
				// the gate's rotation and scale. It spans |x| < 1 and |y| < 2 local units, and z
				// is ignored.
				if (Mathf.Abs(localPos.x) < 1.0f && Mathf.Abs(localPos.y) < 2.0f) 
				{
					// if all objectives completed then start warp procedure
					if (mObjectiveScript.AllObjectivesCompleted()) 
					{
						// if warp not triggered yet
						if (!mWarpTriggered) 
						{
							// mWarpTriggered is never cleared, so these control changes happen
							// once and the warp sequence keeps running even if the ship drifts out
							// of the box.
							mWarpTriggered = true;
							mShipControlScript.EnableNavigationControl(false);
							mShipControlScript.EnableShieldControl(false);
							mShipControlScript.EnableTDroneControl(false);
							mShipControlScript.SetProtection(true);
							
							// vibrate
							if(mGlobalDataScript.aRumble) {
								LVibrate.VibrateSequence(Defines.vibrateWarpgate, -1);
							}
						}
						
						// attract ship to the center
						Vector3 noiseForce = new Vector3(mNoise.Interpolation(Time.time*1.7f, LNoise.eInterpolation.kSmooth)*0.05f,
			                             				 mNoise.Interpolation(Time.time*1.8f, LNoise.eInterpolation.kSmooth)*0.05f,
														 0.0f);
						// Force is 0.002 times the offset from the ship to the gate centre,
						// jittered on x and y by smooth noise scaled by 0.05. It is applied only
						// while the ship is still inside the box.
						mShipControlScript.ApplyExternalForce((mTransform.position + noiseForce - mShipControlScript.GetShipPosition())*0.002f);
						
					}
					// else show message to enter all objectives completed
					else 
					{
						// if ship has not entered the gate yet
						if (!mMachineEntered) 
						{
							// show voice
							mVoiceControlScript.Play(VoiceControl.eAudioClips.kPrimaryObjectiveNotAchieved, 20, 0.0f, 30.0f, false);
							// The voice goes through VoiceControl with priority 20 and a 30 s
							// cooldown, so re-entering within 30 s shows the HUD message again
							// while the voice request is dropped.
							mGameHUDScript.AddMessage("Primary objective not achieved");
						}
					}
					
					mMachineEntered = true;
				}
				else 
				{
					// Leaving the box resets the flag, so the next entry repeats the message.
					mMachineEntered = false;
				}
			}
		
			
			// if there was an attempt to warp
			if (mWarpTriggered) 
			{
				// run warp sequence
				mWarpRunupTime = Mathf.Min(mWarpRunupTime+Time.fixedDeltaTime, cWarpRunupTime);
				// Example: halfway through the run-up (mWarpRunupTime 1.5) a 0.02 s step adds 0.02
				// × 0.5 = 0.01 to mWarpTime.
				mWarpTime += Time.fixedDeltaTime*(mWarpRunupTime/cWarpRunupTime);
				
				// if warp runup has just finished
				if (mWarpRunupTime >= cWarpRunupTime && !mShipWarped) 
				{
					// shoot warp particle out
					Transform warpPT = Instantiate(mGameControlScript.aWarpPT.transform, mTransform.position, mTransform.rotation) as Transform;
					ParticleAnimator pa = warpPT.GetComponent("ParticleAnimator") as ParticleAnimator;
					
					// The gate's local right axis in world space; the particles are pushed along
					// it with force 20 and random force 10.
					Vector3 sideVector = mTransform.rotation*Vector3.right;
					pa.force = sideVector*20;
					pa.rndForce = sideVector*10;					
		
					mShipControlScript.HideShip();
					
					mShipWarped = true;
					
					mGameControlScript.DisablePause();
					
					// play warp sound
					mAudioPool.Play(mCLIPID_warp);
				}
				
				// if warp time is up
				if (mWarpTime > 4) 
				{
					// win game
					mGameControlScript.GameOver(true);
				}
				
				// Called every fixed step during the warp with the run-up fraction (0 to 1) and
				// the gate position, refreshing the stored play ID.
				mCLIPID_warpEnergy.clipPlayID = mAudioPool.Play(mCLIPID_warpEnergy, mWarpRunupTime/cWarpRunupTime, mPos);
				
				float warpFactor = mWarpRunupTime/cWarpRunupTime;
				mGameCam.SetWarpFactor(warpFactor);
				
				// Camera rumble scales from 0 up to 0.01 at full warp.
				mShipControlScript.CameraRumble(warpFactor*0.01f);
			}
			
			// Integrates the run-up fraction, so the rings accelerate from rest to 1 unit per
			// second over the 3 s run-up and keep turning at that rate afterwards.
			mAnimTime += Time.fixedDeltaTime*(mRunupTime/cRunupTime);
			
			// play servos sound
			float warpSpeed = mRunupTime/cRunupTime;
			// The third argument runs from -0.5 at rest to 0 at full run-up, and rises to 0.15
			// once the warp run-up completes.
			mCLIPID_warpServo.clipPlayID = mAudioPool.Play(mCLIPID_warpServo, warpSpeed, -0.5f + warpSpeed*0.5f + mWarpRunupTime/cWarpRunupTime*0.15f, mPos);
		}
	}
	//---------------------------------------------------------------------------------------
	
	public void Update() 
	{
		// Each charge swings between 0.05 and 0.55 scaled by runupFactor, with phases one radian
		// apart per ring, so pulses move across the rings.
		float runupFactor = mRunupTime/cRunupTime;
		
		float charge1 = (Mathf.Sin(Time.time*5.0f + 2.0f)*0.25f + 0.30f)*runupFactor;
		float charge2 = (Mathf.Sin(Time.time*5.0f + 1.0f)*0.25f + 0.30f)*runupFactor;
		float charge3 = (Mathf.Sin(Time.time*5.0f + 0.0f)*0.25f + 0.30f)*runupFactor;
		
		Color col1;
		Color col2;
		Color col3;
		
		// if all objectives completed then override lightning color
		if (mObjectiveScript.AllObjectivesCompleted()) 
		{
			// change lightning color to green
			
			col1 = new Color(0.2f*charge1, 1.0f*charge1, 0.4f*charge1); 
			col2 = new Color(0.2f*charge2, 1.0f*charge2, 0.4f*charge2); 
			col3 = new Color(0.2f*charge3, 1.0f*charge3, 0.4f*charge3); 
		}
		// else use default red-ish lightning color
		else 
		{
			col1 = new Color(1.0f*charge1, 0.6f*charge1, 0.2f*charge1); 
			col2 = new Color(1.0f*charge2, 0.6f*charge2, 0.2f*charge2); 
			col3 = new Color(1.0f*charge3, 0.6f*charge3, 0.2f*charge3); 
		}
		
		// update warp effect
		if (mWarpTriggered) 
		{
			float warpFactor = mWarpRunupTime/cWarpRunupTime;
			
			// Enabled on every frame while warping, since the else branch hides it otherwise.
			mEffectObj.active = true;
			
			// Ring B sways ±0.8 along local x, driven by mWarpTime, so the sway speeds up as the
			// warp builds.
			mTransformRingB.localPosition = new Vector3(Mathf.Sin(mWarpTime*4.0f)*0.8f, 0, 0);
			mEffectMat.SetFloat("_TexOffset", Mathf.Repeat(Time.time*3.0f, 1.0f));
			// At full warp, alpha reaches 3 and emission reaches 10.
			mEffectMat.SetFloat("_AlphaFactor", warpFactor*3.0f);
			mEffectMat.SetFloat("_EmitFactor", warpFactor*10.0f);
		}
		else 
		{
			mEffectObj.active = false;
		}
		
		// update rings
		float speed = mAnimTime;
		// mAnimTime is unbounded and Euler accepts any angle. Ring A turns at -80, B at -50 and C
		// at -30 degrees per unit, so they rotate at different rates.
		mTransformRingA.localRotation = Quaternion.Euler(new Vector3(speed*-80, 0, 0));
		mTransformRingB.localRotation = Quaternion.Euler(new Vector3(speed*-50, 0, 0));
		mTransformRingC.localRotation = Quaternion.Euler(new Vector3(speed*-30, 0, 0));
		
		mRingAMat.SetColor("_Tint", col1);
		mRingBMat.SetColor("_Tint", col2);
		mRingCMat.SetColor("_Tint", col3);
	}
}
