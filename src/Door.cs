/*
 * Opens a door while it is powered and the ship is inside a box around the door geometry, unless a
 * linked scanner has not succeeded. In that case, a locked message plays once per approach.
 * FixedUpdate runs a closed, opening, open, closing state machine that moves mAnimTime between 0
 * and cOpenTime. Update derives collider state and material fades from mAnimTime alone.
 */
using UnityEngine;
using System;

public class Door : MonoBehaviour
{
	private const float cOpenTime = 3.0f;

	public int aScannerID;
	public int aEnergyID;
	public bool aHasEnergy = true;
	public int aEnergyColorOffset = 0;
	
	public Scanner aScanner;

	public enum eDoorAnimState
	{
		kClosed = 0,
		kOpen = 1,
		kIsOpening = 2,
		kIsClosing = 3
	}
	
	private float mAnimTime;
	private bool mMessagePlayed;
	private eDoorAnimState mDoorAnimState;
	private UnityEngine.Color mEnergyColor;
	private LAudioPool.sClipID mCLIPID_nanodoor = new LAudioPool.sClipID();
	private Vector3 mPos;
	
	private Transform mTransform;
	private Material mDoorMat;
	private Material mSocketMat;
	private BoxCollider mDoorCollider;
	
	private ShipControl mShipControlScript;
	private VoiceControl mVoiceControlScript;
	private GameHUD mGameHUDScript;
	
	private LAudioPool mAudioPool;
	
	public void Start()
	{
		mAnimTime = 0.0f;
		mMessagePlayed = false;
		mDoorAnimState = eDoorAnimState.kClosed;
		mPos = transform.position;
		
		// mTransform is the DoorGeo child, not this object, so the ship box test below uses the
		// geometry's local space.
		mTransform = transform.Find("DoorGeo");
		mDoorMat = mTransform.renderer.material;
		mSocketMat = transform.Find("Socket").renderer.material;
		mDoorCollider = mTransform.GetComponent("BoxCollider") as BoxCollider;
		
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;

		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;

		mCLIPID_nanodoor.clipID = (int)mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_nanodoor");
		
		int colorOffset = aEnergyID + aEnergyColorOffset;
		if (colorOffset < 0 || colorOffset >= Defines.energyColors.Length)
		{
			mEnergyColor = Defines.defaultEnergyColor;
		}
		else
		{
			mEnergyColor = Defines.energyColors[colorOffset];
		}
	}
	
	public void FixedUpdate()
	{
		bool openDoor = false;
		
		if (aHasEnergy)
		{
			Vector3 shipPos = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition());
			
			// The box is 2.2 by 2.5 in DoorGeo local units, measured from its origin; depth is
			// ignored.
			if (Math.Abs(shipPos.x) < 2.2f && Math.Abs(shipPos.y) < 2.5f)
			{
				if (aScanner != null && !aScanner.IsScanSuccessful())
				{
					// The flag is reset only when the ship leaves the box, so the message repeats
					// once per visit rather than every step.
					if (!mMessagePlayed)
					{
						mVoiceControlScript.Play(VoiceControl.eAudioClips.kNanodoorLocked, 0, 0, 20.0f, false);
						mGameHUDScript.AddMessage("Nanodoor locked");
						mMessagePlayed = true;
					}
				}
				else
				{
					openDoor = true;
				}
			}
			else
			{
				mMessagePlayed = false;
			}
		}
		
		// State changes start only from fully closed or fully open. A door that is opening
		// finishes opening even if the ship leaves, and then starts closing.
		if (mDoorAnimState == eDoorAnimState.kClosed && openDoor)
		{
			mDoorAnimState = eDoorAnimState.kIsOpening;
		}
		
		if (mDoorAnimState == eDoorAnimState.kOpen && !openDoor)
		{
			mDoorAnimState = eDoorAnimState.kIsClosing;
		}
		
		if (mDoorAnimState == eDoorAnimState.kIsOpening)
		{
			// The sound plays only when a movement starts, detected by mAnimTime sitting exactly
			// at an end; the Min and Max clamps make those exact values reachable.
			if (mAnimTime == 0)
			{
				mAudioPool.Play(mCLIPID_nanodoor, mPos);
			}
			
			mAnimTime = Math.Min(mAnimTime + Time.fixedDeltaTime, cOpenTime);

			if (mAnimTime == cOpenTime)
			{
				mDoorAnimState = eDoorAnimState.kOpen;
			}
		}
		
		if (mDoorAnimState == eDoorAnimState.kIsClosing)
		{
			if (mAnimTime == cOpenTime)
			{
				mAudioPool.Play(mCLIPID_nanodoor, mPos);
			}
			
			mAnimTime = Math.Max(mAnimTime - Time.fixedDeltaTime, 0.0f);
			
			if (mAnimTime == 0.0f)
			{
				mDoorAnimState = eDoorAnimState.kClosed;
			}
		}
	}
	
	public void Update()
	{
		// The collider turns off once the door is 0.6 of 3 seconds (20%) open, and back on when
		// closing brings it below that.
		if (mAnimTime >= 0.6f)
		{
			mDoorCollider.enabled = false;
		}
		else
		{
			mDoorCollider.enabled = true;
		}
		
		// At half time, 1.5 s, t is 0.5 and smoothstep gives 0.5, a midway blend toward the open
		// look.
		float t = mAnimTime / cOpenTime;
		float value = Mathf.SmoothStep(0.0f, 1.0f, t);
		
		float osci = (Mathf.Sin(Time.time * 99.0f) * 0.2f) + 1.0f; // some blink from render glitch
		mDoorMat.SetColor("_Tint", Color.Lerp(new Color(0.7f, 0.6f, 0.5f, 1.0f), new Color(0.4f * osci, 0.5f * osci, 0.6f * osci, 0.0f), value));
		mDoorMat.SetColor("_Alpha",Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.6f), value));
		
		Color socketTint;
		
		// Powered sockets show the energy colour; unpowered ones show near-black.
		if (aHasEnergy)
		{
			socketTint = mEnergyColor;
		}
		else
		{
			socketTint = new Color(0.06f, 0.06f, 0.06f);
		}

		mSocketMat.SetColor("_Tint", socketTint);
	}
}
