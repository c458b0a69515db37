/*
 * A sliding door opened by ship proximity. FixedUpdate compares the ship's distance with
 * aActivationRadius and runs a four-state machine. That machine moves mOpenTime between 0 and 2.3
 * seconds. Update turns mOpenTime into a local z offset of up to 2 units and a darker tint.
 * Opening and closing always run to completion, because new transitions start only from kClosed or
 * kOpen.
 */
using UnityEngine;
using System;

public class InnerAncientDoor : MonoBehaviour
{
	public float aActivationRadius = 1.6f;
	
	// types
	public enum eDoorAnimState
	{
		kClosed,
		kOpen,
		kIsOpening,
		kIsClosing
	}
	
	// animation constant
	private const float cOpenTime = 2.3f;
	
	private float mOpenTime;
	private eDoorAnimState mDoorAnimState;
	private Vector3 mPos;
	private Transform mTransform;
	private Transform mTransformDoor;
	private Material mDoorMat;
	private ShipControl mShipControlScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_ancientDoorMove = new LAudioPool.sClipID();
	
	public void Start()
	{
		mOpenTime = 0.0f;
		mDoorAnimState = eDoorAnimState.kClosed;
		mPos = transform.position;
		mTransform = transform;
		mTransformDoor = mTransform.Find("DoorAnim");
		mDoorMat = mTransformDoor.Find("DoorB").renderer.material;
		
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_ancientDoorMove.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_ancientDoorMove");
	}
	
	public void FixedUpdate()
	{
		// door activation check
		bool activation = false;
		if((mShipControlScript.GetShipPosition() - mTransform.position).magnitude <= aActivationRadius)
			activation = true;

		if(mDoorAnimState == eDoorAnimState.kClosed && activation)
			mDoorAnimState = eDoorAnimState.kIsOpening;

		if(mDoorAnimState == eDoorAnimState.kOpen && !activation)
			mDoorAnimState = eDoorAnimState.kIsClosing;
		
		// door animation
		if(mDoorAnimState == eDoorAnimState.kIsOpening)
		{
			// The move sound plays only when travel starts. Math.Min and Math.Max clamp mOpenTime
			// to exactly 0 or cOpenTime, so these equality checks can match.
			if(mOpenTime == 0.0f)
				mAudioPool.Play(mCLIPID_ancientDoorMove, mPos);
			mOpenTime = Math.Min(mOpenTime + Time.fixedDeltaTime, cOpenTime);
			if(mOpenTime == cOpenTime)
				mDoorAnimState = eDoorAnimState.kOpen;
		}
		if(mDoorAnimState == eDoorAnimState.kIsClosing)
		{
			if(mOpenTime == cOpenTime)
				mAudioPool.Play(mCLIPID_ancientDoorMove, mPos);
			mOpenTime = Math.Max(mOpenTime - Time.fixedDeltaTime, 0.0f);
			if(mOpenTime == 0.0f)
				mDoorAnimState = eDoorAnimState.kClosed;
		}
	}
	
	public void Update()
	{
		// set shader
		float openAmount = mOpenTime / cOpenTime;
		// At mOpenTime 1.15, openAmount is 0.5, the tint is 0.7 and the door sits 1 unit along
		// local z. Fully open gives a tint of 0.4 and an offset of 2.
		float color = 1.0f - openAmount * 0.6f;
		mDoorMat.SetColor("_Tint", new Color(color, color, color, 1.0f));
		
		// set door animation
		mTransformDoor.localPosition = new Vector3(0, 0, openAmount * 2);
	}
}
