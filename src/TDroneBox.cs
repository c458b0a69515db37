/*
 * Runs a pickup box that wobbles, sways and pulses its tint around a resting point, and asks the
 * audio pool to play its beep every frame. Calling Gather starts a pull toward the ship:
 * FixedUpdate moves the stored position and shrinks the scale, and Update copies both onto the
 * transform. When the gather time passes cGatherAnimTime, Update tells the HUD, voice and game
 * control, stops the beep and destroys the object. GetDistance stops reporting real distances once
 * gathering has begun.
 */
using UnityEngine;

public class TDroneBox : MonoBehaviour
{
	// Constants
	private const float cGatherAnimTime = 1.8f; 
	
	// Public (Set by design)
	
	// Public (Set by other scripts)
	public bool aIsHidden; 

	// Private
	private bool mIsGathering; 
	
	/// <summary>
	/// Seconds of gather animation, counted only while gathering; Update divides this by
	/// cGatherAnimTime, so f &gt; 1 means about 1.8 s of fixed steps since Gather.
	/// </summary>
	private float mTime; 
	/// <summary>
	/// Resting point that the wobble is added to; during gathering this is the point pulled toward
	/// the ship.
	/// </summary>
	private Vector3 mPosition; 
	private Vector3 mMotionVector;
	/// <summary>
	/// Also passed to the beep's Play call each frame, together with the position.
	/// </summary>
	private float mScale;   
	private	Quaternion mOrigRot; 
	private float mSeed;
	
	// Script/Objects	
	private	Transform mTransform; 		
	private	Material mMaterial; 		
	private	ShipControl mShipControlScript;
	private	GameControl	mGameControlScript;
	private	GameHUD mGameHUDScript;
	private	VoiceControl mVoiceControlScript;
	private	LAudioPool mAudioPool;
	
	// Audio Clips/Instances
	LAudioPool.sClipID mCLIPID_tDroneEquip = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_tDroneBoxBeep = new LAudioPool.sClipID();
 
	
	// ---------------------------------------------
	// Start
	// ---------------------------------------------
	public void Start()
	{
		// Init members
		mIsGathering = false;
		
		mTime = 0.0f;
		mPosition = this.transform.position;
		mMotionVector = Vector3.zero;
		mScale = 1.0f;
		mOrigRot = this.transform.rotation;
		// Derived from position so boxes at different spots wobble out of phase, e.g. a box at (1,
		// 2) gets 1234.321 + 4690.864 = 5925.185.
		mSeed = this.transform.position.x * 1234.321f + this.transform.position.y * 2345.432f;
		
		// Init script/object references
		mTransform = this.transform;
		mMaterial = this.renderer.material;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;	
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		
		// Initialise clip ids
		mCLIPID_tDroneEquip.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_tDroneEquip");
		mCLIPID_tDroneBoxBeep.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_tDroneBoxBeep");
	}
	
	
	// ---------------------------------------------
	// Fix Update
	// ---------------------------------------------	
	public void FixedUpdate()
	{
		// Update gather animation (move towards ship, shrink)	
		if (mIsGathering) 
		{
			// Damped pull: 1% of the gap to the ship is added to the velocity each step, which is
			// then cut to 70%. With the ship 10 units away, the box moves 0.1 and keeps 0.07 of
			// velocity.
			mMotionVector += (mShipControlScript.GetShipPosition() - mPosition) * 0.01f;
			mPosition += mMotionVector;
			mMotionVector *= 0.7f;
			// Shrinks by one unit per second of fixed time, so it reaches zero after about 1 s,
			// before the 1.8 s gather finishes.
			mScale = System.Math.Max(mScale - Time.fixedDeltaTime, 0.0f); 	
			mTime += Time.fixedDeltaTime; 
		}
	}	

	
	// ---------------------------------------------
	// Update
	// ---------------------------------------------
	public void Update()
	{		
		// Get anim fraction 
		float f = mTime / cGatherAnimTime; 
		
		// Update transform (gather anim only)
		if (mIsGathering) 
		{
			mTransform.position = mPosition;
			mTransform.localScale = new Vector3(mScale, mScale, mScale);				
			
			// If animation is complete a T-Drone has been collected!
			if (f > 1.0f) 
			{
				// Reached only on the first frame with f above 1, because the object is destroyed
				// right after.
				mGameHUDScript.AddMessage("T-Drone equipped");
				mVoiceControlScript.Play(VoiceControl.eAudioClips.kTDroneEquipped, 20, 0.0f, 10.0f, false);
				mGameControlScript.AddTDrone(mPosition); 
				
				// Stop beep
				mAudioPool.StopByClipPlayID(mCLIPID_tDroneBoxBeep.clipPlayID);
				
				// The beep is stopped through the play ID stored by the previous frame's Play
				// call.
				Object.Destroy(this.gameObject); 
			}
		}
			
		// Set pos, rot and shader color (normal anim)
		float t = Time.time + mSeed;
		// Bob of up to 0.1 units on x and y at different rates, so the path never lines up into a
		// simple loop.
		mTransform.position = mPosition + new Vector3(Mathf.Sin(t * 0.31f) * 0.1f, Mathf.Sin(t * 0.9f) * 0.1f, 0.0f);
		mTransform.rotation = mOrigRot * Quaternion.Euler(Mathf.Sin(t * 0.31f) * 7.0f, Mathf.Sin(t * 0.21f) * 25.0f, Mathf.Sin(t * 0.61f) * 10.0f);
		
		// g swings between 0.05 and 0.35, giving a cyan tint whose blue is always a bit stronger
		// than its green.
		float g = Mathf.Sin(Time.time * 5.0f) * 0.15f + 0.2f;	
		mMaterial.SetColor("_Tint", new Color(0.0f, g * 0.7f, g * 1.0f));
		
		// Update beep
		mCLIPID_tDroneBoxBeep.clipPlayID = mAudioPool.Play(mCLIPID_tDroneBoxBeep, mScale, mPosition);		
	}
	
	
	// ---------------------------------------------
	// Get the distance to a reference point
	// ---------------------------------------------
	public float GetDistance(Vector3 refPoint)
	{
		if (mIsGathering)
		{
			// Once Gather has run, a caller comparing against a smaller pickup radius sees this
			// box as out of range.
			return 1000.0f;
		}
		else
		{
			// Measured from the transform, so the wobble offset is included.
			return (refPoint - mTransform.position).magnitude;	
		}		
	}
	
	
	// ---------------------------------------------
	// Gather the T-Drone box
	// ---------------------------------------------
	public void Gather()
	{
		// Not guarded: a second call replays the equip sound, and the animation carries on
		// unchanged.
		mIsGathering = true;
		mAudioPool.Play(mCLIPID_tDroneEquip);
	}
}
