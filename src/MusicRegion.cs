/*
 * Queues music tracks when the ship enters the local unit sphere. Once the ship is inside,
 * mTriggered latches, so the ship need not stay in the sphere. FixedUpdate then runs the aDelay
 * countdown and passes each cTrackData to AddTrack in array order. Afterwards the object either
 * destroys itself or waits out aTriggerCooldown before it can fire again.
 */
using UnityEngine;

public class MusicRegion : MonoBehaviour
{
	/// <summary>
	/// Serializable so each entry can be edited in the inspector.
	/// </summary>
	[System.Serializable]
	public class cTrackData
	{
		public GameMusicControl.eTrack track = GameMusicControl.eTrack.kSuspiciousA;
		public GameMusicControl.ePlayMode playMode = GameMusicControl.ePlayMode.kAppend;
		public float fadeOutTime = 0.0f;
		public float pauseTime = 0.0f;
	}

	/*
		Variables to be set by administator
	*/
	public cTrackData[] aTracks = new cTrackData[1];
	public float aTriggerCooldown = 60.0f;
	public bool aTriggerOnce = false;
	public float aDelay = 0.0f;

	/*
		Variables for internal script purpose
	*/
	private bool mTriggered;
	private float mDelay;
	private float mTriggerCooldown;
	private Transform mTransform;
	private ShipControl mShipControlScript = null;
	private GameMusicControl mMusicControlScript = null;

	public void Start()
	{
		mTriggered = false;
		mDelay = aDelay;
		mTriggerCooldown = 0.0f;
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mMusicControlScript = GameObject.Find("AudioControl").GetComponent("GameMusicControl") as GameMusicControl;
	}

	public void FixedUpdate()
	{
		if(mTriggered == false)
		{
			// The test is done in local space, so the object's scale sets the trigger volume.
			float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
			if(distance <= 1.0f)
			{
				mTriggered = true;
			}
		}
		else
		{
			// The cooldown counts down before the sphere is checked again. For example, 60 s at
			// 0.02 s per step takes 3000 steps.
			if(mTriggerCooldown > 0.0f)
			{
				mTriggerCooldown -= Time.fixedDeltaTime;
				if(mTriggerCooldown <= 0.0f)
				{
					mTriggered = false;
				}
			}
			else
			{
				// The tracks start aDelay seconds after the ship enters.
				if(mDelay > 0.0f)
				{
					mDelay -= Time.fixedDeltaTime;
				}
				else
				{
					foreach(cTrackData tdata in aTracks)
					{
						mMusicControlScript.AddTrack(tdata.track, tdata.playMode, tdata.fadeOutTime, tdata.pauseTime);
					}

					if(aTriggerOnce)
					{
						GameObject.Destroy(gameObject);
						// Destroy waits for the end of the frame: a second step in it must not queue again.
						enabled = false;
					}
					else
					{
						// Resetting mDelay means the next firing waits again as well.
						mTriggerCooldown = aTriggerCooldown;
						mDelay = aDelay;
					}
				}
			}
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
	}

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
	}
}
