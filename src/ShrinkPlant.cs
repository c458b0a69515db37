/*
 * Shrinks a plant while the ship is within cSensorRadius of it and regrows it after the ship
 * leaves. Update picks the target state and reshapes the plant each frame from mShrinkFactor,
 * which FixedUpdate moves one unit per second toward 0 or 1, playing a sound as each move starts.
 * mShrinkDelay, counted down in FixedUpdate, holds a new state for a short noise-varied time
 * before it can flip again.
 */
using UnityEngine;
using System;

public class ShrinkPlant : MonoBehaviour
{
    private const float cSensorRadius = 2.5f;
    private const float cShrinkDelay = 1.1f;
    private const float cShrinkDelayRange = 0.3f;
    
    private bool mShrunken;
    private float mShrinkFactor;
    private float mShrinkDelay;
    private Vector3 mPosition;
    private Vector3 mOrigScale;
    private Transform mTransform;
    private ShipControl mShipControlScript;
    LAudioPool mAudioPool;
    LAudioPool.sClipID mCLIPID_shrinkPlant = new LAudioPool.sClipID();

    LNoise mNoise = new LNoise();

	// Use this for initialization
	public void Start () 
	{
        mShrunken = false;
        mShrinkFactor = 1.0f;
        mShrinkDelay = 0.0f;
        // The sensor centre is captured once here, so moving the plant later does not move the
        // point where the ship is detected.
        mPosition = this.transform.position;
        mOrigScale = this.transform.localScale;
        mTransform = this.transform;

        mShipControlScript = (ShipControl)GameObject.Find("GameControl").GetComponent("ShipControl");
        mAudioPool = (LAudioPool)GameObject.Find("AudioControl").GetComponent("LAudioPool");
        mCLIPID_shrinkPlant.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shrinkPlant");
	}
	
    public void FixedUpdate()
    {
        if (mShrunken)
        {
            // The factor is exactly 1 only before a shrink begins, so the sound plays on the first
            // tick of the move; the third argument is 1.5 minus the original x scale, so bigger
            // plants pass a smaller value.
            if (mShrinkFactor == 1.0f)
                mAudioPool.Play(mCLIPID_shrinkPlant, 1.0f, 1.5f-mOrigScale.x, mPosition);

            mShrinkFactor = Math.Max(mShrinkFactor - Time.fixedDeltaTime, 0.0f);
        }
        else
        {
            if (mShrinkFactor == 0.0f)
                mAudioPool.Play(mCLIPID_shrinkPlant, 1.0f, 1.5f - mOrigScale.x, mPosition);

            mShrinkFactor = Math.Min(mShrinkFactor + Time.fixedDeltaTime, 1.0f);
        }
        mShrinkDelay -= Time.fixedDeltaTime;
    }

	// Update is called once per frame
    public void Update()
    {
        bool lShipInRange;
        
        if ((mPosition - mShipControlScript.GetShipPosition()).magnitude < cSensorRadius)
            lShipInRange = true;
        else
            lShipInRange = false;

        //shrink
        if (mShrinkDelay <= 0.0f)
        {
            if (lShipInRange && !mShrunken)
            {
                mShrunken = true;
                // The hold time is cShrinkDelay plus a noise value, seeded from the time and the
                // plant's x position, scaled by cShrinkDelayRange.
                mShrinkDelay = cShrinkDelay + mNoise.RandomNumber((int)((Time.time + mPosition.x) * 123.321f)) * cShrinkDelayRange;
            }
            else if (!lShipInRange && mShrunken)
            {
                mShrunken = false;
                mShrinkDelay = cShrinkDelay + mNoise.RandomNumber((int)((Time.time + mPosition.x) * 123.321f)) * cShrinkDelayRange;
            }
        }

        // Width goes first: lx stays 1 down to a factor of 0.9 and reaches 0.1 at 0.4, while ly
        // stays 1 down to 0.7 and reaches 0.2 at 0.2, because SmoothStep clamps its third argument
        // to 0..1.
        float lx = Mathf.SmoothStep(0.1f, 1.0f, mShrinkFactor * 2.0f - 0.8f);
        float ly = Mathf.SmoothStep(0.2f, 1.0f, mShrinkFactor * 2.0f - 0.4f);
        mTransform.localScale = new Vector3(lx * mOrigScale.x, ly * mOrigScale.y, lx * mOrigScale.z);
    }
}
