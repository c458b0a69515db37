/*
 * Spherical trigger zone that starts every listed path roller when the ship enters its unit
 * sphere, then destroys itself so it fires once.
 */
using System;
using UnityEngine;

public class PathRollerRegion : MonoBehaviour {
	
	/// <summary>
	/// Wraps each roller reference so the list can be edited as serialized entries.
	/// </summary>
	[Serializable]
	public class sPathRoller {
		public PathRoller pathRoller;
	}
	
	public sPathRoller[] aPathRoller = new sPathRoller[1];

	private Transform mTransform;
	
	private ShipControl mShipControlScript;
	
	// Use this for initialization
	public void Start () {
		mTransform = transform;
		
		mShipControlScript = GameObject.Find ("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	// Update at 50Hz
	public void FixedUpdate () {
		// Local-space distance, so the transform's scale sets the zone's size and shape.
		float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
		if (distance <= 1.0F) {
			foreach (sPathRoller pathRoller in aPathRoller) {
				pathRoller.pathRoller.Trigger();
			}
			// Removing the zone keeps the rollers from being triggered again.
			Destroy(gameObject);
		}
	}
	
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
