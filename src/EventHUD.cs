/*
 * Runs the interstitial screen that first plays an animated banner for each flagged event and then
 * shows one of 22 statistic pages drawn from the saved progress data. FixedUpdate drives a small
 * state machine (event, statistic, fade-out) on shared timers, and OnGUI draws whatever the
 * current mode and timers describe and turns button, pad and shoulder input into page changes or a
 * fade-out. Start must run first: it looks up the GlobalData object's components, picks the
 * opening page from a persisted counter and builds the three buttons. On leaving, the counter is
 * advanced and saved so the next visit opens on a different page. The Score or Finished scene is
 * then loaded, depending on the completion events.
 */
using UnityEngine;

/// <summary>
/// Assumes a GameObject named "GlobalData" with GlobalData, MenuSFXControl and MenuMusicControl
/// components exists when Start runs.
/// </summary>
public class EventHUD : MonoBehaviour
{
	/// <summary>
	/// Modes advance kEvent, then kStatistic, then kFadeOut; nothing in this class moves back to an
	/// earlier mode.
	/// </summary>
	private enum eScreenMode
	{
		kEvent,
		kStatistic,
		kFadeOut,
	}

	/// <summary>
	/// kNone stays set until a fade-out is requested; the switch in FixedUpdate loads nothing for
	/// it.
	/// </summary>
	private enum eTargetScene
	{
		kNone,
	
		kScore,
		kFinished,
	}
	
	/// <summary>
	/// Runs from 1 down to 0 during fade-out and scales the statistic text alpha, the button fade
	/// and the master audio volume together.
	/// </summary>
	private float			mScreenFade;
	private eScreenMode		mScreenMode				= eScreenMode.kEvent;
	private eTargetScene	mTargetScene			= eTargetScene.kNone;
	
	/// <summary>
	/// Pause in seconds before the first event is searched; it counts down faster, like the other
	/// timers, while input is held.
	/// </summary>
	private float			mEventDelay;
	
	/// <summary>
	/// Animation progress of the current event banner from 0 to 1; any value of 1 or more means the
	/// next event should be searched.
	/// </summary>
	private float			mEventTime;
	/// <summary>
	/// Index into aEvents of the banner being shown; -1 means none yet, so the first search starts
	/// at index 0.
	/// </summary>
	private int				mEventID;
	
    public GUISkin	aMenuSkin;
	public Texture aTexEvents;
	public Texture aTexButtonSheetA;
	public Texture aTexCursor;
	
	/// <summary>
	/// Maps an event index to a row of the events texture; a row is 50 pixels of a 1024-pixel-high
	/// sheet, see the texture coordinates in OnGUI. mEventID must stay below this array's length of
	/// 18.
	/// </summary>
	private static int[]	cEventIndices			= new int[] { 8, 15, 2, 13, 3, 4, 1, 6, 7, 9, 16, 17, 10, 0, 14, 5, 12, 11 };
	/// <summary>
	/// The persisted aStatisticDisplayID counter indexes this 26-entry list modulo its length, so
	/// successive visits open on successive entries; page 0 (total progress) appears at the start
	/// of every group.
	/// </summary>
	private static int[]	cStatOrder				= new int[] 
	{ 
		// Missions
		0, 1, 13, 15, 18,
		
		// Trophies
		0, 2, 12, 7, 16,
		
		// Progress
		0, 3, 11, 6, 21,
		
		// Relics
		0, 4, 19, 17, 20,
		
		// Destruction
		0, 5, 9, 14, 10, 8,
	};
				
	/// <summary>
	/// Progress of the current statistic page from 0 to 1; reaching 1 starts the fade-out, and
	/// paging resets it to 0.
	/// </summary>
	private float			mStatisticTime			= 0.0f;
	/// <summary>
	/// Statistic page shown by OnGUI, kept in the range 0 to 21 by the wrap-around in the paging
	/// handlers.
	/// </summary>
	private int				mStatDisplayID			= 0;
	
	// Loading Stuff
	private bool			mLoadTriggered			= false;
	
    // GUI 
	private GUIStyle		mGUIStyleTextBigLeft;
	/// <summary>
	/// Styles come from the assigned skin in Start; the right-aligned one holds the labels and the
	/// left-aligned one the values.
	/// </summary>
	private GUIStyle		mGUIStyleTextBigRight;
	
	// Texture Controller
	private LGUITexture		mGUIEvent				= null;
	
	// Button Controller
	private LGUIButton		mGUIButtonLeft			= null;
	private LGUIButton		mGUIButtonRight			= null;
	private LGUIButton		mGUIButtonContinue		= null;
	
	// Level Data
	private LevelData		mLevelData				= new LevelData();
	
	// Noise
	private LNoise			mNoise					= new LNoise();
	
	// Global Data Script
	private GlobalData		mGlobalDataScript		= null;
	
	// SFX Control
	private MenuSFXControl	mSFXControlScript		= null;
	
	// Music Control
	private MenuMusicControl mMusicControlScript	= null;

    void Start()
    {
    	// Starting at 1 keeps everything fully visible until a fade-out begins.
    	mScreenFade			= 1.0f;
		mScreenMode			= eScreenMode.kEvent;
		mTargetScene		= eTargetScene.kNone;
		
		mEventDelay			= 0.1f;
		
		// Starting at 1 (not 0) makes the first FixedUpdate after the delay search for an event
		// right away instead of animating a nonexistent banner.
		mEventTime			= 1.0f;
		// -1 so the search loop, which starts at mEventID + 1, begins at event 0.
		mEventID			= -1;
		
		mStatisticTime		= 0.0f;
		
		mLoadTriggered		= false;
		
		//_______________________________________________________
		// GUI Setup
		mGUIStyleTextBigLeft	= aMenuSkin.FindStyle("textBigLeft");
		mGUIStyleTextBigRight	= aMenuSkin.FindStyle("textBigRight");
		
		//_______________________________________________________
		// GlobalData Setup
		mGlobalDataScript	= GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		
		//_______________________________________________________
		// MenuSFXControl Setup
		mSFXControlScript	= GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		
		//_______________________________________________________
		// MenuMusicControl Setup
		mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;
		
		// Example: with a counter of 27 the position is 27 % 26 = 1, which shows page 1 (bronze
		// trophies).
		mStatDisplayID = cStatOrder[mGlobalDataScript.aStatisticDisplayID % cStatOrder.Length];
		
		// Restores full volume from the saved setting, since the fade-out of this or an earlier
		// screen scales the listener volume down.
		AudioListener.volume = mGlobalDataScript.aMasterVolume;
		
		mMusicControlScript.PlayEventTune();
		
		//_______________________________________________________
		// Texture Controller Setup
		mGUIEvent						= new LGUITexture(new Vector2(0, 0), new Vector2(512, 50), aTexEvents);
				
		//_______________________________________________________
		// Button Controller Setup
		mGUIButtonLeft = new LGUIButton(new Vector2(-300, 0), new Vector2(64, 64), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, 
                                         Defines.guiArrowLeftCrd);
		// The three buttons share the same click and colour feedback setup; only the arrows repeat
		// when held, while Continue gets a scale pulse on click instead.
		mGUIButtonLeft.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonLeft.SetSoundCB(null, null, null, new LGUILinker.SoundCB(mSFXControlScript.PlayMenuNavigation));
		mGUIButtonLeft.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.0f); 
		mGUIButtonLeft.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonLeft.SetRepeatable(true);
		
		// The cursor highlight texture is attached only when a controller is connected, with a
		// different region of the cursor sheet for each button.
		if(LController.mControllerConnected)
		{
			mGUIButtonLeft.SetSelectTex(aTexCursor);
			mGUIButtonLeft.SetSelectTexCoord(new Vector4(0.295f, 0.78f, 0.49f, 0.97f));
		}
		
		mGUIButtonRight = new LGUIButton(new Vector2(300, 0), new Vector2(64, 64), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, 
                                                   Defines.guiArrowRightCrd);
		mGUIButtonRight.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonRight.SetSoundCB(null, null, null, new LGUILinker.SoundCB(mSFXControlScript.PlayMenuNavigation));
		mGUIButtonRight.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.0f); 
		mGUIButtonRight.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonRight.SetRepeatable(true);
		
		if(LController.mControllerConnected)
		{
			mGUIButtonRight.SetSelectTex(aTexCursor);
			mGUIButtonRight.SetSelectTexCoord(new Vector4(0.51f, 0.78f, 0.705f, 0.97f));
		}
		
		// Continue sits 200 units below the centre at a wider size; its coordinates, like the
		// arrows', are in the space scaled around the screen centre in OnGUI.
		mGUIButtonContinue = new LGUIButton(new Vector2(0, 200), new Vector2(185, 50), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, 
                                                      Defines.guiButtonContinueCrd);
		mGUIButtonContinue.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonContinue.SetSoundCB(null, null, null, new LGUILinker.SoundCB(mSFXControlScript.PlayMenuNavigation));
		mGUIButtonContinue.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.2f); 
		mGUIButtonContinue.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonContinue.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		
		if(LController.mControllerConnected)
		{
			mGUIButtonContinue.SetSelectTex(aTexCursor);
			mGUIButtonContinue.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
			// With a controller, Continue starts selected so the A button works at once.
			mGUIButtonContinue.Select(true);
		}
		
		// Continue names Left and Right as neighbours and each arrow names only Continue, so pad
		// or stick selection moves along the row Left, Continue, Right through the middle button.
		mGUIButtonLeft.SetLinkage(null, null, null, mGUIButtonContinue, null, null, null, null);
		mGUIButtonContinue.SetLinkage(null, null, mGUIButtonLeft, mGUIButtonRight, null, null, null, null);
		mGUIButtonRight.SetLinkage(null, null, mGUIButtonContinue, null, null, null, null, null);

		LController.SetReleaseLock();
	}
	
	
	/// <summary>
	/// Timers run here on the fixed step rather than in OnGUI, which can be called several times
	/// per frame.
	/// </summary>
	void FixedUpdate()
	{
		// The fade check comes before the decrement, so the scene load happens on the fixed step
		// after the fade has reached exactly 0; with a 0.02 s step that is about 51 steps after
		// the fade starts.
		if(mScreenMode == eScreenMode.kFadeOut)
		{
			if(mScreenFade == 0.0f)
			{
				// FixedUpdate keeps running at fade 0 until the new scene replaces this one, so
				// the flag keeps the save and load to a single pass.
				if(mLoadTriggered == false)
				{
					mLoadTriggered					= true;
					
					// Advancing and saving the counter here makes the next visit open on the next
					// entry of cStatOrder.
					mGlobalDataScript.aStatisticDisplayID++;
					mGlobalDataScript.aPreviousScene	= Defines.eScenes.kScore;
					mGlobalDataScript.SaveData();
					
					mMusicControlScript.StopEventTune();
					
					// A regular continue turns into the Finished scene when any of the easy,
					// normal or hard completion events is set.
					if(mTargetScene == eTargetScene.kScore)
					{
						// Any mode completed redirects a normal continue to the Finished
						// scene instead of Score.
						if(mGlobalDataScript.aEvents[(int)GlobalData.eEvents.kEasyModeCompleted] == true || mGlobalDataScript.aEvents[(int)GlobalData.eEvents.kNormalModeCompleted] == true || mGlobalDataScript.aEvents[(int)GlobalData.eEvents.kHardModeCompleted] == true)
							mTargetScene	= eTargetScene.kFinished;
					}
					
					switch(mTargetScene)
					{
						case eTargetScene.kScore:
							Application.LoadLevel("Score");
						break;
						case eTargetScene.kFinished:
							Application.LoadLevel("Finished");
						break;
					}
				}
			}
			
			// Clamped at 0 so the equality test above can become true and the volume never goes
			// negative.
			mScreenFade	= Mathf.Max(mScreenFade - Time.fixedDeltaTime, 0.0f);
			AudioListener.volume	= mGlobalDataScript.aMasterVolume * mScreenFade;
		}
		
		// Time Factor
		float timeFactor = 1.0f;
		
		// Holding a click or any controller button makes the timers below run four times as fast.
		if(LClick.NumClicks() > 0 || LController.AnyButtonDown() == true)
            timeFactor	= 4.0f;
		
		// Event Handling
		if(mScreenMode == eScreenMode.kEvent)
		{
			// Nothing is searched or animated until the initial delay has run out.
			if(mEventDelay <= 0.0f)
			{				
				// Find next event to display
				if(mEventTime >= 1.0f)
				{
					int eventID = mEventID + 1;
					
					// Scans forward from the event after the current one for the next set flag;
					// when one is found it is shown and the loop breaks, leaving eventID below the
					// array length.
					for(; eventID < mGlobalDataScript.aEvents.Length; eventID++)
					{
						if(mGlobalDataScript.aEvents[eventID] == true)
						{
							mEventID		= eventID;
							mEventTime		= 0.0f;
							mSFXControlScript.PlayEvent();
							
							break;
						}
					}
					
					// Reaching the array length means no further set flags, which includes the
					// case where none are set at all, so the screen moves on to the statistics.
					if(eventID == mGlobalDataScript.aEvents.Length)					
					{
						mScreenMode	= eScreenMode.kStatistic;
						LController.SetReleaseLock();
					}
				}
				else
				{
					// At 0.35 per second a banner lasts about 2.9 s, or about 0.7 s with input
					// held (0.35 × 4 = 1.4 per second).
					mEventTime	+= Time.fixedDeltaTime * 0.35f * timeFactor;
				}
			}
			else
			{
				// The delay can end slightly below 0; only its sign is used.
				mEventDelay -= Time.fixedDeltaTime * timeFactor;
			}
		}
		// Statistic Handling
		else if(mScreenMode == eScreenMode.kStatistic)
		{
			// At 0.035 per second a page stays about 28.6 s before the automatic fade-out, or
			// about 7.1 s with input held.
			mStatisticTime	+= Time.fixedDeltaTime * 0.035f * timeFactor;
			
			// The same buttons are disabled here as on a manual continue, so the left and continue
			// handlers in OnGUI stop acting during the fade-out.
			if(mStatisticTime >= 1.0f)
			{
				mScreenMode	= eScreenMode.kFadeOut;
				mTargetScene	= eTargetScene.kScore;
				
				mGUIButtonContinue.SetClickable(false);
				mGUIButtonLeft.SetClickable(false);
				mGUIButtonRight.SetClickable(false);
			}
			else
			{
				// Called on every fixed step while a page is shown.
				mMusicControlScript.PlayEventTune();
			}
		}
	}
	
	/// <summary>
	/// Draws only: apart from paging and requesting the fade-out through buttons, all timer changes
	/// happen in FixedUpdate.
	/// </summary>
	void OnGUI()
	{
		// Set different skin
		GUI.skin			= aMenuSkin;
		// Resetting the matrix first keeps ScaleAroundPivot from multiplying onto the scale of an
		// earlier OnGUI call.
		GUI.matrix			= Matrix4x4.identity;
		
		float hudScale = LAUX.GetHUDScale(480);

		// All coordinates below are scaled around the screen centre, which is why the pages place
		// their boxes relative to half the screen size.
		GUIUtility.ScaleAroundPivot(new Vector2(hudScale, hudScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		
		// Event Handling
		if(mScreenMode == eScreenMode.kEvent)
		{
			// Nothing is drawn until FixedUpdate has picked the first event.
			if(mEventID >= 0)
			{
				float fade		= 0.0f;
				float scale		= 0.0f;
				
				// Three phases of the main banner: up to 0.1 it fades in and grows from 0.2 to
				// 1.2; up to 0.5 it stays opaque and grows to 1.36; after that it fades to 0 at
				// 1.0 while growing to 1.56.
				if(mEventTime < 0.1f)
				{
					fade		= (mEventTime / 0.1f);
					scale		= (mEventTime / 0.1f) + 0.2f;
				}
				else if(mEventTime < 0.5f)
				{
					fade		= 1.0f;
					// Both later phases use the same scale line, so the growth continues without a
					// jump at 0.5.
					scale		= ((mEventTime - 0.1f) * 0.4f) + 1.2f;
				}
				else
				{
					fade		= 1.0f - ((mEventTime - 0.5f) / 0.5f);
					scale		= ((mEventTime - 0.1f) * 0.4f) + 1.2f;
				}
				
				// Shake
				float x				= 0.0f;
				float y				= 0.0f;
				// Maps event time 0.1 to 0.433 onto shake time 0 to 1, so the shake starts once
				// the fade-in is done and lasts about a third of the banner.
				float shakeTime		= (mEventTime - 0.1f) * 3.0f;
				
				if(shakeTime >= 0.0f && shakeTime < 1.0f)
				{
					// Amplitude falls linearly from 5 units to 0 over the shake; the two noise
					// samples use offset inputs so x and y move differently.
					float shakeAmount	= (1.0f - shakeTime) * 5.0f;
														  
					x					= mNoise.Interpolation(Time.time * 123.1f, LNoise.eInterpolation.kLinear) * shakeAmount;
					y					= mNoise.Interpolation(Time.time * 123.1f + 234.2f, LNoise.eInterpolation.kLinear) * shakeAmount;
																													  
				}
				else
				{
					x					= 0.0f;
					y					= 0.0f;
				}
														
				mGUIEvent.SetGlobalScale(scale);
				mGUIEvent.SetGlobalFade(fade);
				mGUIEvent.SetPosition(new Vector2(x, y));
				// Selects one 50-pixel row of the events sheet; for example mEventID 0 maps
				// through the table to row 8, giving v from 400/1024 ≈ 0.391 to 450/1024 ≈ 0.439.
				mGUIEvent.SetTexCoord(new Vector4(0.0f, (50.0f * cEventIndices[mEventID]) / 1024.0f, 1.0f, (50.0f * cEventIndices[mEventID] + 50.0f) / 1024.0f));	
														
				mGUIEvent.Draw();
				
				// A second, larger copy of the same banner is drawn over the first as an expanding
				// echo.
				if(mEventTime < 0.1f)
				{
					fade		= 0.0f;
					scale		= 1.0f;
				}
				else
				{
					// The echo's fade starts at 0.4 when the event time is 0.1 and falls below 0
					// at about 0.46, while its scale rises quickly from 1.2 (6.6 at time 1.0).
					fade		= 1.0f - ((mEventTime - 0.1f) / 0.9f) - 0.6f;
					scale		= ((mEventTime - 0.1f) * 6.0f) + 1.2f;
				}
				
				mGUIEvent.SetGlobalScale(scale);
				mGUIEvent.SetGlobalFade(fade);
				// The echo shakes twice as far as the main banner, with the same noise offsets.
				mGUIEvent.SetPosition(new Vector2(x * 2.0f, y * 2.0f));
				
				mGUIEvent.Draw();
			}
		}
		else if(mScreenMode == eScreenMode.kStatistic || mScreenMode == eScreenMode.kFadeOut)
		{
			float fade		= 1.0f;
			
			// Each page fades in over its first 0.05 of statistic time, about 1.4 s at normal
			// speed; paging restarts this fade because it resets the time.
			if(mStatisticTime < 0.05f)
				fade		= (mStatisticTime / 0.05f);
				
			// Multiplying by the screen fade makes the page text fade out together with the
			// buttons and audio.
			fade *= mScreenFade;
			
			GUI.color				= new Color(1.0f, 1.0f, 1.0f, fade);
			
			// Integer half of the screen size, used as the centre of every page layout.
			int offsetX				= Screen.width / 2;
			int offsetY				= Screen.height / 2;
							
			if(mStatDisplayID == 0)
			{
				// Each difficulty's progress averages seven counts per level (missions completed
				// plus six trophy kinds) over numLevel levels; for example 10 missions and 10 of
				// each trophy with 20 levels gives (10 + 60) / 7 / 20 × 100 = 50%.
				float difficulty0	= ((mGlobalDataScript.aDifficultyData[0].highestLevelSolved + 1 + GetAllBronzeTrophies(0) + GetAllSilverTrophies(0) + GetAllGoldTrophies(0) + GetAllPlatinTrophies(0) + GetAllNavigationTrophies(0) + GetAllTimeTrophies(0)) / 7.0f / Defines.numLevel) * 100.0f;
				float difficulty1	= ((mGlobalDataScript.aDifficultyData[1].highestLevelSolved + 1 + GetAllBronzeTrophies(1) + GetAllSilverTrophies(1) + GetAllGoldTrophies(1) + GetAllPlatinTrophies(1) + GetAllNavigationTrophies(1) + GetAllTimeTrophies(1)) / 7.0f / Defines.numLevel) * 100.0f;
				float difficulty2	= ((mGlobalDataScript.aDifficultyData[2].highestLevelSolved + 1 + GetAllBronzeTrophies(2) + GetAllSilverTrophies(2) + GetAllGoldTrophies(2) + GetAllPlatinTrophies(2) + GetAllNavigationTrophies(2) + GetAllTimeTrophies(2)) / 7.0f / Defines.numLevel) * 100.0f;
				// Total progress is the plain mean of the three difficulties.
				float average		= (difficulty0 + difficulty1 + difficulty2) / 3.0f;
				
				GUI.Label(new Rect(offsetX - 450, offsetY - 80,			900, 160), "");
				GUI.Box(new Rect(offsetX - 290, offsetY - 80,			400, 160), "EASY MODE PROGRESS: \nNORMAL MODE PROGRESS: \nHARD MODE PROGRESS: \nTOTAL PROGRESS: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 120, offsetY - 80,			100, 160), difficulty0.ToString("0.0") + "%\n" + difficulty1.ToString("0.0") + "%\n" + difficulty2.ToString("0.0") + "%\n" + average.ToString("0.0") + "%", mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 1)
			{
				// Bronze Trophies
				int	trophy0				= GetAllBronzeTrophies(0);
				int	trophy1				= GetAllBronzeTrophies(1);
				int	trophy2				= GetAllBronzeTrophies(2);
				
				GUI.Label(new Rect(offsetX - 450, offsetY - 65,			900, 130), "");
				GUI.Box(new Rect(offsetX - 280, offsetY - 65,			400, 130), "EASY BRONZE TROPHIES: \nNORMAL BRONZE TROPHIES: \nHARD BRONZE TROPHIES: ", mGUIStyleTextBigRight);
				// Each trophy page shows the count per difficulty against the full level count,
				// even though only solved levels are counted.
				GUI.Box(new Rect(offsetX + 130, offsetY - 65,			100, 130), trophy0.ToString() + " / " + Defines.numLevel + "\n" + trophy1.ToString() + " / " + Defines.numLevel + "\n" + trophy2.ToString() + " / " + Defines.numLevel, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 2)
			{
				// Silver Trophies
				int	trophy0				= GetAllSilverTrophies(0);
				int	trophy1				= GetAllSilverTrophies(1);
				int	trophy2				= GetAllSilverTrophies(2);
				
				GUI.Label(new Rect(offsetX - 450, offsetY - 65,			900, 130), "");
				GUI.Box(new Rect(offsetX - 285, offsetY - 65,			400, 130), "EASY SILVER TROPHIES: \nNORMAL SILVER TROPHIES: \nHARD SILVER TROPHIES: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 125, offsetY - 65,			100, 130), trophy0.ToString() + " / " + Defines.numLevel + "\n" + trophy1.ToString() + " / " + Defines.numLevel + "\n" + trophy2.ToString() + " / " + Defines.numLevel, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 3)
			{
				// Gold Trophies
				int	trophy0				= GetAllGoldTrophies(0);
				int	trophy1				= GetAllGoldTrophies(1);
				int	trophy2				= GetAllGoldTrophies(2);
				
				GUI.Label(new Rect(offsetX - 450, offsetY - 65,			900, 130), "");
				GUI.Box(new Rect(offsetX - 295, offsetY - 65,			400, 130), "EASY GOLD TROPHIES: \nNORMAL GOLD TROPHIES: \nHARD GOLD TROPHIES: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 115, offsetY - 65,			100, 130), trophy0.ToString() + " / " + Defines.numLevel + "\n" + trophy1.ToString() + " / " + Defines.numLevel + "\n" + trophy2.ToString() + " / " + Defines.numLevel, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 4)
			{
				// Platin Trophies
				int	trophy0				= GetAllPlatinTrophies(0);
				int	trophy1				= GetAllPlatinTrophies(1);
				int	trophy2				= GetAllPlatinTrophies(2);
				
				GUI.Label(new Rect(offsetX - 450, offsetY - 65,			900, 130), "");
				GUI.Box(new Rect(offsetX - 280, offsetY - 65,			400, 130), "EASY PLATIN TROPHIES: \nNORMAL PLATIN TROPHIES: \nHARD PLATIN TROPHIES: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 130, offsetY - 65,			100, 130), trophy0.ToString() + " / " + Defines.numLevel + "\n" + trophy1.ToString() + " / " + Defines.numLevel + "\n" + trophy2.ToString() + " / " + Defines.numLevel, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 5)
			{
				// Navigation Trophies
				int	trophy0				= GetAllNavigationTrophies(0);
				int	trophy1				= GetAllNavigationTrophies(1);
				int	trophy2				= GetAllNavigationTrophies(2);
				
				GUI.Label(new Rect(offsetX - 450, offsetY - 65,			900, 130), "");
				GUI.Box(new Rect(offsetX - 245, offsetY - 65,			400, 130), "EASY NAVIGATION TROPHIES: \nNORMAL NAVIGATION TROPHIES: \nHARD NAVIGATION TROPHIES: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 165, offsetY - 65,			100, 130), trophy0.ToString() + " / " + Defines.numLevel + "\n" + trophy1.ToString() + " / " + Defines.numLevel + "\n" + trophy2.ToString() + " / " + Defines.numLevel, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 6)
			{
				// Time Trophies
				int	trophy0				= GetAllTimeTrophies(0);
				int	trophy1				= GetAllTimeTrophies(1);
				int	trophy2				= GetAllTimeTrophies(2);
				
				GUI.Label(new Rect(offsetX - 450, offsetY - 65,			900, 130), "");
				GUI.Box(new Rect(offsetX - 300, offsetY - 65,			400, 130), "EASY TIME TROPHIES: \nNORMAL TIME TROPHIES: \nHARD TIME TROPHIES: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 110, offsetY - 65,			100, 130), trophy0.ToString() + " / " + Defines.numLevel + "\n" + trophy1.ToString() + " / " + Defines.numLevel + "\n" + trophy2.ToString() + " / " + Defines.numLevel, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 7)
			{
				// Missions Completed
				int	missions0			= mGlobalDataScript.aDifficultyData[0].highestLevelSolved + 1;
				// highestLevelSolved is a zero-based level index, so adding 1 gives the number of
				// completed missions.
				int	missions1			= mGlobalDataScript.aDifficultyData[1].highestLevelSolved + 1;
				int	missions2			= mGlobalDataScript.aDifficultyData[2].highestLevelSolved + 1;
				
				GUI.Label(new Rect(offsetX - 450, offsetY - 65,			900, 130), "");
				GUI.Box(new Rect(offsetX - 260, offsetY - 65,			400, 130), "EASY MISSIONS COMPLETED: \nNORMAL MISSIONS COMPLETED: \nHARD MISSIONS COMPLETED: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 150, offsetY - 65,			100, 130), missions0.ToString() + " / " + Defines.numLevel + "\n" + missions1.ToString() + " / " + Defines.numLevel + "\n" + missions2.ToString() + " / " + Defines.numLevel, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 8)
			{
				// Tracks unlocked
				int	track				= Mathf.Max(mGlobalDataScript.aDifficultyData[0].highestLevelSolved, mGlobalDataScript.aDifficultyData[1].highestLevelSolved, mGlobalDataScript.aDifficultyData[2].highestLevelSolved);
				// The highest level solved on any difficulty indexes the jukebox table; that
				// maximum must be a valid index, so at least one level must have been solved.
				int trackNum			= Defines.jukeboxTracksLevel[track];

				GUI.Label(new Rect(offsetX - 450, offsetY - 35,			900, 70), "");
				GUI.Box(new Rect(offsetX - 270, offsetY - 35,			400, 70), "JUKEBOX TRACKS UNLOCKED: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 140, offsetY - 35,			100, 70), trackNum.ToString() + " / "	 + Defines.jukeboxTrackNames.Length, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 9)
			{
				// Relics found
				int	relics0				= GetAllRelics(0);
				int	relics1				= GetAllRelics(1);
				int	relics2				= GetAllRelics(2);
				// The relic denominator is the same sum for every difficulty.
				int	relicsTotal			= GetTotalRelics();

				GUI.Label(new Rect(offsetX - 450, offsetY - 65,			900, 130), "");
				GUI.Box(new Rect(offsetX - 290, offsetY - 65,			400, 130), "EASY RELICS FOUND: \nNORMAL RELICS FOUND: \nHARD RELICS FOUND: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 120, offsetY - 65,			100, 130), relics0.ToString() + " / " + relicsTotal + "\n" + relics1.ToString() + " / " + relicsTotal + "\n" + relics2.ToString() + " / " + relicsTotal, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 10)
			{
				// Artifacts found
				int	artifacts0			= GetAllArtifacts(0);
				int	artifacts1			= GetAllArtifacts(1);
				int	artifacts2			= GetAllArtifacts(2);

				GUI.Label(new Rect(offsetX - 450, offsetY - 65,			900, 130), "");
				GUI.Box(new Rect(offsetX - 270, offsetY - 65,			400, 130), "EASY ARTIFACTS FOUND: \nNORMAL ARTIFACTS FOUND: \nHARD ARTIFACTS FOUND: ", mGUIStyleTextBigRight);
				// The fixed 12 equals the number of fragment flags counted by GetAllArtifacts (2 +
				// 3 + 3 + 4).
				GUI.Box(new Rect(offsetX + 140, offsetY - 65,			100, 130), artifacts0.ToString() + " / 12\n" + artifacts1.ToString() + " / 12\n" + artifacts2.ToString() + " / 12", mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 11)
			{
				// Missions won and lost are summed over all three difficulties for the display.
				int	missions			= mGlobalDataScript.aDifficultyData[0].statMissionsWon + mGlobalDataScript.aDifficultyData[1].statMissionsWon + mGlobalDataScript.aDifficultyData[2].statMissionsWon;
				int	abandon				= mGlobalDataScript.aDifficultyData[0].statMissionsLost + mGlobalDataScript.aDifficultyData[1].statMissionsLost + mGlobalDataScript.aDifficultyData[2].statMissionsLost;

				GUI.Label(new Rect(offsetX - 450, offsetY - 50,			900, 100), "");
				GUI.Box(new Rect(offsetX - 280, offsetY - 50,			400, 100), "SUCCESSFUL MISSIONS: \nFAILED MISSIONS: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 130, offsetY - 50,			100, 100), missions.ToString() + "\n" + abandon.ToString(), mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 12)
			{
				int time				= mGlobalDataScript.aDifficultyData[0].statTotalPlaytime + mGlobalDataScript.aDifficultyData[1].statTotalPlaytime + mGlobalDataScript.aDifficultyData[2].statTotalPlaytime;

				// Splits total seconds into hours, minutes and seconds; for example 3725 shows as
				// 1h 02m 05s, with hours not limited to 24.
				int timeSec				= time % 60;
				int timeMin				= (time / 60) % 60;
				int timeHour			= (time / 3600);
				
				string timeAll			= timeHour + "h " + timeMin.ToString("00") + "m " + timeSec.ToString("00") + "s";

				GUI.Label(new Rect(offsetX - 450, offsetY - 35,			900, 70), "");
				GUI.Box(new Rect(offsetX - 345, offsetY - 35,			400, 70), "TOTAL MISSION TIME: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 65, offsetY - 35,			300, 70), timeAll, mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 13)
			{
				int	solidrocks			= mGlobalDataScript.aDifficultyData[0].statAncientBoldersDestroyed + mGlobalDataScript.aDifficultyData[0].statBoldersDestroyed + mGlobalDataScript.aDifficultyData[0].statStalactitesDestroyed + mGlobalDataScript.aDifficultyData[0].statHollowRocksDestroyed + 
										  mGlobalDataScript.aDifficultyData[1].statAncientBoldersDestroyed + mGlobalDataScript.aDifficultyData[1].statBoldersDestroyed + mGlobalDataScript.aDifficultyData[1].statStalactitesDestroyed + mGlobalDataScript.aDifficultyData[1].statHollowRocksDestroyed +
										  mGlobalDataScript.aDifficultyData[2].statAncientBoldersDestroyed + mGlobalDataScript.aDifficultyData[2].statBoldersDestroyed + mGlobalDataScript.aDifficultyData[2].statStalactitesDestroyed + mGlobalDataScript.aDifficultyData[2].statHollowRocksDestroyed;

				GUI.Label(new Rect(offsetX - 450, offsetY - 35,			900, 70), "");
				GUI.Box(new Rect(offsetX - 230, offsetY - 35,			400, 70), "TOTAL ROCKS DESTROYED: ", mGUIStyleTextBigRight);
				// The format adds group separators and prints 0 rather than an empty string when
				// the count is zero.
				GUI.Box(new Rect(offsetX + 180, offsetY - 35,			300, 70), solidrocks.ToString("#,###,###,##0"), mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 14)
			{
				int	urns				= mGlobalDataScript.aDifficultyData[0].statVasesDestroyed + mGlobalDataScript.aDifficultyData[1].statVasesDestroyed + mGlobalDataScript.aDifficultyData[2].statVasesDestroyed;

				GUI.Label(new Rect(offsetX - 450, offsetY - 35,			900, 70), "");
				GUI.Box(new Rect(offsetX - 270, offsetY - 35,			450, 70), "TOTAL ANCIENT URNS DESTROYED: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 190, offsetY - 35,			300, 70), urns.ToString("#,###,###,##0"), mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 15)
			{
				int	koro				= mGlobalDataScript.aDifficultyData[0].statTotalKoronite + mGlobalDataScript.aDifficultyData[1].statTotalKoronite + mGlobalDataScript.aDifficultyData[2].statTotalKoronite;

				GUI.Label(new Rect(offsetX - 460, offsetY - 35,			900, 70), "");
				GUI.Box(new Rect(offsetX - 310, offsetY - 35,			450, 70), "TOTAL KORONITE GATHERED: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 140, offsetY - 35,			300, 70), koro.ToString("#,###,###,###,##0"), mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 16)
			{
				int	crystallite			= mGlobalDataScript.aDifficultyData[0].statTotalCrystalliteRed + mGlobalDataScript.aDifficultyData[0].statTotalCrystalliteYellow + mGlobalDataScript.aDifficultyData[0].statTotalCrystalliteBlue +
										  mGlobalDataScript.aDifficultyData[1].statTotalCrystalliteRed + mGlobalDataScript.aDifficultyData[1].statTotalCrystalliteYellow + mGlobalDataScript.aDifficultyData[1].statTotalCrystalliteBlue +
										  mGlobalDataScript.aDifficultyData[2].statTotalCrystalliteRed + mGlobalDataScript.aDifficultyData[2].statTotalCrystalliteYellow + mGlobalDataScript.aDifficultyData[2].statTotalCrystalliteBlue;

				GUI.Label(new Rect(offsetX - 450, offsetY - 35,			900, 70), "");
				GUI.Box(new Rect(offsetX - 290, offsetY - 35,			450, 70), "TOTAL CRYSTALLITE GATHERED: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 170, offsetY - 35,			300, 70), crystallite.ToString("#,###,###,###,##0"), mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 17)
			{
				int	drones				= mGlobalDataScript.aDifficultyData[0].statTDronesCollected + mGlobalDataScript.aDifficultyData[1].statTDronesCollected + mGlobalDataScript.aDifficultyData[2].statTDronesCollected;
				int	used				= mGlobalDataScript.aDifficultyData[0].statTDronesUsed + mGlobalDataScript.aDifficultyData[1].statTDronesUsed + mGlobalDataScript.aDifficultyData[2].statTDronesUsed;


				GUI.Label(new Rect(offsetX - 450, offsetY - 50,			900, 100), "");
				GUI.Box(new Rect(offsetX - 270, offsetY - 50,			400, 100), "TOTAL T-Drones Collected: \nTOTAL T-Drones Used: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 140, offsetY - 50,			300, 100), drones.ToString("#,###,###,###,##0") + "\n" + used.ToString("#,###,###,###,##0"), mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 18)
			{
				int	collisions			= mGlobalDataScript.aDifficultyData[0].statTotalCollisions + mGlobalDataScript.aDifficultyData[1].statTotalCollisions + mGlobalDataScript.aDifficultyData[2].statTotalCollisions;

				GUI.Label(new Rect(offsetX - 450, offsetY - 35,			900, 70), "");
				GUI.Box(new Rect(offsetX - 350, offsetY - 35,			450, 70), "TOTAL COLLISIONS: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 110, offsetY - 35,			300, 70), collisions.ToString("#,###,###,###,##0"), mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 19)
			{
				int	mines				= mGlobalDataScript.aDifficultyData[0].statLimpetMinesDestroyed + mGlobalDataScript.aDifficultyData[0].statProximityMinesDestroyed +
										  mGlobalDataScript.aDifficultyData[1].statLimpetMinesDestroyed + mGlobalDataScript.aDifficultyData[1].statProximityMinesDestroyed +
										  mGlobalDataScript.aDifficultyData[2].statLimpetMinesDestroyed + mGlobalDataScript.aDifficultyData[2].statProximityMinesDestroyed;

				GUI.Label(new Rect(offsetX - 450, offsetY - 35,			900, 70), "");
				GUI.Box(new Rect(offsetX - 320, offsetY - 35,			450, 70), "TOTAL MINES DESTROYED: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 140, offsetY - 35,			300, 70), mines.ToString("#,###,###,###,##0"), mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 20)
			{
				int	probes				= mGlobalDataScript.aDifficultyData[0].statFossilsCollected + mGlobalDataScript.aDifficultyData[0].statMasterFossilsCollected +
										  mGlobalDataScript.aDifficultyData[1].statFossilsCollected + mGlobalDataScript.aDifficultyData[1].statMasterFossilsCollected +
										  mGlobalDataScript.aDifficultyData[2].statFossilsCollected + mGlobalDataScript.aDifficultyData[2].statMasterFossilsCollected;

				GUI.Label(new Rect(offsetX - 450, offsetY - 35,			900, 70), "");
				GUI.Box(new Rect(offsetX - 280, offsetY - 35,			450, 70), "TOTAL DNA PROBES COLLECTED: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 180, offsetY - 35,			300, 70), probes.ToString("#,###,###,###,##0"), mGUIStyleTextBigLeft);
			}
			else if(mStatDisplayID == 21)
			{
				float distance			= mGlobalDataScript.aDifficultyData[0].statTotalTravelDistance + mGlobalDataScript.aDifficultyData[1].statTotalTravelDistance + mGlobalDataScript.aDifficultyData[2].statTotalTravelDistance;
													
				GUI.Label(new Rect(offsetX - 450, offsetY - 35,		900, 70), "");
				GUI.Box(new Rect(offsetX - 380, offsetY - 35,		450, 70), "TOTAL TRAVEL DISTANCE: ", mGUIStyleTextBigRight);
				GUI.Box(new Rect(offsetX + 80, offsetY - 35,		300, 70), distance.ToString("0.0") + " MILES", mGUIStyleTextBigLeft);
			}
            
            // Controller triggers are read once per OnGUI call and shared by the three button
            // handlers below.
            bool buttonTriggered		= LController.mButtonA.KeyTriggered();
            bool keyPrevious			= LController.mButtonL1.KeyTriggered();
            bool keyNext				= LController.mButtonR1.KeyTriggered();
	
			//_______________________________________________________
			//handle button continue
			mGUIButtonContinue.SetGlobalFade(mScreenFade);
			mGUIButtonContinue.Draw();
			
			// Continue reacts to a mouse click or to A while it holds the controller selection,
			// but only while it is still clickable.
			if(mGUIButtonContinue.GetClickState() == LGUIButton.eClickState.kClickTriggered || (buttonTriggered == true && mGUIButtonContinue.IsSelected() == true))
			{
				// Disabling all three buttons on continue keeps further clicks on the continue and
				// left handlers from acting during the fade-out.
				if(mGUIButtonContinue.GetClickableState() == true)
				{
					mTargetScene = eTargetScene.kScore;
					mScreenMode	= eScreenMode.kFadeOut;
						
					mGUIButtonContinue.SetClickable(false);
					mGUIButtonLeft.SetClickable(false);
					mGUIButtonRight.SetClickable(false);

					mSFXControlScript.PlayClickButton();	
				}
			}
			
			//______________________________________________________
			//handle button left
			mGUIButtonLeft.SetGlobalFade(mScreenFade);
			mGUIButtonLeft.Draw();
			
			if(mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kClickTriggered || mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kRepeatTriggered ||
			   (buttonTriggered == true && mGUIButtonLeft.IsSelected() == true) || keyPrevious == true)
			{
				if(mGUIButtonLeft.GetClickableState() == true)
				{
					// The left arrow or the left shoulder button pages backwards, wrapping from
					// page 0 to page 21.
					mStatDisplayID--;
					
					if(mStatDisplayID < 0)
						mStatDisplayID = 21;
							
					// Restarting the page time both replays the fade-in and restarts the countdown
					// to the automatic fade-out.
					mStatisticTime = 0.0f;
					
					mSFXControlScript.PlayClickPageRepeat();
				}
			}
			
			//______________________________________________________
			//handle button right
			mGUIButtonRight.SetGlobalFade(mScreenFade);
			mGUIButtonRight.Draw();
			
			if((mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kClickTriggered || mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kRepeatTriggered ||
				(buttonTriggered == true && mGUIButtonRight.IsSelected() == true)) && mGUIButtonRight.GetClickableState() == true || keyNext == true)
			{
				// The right arrow or the right shoulder button pages forward, wrapping from page
				// 21 back to page 0.
				mStatDisplayID++;
				
				if(mStatDisplayID > 21)
					mStatDisplayID = 0;
						
				mStatisticTime = 0.0f;
				
				mSFXControlScript.PlayClickPageRepeat();
			}
			
			//_______________________________________________________
			//Handle Controller
			if(LController.mControllerConnected == true)
			{
				// The pad or left stick chooses a direction, and only the currently selected
				// button is asked to move the selection that way.
				LGUILinker.eSelectionDirection	selectionDirection = LGUILinker.eSelectionDirection.None;
				
				if(LController.mButtonPadLeft.KeyTriggered() == true || LController.mStickL270.MaxTriggered() == true)
					selectionDirection	 = LGUILinker.eSelectionDirection.Left;
				else if(LController.mButtonPadRight.KeyTriggered() == true || LController.mStickL90.MaxTriggered() == true)
					selectionDirection	 = LGUILinker.eSelectionDirection.Right;	
				
				if(mGUIButtonLeft.IsSelected() == true)
					mGUIButtonLeft.Traverse(selectionDirection);
				else if(mGUIButtonContinue.IsSelected() == true)
					mGUIButtonContinue.Traverse(selectionDirection);
				else if(mGUIButtonRight.IsSelected() == true)
					mGUIButtonRight.Traverse(selectionDirection);					
			}
		}		
	}

    //_________________________________________
    //custom methods
	
	//_______________________________________________________
	//Get All Trophies
	public int GetAllBronzeTrophies(int difficulty)
	{
		// Counts solved levels of one difficulty whose saved highscore meets the bronze threshold;
		// the caller passes a difficulty of 0, 1 or 2.
		int trophy				= 0;
		
		// Only levels 0 to highestLevelSolved are checked; a value of -1 makes the loop run zero
		// times and return 0.
		for(int levelID = 0; levelID <= mGlobalDataScript.aDifficultyData[difficulty].highestLevelSolved; levelID++)
		{
			// A trophy counts when the saved highscore reaches the level's threshold times the
			// difficulty's score factor. Ties count.
			if(mGlobalDataScript.aDifficultyData[difficulty].levelData[levelID].highscore >= mLevelData.mLevelArray[levelID].scoreBronze * Defines.difficultyScoreFactor[difficulty])
				trophy++;
		}
		
		return trophy;
	}
	
	/// <summary>
	/// Counts solved levels whose highscore meets the silver threshold scaled by the difficulty's
	/// score factor, ties included.
	/// </summary>
	public int GetAllSilverTrophies(int difficulty)
	{
		int trophy				= 0;
		
		for(int levelID = 0; levelID <= mGlobalDataScript.aDifficultyData[difficulty].highestLevelSolved; levelID++)
		{
			if(mGlobalDataScript.aDifficultyData[difficulty].levelData[levelID].highscore >= mLevelData.mLevelArray[levelID].scoreSilver * Defines.difficultyScoreFactor[difficulty])
				trophy++;
		}
		
		return trophy;
	}

	/// <summary>
	/// Counts solved levels whose highscore meets the gold threshold scaled by the difficulty's
	/// score factor, ties included.
	/// </summary>
	public int GetAllGoldTrophies(int difficulty)
	{
		int trophy				= 0;
		
		for(int levelID = 0; levelID <= mGlobalDataScript.aDifficultyData[difficulty].highestLevelSolved; levelID++)
		{
			if(mGlobalDataScript.aDifficultyData[difficulty].levelData[levelID].highscore >= mLevelData.mLevelArray[levelID].scoreGold * Defines.difficultyScoreFactor[difficulty])
				trophy++;
		}
		
		return trophy;
	}
	
	/// <summary>
	/// Counts solved levels whose highscore meets the platin threshold scaled by the difficulty's
	/// score factor, ties included.
	/// </summary>
	public int GetAllPlatinTrophies(int difficulty)
	{
		int trophy				= 0;
		
		for(int levelID = 0; levelID <= mGlobalDataScript.aDifficultyData[difficulty].highestLevelSolved; levelID++)
		{
			if(mGlobalDataScript.aDifficultyData[difficulty].levelData[levelID].highscore >= mLevelData.mLevelArray[levelID].scorePlatin * Defines.difficultyScoreFactor[difficulty])
				trophy++;
		}
		
		return trophy;
	}
	
	public int GetAllNavigationTrophies(int difficulty)
	{
		// Counts solved levels on which the saved damage taken is exactly 0.
		int trophy				= 0;
		
		for(int levelID = 0; levelID <= mGlobalDataScript.aDifficultyData[difficulty].highestLevelSolved; levelID++)
		{
			if(mGlobalDataScript.aDifficultyData[difficulty].levelData[levelID].damageTaken == 0.0f)
				trophy++;
		}
		
		return trophy;
	}
	
	public int GetAllTimeTrophies(int difficulty)
	{
		int trophy				= 0;
		
		for(int levelID = 0; levelID <= mGlobalDataScript.aDifficultyData[difficulty].highestLevelSolved; levelID++)
		{
			// A level counts when its saved play time is at or below that level's record time; the
			// limit is the same for every difficulty.
			if(mGlobalDataScript.aDifficultyData[difficulty].levelData[levelID].playTime <= Defines.recordTime[levelID])
				trophy++;
		}
		
		return trophy;
	}
	
	//_______________________________________________________
	//Get All Relics
	public int GetAllRelics(int difficulty)
	{
		int amount				= 0;
		
		// Sums the relics collected on each solved level of one difficulty.
		for(int levelID = 0; levelID <= mGlobalDataScript.aDifficultyData[difficulty].highestLevelSolved; levelID++)
		{
			amount				+= mGlobalDataScript.aDifficultyData[difficulty].levelData[levelID].relicsCollected;
		}
		
		return amount;
	}
	
	public int GetTotalRelics()
	{
		int amount				= 0;
		
		// Adds up the per-level relic counts from Defines, so the total does not depend on
		// difficulty or progress.
		for(int levelID = 0; levelID < Defines.numRelics.Length; levelID++)
			amount				+= Defines.numRelics[levelID];
		
		return amount;
			
	}
	
	//_______________________________________________________
	//Get All Artifacts
	public int GetAllArtifacts(int difficulty)
	{
		int amount				= 0;
		
		// Adds one for each set fragment flag over four artifacts with 2, 3, 3 and 4 fragments, so
		// the result ranges from 0 to 12.
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[0].fragments[0] == true) ? 1 : 0;
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[0].fragments[1] == true) ? 1 : 0;
		
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[1].fragments[0] == true) ? 1 : 0;
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[1].fragments[1] == true) ? 1 : 0;
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[1].fragments[2] == true) ? 1 : 0;
		
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[2].fragments[0] == true) ? 1 : 0;
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[2].fragments[1] == true) ? 1 : 0;
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[2].fragments[2] == true) ? 1 : 0;
		
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[3].fragments[0] == true) ? 1 : 0;
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[3].fragments[1] == true) ? 1 : 0;
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[3].fragments[2] == true) ? 1 : 0;
		amount					+= (mGlobalDataScript.aDifficultyData[difficulty].artifacts[3].fragments[3] == true) ? 1 : 0;
			
		return amount;
	}
}
