using UnityEngine;

/// <summary>
/// Drone that follows aPathObj at aSpeed per step while switched on (aState).
/// </summary>
public class Drone : MonoBehaviour
{
	public bool aState = true;
	public float aDelay;
	public float aSpeed = 0.01f;
	public bool aLoopPath;
	public float aStartParam;
	public float aWaitAtStart;
	public float aWaitAtEnd;
	public LPath aPathObj;

	private float mDelay;
	private float mWait;
	private float mPathParam;
	
	public void Start()
	{
		mDelay = aDelay;
		mWait = 0.0f;
		mPathParam = aStartParam;
	}
	
	public void FixedUpdate()
	{
		// Moves only while on, once the delay has run and any wait at a path end is over.
		if (aState)
		{
			if (mDelay > 0.0f)
			{
				mDelay -= Time.fixedDeltaTime;
			}
			else if (mWait > 0.0f)
			{
				mWait -= Time.fixedDeltaTime;
			}
			else if (mPathParam < 1.0f)
			{
				mPathParam += aSpeed;
				if (mPathParam >= 1.0f)
				{
					mPathParam = 1.0f;
					mWait = aWaitAtEnd;
				}
			}
			else if (aLoopPath)
			{
				// starts over, waiting at the start first
				mPathParam = 0.0f;
				mWait = aWaitAtStart;
			}
		}

		transform.position = aPathObj.GetPointOnPath(mPathParam);
		transform.rotation = Quaternion.LookRotation(aPathObj.GetTangentOnPath(mPathParam), Vector3.forward);
	}
	
	public void Update()
	{
	}

	public void SetState(bool state)
	{
		aState = state;
	}
}
