/*
 * Controls a temple door that stays capped until a shield check reveals it, then opens only after
 * three switches are activated in a set order. CheckShield moves the door from hidden to found
 * when a reference point falls inside a radius. Switches report to SetSwitchState, which builds
 * mActivationOrder. When the ship is within aActivationRadius, FixedUpdate checks that order
 * against aSwitchTypeOrder once it has three entries; once unlocked, it moves mOpenTime between 0
 * and cOpenTime as the ship arrives and leaves. Update reads mOpenTime, mAnimTime and
 * mActivationOrder to slide the door, spin the crosses and set emissive colors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AncientDoor : MonoBehaviour {

    /// <summary>
    /// Seconds the door takes to slide fully open or fully closed; mOpenTime is clamped to the
    /// range 0 to this value.
    /// </summary>
    private const float cOpenTime = 2.3f;
    public int aDoorID = -1;
    public eState aState;
    public float aActivationRadius = 1.6f;
    public Overlay[] aOverlayList = new Overlay[] { };
	/// <summary>
	/// Index i of aSwitches and aSwitchTypeOrder is one slot; that slot also picks the color and
	/// pulse of cross A, B or C.
	/// </summary>
	public Switch[] aSwitches = new Switch[3];
    /// <summary>
    /// Required sequence of switch type values, compared entry by entry with mActivationOrder.
    /// </summary>
    public int[] aSwitchTypeOrder = new int[3];
    /// <summary>
    /// Switch types in the order SetSwitchState reported them active; cleared after every success
    /// or failure.
    /// </summary>
    private List<int> mActivationOrder = new List<int>();
    /// <summary>
    /// Grows by the fixed timestep on every FixedUpdate in every state; Update uses it only as the
    /// phase of the cross pulsing.
    /// </summary>
    private float mAnimTime;
    /// <summary>
    /// 0 means fully closed and cOpenTime fully open; Update divides by cOpenTime to get the 0..1
    /// animation value.
    /// </summary>
    private float mOpenTime;
    private eDoorAnimState mDoorAnimState;
    private Color mSwitchColorA;
    private Color mSwitchColorB;
    private Color mSwitchColorC;
    private Vector3 mPos;
    private Transform mTransform;
    private Transform mTransformDoor;
    private Transform mTransformCrossA;
    private Transform mTransformCrossB;
    private Transform mTransformCrossC;
    private GameObject mCapObj;
    private GameObject mHollowLObj;
    private GameObject mHollowRObj;
    private Material mDoorMat;
    private Material mCrossAMat;
    private Material mCrossBMat;
    private Material mCrossCMat;
    private LAudioPool.sClipID mCLIPID_hollowRock = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_ancientDoorFalse = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_ancientDoorMove = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_ancientDoorWind = new LAudioPool.sClipID();
    private bool mAppValid;

    //Outside references
    private HUDAncientDoor mHUDAncientDoorScript;
    private GameControl mGameControlScript;
    private LevelBuilder mLevelBuilderScript;
    private ShipControl mShipControlScript;
    private GameHUD mGameHUDScript;
    private LAudioPool mAudioPool;

    /// <summary>
    /// The door only ever moves forward through these states: hidden to found in CheckShield, and
    /// found to unlocked in FixedUpdate.
    /// </summary>
    public enum eState{

        kHidden,//No ancient door found
        kFound,//Found, want to open
        kUnlocked//Door is open
    }

    public enum eDoorAnimState{

        kClosed,
        kOpen,
        kIsOpening,
        kIsClosing
    }

	// Use this for initialization
	public void Start () {

        mAnimTime = 0.0f;
        mOpenTime = 0.0f;

        mDoorAnimState = eDoorAnimState.kClosed;
        
        mTransform = transform;

        mTransformDoor = mTransform.Find("DoorAnim");
        mTransformCrossA = mTransformDoor.Find("CrossA");
        mTransformCrossB = mTransformDoor.Find("CrossB");
        mTransformCrossC = mTransformDoor.Find("CrossC");
        // renderer.material gives this renderer its own material instance, so the SetColor calls
        // in Update tint only this door.
        mDoorMat = mTransformDoor.Find("DoorA").renderer.material;
        mCrossAMat = mTransformCrossA.renderer.material;
        mCrossBMat = mTransformCrossB.renderer.material;
        mCrossCMat = mTransformCrossC.renderer.material;

        // Cached once and used as the sound position, so door sounds stay where the door started.
        mPos = transform.position;

        mCapObj = ((Transform)mTransform.Find("RockCapDoorA")).gameObject;
        mHollowLObj = ((Transform)mTransform.Find("RockGeoDoorL")).gameObject;
        mHollowRObj = ((Transform)mTransform.Find("RockGeoDoorR")).gameObject;

        if(Application.genuineCheckAvailable == false)
            mAppValid = Application.genuine;
        else
            mAppValid = true;

        mHUDAncientDoorScript = GameObject.Find("AncientDoorHUD").GetComponent("HUDAncientDoor") as HUDAncientDoor;
        mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
        mLevelBuilderScript = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
        mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
        mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
        mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_hollowRock.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_hollowRock");
        mCLIPID_ancientDoorFalse.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_ancientDoorFalse");
        mCLIPID_ancientDoorMove.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_ancientDoorMove");
        mCLIPID_ancientDoorWind.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_ancientDoorWind");

        // Restores the visuals for the state the door was given before play. Found and unlocked
        // both remove the cap and show the hollow pieces, but only found arms the switches and
        // shows the door HUD.
        if (aState == eState.kFound) {

            Destroy(mCapObj);
            mHollowLObj.SetActive(true);
            mHollowRObj.SetActive(true);

            aSwitches[0].aIsActive = true;
            aSwitches[1].aIsActive = true;
            aSwitches[2].aIsActive = true;

            mHUDAncientDoorScript.Show(true);
        }
        else if (aState == eState.kUnlocked) {

            Destroy(mCapObj);
            mHollowLObj.SetActive(true);
            mHollowRObj.SetActive(true);
        }
        else if (aState == eState.kHidden) {

            mCapObj.SetActive(true);
            mHollowLObj.SetActive(false);
            mHollowRObj.SetActive(false);
        }

        // Colors are looked up per slot, so cross A always glows in the color of the first
        // required switch type.
        mSwitchColorA = mLevelBuilderScript.GetSwitchColor(aSwitchTypeOrder[0]);
        mSwitchColorB = mLevelBuilderScript.GetSwitchColor(aSwitchTypeOrder[1]);
        mSwitchColorC = mLevelBuilderScript.GetSwitchColor(aSwitchTypeOrder[2]);
	}

    public void FixedUpdate() {

        //Check switch state
        bool shipInRange = false;
        // Vector from the door to the ship; it is used for the range test and as the knockback
        // direction on failure.
        Vector3 halfVec = mShipControlScript.GetShipPosition() - mTransform.position;
        if (halfVec.magnitude <= aActivationRadius) {

            if (aState == eState.kFound) {

                // The order is judged only while the ship is in range, so switches can be hit
                // elsewhere and the result is applied when the ship returns to the door.
                if (mActivationOrder.Count == 3) {

                    // Example: with aSwitchTypeOrder {2,0,1}, activations 2,0,1 unlock the door,
                    // while 0,2,1 take the failure branch.
                    if (mActivationOrder[0] == aSwitchTypeOrder[0] &&
                        mActivationOrder[1] == aSwitchTypeOrder[1] &&
                        mActivationOrder[2] == aSwitchTypeOrder[2] && mAppValid) {

                        //Success
                        aState = eState.kUnlocked;
                        aSwitches[0].Deactivate();
                        aSwitches[1].Deactivate();
                        aSwitches[2].Deactivate();
                        mActivationOrder.Clear();
                        // Reports a point 0.25 units above the door center.
                        mGameControlScript.AddAncientDoor(mTransform.position + new Vector3(0, 0.25f, 0));
                        mHUDAncientDoorScript.Show(false);
                        mGameHUDScript.AddMessage("Temple door unlocked");

                    } else {

                        //Fail
                        mActivationOrder.Clear();
                        // Failure clears the recorded order, so the next attempt starts again from
                        // the first switch.
                        aSwitches[0].Stop();
                        aSwitches[1].Stop();
                        aSwitches[2].Stop();
                        mShipControlScript.AncientDoorKnockback(halfVec);
                        mAudioPool.Play(mCLIPID_ancientDoorFalse);
                        mGameHUDScript.AddMessage("Incorrect switch activation order");
                    }
                }
            }

            // Set whenever the ship is within the radius, whatever the state; the animation below
            // uses it.
            shipInRange = true;
        }

        //Handle animation
        if (aState == eState.kUnlocked) {

            if (mDoorAnimState == eDoorAnimState.kClosed) {

                if (shipInRange) {

                    mDoorAnimState = eDoorAnimState.kIsOpening;
                }
            }

            if (mDoorAnimState == eDoorAnimState.kOpen) {

                if (!shipInRange) {

                    mDoorAnimState = eDoorAnimState.kIsClosing;
                }
            }

            if (mDoorAnimState == eDoorAnimState.kIsOpening) {

                // mOpenTime is exactly 0 only on the first opening step, so the move sound plays
                // once per opening.
                if (mOpenTime == 0)
                    mAudioPool.Play(mCLIPID_ancientDoorMove, mPos);

                // Math.Min makes mOpenTime land exactly on cOpenTime, so the equality test below
                // can succeed even though float steps overshoot.
                mOpenTime = Math.Min(mOpenTime + Time.fixedDeltaTime, cOpenTime);
                if (mOpenTime == cOpenTime) {

                    mDoorAnimState = eDoorAnimState.kOpen;
                }
            }

            if (mDoorAnimState == eDoorAnimState.kIsClosing) {

                if (mOpenTime == cOpenTime)
                    mAudioPool.Play(mCLIPID_ancientDoorMove, mPos);

                // Clamping at 0 works the same way for the closing test and for the sound check at
                // the next opening.
                mOpenTime = Math.Max(mOpenTime - Time.fixedDeltaTime, 0);
                if (mOpenTime == 0) {

                    mDoorAnimState = eDoorAnimState.kClosed;
                }
            }
        }

        // Play is called on every fixed step at the door position, in every state; the returned
        // play id is stored on the clip id.
        mCLIPID_ancientDoorWind.clipPlayID = mAudioPool.Play(mCLIPID_ancientDoorWind, mPos);    
        mAnimTime += Time.fixedDeltaTime;
	}
	
	// Update is called once per frame
	public void Update () {

        //Animation
        float value = mOpenTime / cOpenTime;
        float value2 = Mathf.SmoothStep(0, 1, value);

        //Cross groups processing
        float lightA = 0, lightB = 0, lightC = 0;
        {
            // Only a found door gets a base light of 0.5. In hidden or unlocked states all three
            // stay 0, so the crosses are dark and the pulsing below multiplies zero.
            if (aState == eState.kFound) {

                lightA += 0.5f;
                lightB += 0.5f;
                lightC += 0.5f;
            }

            // Each recorded switch scales its cross light by a sine factor from 0 to 2, which
            // turns the 0.5 base into a 0..1 pulse. The phase offsets 0, 1 and 2 radians keep the
            // crosses out of step. Recorded types that match no slot are ignored.
            foreach (int order in mActivationOrder) {

                if (aSwitchTypeOrder[0] == order) {

                    lightA = ((Mathf.Sin(mAnimTime * 9f) * 0.5f + 0.5f) * lightA) * 2;
                }
                else if (aSwitchTypeOrder[1] == order) {

                    lightB = ((Mathf.Sin(mAnimTime * 9f + 1f) * 0.5f + 0.5f) * lightB) * 2;
                }
                else if (aSwitchTypeOrder[2] == order) {

                    lightC = ((Mathf.Sin(mAnimTime * 9f + 2f) * 0.5f + 0.5f) * lightC) * 2;
                }
            }

            mCrossAMat.SetColor("_Emit", new Color(mSwitchColorA.r * lightA, mSwitchColorA.g * lightA, mSwitchColorA.b * lightA));
            mCrossBMat.SetColor("_Emit", new Color(mSwitchColorB.r * lightB, mSwitchColorB.g * lightB, mSwitchColorB.b * lightB));
            mCrossCMat.SetColor("_Emit", new Color(mSwitchColorC.r * lightC, mSwitchColorC.g * lightC, mSwitchColorC.b * lightC));

            //Hull
            float lightD = 1.0f - value * 0.6f;
            mDoorMat.SetColor("_Tint", new Color(lightD, lightD, lightD, 1));

            // At fully open the door sits 2 units along its local z axis.
            mTransformDoor.localPosition = new Vector3(0, 0, value * 2f);

            // During opening each cross makes one full turn, A and B one way and C the other, from
            // base angles of 22, 44 and 66 degrees.
            mTransformCrossA.localRotation = Quaternion.Euler(0, 0, value2 * -360 + 22);
            mTransformCrossB.localRotation = Quaternion.Euler(0, 0, value2 * -360 + 44);
            mTransformCrossC.localRotation = Quaternion.Euler(0, 0, value2 * 360 + 66);
        }
	}

    /// <summary>
    /// Reveals a hidden door when refPoint lies strictly within radius of its center; calls in any
    /// other state do nothing.
    /// </summary>
    public void CheckShield(Vector3 refPoint, float radius) {

        if(aState == eState.kHidden) {

            if((refPoint - mTransform.position).magnitude < radius) {

                aState = eState.kFound;

                // The smoke spawns one unit along the door's local negative z axis and takes its
                // color from the level light sample at the door.
                GameObject newPE = Instantiate(mGameControlScript.aAncientDoorSmokePT, mTransform.position + mTransform.rotation * new Vector3(0, 0, -1), mTransform.rotation) as GameObject;
                newPE.renderer.material.SetColor("_TintColor", mLevelBuilderScript.GetLightSample(transform.position));

                if (mCapObj != null)
                    Destroy(mCapObj);
                mHollowLObj.SetActive(true);
                mHollowRObj.SetActive(true);

                aSwitches[0].aIsActive = true;
                aSwitches[1].aIsActive = true;
                aSwitches[2].aIsActive = true;

                // Null entries in aOverlayList are skipped.
                foreach (var overlay in aOverlayList) {

                    if (overlay != null) overlay.Trigger();
                }

                mAudioPool.Play(mCLIPID_hollowRock, mPos);
                mHUDAncientDoorScript.Show(true);
            }
        }
    }

    /// <summary>
    /// Activation appends the type. Deactivation removes only its first occurrence, so [1,2] with
    /// type 1 switched off becomes [2].
    /// </summary>
    public void SetSwitchState(bool state, int switchType) {

        if (state)
            mActivationOrder.Add(switchType);
        else
            mActivationOrder.Remove(switchType);
    }
}
