/*
 * Watches for the ship to enter a unit sphere around this object, sized by its transform, and then
 * activates each listed proximity mine after a delay that grows with the mine's distance from the
 * centre. FixedUpdate has two phases: before the trigger it tests the ship's local-space distance,
 * and on the first step below 1 it computes one countdown per mine. Afterwards it counts the
 * countdowns down and calls Activate on each mine as its countdown reaches zero. The gizmos draw
 * the same unit sphere.
 */
using UnityEngine;

public class ProximityMineRegion : MonoBehaviour {

	// some public variables
	public float aMinDistance = 3.0f;
	public float aMinDelay = 0.5f;
	public float aDistanceDelay = 0.1f;
	public ProximityMine[] aProximityMines;
	
	// our internal variables
	private bool mTriggered;
	private float[] mDelayCounter;
	private Transform mTransform;
	private ShipControl mShipControlScript;
	
	// Use this for initialization
	public void Start () {
		// init variables
		mTriggered = false;
		mDelayCounter = new float[aProximityMines.Length];
		mTransform = transform;

		// get scripts		
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	// FixedUpdate is called once per physics update
	public void FixedUpdate () {
		if (mTriggered == false)
		{
			// see if we just triggered
			Vector3 posInLocalSpace = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition());
			float dist = posInLocalSpace.magnitude;
			if (dist < 1.0f)
			{
				// ok activate
				mTriggered = true;
				
				// precompute
				for (int i = 0 ; i < mDelayCounter.Length ; ++i)
				{
					if (aProximityMines[i] != null)
					{
						Vector3 distVect = aProximityMines[i].transform.position - mTransform.position;
						float d = distVect.magnitude;
						// With the defaults, a mine 5 units away waits (5 - 3) * 0.1 + 0.5 = 0.7
						// s. A result at or below zero, like the 0 left for a null entry, is
						// skipped by the countdown loop, so that mine is never activated.
						mDelayCounter[i] = (d - aMinDistance) * aDistanceDelay + aMinDelay;
					}
				}
			}
		}
		else
		{// activate as we go
            for (int i = 0; i < aProximityMines.Length; ++i)
            {
				if (aProximityMines[i] != null && mDelayCounter[i] > 0.0f)
				{
					mDelayCounter[i] -= Time.fixedDeltaTime;
					
					if (mDelayCounter[i] <= 0.0f)
					{
						aProximityMines[i].Activate();
					}
				}
			}
		}
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1.0f);
	}

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1.0f);
	}
}
