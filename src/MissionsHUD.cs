/*
 * Implements a menu screen for paging through the missions unlocked at the current difficulty,
 * showing the saved record for the selected one, and leaving to either the briefing or the main
 * menu. Start reads difficulty and progress from the GlobalData object, picks the first page,
 * loads its texts and map, and builds four buttons chained for controller navigation. OnGUI draws
 * every frame, handles mouse, controller and keyboard input, pages through levels, and on leaving
 * sets a target scene and switches to fade-out. FixedUpdate runs the fade and, once the screen has
 * faded to zero, saves and loads the target scene. A 45-second idle countdown sends the screen
 * back to the main menu on its own.
 */
using System;
using UnityEngine;
public class MissionsHUD : MonoBehaviour
{
	/// <summary>
	/// Seconds of idle time before the screen returns to the main menu. FixedUpdate counts
	/// mCountdown down from this value, and paging or a controller direction resets it.
	/// </summary>
	private const float cCountdown = 45f;
	
	/// <summary>
	/// kFadeIn raises mScreenFade toward 1. kFadeOut lowers it toward 0 and loads the target scene
	/// once it reaches 0.
	/// </summary>
	private enum eFadeMode
	{
		kNone,
		kFadeIn, 
		kFadeOut
	};
	
	/// <summary>
	/// Chosen when the player leaves. The FixedUpdate switch loads nothing for kNone.
	/// </summary>
	private enum eTargetScene
	{
		kNone,
		kMenu,
		kBriefing
	}

	/// <summary>
	/// The skin must contain the styles textLeftCenter, textRightCenter and textTinyRightCenter,
	/// which Start looks up.
	/// </summary>
	public GUISkin aMenuSkin;
	public Texture aTexBackground;
	public Texture aTexSeparator;
	public Texture aTexTrophyNone;
	public Texture aTexTrophyBronze;
	public Texture aTexTrophySilver;
	public Texture aTexTrophyGold;
	public Texture aTexTrophyPlatin;
	public Texture aTexTrophyPlatinNone;
	public Texture aTexTrophyPerfect;
	public Texture aTexTrophyPerfectNone;
	public Texture aTexTrophyTime;
	public Texture aTexTrophyTimeNone;
	public Texture aTexButtonSheet;
	public Texture aTexNoMap;
	public Texture aTexCursor;
		
	/// <summary>
	/// GUI alpha from 0 to 1, applied to everything drawn. FixedUpdate clamps it to that range.
	/// </summary>
	private float mScreenFade;
	private eFadeMode mFadeMode;
	private eTargetScene mTargetScene;
	private Vector2 mScrollPos;	
	/// <summary>
	/// Per-level data indexed by page: maxDamage for the navigation percentage and the four trophy
	/// score thresholds.
	/// </summary>
	private LevelData mLevelData = new LevelData();
	private LNoise mNoise = new LNoise();
	private int mDifficultyLevel;
	/// <summary>
	/// Multiplies every trophy threshold for the chosen difficulty.
	/// </summary>
	private int mScoreFactor;
	/// <summary>
	/// Zero-based level index. Text keys and map resource names use mPage + 1.
	/// </summary>
	private int mPage;
	/// <summary>
	/// Highest page the arrows can reach.
	/// </summary>
	private int mMaxPage;
	private Texture2D mMapTex = null;
	private float mCountdown;
	/// <summary>
	/// Ensures the save and scene load happen only once. FixedUpdate keeps running while
	/// mScreenFade stays at 0.
	/// </summary>
	private bool mLoadTriggered;
	private GUIStyle mGUIStyleTextLeftCenter;
	private GUIStyle mGUIStyleTextRightCenter;
	private GUIStyle mGUIStyleTextTinyRightCenter;
	private GlobalData mGlobalDataScript;
	private MenuSFXControl mSFXControlScript;
	private MenuMusicControl mMusicControlScript;
	private TextParser mTextParser;
	private string mTitle;
	private string mSector;
	private string mDepth;
	private LGUITexture mGUITitle;
	private LGUIButton mGUIButtonLeft;
	private LGUIButton mGUIButtonRight;
	private LGUIButton mGUIButtonBriefing;
	private LGUIButton mGUIButtonMenu;

	public void Start()
	{		
		mScreenFade = 0.0f;
		mFadeMode = eFadeMode.kFadeIn;
		mTargetScene = eTargetScene.kNone;
		mCountdown = cCountdown;
		mLoadTriggered = false;
		
		mGUIStyleTextLeftCenter = aMenuSkin.FindStyle("textLeftCenter");
		mGUIStyleTextRightCenter = aMenuSkin.FindStyle("textRightCenter");
		mGUIStyleTextTinyRightCenter = aMenuSkin.FindStyle("textTinyRightCenter");
	
		// All three components come from the same GlobalData object, which must exist when Start
		// runs.
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;		

		// The difficulty is cast to int and used as an index into both difficultyScoreFactor and
		// aDifficultyData.
		mDifficultyLevel = (int)mGlobalDataScript.aDifficultyLevel;
		mScoreFactor = Defines.difficultyScoreFactor[mDifficultyLevel];
		
		if(Defines.devAllMissions == true)
		{
			mMaxPage = Defines.numLevel - 1;
		}
		else
		{
			// Unlocks one level past the highest solved, capped at the last level. With numLevel
			// 10: highestLevelSolved 3 gives page 4, and highestLevelSolved 9 gives min(10, 9) =
			// 9.
			mMaxPage = Math.Min(mGlobalDataScript.aDifficultyData[mDifficultyLevel].highestLevelSolved + 1, Defines.numLevel - 1);
		}
		
		// If the last played level sits just before the newest unlocked page, the screen opens on
		// that new page. For example, aLevelID 3 with mMaxPage 4 opens page 4. Otherwise it shows
		// the last played level, clamped to mMaxPage.
		if(mGlobalDataScript.aLevelID == mMaxPage - 1)
		{
			mPage = mMaxPage;
		}
		else
		{
			mPage = Math.Min(mGlobalDataScript.aLevelID, mMaxPage);
		}			
		
		mTextParser = new TextParser("Text/Missions");
		// Keys use the 1-based level number, so page 0 reads "L1.TITLE.EN".
		mTitle = mTextParser.FindText("L" + (mPage + 1) + ".TITLE.EN");		
		mSector = mTextParser.FindText("L" + (mPage + 1) + ".SECTOR.EN");
		mDepth = mTextParser.FindText("L" + (mPage + 1) + ".DEPTH.EN");
		
		mGUITitle = new LGUITexture(new Vector2(0.0f, -190.0f), new Vector2(256.0f, 50.0f), aTexButtonSheet, Defines.guiTitleMissionsCrd);
		
		mGUIButtonLeft = new LGUIButton(new Vector2(-300.0f, 0.0f), new Vector2(64.0f, 64.0f), aTexButtonSheet, 
			                            aTexButtonSheet, aTexButtonSheet, Defines.guiArrowLeftCrd);
		// The left arrow is repeatable, so OnGUI also reacts to its kRepeatTriggered state.
		mGUIButtonLeft.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonLeft.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonLeft.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, 
									Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.0f);
		mGUIButtonLeft.SetDimmedColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
		mGUIButtonLeft.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonLeft.SetRepeatable(true);
		
		// The cursor texture is set only when a controller is connected at Start.
		if(LController.mControllerConnected == true)
		{
			mGUIButtonLeft.SetSelectTex(aTexCursor);
			mGUIButtonLeft.SetSelectTexCoord(new Vector4(0.295f, 0.78f, 0.49f, 0.97f));
		}
		
		mGUIButtonRight = new LGUIButton(new Vector2(300.0f, 0.0f), new Vector2(64.0f, 64.0f), aTexButtonSheet, 
			                             aTexButtonSheet, aTexButtonSheet, Defines.guiArrowRightCrd);
		mGUIButtonRight.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);		
		mGUIButtonRight.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonRight.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, 
									 Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.0f);
		mGUIButtonRight.SetDimmedColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
		mGUIButtonRight.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);		
		mGUIButtonRight.SetRepeatable(true);
		
		if(LController.mControllerConnected == true)
		{
			mGUIButtonRight.SetSelectTex(aTexCursor);
			mGUIButtonRight.SetSelectTexCoord(new Vector4(0.51f, 0.78f, 0.705f, 0.97f));
		}
		
		mGUIButtonBriefing = new LGUIButton(new Vector2(-100.0f, 190.0f), new Vector2(185.0f, 50.0f), aTexButtonSheet, 
			                                aTexButtonSheet, aTexButtonSheet, Defines.guiButtonBriefingCrd);
		mGUIButtonBriefing.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);		
		mGUIButtonBriefing.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonBriefing.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, 
									    Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.4f);
		mGUIButtonBriefing.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonBriefing.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration); 

		if(LController.mControllerConnected == true)
		{
			mGUIButtonBriefing.SetSelectTex(aTexCursor);
			mGUIButtonBriefing.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
			// With a controller connected, the briefing button starts out selected, so traversal
			// has a starting point.
			mGUIButtonBriefing.Select(true);
		}
		
		mGUIButtonMenu = new LGUIButton(new Vector2(100.0f, 190.0f), new Vector2(185.0f, 50.0f), aTexButtonSheet, 
			                            aTexButtonSheet, aTexButtonSheet, Defines.guiButtonMenuCrd);
		mGUIButtonMenu.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonMenu.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonMenu.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, 
								    Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		mGUIButtonMenu.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonMenu.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration); 
		
		if(LController.mControllerConnected == true)
		{
			mGUIButtonMenu.SetSelectTex(aTexCursor);
			mGUIButtonMenu.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
		}

		// Judging by the chain, the third and fourth slots hold the left and right neighbours.
		// This forms the row Left, Briefing, Menu, Right, which Traverse in OnGUI walks.
		mGUIButtonLeft.SetLinkage(null, null, null, mGUIButtonBriefing, null, null, null, null);
		mGUIButtonBriefing.SetLinkage(null, null, mGUIButtonLeft, mGUIButtonMenu, null, null, null, null);
		mGUIButtonMenu.SetLinkage(null, null, mGUIButtonBriefing, mGUIButtonRight, null, null, null, null);
		mGUIButtonRight.SetLinkage(null, null, mGUIButtonMenu, null, null, null, null, null);

		LController.SetReleaseLock();
		
		mMusicControlScript.PlayMainTune();
		mSFXControlScript.PlayMenuFadeIn();
		
		// The map is loaded from Resources by 1-based level number. The `as` cast yields null if
		// the asset is missing or is not a Texture2D.
		mMapTex = Resources.Load("Maps/Level" + (mPage + 1)) as Texture2D;
	}

	public void FixedUpdate()
	{	
		if(mFadeMode == eFadeMode.kFadeIn)
		{
			// At a rate of 2 per second, a full fade in or out takes 0.5 seconds.
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);
		}
		else if(mFadeMode == eFadeMode.kFadeOut)
		{
			// The check runs before the decrement. So the scene loads on the fixed step after the
			// one in which the fade reached 0.
			if(mScreenFade == 0.0f && mLoadTriggered == false)
			{
				mLoadTriggered = true;
				// The visit counter and the save happen before the scene change, while this object
				// still exists.
				mGlobalDataScript.aMissionsCalls++;
				mGlobalDataScript.SaveData();
							
				switch(mTargetScene)
				{
				case eTargetScene.kMenu:
					Application.LoadLevel("MainMenu");
					break;
				case eTargetScene.kBriefing:
					Application.LoadLevel("Briefing");
					break;
				default:  
					break;
				}
			}

			mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f);
		}			

		// The master volume is reapplied every fixed step, so changes to aMasterVolume take effect
		// immediately.
		AudioListener.volume = mGlobalDataScript.aMasterVolume;
		// The countdown keeps running during fade-out. The menu check in OnGUI ignores expiry once
		// mFadeMode is kFadeOut, so it is not re-triggered.
		mCountdown -= Time.fixedDeltaTime;
	}

	public void OnGUI()
	{
		GUI.skin = aMenuSkin;
		
		Color guiColor = Color.white;
		
		// Brightness flickers by scaling the colour by 1 + 0.05 × a noise value sampled at 54.3 ×
		// time. The alpha follows the fade.
		float noiseFactor = mNoise.Interpolation(Time.time * 54.3f, LNoise.eInterpolation.kSmooth) * 0.05f + 1.0f;
		
		guiColor.r *= noiseFactor; 
		guiColor.g *= noiseFactor; 
		guiColor.b *= noiseFactor; 
		guiColor.a = mScreenFade;
		
		GUI.color = guiColor;	
		
		float scaleDeltaX = Mathf.Sin(Time.time * 0.1f);
		// sin(time × 0.1), which lies in -1..1, is remapped to a slow zoom of 1.3 to 1.4. The next
		// call rotates the background by one degree per second.
		float scale = LAUX.Remap(scaleDeltaX, -1.0f, 1.0f, 1.3f, 1.4f);
		
		GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUIUtility.RotateAroundPivot(Time.time, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		// The background is drawn as a square the width of the screen and shifted up to centre it.
		// At 1280×720 the rect is (0, -280, 1280, 1280).
		GUI.DrawTexture(new Rect(0.0f, -(Screen.width - Screen.height) * 0.5f, Screen.width, Screen.width), aTexBackground);
	
		// Set up 480p HUD
		GUI.matrix = Matrix4x4.identity;	
		// The matrix reset above discards the background's zoom and rotation, so the HUD gets only
		// the 480p scale around the screen centre.
		float hudScale = LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot(new Vector2(hudScale, hudScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		
		// Drops the flicker tint for the HUD but keeps the fade alpha.
		GUI.color = new Color(1.0f, 1.0f, 1.0f, mScreenFade);
	
		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();
		
		// Background
		GUI.Label(new Rect(Screen.width / 2 - 270, Screen.height / 2 - 160, 540.0f, 320.0f), string.Empty);		
		
		DrawPage();
		
		// Triggers are read once, before any button is handled, so every check in this frame sees
		// the same input.
		bool leaveState = false;
		bool buttonA = LController.mButtonA.KeyTriggered();
		bool buttonB = LController.mButtonB.KeyTriggered();
		bool buttonLB = LController.mButtonL1.KeyTriggered();
		bool buttonRB = LController.mButtonR1.KeyTriggered();
		bool escapeDown = Input.GetKeyDown(KeyCode.Escape);
			
		mGUIButtonBriefing.SetGlobalFade(mScreenFade);
		mGUIButtonBriefing.Draw();
		
		// A mouse click, or A while this button is selected, starts the briefing if the button is
		// still clickable. The chosen page is stored in aLevelID for the next scene.
		if(mGUIButtonBriefing.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
		   (buttonA == true && mGUIButtonBriefing.IsSelected() == true))
		{
			if(mGUIButtonBriefing.GetClickableState() == true)
			{
				mTargetScene = eTargetScene.kBriefing;
				mGlobalDataScript.aLevelID = mPage;
				mFadeMode = eFadeMode.kFadeOut;
				leaveState = true;
				mSFXControlScript.PlayClickButton();
			}
		}
		
		mGUIButtonMenu.SetGlobalFade(mScreenFade);
		mGUIButtonMenu.Draw();
			
		// Because && binds tighter than ||, the clickable check covers click, A, B and Escape
		// together. Countdown expiry alone is enough as long as no fade-out is running. B and
		// Escape work whatever button is selected.
		if((mGUIButtonMenu.GetClickState() == LGUIButton.eClickState.kClickTriggered || 
		    (buttonA == true && mGUIButtonMenu.IsSelected() == true) || 
		    buttonB == true || 
		    escapeDown == true) &&
		   mGUIButtonMenu.GetClickableState() == true || 
		   (mCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut))
		{
			mTargetScene = eTargetScene.kMenu;
			mFadeMode = eFadeMode.kFadeOut;
			leaveState = true;
			mSFXControlScript.PlayClickButton();
		}
		
		// The left arrow is active only above page 0; otherwise it is drawn dimmed and ignored.
		// Each page change reloads the map and texts, restarts the idle countdown, and plays the
		// page sound.
		if(mPage > 0)
		{
			mGUIButtonLeft.SetDimmedState(false);
			mGUIButtonLeft.SetGlobalFade(mScreenFade);
			mGUIButtonLeft.Draw();
			
			if(mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kClickTriggered||
			   mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kRepeatTriggered ||
			   (buttonA == true && mGUIButtonLeft.IsSelected() == true && mGUIButtonLeft.GetClickableState() == true) || 
			   (buttonLB  == true && mGUIButtonLeft.GetClickableState() == true))
			{
				mPage--;
				mMapTex = Resources.Load("Maps/Level" + (mPage + 1)) as Texture2D;
				mTitle = mTextParser.FindText("L" + (mPage + 1) + ".TITLE.EN");
				mSector = mTextParser.FindText("L" + (mPage + 1) + ".SECTOR.EN");
				mDepth = mTextParser.FindText("L" + (mPage + 1) + ".DEPTH.EN");
				mCountdown = cCountdown;
				
				mSFXControlScript.PlayClickPageRepeat();
			}
		}
		else
		{
			mGUIButtonLeft.SetDimmedState(true);
			mGUIButtonLeft.SetGlobalFade(mScreenFade);
			mGUIButtonLeft.Draw();
		}
		
		// Mirrors the left arrow, stopping at mMaxPage instead of 0.
		if(mPage < mMaxPage)
		{
			mGUIButtonRight.SetDimmedState(false);
			mGUIButtonRight.SetGlobalFade(mScreenFade);
			mGUIButtonRight.Draw();
			
			if(mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
			   mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kRepeatTriggered ||
			   (buttonA == true && mGUIButtonRight.IsSelected() == true && mGUIButtonRight.GetClickableState() == true) || 
			   (buttonRB == true && mGUIButtonRight.GetClickableState() == true))
			{
				mPage++;
				mMapTex = Resources.Load("Maps/Level" + (mPage + 1)) as Texture2D;
				mTitle = mTextParser.FindText("L" + (mPage + 1) + ".TITLE.EN");
				mSector = mTextParser.FindText("L" + (mPage + 1) + ".SECTOR.EN");
				mDepth = mTextParser.FindText("L" + (mPage + 1) + ".DEPTH.EN");
				mCountdown = cCountdown;
				
				mSFXControlScript.PlayClickPageRepeat();
			}
		}
		else
		{
			mGUIButtonRight.SetDimmedState(true);
			mGUIButtonRight.SetGlobalFade(mScreenFade);
			mGUIButtonRight.Draw();
		}
		
		// Once leaving is chosen, all buttons become unclickable, so nothing else can be triggered
		// during the fade-out.
		if(leaveState == true)
		{
			mGUIButtonBriefing.SetClickable(false);
			mGUIButtonMenu.SetClickable(false);
			mGUIButtonLeft.SetClickable(false);
			mGUIButtonRight.SetClickable(false);
		}
		
		// The D-pad or the left stick gives one direction per frame, and the else-if chain lets
		// only the selected button traverse. Any direction input resets the idle countdown, even
		// at the ends of the row.
		if(LController.mControllerConnected == true)
		{
			LGUILinker.eSelectionDirection selPos = LGUILinker.eSelectionDirection.None;
			
			if(LController.mButtonPadLeft.KeyTriggered() == true || LController.mStickL270.MaxTriggered() == true)
			{
				selPos = LGUILinker.eSelectionDirection.Left;
			}			
			else if(LController.mButtonPadRight.KeyTriggered() == true || LController.mStickL90.MaxTriggered() == true)
			{
				selPos = LGUILinker.eSelectionDirection.Right;
			}
		
			if(mGUIButtonLeft.IsSelected() == true)
			{
				mGUIButtonLeft.Traverse(selPos);
			}				
			else if(mGUIButtonBriefing.IsSelected() == true)
			{
				mGUIButtonBriefing.Traverse(selPos);
			}
			else if(mGUIButtonMenu.IsSelected() == true)
			{
				mGUIButtonMenu.Traverse(selPos);
			}
			else if(mGUIButtonRight.IsSelected() == true)
			{
				mGUIButtonRight.Traverse(selPos);
			}
		
			if(selPos != LGUILinker.eSelectionDirection.None)
			{
				mCountdown = cCountdown;
			}			
		}
	}	
	
	/// <summary>
	/// Draws the level info column and the map, relative to the screen centre inside the scaled
	/// HUD. penY advances row by row, and GUI.color is restored at the end.
	/// </summary>
	private void DrawPage()
	{
		Color oldColor = GUI.color;
		
		int centerX = Screen.width / 2 + 10;
		int penY = Screen.height / 2 - 160;
		
		string missionName;
		int displayPage = mPage + 1;
		// The first numTrainingLevel pages are labelled Training; later pages are numbered from 1
		// after the training levels. With numTrainingLevel 3, page 4 shows "Mission: 2".
		if(mPage < Defines.numTrainingLevel)
		{
			missionName = "Training: ";
		}
		else
		{
			missionName = "Mission: ";
			displayPage = mPage + 1 - Defines.numTrainingLevel;
		}
		
		GUI.Box(new Rect(centerX - 270.0f, penY, 100.0f, 38.0f), missionName, mGUIStyleTextRightCenter);			
		GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), displayPage + " \"" + mTitle + "\"", mGUIStyleTextLeftCenter);			
		penY += 25;
				
		// Sector and depth appear only for missions, but penY still advances so the rows below
		// stay in place.
		if(mPage >= Defines.numTrainingLevel)
		{
			GUI.Box(new Rect(centerX - 270.0f, penY, 100.0f, 38.0f), "Mine Sector: ", mGUIStyleTextRightCenter);			
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), mSector, mGUIStyleTextLeftCenter);			
		}
		penY += 25;
		
		if(mPage >= Defines.numTrainingLevel)
		{
			GUI.Box(new Rect(centerX - 270.0f, penY, 100.0f, 38.0f), "Mine Depth: ", mGUIStyleTextRightCenter);			
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), mDepth, mGUIStyleTextLeftCenter);			
		}
		penY += 45;
		
		GUI.DrawTexture(new Rect(centerX - 270.0f, penY, 270.0f, 2.0f), aTexSeparator);
		penY += 5;
		
		// A highscore of 0 counts as not completed. The navigation, time, trophy and map rows
		// below all check it.
		int aScoreObj = mGlobalDataScript.aDifficultyData[mDifficultyLevel].levelData[mPage].highscore;
		GUI.Box(new Rect(centerX - 270.0f, penY, 100.0f, 38.0f), "Highscore: ", mGUIStyleTextRightCenter);	
		if(aScoreObj > 0)
		{
			// With a comma as the culture's group separator, 1234567 becomes "1,234,567" and then
			// "1.234.567".
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), aScoreObj.ToString("###,###,##0").Replace(",", "."), mGUIStyleTextLeftCenter);
		}
		else
		{
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), "-", mGUIStyleTextLeftCenter);				
		}
		penY += 30;
		
		// The percentage of maxDamage not taken, truncated by the int cast. maxDamage 200 with
		// damageTaken 50 gives 150 / 200 × 100 = 75, shown as "75%".
		int aDamageObj = (int)(((float)(mLevelData.mLevelArray[mPage].maxDamage - 
		                         mGlobalDataScript.aDifficultyData[mDifficultyLevel].levelData[mPage].damageTaken) / 
            	                (float)mLevelData.mLevelArray[mPage].maxDamage) * 100.0f);
		
		GUI.Box(new Rect(centerX - 270.0f, penY, 100.0f, 38.0f), "Navigation: ", mGUIStyleTextRightCenter);	
		if(aScoreObj > 0)
		{
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), aDamageObj.ToString("###,###,##0").Replace(",", ".") + "%", mGUIStyleTextLeftCenter);
		}
		else
		{
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), "-", mGUIStyleTextLeftCenter);				
		}		
		penY += 30;
		
		float aTimeObj = mGlobalDataScript.aDifficultyData[mDifficultyLevel].levelData[mPage].playTime;
		GUI.Box(new Rect(centerX - 270.0f, penY, 100.0f, 38.0f), "Time Record: ", mGUIStyleTextRightCenter);	
		if(aScoreObj > 0)
		{
			// Shown as minutes:seconds. 125.4 s gives Floor(2.09) = 2 and 125.4 % 60 = 5.4, which
			// formats as "05", so "2:05". The record limit for the time trophy is printed in the
			// same format beside it.
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), System.Math.Floor(aTimeObj / 60.0f).ToString("#0") + ":" + (aTimeObj % 60.0f).ToString("00"), mGUIStyleTextLeftCenter);	
			GUI.Box(new Rect(centerX - 130.0f, penY, 100.0f, 38.0f), "(Trophy <= " + 
		                System.Math.Floor((Defines.recordTime[mPage] / 60.0f)).ToString("#0") + ":" + (Defines.recordTime[mPage] % 60.0f).ToString("00") + ")", mGUIStyleTextTinyRightCenter);			
		}
		else
		{
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), "-", mGUIStyleTextLeftCenter);				
		}		
		penY += 30;
				
		int aRelicsObj = mGlobalDataScript.aDifficultyData[mDifficultyLevel].levelData[mPage].relicsCollected;
		GUI.Box(new Rect(centerX - 270.0f, penY, 100.0f, 38.0f), "Relics: ", mGUIStyleTextRightCenter);	
		// Levels with no relics show "-" instead of a count.
		if(Defines.numRelics[mPage] > 0)
		{
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), aRelicsObj + " / " + Defines.numRelics[mPage], mGUIStyleTextLeftCenter);
		}
		else
		{
			GUI.Box(new Rect(centerX - 165.0f, penY, 250.0f, 38.0f), "-", mGUIStyleTextLeftCenter);				
		}		
		penY += 40;	
				
		GUI.Box(new Rect(centerX - 270.0f, penY + 10.0f, 100.0f, 38.0f), "Trophies: ", mGUIStyleTextRightCenter);	
		
		// Each trophy is earned when the score reaches its threshold times mScoreFactor. For
		// example, scoreBronze 1000 with factor 2 needs 2000. A score of 0 always shows the empty
		// trophy.
		if(aScoreObj < mLevelData.mLevelArray[mPage].scoreBronze * mScoreFactor || aScoreObj == 0)
		{
			GUI.DrawTexture(new Rect(centerX - 170.0f, penY, 38.0f, 38.0f), aTexTrophyNone, ScaleMode.ScaleToFit);
		}
		else
		{
			GUI.DrawTexture(new Rect(centerX - 170.0f, penY, 38.0f, 38.0f), aTexTrophyBronze, ScaleMode.ScaleToFit);
		}
		
		if(aScoreObj < mLevelData.mLevelArray[mPage].scoreSilver * mScoreFactor || aScoreObj == 0)
		{
			GUI.DrawTexture(new Rect(centerX - 130.0f, penY, 38.0f, 38.0f), aTexTrophyNone, ScaleMode.ScaleToFit);
		}
		else
		{
			GUI.DrawTexture(new Rect(centerX - 130.0f, penY, 38.0f, 38.0f), aTexTrophySilver, ScaleMode.ScaleToFit);
		}
			
		if(aScoreObj < mLevelData.mLevelArray[mPage].scoreGold * mScoreFactor || aScoreObj == 0)
		{
			GUI.DrawTexture(new Rect(centerX - 90.0f, penY, 38.0f, 38.0f), aTexTrophyNone, ScaleMode.ScaleToFit);
		}
		else
		{
			GUI.DrawTexture(new Rect(centerX - 90.0f, penY, 38.0f, 38.0f), aTexTrophyGold, ScaleMode.ScaleToFit);
		}
			
		if(aScoreObj < mLevelData.mLevelArray[mPage].scorePlatin * mScoreFactor || aScoreObj == 0)
		{
			// Platinum has its own empty texture and is stretched into a slightly taller rect than
			// the other trophies.
			GUI.DrawTexture(new Rect(centerX - 50.0f, penY - 2.0f, 38.0f, 40.0f), aTexTrophyPlatinNone, ScaleMode.StretchToFill);
		}
		else
		{
			GUI.DrawTexture(new Rect(centerX - 50.0f, penY - 2.0f, 38.0f, 40.0f), aTexTrophyPlatin, ScaleMode.StretchToFill);
		}
		penY += 40;

		// The perfect trophy needs zero damage on a completed run. The time trophy needs playTime
		// at or below recordTime, also only when completed.
		if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].levelData[mPage].damageTaken == 0 && aScoreObj > 0)
		{
			GUI.DrawTexture(new Rect(centerX - 170.0f, penY, 38.0f, 38.0f), aTexTrophyPerfect, ScaleMode.ScaleToFit);
		}
		else
		{
			GUI.DrawTexture(new Rect(centerX - 170.0f, penY, 38.0f, 38.0f), aTexTrophyPerfectNone, ScaleMode.ScaleToFit);
		}
		
		if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].levelData[mPage].playTime <= Defines.recordTime[mPage] && aScoreObj > 0)
		{
			GUI.DrawTexture(new Rect(centerX - 132.0f, penY, 42.0f, 42.0f), aTexTrophyTime, ScaleMode.ScaleToFit);
		}
		else
		{
			GUI.DrawTexture(new Rect(centerX - 132.0f, penY, 42.0f, 42.0f), aTexTrophyTimeNone, ScaleMode.ScaleToFit);
		}			
		
		// Tints the map light blue. A completed level shows its map, and any other level shows the
		// aTexNoMap placeholder. The map is placed 200 units above penY so it sits beside the info
		// column.
		GUI.color = new Color(0.4f, 0.8f, 1.0f, mScreenFade);
	
		if(aScoreObj > 0)
		{
			GUI.DrawTexture(new Rect(centerX + 10, penY - 200, 240, 240), mMapTex);
		}
		else
		{
			GUI.DrawTexture(new Rect(centerX + 10, penY - 200, 240, 240), aTexNoMap);			
		}	
		
		// Restores the colour OnGUI set before calling DrawPage.
		GUI.color = oldColor;
	}
}
