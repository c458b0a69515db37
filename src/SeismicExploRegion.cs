/*
 * Triggers the listed SeismicExplo sequences the first time the ship comes within this object's
 * unit sphere in local space. The region then stays idle for the rest of its life.
 */
using UnityEngine;
	
public class SeismicExploRegion
	: MonoBehaviour
{
	[System.Serializable]
	public class sSeismicExplo
	{
		public SeismicExplo seismicExplo;
	}
	
	private bool				mTriggered;
	private Transform			mTransform;
	private ShipControl			mShipControlScript;

	// Public
	public sSeismicExplo[]		aSeismicExplo = new sSeismicExplo[1];

	
	public void Start() {
		mTriggered = false;
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	
	public void FixedUpdate() {
		if (!mTriggered) {
			// Measured in local space, so the object's scale sets the real size of the trigger
			// area.
			float dist = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
			if (dist <= 1f) {
				// Set before the loop so the targets are triggered only once.
				mTriggered = true;
				foreach (sSeismicExplo tSeismicExplo in aSeismicExplo) {
					tSeismicExplo.seismicExplo.Trigger();
				}
			}
		}
	}
	
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0f, 0f, 0f), 1.0f);
	}
	
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0f, 0f, 0f), 1.0f);
	}
}
