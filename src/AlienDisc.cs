/*
 * Drives a collectible disc that spins and flashes in place until the ship calls Gather. Gather
 * reports the find to the HUD, GameControl and voice, then FixedUpdate pulls the disc toward the
 * ship, shrinks it and lowers its sound. Update applies that position and scale and destroys the
 * object once cGatherAnimTime seconds have passed.
 */
using UnityEngine;
using System;

public class AlienDisc : MonoBehaviour
{
	private LAudioPool.sClipID mCLIPID_dataDisc	=	new LAudioPool.sClipID();	
	private bool mIsGathering	=	false;
	private float mTime;
	private Vector3 mPosition;
	private Vector3 mMotionVector;
	private float mScale;
	
	private const float cGatherAnimTime	=	2.20f;
	
	// References
	private Transform mTransform, mTransformGrp;
	private Material mBodyMat, mLightMat;
	private ShipControl mShipControlScript;
	private GameControl mGameControlScript;
	private GameHUD mGameHUDScript;	
	private VoiceControl mVoiceControlScript;
	private LAudioPool mAudioPool;
	
	// Startup
	public void Start()
	{
		mIsGathering	=	false;
		mTime		=	0;
		mPosition	=	transform.position;
		mMotionVector	=	Vector3.zero;
		mScale	=	1.0f;
		mTransform	=	transform;
		mTransformGrp	=	transform.FindChild("AlienDiscGrp");
		mBodyMat	=	mTransformGrp.FindChild("Body").renderer.material;
		mLightMat	=	mTransformGrp.FindChild("Lights").renderer.material;
		mShipControlScript	=	GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mGameControlScript	=	GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mGameHUDScript	=	GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;	
		mVoiceControlScript	=	GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;	
		mAudioPool	=	GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;	
		mCLIPID_dataDisc.clipID	=	mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_dataDisc");
	}
	
	//! FixedUpdate, 60hz
	public void FixedUpdate()
	{
		// Animation
		float volStep	=	1.0f;
		float pitchStep	=	0;
		if(mIsGathering)
		{
			// Spring-like pull: 1% of the offset to the ship is added to the velocity each step,
			// and the velocity is then damped by 0.7.
			mMotionVector	+=	(mShipControlScript.GetShipPosition() - mPosition) * 0.01f;
			mPosition	+=	mMotionVector;
			mMotionVector	*=	0.7f;
			// Scale falls by 1 per second to 0, so shrinking takes 1 second while destruction
			// waits for 2.2; volume follows scale and pitch shift falls to -0.8.
			mScale	=	Math.Max(mScale - Time.fixedDeltaTime, 0);				
			volStep	=	mScale;
			pitchStep	=	(1.0f - mScale)*-0.8f;
			
			mTime	+=	Time.fixedDeltaTime;
		}

		mCLIPID_dataDisc.clipPlayID	=	mAudioPool.Play(mCLIPID_dataDisc, volStep, pitchStep, mPosition);	
	}		
	
	// Update
	public void Update()
	{	
		float phase	=	mTime / cGatherAnimTime;
		
		// Animation
		if(mIsGathering)
		{	
			mTransform.position	=	mPosition;
			mTransform.localScale	=	new Vector3(mScale, mScale, mScale);
			
			if(phase > 1)
			{
				// phase passes 1 once mTime exceeds cGatherAnimTime, i.e. 2.2 seconds after
				// Gather.
				Destroy(this.gameObject);
			}
		}
		mTransformGrp.localRotation	=	Quaternion.Euler(0, Time.time*50, 0);
		
		// Flash body
		float q	=	Mathf.Sin(Time.time*16.0f) * 0.3f + 1.1f;
		mBodyMat.SetColor("_Tint", new Color(q, q, q));
		
		// Flash lights
		float qlv	=	Mathf.Sin(Time.time*10)*0.5f + 0.5f;
		mLightMat.SetColor("_Tint", new Color(0.6f*qlv, 0.8f*qlv, qlv));
	}
	
	
	// Distance from ref point
	public float GetDistance(Vector3 refPoint)
	{
		if(mIsGathering)
		{
			// A gathering disc returns 1000 so that it ranks far away in any distance comparison.
			return 1000;
		}
		else
		{
			return	(refPoint - mTransform.position).magnitude;
		}
	}
	
	// Called from ship
	public void Gather()
	{
		// There is no guard, so a second call repeats the message, the AddAlienDevice count and
		// the voice line.
		mIsGathering	=	true;
		
		mGameHUDScript.AddMessage("Elder archive located");
		mGameControlScript.AddAlienDevice();
		mVoiceControlScript.Play(VoiceControl.eAudioClips.kElderArchiveLocated, 20, 1, 10, false);
	}
}
