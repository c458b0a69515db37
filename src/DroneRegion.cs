/*
 * When the ship first enters the unit sphere of this object's local space, sets the state of each
 * listed drone to aDroneState, once.
 */
using UnityEngine;
using System;

public class DroneRegion : MonoBehaviour
{
	public bool aDroneState = true;
	public sDrone[] aDrone = new sDrone[1];
	
	private bool mTriggered;
	private Transform mTransform;
	private ShipControl mShipControlScript;
	
	/// <summary>
	/// Serializable lets Unity store and edit the array entries in the inspector.
	/// </summary>
	[Serializable]
	public class sDrone
	{
		public Drone drone;
	}
	
	public void Start()
	{
		mTriggered = false;
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	public void FixedUpdate()
	{
		if (!mTriggered)
		{
			float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
			
			if (distance <= 1.0f)
			{
				mTriggered = true;
				
				// Every entry needs a Drone assigned, since each one is called without a null
				// check.
				foreach (sDrone drone in aDrone)
				{
					drone.drone.SetState(aDroneState);
				}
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
