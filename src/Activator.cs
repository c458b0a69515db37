/*
 * Runs a reactor that the ship fills with red, yellow and blue crystals, then powers up and
 * recharges the ship. While the ship is within 0.5 units, FixedUpdate withdraws crystals each
 * step, capped so no color passes aCrystalGatherMax. Once all three are full, it announces
 * activation, registers a portal position with GameControl and counts run-up time for 2.5 seconds
 * before setting mHasEnergy and switching the sockets on. From then on, a ship within 1.2 units
 * gains energy each step. Update sets both range flags and drives the light strips, monitors,
 * sphere and light from the fill level and run-up progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Activator : MonoBehaviour
{
	/// <summary>
	/// Energy given to the ship per fixed step while it is in recharge range and the reactor has
	/// energy; at 60 Hz, 0.5 gives 30 per second.
	/// </summary>
	public float aShipRecharge	=	0.5f;
	public int aEnergyID	=	0;
	/// <summary>
	/// When true, Start fills every color to aCrystalGatherMax and turns the sockets on, so run-up
	/// starts at once and the activation message and portal are skipped.
	/// </summary>
	public bool aActiveAtStart	=	false;
	/// <summary>
	/// Added to aEnergyID to index Defines.energyColors; a sum outside the array falls back to
	/// Defines.defaultEnergyColor.
	/// </summary>
	public int aEnergyColorOffset	=	0;
	public int aCrystalGatherMax	=	1000;
	/// <summary>
	/// Largest amount of each color requested per withdrawal, further limited by the room left
	/// below aCrystalGatherMax.
	/// </summary>
	public int aCrystalGatherAmount	=	6;
	public int aCrystalResourceRed	=	0;
	public int aCrystalResourceYellow	=	0;
	public int aCrystalResourceBlue	=	0;
	public List<EnergySocket> aEnergySocket	=	new List<EnergySocket>();
	
	private LAudioPool.sClipID mCLIPID_activatorEngine	=	new LAudioPool.sClipID();	
	private LNoise	mNoise	=	new LNoise();
	private bool mShipInRechargeRange	=	false;
	private bool mShipInWithdrawRange	=	false;
	/// <summary>
	/// Seconds of run-up so far; several checks treat exactly zero as run-up not yet started.
	/// </summary>
	private float mRunupTime	=	0;
	/// <summary>
	/// Keeps the insufficient-crystal message to one play while the ship stays in range; cleared
	/// when withdrawal conditions stop holding.
	/// </summary>
	private bool mMessagePlayed	=	false;
	private Color mEnergyColor;
	private bool mHasEnergy	=	false;
	private Vector3 mPos;
	private float mEngineVolume	=	1.0f;
	private float mEnginePitchShift	=	0;
	private bool mAppValid	=	false;
	
	/// <summary>
	/// Seconds from full fill to mHasEnergy, also used to scale run-up progress to 0..1.
	/// </summary>
	private const float cRunupTime	=	2.5f;
	
	//!	References
	private Transform mTransform;
	private Transform mTransformSphere;
	private Transform mTransformLight;
	private Material mLightPlaneRMat;
	private Material mLightPlaneYMat;
	private Material mLightPlaneBMat;
	private Material mMonitorAMat;
	private Material mMonitorBMat;
	private Material mMonitorCMat;
	private Material mMonitorDMat;
	private Material mSphereMat;
	private Light mLight;
	private GameObject mSphereObj;
	private GameObject mLightObj;
	private GameObject mLightningObj;
	// Script references
	GameControl 	mGameControlScript;
	ShipControl		mShipControlScript;	
	VoiceControl	mVoiceControlScript;			
	GameHUD			mGameHUDScript;		
	LAudioPool		mAudioPool;		
	
	
	//!	Startup
	public void Start()
	{
		mShipInRechargeRange		=	false;
		mShipInWithdrawRange		=	false;
		mRunupTime		=	0.0f;
		mMessagePlayed		=	false;
		mHasEnergy	=	false;
		// Cached once as the sound position; it is not refreshed if the object moves.
		mPos	=	transform.position;
		mEngineVolume	=	1.0f;
		mEnginePitchShift	=	0;
		
		if(aActiveAtStart)
		{
			aCrystalResourceRed			=	aCrystalGatherMax;
			aCrystalResourceYellow			=	aCrystalGatherMax;
			aCrystalResourceBlue			=	aCrystalGatherMax;
		}
		
		mTransform	=	transform;
		mTransformSphere	=	transform.Find("LightningSphere");
		mTransformLight	=	transform.Find("Light");
		mLightPlaneRMat	=	transform.Find("LightPlaneR").renderer.material;
		mLightPlaneYMat	=	transform.Find("LightPlaneY").renderer.material;
		mLightPlaneBMat	=	transform.Find("LightPlaneB").renderer.material;
		mMonitorAMat	=	transform.Find("MonitorA").renderer.material;
		mMonitorBMat	=	transform.Find("MonitorB").renderer.material;
		mMonitorCMat	=	transform.Find("MonitorC").renderer.material;
		mMonitorDMat	=	transform.Find("MonitorD").renderer.material;
		mSphereMat	=	mTransformSphere.renderer.material;	
		mLight	=	mTransformLight.light;
		mSphereObj	=	mTransformSphere.gameObject;
		mLightObj	=	mTransformLight.gameObject;
		mLightningObj	=	LAUX.FindGameObjectFullPath("/SourceObjects/LightningPlane");
		
		mAppValid	=	Application.genuineCheckAvailable? true : Application.genuine;
		
		mGameControlScript	=	GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript	=	GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;		
		mVoiceControlScript	=	GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;	
		mGameHUDScript	=	GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;	
		mAudioPool	=	GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;	
		
		
		mCLIPID_activatorEngine.clipID	=	mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_activatorEngine");
			
	
		foreach(EnergySocket i in aEnergySocket)
		{
			i.SetState(aActiveAtStart);
		}
		
		// Example: aEnergyID 2 with offset 1 picks energyColors[3] if the array has at least four
		// entries.
		int c	=	aEnergyID + aEnergyColorOffset;
		if(c < 0 || c >= Defines.energyColors.Length)
			mEnergyColor	=	Defines.defaultEnergyColor;
		else
			mEnergyColor	=	Defines.energyColors[c];
	}	
	
	//! FixedUpdate, 60hz
	public void FixedUpdate()
	{
		// Once charged, the reactor no longer withdraws crystals; it only recharges the ship and
		// plays the engine.
		if(mHasEnergy)
		{
			// Recharge ship
			if(mShipInRechargeRange)
			{
				mShipControlScript.ChangeEnergy(aShipRecharge);
			}
			
			// Play Engine Sound
			mCLIPID_activatorEngine.clipPlayID	=	mAudioPool.Play(mCLIPID_activatorEngine, mEngineVolume, mEnginePitchShift, mPos);
		}
		else
		{
			// Run-up
			if(mRunupTime == 0 && mShipInWithdrawRange && !mShipControlScript.IsShipDestroyed())
			{
				// Each request is min(gather amount, room left); e.g. max 1000, red 997, amount 6
				// asks for 3 red. The returned array holds the amounts actually taken, ordered
				// red, yellow, blue.
				int[] c	=	mShipControlScript.WithdrawCrystals(Math.Min(aCrystalGatherAmount, aCrystalGatherMax - aCrystalResourceRed), Math.Min(aCrystalGatherAmount, aCrystalGatherMax - aCrystalResourceYellow), Math.Min(aCrystalGatherAmount, aCrystalGatherMax - aCrystalResourceBlue));
				
				// Proceed if flag true
				if(mAppValid)
				{
					// Withdrawn amounts are credited to the reactor only when mAppValid, set in
					// Start, is true.
					aCrystalResourceRed	+=	c[0];
					aCrystalResourceYellow	+=	c[1];
					aCrystalResourceBlue	+=	c[2];
				}
				
				if(c[0] + c[1] + c[2] == 0)
				{
					if(!mMessagePlayed)
					{
						mVoiceControlScript.Play(VoiceControl.eAudioClips.kInsufficientCrystalite, 20, 0, 30, false);
					
						// Lists only colors still below max, comma-separated; e.g. red full,
						// yellow and blue short gives "Insufficient crystallite (yellow, blue)".
						string l	=	"Insufficient crystallite (";
						if(aCrystalResourceRed < aCrystalGatherMax)
						{
							l	+=	"red";
							if(aCrystalResourceYellow < aCrystalGatherMax || aCrystalResourceBlue < aCrystalGatherMax)
								l	+=	", ";
						}
						if(aCrystalResourceYellow < aCrystalGatherMax)
						{
							l	+=	"yellow";
							if(aCrystalResourceBlue < aCrystalGatherMax)
							l	+=	", ";
						}
						if(aCrystalResourceBlue < aCrystalGatherMax)
							l	+=	"blue";
						l	+=	")";
						mGameHUDScript.AddMessage(l);
						
						mMessagePlayed	=	true;
					}
				}
				else if(mNoise.RandomNumberNorm((int)(Time.time*2345)) > 0.85f)
				{
					// Spawn energy bolt to ship
					Vector3 s	=	mShipControlScript.GetShipPosition();
					s.x	+=	mNoise.RandomNumber((int)(Time.time*123.1f)) * 0.15f;
					s.y	+=	mNoise.RandomNumber((int)(Time.time*167.3f)) * 0.15f;
					
					float r	=	mNoise.RandomNumber((int)(Time.time*143.1f)) * 360f;
					// The clone is rotated randomly about z and explicitly activated after
					// instantiation.
					GameObject t	=	Instantiate(mLightningObj, s, Quaternion.Euler(0,0,r)) as GameObject;
					t.SetActive(true);
					(t.GetComponent("Lightning") as Lightning).SetColor(new Color(0.3f, 0.7f, 1, 1));
					
					float errr	=	mNoise.RandomNumber((int)(Time.time*134.6f)) * 0.2f + 0.4f;
					t.transform.localScale	=	new Vector3(errr, errr, errr);
				}
			}
			else
			{
				mMessagePlayed	=	false;
			}
			
			// Activation
			float v	=	(aCrystalResourceRed + aCrystalResourceYellow + aCrystalResourceBlue) / 3.0f / aCrystalGatherMax;
			if(v >= 1)
			{
				// Runs only on the first full step, because the same step then moves mRunupTime
				// above zero.
				if(mRunupTime==0 && !aActiveAtStart)
				{
					mVoiceControlScript.Play(VoiceControl.eAudioClips.kReactorActivated, 20, 0, 15, false);
					mGameHUDScript.AddMessage("Reactor activated");
	
					// Add portal
					mGameControlScript.AddActivator(
						mTransform.position + new Vector3(0,0.35f,0)
					);
				}
				
				// mHasEnergy is set one step after run-up reaches cRunupTime; from then the
				// charged branch of FixedUpdate runs.
				if(mRunupTime >= cRunupTime)
				{
					// Completely charged
					mHasEnergy	=	true;
					foreach(EnergySocket i in aEnergySocket)
					{
						i.SetState(true);
					}
				}
				else
				{
					// Charging
					mRunupTime	=	mRunupTime + Time.fixedDeltaTime;
				}
				
				// r climbs from 0 to about 1 over run-up, raising volume from 0.5 to 1 and pitch
				// shift from 0.2 to 0.7.
				float r	=	mRunupTime / cRunupTime;
				mEngineVolume	=	r *	0.5f + 0.5f;
				mEnginePitchShift	=	r * 0.5f + 0.2f;
				mCLIPID_activatorEngine.clipPlayID	=	mAudioPool.Play(mCLIPID_activatorEngine, mEngineVolume, mEnginePitchShift, mPos);
			}
			else if(v > 0)
			{
				// Just sound
				mEngineVolume	=	v * 0.2f + 0.3f;
				mEnginePitchShift	=	v * 0.2f;
				mCLIPID_activatorEngine.clipPlayID	=	mAudioPool.Play(mCLIPID_activatorEngine, mEngineVolume, mEnginePitchShift, mPos);
			}
		}
	}	
	
	
	//! Update
	public void Update()
	{
		// Tick if enabled
		mLightObj.SetActive(mHasEnergy);
		// Overridden below during run-up so the sphere and light show before mHasEnergy is set.
		mSphereObj.SetActive(mHasEnergy);
		
		// Player in range?
		float v	=	(mShipControlScript.GetShipPosition() - mTransform.position).magnitude;
		// Full 3D distance; the 0.5 withdraw range lies inside the 1.2 recharge range.
		if(v < 0.5f)
			mShipInWithdrawRange	=	true;
		else
			mShipInWithdrawRange	=	false;
		
		if(v < 1.2f)
			mShipInRechargeRange	=	true;
		else
			mShipInRechargeRange	=	false;
	
		// Display monitors
		float qa, qb, qc, qd;	// Brightness factors
		if(mRunupTime == 0)
		{
			// Each monitor subtracts 1 from its own noise value and adds the fill, so brightness
			// follows fill with per-monitor flicker.
			float fac	=	(aCrystalResourceRed + aCrystalResourceYellow + aCrystalResourceBlue) / 3.0f / aCrystalGatherMax;
			if(fac > 0)
			{
				qa	=	(mNoise.RandomNumber((int)(Time.time*13.456f)) - 1) + fac;
				qb	=	(mNoise.RandomNumber((int)(Time.time*13.456f + 1234.123f)) - 1) + fac;
				qc	=	(mNoise.RandomNumber((int)(Time.time*13.456f + 2345.234f)) - 1) + fac;
				qd	=	(mNoise.RandomNumber((int)(Time.time*13.456f + 3456.345f)) - 1) + fac;
			}
			else
			{
				qd = qc = qb = qa = 0;
			}
		}
		else
		{
			mSphereObj.SetActive(true);
			mLightObj.SetActive(true);

			// Sawtooth: each monitor fades from 1 to 0 every 2 seconds, offset by 0.15, 0.3 and
			// 0.45 so the pattern sweeps across the four.
			qa	=	1 - Time.time*0.5f % 1;
			qb	=	1 - (Time.time*0.5f + 0.15f) % 1;
			qc	=	1 - (Time.time*0.5f + 0.3f) % 1;
			qd	=	1 - (Time.time*0.5f + 0.45f) % 1;
			
			// Fading in
			float rft	=	mRunupTime / cRunupTime;
			
			// Lightning sphere
			float q	=	mNoise.Interpolation(Time.time * 36.512f, LNoise.eInterpolation.kLinear) * 0.5f + 1.4f;
			mTransformSphere.localScale	=	new Vector3(q, q, q);
			
			Vector3 e;
			e.x	=	mNoise.Interpolation(Time.time * 11.414f, LNoise.eInterpolation.kLinear) * 360;
			e.y	=	mNoise.Interpolation(Time.time * 12.512f, LNoise.eInterpolation.kLinear) * 360;
			e.z	=	0;
			mTransformSphere.localRotation	=	Quaternion.Euler(e);
			
			// Alpha and light intensity are multiplied by rft so the effects fade in over the
			// run-up.
			mSphereMat.SetFloat("_AlphaFactor", (mNoise.Interpolation(Time.time * 14.512f, LNoise.eInterpolation.kLinear) * 7.5f + 8) * rft);
			mLight.intensity	=	(mNoise.Interpolation(Time.time * 91.512f, LNoise.eInterpolation.kLinear) * cRunupTime + 4) * rft;
			
			Color cas;
			cas.r	=	mNoise.Interpolation(Time.time * 15.314f, LNoise.eInterpolation.kLinear) * 0.4f + 0.6f;
			cas.g	=	mNoise.Interpolation(Time.time * 16.524f, LNoise.eInterpolation.kLinear) * 0.4f + 0.6f;
			cas.b	=	mNoise.Interpolation(Time.time * 17.734f, LNoise.eInterpolation.kLinear) * 0.4f + 0.6f;
			cas.a	=	1.0f;
			mLight.color	=	cas;
			
			Vector3 w;
			w.x	=	mNoise.Interpolation(Time.time * 29.318f, LNoise.eInterpolation.kLinear) * 0.9f;
			w.y	=	mNoise.Interpolation(Time.time * 27.619f, LNoise.eInterpolation.kLinear) * 0.9f;
			w.z	=	-0.5f;
			mTransformLight.localPosition	=	w;
			mTransformSphere.localPosition	=	w * 0.3f;
			
		}
		
		float cr, cy, cb;	// Light strip brightness
		// Below max, strip brightness is the fill fraction plus a 0.04 floor; at max it pulses
		// between 0.05 and 0.35, phase-shifted per color.
		if(aCrystalResourceRed < aCrystalGatherMax)
			cr	=	(float)aCrystalResourceRed / (float)aCrystalGatherMax + 0.04f;
		else
			cr	=	Mathf.Sin(Time.time*5)*0.15f + 0.2f;
		
		if(aCrystalResourceYellow < aCrystalGatherMax)
			cy	=	(float)aCrystalResourceYellow / (float)aCrystalGatherMax + 0.04f;
		else
			cy	=	Mathf.Sin(Time.time*5 + 0.5f)*0.15f + 0.2f;

		if(aCrystalResourceBlue < aCrystalGatherMax)
			cb	=	(float)aCrystalResourceBlue / (float)aCrystalGatherMax + 0.04f;
		else
			cb	=	Mathf.Sin(Time.time*5 + 1)*0.15f + 0.2f;	
				
		mLightPlaneRMat.SetColor("_Tint", new Color(cr, cr, cr));
		mLightPlaneYMat.SetColor("_Tint", new Color(cy, cy, cy));
		mLightPlaneBMat.SetColor("_Tint", new Color(cb, cb, cb));
		// Each monitor shows the energy color scaled by its brightness factor.
		mMonitorAMat.SetColor("_Tint", new Color(mEnergyColor.r * qa, mEnergyColor.g * qa, mEnergyColor.b * qa) );
		mMonitorBMat.SetColor("_Tint", new Color(mEnergyColor.r * qb, mEnergyColor.g * qb, mEnergyColor.b * qb) );
		mMonitorCMat.SetColor("_Tint", new Color(mEnergyColor.r * qc, mEnergyColor.g * qc, mEnergyColor.b * qc) );
		mMonitorDMat.SetColor("_Tint", new Color(mEnergyColor.r * qd, mEnergyColor.g * qd, mEnergyColor.b * qd) );
	}
}
