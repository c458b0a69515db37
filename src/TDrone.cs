/*
 * Flies a drone toward the point set by SetTargetPos and blows it up on arrival. FixedUpdate
 * steers mPosition until it is within 0.3 units of the target, then stops the booster sound,
 * rumbles, and swaps the body and flame for the explosion. On the ticks that follow, it sends a
 * blast radius growing by 4 units per second to every destructible list in LevelBuilder. Update
 * copies the simulated state to the transform, animates the flight or the explosion, and destroys
 * the whole object after cExploDuration seconds. Until SetTargetPos is called, the target is the
 * zero vector.
 */
using UnityEngine;

public class TDrone : MonoBehaviour
{
    private const float cExploDuration = 1.5f;

    /// <summary>
    /// The simulated position; Update copies it to the transform only while the drone is flying, so
    /// the explosion stays where it went off.
    /// </summary>
    Vector3 mPosition;
    Quaternion mRotation;
    Vector3 mTargetPos;
    Vector3 mMotionVector;

    bool mExploTriggered;
    float mExploTime;

    GameObject mGroupObj;
    GameObject mBodyObj;
    GameObject mFlameObj;
    GameObject mExploObj;

    Transform mGroupTrs;
    Transform mBodyTrs;
    Transform mFlameTrs;
    Transform mExploTrs;

    Material mFlameMat;
    Material mExploMat;

    ShipControl mShipControlScript;
    LevelBuilder mLevelBuilderScript;
    LAudioPool mAudioPool;
    GlobalData mGlobalDataScript;
    LAudioPool.sClipID mCLIPID_tDroneExplo = new LAudioPool.sClipID();
    LAudioPool.sClipID mCLIPID_tDroneBooster = new LAudioPool.sClipID();

	// Use this for initialization
	public void Start () 
	{
        mPosition = this.transform.position;
        mMotionVector = Vector3.zero;
        mExploTriggered = false;
        mExploTime = 0.0f;

        mGroupTrs = this.transform;
        mBodyTrs = this.transform.Find("TDroneBody");
        mFlameTrs = this.transform.Find("TDroneFlame");
        mExploTrs = this.transform.Find("TDroneExplo");
        mGroupObj = mGroupTrs.gameObject;
        mBodyObj = mBodyTrs.gameObject;
        mFlameObj = mFlameTrs.gameObject;
        mExploObj = mExploTrs.gameObject;
        mFlameMat = mFlameObj.renderer.material;
        mExploMat = mExploObj.renderer.material;

        mShipControlScript = (ShipControl)GameObject.Find("GameControl").GetComponent("ShipControl");
        mLevelBuilderScript = (LevelBuilder)GameObject.Find("Level").GetComponent("LevelBuilder");
        mAudioPool = (LAudioPool)GameObject.Find("AudioControl").GetComponent("LAudioPool");
        mGlobalDataScript = (GlobalData)GameObject.Find("GlobalData").GetComponent("GlobalData");
        mCLIPID_tDroneExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_tDroneExplo");
        mCLIPID_tDroneBooster.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_tDroneBooster");
        // The booster loop's play ID is kept so the explosion can stop it.
        mCLIPID_tDroneBooster.clipPlayID = mAudioPool.Play(mCLIPID_tDroneBooster);

        mBodyObj.SetActive(true);
        mFlameObj.SetActive(true);
        mExploObj.SetActive(false);
	}
	
    public void FixedUpdate()
    {
        if (!mExploTriggered)
        {
            Vector3 lPosToTarget = mTargetPos - mPosition;
            float lRadiusToTarget = lPosToTarget.magnitude;
            if (lRadiusToTarget > 0.3f)
            {
                // A constant acceleration of 0.008 per tick with 0.85 damping settles at 0.008 /
                // 0.15, so the drone moves about 0.053 units per fixed step.
                mMotionVector += lPosToTarget.normalized * 0.008f;
                mPosition += mMotionVector;
                // Points the drone's local up axis along the direction to the target.
                mRotation = Quaternion.FromToRotation(Vector3.up, lPosToTarget);
                mMotionVector *= 0.85f; //damping
            }
            else  //explode
            {
                this.mAudioPool.StopByClipPlayID(mCLIPID_tDroneBooster.clipPlayID);
                this.mAudioPool.Play(mCLIPID_tDroneExplo);
                this.mShipControlScript.CameraRumble(5.0f);

                if (mGlobalDataScript.aRumble)
                    LVibrate.VibrateSequence(Defines.vibrateTDrone, -1);

                mExploTriggered = true;

                // The rotation is reset so the explosion mesh is drawn unrotated.
                mRotation = Quaternion.identity;
                mExploObj.SetActive(true);
                mBodyObj.SetActive(false);
                mFlameObj.SetActive(false);
            }
        }
        else
        {
            // The radius uses the time before this tick's increment, so the first blast tick has
            // radius 0. It is 3 at 0.75 seconds and 6 at 1.5 seconds, and it keeps growing on any
            // ticks that run before Update's Destroy takes effect.
            float lRef = mExploTime / cExploDuration;
            float lRadius = lRef * 6.0f;

            mExploTime += Time.fixedDeltaTime;

            

            //check destroyable objects to explode
            foreach (HollowRock lScript in mLevelBuilderScript.aHollowRockScripts)
            {
                // Hollow rocks get CheckShield and have no null check, unlike the lists below.
                lScript.CheckShield(mPosition, lRadius);
            }
            foreach (Bolder lScript in mLevelBuilderScript.aBolderScripts)
            {
                if (lScript != null)
                    lScript.CheckImpact(mPosition, lRadius);
            }
            foreach (AncientBolder lScript in mLevelBuilderScript.aAncientBolderScripts)
            {
                if (lScript != null)
                    lScript.CheckImpact(mPosition, lRadius);
            }
            foreach (Stalagtite lScript in mLevelBuilderScript.aStalagtiteScripts)
            {
                if (lScript != null)                  
                    lScript.CheckImpact(mPosition, lRadius);
            }
            foreach (LimpetMine lScript in mLevelBuilderScript.aLimpetMineScripts)
            {
                if (lScript != null)
                    lScript.CheckRangeTDrone(mPosition, lRadius);
            }
            foreach (Vase lScript in mLevelBuilderScript.aVaseScripts)
            {
                if (lScript != null)
                    lScript.CheckImpact(mPosition, lRadius);
            }
            foreach (ProximityMine lScript in mLevelBuilderScript.aProximityMineScripts)
            {
                // Mines, gas plants and spores are also skipped when their game object is
                // inactive; a spore caught in the radius explodes on its next FixedUpdate.
                if (lScript != null && lScript.gameObject.active)
                    lScript.CheckRange(mPosition, lRadius);
            }
            foreach (GasPlant lScript in mLevelBuilderScript.aGasPlantScripts)
            {
                if (lScript != null && lScript.gameObject.active)
                    lScript.CheckRange(mPosition, lRadius, true);
            }
            foreach (Spore lSporeScript in mLevelBuilderScript.aSporeScripts)
            {
                if (lSporeScript != null && lSporeScript.gameObject.active)
                    lSporeScript.CheckRange(mPosition, lRadius);
            }

        }

        

    }

	// Update is called once per frame
    public void Update()
    {
        // Applied every frame, including the identity rotation set when the explosion starts.
        mGroupTrs.rotation = mRotation;

        if (mExploTriggered)
        {
            float lRef = mExploTime / cExploDuration;
            if (lRef < 1.0f)
            {
                // Over cExploDuration the explosion mesh scales from 0 to 24 and its yellow tint
                // fades from 1.5 to 0, while the emission texture scrolls one full cycle per
                // second.
                float lInc = lRef * 24.0f;
                mExploTrs.localScale = new Vector3(lInc, lInc, lInc);
                float lLightness = (1.0f - lRef) * cExploDuration;
                mExploMat.SetColor("_Tint", new Color(lLightness, lLightness, 0.0f, 1.0f));
                mExploMat.SetTextureOffset("_EmitTex", new Vector2(0.0f, Mathf.Repeat(Time.time * 1.0f, 1.0f)));

            }
            else
            {
                Destroy(mGroupObj);
                
            }

        }
        else
        {
            mGroupTrs.position = mPosition;
            // The body spins 180 degrees per second; the flame's y scale saws between 1.0 and 1.8,
            // and its emission between 0.9 and 2.2.
            mBodyTrs.localRotation = Quaternion.Euler(-90.0f, Time.time * 180.0f, 0.0f);
            mFlameTrs.localScale = new Vector3(1.0f, (Time.time * 25.1f) % 0.8f + 1.0f, 1.0f);
            mFlameMat.SetFloat("_EmitFactor", (Time.time * 44.1f) % 1.3f + 0.9f);
        }
    }

    public void SetTargetPos(Vector3 targetPos)
    {
        mTargetPos = targetPos;
    }
}
