/*
 * Starts an earthquake through the shared Earthquake script when the ship is inside this object's
 * scaled unit sphere and a countdown has run out. Random mode may fire again after each cooldown,
 * and once mode fires a single time. The countdown starts at aInitialDelay and is reset to
 * aMinDelay after each trigger.
 */
using UnityEngine;

public class EarthquakeRegion : MonoBehaviour {
	public float aMinDelay = 30.0f;			// In seconds
	public float aInitialDelay = 30.0f;		// In seconds
	public float aRumbleLength = 2.0f;		// In seconds
	public float aRumbleIntensity = 1.0f;
	public float aRandomThreshold = 0.92f;	// If noise is bigger than threshold, then it will be triggered
	public enum eTriggerMode { kRandom, kOnce };
	public eTriggerMode aTriggerMode;
	private LNoise mNoise = new LNoise();
	private bool mTriggered;
	private float mDelay;	// In seconds
	private Transform mTransform;
	private Earthquake mEarthquakeScript;
	private ShipControl mShipControlScript;

	public void Start() {
		mTriggered = false;
		mDelay = aInitialDelay;

		mTransform = this.transform;
		mEarthquakeScript = GameObject.Find("GameControl").GetComponent("Earthquake") as Earthquake;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
	}

	public void FixedUpdate() {
		// Once mode stops checking for good after its first trigger, but the countdown at the end
		// of this method still runs.
		if (!(mTriggered && (aTriggerMode == eTriggerMode.kOnce))) {
			if (mDelay <= 0.0f) {
				
				// Check if player is inside our region
				float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
				
				// In local space the region is the unit sphere, so a length of at most 1 means the
				// ship is inside, whatever the scale.
				if (distance <= 1.0f) {
					bool trigger = false;
				
					switch (aTriggerMode) {
						case eTriggerMode.kRandom:
							// The seed is the whole number of seconds since start, so every check
							// within the same second uses the same seed.
							if (mNoise.RandomNumberNorm((int)Time.realtimeSinceStartup) > aRandomThreshold) trigger = true;
							break;
						case eTriggerMode.kOnce:
							trigger = true;
							break;
					}
					
					if (trigger) {
						mEarthquakeScript.Trigger(aRumbleLength, aRumbleIntensity);
						mTriggered = true;
						// With aMinDelay 30 and a fixed step of 0.02 s, the region rests for 1500
						// steps before it can fire again.
						mDelay = aMinDelay;
					}
				}
			}		
		}
		
		// Clamping at zero stops the countdown from going ever more negative while the ship stays
		// outside.
		mDelay = Mathf.Max(mDelay - Time.fixedDeltaTime, 0.0f);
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
