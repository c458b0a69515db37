/*
 * Drives a six-armed device through a repeating cycle of closed, opening, open and closing. It
 * spawns one plasma sphere copy per open phase and plays a servo sound while the arms move. Timing
 * comes from a linked Trafo if set; otherwise it comes from game time, and only while powered.
 * FixedUpdate turns the cycle time into mRotation from 0 to 1 and a motor pitch. Update turns that
 * into arm tilt, spin and tint.
 */
using UnityEngine;

public class Discharger : MonoBehaviour
{
	private const float cOpenTime = 1.5f;

	public int aEnergyID;
	public float aTimeOffset = 0.0f;
	public bool aHasEnergy = true;
	public float aInactiveTime = 1.0f;
	public float aActiveTime = 1.5f;
	public int aEnergyColorOffset = 0;
	public Trafo aTrafo = null;
	
	private float mAnimTime;
	private float mTotalTime;
	private float mRotation;
	private bool mPlasmaSphereTriggered = false;
	private UnityEngine.Color mEnergyColor;
	private float mMotorPitchShift;
	private LAudioPool.sClipID mCLIPID_servoMotor1 = new LAudioPool.sClipID();
	
	private Vector3 mPos;
	private GameObject mPlasmaSphereObj;
	private Transform mTransform;
	private Transform mTransformArmA;
	private Transform mTransformArmB;
	private Transform mTransformArmC;
	private Transform mTransformArmD;
	private Transform mTransformArmE;
	private Transform mTransformArmF;
	private Material mArmAMat;
	private Material mArmBMat;
	private Material mArmCMat;
	private Material mArmDMat;
	private Material mArmEMat;
	private Material mArmFMat;
	
	private LAudioPool mAudioPool;

	public void Start()
	{
		// The 3.0 must equal twice cOpenTime, because the closing phase also uses cOpenTime.
		// Defaults give 1 + 1.5 + 3 = 5.5 seconds per cycle.
		mTotalTime = aInactiveTime + aActiveTime + 3.0f;	// 1.5 seconds for opening + 1.5 seconds for closing
		mAnimTime = aTimeOffset;
		mPlasmaSphereTriggered = false;
		mMotorPitchShift = 0.0f;
		
		mPos = transform.position;
		mPlasmaSphereObj = LAUX.FindGameObjectFullPath("/SourceObjects/PlasmaSphere");
		mTransform = transform;
		mTransformArmA = mTransform.Find("DischargerArmA");
		mTransformArmB = mTransform.Find("DischargerArmB");
		mTransformArmC = mTransform.Find("DischargerArmC");
		mTransformArmD = mTransform.Find("DischargerArmD");
		mTransformArmE = mTransform.Find("DischargerArmE");
		mTransformArmF = mTransform.Find("DischargerArmF");
		mArmAMat = mTransformArmA.renderer.material;
		mArmBMat = mTransformArmB.renderer.material;
		mArmCMat = mTransformArmC.renderer.material;
		mArmDMat = mTransformArmD.renderer.material;
		mArmEMat = mTransformArmE.renderer.material;
		mArmFMat = mTransformArmF.renderer.material;
		
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;

		mCLIPID_servoMotor1.clipID = (int)mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_servoMotor1");
		
		// An index outside energyColors falls back to the default colour; aEnergyID 2 with an
		// offset of -3 gives -1 and uses the default.
		int colorOffset = aEnergyID + aEnergyColorOffset;
		if (colorOffset < 0 || colorOffset >= Defines.energyColors.Length)
		{
			mEnergyColor = Defines.defaultEnergyColor;
		}
		else
		{
			mEnergyColor = Defines.energyColors[colorOffset];
		}
	}
	
	public void FixedUpdate()
	{
		if (aTrafo != null)
		{
			mAnimTime = aTrafo.GetTrafoTime() + aTimeOffset;
		}
		else
		{
			// Without a Trafo, an unpowered discharger keeps its old mAnimTime, so it freezes in
			// its current pose.
			if (aHasEnergy) mAnimTime = Time.time + aTimeOffset;
		}

		if (!aHasEnergy)
		{
			mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);
		}
		
		// With defaults, 0–1 s is closed, 1–2.5 s is opening, 2.5–4 s is open and 4–5.5 s is
		// closing; at 1.75 s mRotation is 0.75 / 1.5 = 0.5.
		float time = mAnimTime % mTotalTime;

		if (time < aInactiveTime)
		{
			mRotation = 0.0f;
			mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);
		}
		else if (time < aInactiveTime + cOpenTime)
		{
			mRotation = (time - aInactiveTime) / cOpenTime;
			// Clearing the flag during opening lets the next open phase spawn a new sphere.
			mPlasmaSphereTriggered = false;
			
			if (aHasEnergy)
			{
				// Play is called every step while moving, and the returned id is kept so the stop
				// calls in the other phases can end the sound.
				mCLIPID_servoMotor1.clipPlayID = (int)mAudioPool.Play(mCLIPID_servoMotor1, 1.0f, mMotorPitchShift, mPos);
			}
		}
		else if (time < aInactiveTime + cOpenTime + aActiveTime)
		{
			mRotation = 1.0f;
			
			if (aHasEnergy && !mPlasmaSphereTriggered)
			{
				mPlasmaSphereTriggered = true;

				GameObject mPlasmaSphereObjInstance = Instantiate(mPlasmaSphereObj, mTransform.position + mTransform.rotation * new Vector3(0, 0.4f, 0), mTransform.rotation) as GameObject;
				// The copy is activated explicitly, so it runs even when the template it was
				// cloned from is inactive.
				mPlasmaSphereObjInstance.SetActive(true);
			}
			
			mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);
		}
		else
		{
			mRotation = 1.0f - (time - (aInactiveTime + cOpenTime + aActiveTime)) / cOpenTime;
			
			if (aHasEnergy)
			{
				mCLIPID_servoMotor1.clipPlayID = (int)mAudioPool.Play(mCLIPID_servoMotor1, 1.0f, mMotorPitchShift, mPos);
			}
		}
		
		// Pitch runs from 0 to 0.1 with the arm opening. It is computed after the Play calls, so
		// each step uses the previous step's value.
		mMotorPitchShift = (mRotation) * 0.1f;
	}
	
	public void Update()
	{
		// Arms spin 25 degrees per unit of animation time, spaced 60 degrees apart, and tilt
		// smoothly up to -60 degrees as mRotation goes from 0 to 1.
		float rot = mAnimTime * 25.0f;
		
		mTransformArmA.localRotation = Quaternion.Euler(new Vector3(Mathf.SmoothStep(0.0f, 1.0f, mRotation) * -60.0f, rot, 0.0f));
		mTransformArmB.localRotation = Quaternion.Euler(new Vector3(Mathf.SmoothStep(0.0f, 1.0f, mRotation) * -60.0f, rot + 60.0f, 0.0f));
		mTransformArmC.localRotation = Quaternion.Euler(new Vector3(Mathf.SmoothStep(0.0f, 1.0f, mRotation) * -60.0f, rot + 120.0f, 0.0f));
		mTransformArmD.localRotation = Quaternion.Euler(new Vector3(Mathf.SmoothStep(0.0f, 1.0f, mRotation) * -60.0f, rot + 180.0f, 0.0f));
		mTransformArmE.localRotation = Quaternion.Euler(new Vector3(Mathf.SmoothStep(0.0f, 1.0f, mRotation) * -60.0f, rot + 240.0f, 0.0f));
		mTransformArmF.localRotation = Quaternion.Euler(new Vector3(Mathf.SmoothStep(0.0f, 1.0f, mRotation) * -60.0f, rot + 300.0f, 0.0f));
		
		Color armTint;

		// When powered, arms glow at 30% of the energy colour; unpowered arms are dark grey.
		if (aHasEnergy)
		{
			armTint = new Color(mEnergyColor.r * 0.3f, mEnergyColor.g * 0.3f, mEnergyColor.b * 0.3f);
		}
		else
		{
			armTint = new Color(0.1f, 0.1f, 0.1f);
		}

		mArmAMat.SetColor("_Tint", armTint);
		mArmBMat.SetColor("_Tint", armTint);
		mArmCMat.SetColor("_Tint", armTint);
		mArmDMat.SetColor("_Tint", armTint);
		mArmEMat.SetColor("_Tint", armTint);
		mArmFMat.SetColor("_Tint", armTint);
	}
}
