/*
 * Runs a floating depot that unlocks when the ship first comes within range, then drains koronite
 * from the ship into three tanks in turn, closes each tank as it fills and shuts down once all
 * three are full. FixedUpdate moves the depot forward through kNotFound, kClosed, kOpen and kFull.
 * It counts down an access delay, an opening delay and a closing delay for each tank, and pulls at
 * most 8 units per step through ShipControl.WithdrawKoronite. It also eases mBaseRotation and
 * mGatherFade. Update reads these together with mOpenTime and mTankCloseTime to bob the group,
 * tilt the tanks, tint them by fill state and pulse the status light.
 */
using System;
using UnityEngine;

public class KoroniteDepot : MonoBehaviour
{
	/// <summary>
	/// Delay in seconds between discovery and opening; it is counted down in mAccessTime while the
	/// state is kClosed.
	/// </summary>
	private const float cAccessTime = 3.6F;
	/// <summary>
	/// Opening countdown held in mOpenTime; filling starts once it drops below 1.7, which is 1.6 s
	/// after opening began, and Update uses it to swing the tanks out.
	/// </summary>
	private const float cOpenTime = 3.3F;
	/// <summary>
	/// Each tank's closing timer starts at this value, and a timer still equal to it marks a tank
	/// whose close sounds have not played yet.
	/// </summary>
	private const float cCloseTime = 2.5F;

	/// <summary>
	/// Units per tank, so the three tanks hold 3000 in total.
	/// </summary>
	public const int cTankSize = 1000;

	/// <summary>
	/// The state only moves forward: kNotFound until the ship first comes in range, kClosed during
	/// the access delay, kOpen while filling, and kFull after the third tank has closed.
	/// </summary>
	public enum eDepotState
	{
		kNotFound,
		kClosed,
		kOpen,
		kFull
	};

    public float aActivationRadius = 2.5f;
    public bool aShowPointerAlways = false;

    private float mAccessTime;
    private float mOpenTime;
	private eDepotState mDepotState;
	private float mBaseRotation;
    /// <summary>
    /// The ship distance in FixedUpdate is measured against the copy with z scaled by 0.1, not
    /// against the displayed position.
    /// </summary>
    private Vector3 mOrigPos,mOrigPosCompressed;
	private bool mIsWithdrawing;
	/// <summary>
	/// Tanks fill strictly in the order 0, 1, 2, each from 0 up to cTankSize.
	/// </summary>
	private int[] mTankLevel = new int[3]{0,0,0};
	private float[] mTankCloseTime = new float[3];
    /// <summary>
    /// Index of the tank now filling; it reaches 3 in the same step that sets kFull, so later steps
    /// no longer index the arrays with it.
    /// </summary>
    private int mTankFull;
    /// <summary>
    /// Ramps from 0 to 1, rising at 2 per second while withdrawing and falling at 1 per second
    /// otherwise; it sets the withdraw sound's volume and pitch.
    /// </summary>
    private float mGatherFade;
    /// <summary>
    /// -1 means no map marker has been added yet.
    /// </summary>
    private int mMapPointerID;

    private Transform mGroupTrs;
    private Transform mTank1Trs,mTank2Trs,mTank3Trs;
    private Material mBodyMat,mTank1Mat,mTank2Mat,mTank3Mat,mStatusMat;
    private ShipControl mShipControlScript;
    private HUDMap mMapScript;

    private LAudioPool mAudioPool;
    private LAudioPool.sClipID mCLIPID_koroniteDepotAccess = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_koroniteDepotCapacity33 = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_koroniteDepotCapacity66 = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_koroniteDepotLimitReached = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_koroniteDepotShutdown = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_koroniteDepotOpen = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_koroniteDepotClose = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_koroniteDepotEngine = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_koroniteDepotWithdraw = new LAudioPool.sClipID();

    public void Start()
	{
		mAccessTime = cAccessTime;
		mOpenTime = cOpenTime;
		mDepotState = eDepotState.kNotFound;
		mBaseRotation = 0.0F;

        mTankFull = 0;
        mTankLevel[0] = mTankLevel[1] = mTankLevel[2] = 0;
        mTankCloseTime[0] = mTankCloseTime[1] = mTankCloseTime[2] = cCloseTime;

        mGatherFade = 0.0F;
        mMapPointerID = -1;

        // Update overwrites this position every frame, so mOrigPos must be captured here, before
        // any bobbing.
        mGroupTrs = transform;
        mTank1Trs = transform.Find("KoroniteTank1");
        mTank2Trs = transform.Find("KoroniteTank2");
        mTank3Trs = transform.Find("KoroniteTank3");
		mTank1Mat = mTank1Trs.renderer.material;
		mTank2Mat = mTank2Trs.renderer.material;
		mTank3Mat = mTank3Trs.renderer.material;
        mStatusMat = transform.Find("KoroniteDepotStatus").renderer.material;
        mBodyMat = transform.Find("KoroniteDepotBody").renderer.material;
        mOrigPos = mGroupTrs.position;
        mOrigPosCompressed = mOrigPos;
        mOrigPosCompressed.z *= 0.1F;

        mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
        mMapScript = GameObject.Find("Map").GetComponent("HUDMap") as HUDMap;
        mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_koroniteDepotAccess.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
			"voc_koroniteDepotAccess");
        mCLIPID_koroniteDepotCapacity33.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
			"voc_koroniteDepotCapacity33");
        mCLIPID_koroniteDepotCapacity66.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
			"voc_koroniteDepotCapacity66");
        mCLIPID_koroniteDepotLimitReached.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
			"voc_koroniteDepotLimitReached");
        mCLIPID_koroniteDepotShutdown.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
			"voc_koroniteDepotShutdown");
        mCLIPID_koroniteDepotOpen.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
			"sfx_koroniteDepotOpen");
        mCLIPID_koroniteDepotClose.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
			"sfx_koroniteDepotClose");
        mCLIPID_koroniteDepotEngine.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
			"sfx_koroniteDepotEngine");
        mCLIPID_koroniteDepotWithdraw.clipID = mAudioPool.GetClipID(Defines.gameSFXPath +
			"sfx_koroniteDepotWithdraw");

        // With a marker added here, the id is no longer -1, so the discovery branch in FixedUpdate
        // does not add a second one.
        if (aShowPointerAlways)
        {
            mMapPointerID = mMapScript.AddUniversalPointer(transform.position,
                HUDMap.ePointerType.kDepot);
        }
    }

	public void FixedUpdate()
    {
        bool playerNear = false;
        // Measured against the compressed origin, which is the same point the activation radius
        // test below uses.
        Vector3 dist3 = mShipControlScript.GetShipPosition() - mOrigPosCompressed;
		float dist = dist3.magnitude;

		// Ship near enough?
        if (dist <= aActivationRadius)
        {
            playerNear = true;

            // Populate for the first time
            if (mDepotState == eDepotState.kNotFound)
            {
                // Discovery happens once, because this branch only runs while the state is still
                // kNotFound.
                mDepotState = eDepotState.kClosed;
                mAudioPool.Play(mCLIPID_koroniteDepotAccess,mOrigPos);

                // No marker set? Add one
                if (mMapPointerID == -1)
                    mMapPointerID = mMapScript.AddUniversalPointer(transform.position,
                        HUDMap.ePointerType.kDepot);
            }
        }

		// Open only after access-time has elapsed
		if (mDepotState == eDepotState.kClosed)
		{
			// Math.Max clamps the countdown to exactly 0, so the equality test below is reached
			// instead of stepping past zero.
			if (mAccessTime > 0.0F)
				mAccessTime = Math.Max(mAccessTime - Time.fixedDeltaTime,0);

			if (mAccessTime == 0.0F)
			{
                mDepotState = eDepotState.kOpen;
                mAudioPool.Play(mCLIPID_koroniteDepotOpen,mOrigPos);
            }
		}

		// Reset every step and set only when a withdrawal returns units, so the status light in
		// Update stops as soon as the flow stops.
		mIsWithdrawing = false;
		if (mDepotState == eDepotState.kOpen)
		{
            // Wait for the depot to open first
			if (mOpenTime > 0.0F)
                mOpenTime = Math.Max(mOpenTime - Time.fixedDeltaTime,0);

			// With cOpenTime 3.3, filling begins after 3.3 − 1.7 = 1.6 s of opening.
			if (mOpenTime < 1.7F)
			{
                // A tank is full - Close it
				if (mTankCloseTime[mTankFull] > 0.0F && mTankLevel[mTankFull] == cTankSize)
				{
					// A timer still at its start value means this is the first closing step, so
					// the sounds play once per tank: tank 0 plays the capacity66 clip, tank 1
					// capacity33 and tank 2 the limit clip.
					if (mTankCloseTime[mTankFull] == cCloseTime)
					{
                        mAudioPool.Play(mCLIPID_koroniteDepotClose,mOrigPos);

                        switch (mTankFull)
                        {
                        case 0:
                            mAudioPool.Play(mCLIPID_koroniteDepotCapacity66,mOrigPos);
                            break;
                        case 1:
                            mAudioPool.Play(mCLIPID_koroniteDepotCapacity33,mOrigPos);
                            break;
                        case 2:
                            mAudioPool.Play(mCLIPID_koroniteDepotLimitReached,mOrigPos);
                            break;
                        }
                    }

                    // After 2.5 s the timer reaches exactly 0 and the next tank becomes current.
                    mTankCloseTime[mTankFull] = Math.Max(mTankCloseTime[mTankFull] - Time.fixedDeltaTime,0);
					if (mTankCloseTime[mTankFull] == 0.0F)
                        mTankFull++;

                    // All tanks full? Shut down Depot
					if (mTankFull == 3)
					{
						// The marker is removed only here, so a full depot drops off the map.
						mDepotState = eDepotState.kFull;
                        mAudioPool.Play(mCLIPID_koroniteDepotShutdown,mOrigPos);

                        // Remove marker
						mMapScript.RemoveUniversalPointer(mMapPointerID);
					}
				}
                else if (playerNear)
                {
                    // Asks for at most 8 units, or less near capacity: a tank at 996 asks for 4.
                    // Whatever WithdrawKoronite returns is added to the tank.
                    int num = mShipControlScript.WithdrawKoronite(Math.Min(cTankSize - mTankLevel[mTankFull],8));
                    if (num > 0)
                    {
                        mTankLevel[mTankFull] = mTankLevel[mTankFull] + num;
                        mIsWithdrawing = true;
                    }
                }
            }
		}

        // Fades in twice as fast as it fades out.
        if (mIsWithdrawing)
            mGatherFade = Math.Min(mGatherFade + Time.fixedDeltaTime * 2.0F,1.0F);
        else
            mGatherFade = Math.Max(mGatherFade - Time.fixedDeltaTime,0.0F);

        // The withdraw sound is only started or stopped while the ship is within 6 units; further
        // away it is left as it is.
        if (dist < 6.0F)
        {
            // Withdraw sound fades in and out
            if (mGatherFade > 0.0F)
                mCLIPID_koroniteDepotWithdraw.clipPlayID = mAudioPool.Play(mCLIPID_koroniteDepotWithdraw,
                    mGatherFade, mGatherFade * 0.5F,mOrigPos);
            else
                mAudioPool.StopByClipPlayID(mCLIPID_koroniteDepotWithdraw.clipPlayID);
        }

		// The target is measured in thirds of a turn. Tank 1 halfway closed (timer 1.25) gives 1 −
		// 0.5 + 1 = 1.5, which is 180 degrees, and all tanks full gives 3, which is 360.
		float targetRotation = 3.0F;
		if (mTankFull < 3)
			targetRotation = 1.0F - (mTankCloseTime[mTankFull] / cCloseTime) + mTankFull;
		// Each fixed step covers 1% of the remaining gap, so the depot turns smoothly toward the
		// target.
		mBaseRotation = mBaseRotation + (targetRotation * 120.0F - mBaseRotation) * 0.01F;
    }

	public void Update()
    {
        // Two sine waves at unrelated speeds bob the depot around its original position.
        mGroupTrs.position = mOrigPos + new Vector3(Mathf.Sin(Time.time * 0.911F) * 0.17F,
            Mathf.Sin(Time.time * 0.711F) * 0.1F,0.0F);

        mGroupTrs.localRotation = Quaternion.Euler(
            Mathf.Sin(Time.time * 0.31F) * 15.0F,
            Mathf.Sin(Time.time * 0.43F) * 20.0F + mBaseRotation,
            Mathf.Sin(Time.time * 0.911F - 2.3F) * 6.0F);

        // Rises from 0 to 30 degrees as mOpenTime runs down; each tank is scaled by its closing
        // timer, so a closed tank returns to 0, and a half-closed tank on an open depot sits at
        // 15.
        float closingAnim2 = (1.0F - mOpenTime / cOpenTime) * 30.0F;
        float anim1 = closingAnim2 * (mTankCloseTime[0] / cCloseTime);
        float anim2 = closingAnim2 * (mTankCloseTime[1] / cCloseTime);
        float anim3 = closingAnim2 * (mTankCloseTime[2] / cCloseTime);
        mTank1Trs.localRotation = Quaternion.Euler(anim1,0.0F,0.0F);
        // The second and third tanks sit 120 degrees to either side of the first.
        mTank2Trs.localRotation = Quaternion.Euler(anim2,-120.0F,0.0F);
        mTank3Trs.localRotation = Quaternion.Euler(anim3,120.0F,0.0F);

        // Tank colors - Reflect fill-state
        float bright = Mathf.Sin(Time.time * 5.0F) * 0.15F + 0.2F;
        // bright pulses between 0.05 and 0.35; a tank shows green while below capacity and red
        // once full.
        Color cTankColorEmpty = new Color(0.2F * bright,1.0F * bright,0.2F * bright);
        Color cTankColorFull = new Color(1.0F * bright,0.2F * bright,0.2F * bright);

        if (mTankLevel[0] < cTankSize)
            mTank1Mat.SetColor("_Tint",cTankColorEmpty);
        else
            mTank1Mat.SetColor("_Tint",cTankColorFull);
        if (mTankLevel[1] < cTankSize)
            mTank2Mat.SetColor("_Tint",cTankColorEmpty);
        else
            mTank2Mat.SetColor("_Tint",cTankColorFull);
        // The body follows the third tank, so it turns red only when the last tank is full.
        if (mTankLevel[2] < cTankSize)
        {
            mTank3Mat.SetColor("_Tint",cTankColorEmpty);
            mBodyMat.SetColor("_Tint",cTankColorEmpty);
        }
        else
        {
            mTank3Mat.SetColor("_Tint",cTankColorFull);
            mBodyMat.SetColor("_Tint",cTankColorFull);
        }

        // Status-LCD brightness
        Color cStatus = Color.black;
        // The status light is a sawtooth that flashes three times per second, each flash falling
        // from 0.3 to 0.
        if (mIsWithdrawing)
        {
            float b = (1.0F - (Time.time * 3.0F % 1.0F)) * 0.30F;
            cStatus = new Color(1.0F * b,0.8F * b,0.4F * b);
        }
        mStatusMat.SetColor("_Tint",cStatus);

        // Engine sound
        mCLIPID_koroniteDepotEngine.clipPlayID = mAudioPool.Play(mCLIPID_koroniteDepotEngine,mOrigPos);
    }
}
