using UnityEngine;

public class RadiationRegion : MonoBehaviour {

	// some public variables
	public float aDPSCore = 5.0f;
	public float aFalloffRange = 0.4f;
	
	// our internal variables
	private Transform mTransform;
	
	// Use this for initialization
	public void Start () {
		// init variables
		mTransform = transform;
	}
	
	// this function gets the radiation damage on the position
	public float GetDamage(Vector3 refPos)
	{
		// get inverted position
		Vector3 localPos = mTransform.InverseTransformPoint(refPos);
		// The region is the unit sphere in local space. Full aDPSCore applies inside radius 1 -
		// aFalloffRange, falling linearly to zero at the edge.
		float distance = localPos.magnitude;
		float cutOffDist = 1.0f - distance;
		if (distance <= 1.0f)
		{
			float falloffFactor = 1.0f;
			if (cutOffDist < aFalloffRange)
			{
				// With the defaults, at distance 0.8 the cut-off is 0.2, giving a factor of 0.5
				// and 2.5 damage per second.
				falloffFactor = cutOffDist / aFalloffRange;
			}
			return aDPSCore * falloffFactor;
		}

		return 0.0f;
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1.0f);
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1.0f - aFalloffRange);
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1.0f);
		Gizmos.DrawWireSphere(new Vector3(0,0,0), 1.0f - aFalloffRange);
	}
}
