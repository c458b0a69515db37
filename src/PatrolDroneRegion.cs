/*
 * Spherical trigger zone that starts every assigned patrol drone, skipping empty slots, once the
 * ship enters its unit sphere, then destroys itself so it fires only once.
 */
using UnityEngine;

public class PatrolDroneRegion : MonoBehaviour {

	public PatrolDrone[] aPatrolDrones = new PatrolDrone[1];

	private Transform mTransform;
	
	private ShipControl mShipControlScript;
	
	// Use this for initialization
	public void Start () {
		mTransform = transform;
		
		mShipControlScript = GameObject.Find ("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	// Update at 50Hz
	public void FixedUpdate () {
		// Local-space distance, so the zone's scale sets its size.
		float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
		if (distance <= 1.0F) {
			foreach (PatrolDrone drone in aPatrolDrones) {
				if (drone != null) {
					drone.Trigger();
				}
			}
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Blue sphere marks the trigger zone; yellow is drawn when selected.
	/// </summary>
	public void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1);
	}
	
	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1);
	}
}
