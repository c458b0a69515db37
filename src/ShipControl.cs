/*
 * Runs the player ship each physics tick. FixedUpdate reads touch or controller input into a
 * steering vector and engine power, adds thrust to a per-tick motion vector, applies drag and
 * collision damping, and moves mShipPos. It also eases the camera position and look-ahead target
 * after the ship; Update then places the camera with noise rumble, animates flames and the tank,
 * and draws the map. Ship energy works as health: damage, regeneration and pickups change it, and
 * FixedUpdate turns a negative value into the destruction sequence and game over. Other scripts
 * push collisions and hazards in through the public impact methods, and the rest of the methods
 * rely on the references Start gathers.
 */
using UnityEngine;

public class ShipControl : MonoBehaviour
{
#region * Constant Variables *

    /// <summary>
    /// Reference speed per physics tick for normalising. mShipSpeedNorm, the rock collision factor,
    /// the nav helper weighting and the camera look-ahead all divide by it, so a ship moving 0.0496
    /// units per tick gives a factor of 1. Motion itself is not clamped to this value.
    /// </summary>
    private const float cMaxShipSpeed = 0.0496f;
    /// <summary>
    /// Thrust scale per tick. Steering adds direction × engine power × this value, so full power
    /// adds 0.003 units per tick before drag.
    /// </summary>
    private const float cShipMaxSpeed = 0.003f;
    private const float cShipAccel = 0.1f;
    /// <summary>
    /// Per-tick damping of the motion vector. With no thrust and no collision drag, speed halves in
    /// about 12 ticks (0.943^12 ≈ 0.49).
    /// </summary>
    private const float cShipDrag = 0.943f;
    /// <summary>
    /// RockCollision replaces the motion vector with the collision normal times this value. That is
    /// about twice cMaxShipSpeed, so a hit throws the ship back harder than it can fly.
    /// </summary>
    private const float cShipCollisionKnockback = 0.1f;

    /// <summary>
    /// Camera easing rates. Each step is also multiplied by the current gap, so large gaps close
    /// quickly and small ones slowly.
    /// </summary>
    private const float cCamSpeed = 0.025f;
    private const float cCamSpeedZ = 0.06f;
    private const float cCamTargetSpeed = 0.008f;
    /// <summary>
    /// Camera z moves back by 1.6 for each unit of look-ahead offset length, so the view widens at
    /// speed.
    /// </summary>
    private const float cCamZoom = -1.6f;
    /// <summary>
    /// Look-ahead multiplier on the motion vector. It is blended by smoothstep from 70 at rest down
    /// to 21 at cMaxShipSpeed.
    /// </summary>
    private const float cCamTargetOffset = 70.0f;
    private const float cCamDistance = 13.5f;
    /// <summary>
    /// Upper bound for mCamRumble; CameraRumble adds to it and never lets it exceed 5.
    /// </summary>
    private const float cCamRumbleMax = 5.0f;

    /// <summary>
    /// Joystick radii in units of the joystick's half size. A touch closer than 0.01 gives no
    /// thrust, 0.95 is the divisor for the smoothstep ramp, and a touch up to 2.5 half-sizes from
    /// centre still counts as holding the stick.
    /// </summary>
    private const float cStickMinTouchRadius = 0.01f;
    private const float cStickMaxTouchRadius = 0.95f;
    private const float cStickTouchTolerance = 2.5f;

#endregion

#region * Private Variables *

    // Ship
    private Transform                   mShipTrs;
    private GameObject                  mShipBodyObj;
    private Transform                   mShipBodyTrs;
    private Material                    mShipBodyMat;
    private Transform                   mShipDriveLTrs;
    private Transform                   mShipDriveRTrs;
    private Transform                   mShipFlameLTrs;
    private Transform                   mShipFlameRTrs;
    /// <summary>
    /// Start position index. 0 means aShipStartPos, and n &gt; 0 means aShipStartPosEditor[n - 1];
    /// Start and the W hotkey keep this mapping.
    /// </summary>
    private int                         mShipPosID;
    /// <summary>
    /// The ship position used by physics. FixedUpdate integrates it every tick but copies it to the
    /// transform only while the ship is not immobile.
    /// </summary>
    private Vector3                     mShipPos;
    private Vector3                     mShipRot;
    /// <summary>
    /// Euler angles the body eases toward. Its y accumulates with steering, x is halved each tick,
    /// and z is never set here, so it stays 0.
    /// </summary>
    private Vector3                     mShipTargetRot;
    private Vector3                     mShipDriveLRot;
    private Vector3                     mShipDriveLTargetRot;
    private Vector3                     mShipDriveRRot;
    private Vector3                     mShipDriveRTargetRot;
    /// <summary>
    /// Engine power in 0..1. Each tick it eases 10% toward the steer factor and drops straight to 0
    /// when there is no input.
    /// </summary>
    private float                       mShipEnginePower;
    /// <summary>
    /// Stick deflection in 0..1 from this tick's input. It is reset to 0 at the start of each tick.
    /// </summary>
    private float                       mShipSteerFactor;
    /// <summary>
    /// Ship displacement per physics tick. Thrust, hazard pushes, external forces and knockback all
    /// add to it or replace it.
    /// </summary>
    private Vector3                     mShipMotionVector;
    /// <summary>
    /// Extra damping after a rock hit. It is set to 0.5 on impact and decays by 0.4 per second back
    /// to 0.
    /// </summary>
    private float                       mShipCollisionDrag;
    /// <summary>
    /// Health and fuel. Gains are capped at Defines.energyGatherMax, and a negative value makes
    /// FixedUpdate destroy the ship.
    /// </summary>
    private float                       mShipEnergy;
    /// <summary>
    /// Smoothed 0..1 engine level. It drives the engine sound and the flame size, and it eases
    /// toward half the engine power.
    /// </summary>
    private float                       mShipEngineSoundFactor;
    /// <summary>
    /// Time of the last damaging rock hit. Rock damage and effects are limited to one every 0.35 s.
    /// </summary>
    private float                       mShipLastCollisionTime;
    private float                       mShipSpeed;
    private float                       mShipSpeedNorm;
    /// <summary>
    /// While true, ChangeEnergy ignores negative values.
    /// </summary>
    private bool                        mShipProtected;
    /// <summary>
    /// While true, the transform, body tilt and drive animation are frozen and most pickups are not
    /// gathered, but mShipPos still integrates.
    /// </summary>
    private bool                        mShipImmobile;
    private Material                    mFlameLMat;
    private Material                    mFlameRMat;
    private Material                    mTankMat;

    // Ship explosion
    private bool                        mShipDestroyed;
    /// <summary>
    /// Seconds since destruction. A value of 0 marks the first destroyed tick, which triggers the
    /// explosion once.
    /// </summary>
    private float                       mShipDestroyedTime;

    // User controls
    public  Color                       aShipLightColor = new Color(1.0f, 0.8f, 0.6f);
    private bool                        mEnableNavigationControl;
    private bool                        mEnableShieldControl;
    private bool                        mEnableTDroneControl;

    /// <summary>
    /// Whether the stick was held on the previous tick; its falling edge plays the control-release
    /// sound.
    /// </summary>
    private bool                        mStickDownPrev;
    /// <summary>
    /// Whether the shield was held on the current or last tick. It blocks the drone button and
    /// doubles the shield button's hit radius.
    /// </summary>
    private bool                        mActionButtonDownPrev;
    private int                         mTDroneCount;
    private GameObject                  mTDroneObj;
    /// <summary>
    /// State of the drone-button hold sequence (see eTDroneButtonMode).
    /// </summary>
    private eTDroneButtonMode           mTDroneButtonDownPrev;
    /// <summary>
    /// Seconds spent in the current drone-button state. Event thresholds are crossed against this
    /// value.
    /// </summary>
    private float                       mTDroneButtonTime;
    /// <summary>
    /// Drone cooldown in seconds. It counts down every tick, and a launch needs it to be at or
    /// below zero.
    /// </summary>
    private float                       mTDroneButtonCD;
    /// <summary>
    /// Set each tick while the drone input is held, from the closest unobstructed target found.
    /// </summary>
    private bool                        mTDroneTargetInRange;
    private GameObject                  mTDroneMarkerObj;
    private Transform                   mTDroneMarkerTrs;
    private Material                    mTDroneMarkerMat;

    // Shield
    private float                       mTravelDistance;
    /// <summary>
    /// Shield load range that ship energy from 0 to 100 is mapped onto.
    /// </summary>
    public float                        aShieldLoadMin = 0.2f;
    public float                        aShieldLoadMax = 0.9f;
    /// <summary>
    /// Screen flash intensity. It is multiplied by mFlashFalloff every tick and capped at
    /// aFlashMax.
    /// </summary>
    private float                       mFlash;
    public float                        aFlashMax = 100.0f;
    private float                       mFlashFalloff;
    
    // Some more
    private float                       mDarkRegionFactor;

    // Camera
    private GameObject                  mCamObj;
    private Transform                   mCamTrs;
    private Camera                      mCam;
    private Transform                   mCamTargetTrs;
    /// <summary>
    /// Eased camera position. Update adds rumble to it before writing the camera transform.
    /// </summary>
    private Vector3                     mCamPos;
    /// <summary>
    /// Eased look-ahead offset for the camera target, built from the motion vector.
    /// </summary>
    private Vector3                     mCamTargetOffset;
    private float                       mCamRumble;

    // Crystal targeting
    private Crystal                     mCurrentCrystalScript;
    /// <summary>
    /// Amount requested from a crystal per tick. It includes the gather-speed upgrade bonus when
    /// that upgrade is installed.
    /// </summary>
    private int                         mCrystalGatherAmount;
    private int                         mCrystalRedResource;
    private int                         mCrystalYellowResource;
    private int                         mCrystalBlueResource;

    // Koronite
    private Koronite                    mCurrentKoroniteScript;
    private int                         mKoroniteGatherAmount;
    private int                         mKoroniteResource;
    /// <summary>
    /// Koronite collected from the current deposit that has not been reported yet. It is flushed to
    /// GameControl when the ship moves to another deposit or leaves.
    /// </summary>
    private int                         mKoroniteCollector;

    // Energy
    private EnergyPlant                 mCurrentEnergyPlantScript;
    private float                       mEnergyGatherAmount;

    // Fossils
    private int                         mFossilResource;

    // Map
    private int                         mDifficultyLevel;
    /// <summary>
    /// Frame counter; fog of war is drawn on every 10th frame.
    /// </summary>
    private int                         mMapCounter;

    // Script pointer
    private Sonar                       mSonarScript;
    private Shield                      mShieldScript;
    private GameHUD                     mGameHUDScript;
    private VoiceControl                mVoiceControlScript;
    private Explosion                   mExplosionScript;
    private LevelBuilder                mLevelBuilderScript;
    private GameControl                 mGameControlScript;
    private GlobalData                  mGlobalDataScript;
    private HUDMap                      mMapScript;
    private LAudioPool                  mAudioPool;
    private GameCam                     mGameCam;

    /// <summary>
    /// Play handles for pooled clips. For the warning signal, a clipPlayID of -1 means it is not
    /// playing.
    /// </summary>
    private LAudioPool.sClipID          mCLIPID_engine = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_signal1 = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_engineFalseStart = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_controlRelease = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_shipExplosion = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_noTDrone = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_tDroneCancel = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_tDroneCDOver = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_tDroneLaunch = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_tDroneRelease = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_gatherCrystal = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_gatherKoronite = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_gatherEnergy = new LAudioPool.sClipID();
    private LAudioPool.sClipID          mCLIPID_energyLoad = new LAudioPool.sClipID();
    /// <summary>
    /// Alternative impact clips. PlayImpact picks one by noise.
    /// </summary>
    private System.Collections.Generic.List<LAudioPool.sClipID>
                                        mCLIPID_highImpact = new System.Collections.Generic.List<LAudioPool.sClipID>();
    private System.Collections.Generic.List<LAudioPool.sClipID>
                                        mCLIPID_lowImpact = new System.Collections.Generic.List<LAudioPool.sClipID>();
    
    /// <summary>
    /// Source of smooth noise for the wobble animations and of time-seeded pseudo-random values.
    /// </summary>
    private LNoise                      mNoise = new LNoise();

    private bool                        mUpgradeShieldLoading;
    private bool                        mUpgradeGatherSpeed;
    private bool                        mUpgradeEnergyRegen;

    /// <summary>
    /// On-screen control sizes in pixels before HUD scaling, computed once in Start.
    /// </summary>
    private int                         mJoystickSize;
    private int                         mActionButtonSize;
    private int                         mDroneButtonSize;

    private bool                        mAppValid;

#endregion

    // Init
   public void Start()
   {
        // Get all ship components
        mShipTrs            = GameObject.Find("Ship").transform;
        mShipBodyObj        = GameObject.Find("Spacecraft");
        mShipBodyTrs        = mShipBodyObj.transform;
        // The body tint uses the shared material, so SetShipColor affects every renderer that
        // shares it. The flame and tank materials below are per-renderer instances.
        mShipBodyMat        = mShipBodyTrs.Find("Body").renderer.sharedMaterial;
        mShipDriveLTrs      = GameObject.Find("EngineL").transform;
        mShipDriveRTrs      = GameObject.Find("EngineR").transform;
        mShipFlameLTrs      = GameObject.Find("FlameL").transform;
        mShipFlameRTrs      = GameObject.Find("FlameR").transform;

        // Init variables
        mShipEnginePower        = 0.0f;
        mShipMotionVector       = Vector3.zero;
        mShipCollisionDrag      = 0.0f;
        // The ship starts with full energy.
        mShipEnergy             = Defines.energyGatherMax;
        mShipEngineSoundFactor  = 0.0f;
        mShipLastCollisionTime  = 0.0f;
        mShipProtected          = false;
        mShipImmobile           = false;
        mFlameLMat              = GameObject.Find("FlameL").renderer.material;
        mFlameRMat              = GameObject.Find("FlameR").renderer.material;
        mTankMat                = GameObject.Find("Tank").renderer.material;
        mShipDestroyed          = false;
        mShipDestroyedTime      = 0.0f;
        mEnableNavigationControl= false;
        mEnableShieldControl    = false;
        mEnableTDroneControl    = false;
        mStickDownPrev          = false;
        mTDroneButtonDownPrev   = eTDroneButtonMode.kUp;
        mTDroneButtonTime       = 0.0f;
        // The drone button starts on the pickup cooldown, so a drone cannot launch in the first
        // moments.
        mTDroneButtonCD         = Defines.tDroneGatherButtonCD;
        // The marker and the drone template are found by full path; the template is cloned on each
        // launch.
        mTDroneMarkerObj        = LAUX.FindGameObjectFullPath("/SourceObjects/TDroneMarker");
        mTDroneMarkerTrs        = mTDroneMarkerObj.transform;
        mTDroneMarkerMat        = mTDroneMarkerObj.renderer.material;
        mTDroneObj              = LAUX.FindGameObjectFullPath("/SourceObjects/TDrone");
        mTravelDistance         = 0.0f;
        mFlash                  = 0.0f;
        // Default flash decay of 10% per tick; Flash can change it.
        mFlashFalloff           = 0.9f;
        mDarkRegionFactor       = 0.0f;

        // Camera
        mCamObj                 = GameObject.Find("ShipCamera");
        mCamTrs                 = mCamObj.transform;
        mCam                    = mCamObj.camera;
        mCamTargetTrs           = GameObject.Find("ShipCamTarget").transform;
        mCamRumble              = 0.0f;

        // Crystal
        mCurrentCrystalScript   = null;
        mCrystalRedResource     = 0;
        mCrystalYellowResource  = 0;
        mCrystalBlueResource    = 0;

        // Koronite
        mCurrentKoroniteScript  = null;
        mKoroniteResource       = 0;
        mKoroniteCollector      = 0;

        // Map
        mMapCounter             = 0;

        // App valid
        if (!Application.genuineCheckAvailable)
        {
            mAppValid           = Application.genuine;
        }
        else
        {
            mAppValid           = true;
        }

        // Get all components
        mSonarScript            = GameObject.Find("SonarRing").GetComponent("Sonar") as Sonar;
        mShieldScript           = GameObject.Find("EnergyShield").GetComponent("Shield") as Shield;
        mGameHUDScript          = GetComponent("GameHUD") as GameHUD;
        mVoiceControlScript     = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
        mExplosionScript        = GameObject.Find("Ship").GetComponent("Explosion") as Explosion;
        mLevelBuilderScript     = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
        mGameControlScript      = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
        mGlobalDataScript       = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
        mMapScript              = GameObject.Find("Map").GetComponent("HUDMap") as HUDMap;
        mAudioPool              = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mGameCam                = GameObject.Find("Camera").GetComponent("GameCam") as GameCam;

        // Audio
        mCLIPID_engine.clipID           = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_engine");
        mCLIPID_signal1.clipID          = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_signal1");
        mCLIPID_engineFalseStart.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_engineFalseStart");
        mCLIPID_controlRelease.clipID   = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_controlRelease");
        mCLIPID_shipExplosion.clipID    = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shipExplosion");
        mCLIPID_noTDrone.clipID         = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_noTDrone");
        mCLIPID_tDroneCancel.clipID     = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_tDroneCancel");
        mCLIPID_tDroneCDOver.clipID     = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_tDroneCDOver");
        mCLIPID_tDroneLaunch.clipID     = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_tDroneLaunch");
        mCLIPID_tDroneRelease.clipID    = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_tDroneRelease");
        mCLIPID_gatherCrystal.clipID    = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_gatherCrystal");
        mCLIPID_gatherKoronite.clipID   = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_gatherCrystal");
        mCLIPID_gatherEnergy.clipID     = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_gatherEnergy");
        mCLIPID_energyLoad.clipID       = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_energyLoad");

        mCLIPID_highImpact.Add(new LAudioPool.sClipID(mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shipImpactHigh1")));
        mCLIPID_highImpact.Add(new LAudioPool.sClipID(mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shipImpactHigh2")));

        mCLIPID_lowImpact.Add(new LAudioPool.sClipID(mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shipImpactLow1")));
        mCLIPID_lowImpact.Add(new LAudioPool.sClipID(mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shipImpactLow2")));
        mCLIPID_lowImpact.Add(new LAudioPool.sClipID(mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shipImpactLow3")));

        // Get difficulty level
        mDifficultyLevel        = (int)mGlobalDataScript.aDifficultyLevel;

        // Get start position
        if (mLevelBuilderScript.aUseEditorStartPos && mLevelBuilderScript.aShipStartPosEditor.Length > 0
         && mLevelBuilderScript.aShipStartPosEditor[0] != null)
        {
            mShipPosID  = 1;
            mShipPos    = mLevelBuilderScript.aShipStartPosEditor[0].position;
        }
        else
        {
            mShipPosID = 0;
            mShipPos = mLevelBuilderScript.aShipStartPos.position;
        }
        // The camera starts directly over the ship at its rest distance, so there is no easing
        // sweep on the first frame.
        mCamPos     = new Vector3(mShipPos.x, mShipPos.y, -cCamDistance);

        // Upgrades
        mUpgradeShieldLoading   = mGlobalDataScript.aDifficultyData[mDifficultyLevel].rahInstalled;
        mUpgradeGatherSpeed     = mGlobalDataScript.aDifficultyData[mDifficultyLevel].sethInstalled;
        mUpgradeEnergyRegen     = mGlobalDataScript.aDifficultyData[mDifficultyLevel].ziInstalled;

        mCrystalGatherAmount    = Defines.crystalGatherAmount;
        mKoroniteGatherAmount   = Defines.koroniteGatherAmount;
        mEnergyGatherAmount     = Defines.energyGatherAmount;

        // The gather-speed upgrade adds a flat bonus to the crystal and Koronite amounts but
        // multiplies the energy amount.
        if (mUpgradeGatherSpeed)
        {
            mCrystalGatherAmount    += Defines.upgradeCrystalGatherSpeedBonus;
            mKoroniteGatherAmount   += Defines.upgradeKoroniteGatherSpeedBonus;
            mEnergyGatherAmount     *= Defines.upgradeEnergyGatherSpeedBonus;
        }

        // Start color
        mShipBodyMat.SetColor("_Tint", Color.white);

        // Render queue
        mTDroneMarkerMat.renderQueue = 3010;

        // Hud size
        mJoystickSize    = (int)(Defines.joystickSize * mGlobalDataScript.aControlScale);
        mActionButtonSize= (int)(Defines.actionButtonSize * mGlobalDataScript.aControlScale);
        mDroneButtonSize = (int)(Defines.droneButtonSize * mGlobalDataScript.aControlScale);

        // Detach mine target marker from ship
        mTDroneMarkerTrs.parent = null;

        // Controller check
        LController.eModel controllerModel = LController.GetControllerModel();
        switch (controllerModel)
        {
            case LController.eModel.MogaPro:     mGlobalDataScript.aControllerMogaPro = true;      break;
            case LController.eModel.MogaPocket:  mGlobalDataScript.aControllerMogaPocket = true;   break;
            case LController.eModel.MogaHID:     mGlobalDataScript.aControllerMogaHID = true;      break;
            case LController.eModel.PS3:         mGlobalDataScript.aControllerPS3 = true;          break;
            default: break;
        }

   }

   // Game logic part 1
   public void FixedUpdate()
   {
        // Control
        Vector3 steerVector = Vector3.zero;

        // Motion stays in the z = 0 plane.
        mShipPos.z = 0.0f;

        // Get ship position on screen
        Vector3 shipScreenPos = mCam.WorldToViewportPoint(mShipTrs.localPosition);
        bool sonarState = true;

        // Check ship energy
        if (mShipEnergy < 0 && !mShipDestroyed)
        {
            mShipEnergy = 0.0f;
            mShipDestroyed = true;
            mAudioPool.StopByClipPlayID(mCLIPID_engine.clipPlayID);
            mAudioPool.StopByClipPlayID(mCLIPID_signal1.clipPlayID);
            mAudioPool.StopByClipPlayID(mCLIPID_engineFalseStart.clipPlayID);
            mSonarScript.StopSonar();
            StopCrystalGathering();
            StopKoroniteGathering();
            StopEnergyGathering();
            StopCableGathering();

            LVibrate.VibrateSequence(Defines.vibrateShipDestroyed, -1);
        }

        // UPDATE PART ---------------------------------------------------------
        if (!mShipDestroyed)
        {
            // Energy plant gather
            GatherEnergyPlant();

            // Cable gather
            GatherCable();

            // Energy regen check
            ChangeEnergy(0);

            // Danger zone
            if (mShipEnergy < 14.5f)
            {
                if (mCLIPID_signal1.clipPlayID == -1)
                {
                    // Sonar not showing?
                    mCLIPID_signal1.clipPlayID = mAudioPool.Play(mCLIPID_signal1);
                }

                if (mShipEnergy < 12.0f)
                {
                    // Below 12 energy, an engine false start plays only on ticks where the
                    // time-seeded random value exceeds 0.995.
                    if (mNoise.RandomNumber((int)(Time.time * 432.1f)) > 0.995f)
                        mAudioPool.Play(mCLIPID_engineFalseStart);
                }
            }
            else
            {
                if (mCLIPID_signal1.clipPlayID != -1)
                {
                    // Sonar is showing?
                    mAudioPool.StopByClipPlayID(mCLIPID_signal1.clipPlayID);
                    mCLIPID_signal1.clipPlayID = -1;
                }
            }

            // User control
            bool actionButtonDown = false;
            bool droneButtonDown = false;
            bool pauseButtonDown = false;
            bool stickDown = false;
            // Thrust only comes from this tick's input: if nothing sets the steer factor below,
            // the engine power drops to 0.
            mShipSteerFactor = 0.0f;
            System.Collections.Generic.List<Vector3> touchClicks = new System.Collections.Generic.List<Vector3>();
            LClick.GetClicks(ref touchClicks);
            // Touch controls are used when no controller is connected or the controller option is
            // off.
            if (!LController.mControllerConnected || !mGlobalDataScript.aController)
            {
                // Touch control
                for (int touchIndex = 0; touchIndex < touchClicks.Count; touchIndex++)
                {
                    // Check if the shield button is pressed
                    if (mEnableShieldControl && CheckActionButton(touchClicks[touchIndex], !mGlobalDataScript.aLeftHanded))
                    {
                        touchClicks.RemoveAt(touchIndex);
                        actionButtonDown = true;
                        break;
                    }

                    // Check if the drone button is pressed
                    if (mEnableTDroneControl && CheckDroneButton(touchClicks[touchIndex], !mGlobalDataScript.aLeftHanded))
                    {
                        touchClicks.RemoveAt(touchIndex);
                        droneButtonDown = true;
                        break;
                    }

                    // Check if the pause button is pressed
                    pauseButtonDown = CheckPauseButton(touchClicks[touchIndex]);
                }

                // The remaining touches are tried in order; the assignment stores CheckSteering's
                // result and the first accepted touch stops the search. Each call sets the steer
                // factor and the HUD knob, so a rejected touch resets them before the next one is
                // tried.
                if (mEnableNavigationControl && touchClicks.Count > 0)
                {
                    // Check if a touch input effect the joystick
                    foreach (Vector3 input in touchClicks)
                    {
                        if (stickDown = CheckSteering(out steerVector, input, shipScreenPos)) break;
                    }
                }
                else
                {
                    // Reset joystick
                    mGameHUDScript.SetJoystickPos(Vector2.zero);
                }
            }
            else
            {
                // Controller control
                if (mEnableShieldControl && LController.mButtonA.KeyDown())
                {
                    actionButtonDown = true;
                }
                if (mEnableTDroneControl && LController.mButtonB.KeyDown())
                {
                    droneButtonDown = true;
                }

                pauseButtonDown = (LController.mButtonSelect.KeyDown() || LController.mButtonStart.KeyDown());

                if (mEnableNavigationControl)
                {
                    // Get controller vector
                    steerVector = LController.GetPadVector();
                    if (steerVector == Vector3.zero) steerVector = LController.GetStickLeft();

                    mShipSteerFactor = Mathf.Clamp01(steerVector.magnitude);
                    steerVector.Normalize();
                    ApplyExternalForce(steerVector * mShipEnginePower * cShipMaxSpeed);
                }
            }

            // Keyboard custom version: shield bypasses drone
            if (mEnableShieldControl && (actionButtonDown || Input.GetKey(KeyCode.Space)) && mTDroneButtonDownPrev == eTDroneButtonMode.kUp)
            {
                float shieldLoad = LAUX.Remap(mShipEnergy, 0.0f, 100.0f, aShieldLoadMin, aShieldLoadMax);
                if (mUpgradeShieldLoading) shieldLoad *= Defines.upgradeShieldLoadingBonus;
                mShieldScript.LoadShield(shieldLoad);

                // This is set before the drone check below runs, so holding the shield blocks the
                // drone on the same tick.
                mActionButtonDownPrev = true;
            }
            else
            {
                mShieldScript.ReleaseShield();
                mActionButtonDownPrev = false;
            }

            // Check stick releasing (for sound)
            if (mStickDownPrev && !stickDown) mAudioPool.Play(mCLIPID_controlRelease);
            mStickDownPrev = stickDown;

            // Engine
            if (mShipSteerFactor > 0.0f)
            {
                mShipEnginePower += (mShipSteerFactor - mShipEnginePower) * cShipAccel;
            }
            else
            {
                mShipEnginePower = 0.0f;
            }

            // Handle pause
            mGameControlScript.SetGamePauseButton(pauseButtonDown);

            // TDrone button check
            if (mEnableTDroneControl && (droneButtonDown || Input.GetKey(KeyCode.T)) && !mActionButtonDownPrev)
            {
                // Target-able objects are ...
                // (1) Limpet mines
                // (2) Proximity mines
                // (3) Gas plants
                // (4) Spores

                float closestDistance = 10000.0f;
                Vector3 closestTargetPos = Vector3.zero;

                // Check if there is a proper target!
                foreach (LimpetMine fLimpetMineScript in mLevelBuilderScript.aLimpetMineScripts)
                {
                    if (fLimpetMineScript != null)
                    {
                        CheckTDroneTarget
                        (
                            fLimpetMineScript.GetPosition(),
                            ref closestDistance,
                            ref closestTargetPos
                        );
                    }
                }

                foreach (ProximityMine fProximityMineScript in mLevelBuilderScript.aProximityMineScripts)
                {
                    if (fProximityMineScript != null)
                    {
                        CheckTDroneTarget
                        (
                            fProximityMineScript.GetPosition(),
                            ref closestDistance,
                            ref closestTargetPos
                        );
                    }
                }

                foreach (GasPlant fGasPlantScript in mLevelBuilderScript.aGasPlantScripts)
                {
                    if (fGasPlantScript != null)
                    {
                        CheckTDroneTarget
                        (
                            fGasPlantScript.GetPosition(),
                            ref closestDistance,
                            ref closestTargetPos
                        );
                    }
                }

                foreach (Spore fSporeScript in mLevelBuilderScript.aSporeScripts)
                {
                    if (!fSporeScript.IsNull())
                    {
                        CheckTDroneTarget
                        (
                            fSporeScript.GetPosition(),
                            ref closestDistance,
                            ref closestTargetPos
                        );
                    }
                }

                // Distance check
                if (closestDistance <= Defines.tDroneTargetDistance)
                {
                    mTDroneTargetInRange = true;
                }
                else
                {
                    mTDroneTargetInRange = false;
                }

                // Start TDrone logic
                if (mTDroneButtonDownPrev == eTDroneButtonMode.kUp)
                {
                    if (mTDroneCount > 0 && mTDroneButtonCD <= 0.0f && mTDroneTargetInRange)
                    {
                        mAudioPool.Play(mCLIPID_tDroneRelease);
                        mTDroneButtonDownPrev = eTDroneButtonMode.kReleasingDrone;
                    }
                    else
                    {
                        mAudioPool.Play(mCLIPID_noTDrone);
                        mTDroneButtonDownPrev = eTDroneButtonMode.kDown;
                    }

                    // reset time
                    mTDroneButtonTime = 0.0f;
                }
                else if (mTDroneButtonDownPrev == eTDroneButtonMode.kReleasingDrone)
                {
                    float previousTime = mTDroneButtonTime;
                    mTDroneButtonTime += Time.fixedDeltaTime;
                    // Losing the target drops the state to kDown, so a launch needs the button
                    // released and pressed again.
                    if (mTDroneTargetInRange == false)
                    {
                        // Target lost

                        mVoiceControlScript.Play(VoiceControl.eAudioClips.kTargetLost, 31, 0.3f, 1.0f, false);
                        mAudioPool.StopByClipID(mCLIPID_tDroneLaunch.clipID);
                        mTDroneButtonDownPrev = eTDroneButtonMode.kDown;
                        mTDroneMarkerObj.SetActive(false);
                    }
                    else
                    {
                        // 0.6 seconds hanging
                        if (previousTime < 0.6f && mTDroneButtonTime >= 0.6f)
                        {
                            mTDroneMarkerObj.SetActive(true);
                            mVoiceControlScript.Play(VoiceControl.eAudioClips.kTargetLocked, 30, 0.0f, 1.0f, false);
                        }
                        // launch
                        else if (previousTime < 1.2f && mTDroneButtonTime >= 1.2f)
                        {
                            mAudioPool.Play(mCLIPID_tDroneLaunch);
                        }
                        // Drone espawn
                        else if (previousTime < 3.7f && mTDroneButtonTime >= 3.7f)
                        {
                            // After the spawn the state drops to kDown so that holding longer does
                            // not launch a second drone. The cooldown becomes at least the release
                            // cooldown, one drone is used, and the clone flies toward the target
                            // found on this tick.
                            mTDroneButtonDownPrev = eTDroneButtonMode.kDown;
                            mTDroneButtonCD = Mathf.Max(mTDroneButtonCD, Defines.tDroneReleaseButtonCD);
                            mTDroneMarkerObj.SetActive(false);
                            mTDroneCount--;       
                            GameObject obj = Instantiate(mTDroneObj, mShipPos, Quaternion.identity) as GameObject;
                            obj.SetActive(true);
                            TDrone droneScript = obj.GetComponent("TDrone") as TDrone;
                            droneScript.SetTargetPos(closestTargetPos);

                            mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statTDronesUsed++;
                        }

                        // Adjust target marker
                        float targetScale = Mathf.Sin(Time.time * 5.0f) * 0.5f + 6.0f;
                        float blink = 1.0f - (Time.time * 7.0f % 1.0f);
                        float colorBlink = blink * 0.18f + 0.2f;
                        mTDroneMarkerTrs.position = new Vector3(closestTargetPos.x, closestTargetPos.y, closestTargetPos.z);
                        mTDroneMarkerTrs.localRotation = Quaternion.Euler(0.0f, 0.0f, Time.time * -70.0f);
                        mTDroneMarkerTrs.localScale = new Vector3(targetScale, targetScale, targetScale);
                        mTDroneMarkerMat.SetColor("_Tint", 
                            new Color(1.0f * colorBlink, 0.8f * colorBlink, 0.3f * colorBlink, blink));
                    }
                }
                else
                {
                    // Okay, if the player can't release the drone due to CD or no drone available...
                    float previousTime = mTDroneButtonTime;
                    mTDroneButtonTime += Time.fixedDeltaTime;
                    if (previousTime < 1.5f && mTDroneButtonTime >= 1.5f)
                    {
                        if (mTDroneCount == 0)
                        {
                            mVoiceControlScript.Play(VoiceControl.eAudioClips.kNoTDroneEquipped, 30, 0.0f, 1.0f, false);
                        }
                        else if (!mTDroneTargetInRange)
                        {
                            mVoiceControlScript.Play(VoiceControl.eAudioClips.kNoTargetInRange, 30, 0.0f, 1.0f, false);
                        }
                    }
                }
            }
            else
            {
                // Releasing mid-sequence plays the cancel sound and hides the marker. The cancel
                // voice plays only after at least 1 s held; earlier releases just stop all voices.
                // The launch sound is stopped and a 1 s cooldown is set.
                if (mTDroneButtonDownPrev == eTDroneButtonMode.kReleasingDrone)
                {
                    mAudioPool.Play(mCLIPID_tDroneCancel);
                    mTDroneMarkerObj.SetActive(false);
                    if (mTDroneButtonTime >= 1.0f)
                    {
                        mVoiceControlScript.Play(VoiceControl.eAudioClips.kCancelled, 31, 0.3f, 1.0f, false);
                    }
                    else
                    {
                        mVoiceControlScript.StopAll();
                    }
                    mAudioPool.StopByClipID(mCLIPID_tDroneLaunch.clipID);
                    mTDroneButtonCD = 1.0f;
                }

                // Reset values
                mTDroneButtonDownPrev = eTDroneButtonMode.kUp;
            }

            // Check TDrone CD sound
            float beforeCD = mTDroneButtonCD;
            mTDroneButtonCD = Mathf.Max(mTDroneButtonCD - Time.fixedDeltaTime, 0.0f);
            if (beforeCD > 0 && mTDroneButtonCD <= 0.0f) mAudioPool.Play(mCLIPID_tDroneCDOver);

            // Gather crystals
            GatherCrystals();

            // Gather Koronite
            GatherKoronite();

            // Gather Fossil
            GatherFossil();

            // Gather Master Fossil
            GatherMasterFossil();

            // Gather Artifact
            GatherArtifact();

            // Gather Alien Discs
            GatherAlienDisc();

            // Gather Relic
            GatherRelic();

            // Gather TDrone boxes
            GatherTDroneBox();

            // energy regeneration
            float energyRegen = Defines.energyRegen[mDifficultyLevel];
            if (mUpgradeEnergyRegen)
            {
                energyRegen *= Defines.upgradeEnergyRegenBonus;
            }
            ChangeEnergy(energyRegen);
        }

        // BUT...
        // if the ship has been destroyed!
        else
        {
            // Destroyed path. The first tick (time still 0) plays the explosion, flash and sound,
            // hides the body and sonar. Later ticks silence voices, stop the sonar and disable
            // pause. Once more than 2 s have passed, GameOver(false) is called on each tick.
            if (mShipDestroyedTime == 0.0f)
            {
                mExplosionScript.Explode(mShipPos);
                Flash(150.0f, 0.92f);
                mAudioPool.Play(mCLIPID_shipExplosion);
                mShipBodyObj.SetActiveRecursively(false);
                mSonarScript.Hide();
            }
            else
            {
                mVoiceControlScript.StopAll();
                sonarState = false;
                mGameControlScript.DisablePause();
            }

            if (mShipDestroyedTime > 2.0f)
            {
                mGameControlScript.GameOver(false);
            }

            mShipDestroyedTime += Time.fixedDeltaTime;
        }

        // Navhelper
        Vector3 navNormalVector = Vector3.zero;
        // The nav helper casts one ray per tick in a direction that turns 111° per tick (Time.time
        // / fixedDeltaTime is roughly the tick count), plus the opposite ray. A forward hit pushes
        // away from the wall, scaled by closeness: a hit at half the helper distance adds half the
        // offset.
        if (mGlobalDataScript.aNavHelper)
        {
            RaycastHit hit;
            Vector3 helperRayDir = Quaternion.Euler(0.0f, 0.0f, Time.time / Time.fixedDeltaTime * 111.0f % 360.0f) * Vector3.up;
            if (Physics.Raycast(mShipPos, helperRayDir, out hit, Defines.navHelperDistance, 512))
            {
                if (hit.distance < Defines.navHelperDistance)
                {
                    navNormalVector = mShipPos - hit.point;
                    navNormalVector *= 1.0f - hit.distance / Defines.navHelperDistance;
                }
            }
            // The backward ray only contributes for hits nearer than 1 unit.
            if (Physics.Raycast(mShipPos, -helperRayDir, out hit, Defines.navHelperDistance, 512))
            {
                if (hit.distance < 1.0f)
                {
                    navNormalVector += (mShipPos - hit.point) * (1.0f - hit.distance / Defines.navHelperDistance);
                }
            }

            // The push bends only the heading. The motion is renormalised to its previous speed,
            // and the push is weighted 0.7 at rest rising to 1.0 at cMaxShipSpeed.
            float speed = mShipMotionVector.magnitude;
            mShipMotionVector += navNormalVector * Defines.navHelperStrength * (speed / cMaxShipSpeed * 0.3f + 0.7f);
            mShipMotionVector.Normalize();
            mShipMotionVector *= speed;
        }

        // Playground Check
        if (!mAppValid)
        {
            mShipMotionVector.y -= 0.000003f * Time.time;
        }

        // Both dampings multiply: right after a rock hit (collision drag 0.5) the motion keeps
        // 0.943 × 0.5 ≈ 0.47 of itself per tick.
        mShipMotionVector   *= cShipDrag * (1.0f - mShipCollisionDrag); // Kill motion
        mShipPos            += mShipMotionVector;

        // Update ship speed
        mShipSpeed      = mShipMotionVector.magnitude;
        mShipSpeedNorm  = mShipSpeed / cMaxShipSpeed;

        // Cool collision drag down
        mShipCollisionDrag = Mathf.Max(mShipCollisionDrag - Time.fixedDeltaTime * 0.4f, 0.0f);

        // Ship animation and shit
        if (!mShipImmobile)
        {            
            // Travel distance update
            float travelDistance = (mShipTrs.transform.localPosition - mShipPos).magnitude * 10.0f;
            // Sanity check
            if (travelDistance > 0.0f && travelDistance < 2.0f)
            {
                mTravelDistance += travelDistance * 0.000621371f;
            }

            // Update ship pos
            mShipTrs.transform.localPosition = mShipPos;
            
            // Update ship rot (tilt and rot degree)
            mShipTargetRot.y = LAUX.Limit(mShipTargetRot.y - steerVector.x * mShipSteerFactor * 6.0f, -90.0f, 90.0f);
            mShipTargetRot.x = LAUX.Limit(mShipTargetRot.x - steerVector.x * mShipSteerFactor * 10.0f, -20.0f, 20.0f);
            mShipTargetRot.x *= 0.5f;
            float prevShipRotY = mShipRot.y;
            mShipRot.x += (mShipTargetRot.x - mShipRot.x) * 0.08f +
                          mNoise.Interpolation(Time.time * 0.721f, LNoise.eInterpolation.kSmooth) * 0.2f;
            mShipRot.y += (mShipTargetRot.y - mShipRot.y) * 0.03f +
                          mNoise.Interpolation(Time.time * 0.641f, LNoise.eInterpolation.kSmooth) * 0.4f;
            mShipRot.z += (mShipTargetRot.z - mShipRot.z) * 0.03f +
                          mNoise.Interpolation(Time.time * 0.831f, LNoise.eInterpolation.kSmooth) * 0.2f;

            // After this, prevShipRotY holds this tick's yaw change (old minus new), which tilts
            // the two drives in opposite directions while turning.
            prevShipRotY -= mShipRot.y;

            mShipBodyTrs.localRotation = Quaternion.AngleAxis(mShipRot.z, Vector3.right) * 
                                         Quaternion.AngleAxis(mShipRot.x, Vector3.forward) * 
                                         Quaternion.AngleAxis(mShipRot.y, Vector3.up);

            // Update drive rot
            mShipDriveLTargetRot.x = mNoise.Interpolation(Time.time * 0.513f, LNoise.eInterpolation.kSmooth) * 6.0f - prevShipRotY * 10.0f - Mathf.Abs(mShipSteerFactor * steerVector.x) * 50.0f;
            mShipDriveLTargetRot.z = mNoise.Interpolation(Time.time * 0.623f, LNoise.eInterpolation.kSmooth) * 8.0f;
            mShipDriveRTargetRot.x = mNoise.Interpolation(Time.time * 0.533f + 0.5f, LNoise.eInterpolation.kSmooth) * 6.0f + prevShipRotY * 10.0f - Mathf.Abs(mShipSteerFactor * steerVector.x) * 50.0f;

            // The drives ease 10% per tick toward their targets.
            mShipDriveLRot += (mShipDriveLTargetRot - mShipDriveLRot) * 0.1f;
            mShipDriveRRot += (mShipDriveRTargetRot - mShipDriveRRot) * 0.1f;

            mShipDriveLTrs.localRotation = Quaternion.AngleAxis(mShipDriveLRot.z, Vector3.forward) * Quaternion.AngleAxis(-mShipDriveLRot.x, Vector3.left);
            mShipDriveRTrs.localRotation = Quaternion.AngleAxis(-mShipDriveLRot.z, Vector3.forward) * Quaternion.AngleAxis(-mShipDriveRRot.x, Vector3.left);
        }

        // Update engine sound
        mShipEngineSoundFactor = LAUX.Limit01(mShipEngineSoundFactor + ((mShipEnginePower * 0.5f) - mShipEngineSoundFactor) * 0.1f);
        mCLIPID_engine.clipPlayID = mAudioPool.Play(mCLIPID_engine, mShipEngineSoundFactor * 0.15f + 0.05f, mShipEngineSoundFactor * 0.7f - 0.4f, (shipScreenPos.x - 0.5f) * 3.0f);

        // Update listener position for audio pool
        mAudioPool.SetListenerPosition(mShipPos);

        // Camera
        Vector3 camTargetOffsetFixed    = mShipMotionVector * Mathf.SmoothStep(cCamTargetOffset, cCamTargetOffset * 0.3f, mShipMotionVector.magnitude / cMaxShipSpeed);
        float camTargetSpeedFactor      = (mCamTargetOffset - camTargetOffsetFixed).magnitude;
        mCamTargetOffset.x              += (camTargetOffsetFixed.x - mCamTargetOffset.x) * cCamTargetSpeed * camTargetSpeedFactor;
        mCamTargetOffset.y              += (camTargetOffsetFixed.y - mCamTargetOffset.y) * cCamTargetSpeed * camTargetSpeedFactor;
        mCamTargetOffset.z              += (camTargetOffsetFixed.z - mCamTargetOffset.z) * cCamTargetSpeed * camTargetSpeedFactor;

        // The camera pulls back with the offset length: an offset of 1 puts its z at -13.5 - 1.6 =
        // -15.1. x and y ease at 0.025 and z at 0.06, each times the gap length.
        Vector3 camPosFixed             = new Vector3(mShipPos.x, mShipPos.y, -cCamDistance + cCamZoom * mCamTargetOffset.magnitude);
        float camSpeedFactor            = (mCamPos - camPosFixed).magnitude;
        mCamPos.x                       += (camPosFixed.x - mCamPos.x) * cCamSpeed * camSpeedFactor;
        mCamPos.y                       += (camPosFixed.y - mCamPos.y) * cCamSpeed * camSpeedFactor;
        mCamPos.z                       += (camPosFixed.z - mCamPos.z) * cCamSpeedZ * camSpeedFactor;

        // After destruction the sonar is stopped every tick; otherwise StartSonar is called every
        // tick.
        if (sonarState)
        {
            mSonarScript.StartSonar();
        }
        else
        {
            mSonarScript.StopSonar();
        }

        // Cam rumble down
        mCamRumble *= 0.96f;

        // Flash down
        mFlash *= mFlashFalloff;

        // Begin acceleration
        if (mGameCam.mTotalCamRendered)
        {
            mLevelBuilderScript.SetAccelVoxel(mShipPos);
        }
   }

    // Game logic part 2
    public void Update()
    {
        // Make camera target bumpy (like electric shock)
        Vector3 rumbleVector;

        // A slow noise wobble is always applied to the camera. Fast shake is added only while the
        // rumble is above 0.01, and it reaches 5 × 0.15 = 0.75 at the rumble cap.
        rumbleVector.x = mNoise.Interpolation(Time.time * 0.421f, LNoise.eInterpolation.kSmooth) * 0.65f;
        rumbleVector.y = mNoise.Interpolation(Time.time * 0.472f + 123.3f, LNoise.eInterpolation.kSmooth) * 0.65f;
        rumbleVector.z = mNoise.Interpolation(Time.time * 0.513f + 234.6f, LNoise.eInterpolation.kSmooth) * 0.22f;

        Vector3 rumbleVecNoisy;
        if (mCamRumble > cStickMinTouchRadius)
        {
            rumbleVecNoisy.x = mNoise.Interpolation(Time.time * 55.333f, LNoise.eInterpolation.kLinear) * mCamRumble * 0.15f;
            rumbleVecNoisy.y = mNoise.Interpolation(Time.time * 56.666f, LNoise.eInterpolation.kLinear) * mCamRumble * 0.15f;
            rumbleVecNoisy.z = mNoise.Interpolation(Time.time * 57.999f, LNoise.eInterpolation.kLinear) * mCamRumble * 0.15f;
        }
        else
        {
            rumbleVecNoisy = Vector3.zero;
        }

        // Create low gravity feel when darkness is reached
        if (mDarkRegionFactor > 0.0f)
        {
            rumbleVector.z += mNoise.Interpolation(Time.time * 27.999f, LNoise.eInterpolation.kLinear) * mDarkRegionFactor * 0.3f;
        }

        // Set target/cam position / rot
        Vector3 target_offset = new Vector3(0.0f, -0.5f, 0.0f);
        mCamTargetTrs.localPosition = mCamTargetOffset + rumbleVecNoisy + target_offset;
        mCamTrs.localPosition = mCamPos + rumbleVector + rumbleVecNoisy * 1.5f + target_offset;
        mCamTrs.LookAt(mCamTargetTrs, new Vector3(mNoise.Interpolation(Time.time * 0.634f, LNoise.eInterpolation.kSmooth) * 0.01f, 1.0f, 0.0f));

        // Flash ship lamps
        if (!mShipDestroyed)
        {
            // Animate exhaust flames
            float flameLScale = (mShipEngineSoundFactor * 0.35f + 0.75f) + mNoise.Interpolation(Time.time * 23.331f, LNoise.eInterpolation.kLinear) * 0.08f;
            float flameRScale = (mShipEngineSoundFactor * 0.35f + 0.75f) + mNoise.Interpolation(Time.time * 23.731f + 33.5f, LNoise.eInterpolation.kLinear) * 0.08f;
            mShipFlameLTrs.localScale = new Vector3(1.0f, flameLScale, 1.0f);
            mShipFlameRTrs.localScale = new Vector3(1.0f, flameRScale, 1.0f);

            // Flame color
            Color flameCol = Color.Lerp(new Color(0, 0.5f, 1.0f), new Color(1.0f, 0.5f, 0.0f), mShipSteerFactor);
            mFlameLMat.SetColor("_EmitColor", flameCol);
            mFlameRMat.SetColor("_EmitColor", flameCol);
            mFlameLMat.SetFloat("_EmitFactor", flameLScale * 2.0f - 0.3f);
            mFlameRMat.SetFloat("_EmitFactor", flameRScale * 2.0f - 0.3f);

            // Blink ship tank color
            float tankCol = Mathf.Sin(Time.time * 4.0f) * 0.4f + 0.5f;
            Color tankColFinal = new Color(tankCol * 0.5f, tankCol, tankCol);
            mTankMat.SetColor("_EmitColor", tankColFinal);

            // Update ship pointer on the map
            mMapScript.SetShipPointer(mShipPos);

            // Update map occasionally
            if (Defines.devCreateMap)
            {
                Vector3 shipScanVector = Quaternion.Euler(0.0f, 0.0f, Time.time * 431.3f) * Vector3.up;
                RaycastHit hit;
                if (Physics.Raycast(mShipPos, shipScanVector, out hit, 10.0f, 512))
                {
                    if (hit.distance <= 8.0f && hit.transform.tag != "Door")
                    {
                        mMapScript.DrawMap(hit.point, HUDMap.eType.kRock, Mathf.SmoothStep(0.0f, 1.0f, 1.0f - hit.distance / 10.0f));
                    }
                }
            }
            else
            {
                // Otherwise fog of war is revealed around the ship every 10th frame. The counter
                // only advances in this mode.
                if (mMapCounter % 10 == 0)
                {
                    mMapScript.DrawFOW(mShipPos);
                }
                mMapCounter++;
            }
        }
        else
        {
            // Make exhaust flames disappear
            mShipFlameLTrs.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            mShipFlameRTrs.localScale = new Vector3(0.0f, 0.0f, 0.0f);

            // Make tank color disappear
            mTankMat.SetColor("_EmitColor", new Color(0.0f, 0.0f, 0.0f));
        }

        // Check cheat keys
        if (Defines.devHotkeys && (Input.GetKeyDown(KeyCode.E) || LController.mButtonL1.KeyTriggered()))
        {
            // Refills energy to 100.
            mShipEnergy = 100.0f;
        }
        if (Defines.devHotkeys && Input.GetKeyDown(KeyCode.X))
        {
            // Sets energy to -100, so the next FixedUpdate runs the destruction sequence.
            mShipEnergy = -100.0f;
        }
        if (Defines.devHotkeys && (Input.GetKeyDown(KeyCode.W) || LController.mButtonR1.KeyTriggered()))
        {
            // Should be disabled in production version
            if (mLevelBuilderScript.aShipStartPosEditor.Length > 0)
            {
                // Cycles start positions. With two editor slots the IDs go 0, 1, 2, 0: 0 uses
                // aShipStartPos and n uses slot n - 1. The camera snaps to the new position and
                // motion is cleared. Only slot 0 is checked for null before a slot is used.
                mShipPosID = (mShipPosID + 1) % (mLevelBuilderScript.aShipStartPosEditor.Length + 1);

                if (mShipPosID == 0)
                {
                    mShipPos    = mLevelBuilderScript.aShipStartPos.position;
                    mCamPos     = new Vector3(mShipPos.x, mShipPos.y, -cCamDistance);
                    mShipMotionVector = Vector3.zero;
                }
                else if (mLevelBuilderScript.aShipStartPosEditor[0] != null)
                {
                    mShipPos    = mLevelBuilderScript.aShipStartPosEditor[mShipPosID - 1].position;
                    mCamPos     = new Vector3(mShipPos.x, mShipPos.y, -cCamDistance);
                    mShipMotionVector = Vector3.zero;
                }
            }
        }
    }

    // Utility /////////////////////////////////////////////////////////////////

    public void SetShipColor(Color color)
    {
        // Writes the tint to the shared body material taken in Start.
        mShipBodyMat.SetColor("_Tint", color);
    }

    /// <summary>
    /// See mShipImmobile; input and physics keep running while the ship is immobile.
    /// </summary>
    public void SetImmobility(bool state)
    {
        mShipImmobile = state;
    }

    /// <summary>
    /// Compares distance in the XY plane only (the Vector2 casts drop z). A target replaces the
    /// current best when it is inside the drone range, nearer than the best so far, and the ray
    /// toward it meets nothing on mask 512 within that distance. For example, mines at 3 and 5
    /// units both in range: the first sets the best to 3 and the second is rejected.
    /// </summary>
    private void CheckTDroneTarget(Vector3 targetPos, ref float closestDistance, ref Vector3 closestTargetPos)
    {
        // Calculate distance between objects
        float distance = ((Vector2)targetPos - (Vector2)mShipPos).magnitude;

        // Check target distance
        if (distance < Defines.tDroneTargetDistance && distance < closestDistance)
        {
            // Check if the target is blocked by some object
            RaycastHit hit;
            if (!Physics.Raycast(mShipPos, targetPos - mShipPos, out hit, distance, 512) || hit.distance > distance)
            {
                closestDistance     = distance;
                closestTargetPos    = targetPos;
            }
        }
    }

    /// <summary>
    /// Returns the normalised speed (1 at cMaxShipSpeed) together with the physics position.
    /// </summary>
    public void GetShipPosSpeed(out float shipSpeed, out Vector3 shipPos)
    {
        shipSpeed   = mShipSpeedNorm;
        shipPos     = mShipPos;
    }
    
    // Energy gather ///////////////////////////////////////////////////////////
    
    public float GetEnergy()
    {
        // Can be briefly negative on the tick before FixedUpdate handles destruction.
        return mShipEnergy;
    }

    // Fossil gather ///////////////////////////////////////////////////////////

    public int GetFossils()
    {
        return mFossilResource;
    }

    // Crystallite gather //////////////////////////////////////////////////////

    public int GetCrystalRed(out int maximumValue)
    {
        // Each crystal getter also returns the shared per-colour cap.
        maximumValue = Defines.crystalGatherMax;
        return mCrystalRedResource;
    }

    public int GetCrystalYellow(out int maximumValue)
    {
        maximumValue = Defines.crystalGatherMax;
        return mCrystalYellowResource;
    }

    public int GetCrystalBlue(out int maximumValue)
    {
        maximumValue = Defines.crystalGatherMax;
        return mCrystalBlueResource;
    }

    public int GetKoronite(out int maximumValue)
    {
        maximumValue = Defines.koroniteGatherMax;
        return mKoroniteResource;
    }

    /// <summary>
    /// Takes no more than the ship holds: holding 7 and asking for 10 returns 7 and leaves 0.
    /// </summary>
    public int WithdrawKoronite(int withdrawAmount)
    {
        int actualWithdrawAmount = System.Math.Min(mKoroniteResource, withdrawAmount);

        mKoroniteResource -= actualWithdrawAmount;

        return actualWithdrawAmount;
    }

    /// <summary>
    /// Converts a touch pixel position into joystick units, relative to a joystick centred half its
    /// size in from the screen edges, and moved to the far side when left-handed. At distance r,
    /// below 0.01 the stick counts as held with no thrust; up to 1 the factor is smoothstep((r -
    /// 0.01) / 0.95), about 0.52 at r = 0.5. Between 1 and 2.5 the factor is full, and beyond that
    /// the touch is rejected.
    /// </summary>
    private bool CheckSteering(out Vector3 steerVector, Vector3 inputPos, Vector3 shipScreenPos)
    {
        bool returnValue = true;

        // Joystick
        float hudScale = LAUX.GetHUDScale(480);
        float joystickSize = mJoystickSize * hudScale;
        float joystickHalfSize = joystickSize / 2.0f;

        Vector2 finalJoystickPos = Vector2.zero;
        float flipOffset = 0;
        if (mGlobalDataScript.aLeftHanded)
        {
            flipOffset = Screen.width - joystickSize;
        }

        inputPos.x = (inputPos.x - joystickHalfSize - flipOffset) / joystickHalfSize;
        inputPos.y = (inputPos.y - joystickHalfSize) / joystickHalfSize;
        inputPos.z = 0;
        if (inputPos.magnitude < cStickMinTouchRadius)
        {
            mShipSteerFactor = 0.0f;
        }
        else if (inputPos.magnitude <= 1.0f)
        {
            mShipSteerFactor = Mathf.SmoothStep(0.0f, 1.0f, (inputPos.magnitude - cStickMinTouchRadius) / cStickMaxTouchRadius);
        }
        else if (inputPos.magnitude < cStickTouchTolerance)
        {
            mShipSteerFactor = 1.0f;
        }
        else
        {
            mShipSteerFactor = 0.0f;
            returnValue = false;
        }

        // An accepted touch applies thrust immediately, using the engine power from the previous
        // tick.
        if (returnValue)
        {
            finalJoystickPos = new Vector2(inputPos.x, inputPos.y);
            steerVector = inputPos.normalized;
            ApplyExternalForce(steerVector * mShipEnginePower * cShipMaxSpeed);
        }
        else
        {
            steerVector = (Vector3)Vector2.zero;
        }

        // The HUD knob gets the raw offset, which can reach up to 2.5, or zero when the touch is
        // rejected.
        mGameHUDScript.SetJoystickPos(finalJoystickPos);
        return returnValue;
    }

    /// <summary>
    /// Treats the button as a circle whose radius is half its size, at the bottom corner, moved to
    /// the right edge when left is true (the caller passes the inverse of the left-handed option).
    /// While the shield is held the radius doubles, so finger drift does not drop it.
    /// </summary>
    private bool CheckActionButton(Vector3 inputPos, bool left)
    {
        // Action button calculation
        float hudScale = LAUX.GetHUDScale(480);
        float actionButtonSize = mActionButtonSize * hudScale;
        float actionButtonHalfSize = actionButtonSize / 2.0f;

        float flipOffset = 0.0f;
        if (left)
        {
            flipOffset = Screen.width - actionButtonSize;
        }

        inputPos.x -= actionButtonHalfSize + flipOffset;
        inputPos.y -= actionButtonHalfSize;

        inputPos.x /= actionButtonHalfSize;
        inputPos.y /= actionButtonHalfSize;
        inputPos.z = 0.0f;

        float toleranceFactor = 0.0f;
        if (mActionButtonDownPrev)
        {
            toleranceFactor = 1.0f;
        }

        if (inputPos.magnitude < 1.0f + toleranceFactor)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same circle test for the drone button, placed directly above the action button (its centre
    /// is one action-button size plus half its own size up). The radius doubles while the drone
    /// sequence is not idle.
    /// </summary>
    private bool CheckDroneButton(Vector3 inputPos, bool left)
    {
        // Action button calculation
        float hudScale = LAUX.GetHUDScale(480);
        float droneButtonSize = mDroneButtonSize * hudScale;
        float droneButtonHalfSize = droneButtonSize / 2.0f;

        float actionButtonSize = mActionButtonSize * hudScale;

        float flipOffset = 0.0f;
        if (left)
        {
            flipOffset = Screen.width - droneButtonSize;
        }

        inputPos.x -= droneButtonHalfSize + flipOffset;
        inputPos.y -= actionButtonSize + droneButtonHalfSize;

        inputPos.x /= droneButtonHalfSize;
        inputPos.y /= droneButtonHalfSize;
        inputPos.z = 0.0f;

        float toleranceFactor = 0.0f;
        if (mTDroneButtonDownPrev != eTDroneButtonMode.kUp)
        {
            toleranceFactor = 1.0f;
        }

        if (inputPos.magnitude < 1.0f + toleranceFactor)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Accepts touches in the 64-pixel square at the corner with the largest x and y; all four
    /// bounds are inclusive.
    /// </summary>
    private bool CheckPauseButton(Vector3 inputPos)
    {
        inputPos.x -= Screen.width - 64;
        inputPos.y -= Screen.height - 64;

        if (inputPos.x >= 0 &&
            inputPos.x <= 64 &&
            inputPos.y >= 0 &&
            inputPos.y <= 64)
        {
            return true;
        }

        return false;
    }

    public Vector3 GetShipPosition()
    {
        return mShipPos;
    }

    public float GetTravelDistance()
    {
        return mTravelDistance;
    }

    /// <summary>
    /// Hides the body, sonar and shield objects. Physics and input keep running.
    /// </summary>
    public void HideShip()
    {
        mShipBodyObj.SetActiveRecursively(false);
        mSonarScript.gameObject.SetActive(false);
        mShieldScript.gameObject.SetActive(false);
    }

    public void EnableNavigationControl(bool state)
    {
        mEnableNavigationControl = state;
    }
    public bool GetNavigationControlState()
    {
        return mEnableNavigationControl;
    }
    public void EnableShieldControl(bool state)
    {
        mEnableShieldControl = state;
    }
    /// <summary>
    /// True only when the shield is enabled and the drone sequence is idle, which is the same
    /// condition FixedUpdate uses to load the shield.
    /// </summary>
    public bool GetShieldControlState()
    {
        return (mEnableShieldControl && (mTDroneButtonDownPrev == eTDroneButtonMode.kUp));
    }
    public bool IsShieldControlEnabled()
    {
        return mEnableShieldControl;
    }

    public void EnableTDroneControl(bool state)
    {
        mEnableTDroneControl = state;
    }
    /// <summary>
    /// True only when drones are enabled and the shield was not held, which matches the drone
    /// gating in FixedUpdate.
    /// </summary>
    public bool GetTDroneControlState()
    {
        return (mEnableTDroneControl && !mActionButtonDownPrev);
    }
    public bool IsTDroneControlEnabled()
    {
        return mEnableTDroneControl;
    }

    public bool IsShipDestroyed()
    {
        return mShipDestroyed;
    }

    /// <summary>
    /// Looks up PathRoller on the hit object and Blocker on its grandparent, so collision objects
    /// must sit at least two levels deep in the hierarchy. A roller or blocker moving faster than
    /// 0.01 at less than 100° to the normal deals a 200-point energy loss, which protection and god
    /// mode still block.
    /// </summary>
    public void RockCollision(Vector3 collisionPoint, Vector3 collisionNormal, GameObject collisionObject)
    {
        // Collision with a platform is deadly
        PathRoller rollerScript = collisionObject.GetComponent("PathRoller") as PathRoller;
        Blocker blockerScript = collisionObject.transform.parent.parent.GetComponent("Blocker") as Blocker;
        bool deadlyCollision = false;

        if (rollerScript != null)
        {
            if (rollerScript.GetMotionVector().magnitude > cStickMinTouchRadius &&
                Vector3.Angle(rollerScript.GetMotionVector(), collisionNormal) < 100.0f)
            {
                ChangeEnergy(-200.0f);
                deadlyCollision = true;
            }
        }

        if (!deadlyCollision && blockerScript != null)
        {
            if (blockerScript.GetMotionVector().magnitude > cStickMinTouchRadius &&
                Vector3.Angle(blockerScript.GetMotionVector(), collisionNormal) < 100.0f)
            {
                ChangeEnergy(-200.0f);
                deadlyCollision = true;
            }
        }

        // For ordinary hits, factor is the speed relative to cMaxShipSpeed. Boulders and
        // stalactites get the factor × 90.
        if (!deadlyCollision)
        {
            // Normal rock collision ...
            float travelSpeed = mShipMotionVector.magnitude;
            float factor = travelSpeed / cMaxShipSpeed;

            // Reset travel speed if collided with bolder ;)
            Bolder bolderScript = collisionObject.GetComponent("Bolder") as Bolder;
            if (bolderScript)
            {
                bolderScript.ShipCollision(mShipPos, factor * 90.0f);
            }

            Stalagtite stalScript = (collisionObject.transform.parent).GetComponent("Stalagtite") as Stalagtite;
            if (stalScript)
            {
                stalScript.ShipCollision(factor * 90.0f);
            }

            // Process collision at one time.
            if (Time.time > mShipLastCollisionTime + 0.35f)
            {
                mShipLastCollisionTime = Time.time;

                float damageValue = Mathf.Max(factor * Defines.rockCollisionDamage[mDifficultyLevel], Defines.rockCollisionDamage[mDifficultyLevel] * 0.3f);

                if (damageValue > 0.0f)
                {
                    ChangeEnergy(-damageValue);
                    mGameControlScript.AddDamageTaken((int)damageValue);
                }
                PlayImpact(factor);
                mVoiceControlScript.Play(VoiceControl.eAudioClips.kWarning, 0, 0.5f, 10.0f);
            
                // If the app is not valid, 'destroy' player ship
                if (!mAppValid)
                {
                    ChangeEnergy(-200.0f);
                }

                // Rumble camera
                CameraRumble(factor * 1.5f);
                if (mGlobalDataScript.aRumble)
                    LVibrate.VibrateSequence(Defines.vibrateRockCollision, -1);

                // Play effect!
                if (mNoise.RandomNumber((int)(Time.time * 777.7f)) > 0.5f)
                {
                    // 50% of spawning spark
                    Transform newSpark = Instantiate
                    (
                        mGameControlScript.aShipCollisionSparksPT.transform,
                        collisionPoint,
                        Quaternion.FromToRotation(new Vector3(1.0f, 0.0f, 0.0f), collisionNormal)
                    ) as Transform;

                    ParticleEmitter emitter = newSpark.particleEmitter;
                    emitter.localVelocity = new Vector3(0.5f * factor * 1.0f, 0.0f, 0.0f);
                    emitter.rndVelocity = new Vector3(0.5f, 2.0f, 1.5f) * (factor * 1.0f + 0.60f);
                }
                else
                {
                    // Spawn smoke
                    GameObject newSmoke = Instantiate
                    (
                        mGameControlScript.aShipCollisionSmokePT,
                        collisionPoint,
                        Quaternion.FromToRotation(new Vector3(1.0f, 0.0f, 0.0f), collisionNormal)
                    ) as GameObject;
                    
                    ParticleEmitter emitter = newSmoke.particleEmitter;
                    emitter.localVelocity = new Vector3(0.5f * factor * 0.5f, 0.0f, 0.0f);
                    emitter.rndVelocity = new Vector3(0.5f, 2.0f, 1.2f) * (factor * 0.40f + 0.20f);

                    newSmoke.renderer.material.SetColor("_TintColor", mLevelBuilderScript.GetLightSample(mShipPos));
                }

                // Camera vibration
                mGameCam.SetCollisionFactor(factor);
            }
        }

        // Rock ship away
        mShipMotionVector = collisionNormal * cShipCollisionKnockback;
        mShipMotionVector.z = 0.0f;
        mShipPos += mShipMotionVector;
        mShipCollisionDrag = 0.8f * 0.625f;

        // Update statistics
        mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statTotalCollisions++;
    }

    /// <summary>
    /// Speeds below 0.75 use the low set with a level of speed / 0.75 × 0.7 + 0.5 (0.5 to 1.2);
    /// faster hits use the high set at speed × 0.7 + 0.5, which is 1.2 at speed 1. The int cast
    /// applies to Time.time before the multiply, so the seed changes once per second and hits
    /// within the same second pick the same clip.
    /// </summary>
    public void PlayImpact(float shipSpeed)
    {
        if (shipSpeed < 0.75f)
        {
            int impactIndex = LAUX.Limit((int)(((mNoise.RandomNumber((int)Time.time * 189) * 0.5f + 0.5f) * mCLIPID_lowImpact.Count)), 0, mCLIPID_lowImpact.Count - 1);
            mAudioPool.Play(mCLIPID_lowImpact[impactIndex], (shipSpeed / 0.75f) * 0.70f + 0.50f);
        }
        else
        {
            int impactIndex = LAUX.Limit((int)(((mNoise.RandomNumber((int)Time.time * 188) * 0.5f + 0.5f) * mCLIPID_highImpact.Count)), 0, mCLIPID_highImpact.Count - 1);
            mAudioPool.Play(mCLIPID_highImpact[impactIndex], shipSpeed * 0.70f + 0.50f);
        }
    }

    /// <summary>
    /// Each call adds a downward push of 0.0005 × darkness, so calling it every tick builds up
    /// speed until drag balances it.
    /// </summary>
    public void SetDarkRegion(float darkness)
    {
        mDarkRegionFactor = darkness;

        // Add force to false gravity feeling
        mShipMotionVector += new Vector3(0.0f, -0.0005f * darkness, 0.0f);
    }

    /// <summary>
    /// Rumble 1 and a push of 0.6 × the normal, about twelve times cMaxShipSpeed. Damage is scaled
    /// by the difficulty's plasma factor.
    /// </summary>
    public void PlasmaProjectileCollision(Vector3 collisionNormal, float damageValue)
    {
        CameraRumble(1.0f);
        if (mGlobalDataScript.aRumble)
            LVibrate.VibrateSequence(Defines.vibratePlasmaProjectile, -1);
        ChangeEnergy((-damageValue) * Defines.plasmaProjectileDamage[mDifficultyLevel]);
        mShipMotionVector += collisionNormal * 0.6f;

        // Play warning
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kWarning, 0, 0.5f, 10.0f);
    }

    /// <summary>
    /// The mine, gas, spore and proximity handlers share one pattern: rumble 2, optional vibration,
    /// damage scaled per difficulty, a 0.1 push along the normal, then the warning voice.
    /// </summary>
    public void LimpetMineImpact(Vector3 collisionNormal, float damageValue)
    {
        CameraRumble(2.0f);
        if (mGlobalDataScript.aRumble)
            LVibrate.VibrateSequence(Defines.vibrateLimpetMine, -1);
        ChangeEnergy((-damageValue) * Defines.limpetMineDamage[mDifficultyLevel]);
        mShipMotionVector += collisionNormal * 0.1f;

        // Play warning
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kWarning, 0, 0.5f, 10.0f);
    }

    public void GasPlantImpact(Vector3 collisionNormal, float damageValue, bool fixedDamageValue)
    {
        CameraRumble(2.0f);
        if (mGlobalDataScript.aRumble)
            LVibrate.VibrateSequence(Defines.vibrateGasPlant, -1);
        // A fixed damage value skips the difficulty scaling.
        if (fixedDamageValue)
        {
            ChangeEnergy((-damageValue));
        }
        else
        {
            ChangeEnergy((-damageValue) * Defines.gasPlantDamage[mDifficultyLevel]);
        }
        mShipMotionVector += collisionNormal * 0.1f;

        // Play warning
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kWarning, 0, 0.5f, 10.0f);
    }

    public void SporeImpact(Vector3 collisionNormal, float damageValue)
    {
        CameraRumble(2.0f);
        if (mGlobalDataScript.aRumble)
            LVibrate.VibrateSequence(Defines.vibrateSpore, -1);
        ChangeEnergy((-damageValue) * Defines.sporeDamage[mDifficultyLevel]);
        mShipMotionVector += collisionNormal * 0.1f;

        // Play warning
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kWarning, 0, 0.5f, 10.0f);
    }

    public void ProximityMineImpact(Vector3 collisionNormal, float damageValue)
    {
        CameraRumble(2.0f);
        if (mGlobalDataScript.aRumble)
            LVibrate.VibrateSequence(Defines.vibrateProximityMine, -1);
        ChangeEnergy((-damageValue) * Defines.proximityMineDamage[mDifficultyLevel]);
        mShipMotionVector += collisionNormal * 0.1f;

        // Play warning
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kWarning, 0, 0.5f, 10.0f);
    }

    /// <summary>
    /// Only a slight push (0.006), with no rumble or vibration.
    /// </summary>
    public void DischargerDamage(Vector3 collisionNormal, float damageValue)
    {
        ChangeEnergy((-damageValue) * Defines.dischargerDamage[mDifficultyLevel]);
        mShipMotionVector += collisionNormal * 0.006f;

        // Play warning
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kWarning, 0, 0.5f, 10.0f);
    }

    public void AcidCloudDamage(float damageValue)
    {
        // Acid damage moves nothing; it only drains energy and warns.
        ChangeEnergy((-damageValue) * Defines.acidCloudDamage[mDifficultyLevel]);

        // Play warning
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kWarning, 0, 0.5f, 10.0f);
    }

    public void AcidPuffDamage(float damageValue)
    {
        ChangeEnergy((-damageValue) * Defines.acidPuffDamage[mDifficultyLevel]);

        // Play warning
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kWarning, 0, 0.5f, 10.0f);
    }

    /// <summary>
    /// Cuts energy to 13 when it is above that: 80 becomes 13 through ChangeEnergy(-67), which
    /// crosses 35 and 15 and so plays the critical voice. Energy at or below 13 is left as it is.
    /// Also rumbles at 2.5, pushes by 0.05 × the force and turns the camera red.
    /// </summary>
    public void AncientDoorKnockback(Vector3 forceVector)
    {
        CameraRumble(cStickTouchTolerance);
        if (mGlobalDataScript.aRumble)
            LVibrate.VibrateSequence(Defines.vibrateAncientDoor, -1);
        if (mShipEnergy > 13.0f)
        {
            ChangeEnergy(-mShipEnergy + 13.0f);
        }
        mShipMotionVector += forceVector * 0.05f;
        mGameCam.SetRedFactor(1.0f);
    }

    // Force field functions

    public void ApplyExternalForce(Vector3 forceDirection)
    {
        // Only x and y are added, which keeps motion in the plane.
        mShipMotionVector.x += forceDirection.x;
        mShipMotionVector.y += forceDirection.y;
    }

    /// <summary>
    /// Multiplies the whole motion vector. Calling it every tick stacks with cShipDrag: 0.9 per
    /// tick gives 0.943 × 0.9 ≈ 0.85.
    /// </summary>
    public void ApplyExternalDrag(float drag)
    {
        mShipMotionVector *= drag;
    }

    /// <summary>
    /// Additive and capped at 5; it decays by 4% per tick in FixedUpdate.
    /// </summary>
    public void CameraRumble(float intensity)
    {
        mCamRumble = System.Math.Min(mCamRumble + intensity, cCamRumbleMax);
    }

    /// <summary>
    /// Additive and capped at aFlashMax; the most recent call's falloff replaces the previous one.
    /// </summary>
    public void Flash(float intensity, float falloff)
    {
        mFlash = System.Math.Min(mFlash + intensity, aFlashMax);
        mFlashFalloff = falloff;
    }

    // Gather Crystals /////////////////////////////////////////////////////////

    private void GatherCrystals()
    {
        // Stops and returns while immobile.
        if (mShipImmobile)
        {
            StopCrystalGathering();
            return;
        }

        // Check distance of crystals
        float closestDist = 1000.0f;
        Crystal.eCrystalType closestColor = Crystal.eCrystalType.kBlue;
        Crystal closestCrystal = null;

        // Finds the nearest crystal in range whose colour is not yet full. The continue inside the
        // switch continues the foreach, so crystals of full colours are skipped and a nearer full
        // one cannot block a farther one.
        foreach (Crystal fCrystal in mLevelBuilderScript.aCrystalScripts)
        {
            Crystal.eCrystalType color = Crystal.eCrystalType.kBlue;
            float dist = fCrystal.GetDistance(ref color, mShipPos);
            if (dist < Defines.crystalGatherDistance)
            {
                switch (color)
                {
                    case Crystal.eCrystalType.kRed      :   if (mCrystalRedResource >= Defines.crystalGatherMax)       continue;   break;
                    case Crystal.eCrystalType.kYellow   :   if (mCrystalYellowResource >= Defines.crystalGatherMax)    continue;   break;
                    case Crystal.eCrystalType.kBlue     :   if (mCrystalBlueResource >= Defines.crystalGatherMax)      continue;   break;
                }

                if (dist < closestDist)
                {
                    closestColor = color;
                    closestCrystal = fCrystal;
                    closestDist = dist;
                }
            }
        }

        if (closestCrystal)
        {
            // The gather sound is played on every gathering tick and its handle stored for
            // StopCrystalGathering.
            mCLIPID_gatherCrystal.clipPlayID = mAudioPool.Play(mCLIPID_gatherCrystal);
            // When switching crystals, the old one is stopped before the new one starts, so only
            // one is in the gathering state.
            if (mCurrentCrystalScript != closestCrystal)
            {
                StopCrystalGathering();
                closestCrystal.StartGathering();
                mCurrentCrystalScript = closestCrystal;
            }

            // The request is capped by the room left in that colour: with 3 per tick, a cap of 10
            // and 9 held, it asks for 1. The amount the crystal actually returns goes to the
            // resource, GameControl and the stats.
            switch (closestColor)
            {
                case Crystal.eCrystalType.kRed:
                    int withdrawAmount = closestCrystal.Gather(System.Math.Min(mCrystalGatherAmount, Defines.crystalGatherMax - mCrystalRedResource));
                    mCrystalRedResource += withdrawAmount;
                    mGameControlScript.AddCrystaliteRed(withdrawAmount);
                    mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statTotalCrystalliteRed += withdrawAmount;
                    break;
                case Crystal.eCrystalType.kYellow:
                    withdrawAmount = closestCrystal.Gather(System.Math.Min(mCrystalGatherAmount, Defines.crystalGatherMax - mCrystalYellowResource));
                    mCrystalYellowResource += withdrawAmount;
                    mGameControlScript.AddCrystaliteYellow(withdrawAmount);
                    mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statTotalCrystalliteYellow += withdrawAmount;
                    break;
                case Crystal.eCrystalType.kBlue:
                    withdrawAmount = closestCrystal.Gather(System.Math.Min(mCrystalGatherAmount, Defines.crystalGatherMax - mCrystalBlueResource));
                    mCrystalBlueResource += withdrawAmount;
                    mGameControlScript.AddCrystaliteBlue(withdrawAmount);
                    mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statTotalCrystalliteBlue += withdrawAmount;
                    break;
            }
        }
        else
        {
            StopCrystalGathering();
        }
    }

    /// <summary>
    /// Releases the current crystal, if any, and stops the gather sound even when no crystal was
    /// set.
    /// </summary>
    private void StopCrystalGathering()
    {
        if (mCurrentCrystalScript)
        {
            mCurrentCrystalScript.StopGathering();
            mCurrentCrystalScript = null;
        }
        mAudioPool.StopByClipPlayID(mCLIPID_gatherCrystal.clipPlayID);
    }

    /// <summary>
    /// Returns the amounts actually taken as {red, yellow, blue}: holding 4 red and asking for 6
    /// gives 4 and leaves 0.
    /// </summary>
    public int[] WithdrawCrystals(int amountRed, int amountYellow, int amountBlue)
    {
        int[] actualWithdrawAmounts = new int[3];

        actualWithdrawAmounts[0] = System.Math.Min(mCrystalRedResource, amountRed);
        actualWithdrawAmounts[1] = System.Math.Min(mCrystalYellowResource, amountYellow);
        actualWithdrawAmounts[2] = System.Math.Min(mCrystalBlueResource, amountBlue);

        mCrystalRedResource -= actualWithdrawAmounts[0];
        mCrystalYellowResource -= actualWithdrawAmounts[1];
        mCrystalBlueResource -= actualWithdrawAmounts[2];

        return actualWithdrawAmounts;
    }

    // Gather Koronite /////////////////////////////////////////////////////////

    private void GatherKoronite()
    {
        // When Koronite is full or the ship is immobile the scan is skipped, so the nearest stays
        // null and the current deposit is reported and released below.
        bool shouldGatherItems = ((mKoroniteResource < Defines.koroniteGatherMax) && (!mShipImmobile));

        float closestDist = 1000.0f;
        Koronite closestKoronite = null;

        // Check distance of Koronite.
        if (shouldGatherItems)
        {
            foreach (Koronite fKoronite in mLevelBuilderScript.aKoroniteScripts)
            {
                float dist = fKoronite.GetDistance(mShipPos);
                if (dist < Defines.koroniteGatherDistance)
                {
                    if (dist < closestDist)
                    {
                        closestKoronite = fKoronite;
                        closestDist = dist;
                    }
                }
            }
        }

        // Add message if necessary.
        if (mCurrentKoroniteScript != null && mCurrentKoroniteScript != closestKoronite)
        {
            mGameControlScript.AddKoronite(mKoroniteCollector, mCurrentKoroniteScript.transform.position + new Vector3(0.0f, 0.25f, 0.0f));
            mKoroniteCollector = 0;
        }

        // Gather Koronite.
        if (closestKoronite != null)
        {
            mCLIPID_gatherKoronite.clipPlayID = mAudioPool.Play(mCLIPID_gatherKoronite);
            if (mCurrentKoroniteScript != closestKoronite)
            {
                StopKoroniteGathering();
                closestKoronite.StartGathering();
                mCurrentKoroniteScript = closestKoronite;
            }

            // The request is capped by the Koronite room left; the returned amount goes to both
            // the total and the amount to report.
            int withdrawAmount = closestKoronite.Gather(System.Math.Min(mKoroniteGatherAmount, Defines.koroniteGatherMax - mKoroniteResource));
            mKoroniteResource += withdrawAmount;
            mKoroniteCollector += withdrawAmount;

            // Update statistics
            mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statTotalKoronite += withdrawAmount;
        }
        else
        {
            StopKoroniteGathering();
            mCurrentKoroniteScript = null;
        }
    }

    /// <summary>
    /// Same pairing as StopCrystalGathering, for Koronite.
    /// </summary>
    private void StopKoroniteGathering()
    {
        if (mCurrentKoroniteScript)
        {
            mCurrentKoroniteScript.StopGathering();
            mCurrentKoroniteScript = null;
        }
        mAudioPool.StopByClipPlayID(mCLIPID_gatherKoronite.clipPlayID);
    }

    // Gather Fossils //////////////////////////////////////////////////////////

    private void GatherFossil()
    {
        // At most 3 fossils are held, and none are collected while immobile.
        if (mFossilResource >= 3 || mShipImmobile) return;

        foreach (Fossil fFossil in mLevelBuilderScript.aFossilScripts)
        {
            // Every fossil in range on this tick is collected, and each one updates the voice
            // line, message and counter.
            if (fFossil.GetDistance(mShipPos) < Defines.fossilGatherDistance)
            {
                fFossil.Gather();
                mFossilResource++;

                if (!mLevelBuilderScript.aSuppressFossilMessages)
                {
                    if (mFossilResource < 3)
                    {
                        mVoiceControlScript.Play(VoiceControl.eAudioClips.kExtractingDNA, 0, 1.0f, 3.0f, true);
                    }
                    else
                    {
                        mVoiceControlScript.Play(VoiceControl.eAudioClips.kDNASequenceCompleted, 0, 1.0f, 3.0f, true);
                    }
                    mGameHUDScript.AddMessage("DNA extracted from fossil (" + mFossilResource + "/3)");
                    if (mFossilResource == 3)
                    {
                        mGameHUDScript.AddMessage("DNA sequence completed");
                    }
                }

                mGameControlScript.AddFossil(fFossil.transform.position + new Vector3(0.0f, 0.25f, 0.0f));

                // Update statistics
                mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statFossilsCollected++;
            }
        }
    }

    // Gather Master Fossil ////////////////////////////////////////////////////

    private void GatherMasterFossil()
    {
        // Elder fossils have no count limit; each one in range is collected with a voice line and
        // message.
        if (mShipImmobile) return;

        foreach (MasterFossil fMasterFossil in mLevelBuilderScript.aMasterFossilScripts)
        {
            if (fMasterFossil.GetDistance(mShipPos) < Defines.fossilGatherDistance)
            {
                fMasterFossil.Gather();
                
                mVoiceControlScript.Play(VoiceControl.eAudioClips.kElderFossilCollected, 0, 1.0f, 3.0f, true);
                mGameHUDScript.AddMessage("Elder fossil collected");
                mGameControlScript.AddMasterFossil(fMasterFossil.transform.position + new Vector3(0.0f, 0.25f, 0.0f));

                // Update statistics
                mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statMasterFossilsCollected++;
            }
        }
    }

    // Fossil gather /////////////////////////////////////////////////////////
    public int GetFossilCount()
    {
        return mFossilResource;
    }

    // Reset fossil /////////////////////////////////////////////////////////
    public void ResetFossilCount()
    {
        // Clears the fossil count so fossils can be collected again.
        mFossilResource = 0;
    }

    // Gather artifacts ////////////////////////////////////////////////////////

    private void GatherArtifact()
    {
        // Artifacts, discs and relics are only told to Gather; the ship keeps no count of them.
        if (mShipImmobile) return;

        foreach (Artifact fArtifact in mLevelBuilderScript.aArtifactScripts)
        {
            if (fArtifact.GetDistance(mShipPos) < Defines.artifactGatherDistance)
            {
                fArtifact.Gather();
            }
        }
    }
    
    // Gather alien discs //////////////////////////////////////////////////////

    private void GatherAlienDisc()
    {
        if (mShipImmobile) return;

        foreach (AlienDisc fAlienDisc in mLevelBuilderScript.aAlienDiscScripts)
        {
            if (fAlienDisc != null && fAlienDisc.GetDistance(mShipPos) < Defines.alienDiscGatherDistance)
            {
                fAlienDisc.Gather();
            }
        }
    }

    // Gather relics ///////////////////////////////////////////////////////////

    private void GatherRelic()
    {
        if (mShipImmobile) return;

        foreach (Relic fRelic in mLevelBuilderScript.aRelicScripts)
        {
            if (fRelic != null && fRelic.GetDistance(mShipPos) < Defines.relicGatherDistance)
            {
                fRelic.Gather();
            }
        }
    }

    // Gather boxes ////////////////////////////////////////////////////////////

    private void GatherTDroneBox()
    {
        // Holds at most 3 drones. Each box raises the cooldown to at least the pickup cooldown.
        if (mTDroneCount == 3 || mShipImmobile) return;

        foreach (TDroneBox fTDroneBox in mLevelBuilderScript.aTDroneBoxScripts)
        {
            if (fTDroneBox != null && fTDroneBox.GetDistance(mShipPos) < Defines.tDroneGatherDistance)
            {
                fTDroneBox.Gather();
                mTDroneCount++;
                mTDroneButtonCD = Mathf.Max(mTDroneButtonCD, Defines.tDroneGatherButtonCD);

                // Update statistics
                mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statTDronesCollected++;
            }
        }
    }

    // TDrone count (for cheats)
    public void ControlInfo(out int numTDrones, out float tDroneButtonCD, out eTDroneButtonMode tDroneButtonMode, out bool stickDown, out bool actionButtonDown)
    {
        // Exposes the drone and input state from the last tick.
        numTDrones      = mTDroneCount;
        tDroneButtonCD  = mTDroneButtonCD;
        tDroneButtonMode= mTDroneButtonDownPrev;
        stickDown       = mStickDownPrev;
        actionButtonDown= mActionButtonDownPrev;
    }

    public int GetNumTDrones()
    {
        return mTDroneCount;
    }

    // Gather energy plants ////////////////////////////////////////////////////

    private void GatherEnergyPlant()
    {
        // A full ship stops gathering at once.
        if (mShipEnergy >= Defines.energyGatherMax)
        {
            StopEnergyGathering();
            return;
        }

        // Check distance of energy plants
        float closestDist = 1000.0f;
        EnergyPlant closestEnergyPlant = null;

        foreach (EnergyPlant fEnergyPlant in mLevelBuilderScript.aEnergyPlantScripts)
        {
            float dist = fEnergyPlant.GetDistance(mShipPos);
            if (dist < Defines.energyGatherDistance)
            {
                if (dist < closestDist)
                {
                    closestEnergyPlant = fEnergyPlant;
                    closestDist = dist;
                }
            }
        }

        // Same nearest-pick and start/stop pairing as the crystal gatherer.
        if (closestEnergyPlant)
        {
            mCLIPID_gatherEnergy.clipPlayID = mAudioPool.Play(mCLIPID_gatherEnergy);
            if (mCurrentEnergyPlantScript != closestEnergyPlant)
            {
                StopEnergyGathering();
                closestEnergyPlant.StartGathering();
                mCurrentEnergyPlantScript = closestEnergyPlant;
            }

            // The gain is added straight to mShipEnergy, not through ChangeEnergy, so god mode and
            // the energy voices do not apply. The request is capped by the room left: at 98 of 100
            // with 5 per tick it asks for 2.
            mShipEnergy += closestEnergyPlant.Gather(System.Math.Min(mEnergyGatherAmount, Defines.energyGatherMax - mShipEnergy));
        }
        else
        {
            StopEnergyGathering();
        }
    }

    private void StopEnergyGathering()
    {
        if (mCurrentEnergyPlantScript)
        {
            mCurrentEnergyPlantScript.StopGathering();
            mCurrentEnergyPlantScript = null;
        }
        mAudioPool.StopByClipPlayID(mCLIPID_gatherEnergy.clipPlayID);
    }

    // Gather cable ////////////////////////////////////////////////////////////

    private void GatherCable()
    {
        // The first cable that returns energy while energy is below 100 adds one gather amount
        // through ChangeEnergy and returns, so at most one cable charges per tick and later cables
        // are not queried. If none returns energy, the charge sound stops.
        foreach (Cable fCable in mLevelBuilderScript.aCableScripts)
        {
            float value = fCable.GatherEnergy(mShipPos, Defines.energyGatherDistance);
            if (value > 0.0f && mShipEnergy < 100.0f)
            {
                ChangeEnergy(mEnergyGatherAmount);
                mCLIPID_energyLoad.clipPlayID = mAudioPool.Play(mCLIPID_energyLoad);
                return;
            }
        }

        StopCableGathering();
    }

    private void StopCableGathering()
    {
        // Stops the cable charge sound by its play handle.
        mAudioPool.StopByClipPlayID(mCLIPID_energyLoad.clipPlayID);
    }

    /// <summary>
    /// Negative values are ignored while protected, and every change is ignored in god mode. The
    /// result is capped at energyGatherMax with no lower bound, since FixedUpdate handles negative
    /// energy. A voice plays when 15 or 35 is crossed downward: 40 to 30 plays the low line, 20 to
    /// 10 the critical one, and 40 to 10 only the critical one because of the else.
    /// </summary>
    public void ChangeEnergy(float value)
    {
        if ((value < 0 && mShipProtected) || mGlobalDataScript.aCheatGodMode)
        {
            return;
        }

        float energyShiftBack = mShipEnergy;

        mShipEnergy = Mathf.Min(mShipEnergy + value, Defines.energyGatherMax);

        // Play voice in critical energy
        if (energyShiftBack >= 15.0f && mShipEnergy < 15.0f)
        {
            mVoiceControlScript.Play(VoiceControl.eAudioClips.kEnergyCritical, 10, 0.5f, 6.0f);
        }
        else if (energyShiftBack >= 35.0f && mShipEnergy < 35.0f)
        {
            mVoiceControlScript.Play(VoiceControl.eAudioClips.kEnergyLow, 9, 0.5f, 6.0f);
        }
    }

    /// <summary>
    /// See mShipProtected; only losses are blocked.
    /// </summary>
    public void SetProtection(bool state)
    {
        mShipProtected = state;
    }

    /// <summary>
    /// kUp: the button is idle. kReleasingDrone: a timed launch is in progress. kDown: the button
    /// is held but no launch will happen until it is released.
    /// </summary>
    public enum eTDroneButtonMode
    {
        kUp,
        kReleasingDrone,
        kDown
    }
}
