/*
 * When the ship first enters a unit sphere in this object's local space, the region switches on
 * every object in one list and off every object in the other, then never fires again. The gizmos
 * draw that same sphere.
 */
using UnityEngine;

public class ActivationRegion : MonoBehaviour
{
	public	GameObject[]	aActivationList = new GameObject[1];
	public	GameObject[]	aDeactivationList = new GameObject[1];
	
	private	bool		mTriggered;
	private	Transform	mTransform;
	private	ShipControl	mShipControlScript;
	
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
			float d = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
			
			if (d <= 1.0f)
			{
				// The activation list runs first, so an object listed in both lists ends up
				// inactive. Null slots are skipped.
				foreach (GameObject go in aActivationList)
				{
					if (go != null)
					{
						go.SetActiveRecursively(true);
					}
				}
				foreach (GameObject go in aDeactivationList)
				{
					if (go != null)
					{
						go.SetActiveRecursively(false);
					}
				}
				
				mTriggered = true;
			}
		}
	}
	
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
