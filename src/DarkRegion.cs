/*
 * Darkens the ship and camera as the ship enters a sphere of radius 1 in this object's local
 * space, so the transform's scale sets the real size. FixedUpdate measures the distance and picks
 * full, faded or zero darkness. Update hands the same distance to the shield. A voice line can
 * play the first time the ship is in the fade band.
 */
using UnityEngine;
using System;

public class DarkRegion : MonoBehaviour
{
	private const float cFadeRange = 0.4f;
	public float aMaxDarkness = 0.5f;
	public bool aPlayVoice = false;
	
	private bool mVoicePlayed;
	private float mShipDistance;
	private Transform mTransform;
	private ShipControl mShipControlScript;
	private Shield mShieldScript;
	private VoiceControl mVoiceControlScript;
	private GameCam mGameCam;
	
	public void Start()
	{
		mVoicePlayed = false;
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mShieldScript = GameObject.Find("EnergyShield").GetComponent("Shield") as Shield;
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
		mGameCam = GameObject.Find("Camera").GetComponent("GameCam") as GameCam;
	}

	public void FixedUpdate()
	{
		mShipDistance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
		
		// Below 0.6 darkness is full. From 0.6 to 1 it fades linearly; distance 0.8 with the
		// default 0.5 gives 0.2 / 0.4 × 0.5 = 0.25. From 1 to 1.2 it is set to zero. Beyond 1.2
		// this region sets nothing.
		if (mShipDistance < (1.0f - cFadeRange))
		{
			mShipControlScript.SetDarkRegion(aMaxDarkness);
			mGameCam.SetDarknessFactor(aMaxDarkness);
		}
		else if (mShipDistance < 1.0f)
		{
			float darkness = (1.0f - mShipDistance) / cFadeRange * aMaxDarkness;
			mShipControlScript.SetDarkRegion(darkness);
			mGameCam.SetDarknessFactor(darkness);
			
			if (!mVoicePlayed && aPlayVoice)
			{
				mVoiceControlScript.Play(VoiceControl.eAudioClips.kAnomalyDetected, 0, 0, 30.0f, true);
				mVoicePlayed = true;
			}
		}
		else if (mShipDistance < 1.2f)
		{
			mShipControlScript.SetDarkRegion(0.0f);
			mGameCam.SetDarknessFactor(0.0f);
		}
	}
	
	public void Update()
	{
		if (mShipDistance < 1.2f)
		{
			mShieldScript.SetDarkRegionFactor(Math.Min(mShipDistance, 1.0f));
		}
	}
	
	//---------- for DEBUGGING ----------
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0, 0, 0), 1.0f);
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0, 0, 0), 1.0f);
	}
}
