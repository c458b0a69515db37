/*
 * Drives a temple door switch. While aIsActive, a shield in range in CheckShield starts a run and
 * tells aAncientDoor that this switch type is on. After aRunTime seconds, FixedUpdate turns it off
 * again and posts a HUD message. A runup value climbs toward cRunupTime while running and drains
 * otherwise, and the motion, light, engine sound and map pointer all follow it, so the switch
 * spins up and winds down smoothly instead of snapping. Stop and Deactivate let other code end the
 * run or disable the switch.
 */
using UnityEngine;
using System;

public class Switch : MonoBehaviour
{
    private const float cRunupTime = 2.0f;
    public bool aIsActive;
    public int aDoorID = -1;
    public float aRunTime = 60.0f;
    public AncientDoor aAncientDoor;     
    public int aSwitchType;
    bool mIsRunning;
    /// <summary>
    /// Seconds of runup, kept between 0 and cRunupTime; dividing it by cRunupTime gives the 0..1
    /// factor used throughout.
    /// </summary>
    float mRunupTime;
    float mRunTime;
    Vector3 mPos;
    /// <summary>
    /// An animation clock advanced at the runup factor's rate, so rotations speed up and slow down
    /// with the runup instead of jumping.
    /// </summary>
    float mAnimTime;
    Transform mTransform;
    Transform mTransformCross;
    Transform mTransformBolt;
    Transform mTransformRingA;
    Transform mTransformRingB;
    Transform mTransformRingC;
    Transform mTransformRingD;
    Transform mTransformRingE;
    Transform mTransformRingF;
    Transform mTransformRingG;
    Transform mTransformRingH;
    Transform mTransformLightElementA;
    Transform mTransformLightElementB;
    Material mCrossMat;
    Material mBoltMat;
    Material mLightAMat;
    Material mLightBMat;
    Light mLight;
    HUDMap mHUDMapScript;
    LevelBuilder mLevelBuilderScript;
    GameHUD mGameHUDScript;
    LAudioPool mAudioPool;
    LAudioPool.sClipID mCLIPID_switchEngine = new LAudioPool.sClipID();
    LAudioPool.sClipID mCLIPID_switchActivate = new LAudioPool.sClipID();
    string mStopMessage;

    // Use this for initialization
    public void Start()
    {
        mIsRunning = false;
        mRunupTime = 0.0f;
        mRunTime = 0.0f;
        mAnimTime = 0.0f;

        mPos = this.transform.position;
        mTransform = this.transform;
        mTransformCross = mTransform.Find("Cross");
        mTransformBolt = mTransform.Find("Bolt");
        mTransformRingA = mTransform.Find("Ring/RingA");
        mTransformRingB = mTransform.Find("Ring/RingB");
        mTransformRingC = mTransform.Find("Ring/RingC");
        mTransformRingD = mTransform.Find("Ring/RingD");
        mTransformRingE = mTransform.Find("Ring/RingE");
        mTransformRingF = mTransform.Find("Ring/RingF");
        mTransformRingG = mTransform.Find("Ring/RingG");
        mTransformRingH = mTransform.Find("Ring/RingH");        
        mTransformLightElementA = mTransform.Find("LightElements/LightElementA");
        mTransformLightElementB = mTransform.Find("LightElements/LightElementB");
        mCrossMat = mTransformCross.renderer.material;
        mBoltMat = mTransformBolt.renderer.material;
        mLightAMat = mTransformLightElementA.renderer.material;
        mLightBMat = mTransformLightElementB.renderer.material;
        mLight = this.mTransform.Find("Light").light;
        mHUDMapScript = (HUDMap)GameObject.Find("Map").GetComponent("HUDMap");
        mLevelBuilderScript = (LevelBuilder)GameObject.Find("Level").GetComponent("LevelBuilder");
        mGameHUDScript = (GameHUD)GameObject.Find("GameControl").GetComponent("GameHUD");
        mAudioPool = (LAudioPool)GameObject.Find("AudioControl").GetComponent("LAudioPool");
        mCLIPID_switchEngine.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_switchEngine");
        mCLIPID_switchActivate.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_switchActivate");


        // Types 0 to 2 get a colour name; any other value leaves mStopMessage null, so the message
        // becomes just the suffix.
        switch (aSwitchType)
        {
            case 0:
                mStopMessage = "Red";
                break;
            case 1:
                mStopMessage = "Yellow";
                break;
            case 2:
                mStopMessage = "Blue";
                break;
        }
        mStopMessage +=  " temple door switch stopped";
    }

    public void FixedUpdate()
    {
        if (aIsActive && mIsRunning)
        {
            // Runup climbs by one unit per second and is capped, so a full spin-up takes 2
            // seconds.
            mRunupTime = Math.Min(mRunupTime + Time.fixedDeltaTime, cRunupTime);
            mRunTime += Time.fixedDeltaTime;

            // The run ends aRunTime seconds after the last CheckShield activation, and the door is
            // told that this switch type is off.
            if (mRunTime >= aRunTime)
            {
                mIsRunning = false;
                aAncientDoor.SetSwitchState(false, aSwitchType);
                mGameHUDScript.AddMessage(mStopMessage);
            }
        }

        // This also runs on the tick the run ends, so winding down from full runup takes 2 seconds
        // after the switch stops or is deactivated.
        if (!aIsActive || !mIsRunning)
            mRunupTime = Math.Max(mRunupTime - Time.fixedDeltaTime, 0.0f);
        
        float lRunupFactor = mRunupTime / cRunupTime;
        mAnimTime += Time.fixedDeltaTime * lRunupFactor;

        // The engine clip is played every tick, with the runup factor as its second argument and a
        // third argument that goes from -0.5 when idle to 0 at full runup.
        mCLIPID_switchEngine.clipPlayID = mAudioPool.Play(mCLIPID_switchEngine,
                                                          lRunupFactor,
                                                         (1.0f-lRunupFactor) * -0.5f, 
                                                          mPos);
    }

    // Update is called once per frame
    public void Update()
    {
        Color lColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);
        bool lShowElements = false;
        float lRunupFactor = mRunupTime / cRunupTime;
        // The eased runup drives all visuals. At 1 second of runup the factor 0.5 gives 0.5, so
        // the cross sits at z -0.075 and the light intensity is 1.
        float lValue = Mathf.SmoothStep(0.0f, 1.0f, lRunupFactor);

        // Inactive switches stay grey and never show their light elements. Active ones take their
        // type's level colour and show the map pointer only while the runup is above zero.
        if (aIsActive)
        {
            lColor = mLevelBuilderScript.GetSwitchColor(aSwitchType);
            if (lRunupFactor > 0.0f)
            {
                lShowElements = true;
                mHUDMapScript.SetSwitchPointer(this.mTransform.position, this.aSwitchType, true);
            }
            else
                mHUDMapScript.SetSwitchPointer(this.mTransform.position, this.aSwitchType, false);
        }


        mTransformCross.localPosition = new Vector3(0.0f, 0.0f, lValue * -0.15f);
        mTransformCross.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, mAnimTime * -50.0f));
        mTransformBolt.localPosition = new Vector3(0.0f, 0.0f, lValue * -0.25f);
        mTransformBolt.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, mAnimTime * -25.0f));

        Vector3 lRingOffsetVector = new Vector3(0.0f, lValue * 0.1f, 0.0f);
        mTransformRingA.localPosition = lRingOffsetVector;
        // The eight rings are pushed outward by up to 0.1 along directions 45 degrees apart;
        // RingE's negated vector is the 180-degree step.
        mTransformRingB.localPosition = Quaternion.Euler(0.0f, 0.0f, -45.0f) * lRingOffsetVector;
        mTransformRingC.localPosition = Quaternion.Euler(0.0f, 0.0f, -90.0f) * lRingOffsetVector;
        mTransformRingD.localPosition = Quaternion.Euler(0.0f, 0.0f, -135.0f) * lRingOffsetVector;
        mTransformRingE.localPosition = -lRingOffsetVector;
        mTransformRingF.localPosition = Quaternion.Euler(0.0f, 0.0f, -225.0f) * lRingOffsetVector;
        mTransformRingG.localPosition = Quaternion.Euler(0.0f, 0.0f, -270.0f) * lRingOffsetVector;
        mTransformRingH.localPosition = Quaternion.Euler(0.0f, 0.0f, -315.0f) * lRingOffsetVector;

        mTransformLightElementA.gameObject.SetActive(lShowElements);
        mTransformLightElementB.gameObject.SetActive(lShowElements);

        // Emission brightness runs from half the colour when idle to the full colour at full
        // runup.
        float lRef = lValue * 0.5f + 0.5f;
        Color lColorEmit = new Color(lColor.r * lRef, lColor.g * lRef, lColor.b * lRef);
        mCrossMat.SetColor("_Emit", lColorEmit);
        mBoltMat.SetColor("_Emit", lColorEmit);
        mLightAMat.SetColor("_EmitColor", lColor);
        mLightAMat.SetFloat("_AlphaFactor", lValue * 0.7f);
        mLightBMat.SetColor("_EmitColor", lColor);
        mLightBMat.SetFloat("_AlphaFactor", lValue * 0.7f);

        mLight.color = lColor;
        mLight.intensity = lValue * 2.0f;
    }

    public void CheckShield(Vector3 refPoint, float radius)
    {
        if (aIsActive && !mIsRunning)
        {
            if ((mTransform.position - refPoint).magnitude < radius)
            {
                mIsRunning = true;
                // Each activation restarts the run timer from zero; the !mIsRunning check means a
                // shield cannot extend a run already in progress.
                mRunTime = 0;
                aAncientDoor.SetSwitchState(true, aSwitchType);
                mAudioPool.Play(mCLIPID_switchActivate, mPos);
            }
        }
    }

    public void Stop()
    {
        // Unlike the timeout in FixedUpdate, this does not call aAncientDoor.SetSwitchState.
        // Update sets the map pointer again each frame while the switch is active and the runup is
        // above zero, so the pointer comes back until the runup drains.
        mIsRunning = false;
        mHUDMapScript.SetSwitchPointer(this.mTransform.position, this.aSwitchType, false);
    }

    public void Deactivate()
    {
        // With aIsActive false the run no longer advances in FixedUpdate, the runup drains, and
        // Update shows the grey colour.
        aIsActive = false;
        mHUDMapScript.SetSwitchPointer(this.mTransform.position, this.aSwitchType, false);
    }
}
