/*
 * Sets the shared environment sound each step from how deep the ship is in this object's scaled
 * unit sphere. Inside the inner radius 1-aFalloff it plays at full volume, then fades linearly to
 * zero at the edge.
 */
using UnityEngine;

public class EnvSoundRegion : MonoBehaviour {
	public float aFalloff = 0.3f;
	public float aVolumeFactor = 1;
	public EnvSoundControl.eSound aSound;
	private Transform mTransform;
	private ShipControl mShipControlScript;
	private EnvSoundControl mEnvSoundControlScript;
	
	public void Start() {
		mTransform = transform;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mEnvSoundControlScript = GameObject.Find("AudioControl").GetComponent("EnvSoundControl") as EnvSoundControl;
	}

	public void FixedUpdate() {
		// Check if player is inside our region
		float distance = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
		
		if (distance <= 1-aFalloff) {
			mEnvSoundControlScript.SetSound(aSound, aVolumeFactor);
		} else if (distance < 1) {
			mEnvSoundControlScript.SetSound(aSound, (1 - distance) / aFalloff * aVolumeFactor);
		} else if (distance < 1.2f) {
			// Just outside the edge the region sends zero to stop the sound. Farther out it sends
			// nothing, so other regions stay in control.
			mEnvSoundControlScript.SetSound(aSound, 0);
		}
	}
	
	public void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0),1);
		// The inner sphere marks where the fade begins.
		Gizmos.DrawWireSphere(new Vector3(0,0,0),1-aFalloff);
	}

	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0,0,0),1);
		Gizmos.DrawWireSphere(new Vector3(0,0,0),1-aFalloff);
	}
}
