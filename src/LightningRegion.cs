/*
 * Spawns lightning bolts at random steps. Each FixedUpdate draws a noise value from the time and
 * the position seed. When it is above 0.95, the step clones the LightningPlane source object here
 * with a random z rotation and scale and gives it aColor. The gizmos draw the unit sphere, blue
 * normally and yellow when selected.
 */
using UnityEngine;

public class LightningRegion : MonoBehaviour
{
	private float mSeed;
	private Transform mTransform;
	private GameObject mLightningObj = null;

	public float aScale = 1.0f;
	public float aScaleRange = 0.5f;
	public Color aColor = Color.white;

	private LNoise mNoise = new LNoise();

	public void Start()
	{
		mSeed = transform.position.x * 65.234f + transform.position.y * 56.345f;
		mTransform = transform;

		mLightningObj = LAUX.FindGameObjectFullPath("/SourceObjects/LightningPlane");
	}

	public void FixedUpdate()
	{
		float tmp = mNoise.RandomNumberNorm((int)(Time.time * 2456.0f + mSeed));

		if(tmp > 0.95f)
		{
			float angle = mNoise.RandomNumber((int)(Time.time * 143.1f + mSeed)) * 360.0f;
			// The clone is switched on with SetActive and given its color before its own Start
			// runs.
			GameObject thunderbeam = Instantiate(mLightningObj, mTransform.position, Quaternion.Euler(0, 0, angle)) as GameObject;
			thunderbeam.SetActive(true);
			(thunderbeam.GetComponent("Lightning") as Lightning).SetColor(aColor);

			// For example, aScale 1, aScaleRange 0.5 and a noise value of 0.5 give a uniform scale
			// of 1.25.
			float tmp2 = mNoise.RandomNumberNorm((int)(Time.time * 134.6f + mSeed)) * aScaleRange + aScale;
			thunderbeam.transform.localScale = new Vector3(tmp2, tmp2, tmp2);
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
	}

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
	}
}
