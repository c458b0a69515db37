using UnityEngine;

/// <summary>
/// Watches for the ship inside this object's scaled unit sphere. Once the ship has entered, it
/// waits aDelay seconds, triggers the linked ExplosionRegion and destroys itself, so it fires only
/// once.
/// </summary>
public class ExplosionTrigger : MonoBehaviour {
	public float aDelay = 0.0f;		// In seconds
	public ExplosionRegion aExplosionRegion;
	private bool mTriggered;	// If trigger was crossed, it will keep true
	private float mDelay;
	private Transform mTransform;
	private ShipControl mShipControlScript;

	public void Start() {
		mTriggered = false;
		mDelay = aDelay;

		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
	}

	public void FixedUpdate() {
		// Check if player is inside our region
		float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
		
		// The trigger is latched, so leaving the sphere again does not stop the countdown.
		if (distance <= 1.0f) mTriggered = true;

		if (mTriggered) {
			if (mDelay > 0) {
				mDelay -= Time.fixedDeltaTime;
			} else {
				aExplosionRegion.Trigger();
				Destroy(gameObject);
			}
		}
	}

	public void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0),1);
	}

	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0),1);
	}
}
