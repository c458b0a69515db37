/*
 * Animates a six-segment gate between two end poses. FixedUpdate moves mAnimTime toward 0 or
 * cAnimTime (3.4 s), depending on the target state set by SetDoorState. Update eases that time
 * with SmoothStep into segment offsets, segment tilt and a pulsing light tint. Start takes the
 * initial pose straight from aOpen, so a gate begins at rest with no sound.
 */
using UnityEngine;

public class Gate : MonoBehaviour {

	public bool aOpen = true;

	private const float cAnimTime = 3.4f;

	private float mAnimTime;
	private bool mTargetState;
	private Vector3 mPos;
	private Transform mSeg1Trs;
	private Transform mSeg2Trs;
	private Transform mSeg3Trs;
	private Transform mSeg4Trs;
	private Transform mSeg5Trs;
	private Transform mSeg6Trs;
	private Material mLightMat;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_gateServo = new LAudioPool.sClipID();

	// Use this for initialization
	public void Start () {
		mPos = transform.position;
		mSeg1Trs = transform.Find("Segment1");
		mSeg2Trs = transform.Find("Segment2");
		mSeg3Trs = transform.Find("Segment3");
		mSeg4Trs = transform.Find("Segment4");
		mSeg5Trs = transform.Find("Segment5");
		mSeg6Trs = transform.Find("Segment6");
		mLightMat = transform.Find("GateLights").renderer.material;
		mAudioPool = GameObject.Find("AudioControl").GetComponent(typeof(LAudioPool)) as LAudioPool;
		mCLIPID_gateServo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_gateServo");
		//
		mTargetState = aOpen;
		if (aOpen) {
			mAnimTime = cAnimTime;
		} else {
			mAnimTime = 0.0f;
		}
	}
	
	// Update is called once per frame
	public void FixedUpdate () {
		if (mTargetState && mAnimTime < cAnimTime) {
			// The servo sound starts only when the gate leaves the fully lowered end (mAnimTime
			// exactly 0). Reversing in mid-travel does not restart it.
			if (mAnimTime == 0.0f) {
				mAudioPool.Play(mCLIPID_gateServo, mPos);
			}
			// Clamping to exactly cAnimTime is what lets the equality test in the opposite branch
			// fire when the gate later starts back.
			mAnimTime = Mathf.Min(mAnimTime + Time.fixedDeltaTime, cAnimTime);
		} else if (!mTargetState && mAnimTime > 0.0f)  {
			if (mAnimTime == cAnimTime) {
				mAudioPool.Play(mCLIPID_gateServo, mPos);
			}
			mAnimTime = Mathf.Max(mAnimTime - Time.fixedDeltaTime, 0.0f);
		}
	}
	
	public void Update() {
		// SMOOTH
		float t = Mathf.SmoothStep(0.0f, 1.0f, mAnimTime / cAnimTime);
		// position
		mSeg1Trs.localPosition = new Vector3(0.0f, 0.25f - t * 0.15f, 0.0f);
		// At t 0 the segments sit 0.1 apart from y 0.25 to 0.75. At t 1 the lower three drop to
		// 0.10, 0.13 and 0.16, and the upper three rise to 0.84, 0.87 and 0.90.
		mSeg2Trs.localPosition = new Vector3(0.0f, 0.35f - t * 0.22f, 0.0f);
		mSeg3Trs.localPosition = new Vector3(0.0f, 0.45f - t * 0.29f, 0.0f);
		mSeg4Trs.localPosition = new Vector3(0.0f, 0.55f + t * 0.29f, 0.0f);
		mSeg5Trs.localPosition = new Vector3(0.0f, 0.65f + t * 0.22f, 0.0f);
		mSeg6Trs.localPosition = new Vector3(0.0f, 0.75f + t * 0.15f, 0.0f);
		// rotation
		float rot = (1.0f - t) * 78.0f;
		mSeg1Trs.localRotation = Quaternion.Euler(0.0f, 0.0f, rot);
		mSeg2Trs.localRotation = Quaternion.Euler(0.0f, 0.0f, rot);
		mSeg3Trs.localRotation = Quaternion.Euler(0.0f, 0.0f, rot);
		mSeg4Trs.localRotation = Quaternion.Euler(0.0f, 0.0f, rot);
		mSeg5Trs.localRotation = Quaternion.Euler(0.0f, 0.0f, rot);
		mSeg6Trs.localRotation = Quaternion.Euler(0.0f, 0.0f, rot);
		// light color
		float emitFactor = Mathf.Sin(Time.time * 3.5f) * 0.07f + 0.1f;
		// The tint follows the requested state rather than the current pose, so it switches colour
		// as soon as SetDoorState is called. emitFactor pulses between 0.03 and 0.17.
		if (mTargetState) {
			mLightMat.SetColor("_Tint", new Color(0.0f * emitFactor, 1.0f * emitFactor, 0.0f * emitFactor));
		} else {
			mLightMat.SetColor("_Tint", new Color(1.0f * emitFactor, 0.0f * emitFactor, 0.0f * emitFactor));
		}
	}
	
	public void SetDoorState(bool state) {
		mTargetState = state;
	}
}
