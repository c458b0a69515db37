/*
 * Each fixed step, tests whether the ship lies inside a unit sphere in this object's local space.
 * While it does, every listed gate is sent aGateState. With aOnce set, the region destroys itself
 * after the first hit. The gizmos draw the same sphere.
 */
using UnityEngine;

public class GateRegion : MonoBehaviour {

	[System.Serializable]
	public class sGate {
		public Gate gate;
	}
	
	//
	public sGate[] aGates = new sGate[1];
	public bool aOnce = false;
	public bool aGateState = false;

	private Transform mTransform;
	private ShipControl mShipControlScript;

	public void Start () {
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent(typeof(ShipControl)) as ShipControl;
	}

	public void FixedUpdate () {
		Vector3 shipPos = mShipControlScript.GetShipPosition();
		// InverseTransformPoint applies the transform's scale, so scaling the object resizes the
		// zone (or stretches it into an ellipsoid), matching the gizmo.
		Vector3 relPos = mTransform.InverseTransformPoint(shipPos);
		float distance = relPos.magnitude;
		//
		if (distance <= 1.0f) {
			foreach (sGate gate in aGates) {
				gate.gate.SetDoorState(aGateState);
			}
			// Without aOnce, the gates are re-sent the state on every fixed step while the ship
			// stays inside.
			if (aOnce) {
				Destroy(gameObject);
			}
		}
	}
	
    public void OnDrawGizmos() {
        Gizmos.color = Color.blue;
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireSphere(new Vector3 (0.0f, 0.0f, 0.0f), 1.0f);
    }
	
	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3 (0.0f, 0.0f, 0.0f), 1.0f);
	}

}
