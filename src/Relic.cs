/*
 * A collectible that plays its looping sound while idle. Once Gather is called it springs toward
 * the ship, shrinks, and destroys itself when the gather animation time has passed. FixedUpdate
 * moves the simulated position and scale, and Update copies them onto the transform and spins the
 * object. GetDistance returns the real distance only while idle and after Start, and 1000
 * otherwise.
 */
using UnityEngine;
using System;	// this is required to run the C# "Math.Max" call

public class Relic : MonoBehaviour
{
    // our constants
    private const float cGatherAnimTime = 2.2f;

    // our internal variables
    private bool mIsGathering;
    private float mTime;
    private Vector3 mPosition;
    private Vector3 mMotionVector;
    private float mScale;
    private Transform mTransform;
    private Material mMaterial;
    private ShipControl mShipControlScript;
    private GameControl mGameControlScript;
    private GameHUD mGameHUDScript;
    private VoiceControl mVoiceControlScript;
    private LAudioPool mAudioPool;
    private LAudioPool.sClipID mCLIPID_relic = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_relicCollect = new LAudioPool.sClipID();

    // Use this for initialization
    public void Start()
    {
        // init variables
        mIsGathering = false;
        mTime = 0.0f;
        mPosition = transform.position;
        mMotionVector = Vector3.zero;
        mScale = 1.0f;

        // get components
        mTransform = transform;
        mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
        mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
        mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
        mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
        mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_relic.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_relic");
        mCLIPID_relicCollect.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_relicCollect");
    }

    // FixedUpdate is called once per physics update
    public void FixedUpdate()
    {
        if (mIsGathering)
        {
            // This is a damped spring. Each step adds 1% of the offset to the ship to the
            // velocity, then scales the velocity by 0.7, so the relic closes in on the moving ship
            // without overshooting far.
            mMotionVector += (mShipControlScript.GetShipPosition() - mPosition) * 0.01f;
            mPosition += mMotionVector;
            mMotionVector *= 0.7f;

            // Scale falls by one per second of physics time and is clamped at zero. It reaches
            // zero after 1 s, well before the 2.2 s animation ends.
            mScale = Math.Max(mScale - Time.fixedDeltaTime, 0.0f);
            mTime += Time.fixedDeltaTime;
        }
        else
        {
            // While idle, Play is called every physics step, and only the latest play ID is kept
            // for Gather to stop.
            mCLIPID_relic.clipPlayID = mAudioPool.Play(mCLIPID_relic, mPosition);
        }
    }

    public void Update()
    {
        // Ratio stays 0 while idle, because mTime only advances during gathering.
        float ratio = mTime / Relic.cGatherAnimTime;

        if (mIsGathering)
        {
            // update position
            mTransform.position = mPosition;
            mTransform.localScale = new Vector3(mScale, mScale, mScale);

            // anim done
            if (ratio > 1.0f)
            {
                // After 2.2 s of gathering, mTime / 2.2 exceeds 1 and the relic removes itself.
                Destroy(gameObject);
            }
        }

        // rotate
        mTransform.localRotation = Quaternion.Euler(0.0f, Time.time * 180.0f, 0.0f);
    }

    public float GetDistance(Vector3 refPoint)
    {
        if (mTransform != null && !mIsGathering)
        {
            return (refPoint - mTransform.position).magnitude;
        }
        else
        {
            return 1000.0f;
        }
    }

    /// <summary>
    /// Gather switches FixedUpdate into the fly-to-ship branch. It also reports this position to
    /// game control and stops the idle sound using the last stored play ID.
    /// </summary>
    public void Gather()
    {
        mIsGathering = true;

        mGameHUDScript.AddMessage("Relic collected");
        mGameControlScript.AddRelic(mTransform.position);
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kRelicCollected, 20, 1.0f, 10.0f, false);
        mAudioPool.StopByClipPlayID(mCLIPID_relic.clipPlayID);
        mAudioPool.Play(mCLIPID_relicCollect);
    }
}
