/*
 * Scales the game music volume by the ship's distance from this object, measured in local space so
 * the object's scale sets the region size. Inside aCoreSize the volume is aCoreVolume. It blends
 * to 1 at the unit-sphere edge and is held at 1 out to 1.2. Beyond that, this region stops setting
 * the volume.
 */
using UnityEngine;

public class MusicControl : MonoBehaviour
{
	/*
		Variables to be set by administator
	*/
	public float aCoreVolume = 1.0f;
	public float aCoreSize = 0.5f;

	/*
		Variables for internal script purpose
	*/
	private Transform mTransform;
	private ShipControl mShipControlScript = null;
	private GameMusicControl mMusicControlScript = null;

	public void Start()
	{
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mMusicControlScript = GameObject.Find("AudioControl").GetComponent("GameMusicControl") as GameMusicControl;
	}

	public void FixedUpdate()
	{
		// Local space lets a non-uniform scale stretch the sphere into an ellipsoid.
		float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;

		if(distance <= aCoreSize)
		{
			mMusicControlScript.SetVolume(aCoreVolume);
		}
		else if(distance < 1.0f)
		{
			// For example, aCoreSize 0.5 and distance 0.75 give t = 0.5, halfway between
			// aCoreVolume and 1. With aCoreSize 1 or more this branch never runs.
			mMusicControlScript.SetVolume(Mathf.Lerp(aCoreVolume, 1.0f, (distance - aCoreSize) / (1.0f - aCoreSize)));
		}
		else if(distance < 1.2f)
		{
			//Have to do this because last region will be closer to 1.0f then the rest...
			mMusicControlScript.SetVolume(1.0f);
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), aCoreSize);
	}

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), aCoreSize);
	}
}
