/*
 * Triggers the linked Debris after aDelay seconds, counted from when the ship first enters the
 * unit sphere of this object's local space, then destroys itself.
 */
using UnityEngine;

public class DebrisRegion : MonoBehaviour
{
	public Debris aDebris;
	public float aDelay;
	
	private bool mTriggered;
	private float mDelay;
	private Transform mTransform;
	private ShipControl mShipControlScript;
	
	public void Start()
	{
		mTriggered = false;
		mDelay = aDelay;
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	public void FixedUpdate()
	{
		float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
		
		// Once triggered, the countdown continues even if the ship leaves. Destroying the object
		// right after Trigger makes the region fire once.
		if (distance <= 1.0f || mTriggered)
		{
			mTriggered = true;

			if (mDelay <= 0.0f)
			{
				aDebris.Trigger();
				Destroy(gameObject);
			}
			else
			{
				mDelay -= Time.fixedDeltaTime;
			}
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
