/*
 * Acts as a trigger zone that, the moment the ship comes within radius 1 in the object's local
 * space, calls Trigger or Untrigger on every listed LaserBarrier depending on aDisable. The
 * distance is taken after InverseTransformPoint, so the object's scale stretches the zone the same
 * way it stretches the drawn gizmo spheres.
 */
using System;
using UnityEngine;

public class LaserBarrierRegion : MonoBehaviour
{
	[Serializable]
	public class sLaserBarrier
	{
		public LaserBarrier laserBarrier;
	}
	public sLaserBarrier[] aLaserBarrier = new sLaserBarrier[1];

	public bool aTriggerOnce = true;
	public bool aDisable = false;

	private bool mTriggered;
	private Transform mTransform;
	private ShipControl mShipControlScript;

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
			// Local-space distance, so a scaled object gives a stretched zone.
			float dist = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
			if (dist <= 1.0F)
			{
                // With aTriggerOnce the zone fires a single time; otherwise it repeats every fixed
                // step while the ship is inside.
                if (aTriggerOnce)
                    mTriggered = true;

                foreach (sLaserBarrier lserBar in aLaserBarrier)
				{
					if (!aDisable)
                        lserBar.laserBarrier.Trigger();
					else
                        lserBar.laserBarrier.Untrigger();
                }
			}
        }
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		// Drawn with the local-to-world matrix so the sphere shows the same scaled zone the
		// distance test uses.
		Gizmos.DrawWireSphere(new Vector3(0.0F,0.0F,0.0F),1.0F);
	}

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0.0F,0.0F,0.0F),1.0F);
	}
}
