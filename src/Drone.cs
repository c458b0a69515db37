using UnityEngine;

/// <summary>
/// Drone that follows aPathObj by game time.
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
	
	public void Start()
	{
		mDelay = aDelay;
	}
	
	public void FixedUpdate()
	{
		if (mDelay > 0.0f)
		{
			mDelay -= Time.fixedDeltaTime;
		}

		// Path parameter is global time times 0.1, so all drones move in step; the delay, state
		// and wait settings do not change the motion.
		float t = Time.time * 0.1f;

		transform.position = aPathObj.GetPointOnPath(t);
		transform.rotation = Quaternion.LookRotation(aPathObj.GetTangentOnPath(t), Vector3.forward);
	}
	
	public void Update()
	{
	}

	public void SetState(bool state)
	{
		aState = state;
	}
}
