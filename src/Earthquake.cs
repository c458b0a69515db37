/*
 * Shakes the camera through ShipControl for a given length after Trigger, with a sound and
 * optional vibration, and fades the shake linearly to zero. Calls are ignored while a quake is
 * running and during a 5-second cooldown after each trigger.
 */
using UnityEngine;
using System;

public class Earthquake : MonoBehaviour
{
	private const float cDelay = 5.0f;
	private float mDelay;
	private float mTime;
	private bool mTriggered;
	
	private float mRumbleLength;
	private float mRumbleIntensity;
	
	private ShipControl mShipControlScript;
	private GlobalData mGlobalDataScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_earthquake = new LAudioPool.sClipID();
	
	public void Start()
	{
		mDelay = 0.0f;
		mTime = 0.0f;
		mTriggered = false;
		
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;

		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_earthquake.clipID = (int)mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_earthquake");
	}
	
	public void FixedUpdate()
	{
		// The cooldown counts down every step, including while idle.
		mDelay = Math.Max(mDelay - Time.fixedDeltaTime, 0.0f);
		
		if (mTriggered)
		{
			// rumbleLength must be above zero to avoid dividing by zero. With length 2 and
			// intensity 1, the shake is 0.1 at the start and 0.05 after 1 second.
			mShipControlScript.CameraRumble((mRumbleLength - mTime) / mRumbleLength * 0.1f * mRumbleIntensity);
			mTime = Math.Min(mTime + Time.fixedDeltaTime, mRumbleLength);
			
			if (mTime >= mRumbleLength)
			{
				mTriggered = false;
			}
		}
	}
	
	public void Trigger(float rumbleLength, float rumbleIntensity)
	{
		if (!mTriggered && mDelay <= 0.0f)
		{
			mAudioPool.Play(mCLIPID_earthquake);

			if (mGlobalDataScript.aRumble)
			{
				LVibrate.VibrateSequence(Defines.vibrateEarthquake, -1);
			}
			
			mDelay = cDelay;
			mTime = 0.0f;
			mTriggered = true;
			mRumbleLength = rumbleLength;
			mRumbleIntensity = rumbleIntensity;
		}
	}
}
