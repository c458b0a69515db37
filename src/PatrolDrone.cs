/*
 * Moves a drone along a path in once, loop or ping-pong mode, turning it smoothly toward the path
 * tangent and damaging the ship within 3.5 units. FixedUpdate advances the path parameter,
 * computes the target rotation, applies damage and sets mNormShipDistanceInv; Update places the
 * drone, spins and pulses its parts and draws a jittering laser toward the ship while that value
 * is positive.
 */
using UnityEngine;
using System;

public class PatrolDrone : MonoBehaviour {

	public enum eLoopMode {
		kOnce = 0,
		kLoop = 1,
		kPingPong = 2
	}
	
	public float aSpeed = 0.01F;
	public float aTurnParam = 0.05F;
	
	public bool aTrigger;
	public eLoopMode aLoopMode;
	public float aStartParam;
	
	public LPath aPathObj;

	private bool mTriggered;
	private float mPathParam;
	private bool mForward;
	/// <summary>
	/// Facing flips before the actual reversal so the drone starts turning ahead of the turnaround
	/// point.
	/// </summary>
	private bool mForwardAlign;
	
	private Quaternion mTargetRot;
	private float mAngleDelta;
	
	/// <summary>
	/// Index into the per-difficulty damage table.
	/// </summary>
	private int mDifficultyLevel;
	
	/// <summary>
	/// 1 at the drone, falling to 0 at the damage radius; 0 means no laser.
	/// </summary>
	private float mNormShipDistanceInv;
	private Vector3 mShipPos;
	
	private Transform mTransform;
	
	private Transform mHeadTrs;
	private Transform mTailTrs;
	private Transform mFlameTrs;
	
	private Material mHeadMat;
	private Material mTailMat;
	private Material mFlameMat;
	
	private GameObject mLaserObj;
	private Transform mLaserTrs;
	private Material mLaserMat;
	
	private ShipControl mShipControlScript;
	private GlobalData mGlobalDataScript;
	
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_patrolDroneDamage = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_patrolDroneEngine = new LAudioPool.sClipID();
	
	private LNoise mNoise = new LNoise();
	private const float cMaxDamageRadius = 3.5F;

	// Use this for initialization
	public void Start () {
		mTriggered = aTrigger;
		mPathParam = aStartParam;
		mForward = true;
		mForwardAlign = true;
		mAngleDelta = 0.0F;
		mShipPos = Vector3.zero;
		mNormShipDistanceInv = 0.0F;
		mTransform = transform;
		mHeadTrs = transform.Find("DroneHead");
		mTailTrs = transform.Find("DroneTail");
		mFlameTrs = transform.Find("DroneFlame");
		mHeadMat = mHeadTrs.renderer.material;
		mTailMat = mTailTrs.renderer.material;
		mFlameMat = mFlameTrs.renderer.material;
		// Each drone gets its own laser copy, hidden until the ship is in range.
		mLaserObj = Instantiate(LAUX.FindGameObjectFullPath("/SourceObjects/PatrolDroneLaser")) as GameObject;
		mLaserTrs = mLaserObj.transform;
		mLaserMat = mLaserObj.renderer.material;
		mLaserObj.SetActive(false);
		mShipControlScript = GameObject.Find ("GameControl").GetComponent("ShipControl") as ShipControl;
		mGlobalDataScript = GameObject.Find ("GlobalData").GetComponent("GlobalData") as GlobalData;
		mAudioPool = GameObject.Find ("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_patrolDroneDamage.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_patrolDroneDamage");
		mCLIPID_patrolDroneEngine.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_patrolDroneEngine");
		
		mDifficultyLevel = (int)mGlobalDataScript.aDifficultyLevel;
		
		mTransform.position = aPathObj.GetPointOnPath(mPathParam);
		mTargetRot = Quaternion.FromToRotation(Vector3.up, aPathObj.GetTangentOnPath(mPathParam));
		mTransform.rotation = mTargetRot;
	}
	// Update at 50Hz
	public void FixedUpdate () {
		if (mTriggered) {
			float speed = aPathObj.GetValueOnPath(mPathParam);
			switch (aLoopMode) {
			case eLoopMode.kOnce:
				mPathParam += speed * aSpeed;
				if (mPathParam >= 1.0F) {
					mTriggered = false;
				}
				break;
			case eLoopMode.kLoop:
				// Wraps past 1 back to the start, e.g. 0.995 + 0.01 becomes 0.005.
				mPathParam = (mPathParam + speed * aSpeed) % 1.0F;
				break;
			case eLoopMode.kPingPong:
				if (mForward) {
					mPathParam += speed * aSpeed;
					// With aTurnParam 0.05 the drone starts facing backwards past 0.95 and forward
					// again below 0.05.
					if (mPathParam > 1.0F-aTurnParam) {
						mForwardAlign = false;
					}
					if (mPathParam >= 1.0F) {
						mForward = false;
					}
				} else {
					mPathParam -= speed * aSpeed;
					if (mPathParam < aTurnParam) {
						mForwardAlign = true;
					}
					if (mPathParam <= 0.0F) {
						mForward = true;
					}
				}
				break;
			}
			
			Quaternion toPoint;
			if (mForwardAlign) {
				toPoint = Quaternion.FromToRotation(Vector3.up, aPathObj.GetTangentOnPath(mPathParam));
			} else {
				toPoint = Quaternion.FromToRotation(Vector3.up, -aPathObj.GetTangentOnPath(mPathParam));
			}
			// Eases toward 9% of the remaining angle and caps at 6 degrees per tick: a 90-degree
			// gap from 0 gives 8.1, capped to 6.
			mAngleDelta += (Quaternion.Angle(mTransform.rotation, toPoint) - mAngleDelta)*0.09F;
			mAngleDelta = Math.Min(mAngleDelta, 6.0F);
			if (mAngleDelta > 0.0F) {
				mTargetRot = Quaternion.RotateTowards(mTransform.rotation, toPoint, mAngleDelta);
			}
			// Keeps 30% of this tick's step, so the next value is mostly a fresh measurement.
			mAngleDelta *= 0.3F;
			
			mShipPos = mShipControlScript.GetShipPosition();
			
			Vector3 diffPos = mShipPos - mTransform.position;
			float distance = diffPos.magnitude;
			if (distance < cMaxDamageRadius && !mShipControlScript.IsShipDestroyed()) {
				// At 1.75 units this is 0.5, halving the per-tick damage and giving damage-sound
				// volume 0.6 and pitch 0.35.
				mNormShipDistanceInv = 1.0F - distance / cMaxDamageRadius;
				mShipControlScript.ChangeEnergy(-Defines.patrolDroneDamage[mDifficultyLevel] * mNormShipDistanceInv);
				mCLIPID_patrolDroneDamage.clipPlayID = mAudioPool.Play(mCLIPID_patrolDroneDamage, mNormShipDistanceInv + 0.1F, mNormShipDistanceInv * 0.7F);
			} else {
				mNormShipDistanceInv = 0.0F;
				mAudioPool.StopByClipPlayID(mCLIPID_patrolDroneDamage.clipPlayID);
			}
			// A once-mode drone that just finished stops its laser and damage sound; FixedUpdate
			// skips it from then on.
			if (!mTriggered) {
				mNormShipDistanceInv = 0.0F;
				mAudioPool.StopByClipPlayID(mCLIPID_patrolDroneDamage.clipPlayID);
			}
			
			// Engine pitch follows path speed, capped at 1.3.
			mCLIPID_patrolDroneEngine.clipPlayID = mAudioPool.Play(mCLIPID_patrolDroneEngine, 1.0F, Math.Min(speed*0.6F + 0.7F, 1.3F), mTransform.position);
		}
	}
	
	public void Update() {
		// Position is set every frame from the parameter FixedUpdate last stored.
		mTransform.position = aPathObj.GetPointOnPath(mPathParam);
		mTransform.rotation = mTargetRot;
		mHeadTrs.localRotation = Quaternion.Euler(0.0F, Time.time * 70.0F, 0.0F);
		mTailTrs.localRotation = Quaternion.Euler(0.0F, -Time.time * 50.0F, 0.0F);
		mFlameTrs.localRotation = Quaternion.Euler(0.0F, Time.time * 180.0F, 0.0F);
		
		// Three 1-second sawtooth pulses offset by 0.3 s so head, tail and flame glow in sequence.
		float headEmit = 1.0F - (Time.time % 1.0F);
		float tailEmit = 1.0F - ((Time.time + 0.3F) % 1.0F);
		float flameEmit = 1.0F - ((Time.time + 0.6F) % 1.0F);
		mHeadMat.SetColor("_Tint", new Color(1.0F*headEmit, 0.6F*headEmit, 0.1F*headEmit));
		mTailMat.SetColor("_Tint", new Color(1.0F*tailEmit, 0.6F*tailEmit, 0.1F*tailEmit));
		mFlameMat.SetColor("_Tint", new Color(1.0F*flameEmit, 0.6F*flameEmit, 0.1F*flameEmit));
		
		if (mNormShipDistanceInv > 0.0F) {
			// Brightness 0.2 to 1.0 by proximity plus scaled noise so the beam flickers.
			float emit = mNormShipDistanceInv * 0.8F + 0.2F + mNoise.Interpolation(Time.time * 123.123F, LNoise.eInterpolation.kLinear) * 0.3F;
			mLaserMat.SetColor("_Tint", new Color(0.35F*emit, 0.24F*emit, 0.05F*emit, emit));
			mLaserMat.SetTextureOffset("_EmitTex", new Vector2(Mathf.Repeat(Time.time * 3.1F, 1.0F), 0.0F));
			
			Vector3 start = mTransform.position;
			start.x += mNoise.Interpolation(Time.time * 91.1F, LNoise.eInterpolation.kLinear) * 0.2F;
			start.y += mNoise.Interpolation(Time.time * 92.2F, LNoise.eInterpolation.kLinear) * 0.2F;
			start.z += mNoise.Interpolation(Time.time * 93.3F, LNoise.eInterpolation.kLinear) * 0.2F;
			// Direction from the jittered start to the ship, itself jittered; the beam's X axis is
			// turned onto it.
			Vector3 target = mShipPos - start;
			target.x += mNoise.Interpolation(Time.time * 111.1F, LNoise.eInterpolation.kLinear) * 0.2F;
			target.y += mNoise.Interpolation(Time.time * 122.2F, LNoise.eInterpolation.kLinear) * 0.2F;
			target.z += mNoise.Interpolation(Time.time * 133.3F, LNoise.eInterpolation.kLinear) * 0.2F;
			mLaserTrs.rotation = Quaternion.FromToRotation(Vector3.right, target);
			mLaserTrs.position = start;
			// Length scales with the distance to the ship and width with the beam's brightness.
			mLaserTrs.localScale = new Vector3(100.0F*target.magnitude, 30.0F*emit + 15.0F, 1.0F);
			
			mLaserObj.SetActive(true);
		} else {
			mLaserObj.SetActive(false);
		}
	}
	
	public void Trigger() {
		mTriggered = true;
	}
}
