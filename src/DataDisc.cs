/*
 * Plays the debriefing cut-scene in which the data disc opens and a DNA helix lights up one new
 * string, then fades in the debriefing menu. Start reads the saved progress for the current
 * difficulty and picks one of three modes: menu only with the disc hidden, the full animation from
 * zero, or the animation jumped to its end pose. It then saves the new fossils-viewed count.
 * FixedUpdate advances a global clock and one clamped timer per phase on fixed steps, firing
 * sounds as phases start, and Update reads those timers each frame to pose the disc, helix, lens
 * tints and camera. mShowHUD is the flag through which both paths trigger the menu fade-in.
 */
using System;
using UnityEngine;

public class DataDisc : MonoBehaviour {
	private const int cNumDNAStrings = 10;
	/// <summary>
	/// Each phase has a start time on the global clock and a duration that its own timer is clamped
	/// to; a phase timer counts only once mGlobalAnimTime reaches its start time.
	/// </summary>
	private const float cLightStartTime = 1.5f, cLightDuration = 30.0f;
	private const float cBodyStartTime = 0.7f, cBodyDuration = 2.5f;
	private const float cPanelStartTime = 2.5f, cPanelDuration = 2.0f;
	private const float cArmStartTime = 2.9f, cArmDuration = 2.8f;
	private const float cLightBeamStartTime = 3.5f, cLightBeamDuration = 2.0f;
	private const float cHelixStartTime = 5.0f, cHelixDuration = 2.0f;
	private const float cCamKey1StartTime = 5.0f, cCamKey1Duration = 2.5f;
	private const float cDNAStartTime = 7.0f, cDNADuration = 1.0f;
	private const float cCamKey2StartTime = 8.0f, cCamKey2Duration = 3.0f;
	private const float cBeepDelay = 0.35f;
	private bool mShowHUD, mShowDiscAnim;
	private float mGlobalAnimTime;
	/// <summary>
	/// Per-phase timers in seconds, each running from 0 to its phase duration; Update divides them
	/// by that duration to get a 0–1 progress.
	/// </summary>
	private float mLightTime, mDiscBodyTime, mDiscPanelTime;
	private float mDiscArmTime, mLightBeamTime;
	private float mHelixTime, mCamKey1Time;
	private float mDNATime, mCamKey2Time;
	
	private Transform mCameraRootTrs, mCameraRotTrs, mCameraTrs;
	private Transform mDiscBodyLTrs, mDiscBodyRTrs;
	private Transform mDiscPanelLTrs, mDiscPanelRTrs;
	private Transform mDiscArmATrs, mDiscArmBTrs;
	private Transform mHelixTrs;
	private Transform[] mDNAStringTrs = new Transform[cNumDNAStrings];
	/// <summary>
	/// Materials are fetched through renderer.material, so the SetColor and SetFloat calls in
	/// Update change per-renderer instances rather than shared assets.
	/// </summary>
	private Material mLensMain, mLensA, mLensB, mLensC;
	private Material mLensAL, mLensBL, mLensAR, mLensBR, mLightL, mLightR;
	private Material mLensArmA, mLensArmB, mLightArmA, mLightArmB;
	private Material mHelixMat;
	private Material[] mDNAStringMat = new Material[cNumDNAStrings];
	/// <summary>
	/// Index of the DNA string being revealed; strings below it are drawn as already earned. It is
	/// set from the fossil count minus one, so it is -1 when that count is zero.
	/// </summary>
	private int mNewDNAStringID;
	
	private DebriefingHUD mDebriefingHUDScript;
	private GlobalData mGlobalDataScript;
	private MenuSFXControl mSFXControlScript;
	/// <summary>
	/// Seconds accumulated since the last beep, compared against cBeepDelay.
	/// </summary>
	private float mBeepDelay;
	private int mDifficultyLevel, mHighestLevelSolved;
		
	public void Start () {
		mShowHUD = false;
		mShowDiscAnim = false;
		mBeepDelay = 0.0f;
		
		// The camera is driven through three levels: the root sets position and yaw, the child
		// sets pitch, and the camera itself sets distance and roll.
		mCameraRootTrs = GameObject.Find("CameraRoot").transform;
		mCameraRotTrs = mCameraRootTrs.Find("CameraRotate");
		mCameraTrs = mCameraRotTrs.Find("Camera");
		
		Transform tDataDiscTrs = GameObject.Find("DataDisc").transform;
		Transform tDiscMdlTrs = tDataDiscTrs.Find("AlienDiscHigh");
		
		Transform tBodyTrs = tDiscMdlTrs.Find("DeviceBody");
		Transform tLBodTrs = tBodyTrs.Find("DeviceBodyL");
		Transform tRBodTrs = tBodyTrs.Find("DeviceBodyR");
		
		Transform tLensBodTrs = tDiscMdlTrs.Find("LensesBody");
		Transform tLensTrs = tLensBodTrs.Find("LenseMain");
		Transform tLensATrs = tLensBodTrs.Find("LenseA");
		Transform tLensBTrs = tLensBodTrs.Find("LenseB");
		Transform tLensCTrs = tLensBodTrs.Find("LenseC");
		Transform tLensALTrs = tLBodTrs.Find("LenseAL");
		Transform tLensBLTrs = tLBodTrs.Find("LenseBL");
		Transform tLensARTrs = tRBodTrs.Find("LenseAR");
		Transform tLensBRTrs = tRBodTrs.Find("LenseBR");
		Transform tLightLTrs = tLBodTrs.Find("LightL");
		Transform tLightRTrs = tRBodTrs.Find("LightR");
		
		mDiscBodyLTrs = tBodyTrs.Find("DeviceBodyL");
		mDiscBodyRTrs = tBodyTrs.Find("DeviceBodyR");
		mDiscPanelLTrs = mDiscBodyLTrs.Find("PanelL");
		mDiscPanelRTrs = mDiscBodyRTrs.Find("PanelR");
		
		mDiscArmATrs = tDiscMdlTrs.Find("ArmA");
		Transform tLensArmATrs = mDiscArmATrs.Find("LenseArmA");
		Transform tLightArmATrs = mDiscArmATrs.Find("LightArmA");
		mDiscArmBTrs = tDiscMdlTrs.Find("ArmB");
		Transform tLensArmBTrs = mDiscArmBTrs.Find("LenseArmB");
		Transform tLightArmBTrs = mDiscArmBTrs.Find("LightArmB");
		
		mHelixTrs = tDataDiscTrs.Find("DNAHelix");
		
		mLensMain = tLensTrs.renderer.material;
		mLensA = tLensATrs.renderer.material;
		mLensB = tLensBTrs.renderer.material;
		mLensC = tLensCTrs.renderer.material;
		mLensAL = tLensALTrs.renderer.material;
		mLensBL = tLensBLTrs.renderer.material;
		mLensAR = tLensARTrs.renderer.material;
		mLensBR = tLensBRTrs.renderer.material;
		mLightL = tLightLTrs.renderer.material;
		mLightR = tLightRTrs.renderer.material;
		
		mLensArmA = tLensArmATrs.renderer.material;
		mLensArmB = tLensArmBTrs.renderer.material;
		mLightArmA = tLightArmATrs.renderer.material;
		mLightArmB = tLightArmBTrs.renderer.material;
		
		mHelixMat = mHelixTrs.Find("Helix").renderer.material;
		// Expects children named DNA_string0 through DNA_string9 under the helix.
		for (int i = 0; i < cNumDNAStrings; ++i) {
			mDNAStringTrs[i] = mHelixTrs.Find("DNA_string" + i);
			mDNAStringMat[i] = mDNAStringTrs[i].renderer.material;
		}
		
		mDebriefingHUDScript = GameObject.Find("GlobalData").GetComponent("DebriefingHUD") as DebriefingHUD;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		
		mDifficultyLevel = (int)mGlobalDataScript.aDifficultyLevel;
		mHighestLevelSolved = mGlobalDataScript.aDifficultyData[mDifficultyLevel].highestLevelSolved;
		
		// Total fossil pages unlocked at the highest solved level, summed from two per-level page
		// tables indexed by that level.
		int tPrevMaxFossilsViewed = Defines.narulApocalypticPages[mHighestLevelSolved] +
									Defines.narulElderPages[mHighestLevelSolved];
		// Below level 12 the disc scene is skipped: the menu fades in at once and the whole disc
		// object is deactivated, and mShowDiscAnim stays false, so Update and FixedUpdate pose
		// nothing.
		if (mGlobalDataScript.aDifficultyData[mDifficultyLevel].highestLevelSolved < 12) {
			mDebriefingHUDScript.MenuFadeIn();
			mShowHUD = true;
			tDataDiscTrs.gameObject.SetActiveRecursively(false);
		} else if (mGlobalDataScript.aDifficultyData[mDifficultyLevel].masterFossilsViewed < tPrevMaxFossilsViewed) {
			mGlobalAnimTime = 0;
			mLightTime = 0;
			mDiscBodyTime = 0;
			mDiscPanelTime = 0;
			mDiscArmTime = 0;
			mLightBeamTime = 0;
			mHelixTime = 0;
			mCamKey1Time = 0;
			mDNATime = 0;
			mCamKey2Time = 0;
			mShowDiscAnim = true;
			mNewDNAStringID = tPrevMaxFossilsViewed - 1;
		} else {
			mGlobalAnimTime = 10.0f;
			mLightTime = cLightDuration; mDiscBodyTime = cBodyDuration; mDiscPanelTime = cPanelDuration;
			mDiscArmTime = cArmDuration; mLightBeamTime = cLightBeamDuration;
			mHelixTime = cHelixDuration; mCamKey1Time = cCamKey1Duration;
			mDNATime = cDNADuration; mCamKey2Time = cCamKey2Duration;
			mShowDiscAnim = true; mShowHUD = true;
			mNewDNAStringID = tPrevMaxFossilsViewed - 1;
		}
		// The new count is recorded and saved in every mode, so a later visit at level 12 or above
		// with the same count takes the end-pose branch.
		mGlobalDataScript.aDifficultyData[mDifficultyLevel].masterFossilsViewed = tPrevMaxFossilsViewed;
		mGlobalDataScript.SaveData();
	}
	
	/// <summary>
	/// Each phase timer grows by fixedDeltaTime once the clock passes its start and is clamped at
	/// its duration. A one-shot sound plays on the step where that timer is still exactly 0. The
	/// phase checks use the clock value from before this step's increment.
	/// </summary>
	public void FixedUpdate () {
		if (mShowDiscAnim) {
			if (mGlobalAnimTime >= cLightStartTime) {
				mLightTime = Math.Min(mLightTime + Time.fixedDeltaTime, cLightDuration);
			}
			if (mGlobalAnimTime >= cBodyStartTime) {
				if (mDiscBodyTime == 0) {
					mSFXControlScript.PlayDiscBodyOpen();
				}
				mDiscBodyTime = Math.Min(mDiscBodyTime + Time.fixedDeltaTime, cBodyDuration);
			}
			if (mGlobalAnimTime >= cPanelStartTime) {
				if (mDiscPanelTime == 0) {
					mSFXControlScript.PlayDiscPanelOpen();
				}
				mDiscPanelTime = Math.Min(mDiscPanelTime + Time.fixedDeltaTime, cPanelDuration);
			}
			if (mGlobalAnimTime >= cArmStartTime) {
				if (mDiscArmTime == 0) {
					mSFXControlScript.PlayDiscVoice();
				}
				mDiscArmTime = Math.Min(mDiscArmTime + Time.fixedDeltaTime, cArmDuration);
			}
			if (mGlobalAnimTime >= cLightBeamStartTime) {
				if (mLightBeamTime == 0) {
					mSFXControlScript.PlayDiscHelix();
				}
				mLightBeamTime = Math.Min(mLightBeamTime + Time.fixedDeltaTime, cLightBeamDuration);
			}
			if (mGlobalAnimTime >= cHelixStartTime) {
				mHelixTime = Math.Min(mHelixTime + Time.fixedDeltaTime, cHelixDuration);
			}
			if (mGlobalAnimTime >= cCamKey1StartTime) {
				mCamKey1Time = Math.Min(mCamKey1Time + Time.fixedDeltaTime, cCamKey1Duration);
			}
			if (mGlobalAnimTime >= cDNAStartTime) {
				if (mDNATime == 0) {
					mSFXControlScript.PlayDiscDNA();
				}
				// The voice plays once, on the step where the DNA timer crosses 0.5 s.
				if (mDNATime < 0.5f && mDNATime + Time.fixedDeltaTime >= 0.5f) {
					mSFXControlScript.PlayDiscDNAVoice();
				}
				mDNATime = Math.Min(mDNATime + Time.fixedDeltaTime, cDNADuration);
			}
			if (mGlobalAnimTime >= cCamKey2StartTime) {
				// Raises mShowHUD once, on the step where the camera key 2 timer crosses
				// cLightStartTime (1.5 s), about 9.5 s into the animation; the check at the end of
				// this method then fades in the menu.
				if (mCamKey2Time < cLightStartTime && mCamKey2Time + Time.fixedDeltaTime >= cLightStartTime) {
					mShowHUD = true; //Time to show the text
				}
				mCamKey2Time = Math.Min(mCamKey2Time + Time.fixedDeltaTime, cCamKey2Duration);
			}
			
			mGlobalAnimTime += Time.fixedDeltaTime;
			
			if (mDiscArmTime > 0.0f) {
				// Called every step once the arms start, with an argument rising from 0 to 0.4 as
				// the arm phase completes; for example, 1.4 s into the 2.8 s phase gives 0.2.
				mSFXControlScript.PlayDataDisc((mDiscArmTime / cArmDuration) * 0.4f);
			}
			
			// The motor sound runs from 1.5 s to 5.5 s on the clock and is stopped on every step
			// after that.
			if (mGlobalAnimTime > cLightStartTime && mGlobalAnimTime < (cDNAStartTime - 1.5)) {
				mSFXControlScript.PlayDiscMotor();
			}
			if (mGlobalAnimTime > (cDNAStartTime - 1.5)) {
				mSFXControlScript.StopDiscMotor();
			}
			
			// Between 4.8 s and 6.9 s a beep plays each time 0.35 s has accumulated, with an
			// argument rising from 0.5; at 6.0 s it is (6.0-4.8)*0.15+0.5 = 0.68.
			if (mGlobalAnimTime > 4.8f && mGlobalAnimTime < 6.9f) {
				if (mBeepDelay >= cBeepDelay) {
					mSFXControlScript.PlayBeep3(((mGlobalAnimTime - 4.8f) * 0.15f) + 0.5f);
					mBeepDelay = 0;
				}
				mBeepDelay += Time.fixedDeltaTime;
			}
		}
		
		//Don't allow premature skipping to Sector Map
		if (mShowHUD || (mGlobalAnimTime > 1.0f &&
					(LClick.NumClicks() > 0 || LController.AnyButtonDown()))) {
			// Runs whether or not the animation plays: the menu fades in when mShowHUD is set or,
			// once the clock passes 1 s, on any click or button. Clearing mShowHUD stops the flag
			// from firing again, while later input still calls the fade-in.
			mDebriefingHUDScript.MenuFadeIn();
			mShowHUD = false;
		}
	}
	
	/// <summary>
	/// Poses every animated object each frame from the timers that FixedUpdate advances, turning
	/// each into a 0–1 progress. Unity's SmoothStep and Lerp clamp their parameter, so values
	/// outside 0–1 hold the end pose.
	/// </summary>
	public void Update () {
		if (mShowDiscAnim) {
			// The helix spins at 10 degrees per second of the clock.
			mHelixTrs.localRotation = Quaternion.Euler(0.0f, mGlobalAnimTime * 10.0f, 0.0f);
			
			float tTempBTime = (float)(mDiscBodyTime / cBodyDuration);
			// The two body halves slide apart 0.35 units each along z.
			mDiscBodyLTrs.localPosition = new Vector3(0.0f, 0.0f, Mathf.SmoothStep(0.0f, 0.35f, tTempBTime));
			mDiscBodyRTrs.localPosition = new Vector3(0.0f, 0.0f, Mathf.SmoothStep(0.0f, -0.35f, tTempBTime));
			
			float tTempPTime = Mathf.SmoothStep(0.0f, 1.0f, (float)(mDiscPanelTime / cPanelDuration));
			mDiscPanelLTrs.localPosition = Vector3.Lerp(new Vector3(0.0f, 0.2f, 0.87f), new Vector3(0.0f, 0.07f, 1.12f), tTempPTime);
			mDiscPanelRTrs.localPosition = Vector3.Lerp(new Vector3(0.0f, 0.2f, -0.87f), new Vector3(0.0f, 0.07f, -1.12f), tTempPTime);
			mDiscPanelLTrs.localRotation = Quaternion.Euler(Mathf.Lerp(0, 25, tTempPTime), 0, 0);
			mDiscPanelRTrs.localRotation = Quaternion.Euler(Mathf.Lerp(0, -25, tTempPTime), 0, 0);
			
			float tTempATime = (float)(mDiscArmTime / cArmDuration);
			// The arm slide uses progress*1.5-0.5, so it waits until a third of the arm phase and
			// finishes at its end; for example, 1.4 s of 2.8 s gives 0.5*1.5-0.5 = 0.25. The yaw
			// from -45 to 25 degrees runs over the whole phase.
			mDiscArmATrs.localPosition = Vector3.Lerp(new Vector3(0.33f, 0.05f, -0.24f), new Vector3(0.33f, 0.05f, 0.1f),
										(float)Mathf.SmoothStep(0.0f, 1.0f, (float)(tTempATime * cLightStartTime - 0.5)));
			mDiscArmBTrs.localPosition = Vector3.Lerp(new Vector3(-0.33f, 0.05f, 0.24f), new Vector3(-0.33f, 0.05f, -0.1f),
										(float)Mathf.SmoothStep(0.0f, 1.0f, (float)(tTempATime * cLightStartTime - 0.5)));
			mDiscArmATrs.localRotation = Quaternion.Euler(0.0f, Mathf.SmoothStep(-45, 25, tTempATime), 0.0f);
			mDiscArmBTrs.localRotation = Quaternion.Euler(0.0f, Mathf.SmoothStep(-45, 25, tTempATime), 0.0f);
			
			// Helix alpha reaches at most 0.8, and the sine factor, which ranges from 0.8 to 1.0,
			// makes it flicker.
			float tTempHTime = (float)(mHelixTime / cHelixDuration) * 0.8f * (Mathf.Sin(mGlobalAnimTime*55) * 0.1f + 0.9f);
			mHelixMat.SetFloat("_AlphaFactor", tTempHTime);
			
			// Strings below mNewDNAStringID glow orange at intensity 2. The new string shifts from
			// blue to magenta over the DNA phase, with intensity pulsing between 1.5 and 2.5 and
			// multiplied by a fast 0.1–1.9 flicker while the phase runs. Later strings stay dim
			// blue. All of them fade in with the helix phase.
			for (int i = 0; i < 10; ++i) {
				Color tEmit = new Color(0.5f, 0.7f, 1.0f, 0.2f);
				float tAlpha = (float)(mHelixTime / cHelixDuration);
				float tIntensity = 1;
				if (i < mNewDNAStringID) {
					tEmit = new Color(1.0f, 0.4f, 0.1f, 0.7f);
					tIntensity = 2;
				} else if (i == mNewDNAStringID) {
					tEmit = Color.Lerp(new Color(0.5f, 0.7f, 1.0f, 0.5f), new Color(1.0f, 0.1f, 0.7f, 1.0f), (float)(mDNATime / cDNADuration));
					tIntensity = Mathf.Sin(mGlobalAnimTime) * 0.5f + 0.5f + 1.5f;
					if (mDNATime > 0 && mDNATime < cDNADuration) {
						tIntensity *= Mathf.Sin(mGlobalAnimTime*40) * 0.9f + 1.0f;
					}
				}
				tAlpha *= Mathf.Sin(mGlobalAnimTime*70) * 0.1f + 0.9f;
				mDNAStringMat[i].SetColor("_EmitColor", tEmit);
				mDNAStringMat[i].SetFloat("_EmitFactor", tIntensity);
				mDNAStringMat[i].SetFloat("_AlphaFactor", tAlpha);
			}
			
			// Lens tints fade from 0.03 to their targets in a staggered order: each subtracts a
			// different offset from the scaled light time and Lerp clamps the result. For example,
			// lens A is fully lit once 0.9*mLightTime - 0.5 reaches 1, about 1.67 s into the light
			// phase. The main lens and two side lights flicker through sine terms.
			float tTempLTime = mLightTime * (float)0.9;
			float tLightInten = Mathf.Lerp(0.03f, (float)(Mathf.Sin(mGlobalAnimTime*66)*0.02 + 0.15), tTempLTime);
			float tTempInten = Mathf.Lerp(0.03f, 0.15f, tTempLTime - (float)0.5);
			float tTempInten2 = Mathf.Lerp(0.03f, 0.15f, tTempLTime - (float)0.9);
			float tTempInten3 = Mathf.Lerp(0.03f, 0.15f, tTempLTime - (float)1.3);
			float tTempInten4 = Mathf.Lerp(0.03f, 0.15f, tTempLTime - (float)2.4);
			float tTempInten5 = Mathf.Lerp(0.03f, 0.15f, tTempLTime - (float)2.5);
			float tTempInten6 = Mathf.Lerp(0.03f, 0.15f, tTempLTime - (float)2.6);
			float tTempInten7 = Mathf.Lerp(0.03f, 0.15f, tTempLTime - (float)2.7);
			float tTempInten8 = Mathf.Lerp(0.03f, (Mathf.Sin(mGlobalAnimTime*3)*0.1f + 0.3f), tTempLTime - (float)2.1);
			float tTempInten9 = Mathf.Lerp(0.03f, (Mathf.Sin(mGlobalAnimTime*3)*0.1f + 0.3f), tTempLTime - (float)2.2);
			float tTempInten10 = Mathf.Lerp(0.03f, 0.15f, tTempLTime - (float)2.3);
			float tTempInten11 = Mathf.Lerp(0.03f, 0.15f, tTempLTime - (float)2.4);
			float tTempInten12 = Mathf.Lerp(0.03f, 0.4f, tTempLTime - (float)2.5);
			float tTempInten13 = Mathf.Lerp(0.03f, 0.4f, tTempLTime - (float)2.6);
			
			mLensMain.SetColor("_Tint", new Color(tLightInten, tLightInten, tLightInten));
			mLensA.SetColor("_Tint", new Color(tTempInten, tTempInten, tTempInten));
			mLensB.SetColor("_Tint", new Color(tTempInten2, tTempInten2, tTempInten2));
			mLensC.SetColor("_Tint", new Color(tTempInten3, tTempInten3, tTempInten3));
			mLensAL.SetColor("_Tint", new Color(tTempInten4, tTempInten4, tTempInten4));
			mLensBL.SetColor("_Tint", new Color(tTempInten5, tTempInten5, tTempInten5));
			mLensAR.SetColor("_Tint", new Color(tTempInten6, tTempInten6, tTempInten6));
			mLensBR.SetColor("_Tint", new Color(tTempInten7, tTempInten7, tTempInten7));
			mLightL.SetColor("_Tint", new Color(tTempInten8, tTempInten8, tTempInten8));
			mLightR.SetColor("_Tint", new Color(tTempInten9, tTempInten9, tTempInten9));
			
			mLensArmA.SetColor("_Tint", new Color(tTempInten10, tTempInten10, tTempInten10));
			mLensArmB.SetColor("_Tint", new Color(tTempInten11, tTempInten11, tTempInten11));
			mLightArmA.SetColor("_Tint", new Color(tTempInten12, tTempInten12, tTempInten12));
			mLightArmB.SetColor("_Tint", new Color(tTempInten13, tTempInten13, tTempInten13));
			
			Vector3 tCamRootPos = Vector3.zero;
			Quaternion tCamRootRot = Quaternion.identity;
			Vector3 tCamPos = Vector3.zero;
			Quaternion tCamRot = Quaternion.identity;

			// Camera key 1 runs until its timer completes. It moves the rig from just below the
			// origin to the new DNA string's world position while pitching from 35 to 5 degrees
			// and closing in from 2.5 to 1.7 units.
			if (mCamKey1Time < cCamKey1Duration) {
				float tTemp = Mathf.SmoothStep(0.0f, 1.0f, mCamKey1Time / cCamKey1Duration);
				tCamRootPos = Vector3.Lerp(new Vector3(0.0f, -0.1f, 0.0f), mDNAStringTrs[mNewDNAStringID].position, tTemp);
				tCamRootRot = Quaternion.Euler(Mathf.Lerp(35.0f, 5.0f, tTemp), 0.0f, 0.0f);
				tCamPos.z = Mathf.Lerp(-2.5f, -1.7f, tTemp);
			} else {
				// Key 2 then pulls back from that string to (0, 2.6, 0), pitching to 20 degrees,
				// backing off to 3 units and rolling the camera to 65 degrees; with no new string
				// it starts at that end point.
				float tTemp = Mathf.SmoothStep(0.0f, 1.0f, mCamKey2Time / cCamKey2Duration);
				if(mNewDNAStringID != -1) {
					tCamRootPos = Vector3.Lerp(mDNAStringTrs[mNewDNAStringID].position, new Vector3(0.0f, 2.6f, 0.0f), tTemp);
				}
				else {
					tCamRootPos = new Vector3(0.0f, 2.6f, 0.0f);
				}
				tCamRootRot = Quaternion.Euler(Mathf.Lerp(5.0f, 20.0f, tTemp), 0.0f, 0.0f);
				tCamPos.z = Mathf.Lerp(-1.7f, -3.0f, tTemp);
				tCamRot = Quaternion.Euler(0.0f, 0.0f, Mathf.Lerp(0.0f, 65.0f, tTemp));
			}
			
			mCameraRootTrs.position = tCamRootPos;
			// The root yaw orbits at -10 degrees per second from a 45 degree offset, opposite to
			// the helix spin.
			mCameraRootTrs.localRotation = Quaternion.Euler(0.0f, -mGlobalAnimTime * 10.0f + 45.0f, 0.0f);
			mCameraRotTrs.localRotation = tCamRootRot;
			mCameraTrs.localPosition = tCamPos;
			mCameraTrs.localRotation = tCamRot;
		}
	}
}
