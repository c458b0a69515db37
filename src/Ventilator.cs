/*
 * Spins a fan's blades and plays its sound while it has power, easing the speed up and down
 * gradually. FixedUpdate moves a 0-to-1 run-up factor toward 1 or 0 depending on aHasEnergy and
 * scales the animation time by it. Update turns that time into the blade rotation.
 */
using UnityEngine;

public class Ventilator : MonoBehaviour {
	public int aEnergyID;
	public bool aHasEnergy;
	public float aSpeed = 0.7f;
	private float mAnimTime;
	private float mRunupTime;
	private Vector3 mPos;
	private Transform mBladeTrs;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_ventilator = new LAudioPool.sClipID();
	//------------------------------------------------------------------------------------------
	public void Start() {
		mAnimTime = 0;
		mRunupTime = 0;
		mPos = transform.position;
		mBladeTrs = transform.Find("Blades");
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_ventilator.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_ventilator");
	}
	//------------------------------------------------------------------------------------------
	public void FixedUpdate() {
		if (aHasEnergy) {
			if (mRunupTime < 1) {
				// At 0.1 per second, a stopped fan takes 10 seconds of power to reach full speed.
				mRunupTime = System.Math.Min(mRunupTime + Time.fixedDeltaTime * 0.1f, 1);
			}
		} else {
			mRunupTime = System.Math.Max(mRunupTime - Time.fixedDeltaTime * 0.1f, 0);
		}
		if (mRunupTime > 0) {
			mAnimTime += Time.fixedDeltaTime * aSpeed * mRunupTime;
			// The returned id is stored so that the stop call below can end this playback.
			mCLIPID_ventilator.clipPlayID = mAudioPool.Play(mCLIPID_ventilator, 1, Mathf.Lerp(0.05f, aSpeed, mRunupTime), mPos);
		} else {
			mAudioPool.StopByClipPlayID(mCLIPID_ventilator.clipPlayID);
		}
	}
	//------------------------------------------------------------------------------------------
	public void Update() {
		// At 260 degrees per unit of animation time, aSpeed 0.7 and full run-up give about 182
		// degrees per second.
		mBladeTrs.localRotation = Quaternion.Euler(0, 0, mAnimTime*260);
	}
}
