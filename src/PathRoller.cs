/*
 * Rolls an object along a path once triggered and after an optional delay, spinning it about Z and
 * driving a rolling sound from its speed. When the path parameter reaches 1 it stops, optionally
 * plays an impact and ends the rolling sound. GetMotionVector reports the last tick's
 * displacement, zero after the stop.
 */
using System;
using UnityEngine;

public class PathRoller : MonoBehaviour {

	public float aDelay;
	public float aSpeed = 0.01F;
	public float aRotationSpeed = 100.0F;
	
	public bool aTrigger;
	public bool aPlayImpactSound;

	public LPath aPathObj;

	private bool mTriggered;
	private float mPathParam;
	private float mDelay;

	private Vector3 mLastPos, mCurrentPos;
	private Quaternion mOrigRotation;

	private Transform mTransform;
	
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_rollingStone = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_blockerImpact = new LAudioPool.sClipID();
	
	// Use this for initialization
	public void Start () {
		mTriggered = aTrigger;
		mPathParam = 0.0F;
		mDelay = aDelay;
		mLastPos = transform.position;
		mCurrentPos = transform.position;
		mOrigRotation = transform.localRotation;
		mTransform = transform;
		// Snaps to the path start regardless of where the object was placed.
		mTransform.position = aPathObj.GetPointOnPath(0.0F);
		
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_rollingStone.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_rollingStone");
		mCLIPID_blockerImpact.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_blockerImpact");
	}
	
	// Update at 50Hz
	public void FixedUpdate () {
		if (mTriggered) {
			if (mDelay > 0.0F) {
				mDelay -= Time.fixedDeltaTime;
			} else {
				// Advances per tick, not per second; the path's value scales speed along the
				// route.
				float speed = aSpeed * aPathObj.GetValueOnPath(mPathParam);
				mPathParam += speed;
				mLastPos = mCurrentPos;
				mCurrentPos = aPathObj.GetPointOnPath(mPathParam);
				mTransform.position = mCurrentPos;
				// Quaternion.Euler takes degrees: at the path end with aRotationSpeed 100 this is
				// about -314 degrees.
				mTransform.rotation = mOrigRotation * Quaternion.Euler(0.0F, 0.0F, mPathParam * -aRotationSpeed * Mathf.PI);
				
				// play sounds
				mCLIPID_rollingStone.clipPlayID = mAudioPool.Play(mCLIPID_rollingStone, Math.Min(speed * 150.0F + 0.1F, 1.0F), Math.Min(speed*100.0F + 0.5F, 1.2F), mCurrentPos);
				
				// switch clip on path end
				if (mPathParam >= 1.0F) {
					mTriggered = false;
					if (aPlayImpactSound) {
						mAudioPool.Play(mCLIPID_blockerImpact, mCurrentPos);
					}
					mAudioPool.StopByClipPlayID(mCLIPID_rollingStone.clipPlayID);
					// Equal positions make GetMotionVector return zero after the roller stops.
					mLastPos = mCurrentPos;
				}
			}
		}
	}
	
	public void Trigger() {
		mTriggered = true;
	}
	
	public Vector3 GetMotionVector() {
		return mCurrentPos - mLastPos;
	}
}
