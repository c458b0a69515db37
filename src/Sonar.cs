/*
 * Sends a repeating sonar ping from the ship. Every aPingDelay seconds FixedUpdate restarts
 * mPingTime and plays the ping. For the first aPingMaxTime seconds of each cycle, a radius grows
 * linearly to mMaxRadius and is passed to every hollow rock's CheckPing. Update draws the same
 * radius as a fading ring, and StartSonar and StopSonar toggle the pinging.
 */
using UnityEngine;

public class Sonar : MonoBehaviour
{
    float mMaxRadius;
    public float aPingDelay = 3.0f;
    public float aPingMaxTime = 1.8f;
    public float aMaxRadius = 3.0f;
    bool mEnabled;
    float mPingTime;

    Transform mRingTrs;
    Material mRingMat;
    Renderer mRingRnd;

    ShipControl mShipControlScript;
    LevelBuilder mLevelBuilderScript;
    GlobalData mGlobalDataScript;
    LAudioPool mAudioPool;
    LAudioPool.sClipID mCLIPID_ping = new LAudioPool.sClipID();

    bool mUpgradeSonarRadius;

	// Use this for initialization
	public void Start () 
	{
        mEnabled = true;
        // Starting past aPingMaxTime keeps the ring hidden at first; the first ping comes when
        // mPingTime reaches aPingDelay, 1.2 seconds in with the defaults.
        mPingTime = aPingMaxTime;

        mRingTrs = GameObject.Find("SonarRing").transform;
        mRingMat = GameObject.Find("SonarRing").renderer.material;
        mRingRnd = GameObject.Find("SonarRing").renderer;

        mShipControlScript = (ShipControl)GameObject.Find("GameControl").GetComponent("ShipControl");
        mLevelBuilderScript = (LevelBuilder)GameObject.Find("Level").GetComponent("LevelBuilder");
        mGlobalDataScript = (GlobalData)GameObject.Find("GlobalData").GetComponent("GlobalData");
        mAudioPool = (LAudioPool)GameObject.Find("AudioControl").GetComponent("LAudioPool");
        mCLIPID_ping.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_ping");
        mUpgradeSonarRadius = mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].khiInstalled;
	}

    public void FixedUpdate()
    {
        if (mEnabled)
        {
            if (mUpgradeSonarRadius)
                mMaxRadius = aMaxRadius + Defines.upgradeSonarRadiusBonus;
            else
                mMaxRadius = aMaxRadius;

            if (mPingTime >= aPingDelay)
            {
                mPingTime = 0.0f;

                mCLIPID_ping.clipPlayID = mAudioPool.Play(mCLIPID_ping);
            }

            if (mPingTime < aPingMaxTime)
            {
                Vector3 lShipPos = mShipControlScript.GetShipPosition();
                // For example, 0.9 seconds into a ping with default values gives 0.9 / 1.8 * 3.0 =
                // 1.5 units without the upgrade.
                float lRadius = mPingTime / aPingMaxTime * mMaxRadius;
                foreach (HollowRock lHollowRockScript in mLevelBuilderScript.aHollowRockScripts)
                {
                    lHollowRockScript.CheckPing(lShipPos, lRadius);
                }     
            }          
        }
        // The clock keeps running while disabled, so after a long stop the next enabled tick pings
        // straight away.
        mPingTime += Time.fixedDeltaTime;
    }

	// Update is called once per frame
    public void Update()
    {
        float lInc = mPingTime / aPingMaxTime;
        if (lInc < 1.0f)
        {
            mRingRnd.enabled = true;
            mRingTrs.localScale = new Vector3(lInc, lInc, lInc) * mMaxRadius;
            // Alpha falls from 0.15 to 0 as the ring reaches full size.
            mRingMat.SetColor("_Tint", new Color(0.9f, 0.8f, 0.7f, (1.0f - lInc) * 0.15f));
        }
        else
            mRingRnd.enabled = false;
    }

    public void StartSonar()
    {
        mEnabled = true;
    }

    public void StopSonar()
    {
        this.mAudioPool.StopByClipPlayID(mCLIPID_ping.clipPlayID);
        mEnabled = false;
    }

    public void Hide()
    {
        // Update turns the renderer back on while a ring is still expanding, so this hides it only
        // outside that window.
        mRingRnd.enabled = false;
    }
}
