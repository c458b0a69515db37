/*
 * Runs one play session of a level. It fades the game in, drives camera brightness for a warp-in
 * intro and enables ship controls. It also tallies goal progress and score as other scripts report
 * pickups and kills. A single fade value, mGameFade, feeds the listener volume and the pause HUD
 * and gates both pausing and the level's end. A pause takes effect only once the fade reaches 0,
 * and a game over saves results to GlobalData and loads the next scene only then. Every counter
 * change is pushed to the Objective script through SetObjectiveState.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameControl : MonoBehaviour
{
   public GameObject aAcidCloudPT;
   public GameObject aAcidPuffPT;
   public GameObject aAncientBolderSmokePT;
   public GameObject aAncientDoorSmokePT;
   public GameObject aArtifactPT;
   public GameObject aBlockerSmokePT;
   public GameObject aBolderSmokePT;
   public GameObject aCrystalPT;
   public GameObject aDebrisPT;
   public GameObject aEnergyPT;
   public GameObject aEnergySparksPT;
   public GameObject aFossilPT;
   public GameObject aGasPlantExploPT;
   public GameObject aHollowRockSmokePT;
   public GameObject aIceSpikeExploPT;
   public GameObject aKoronitePT;
   public GameObject aLimpetMineExploPT;
   public GameObject aMasterFossilPT;
   public GameObject aPlantFartPT;
   public GameObject aPlasmaProjectilePT;
   public GameObject aProximityMineExploPT;
   public GameObject aRockfallSmokePT;
   public GameObject aSeismicExploSmokePT;
   public GameObject aShipCollisionSmokePT;
   public GameObject aShipCollisionSparksPT;
   public GameObject aShipExplosionPT;
   public GameObject aSporeExploPT;
   public GameObject aStalagtiteSmokePT;
   public GameObject aTrafoHitSparksPT;
   public GameObject aVaseSmokePT;
   public GameObject aWarpPT;
   /// <summary>
   /// One entry per artifact, each recording which fragments were collected; handed to GlobalData
   /// when the level ends.
   /// </summary>
   List<GlobalData.sArtifact> mArtifacts = new List<GlobalData.sArtifact>(); 

   /// <summary>
   /// 0 is fully faded out and 1 fully visible. It starts at 0, so each level begins silent and
   /// dark and fades in.
   /// </summary>
   float mGameFade;
   PauseHUD.eFadeMode mGameFadeMode;
   float mGameFadeSpeed;
   /// <summary>
   /// Latch that turns a held pause key into a single toggle.
   /// </summary>
   bool mMenuKeyDown;
   float mMasterVolume;
   bool mPauseRequested;
   bool mGameOverRequested;
   bool mDisablePause;
   /// <summary>
   /// Control states saved when pausing and restored when the pause ends. They start true, so a
   /// restore before any pause enables everything.
   /// </summary>
   bool mOldNavigationControlState;
   bool mOldShieldControlState;
   bool mOldTDroneControlState;
   bool mStartupOnce;
   float mPlayTime;
   bool mGamePauseButton;
   int mScore;
   int mDifficultyLevel;
   int mScoreFactor;
   bool mDataSaved;
   bool mAppValid;
   bool mWarpInRumbleTriggered;

   LevelData mLevelData;
   /// <summary>
   /// Counter per goal, indexed by the integer value of LevelData.eGoal. It has 21 entries, so
   /// every goal index used must be below 21.
   /// </summary>
   int[] mGoalState;
   bool mLevelSuccessful;
   int mDamageTaken;

   ShipControl mShipControlScript;
   PauseHUD mPauseHUDScript;
   GlobalData mGlobalDataScript;
   VoiceControl mVoiceControlScript;
   Objective mObjectiveScript;
   HUDScore mHUDScoreScript;
   GameCam mGameCam;
   LAudioPool mAudioPool;
   LAudioPool.sClipID mCLIPID_shipWarpIn = new LAudioPool.sClipID();
   LNoise mNoise = new LNoise();


   public void Start()
   {
      mGameFade = 0.0f;
      mGameFadeMode = PauseHUD.eFadeMode.kBlack;
      mGameFadeSpeed = 0.5f;
      mMenuKeyDown = false;
      mPauseRequested = false;
      mGameOverRequested = false;
      mDisablePause = false;
      mOldNavigationControlState = true;
      mOldShieldControlState = true;
      mOldTDroneControlState = true;
      mStartupOnce = false;
      mPlayTime = 0.0f;
      mGamePauseButton = false;
      mDataSaved = false;
      mWarpInRumbleTriggered = false;
      mLevelData = new LevelData();
      mGoalState = new int[21];
      mLevelSuccessful = false;
      mDamageTaken = 0;

      // GenuineCheckAvailable not implemented on some devices (e.g. HTC one)
      if (!Application.genuineCheckAvailable)
      {
         mAppValid = Application.genuine;
      }
      else
      {
         mAppValid = true; 
      }

      mShipControlScript = GameObject.Find ("GameControl").GetComponent ("ShipControl") as ShipControl;
      mPauseHUDScript = GameObject.Find ("GameControl").GetComponent ("PauseHUD") as PauseHUD;
      mVoiceControlScript = GameObject.Find ("AudioControl").GetComponent ("VoiceControl") as VoiceControl;
      mGlobalDataScript = GameObject.Find ("GlobalData").GetComponent ("GlobalData") as GlobalData;
      mObjectiveScript = GameObject.Find ("Objective").GetComponent ("Objective") as Objective;
      mHUDScoreScript = GameObject.Find ("ScoreText").GetComponent ("HUDScore") as HUDScore;
      mGameCam = GameObject.Find ("Camera").GetComponent ("GameCam") as GameCam;
      mAudioPool = GameObject.Find ("AudioControl").GetComponent ("LAudioPool") as LAudioPool;
      mCLIPID_shipWarpIn.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shipWarpIn");

      mDifficultyLevel = (int)mGlobalDataScript.aDifficultyLevel;
      // The difficulty level indexes Defines.difficultyScoreFactor, so it must lie inside that
      // table. The factor multiplies every score award below.
      mScoreFactor = Defines.difficultyScoreFactor[mDifficultyLevel];
      
      // destroy AudioListenerRuntime if we come from main menu, since we don't need sounds there
      GameObject tmpDestroyAudioListenerRuntimeObject = GameObject.Find("AudioListenerRuntime");

      if (tmpDestroyAudioListenerRuntimeObject != null)
      {
          Destroy(tmpDestroyAudioListenerRuntimeObject);
      }

      // Missing particle prefabs are only logged; Start carries on.
      if (aAcidCloudPT == null)
      {
         Debug.LogError("Acid cloud particle object not connected");
      }
            
      if (aCrystalPT == null)
      {
         Debug.LogError("Crystal particle object not connected");
      }

      if (aKoronitePT == null)
      {
         Debug.LogError("Koronite particle object not connected");
      }

      if (aFossilPT == null)
      {
         Debug.LogError("Fossil particle object not connected");
      }

      if (aMasterFossilPT == null)
      {
         Debug.LogError("Master fossil particle object not connected");
      }

      if (aArtifactPT == null)
      {
         Debug.LogError("Artifact particle object not connected");
      }

      if (aEnergyPT == null)
      {
         Debug.LogError("Energy particle object not connected");
      }

      if (aDebrisPT == null)
      {
         Debug.LogError("Debris particle object not connected");
      }

      if (aEnergySparksPT == null)
      {
         Debug.LogError("Energy sparks particle object not connected");
      }

      if (aHollowRockSmokePT == null)
      {
         Debug.LogError("Hollow rock smoke particle object not connected");
      }

      if (aShipExplosionPT == null)
      {
         Debug.LogError("Ship explosion particle object not connected");
      }

      if (aShipCollisionSmokePT == null)
      {
         Debug.LogError("Ship collision smoke particle object not connected");
      }

      if (aShipCollisionSparksPT == null)
      {
         Debug.LogError("Ship collision sparks particle object not connected");
      }

      if (aPlasmaProjectilePT == null)
      {
         Debug.LogError("Plasma projectile particle object not connected");
      }

      if (aBolderSmokePT == null)
      {
         Debug.LogError("Bolder smoke particle object not connected");
      }

      if (aRockfallSmokePT == null)
      {
         Debug.LogError("Rockfall smoke particle object not connected");
      }

      if (aAncientBolderSmokePT == null)
      {
         Debug.LogError("Ancient bolder smoke particle object not connected");
      }

      if (aBlockerSmokePT == null)
      {
         Debug.LogError("Blocker smoke particle object not connected");
      }

      if (aStalagtiteSmokePT == null)
      {
         Debug.LogError("Stalagtite smoke particle object not connected");
      }

      if (aAncientDoorSmokePT == null)
      {
         Debug.LogError("Ancient door smoke particle object not connected");
      }

      if (aPlantFartPT == null)
      {
         Debug.LogError("Plant fart particle object not connected");
      }

      if (aTrafoHitSparksPT == null)
      {
         Debug.LogError("Trafo hit sparks particle object not connected");
      }

      if (aLimpetMineExploPT == null)
      {
         Debug.LogError("Limpet mine explo particle object not connected");
      }

      if (aProximityMineExploPT == null)
      {
         Debug.LogError("Proximity mine explo particle object not connected");
      }

      if (aVaseSmokePT == null)
      {
         Debug.LogError("Vase smoke particle object not connected");
      }

      if (aSeismicExploSmokePT == null)
      {
         Debug.LogError("Seismic explo smoke particle object not connected");
      }

      if (aSporeExploPT == null)
      {
         Debug.LogError("Spore explo particle object not connected");
      }


      GameObject tmpTeleInitSFX = GameObject.Find ("SFX_TeleSeqInit");
      if (tmpTeleInitSFX != null)
      {
        Destroy(tmpTeleInitSFX);
      }


      // The list is first filled with one fresh entry per artifact, then every fragment flag is
      // cleared. This relies on each entry's fragments array having at least
      // Defines.numArtifactFragments slots.
      for (int i = 0; i < Defines.numArtifacts; ++i)
      {
        mArtifacts.Add(new GlobalData.sArtifact());
      }

      for (int i = 0; i < Defines.numArtifacts; ++i)
      {
         for (int j = 0; j < Defines.numArtifactFragments; ++j)
         {
            mArtifacts[i].fragments[j] = false;
         }
      }

      System.GC.Collect();
   }
      
      
   public void FixedUpdate()
   {
      // The fade runs toward 1 in normal play and toward 0 whenever a pause or game over is
      // pending. At the initial speed of 0.5 the opening fade-in takes 2 seconds, a pause fades
      // out in 0.5 seconds and a game over in 1 second. The speed is never reset, so after a pause
      // the fade-in also runs at 2 per second.
      bool hadPause = mPauseRequested || mGameOverRequested;

      if (mPauseRequested)
      {
         mGameFadeSpeed = 2.0f;
      }

      if (mGameOverRequested)
      {
         mGameFadeSpeed = 1.0f;
      }
      
      if (!hadPause && mGameFade < 1.0f)
      {
         mGameFade = Math.Min(mGameFade + Time.fixedDeltaTime * mGameFadeSpeed, 1.0f);
      }
      else if (hadPause && mGameFade > 0.0f)
      {
         mGameFade = Math.Max(mGameFade - Time.fixedDeltaTime * mGameFadeSpeed, 0.0f);
      }

      // Listener volume follows the fade, so sound dies out with the picture on pause and game
      // over.
      AudioListener.volume = mGlobalDataScript.aMasterVolume * mGameFade; // for pause fade

      // Runs once; mDataSaved stops a second save and scene load while the fade stays at 0.
      if (mGameOverRequested && mGameFade <= 0.0f && !mDataSaved)
      {
         mGlobalDataScript.SetLevelData(mGoalState, mLevelSuccessful, mDamageTaken, (int)mPlayTime
            , mShipControlScript.GetTravelDistance(), mArtifacts);

         if (mLevelSuccessful)
         {
            Application.LoadLevel ("Event");
         }
         else
         {
            Application.LoadLevel ("GameOver");
         }

         mDataSaved = true;
      }

      // Play time excludes paused time, because FixedUpdate does not run while Time.timeScale is
      // 0. At 1 second the warp-in vibration fires, together with the start of the brightness ramp
      // in Update. At 2.5 seconds, when that ramp has settled, the systems-online voice plays and
      // all three controls are enabled.
      if (!mWarpInRumbleTriggered && mPlayTime > 1.0f)
      {
        LVibrate.VibrateSequence(Defines.vibrateShipWarpIn, -1);
        mWarpInRumbleTriggered = true;
      }

      if (!mStartupOnce && mPlayTime > 2.5f)
      {
         mVoiceControlScript.Play (VoiceControl.eAudioClips.kSystemsOnline, 20, 0.0f, 0.0f, true);
         mStartupOnce = true;
         SetObjectiveState ();

         mShipControlScript.EnableNavigationControl (true);
         mShipControlScript.EnableShieldControl (true);
         mShipControlScript.EnableTDroneControl (true);
      }

      mPlayTime += Time.fixedDeltaTime;

      if (Time.frameCount % 100 == 0)
      {
        System.GC.Collect();
      }
   }


   public void Update()
   {
      mPauseHUDScript.SetPauseFade(mGameFade, mGameFadeMode);      

      float brightness = 0.0f;
      // Brightness is keyed to play time minus 1 second. Until play time 1 it stays 0, so the view
      // is black. From 1 to 1.5 it ramps up to a flash of noise times 2 plus 3. From 1.5 to 2.5 it
      // eases from that flash back to 1. After that it wobbles slowly around 1 by 0.2 times the
      // noise.
      float time = mPlayTime - 1.0f;

      if (time > 1.5f)
      {
        brightness = mNoise.Interpolation(time * 1.28f, LNoise.eInterpolation.kSmooth) * 0.2f + 1.0f;
      }
      else if (time > 0.5f)
      {
        brightness = Mathf.Lerp(mNoise.Interpolation(time * 73.123f,
          LNoise.eInterpolation.kLinear) * 2.0f + 3.0f, 1.0f,
          LAUX.EaseOut(time - 0.5f));
      }
      else if (time > 0.0f)
      {
        brightness = Mathf.Lerp(0.0f, mNoise.Interpolation(time * 73.123f
          , LNoise.eInterpolation.kLinear) * 2.0f + 3.0f,
          1.0f - LAUX.EaseIn(1.0f - time / 0.5f));

        // The sound is requested only while the play ID is -1, so once Play stores a different ID
        // it is not started again every frame of this window.
        if (mCLIPID_shipWarpIn.clipPlayID == -1)
        {
          mCLIPID_shipWarpIn.clipPlayID = mAudioPool.Play(mCLIPID_shipWarpIn);
        }
      }

      mGameCam.SetGlobalBrightnessFactor(brightness);
   }


    public void OnGUI()
    {
      if (!mDisablePause)
      {
         // GetKeyDown is true for one frame, but the Menu key and the on-screen button stay true
         // while held. mMenuKeyDown makes each press toggle the request once, even across several
         // OnGUI calls per frame.
         if (mGamePauseButton || Input.GetKeyDown("p") || Input.GetKey(KeyCode.Menu))
         {
            if (!mMenuKeyDown)
            {
               mMenuKeyDown = true;
               mPauseRequested = !mPauseRequested;
               mGameFadeMode = PauseHUD.eFadeMode.kPause;
            }
         }
         else
         {
            mMenuKeyDown = false;
         }

         // The actual pause waits until FixedUpdate has faded to exactly 0, which the Max clamp
         // makes reachable; only then are control states saved, controls disabled and time
         // stopped. The timeScale check keeps later OnGUI calls from overwriting the saved states
         // with the already-disabled ones.
         if (mPauseRequested && mGameFade == 0.0f)
         {
            if (Time.timeScale != 0.0f)
            {
               mOldNavigationControlState = mShipControlScript.GetNavigationControlState(); 
               mOldShieldControlState = mShipControlScript.IsShieldControlEnabled(); 
               mOldTDroneControlState = mShipControlScript.IsTDroneControlEnabled(); 

               mShipControlScript.EnableNavigationControl(false);
               mShipControlScript.EnableShieldControl(false);
               mShipControlScript.EnableTDroneControl(false);

               Time.timeScale = 0.0f;
            }
         }
         else if (Time.timeScale != 1.0f)
         {
            // Reached once the request is cleared; while still fading out, timeScale is already 1,
            // so nothing happens. Restores the saved control states and restarts time, after which
            // FixedUpdate fades back in.
            mShipControlScript.EnableNavigationControl(mOldNavigationControlState);
            mShipControlScript.EnableShieldControl(mOldShieldControlState);
            mShipControlScript.EnableTDroneControl(mOldTDroneControlState);

            Time.timeScale = 1.0f;
         }
      }
    }
    
    
   /// <summary>
   /// Lets an on-screen button act like the pause key. It must be set back to false before the next
   /// press can toggle again.
   /// </summary>
   public void SetGamePauseButton(bool state)
   {
      mGamePauseButton = state;
   }

   
   /// <summary>
   /// Unpauses directly, restoring the saved control states without waiting for OnGUI. The fade
   /// then rises again in FixedUpdate.
   /// </summary>
   public void ResumeGame()
   {
      mPauseRequested = false;
      mShipControlScript.EnableNavigationControl(mOldNavigationControlState);
      mShipControlScript.EnableShieldControl(mOldShieldControlState);
      mShipControlScript.EnableTDroneControl(mOldTDroneControlState);

      Time.timeScale = 1.0f;
   }
   

   /// <summary>
   /// Blocks pausing from here on; no method here clears mDisablePause again.
   /// </summary>
   public void DisablePause()
   {
      mDisablePause = true;
      mPauseRequested = false;
   }


   /// <summary>
   /// Starts the end sequence as a black fade-out. When FixedUpdate finishes it, results are saved
   /// and the event scene loads on success or the game over scene on failure. Pausing is cut off
   /// and any pending pause request dropped.
   /// </summary>
   public void GameOver(bool success)
   {
      mGameOverRequested = true;
      mGameFadeMode = PauseHUD.eFadeMode.kBlack;
      mDisablePause = true;
      mPauseRequested = false;
      mLevelSuccessful = success;
   }


   public void AddDamageTaken(int value)
   {
      mDamageTaken += value;
   }


   /// <summary>
   /// Generic counter update in which kNone and kLast are ignored. The dedicated Add methods below
   /// index mGoalState directly without such a check.
   /// </summary>
   public void AddObjectiveAmount(LevelData.eGoal objective, int amount)
   {
      if (objective != LevelData.eGoal.kNone && objective != LevelData.eGoal.kLast)
      {
         mGoalState[(int)objective] += amount;
         SetObjectiveState();
      }
   }


   public void AddKoronite(int value, Vector3 pos)
   {
      mGoalState[(int)LevelData.eGoal.kKoronite] += value;
      SetObjectiveState();

      // Koronite score scales with the amount. For example, 3 units with a score factor of 2 add 6
      // times Defines.scoreKoronite, and the popup shows that same sum at pos.
      int tmpScoreToAdd = value * Defines.scoreKoronite * mScoreFactor;
      mScore += tmpScoreToAdd;
      mHUDScoreScript.ScorePopup(tmpScoreToAdd, pos);
   }


   public void AddCrystaliteRed(int value)
   {
      mGoalState[(int)LevelData.eGoal.kCrystalliteRed] += value;
      SetObjectiveState();
   }


   public void AddCrystaliteYellow(int value)
   {
      mGoalState[(int)LevelData.eGoal.kCrystalliteYellow] += value;
      SetObjectiveState();
   }


   public void AddCrystaliteBlue(int value)
   {
      mGoalState[(int)LevelData.eGoal.kCrystalliteBlue] += value;
      SetObjectiveState();
   }


   public void AddFossil(Vector3 pos)
   {
      mGoalState[(int)LevelData.eGoal.kFossil]++;
      SetObjectiveState();
      
      mScore += Defines.scoreFossil * mScoreFactor;
      mHUDScoreScript.ScorePopup(Defines.scoreFossil * mScoreFactor, pos);
   }


   public void AddMasterFossil(Vector3 pos)
   {
      mGoalState[(int)LevelData.eGoal.kMasterFossil]++;
      SetObjectiveState();
      
      mScore += Defines.scoreFossil * mScoreFactor;
      mHUDScoreScript.ScorePopup(Defines.scoreFossil * mScoreFactor, pos);
   }


   /// <summary>
   /// A mine counts toward both the general mine goal and its own type, so one limpet mine raises
   /// two counters.
   /// </summary>
   public void AddLimpetMine(Vector3 pos)
   {
      mGoalState[(int)LevelData.eGoal.kMine]++;
      mGoalState[(int)LevelData.eGoal.kLimpetMine]++;
      SetObjectiveState();
      
      mScore += Defines.scoreMine * mScoreFactor;
      mHUDScoreScript.ScorePopup(Defines.scoreMine * mScoreFactor, pos);
   }


   public void AddProximityMine(Vector3 pos)
   {
      mGoalState[(int)LevelData.eGoal.kMine]++;
      mGoalState[(int)LevelData.eGoal.kProximityMine]++;
      SetObjectiveState();
      
      mScore += Defines.scoreMine * mScoreFactor;
      mHUDScoreScript.ScorePopup(Defines.scoreMine * mScoreFactor, pos);
   }
   
   
   public void AddActivator(Vector3 pos)
   {
     // Counted and scored only when mAppValid, which Start sets from the application's
     // genuine-check properties; otherwise the call does nothing.
     if (mAppValid)
     {
       mGoalState[(int)LevelData.eGoal.kActivator]++;
       SetObjectiveState();
       
       mScore += Defines.scoreActivator * mScoreFactor;
       mHUDScoreScript.ScorePopup(Defines.scoreActivator * mScoreFactor, pos);
     }
   }


   public void AddScanner(Vector3 pos)
   {
      mGoalState[(int)LevelData.eGoal.kScanner]++;
      SetObjectiveState();

      mScore += Defines.scoreScanner * mScoreFactor;
      mHUDScoreScript.ScorePopup(Defines.scoreScanner * mScoreFactor, pos);
   }


   public void AddAncientDoor(Vector3 pos)
   {
      mGoalState[(int)LevelData.eGoal.kAncientDoor]++;
      SetObjectiveState();

      mScore += Defines.scoreAncientDoor * mScoreFactor;
      mHUDScoreScript.ScorePopup(Defines.scoreAncientDoor * mScoreFactor, pos);
   }


   public void AddTDrone(Vector3 pos)
   {
      mGoalState[(int)LevelData.eGoal.kTDrone]++;
      SetObjectiveState();

      // always reward TDrone upgrade
      mScore += Defines.scoreTDrone * mScoreFactor;
      mHUDScoreScript.ScorePopup(Defines.scoreTDrone * mScoreFactor, pos);
   }


   public void RegionExplored()
   {
      mGoalState[(int)LevelData.eGoal.kExploreRegion]++;
      SetObjectiveState();
   }


   /// <summary>
   /// Both IDs are zero-based and must be below Defines.numArtifacts and
   /// Defines.numArtifactFragments. Collecting the same fragment twice raises the kArtifact counter
   /// and the score twice while the flag just stays true.
   /// </summary>
   public void AddArtifactFragment(Vector3 pos, int artifactID, int fragmentID) // starting with 0
   {
      mGoalState[(int)LevelData.eGoal.kArtifact]++;
      SetObjectiveState();

      mArtifacts[artifactID].fragments[fragmentID] = true;

      
      mScore += Defines.scoreArtifactFragment * mScoreFactor;
      mHUDScoreScript.ScorePopup(Defines.scoreArtifactFragment * mScoreFactor, pos);
   }


   public void AddAlienDevice()
   {
     if (mAppValid)
     {
       mGoalState[(int)LevelData.eGoal.kAlienDevice]++;
       SetObjectiveState();
     }
   }


   public void AddCollectorRed(int value)
   {
      mGoalState[(int)LevelData.eGoal.kCollectorRed] += value;
      SetObjectiveState();
   }


   public void AddCollectorYellow(int value)
   {
      mGoalState[(int)LevelData.eGoal.kCollectorYellow] += value;
      SetObjectiveState();
   }


   public void AddCollectorBlue(int value)
   {
      mGoalState[(int)LevelData.eGoal.kCollectorBlue] += value;
      SetObjectiveState();
   }


   public void AddRelic(Vector3 pos)
   {
      mGoalState[(int)LevelData.eGoal.kRelic]++;
      SetObjectiveState();
      
      mScore += Defines.scoreRelic * mScoreFactor;
      mHUDScoreScript.ScorePopup(Defines.scoreRelic * mScoreFactor, pos);
   }

	
   /// <summary>
   /// Pushes the whole counter array to Objective. Every counter change above calls it, so the
   /// display follows each update.
   /// </summary>
   public void SetObjectiveState()
   {
      mObjectiveScript.SetProgress(mGoalState);	
   }


   public LevelData GetLevelDataObj()
   {
      return mLevelData;
   }
   
   
   /// <summary>
   /// Returns the live array, not a copy. Callers see later updates, and any change they make
   /// alters the counters that are saved at the end.
   /// </summary>
   public int[] GetGoalState()
   {
      return mGoalState;
   }
   
   
   public int GetScore()
   {
      return mScore;
   }
   
   
   public float GetPlayTime()
   {
      return mPlayTime;
   }
}
