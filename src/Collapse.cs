using UnityEngine;

/// <summary>
/// Once the ship enters the unit trigger sphere, waits aInitialDelay, then moves each mover by its
/// offset and rotation from its own triggerTime on.
/// </summary>
public class Collapse : MonoBehaviour 
{
	public float aInitialDelay;
	
	[System.Serializable]
 	public class cMover
 	{
		public Transform transform;
		public float triggerTime;
	
		public Vector3 offset = Vector3.down;
		public Vector3 rotate = Vector3.zero;
		
		public float moveDuration = 1.0f;
		
		public float impactRumble = 1.5f;
		
		public bool startSound = true;
		public bool impactSound = true;
		public bool destroy = false;
	
		internal Vector3 origPos;
		internal Quaternion origRot;
		internal eMoverMode mode;
   	};
	public cMover[] aMover = new cMover[1];

	public enum eMoverMode
	{
		kStart,
		kMoving,
		kEnd
	}
	
	bool mTriggered = false;
	Transform mTransform = null;
	float mDelay;
	float mTime;
	
	ShipControl mShipControlScript = null;
	
	LAudioPool mAudioPool = null;
	LAudioPool.sClipID mCLIPID_blockerStart = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_blockerImpact = new LAudioPool.sClipID();

	
	public void Start()
	{
		mTriggered = false;
		mDelay = aInitialDelay;
		mTime = 0;
		
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_blockerStart.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_blockerStart");
		mCLIPID_blockerImpact.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_blockerImpact");
		
		// save the initial positions for additonal transform calculations
		for(int i=0;i<aMover.Length;i++)
		{
			// Null entries are skipped here and in Update, but a null transform on a present entry
			// throws.
			if(aMover[i] != null)
			{
				aMover[i].origPos = aMover[i].transform.position;
				aMover[i].origRot = aMover[i].transform.rotation;
			}
		}
	}
	
	public void FixedUpdate()
	{
		// check trigger conditions
		if(!mTriggered)
		{
			// convert the ship position into the local space of the device and check the distance scale
			float lDist = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
			if(lDist <= 1.0f)
			{
				// trigger it
				mTriggered = true;
			}	
		}
		else
		{
			// not running the timer until the delay is over
			if(mDelay <= 0)
			{
				// all movers start their motion based on this timer
				mTime+=Time.fixedDeltaTime;
			}
			else
			{
				mDelay = Mathf.Max(mDelay-Time.fixedDeltaTime,0);
			}
		}
	}
	
	public void Update()
	{
		// run the animation
		if(mTriggered)
		{
			for(int i=0;i<aMover.Length;i++)
			{
				// make sure we are not at the end yet
				if((aMover[i] != null) && (aMover[i].mode != eMoverMode.kEnd) && (aMover[i].transform != null))
				{
					// normalized time since trigger
					float lTime = (mTime - aMover[i].triggerTime)/aMover[i].moveDuration;
					
					// handle start audio (inside a motion state loop might skip the start state)
					if((aMover[i].mode == eMoverMode.kStart) && (lTime > 0))
					{
						if(aMover[i].startSound) mAudioPool.Play(mCLIPID_blockerStart,1,-0.5f,aMover[i].transform.position);
						
						aMover[i].mode = eMoverMode.kMoving;
					}
					
					// end timer exceeds one, finish
					if(lTime >= 1)
					{
						aMover[i].mode = eMoverMode.kEnd;
						
						if(aMover[i].impactSound) mAudioPool.Play(mCLIPID_blockerImpact,1,-0.1f,aMover[i].transform.position);
		
						mShipControlScript.CameraRumble(aMover[i].impactRumble);
						
						// Destroying here is safe for the next frames because the mode is kEnd and
						// the null-transform check skips it.
						if(aMover[i].destroy) Destroy(aMover[i].transform.gameObject);
					}
					
					// rumble camera while moving
					if(aMover[i].mode == eMoverMode.kMoving)
					{
						// Rumble grows linearly through the move; it divides by moveDuration
						// twice, so long moves rumble less.
						mShipControlScript.CameraRumble(lTime*0.01f/aMover[i].moveDuration);
						
					}
					
					// make sure the motion has started
					if(lTime > 0)
					{
						// ease in and clamp
						lTime = LAUX.EaseIn(Mathf.Clamp01(lTime));
					
						// move
						aMover[i].transform.position = aMover[i].origPos + (aMover[i].offset*lTime); 
					
						// rotate
						aMover[i].transform.rotation = Quaternion.Lerp(aMover[i].origRot,aMover[i].origRot*Quaternion.Euler(aMover[i].rotate),lTime);
					}
				}
			}
		}
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
			
		Gizmos.matrix = transform.localToWorldMatrix;

		Gizmos.DrawWireSphere(new Vector3(0.0f,0.0f,0.0f),1.0f);
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
			
		Gizmos.matrix = transform.localToWorldMatrix;

		Gizmos.DrawWireSphere(new Vector3(0.0f,0.0f,0.0f),1.0f);
	}
}
