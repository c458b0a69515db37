/*
 * A proximity switch the ship sets off by flying within cTriggerRadius of its position, measured
 * with z set to 0. An activator sensor turns on and stays on. A non-activator sensor turns off
 * when already on and raises a flag, which DeactivationTriggered reports once. The fade follows
 * the state over one second and tints the material yellow for activators or red for the other
 * kind.
 */
using UnityEngine;
	
public class Sensor
	: MonoBehaviour
{
	private const float 		cTriggerRadius = 0.8f;
	private bool				mActive;
	private bool				mDeactivationTriggered;
	private float				mFade;
	private Vector3				mCompressedPos;
	private Material			mMaterial;
	private ShipControl			mShipControlScript;
	
	// Public
	public bool					aIsActivator = true;
	
	
	public void Start() {
		mActive = false;
		mDeactivationTriggered = false;
		mFade = 0f;
		// The position with z set to 0 is what the ship's position is compared against.
		mCompressedPos = transform.position;
		mCompressedPos.z = 0f;
		mMaterial = renderer.material;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
	}
	
	
	public void FixedUpdate() {
		if (!mActive && aIsActivator) {
			if ((mShipControlScript.GetShipPosition() - mCompressedPos).magnitude <= cTriggerRadius) {
				mActive = true;
			}
		} else if (mActive && !aIsActivator) {
			if ((mShipControlScript.GetShipPosition() - mCompressedPos).magnitude <= cTriggerRadius) {
				mActive = false;
				mDeactivationTriggered = true;
			}
		}
		if (mActive) {
			// Fade moves toward the state at 1 per second, so a full change takes one second.
			mFade = Mathf.Min(mFade + Time.fixedDeltaTime, 1f);
		} else {
			mFade = Mathf.Max(mFade - Time.fixedDeltaTime, 0f);
		}
	}
	
	
	public void Update() {
		if (aIsActivator) {
			mMaterial.SetColor("_Tint", Color.Lerp(new Color(0.15f, 0.15f, 0.14f), new Color(0.8f, 0.7f, 0.1f), mFade));
		} else {
			mMaterial.SetColor("_Tint", Color.Lerp(new Color(0.15f, 0.15f, 0.14f), new Color(0.8f, 0.1f, 0f), mFade));
		}
	}
	
	
	public bool GetState() {
		return mActive;
	}

	
	public void SetState(bool state) {
		mActive = state;
	}
	
	
	/// <summary>
	/// Returns whether a deactivation happened since the last call and clears the flag, so each
	/// event is reported once.
	/// </summary>
	public bool DeactivationTriggered() {
		bool result = mDeactivationTriggered;
		mDeactivationTriggered = false;
		return result;
	}
}
