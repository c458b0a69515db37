/*
 * Starts one or more Rockfalls when the ship enters this object's unit sphere in local space,
 * which the scale stretches into an ellipsoid. Every fixed step the ship is inside, each entry in
 * aRockfalls is passed to its Rockfall's Trigger. With aOnce set, the region destroys itself after
 * the first trigger.
 */
using UnityEngine;
	
public class RockfallRegion
	: MonoBehaviour
{
	[System.Serializable]
	public class sRockfall
	{
		public Rockfall rockfall;
		public int seed;
		public float delay;
		public bool voiceWarning;
		public float rockSizeMin = 0.3f;
		public float rockSizeMax = 0.6f;
		public float emissionDuration = 2.0f;
		public int numRocks = 4;
		public float rumble = 0.4f;
	}
	
	// Private
	private Transform			mTransform;
	private ShipControl			mShipControlScript;

	// Public
	public sRockfall[]			aRockfalls;
	public bool					aOnce;

	
	public void Start() {
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	
	public void FixedUpdate() {
		// Measured in local space, so a distance of 1 is the edge of the gizmo sphere whatever the
		// scale.
		float dist = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
		if (dist <= 1f) {
			foreach (sRockfall tRockfall in aRockfalls) {
				tRockfall.rockfall.Trigger(
					tRockfall.seed,
					tRockfall.delay,
					tRockfall.voiceWarning,
					tRockfall.rockSizeMin,
					tRockfall.rockSizeMax,
					tRockfall.emissionDuration,
					tRockfall.numRocks, 
					tRockfall.rumble);
			}
			// Without aOnce the region stays, and the calls above repeat on every step the ship is
			// inside.
			if (aOnce) {
				Destroy(gameObject);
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
