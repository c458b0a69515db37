/*
 * Drives a two-armed laser gate through repeating phases: arms folded, arms opening, beam active,
 * arms closing. FixedUpdate takes a phase time from a Trafo's clock, the game clock, or a fixed
 * point in the active phase when aKeepActive is set. From it, FixedUpdate sets mRotation (1
 * folded, 0 open), shows the beam and runs the motor and laser sounds, and Update turns mRotation
 * into arm angles and laser flicker. Trigger and Untrigger, called from LaserBarrierRegion, decide
 * whether the clock advances and whether the beam and motor run.
 */
using System;
using UnityEngine;

public class LaserBarrier : MonoBehaviour
{
	private const float cOpenTime = 1.5F;

	public int aEnergyID;
	public bool aKeepActive;
    public bool aHasEnergy = true;
    public bool aTriggered = true;
	public int aEnergyColorOffset = 0;
	public float aInactiveTime = 1.0F;
	/// <summary>
	/// By default the beam stays on as long as one arm movement takes.
	/// </summary>
	public float aActiveTime = cOpenTime;
	public float aTimeOffset = 0.1F;
	public Trafo aTrafo;

	/// <summary>
	/// One cycle lasts the inactive time plus the active time plus 3 s for two 1.5-s arm movements;
	/// with the defaults that is 1 + 1.5 + 3 = 5.5 s.
	/// </summary>
	private float mAnimTime,mTotalTime;
	private float mRotation;
	private float mTimeCorrect;

	private Color mEnergyColor;
	private float mMotorVolume,mMotorPitchShift;
	private float mLaserVolume,mLaserPitchShift;

	private Vector3 mPos;
	private Transform mTransform;
    private Transform mTransformToggleU,mTransformToggleL;
	private Transform mTransformLaser;
    private Renderer mLaserRnd;
    private Material mLaserMat,mToggleUMat,mToggleLMat;

    private ShipControl mShipControlScript;
    private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_servoMotor1 = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_laserBarrier = new LAudioPool.sClipID();

	public void Start() 
	{
		mTotalTime = aInactiveTime + aActiveTime + 3.0F;
		mAnimTime = aTimeOffset;

		mMotorVolume = 0.0F;
		mMotorPitchShift = 0.0F;
		mLaserVolume = 0.0F;
		mLaserPitchShift = 0.0F;

		mPos = transform.position;

		mTransform = transform;
		mTransformToggleU = mTransform.Find("Upper/ToggleU");
		mTransformToggleL = mTransform.Find("Lower/ToggleL");
		mTransformLaser = mTransform.Find("Lower/Laser");

		mLaserRnd = mTransformLaser.renderer;
		mLaserMat = mLaserRnd.material;
		mToggleUMat = mTransformToggleU.renderer.material;
		mToggleLMat = mTransformToggleL.renderer.material;
 
        mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
        mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_servoMotor1.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_servoMotor1");
        mCLIPID_laserBarrier.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_laserBarrier");

		// Set laser length
		mTransformLaser.localScale = new Vector3(1.0F,Mathf.Abs((mTransformToggleU.position -
			mTransformToggleL.position).magnitude) / 2.9F,1.0F);

        // Find energy color
        int energyOffset = aEnergyID + aEnergyColorOffset;
        if (energyOffset < 0 || energyOffset >= Defines.energyColors.Length)
            mEnergyColor = Defines.defaultEnergyColor;
        else
            mEnergyColor = Defines.energyColors[energyOffset];
    }

	public void FixedUpdate()
	{
        // While untriggered, mAnimTime is not updated, so the barrier holds its current phase;
        // without a Trafo and without energy it also stays still.
        if (aTriggered)
        {
			if (aTrafo != null)
				mAnimTime = aTrafo.GetTrafoTime() + aTimeOffset;
			else if (aHasEnergy)
				mAnimTime = Time.time + aTimeOffset;
        }
        if (!aHasEnergy)
			mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);

		// Restart animation if it has already played through
		float animTime;
		if (aKeepActive)
			animTime = aInactiveTime + cOpenTime + (aActiveTime / 2.0F);
		else
			animTime = mAnimTime % mTotalTime;
		if (animTime < aInactiveTime)
		{
			mLaserRnd.enabled = false;
			// 1 means arms fully folded, 60 degrees each in Update.
			mRotation = 1.0F;
			mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);
			mAudioPool.StopByClipPlayID(mCLIPID_laserBarrier.clipPlayID);
		}
		else if (animTime < aInactiveTime + cOpenTime)
		{
			mLaserRnd.enabled = false;
			// Falls linearly from 1 to 0 over the opening.
			mRotation = 1.0F - ((animTime - aInactiveTime) / cOpenTime);
            if (aHasEnergy && aTriggered)
				mCLIPID_servoMotor1.clipPlayID = mAudioPool.Play(mCLIPID_servoMotor1,
					mMotorVolume,mMotorPitchShift,mPos);
			else
				mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);
			mAudioPool.StopByClipPlayID(mCLIPID_laserBarrier.clipPlayID);
		}
		else if (animTime < aInactiveTime + cOpenTime + aActiveTime)
        {
            mRotation = 0.0F;
			mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);

            // Define laser region
            if (aHasEnergy && aTriggered)
            {
                mLaserRnd.enabled = true;
                Vector3 dist = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition());
                // A ship inside this local box, |x| under 0.4 and |y| up to 2, loses 50 energy
                // every fixed step the beam is on.
                if (Math.Abs(dist.x) < 0.4F && Math.Abs(dist.y) <= 2.0F)
					mShipControlScript.ChangeEnergy(-50);

				mCLIPID_laserBarrier.clipPlayID = mAudioPool.Play(mCLIPID_laserBarrier,
					mLaserVolume,mLaserPitchShift,mPos);
            }
            else
            {
				mAudioPool.StopByClipPlayID(mCLIPID_laserBarrier.clipPlayID);
                mLaserRnd.enabled = false;
            }

            // Fade laser sound at start and finish
			float lrot = Mathf.Sin(((animTime - (aInactiveTime + cOpenTime)) / aActiveTime) * 3.1415927F);
            mLaserVolume = lrot;
            mLaserPitchShift = lrot * 0.1F;
		}
        else
        {
			mLaserRnd.enabled = false;
            // Rises from 0 to 1 over the 1.5-s closing phase, which ends exactly where the cycle
            // wraps.
            mRotation = (animTime - aInactiveTime - cOpenTime - aActiveTime) / cOpenTime;
            if (aHasEnergy && aTriggered)
				mCLIPID_servoMotor1.clipPlayID = mAudioPool.Play(mCLIPID_servoMotor1,
					mMotorVolume,mMotorPitchShift,mPos);
			else
				mAudioPool.StopByClipPlayID(mCLIPID_servoMotor1.clipPlayID);
			mAudioPool.StopByClipPlayID(mCLIPID_laserBarrier.clipPlayID);
        }
        // At mid-movement sin gives 1, for volume 0.9 and pitch shift −0.55; at rest it gives 0.5
        // and −0.6. These values are used by the Play calls on the next step.
        if (aHasEnergy && aTriggered)
        {
            float rot = Mathf.Sin(mRotation * 3.1415927F);
            mMotorVolume = rot * 0.4F + 0.5F;
            mMotorPitchShift = rot * 0.05F - 0.6F;
        }
	}

	public void Update()
	{
        // SmoothStep eases the motion, and the two toggles turn in opposite directions by up to 60
        // degrees.
        float rot = Mathf.SmoothStep(0.0F,1.0F,mRotation) * 60.0F;
        mTransformToggleU.localRotation = Quaternion.Euler(new Vector3(0.0F,0.0F,-rot));
        mTransformToggleL.localRotation = Quaternion.Euler(new Vector3(0.0F,0.0F,rot));

        // Flicker and shine laser
        Color lcol = new Color(1.0F,0.4F,0.1F,0.0F);
        float cliplight = 0.0F;
        if (mLaserRnd.enabled)
        {
            // Beam alpha flickers between 0.5 and 0.7 while visible; it stays 0 otherwise.
            lcol.a = Mathf.Sin(Time.time * 80.0F) * 0.1F + 0.6F;
            cliplight = Mathf.Sin(Time.time * 11.0F) * 0.2F + 1.0F;
        }
        mLaserMat.SetColor("_EmitColor",lcol);
        mLaserMat.SetFloat("_EmitFactor",cliplight);

        // Color lamp accordingly
        Color cLampCol;
        // Toggles show a dimmed energy color when powered and a grey when not.
        if (aHasEnergy)
		{
            cLampCol = new Color(
                mEnergyColor.r * 0.3F,
                mEnergyColor.g * 0.3F,
                mEnergyColor.b * 0.3F);
        }
        else
            cLampCol = new Color(0.1F,0.1F,0.1F);
        mToggleUMat.SetColor("_Tint",cLampCol);
        mToggleLMat.SetColor("_Tint",cLampCol);
    }

	public void Trigger()
	{
		// Only sets the flag; the effect starts in the next FixedUpdate.
		aTriggered = true;
	}

	public void Untrigger()
	{
		aTriggered = false;
	}
}
