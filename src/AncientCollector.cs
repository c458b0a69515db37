/*
 * Runs a tank that draws one crystal color from the ship while the ship is within 1.5 units, up to
 * aTankSize, and reports each amount taken to GameControl. FixedUpdate handles withdrawal, the
 * gather fade, sounds and a gate timer that starts once the tank is full. Update turns the fade
 * and timers into a light pulse and two mirrored gate rotations. GetAmount exposes the fill level
 * for polling, as AncientCollectorLink does.
 */
using UnityEngine;
using System;

public class AncientCollector : MonoBehaviour 
{
	private LAudioPool.sClipID mCLIPID_activatorEngine = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_ancientCollectorGate = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_ancientCollectorWithdraw = new LAudioPool.sClipID();
	public int aTankSize	=	1000;
	public Crystal.eCrystalType aCrystalType;
	private int mResource;
	private float mGatherFade;
	private Transform mGateATrs;
	private Transform mGateBTrs;
	private Vector3 mCompressedPos;
	private Material mLightMat;
	private float mFlashTime;
	private float mFlashDelay;
	private float mGateTime;
	private Color mColor;
	
	private const float cGatherRadius	=	1.5f;
	
	// Script references
	GameControl mGameControlScript;
	ShipControl	mShipControlScript;
	LAudioPool	mAudioPool;
	
	// Startup
	public void Start()
	{
		mResource	=	0;
		mGatherFade	=	0;
		
		mFlashTime	=	0;
		mFlashDelay	=	0;
		mGateTime	=	0;
		mGateATrs	=	transform.Find("CollectorGateA");
		mGateBTrs	=	transform.Find("CollectorGateB");
		mLightMat	=	transform.Find("LightElement").renderer.material;
		
		mCompressedPos	=	transform.position;
		// z is zeroed, so distances and sound placement use the collector's position flattened
		// onto z = 0.
		mCompressedPos.z	=	0;
		
		mGameControlScript	=	GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript	=	GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mAudioPool	=	GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;	
		mCLIPID_activatorEngine.clipID	=	mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_activatorEngine");
		mCLIPID_ancientCollectorGate.clipID	=	mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_ancientCollectorGate");
		mCLIPID_ancientCollectorWithdraw.clipID	=	mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_ancientCollectorWithdraw");
				
		// Base collection color on type for billboard
		switch(aCrystalType)
		{
			case Crystal.eCrystalType.kRed:
				mColor	=	new Color(1.0f, 0.1f, 0.0f, 1);
				break;
			case Crystal.eCrystalType.kYellow:
				mColor	=	new Color(1.0f, 1, 0, 1);
				break;
			case Crystal.eCrystalType.kBlue:
				mColor	=	new Color(0, 0.1f, 1.0f, 1);
				break;
		}
	}	
	
	//! FixedUpdate, 60hz
	public void FixedUpdate()
	{
		// Get resource from ship
		int c	=	0;
		float d	=	(mShipControlScript.GetShipPosition() - mCompressedPos).magnitude;
		// At most 5 per step, capped by the room left; e.g. resource 998 with tank 1000 requests
		// 2.
		if(mResource < aTankSize && d <= cGatherRadius)
		{
			int[] e	=	new int[3];
			
			switch(aCrystalType)
			{
				case Crystal.eCrystalType.kRed:
					e	=	mShipControlScript.WithdrawCrystals(Math.Min(aTankSize - mResource, 5), 0, 0);
					c	=	e[0];
					mGameControlScript.AddCollectorRed(c);
					break;
					
				case Crystal.eCrystalType.kYellow:
					e	=	mShipControlScript.WithdrawCrystals(0, Math.Min(aTankSize - mResource, 5), 0);
					c	=	e[1];
					mGameControlScript.AddCollectorYellow(c);
					break;
				
				case Crystal.eCrystalType.kBlue:
					e	=	mShipControlScript.WithdrawCrystals(0, 0, Math.Min(aTankSize - mResource, 5));
					c	=	e[2];
					mGameControlScript.AddCollectorBlue(c);
					break;
			}
		}
		
		// Tank fading
		if(c > 0)
		{
			mResource	+=	c;
			// The fade rises at 2 per second while crystals flow and falls at 1 per second
			// otherwise, clamped to 0..1.
			mGatherFade	=	Math.Min(
						mGatherFade + Time.fixedDeltaTime*2,
						1
			);
		}
		else
		{
			mGatherFade	=	Math.Max(
						mGatherFade - Time.fixedDeltaTime,
						0
			);
		}
		
		// Sounds on gather
		if(d < 6)
		{
			// Updated only within 6 units; farther away, the withdraw clip is neither played nor
			// stopped here.
			if(mGatherFade > 0)
			{
				mCLIPID_ancientCollectorWithdraw.clipPlayID	=	mAudioPool.Play(mCLIPID_ancientCollectorWithdraw, mGatherFade, mGatherFade*0.5f, mCompressedPos);	
			}
			else
			{
				mAudioPool.StopByClipPlayID(mCLIPID_ancientCollectorWithdraw.clipPlayID);
			}
		}
		
		// Gateway processing
		if(mResource >= aTankSize)
		{
			// The gate sound plays once, as mGateTime leaves zero; the opening then takes about
			// 3.3 seconds to reach 1.
			if(mGateTime == 0)
			{
				// Start gate
				mAudioPool.Play(mCLIPID_ancientCollectorGate, mCompressedPos);
			}
			mGateTime	=	Math.Min(mGateTime + Time.fixedDeltaTime * 0.3f, 1);
		}
		
		// Proximity engine
		mCLIPID_activatorEngine.clipPlayID	=	mAudioPool.Play(mCLIPID_activatorEngine, 1, 0.2f, mCompressedPos);
	}	
	
	// Update
	public void Update()
	{	
		// Light
		float r;
		// At full fade, the light pulses from 0.4 to 1.4 every 0.4 seconds. Otherwise it flashes
		// three sawtooth cycles (mFlashTime to 3 at 4 per second), then holds at 0.2 for 0.5
		// seconds.
		if(mGatherFade >= 1)
		{
			// Pulse
			r	=	((Time.time % 0.4f) / 0.4f) + 0.4f;
		}
		else if(mFlashDelay > 0)
		{
			r	=	0.2f;
			
			mFlashDelay	-=	Time.fixedDeltaTime;
			if(mFlashDelay <= 0)
			{
				mFlashTime	=	0;
			}
		}
		else
		{
			r	=	1 - (mFlashTime % 1) + 0.2f;
			mFlashTime	+=	Time.fixedDeltaTime*4;
			
			if(mFlashTime >= 3)
			{
				mFlashDelay	=	0.5f;
			}
		}
		r	*=	0.3f;
		mLightMat.SetColor("_Tint", new Color(mColor.r * r, mColor.g * r, mColor.b * r)	);
		
		// Gateway
		float rot	=	Mathf.SmoothStep(0, 55, mGateTime);
		mGateATrs.localRotation	=	Quaternion.Euler(rot, 0, 0);
		mGateBTrs.localRotation	=	Quaternion.Euler(-rot, 0, 0);
	}	
	
	//! Get filled amount
	public int GetAmount()
	{
		return	mResource;
	}
}
