/*
 * Keeps the game's lasting state in one MonoBehaviour and stores it in Unity PlayerPrefs under
 * short string keys. That state is progress and statistics for each difficulty, the counts from
 * the current mission, the settings and the screen-visit counters. Awake builds the artifact and
 * event arrays, clears the event flags and loads everything. Only then does it fix the score
 * factor from the loaded difficulty and look up the DataTracker object. At the end of a mission,
 * SetLevelData either reloads the saved state (on failure) or merges the mission's results into
 * the current difficulty's records, raising event flags for trophies, records and unlocks. It then
 * saves and passes itself to DataTracker. LoadData and SaveData must use the same key for each
 * value, or saved data silently falls back to defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalData : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Supplies each level's maxDamage and score thresholds, indexed by aLevelID in
    /// ComputeHighscore and SetLevelData.
    /// </summary>
    private LevelData mLevelData = new LevelData();
    /// <summary>
    /// Public, so Unity sets it before Awake runs. LoadData checks it to decide whether the
    /// unprefixed current-mission keys and the event flags are restored.
    /// </summary>
    public bool aLoadCurrentLevelData;
    /// <summary>
    /// Index of the current level into mLevelArray, the levelData and masterFossils lists and the
    /// Defines per-level tables; restored from "LID" on every load.
    /// </summary>
    internal int aLevelID;
    internal int aHintID;
    internal Defines.eScenes aPreviousScene;
    internal Defines.eChronicles aChronicleSelection;
    internal int aLastJukeboxPage;
    internal int aJukeboxPagesVisited;
    /// <summary>
    /// This default survives loading only while no "JBLM" key exists; the first SaveData writes
    /// one.
    /// </summary>
    internal JukeboxHUD.eLoopMode aJukeboxLoopMode = JukeboxHUD.eLoopMode.kLoopAll;
    internal bool aCheatGodMode;
    internal bool aCheatHUD;
    /// <summary>
    /// aRegionsExplored through aRelics hold the counts from the last mission. SetLevelData
    /// overwrites them from goalState, and ComputeHighscore reads them from here rather than from
    /// its parameters.
    /// </summary>
    internal int aRegionsExplored;
    internal int aTDrones;
    internal int aKoronite;
    internal int aFossils;
    internal int aMasterFossils;
    internal int aLimpetMines;
    internal int aProximityMines;
    internal int aActivator;
    internal int aScanner;
    internal int aArtifactFragments;
    internal int aAncientDoors;
    internal int aRelics;
    /// <summary>
    /// The current mission's fragment flags, one sArtifact per artifact, added in Awake. They are
    /// kept apart from the per-difficulty record, which only ever gains fragments.
    /// </summary>
    internal List<sArtifact> aArtifacts = new List<sArtifact>();
    internal bool aLevelSuccessful;
    internal int aDamageTaken;
    /// <summary>
    /// Notification flags indexed by eEvents. They are sized in Awake, cleared at the start of each
    /// SetLevelData and saved as "E0", "E1" and so on.
    /// </summary>
    internal bool[] aEvents;
    internal int aStatisticDisplayID;
    /// <summary>
    /// The settings from here to aControlScale keep these initial values until the matching key
    /// exists in PlayerPrefs.
    /// </summary>
    internal float aMasterVolume = 0.5f;
    internal float aMusicVolume = 1f;
    internal float aEffectVolume = 1f;
    internal bool aPostBloom;
    internal float aPostBrightness = 1f;
    internal bool aNavHelper = true;
    internal bool aLeftHanded;
    internal bool aRumble = true;
    internal bool aController = true;
    internal float aControlScale = 1f;
    /// <summary>
    /// Its int value indexes aDifficultyData and Defines.difficultyScoreFactor, so it must stay
    /// within the eDifficulty range.
    /// </summary>
    internal eDifficulty aDifficultyLevel = eDifficulty.kNormal;
    internal bool aInitialDifficultyChosen;
    internal bool aControllerMogaPro;
    internal bool aControllerMogaPocket;
    internal bool aControllerMogaHID;
    internal bool aControllerPS3;
    /// <summary>
    /// The launch and screen counters are only loaded and saved here, under keys ending in "CL"
    /// (plus "LC"); nothing in this class increments them.
    /// </summary>
    internal int aLaunchCount;
    internal int aArtifactCalls;
    internal int aBriefingCalls;
    internal int aChronicleSelectionCalls;
    internal int aChronicleCalls;
    internal int aCreditsCalls;
    internal int aTritonLogCalls;
    internal int aGamesCalls;
    internal int aHelpControllerCalls;
    internal int aHelpHUDCalls;
    internal int aJukeboxCalls;
    internal int aMainMenuCalls;
    internal int aMissionsCalls;
    internal int aOptionsControlCalls;
    internal int aOptionsDifficultyCalls;
    internal int aOptionsGraphicsCalls;
    internal int aOptionsSoundCalls;
    internal int aOptionsCalls;
    /// <summary>
    /// One sDifficulty per difficulty level, filled in the constructor, so LoadData can index every
    /// entry.
    /// </summary>
    internal List<sDifficulty> aDifficultyData = new List<sDifficulty>();
    /// <summary>
    /// Set once in Awake from the loaded difficulty. ComputeHighscore multiplies every score term
    /// by it.
    /// </summary>
    private int mScoreFactor;
    /// <summary>
    /// Found by name in Awake and called at the end of SetLevelData, so a scene without a
    /// "DataTracker" object leaves it null.
    /// </summary>
    private DataTracker mDataTrackerScript;

    /// <summary>
    /// Fills aDifficultyData at construction, so it already has numDifficultyLevel entries when
    /// Awake calls LoadData.
    /// </summary>
    public GlobalData()
    {
        for (int num = 0; num < Defines.numDifficultyLevel; num++)
        {
            this.aDifficultyData.Add(new sDifficulty());
        }
    }

    /// <summary>
    /// The order matters. aArtifacts and aEvents must exist before ClearEventFlags and LoadData
    /// write into them, and the score factor must be read after LoadData has restored
    /// aDifficultyLevel.
    /// </summary>
    public void Awake()
    {
        for (int num = 0; num < Defines.numArtifacts; num++)
        {
            this.aArtifacts.Add(new sArtifact());
        }
        // eEvents.kLast is the count of real events, so the array has exactly one slot per event.
        this.aEvents = new bool[(int) eEvents.kLast];
        this.ClearEventFlags();
        this.LoadData();
        // Example: a saved "DLevel" of 2 (kHard) selects difficultyScoreFactor[2] for the rest of
        // this object's life.
        this.mScoreFactor = Defines.difficultyScoreFactor[(int) this.aDifficultyLevel];
        this.mDataTrackerScript = UnityEngine.GameObject.Find("DataTracker").GetComponent("DataTracker") as DataTracker;
    }

    /// <summary>
    /// Resets every event flag. SetLevelData calls it so that only notifications from the latest
    /// mission remain set.
    /// </summary>
    private void ClearEventFlags()
    {
        for (int num = 0; num < this.aEvents.Length; num++)
        {
            this.aEvents[num] = false;
        }
    }

    /// <summary>
    /// Adds one term for each collected kind of item, each count times its Defines score times
    /// mScoreFactor. It reads the fields that SetLevelData has just filled from goalState.
    /// </summary>
    private int ComputeHighscore(int[] goalState, int damageTaken)
    {
        // Damage below the level's maxDamage earns navigation points; Math.Max stops heavy damage
        // from subtracting. Example: maxDamage 10 and 3 damage give 7, while 14 damage gives 0.
        int navigationMastery = Math.Max((this.mLevelData.mLevelArray[this.aLevelID].maxDamage - this.aDamageTaken), 0);
        // Limpet and proximity mines score alike, as do normal and master fossils, so each pair is
        // summed before multiplying.
        int mines = this.aLimpetMines + this.aProximityMines;
        int fossils = this.aFossils + this.aMasterFossils;
        int score = 0;
        // Example with made-up constants: 7 mastery points, a scoreNavigationMastery of 100 and a
        // factor of 2 add 1400.
        score += (navigationMastery * Defines.scoreNavigationMastery) * this.mScoreFactor;
        score += (this.aTDrones * Defines.scoreTDrone) * this.mScoreFactor;
        score += (this.aKoronite * Defines.scoreKoronite) * this.mScoreFactor;
        score += (mines * Defines.scoreMine) * this.mScoreFactor;
        score += (fossils * Defines.scoreFossil) * this.mScoreFactor;
        score += (this.aScanner * Defines.scoreScanner) * this.mScoreFactor;
        score += (this.aActivator * Defines.scoreActivator) * this.mScoreFactor;
        score += (this.aArtifactFragments * Defines.scoreArtifactFragment) * this.mScoreFactor;
        score += (this.aAncientDoors * Defines.scoreAncientDoor) * this.mScoreFactor;
        return (score + (this.aRelics * Defines.scoreRelic) * this.mScoreFactor);
    }

    /// <summary>
    /// Counts collected fragments, not whole artifacts, in the current difficulty's record.
    /// Example: both fragments of artifact 0 plus one fragment of artifact 1 returns 3.
    /// </summary>
    public int NumArtifacts()
    {
        int count = 0;
        for (int i = 0; i < Defines.numArtifacts; i++)
        {
            for (int j = 0; j < Defines.numArtifactFragments; j++)
            {
                if (this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[j])
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Restores state from PlayerPrefs. Per-difficulty keys start with "DLevel" plus the index,
    /// such as "DLevel1HLS" for difficulty 1. SetLevelData also calls it to discard unsaved changes
    /// after a failed mission.
    /// </summary>
    private void LoadData()
    {
        for (int num = 0; num < Defines.numDifficultyLevel; num++)
        {
            // A default of -1 means no level solved, which matches the sDifficulty initial value.
            this.aDifficultyData[num].highestLevelSolved = PlayerPrefs.GetInt(("DLevel" + num) + "HLS", -1);
            this.aDifficultyData[num].narulApocalypticPagesViewed = PlayerPrefs.GetInt(("DLevel" + num) + "NAPV");
            this.aDifficultyData[num].narulElderPagesViewed = PlayerPrefs.GetInt(("DLevel" + num) + "NEPV");
            this.aDifficultyData[num].artifactsViewed = PlayerPrefs.GetInt(("DLevel" + num) + "AV");
            this.aDifficultyData[num].masterFossilsViewed = PlayerPrefs.GetInt(("DLevel" + num) + "MFV");
            for (int i = 0; i < Defines.numArtifacts; i++)
            {
                for (int j = 0; j < Defines.numArtifactFragments; j++)
                {
                    // The key joins the difficulty, "A", the artifact index and the fragment
                    // index. Example: difficulty 0, artifact 1, fragment 2 reads "DLevel0A12"; a
                    // stored 1 means collected.
                    this.aDifficultyData[num].artifacts[i].fragments[j] = PlayerPrefs.GetInt(((("DLevel" + num) + "A") + i) + j) == 1;
                }
            }
            for (int k = 0; k < Defines.numLevel; k++)
            {
                // Example: difficulty 2, level 3 reads "DLevel2MF3". A missing key gives 0.
                this.aDifficultyData[num].masterFossils[k] = PlayerPrefs.GetInt(("DLevel" + num) + "MF" + k);
            }
            // Booleans are stored as ints. Only an exact 1 reads as true, so a missing key yields
            // false.
            this.aDifficultyData[num].khiInstalled = PlayerPrefs.GetInt(("DLevel" + num) + "KI") == 1;
            this.aDifficultyData[num].rahInstalled = PlayerPrefs.GetInt(("DLevel" + num) + "RI") == 1;
            this.aDifficultyData[num].sethInstalled = PlayerPrefs.GetInt(("DLevel" + num) + "SI") == 1;
            this.aDifficultyData[num].ziInstalled = PlayerPrefs.GetInt(("DLevel" + num) + "ZI") == 1;
            for (int m = 0; m < Defines.numLevel; m++)
            {
                // These three default to 0 when missing, which is also their initial value.
                this.aDifficultyData[num].levelData[m].oldHighscore = PlayerPrefs.GetInt((("DLevel" + num) + "L" + m) + "OH");
                this.aDifficultyData[num].levelData[m].highscore = PlayerPrefs.GetInt((("DLevel" + num) + "L" + m) + "H");
                this.aDifficultyData[num].levelData[m].relicsCollected = PlayerPrefs.GetInt((("DLevel" + num) + "L" + m) + "RC");
                // The HasKey guards keep the int.MaxValue initial values of playTime and
                // damageTaken when nothing is stored. This keeps a never-cleared level as having
                // no record. If the key is absent during a reload, the in-memory value is kept as
                // it is.
                if (PlayerPrefs.HasKey((("DLevel" + num) + "L" + m) + "PT"))
                {
                    this.aDifficultyData[num].levelData[m].playTime = PlayerPrefs.GetInt((("DLevel" + num) + "L" + m) + "PT");
                }
                if (PlayerPrefs.HasKey((("DLevel" + num) + "L" + m) + "DT"))
                {
                    this.aDifficultyData[num].levelData[m].damageTaken = PlayerPrefs.GetInt((("DLevel" + num) + "L" + m) + "DT");
                }
                if (PlayerPrefs.HasKey((("DLevel" + num) + "L" + m) + "MW"))
                {
                    this.aDifficultyData[num].levelData[m].missionsWon = PlayerPrefs.GetInt((("DLevel" + num) + "L" + m) + "MW");
                }
                if (PlayerPrefs.HasKey((("DLevel" + num) + "L" + m) + "ML"))
                {
                    this.aDifficultyData[num].levelData[m].missionsLost = PlayerPrefs.GetInt((("DLevel" + num) + "L" + m) + "ML");
                }
            }
            this.aDifficultyData[num].statMissionsWon = PlayerPrefs.GetInt(("DLevel" + num) + "STATMW");
            this.aDifficultyData[num].statMissionsLost = PlayerPrefs.GetInt(("DLevel" + num) + "STATML");
            this.aDifficultyData[num].statTotalPlaytime = PlayerPrefs.GetInt(("DLevel" + num) + "STATPT");
            this.aDifficultyData[num].statTotalKoronite = PlayerPrefs.GetInt(("DLevel" + num) + "STATK");
            this.aDifficultyData[num].statTotalCrystalliteRed = PlayerPrefs.GetInt(("DLevel" + num) + "STATCR");
            this.aDifficultyData[num].statTotalCrystalliteYellow = PlayerPrefs.GetInt(("DLevel" + num) + "STATCY");
            this.aDifficultyData[num].statTotalCrystalliteBlue = PlayerPrefs.GetInt(("DLevel" + num) + "STATCB");
            this.aDifficultyData[num].statTDronesCollected = PlayerPrefs.GetInt(("DLevel" + num) + "STATTDC");
            this.aDifficultyData[num].statTDronesUsed = PlayerPrefs.GetInt(("DLevel" + num) + "STATTDU");
            this.aDifficultyData[num].statBoldersDestroyed = PlayerPrefs.GetInt(("DLevel" + num) + "STATBD");
            this.aDifficultyData[num].statAncientBoldersDestroyed = PlayerPrefs.GetInt(("DLevel" + num) + "STATABD");
            this.aDifficultyData[num].statStalactitesDestroyed = PlayerPrefs.GetInt(("DLevel" + num) + "STATSD");
            this.aDifficultyData[num].statHollowRocksDestroyed = PlayerPrefs.GetInt(("DLevel" + num) + "STATHRD");
            this.aDifficultyData[num].statVasesDestroyed = PlayerPrefs.GetInt(("DLevel" + num) + "STATVD");
            this.aDifficultyData[num].statLimpetMinesDestroyed = PlayerPrefs.GetInt(("DLevel" + num) + "STATLMD");
            this.aDifficultyData[num].statProximityMinesDestroyed = PlayerPrefs.GetInt(("DLevel" + num) + "STATPMD");
            this.aDifficultyData[num].statGasPlantsDestroyed = PlayerPrefs.GetInt(("DLevel" + num) + "STATGPD");
            this.aDifficultyData[num].statFossilsCollected = PlayerPrefs.GetInt(("DLevel" + num) + "STATFC");
            this.aDifficultyData[num].statMasterFossilsCollected = PlayerPrefs.GetInt(("DLevel" + num) + "STATMFC");
            this.aDifficultyData[num].statTotalCollisions = PlayerPrefs.GetInt(("DLevel" + num) + "STATTC");
            // Travel distance is the only float per-difficulty statistic, so it uses GetFloat and
            // must match SetFloat in SaveData.
            this.aDifficultyData[num].statTotalTravelDistance = PlayerPrefs.GetFloat(("DLevel" + num) + "STATTTD");
        }
        // The unprefixed mission counts, mission fragments and event flags are restored only when
        // aLoadCurrentLevelData is set. Otherwise they keep their current values.
        if (this.aLoadCurrentLevelData)
        {
            this.aTDrones = PlayerPrefs.GetInt("TD");
            this.aKoronite = PlayerPrefs.GetInt("K");
            this.aFossils = PlayerPrefs.GetInt("F");
            this.aMasterFossils = PlayerPrefs.GetInt("MF");
            this.aLimpetMines = PlayerPrefs.GetInt("LM");
            this.aProximityMines = PlayerPrefs.GetInt("PM");
            this.aActivator = PlayerPrefs.GetInt("AC");
            this.aScanner = PlayerPrefs.GetInt("S");
            this.aRegionsExplored = PlayerPrefs.GetInt("RE");
            this.aArtifactFragments = PlayerPrefs.GetInt("AF");
            this.aAncientDoors = PlayerPrefs.GetInt("AD");
            this.aRelics = PlayerPrefs.GetInt("R");
            this.aLevelSuccessful = PlayerPrefs.GetInt("LS") == 1;
            this.aDamageTaken = PlayerPrefs.GetInt("DT");
            for (int n = 0; n < Defines.numArtifacts; n++)
            {
                for (int num5 = 0; num5 < Defines.numArtifactFragments; num5++)
                {
                    // Mission fragments use "A", the artifact index and the fragment index with no
                    // difficulty prefix, such as "A03". This keeps them apart from the "DLevel…A…"
                    // record keys.
                    this.aArtifacts[n].fragments[num5] = PlayerPrefs.GetInt(("A" + n) + num5) == 1;
                }
            }
            for (int o = 0; o < this.aEvents.Length; o++)
            {
                // Needs aEvents to be allocated already, which Awake does before calling LoadData.
                this.aEvents[o] = PlayerPrefs.GetInt("E" + o) == 1;
            }
        }
        // These navigation values are read without HasKey, so a fresh install starts at 0, or at
        // the first enum value for the two casts.
        this.aStatisticDisplayID = PlayerPrefs.GetInt("STATDID");
        this.aLevelID = PlayerPrefs.GetInt("LID");
        this.aHintID = PlayerPrefs.GetInt("HID");
        // The stored int is cast straight to the enum with no range check, so a value outside
        // Defines.eScenes still loads.
        this.aPreviousScene = (Defines.eScenes) PlayerPrefs.GetInt("PS");
        this.aChronicleSelection = (Defines.eChronicles) PlayerPrefs.GetInt("CS");
        this.aLastJukeboxPage = PlayerPrefs.GetInt("LJBP");
        this.aJukeboxPagesVisited = PlayerPrefs.GetInt("JBPV");
        // From here on each setting is overwritten only if its key exists. Otherwise the field
        // initializer, or the value already in memory on a reload, is kept.
        if (PlayerPrefs.HasKey("JBLM"))
        {
            this.aJukeboxLoopMode = (JukeboxHUD.eLoopMode) PlayerPrefs.GetInt("JBLM");
        }
        if (PlayerPrefs.HasKey("CGM"))
        {
            this.aCheatGodMode = PlayerPrefs.GetInt("CGM") == 1;
        }
        if (PlayerPrefs.HasKey("CH"))
        {
            this.aCheatHUD = PlayerPrefs.GetInt("CH") == 1;
        }
        if (PlayerPrefs.HasKey("VMaster"))
        {
            this.aMasterVolume = PlayerPrefs.GetFloat("VMaster");
        }
        if (PlayerPrefs.HasKey("VMusic"))
        {
            this.aMusicVolume = PlayerPrefs.GetFloat("VMusic");
        }
        if (PlayerPrefs.HasKey("VEffect"))
        {
            this.aEffectVolume = PlayerPrefs.GetFloat("VEffect");
        }
        if (PlayerPrefs.HasKey("GPostBloom"))
        {
            this.aPostBloom = PlayerPrefs.GetInt("GPostBloom") == 1;
        }
        if (PlayerPrefs.HasKey("GPostBright"))
        {
            this.aPostBrightness = PlayerPrefs.GetFloat("GPostBright");
        }
        if (PlayerPrefs.HasKey("CNavHelper"))
        {
            this.aNavHelper = PlayerPrefs.GetInt("CNavHelper") == 1;
        }
        if (PlayerPrefs.HasKey("CLeftHanded"))
        {
            this.aLeftHanded = PlayerPrefs.GetInt("CLeftHanded") == 1;
        }
        if (PlayerPrefs.HasKey("CRumble"))
        {
            this.aRumble = PlayerPrefs.GetInt("CRumble") == 1;
        }
        if (PlayerPrefs.HasKey("CController"))
        {
            this.aController = PlayerPrefs.GetInt("CController") == 1;
        }
        if (PlayerPrefs.HasKey("CScale"))
        {
            this.aControlScale = PlayerPrefs.GetFloat("CScale");
        }
        // The bare "DLevel" key holds the selected difficulty. It does not clash with the prefixed
        // keys, which always carry a suffix after the index.
        if (PlayerPrefs.HasKey("DLevel"))
        {
            this.aDifficultyLevel = (eDifficulty) PlayerPrefs.GetInt("DLevel");
        }
        if (PlayerPrefs.HasKey("IDC"))
        {
            this.aInitialDifficultyChosen = PlayerPrefs.GetInt("IDC") == 1;
        }
        if (PlayerPrefs.HasKey("CMPR"))
        {
            this.aControllerMogaPro = PlayerPrefs.GetInt("CMPR") == 1;
        }
        if (PlayerPrefs.HasKey("CMPO"))
        {
            this.aControllerMogaPocket = PlayerPrefs.GetInt("CMPO") == 1;
        }
        if (PlayerPrefs.HasKey("CMH"))
        {
            this.aControllerMogaHID = PlayerPrefs.GetInt("CMH") == 1;
        }
        if (PlayerPrefs.HasKey("CPS3"))
        {
            this.aControllerPS3 = PlayerPrefs.GetInt("CPS3") == 1;
        }
        if (PlayerPrefs.HasKey("LC"))
        {
            this.aLaunchCount = PlayerPrefs.GetInt("LC");
        }
        if (PlayerPrefs.HasKey("ACL"))
        {
            this.aArtifactCalls = PlayerPrefs.GetInt("ACL");
        }
        if (PlayerPrefs.HasKey("BCL"))
        {
            this.aBriefingCalls = PlayerPrefs.GetInt("BCL");
        }
        if (PlayerPrefs.HasKey("CSCL"))
        {
            this.aChronicleSelectionCalls = PlayerPrefs.GetInt("CSCL");
        }
        if (PlayerPrefs.HasKey("CCL"))
        {
            this.aChronicleCalls = PlayerPrefs.GetInt("CCL");
        }
        if (PlayerPrefs.HasKey("CRCL"))
        {
            this.aCreditsCalls = PlayerPrefs.GetInt("CRCL");
        }
        if (PlayerPrefs.HasKey("TLCL"))
        {
            this.aTritonLogCalls = PlayerPrefs.GetInt("TLCL");
        }
        if (PlayerPrefs.HasKey("GCL"))
        {
            this.aGamesCalls = PlayerPrefs.GetInt("GCL");
        }
        if (PlayerPrefs.HasKey("HCCL"))
        {
            this.aHelpControllerCalls = PlayerPrefs.GetInt("HCCL");
        }
        if (PlayerPrefs.HasKey("HHCL"))
        {
            this.aHelpHUDCalls = PlayerPrefs.GetInt("HHCL");
        }
        if (PlayerPrefs.HasKey("JCL"))
        {
            this.aJukeboxCalls = PlayerPrefs.GetInt("JCL");
        }
        if (PlayerPrefs.HasKey("MMCL"))
        {
            this.aMainMenuCalls = PlayerPrefs.GetInt("MMCL");
        }
        if (PlayerPrefs.HasKey("MCL"))
        {
            this.aMissionsCalls = PlayerPrefs.GetInt("MCL");
        }
        if (PlayerPrefs.HasKey("OCCL"))
        {
            this.aOptionsControlCalls = PlayerPrefs.GetInt("OCCL");
        }
        if (PlayerPrefs.HasKey("ODCL"))
        {
            this.aOptionsDifficultyCalls = PlayerPrefs.GetInt("ODCL");
        }
        if (PlayerPrefs.HasKey("OGCL"))
        {
            this.aOptionsGraphicsCalls = PlayerPrefs.GetInt("OGCL");
        }
        if (PlayerPrefs.HasKey("OSCL"))
        {
            this.aOptionsSoundCalls = PlayerPrefs.GetInt("OSCL");
        }
        if (PlayerPrefs.HasKey("OCL"))
        {
            this.aOptionsCalls = PlayerPrefs.GetInt("OCL");
        }
    }

    /// <summary>
    /// Writes every key that LoadData reads, unconditionally, so after the first save every HasKey
    /// guard in LoadData passes. It ends with PlayerPrefs.Save to flush to storage.
    /// </summary>
    public void SaveData()
    {
        for (int num = 0; num < Defines.numDifficultyLevel; num++)
        {
            // The per-difficulty section mirrors LoadData key for key. Changing a suffix here
            // without changing LoadData loses that value on the next launch.
            PlayerPrefs.SetInt(("DLevel" + num) + "HLS", this.aDifficultyData[num].highestLevelSolved);
            PlayerPrefs.SetInt(("DLevel" + num) + "NAPV", this.aDifficultyData[num].narulApocalypticPagesViewed);
            PlayerPrefs.SetInt(("DLevel" + num) + "NEPV", this.aDifficultyData[num].narulElderPagesViewed);
            PlayerPrefs.SetInt(("DLevel" + num) + "AV", this.aDifficultyData[num].artifactsViewed);
            PlayerPrefs.SetInt(("DLevel" + num) + "MFV", this.aDifficultyData[num].masterFossilsViewed);
            for (int i = 0; i < Defines.numArtifacts; i++)
            {
                for (int j = 0; j < Defines.numArtifactFragments; j++)
                {
                    PlayerPrefs.SetInt(((("DLevel" + num) + "A") + i) + j, this.aDifficultyData[num].artifacts[i].fragments[j] ? 1 : 0);
                }
            }
            for (int k = 0; k < Defines.numLevel; k++)
            {
                PlayerPrefs.SetInt(("DLevel" + num) + "MF" + k, this.aDifficultyData[num].masterFossils[k]);
            }
            PlayerPrefs.SetInt(("DLevel" + num) + "KI", this.aDifficultyData[num].khiInstalled ? 1 : 0);
            PlayerPrefs.SetInt(("DLevel" + num) + "RI", this.aDifficultyData[num].rahInstalled ? 1 : 0);
            PlayerPrefs.SetInt(("DLevel" + num) + "SI", this.aDifficultyData[num].sethInstalled ? 1 : 0);
            PlayerPrefs.SetInt(("DLevel" + num) + "ZI", this.aDifficultyData[num].ziInstalled ? 1 : 0);
            for (int m = 0; m < Defines.numLevel; m++)
            {
                PlayerPrefs.SetInt((("DLevel" + num) + "L" + m) + "OH", this.aDifficultyData[num].levelData[m].oldHighscore);
                PlayerPrefs.SetInt((("DLevel" + num) + "L" + m) + "H", this.aDifficultyData[num].levelData[m].highscore);
                // Writes int.MaxValue when no time is recorded. LoadData reads that back, so the
                // sentinel survives the round trip.
                PlayerPrefs.SetInt((("DLevel" + num) + "L" + m) + "PT", this.aDifficultyData[num].levelData[m].playTime);
                PlayerPrefs.SetInt((("DLevel" + num) + "L" + m) + "DT", this.aDifficultyData[num].levelData[m].damageTaken);
                PlayerPrefs.SetInt((("DLevel" + num) + "L" + m) + "RC", this.aDifficultyData[num].levelData[m].relicsCollected);
                PlayerPrefs.SetInt((("DLevel" + num) + "L" + m) + "MW", this.aDifficultyData[num].levelData[m].missionsWon);
                PlayerPrefs.SetInt((("DLevel" + num) + "L" + m) + "ML", this.aDifficultyData[num].levelData[m].missionsLost);
            }
            PlayerPrefs.SetInt(("DLevel" + num) + "STATMW", this.aDifficultyData[num].statMissionsWon);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATML", this.aDifficultyData[num].statMissionsLost);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATPT", this.aDifficultyData[num].statTotalPlaytime);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATK", this.aDifficultyData[num].statTotalKoronite);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATCR", this.aDifficultyData[num].statTotalCrystalliteRed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATCY", this.aDifficultyData[num].statTotalCrystalliteYellow);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATCB", this.aDifficultyData[num].statTotalCrystalliteBlue);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATTDC", this.aDifficultyData[num].statTDronesCollected);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATTDU", this.aDifficultyData[num].statTDronesUsed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATBD", this.aDifficultyData[num].statBoldersDestroyed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATABD", this.aDifficultyData[num].statAncientBoldersDestroyed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATSD", this.aDifficultyData[num].statStalactitesDestroyed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATHRD", this.aDifficultyData[num].statHollowRocksDestroyed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATVD", this.aDifficultyData[num].statVasesDestroyed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATLMD", this.aDifficultyData[num].statLimpetMinesDestroyed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATPMD", this.aDifficultyData[num].statProximityMinesDestroyed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATGPD", this.aDifficultyData[num].statGasPlantsDestroyed);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATFC", this.aDifficultyData[num].statFossilsCollected);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATMFC", this.aDifficultyData[num].statMasterFossilsCollected);
            PlayerPrefs.SetInt(("DLevel" + num) + "STATTC", this.aDifficultyData[num].statTotalCollisions);
            // SetFloat matches the GetFloat in LoadData; an int write here would not read back as
            // the same value.
            PlayerPrefs.SetFloat(("DLevel" + num) + "STATTTD", this.aDifficultyData[num].statTotalTravelDistance);
        }
        // Mission counts are written whether or not aLoadCurrentLevelData is set; that flag only
        // affects loading.
        PlayerPrefs.SetInt("TD", this.aTDrones);
        PlayerPrefs.SetInt("K", this.aKoronite);
        PlayerPrefs.SetInt("F", this.aFossils);
        PlayerPrefs.SetInt("MF", this.aMasterFossils);
        PlayerPrefs.SetInt("LM", this.aLimpetMines);
        PlayerPrefs.SetInt("PM", this.aProximityMines);
        PlayerPrefs.SetInt("AC", this.aActivator);
        PlayerPrefs.SetInt("S", this.aScanner);
        PlayerPrefs.SetInt("RE", this.aRegionsExplored);
        PlayerPrefs.SetInt("AF", this.aArtifactFragments);
        PlayerPrefs.SetInt("AD", this.aAncientDoors);
        PlayerPrefs.SetInt("R", this.aRelics);
        PlayerPrefs.SetInt("LS", this.aLevelSuccessful ? 1 : 0);
        PlayerPrefs.SetInt("DT", this.aDamageTaken);
        for (int n = 0; n < Defines.numArtifacts; n++)
        {
            for (int num5 = 0; num5 < Defines.numArtifactFragments; num5++)
            {
                PlayerPrefs.SetInt(("A" + n) + num5, this.aArtifacts[n].fragments[num5] ? 1 : 0);
            }
        }
        for (int i = 0; i < this.aEvents.Length; i++)
        {
            // The flags raised by the latest SetLevelData are persisted, so a later scene that
            // loads with aLoadCurrentLevelData set can show them.
            PlayerPrefs.SetInt("E" + i, this.aEvents[i] ? 1 : 0);
        }
        PlayerPrefs.SetInt("STATDID", this.aStatisticDisplayID);
        PlayerPrefs.SetInt("LID", this.aLevelID);
        PlayerPrefs.SetInt("HID", this.aHintID);
        PlayerPrefs.SetInt("PS", (int) this.aPreviousScene);
        PlayerPrefs.SetInt("CS", (int) this.aChronicleSelection);
        PlayerPrefs.SetInt("LJBP", this.aLastJukeboxPage);
        PlayerPrefs.SetInt("JBPV", this.aJukeboxPagesVisited);
        PlayerPrefs.SetInt("JBLM", (int) this.aJukeboxLoopMode);
        PlayerPrefs.SetInt("CGM", this.aCheatGodMode ? 1 : 0);
        PlayerPrefs.SetInt("CH", this.aCheatHUD ? 1 : 0);
        PlayerPrefs.SetFloat("VMaster", this.aMasterVolume);
        PlayerPrefs.SetFloat("VMusic", this.aMusicVolume);
        PlayerPrefs.SetFloat("VEffect", this.aEffectVolume);
        PlayerPrefs.SetInt("GPostBloom", this.aPostBloom ? 1 : 0);
        PlayerPrefs.SetFloat("GPostBright", this.aPostBrightness);
        PlayerPrefs.SetInt("CNavHelper", this.aNavHelper ? 1 : 0);
        PlayerPrefs.SetInt("CLeftHanded", this.aLeftHanded ? 1 : 0);
        PlayerPrefs.SetInt("CRumble", this.aRumble ? 1 : 0);
        PlayerPrefs.SetInt("CController", this.aController ? 1 : 0);
        PlayerPrefs.SetFloat("CScale", this.aControlScale);
        PlayerPrefs.SetInt("DLevel", (int) this.aDifficultyLevel);
        PlayerPrefs.SetInt("IDC", this.aInitialDifficultyChosen ? 1 : 0);
        PlayerPrefs.SetInt("CMPR", this.aControllerMogaPro ? 1 : 0);
        PlayerPrefs.SetInt("CMPO", this.aControllerMogaPocket ? 1 : 0);
        PlayerPrefs.SetInt("CMH", this.aControllerMogaHID ? 1 : 0);
        PlayerPrefs.SetInt("CPS3", this.aControllerPS3 ? 1 : 0);
        PlayerPrefs.SetInt("LC", this.aLaunchCount);
        PlayerPrefs.SetInt("ACL", this.aArtifactCalls);
        PlayerPrefs.SetInt("BCL", this.aBriefingCalls);
        PlayerPrefs.SetInt("CSCL", this.aChronicleSelectionCalls);
        PlayerPrefs.SetInt("CCL", this.aChronicleCalls);
        PlayerPrefs.SetInt("CRCL", this.aCreditsCalls);
        PlayerPrefs.SetInt("TLCL", this.aTritonLogCalls);
        PlayerPrefs.SetInt("GCL", this.aGamesCalls);
        PlayerPrefs.SetInt("HCCL", this.aHelpControllerCalls);
        PlayerPrefs.SetInt("HHCL", this.aHelpHUDCalls);
        PlayerPrefs.SetInt("JCL", this.aJukeboxCalls);
        PlayerPrefs.SetInt("MMCL", this.aMainMenuCalls);
        PlayerPrefs.SetInt("MCL", this.aMissionsCalls);
        PlayerPrefs.SetInt("OCCL", this.aOptionsControlCalls);
        PlayerPrefs.SetInt("ODCL", this.aOptionsDifficultyCalls);
        PlayerPrefs.SetInt("OGCL", this.aOptionsGraphicsCalls);
        PlayerPrefs.SetInt("OSCL", this.aOptionsSoundCalls);
        PlayerPrefs.SetInt("OCL", this.aOptionsCalls);
        // Without this flush, the values written above sit only in memory until Unity saves
        // PlayerPrefs by itself.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Records a finished mission. goalState is indexed by LevelData.eGoal, and artifacts must hold
    /// numArtifacts entries of numArtifactFragments flags. The method clears the events, merges
    /// results into the current difficulty on success, updates the mission counts and counters,
    /// saves, then notifies DataTracker.
    /// </summary>
    public void SetLevelData(int[] goalState, bool levelSuccessful, int damageTaken, int playTime, float travelDistance, List<sArtifact> artifacts)
    {
        if (!levelSuccessful)
        {
            // On failure the saved state is reloaded, which throws away in-memory changes made
            // since the last save. The events are cleared after the reload because LoadData may
            // restore old flags.
            this.LoadData();
            this.ClearEventFlags();
        }
        else
        {
            // Flags are cleared first so that every flag set below comes from this mission only.
            this.ClearEventFlags();
            for (int i = 0; i < Defines.numArtifacts; i++)
            {
                for (int j = 0; j < Defines.numArtifactFragments; j++)
                {
                    // The old value is taken before the merge, so a notification fires only for a
                    // fragment the record did not already have.
                    bool hadFragment = this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[j];
                    // The merge only sets flags, so a fragment once recorded for a difficulty is
                    // never cleared by a later mission.
                    if (artifacts[i].fragments[j])
                    {
                        this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[j] = true;
                        if (!hadFragment)
                        {
                            bool artifactCompleted = false;
                            // The fragments needed differ per artifact: artifact 0 needs 2,
                            // artifacts 1 and 2 need 3, and artifact 3 needs 4. Any other index
                            // leaves artifactCompleted false. Example: artifact 1 already has
                            // fragments 0 and 2, and this mission adds fragment 1, so
                            // kArtifactCompleted is raised.
                            switch (i)
                            {
                                case 0:
                                    if (this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[0] && this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[1])
                                    {
                                        artifactCompleted = true;
                                    }
                                    break;

                                case 1:
                                    if (this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[0] && (this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[1] && this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[2]))
                                    {
                                        artifactCompleted = true;
                                    }
                                    break;

                                case 2:
                                    if (this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[0] && (this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[1] && this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[2]))
                                    {
                                        artifactCompleted = true;
                                    }
                                    break;

                                case 3:
                                    if (this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[0] && ((this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[1] && this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[2]) && this.aDifficultyData[(int) this.aDifficultyLevel].artifacts[i].fragments[3]))
                                    {
                                        artifactCompleted = true;
                                    }
                                    break;
                            }
                            // This is checked for each new fragment, so a mission that finds two
                            // missing pieces can raise kNewArtifactFound for the first and
                            // kArtifactCompleted for the second.
                            if (artifactCompleted)
                            {
                                this.aEvents[(int) eEvents.kArtifactCompleted] = true;
                            }
                            else
                            {
                                this.aEvents[(int) eEvents.kNewArtifactFound] = true;
                            }
                        }
                    }
                    // The mission copy takes this mission's flags exactly, including false, unlike
                    // the per-difficulty record.
                    this.aArtifacts[i].fragments[j] = artifacts[i].fragments[j];
                }
            }
        }
        // Counts are copied for failed missions too. This happens after the reload, so the reload
        // cannot overwrite them.
        this.aRegionsExplored = goalState[(int) LevelData.eGoal.kExploreRegion];
        this.aTDrones = goalState[(int) LevelData.eGoal.kTDrone];
        this.aKoronite = goalState[(int) LevelData.eGoal.kKoronite];
        this.aActivator = goalState[(int) LevelData.eGoal.kActivator];
        this.aLimpetMines = goalState[(int) LevelData.eGoal.kLimpetMine];
        this.aProximityMines = goalState[(int) LevelData.eGoal.kProximityMine];
        this.aScanner = goalState[(int) LevelData.eGoal.kScanner];
        this.aFossils = goalState[(int) LevelData.eGoal.kFossil];
        this.aMasterFossils = goalState[(int) LevelData.eGoal.kMasterFossil];
        this.aArtifactFragments = goalState[(int) LevelData.eGoal.kArtifact];
        this.aAncientDoors = goalState[(int) LevelData.eGoal.kAncientDoor];
        this.aRelics = goalState[(int) LevelData.eGoal.kRelic];
        this.aLevelSuccessful = levelSuccessful;
        this.aDamageTaken = damageTaken;
        if (levelSuccessful)
        {
            // The previous best is kept as oldHighscore even when this run does not beat it.
            this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].oldHighscore = this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].highscore;
            // Must come after the counts above are assigned, since ComputeHighscore reads the
            // fields and not goalState.
            int score = this.ComputeHighscore(goalState, damageTaken);
            int highscore = this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].highscore;
            if (score > highscore)
            {
                this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].highscore = score;
                // Easy, Normal and Hard scale the thresholds by 1, 2 and 3. Example: a scoreGold
                // of 1000 on Normal needs 2000. A best of 1500 beaten by 2100 raises kGoldTrophy.
                int trophyFactor = (int) this.aDifficultyLevel + 1;
                // The else-if chain raises only the highest tier newly crossed. kNewHighscore
                // fires only when no tier was crossed and there was an earlier score above 0, so a
                // first clear never raises it.
                if ((highscore < (this.mLevelData.mLevelArray[this.aLevelID].scorePlatin * trophyFactor)) && (score >= (this.mLevelData.mLevelArray[this.aLevelID].scorePlatin * trophyFactor)))
                {
                    this.aEvents[(int) eEvents.kPlatinTrophy] = true;
                }
                else if ((highscore < (this.mLevelData.mLevelArray[this.aLevelID].scoreGold * trophyFactor)) && (score >= (this.mLevelData.mLevelArray[this.aLevelID].scoreGold * trophyFactor)))
                {
                    this.aEvents[(int) eEvents.kGoldTrophy] = true;
                }
                else if ((highscore < (this.mLevelData.mLevelArray[this.aLevelID].scoreSilver * trophyFactor)) && (score >= (this.mLevelData.mLevelArray[this.aLevelID].scoreSilver * trophyFactor)))
                {
                    this.aEvents[(int) eEvents.kSilverTrophy] = true;
                }
                else if ((highscore < (this.mLevelData.mLevelArray[this.aLevelID].scoreBronze * trophyFactor)) && (score >= (this.mLevelData.mLevelArray[this.aLevelID].scoreBronze * trophyFactor)))
                {
                    this.aEvents[(int) eEvents.kBronzeTrophy] = true;
                }
                else if (highscore > 0)
                {
                    this.aEvents[(int) eEvents.kNewHighscore] = true;
                }
            }
            // The stored value starts at int.MaxValue, so the first success always records its
            // damage. kPerfectNavigation fires only when the record drops to 0, and not when a 0
            // is repeated.
            int oldDamageTaken = this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].damageTaken;
            if (damageTaken < oldDamageTaken)
            {
                this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].damageTaken = damageTaken;
                if (damageTaken == 0)
                {
                    this.aEvents[(int) eEvents.kPerfectNavigation] = true;
                }
            }
            int oldPlayTime = this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].playTime;
            // Example: an old time of 95, a record time of 90 and a new time of 88 raise
            // kTimeTrophy. An old 85 and a new 80 raise kNewTimeRecord instead.
            if (playTime < oldPlayTime)
            {
                this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].playTime = playTime;
                if ((oldPlayTime > Defines.recordTime[this.aLevelID]) && (playTime <= Defines.recordTime[this.aLevelID]))
                {
                    this.aEvents[(int) eEvents.kTimeTrophy] = true;
                }
                else if (oldPlayTime < int.MaxValue)
                {
                    this.aEvents[(int) eEvents.kNewTimeRecord] = true;
                }
            }
            int oldRelicsCollected = this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].relicsCollected;
            // Keeps the best relic count. kAllRelicsFound fires only on the run that first reaches
            // the level's total from Defines.numRelics.
            if (this.aRelics > oldRelicsCollected)
            {
                this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].relicsCollected = this.aRelics;
                if (this.aRelics == Defines.numRelics[this.aLevelID])
                {
                    this.aEvents[(int) eEvents.kAllRelicsFound] = true;
                }
            }
            // This run's count replaces the stored one only when it is positive, so a run with no
            // master fossils leaves the old value.
            if (this.aMasterFossils > 0)
            {
                this.aDifficultyData[(int) this.aDifficultyLevel].masterFossils[this.aLevelID] = this.aMasterFossils;
            }
            int highestLevelSolved = this.aDifficultyData[(int) this.aDifficultyLevel].highestLevelSolved;
            // Reads entries 0, 1 and 2 directly, one per eDifficulty value. The result is the
            // furthest level solved on any difficulty, used for the jukebox check.
            int highestLevelSolvedAny = Math.Max(Math.Max(this.aDifficultyData[0].highestLevelSolved, this.aDifficultyData[1].highestLevelSolved), this.aDifficultyData[2].highestLevelSolved);
            // Runs only when this level is beyond the current difficulty's best. The best becomes
            // this level ID, not the old best plus one. Example: a best of 3 and a clear of level
            // 5 store 5.
            if (this.aLevelID > highestLevelSolved)
            {
                this.aDifficultyData[(int) this.aDifficultyLevel].highestLevelSolved = this.aLevelID;
                if (this.aLevelID == (Defines.numTrainingLevel - 1))
                {
                    this.aEvents[(int) eEvents.kTrainingCompleted] = true;
                }
                if (this.aLevelID == (Defines.numLevel - 1))
                {
                    // Clearing the last level on Normal also raises kHardModeUnlocked; Easy and
                    // Hard raise only their completion events.
                    switch (this.aDifficultyLevel)
                    {
                        case eDifficulty.kEasy:
                            this.aEvents[(int) eEvents.kEasyModeCompleted] = true;
                            break;

                        case eDifficulty.kNormal:
                            this.aEvents[(int) eEvents.kNormalModeCompleted] = true;
                            this.aEvents[(int) eEvents.kHardModeUnlocked] = true;
                            break;

                        case eDifficulty.kHard:
                            this.aEvents[(int) eEvents.kHardModeCompleted] = true;
                            break;
                    }
                }
                if (this.aLevelID > 0)
                {
                    // A new archive entry is reported when the Defines page count for this level
                    // is higher than for the level before it.
                    if ((Defines.narulApocalypticPages[this.aLevelID] > Defines.narulApocalypticPages[this.aLevelID - 1]) || (Defines.narulElderPages[this.aLevelID] > Defines.narulElderPages[this.aLevelID - 1]))
                    {
                        this.aEvents[(int) eEvents.kNewNarulArchiveEntry] = true;
                    }
                }
            }
            // A track unlock needs a level beyond every difficulty's best and a jukeboxTracksLevel
            // higher than the previous level's. For level 0, any tracks at all count.
            if ((this.aLevelID > highestLevelSolvedAny) && (((this.aLevelID > 0) && (Defines.jukeboxTracksLevel[this.aLevelID] > Defines.jukeboxTracksLevel[this.aLevelID - 1])) || ((this.aLevelID == 0) && (Defines.jukeboxTracksLevel[0] > 0))))
            {
                this.aEvents[(int) eEvents.kJukeboxTrackUnlocked] = true;
            }
        }
        // Won and lost counters are kept both for the whole difficulty and for each level.
        if (levelSuccessful)
        {
            this.aDifficultyData[(int) this.aDifficultyLevel].statMissionsWon++;
            this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].missionsWon++;
        }
        else
        {
            this.aDifficultyData[(int) this.aDifficultyLevel].statMissionsLost++;
            this.aDifficultyData[(int) this.aDifficultyLevel].levelData[this.aLevelID].missionsLost++;
        }
        // Play time and distance are added on failure too, after the reload, so they stack on the
        // saved totals.
        this.aDifficultyData[(int) this.aDifficultyLevel].statTotalPlaytime += playTime;
        this.aDifficultyData[(int) this.aDifficultyLevel].statTotalTravelDistance += travelDistance;
        // Saving comes before the tracker call, so the saved data includes this mission's flags
        // and records when DataTracker reads this object.
        this.SaveData();
        this.mDataTrackerScript.AppendLevelTracking(this);
    }

    /// <summary>
    /// Every artifact gets numArtifactFragments slots, even artifact 0, which the completion check
    /// treats as having two.
    /// </summary>
    public class sArtifact
    {
        public bool[] fragments = new bool[Defines.numArtifactFragments];
    }

    /// <summary>
    /// All saved progress and statistics for one difficulty. The constructor sizes its lists so
    /// that LoadData and SetLevelData can index them without adding entries.
    /// </summary>
    public class sDifficulty
    {
        public int narulApocalypticPagesViewed;
        public int narulElderPagesViewed;
        public int artifactsViewed;
        public int masterFossilsViewed;
        public bool khiInstalled;
        public bool rahInstalled;
        public bool sethInstalled;
        public bool ziInstalled;
        public List<GlobalData.sArtifact> artifacts = new List<GlobalData.sArtifact>();
        /// <summary>
        /// One master fossil count per level, indexed by level ID.
        /// </summary>
        public List<int> masterFossils = new List<int>();
        /// <summary>
        /// -1 means nothing solved, so solving level 0 still counts as beating the stored best.
        /// </summary>
        public int highestLevelSolved = -1;
        public List<GlobalData.sLevelData> levelData = new List<GlobalData.sLevelData>();
        public int statMissionsWon;
        public int statMissionsLost;
        public int statTotalPlaytime;
        public int statTotalKoronite;
        public int statTotalCrystalliteRed;
        public int statTotalCrystalliteYellow;
        public int statTotalCrystalliteBlue;
        public int statTDronesCollected;
        public int statTDronesUsed;
        public int statBoldersDestroyed;
        public int statAncientBoldersDestroyed;
        public int statStalactitesDestroyed;
        public int statHollowRocksDestroyed;
        public int statVasesDestroyed;
        public int statLimpetMinesDestroyed;
        public int statProximityMinesDestroyed;
        public int statGasPlantsDestroyed;
        public int statFossilsCollected;
        public int statMasterFossilsCollected;
        public int statTotalCollisions;
        public float statTotalTravelDistance;

        /// <summary>
        /// Lists are sized from Defines.numArtifacts and Defines.numLevel. Changing those constants
        /// also changes the number of keys LoadData and SaveData loop over.
        /// </summary>
        public sDifficulty()
        {
            for (int i = 0; i < Defines.numArtifacts; i++)
            {
                this.artifacts.Add(new GlobalData.sArtifact());
            }
            for (int j = 0; j < Defines.numLevel; j++)
            {
                this.masterFossils.Add(0);
            }
            for (int k = 0; k < Defines.numLevel; k++)
            {
                this.levelData.Add(new GlobalData.sLevelData());
            }
        }
    }

    /// <summary>
    /// The order matters: the int value indexes aDifficultyData and difficultyScoreFactor, and plus
    /// one it gives the trophy multiplier.
    /// </summary>
    public enum eDifficulty
    {
        kEasy,
        kNormal,
        kHard
    }

    /// <summary>
    /// Each value is an index into aEvents and part of the saved key "E" plus index, so reordering
    /// changes what saved flags mean. kLast must stay last because it sizes the array.
    /// </summary>
    public enum eEvents
    {
        kNewHighscore,
        kBronzeTrophy,
        kSilverTrophy,
        kGoldTrophy,
        kPlatinTrophy,
        kPerfectNavigation,
        kTimeTrophy,
        kNewTimeRecord,
        kNewNarulArchiveEntry,
        kNewArtifactFound,
        kArtifactCompleted,
        kAllRelicsFound,
        kJukeboxTrackUnlocked,
        kTrainingCompleted,
        kEasyModeCompleted,
        kNormalModeCompleted,
        kHardModeCompleted,
        kHardModeUnlocked,
        kLast
    }

    /// <summary>
    /// The per-level records for one difficulty. These are the best scores, times, damage and
    /// relics, plus the mission win and loss counts.
    /// </summary>
    public class sLevelData
    {
        public int oldHighscore;
        public int highscore;
        public int relicsCollected;
        public int missionsWon;
        public int missionsLost;
        /// <summary>
        /// int.MaxValue means no recorded time; SetLevelData relies on it so that any first time is
        /// an improvement and to skip kNewTimeRecord.
        /// </summary>
        public int playTime = int.MaxValue;
        /// <summary>
        /// int.MaxValue means no recorded damage, so the first successful run always sets the
        /// record.
        /// </summary>
        public int damageTaken = int.MaxValue;
    }
}
