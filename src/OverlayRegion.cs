/*
 * Spherical trigger zone that lightens its overlays as the ship approaches and, once the ship is
 * inside the core radius, triggers them to fade out and removes itself.
 */
using UnityEngine;

public class OverlayRegion : MonoBehaviour {

	public float aCoreSize = 0.3F;
	
	public Overlay[] aOverlayList = new Overlay[1];

	private Transform mTransform;

	private ShipControl mShipControlScript;

	// Use this for initialization
	public void Start () {
		mTransform = transform;
		
		mShipControlScript = GameObject.Find ("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	// Update at 50Hz
	public void FixedUpdate () {
		float fade = 1.0F;
		// Measured in local space, so the zone is the unit sphere scaled by this transform.
		float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
		if (distance < 1.0F) {
			// Inside the unit sphere the overlay fade equals the distance, e.g. 0.6 gives alpha
			// 0.42.
			fade = distance;
			if (distance < aCoreSize) {
				// Destroy takes effect after this frame, so the loop below still triggers the
				// overlays on this tick.
				Destroy(this.gameObject);
			}
		}
		foreach (Overlay overlay in aOverlayList) {
			if (overlay != null) { 
				if (distance <= aCoreSize) {
					overlay.Trigger();
				} else {
					overlay.SetFade(fade);
				}
			}
		}
	}
	
	/// <summary>
	/// Outer sphere is the fade zone, inner one the core radius, both in local units.
	/// </summary>
	public void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1);
		Gizmos.DrawWireSphere(new Vector3(0,0,0), aCoreSize);
	}
	
	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1);
		Gizmos.DrawWireSphere(new Vector3(0,0,0), aCoreSize);
	}
}
