/*
 * Fires Trigger on every listed Blocker once, when the ship first enters the region's unit sphere
 * in local space; the gizmos draw that same sphere.
 */
using UnityEngine;

public class BlockerRegion : MonoBehaviour 
{
	[System.Serializable]
 	public class sBlocker
 	{
		public Blocker blocker;
   	};
	public sBlocker[] aBlocker = new sBlocker[1];
	
	bool mTriggered = false;
	
	Transform mTransform = null;
	ShipControl mShipControlScript = null;
	
	public void Start()
	{
		mTriggered = false;
		
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	public void FixedUpdate()
	{
		// check trigger conditions
		if(!mTriggered)
		{
			// convert the ship position into the local space of the device and check the distance scale
			float lDist = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
			// Local space folds in the transform's scale: with scale (4,2,4), a ship 3 units along
			// local x maps to 0.75 and triggers the blockers.
			if(lDist <= 1.0f)
			{
				// trigger them all
				mTriggered = true;
				
				// Each entry and its blocker must be set, because neither is checked.
				foreach(sBlocker lEntry in aBlocker)
				{
					lEntry.blocker.Trigger();	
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
