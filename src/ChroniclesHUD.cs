/*
 * Shows the unlocked chronicle texts for the chronicle chosen in the shared GlobalData as
 * scrollable pages, then fades back to the chronicle selection or, after a long idle time, to the
 * main menu. Start works out how many pages are unlocked, loads their texts, stores the viewed
 * count and builds three buttons linked for controller navigation. OnGUI draws everything and
 * handles input, and FixedUpdate advances the screen fade. When the fade-out finishes, FixedUpdate
 * loads the scene that OnGUI chose. The idle countdown is lowered in FixedUpdate and reset in
 * OnGUI by any navigation, scrolling or page change.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChroniclesHUD : MonoBehaviour
{
	/// <summary>
	/// Idle time in seconds (five minutes) before the screen leaves on its own to the main menu.
	/// </summary>
	private const float			cCountdown	= 300.0f;

	public GUISkin				aMenuSkin;

	public Texture				aTexBackground;
	public Texture				aTexSeparator;
	public Texture				aTexButtonSheet;

	public Texture				aTexCursor;

	private float				mScreenFade;
	private eFadeMode			mFadeMode;
	private eTargetScene		mTargetScene;

	/// <summary>
	/// One entry per unlocked page; mPage indexes into it, and an empty list leaves both arrow
	/// buttons dimmed.
	/// </summary>
	private List<string>		mDescriptions		= new List<string>();
	private Vector2				mDescriptionScrollPos;

	private int					mPage;

	/// <summary>
	/// Counts down in FixedUpdate; it goes below zero only after this many seconds pass with no
	/// navigation, scrolling or page change.
	/// </summary>
	private float				mCountdown;
	/// <summary>
	/// DateTime ticks of the previous OnGUI call; zero until the first call, which the delta check
	/// in OnGUI absorbs.
	/// </summary>
	private long				mLastUpdateTicks;

	private LNoise				mNoise				= new LNoise();

	/// <summary>
	/// Set once the scene load has been issued, so the load and the save happen only once while the
	/// fade stays at zero.
	/// </summary>
	private bool				mLoadTriggered;

	private GlobalData			mGlobalDataScript;
	private MenuSFXControl		mSFXControlScript;
	private MenuMusicControl	mMusicControlScript;

	// GUI
	private LGUITexture			mGUITitle;

	private LGUIButton			mGUIButtonLeft;
	private LGUIButton			mGUIButtonRight;
	private LGUIButton			mGUIButtonBack;

	private TextParser			mTextParser;

	private enum eFadeMode
	{
		kNone,
		kFadeIn,
		kFadeOut
	}

	private enum eTargetScene
	{
		kNone,
		kChronicleSelection,
		kMenu
	}

	public void Start()
	{
		mScreenFade						= 0.0f;
		mFadeMode						= eFadeMode.kFadeIn;
		mTargetScene					= eTargetScene.kNone;
		mPage							= 0;
		mCountdown						= cCountdown;
		mLastUpdateTicks				= 0;
		mLoadTriggered					= false;

		mGlobalDataScript				= GameObject.Find("GlobalData").GetComponent("GlobalData")				as GlobalData;
		mSFXControlScript				= GameObject.Find("GlobalData").GetComponent("MenuSFXControl")			as MenuSFXControl;
		mMusicControlScript				= GameObject.Find("GlobalData").GetComponent("MenuMusicControl")		as MenuMusicControl;

		mTextParser						= new TextParser("Text/Chronicles");

		mMusicControlScript.PlayMainTune();
		mSFXControlScript.PlayMenuFadeIn();

		// Die Descriptions anhand des HighestLevelSolved ermitteln.
		// Das highestLevelSolved einer Difficulty bezieht immer die vorhergehenden mit ein.
		// Freigeschaltet sind alle Itemdescriptions von 0 bis zum highestLevelSolved der aktuell gewahlten Difficulty.
		// Die letzte freigeschaltete Chronicle ist immer hinzuzufuegen.
		int[]			pages				= null;
		string			type				= string.Empty;
		switch(mGlobalDataScript.aChronicleSelection)
		{
		case Defines.eChronicles.kHuman:				pages				= Defines.chroniclesHumanLevel;	type = "HUMAN";			break;
		case Defines.eChronicles.kNarulApo:				pages				= Defines.narulApocalypticPages;	type = "NARUL_APO";		break;
		case Defines.eChronicles.kNarulElder:			pages				= Defines.narulElderPages;	type = "NARUL_ELDER";	break;
		}

		int				highestLevelSolved	= mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].highestLevelSolved;
		// The page table is indexed one past the highest solved level, so with highestLevelSolved
		// 4 the count comes from pages[5].
		int				descriptionCount	= pages[highestLevelSolved+1];

		if(descriptionCount > 0 && mGlobalDataScript.aChronicleSelection != Defines.eChronicles.kHuman)	// Bei Human ist alles ausgegraut
		{
			// Non-Human chronicles load one extra text. For example, a table value of 3 loads C1
			// to C4, while Human loads only C1 to C3.
			descriptionCount ++;
		}

		for(int i=0; i<descriptionCount; i++)
		{
			// Text keys are built 1-based and always in English, e.g. "C1.CHR.HUMAN.EN" for the
			// first Human page.
			mDescriptions.Add(mTextParser.FindText("C" + (i+1) + ".CHR." + type + ".EN"));
		}

		// Title
		switch(mGlobalDataScript.aChronicleSelection)
		{
		case Defines.eChronicles.kHuman:
			mGUITitle		= new LGUITexture(new Vector2(0,-200), new Vector2(256,50), aTexButtonSheet, Defines.guiTitleHumanChroniclesCrd);
			break;
		case Defines.eChronicles.kNarulApo:
			mGUITitle		= new LGUITexture(new Vector2(0,-200), new Vector2(256,50), aTexButtonSheet, Defines.guiTitleApoArchiveCrd);
			// Records how many pages were just loaded as viewed for the current difficulty;
			// SaveData below persists it.
			mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].narulApocalypticPagesViewed	= mDescriptions.Count;
			break;
		case Defines.eChronicles.kNarulElder:
			mGUITitle		= new LGUITexture(new Vector2(0,-200), new Vector2(256,50), aTexButtonSheet, Defines.guiTitleElderArchiveCrd);
			mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].narulElderPagesViewed		= mDescriptions.Count;
			break;
		}

		mGlobalDataScript.SaveData();

		mGUIButtonLeft				= new LGUIButton(new Vector2(-300,0), new Vector2(64,64), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiArrowLeftCrd);
		mGUIButtonLeft.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonLeft.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonLeft.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap);
		mGUIButtonLeft.SetDimmedColor(new Color(0.5f,0.5f,0.5f,0.5f));
		mGUIButtonLeft.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonLeft.SetRepeatable(true);
		if(LController.mControllerConnected)
		{
			mGUIButtonLeft.SetSelectTex(aTexCursor);
			mGUIButtonLeft.SetSelectTexCoord(new Vector4(0.295f, 0.78f, 0.49f, 0.97f));
		}

		mGUIButtonRight				= new LGUIButton(new Vector2(300,0), new Vector2(64,64), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiArrowRightCrd);
		mGUIButtonRight.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonRight.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonRight.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap);
		mGUIButtonRight.SetDimmedColor(new Color(0.5f,0.5f,0.5f,0.5f));
		mGUIButtonRight.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonRight.SetRepeatable(true);
		if(LController.mControllerConnected)
		{
			mGUIButtonRight.SetSelectTex(aTexCursor);
			mGUIButtonRight.SetSelectTexCoord(new Vector4(0.51f, 0.78f, 0.705f, 0.97f));
		}

		mGUIButtonBack				= new LGUIButton(new Vector2(0,200), new Vector2(185,50), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonBackCrd);
		mGUIButtonBack.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonBack.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonBack.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		mGUIButtonBack.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonBack.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		if(LController.mControllerConnected)
		{
			mGUIButtonBack.SetSelectTex(aTexCursor);
			mGUIButtonBack.SetSelectTexCoord(new Vector4(0.020f, 0.535f, 0.725f, 0.715f));
			mGUIButtonBack.Select(true);	// Erster Eintrag wird automatisch ausgewaehlt
		}

		// Left and Right each link only to Back, and Back links to both, so controller selection
		// moves along Left, Back, Right.
		mGUIButtonLeft.SetLinkage(null, null, null, mGUIButtonBack, null, null);
		mGUIButtonBack.SetLinkage(null, null, mGUIButtonLeft, mGUIButtonRight, null, null);
		mGUIButtonRight.SetLinkage(null, null, mGUIButtonBack, null, null, null);

		LController.SetReleaseLock();
	}

	public void FixedUpdate()
	{
		if(mFadeMode == eFadeMode.kFadeIn)
		{
			// Fade rises by 2 per second, so a full fade-in takes half a second. It stays in
			// kFadeIn once it reaches 1.
			mScreenFade			= Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);
		}
		else if(mFadeMode == eFadeMode.kFadeOut)
		{
			// The check runs before the decrement, so the load happens on the tick after the fade
			// reaches zero. This means the last fully transparent frame has been shown first.
			if(mScreenFade == 0.0f && !mLoadTriggered)
			{
				mLoadTriggered						= true;
				// Each exit from this screen counts one chronicle call, saved together with the
				// rest of GlobalData before the load.
				mGlobalDataScript.aChronicleCalls	++;
				mGlobalDataScript.SaveData();
				switch(mTargetScene)
				{
				case eTargetScene.kMenu:							Application.LoadLevel("MainMenu");						break;
				case eTargetScene.kChronicleSelection:				Application.LoadLevel("ChronicleSelection");			break;
				}
			}

			mScreenFade			= Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f);
		}

		// Reapplied every tick, so a master volume change in GlobalData takes effect here without
		// restarting the scene.
		AudioListener.volume		= mGlobalDataScript.aMasterVolume;

		// Runs in every fade mode. OnGUI resets it on activity and reacts once it drops below
		// zero.
		mCountdown					-= Time.fixedDeltaTime;
	}

	public void OnGUI()
	{
		GUI.skin						= aMenuSkin;

		// Background color shift
		Color			backgroundColor	= Color.white;
		// Brightness is 0.4 plus the noise value scaled by 0.02, giving a slight flicker around a
		// dim grey that is multiplied into the background colour.
		float			amp				= mNoise.Interpolation(Time.time * 54.3f, LNoise.eInterpolation.kSmooth) * 0.02f + 0.4f;
		backgroundColor.r				*= amp;
		backgroundColor.g				*= amp;
		backgroundColor.b				*= amp;
		backgroundColor.a				= mScreenFade;

		GUI.color						= backgroundColor;

		// Take advantage of GUI.matrix, zoom around its center
		float			zoom			= LAUX.Remap(Mathf.Sin(Time.time * 0.1f), -1.0f, 1.0f, 1.3f, 1.4f);
		GUIUtility.ScaleAroundPivot(new Vector2(zoom,zoom), new Vector2(Screen.width * 0.5f,Screen.height * 0.5f));

		// Take advantage of GUI.matrix, rotate around its center
		GUIUtility.RotateAroundPivot(Time.time * 1.0f, new Vector2(Screen.width * 0.5f,Screen.height * 0.5f));

		// Draws a square of screen-width size, moved up by half the width-height difference so it
		// is centred vertically. On 800x480 that is y = -160 with height 800.
		GUI.DrawTexture(new Rect(0, -(Screen.width - Screen.height) * 0.5f, Screen.width, Screen.width), aTexBackground);

		// Interfaces
		GUI.matrix							= Matrix4x4.identity;
		float			scale				= LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot(new Vector2(scale,scale), new Vector2(Screen.width * 0.5f,Screen.height * 0.5f));

		GUI.color							= new Color(1,1,1,mScreenFade);

		// Title
		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();

		// Screen

		GUI.Label(new Rect(Screen.width / 2 - 270, Screen.height / 2 - 170, 540, 340), string.Empty);

		if(mDescriptions.Count > 0)
		{
			// Measures the current page's text at the 480 content width, so the inner scroll rect
			// is exactly as tall as the text.
			int heightControl = (int)GUI.skin.box.CalcHeight(new GUIContent(mDescriptions[mPage]), 480);

			Vector2		scrollPosition		= GUI.BeginScrollView(new Rect(Screen.width / 2 - 270, Screen.height / 2 - 165, 540, 330), mDescriptionScrollPos, new Rect(0, 0, 480, heightControl));

			if(scrollPosition != mDescriptionScrollPos)
			{
				// A scroll by mouse or touch counts as activity and restarts the idle countdown.
				mCountdown					= cCountdown;
			}

			mDescriptionScrollPos			= scrollPosition;

			GUI.Box(new Rect(0, 0, 480, heightControl), mDescriptions[mPage]);

			GUI.EndScrollView();
		}

		long			ticksNow			= System.DateTime.Now.Ticks;
		// DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds since the previous
		// OnGUI call. OnGUI runs for several events per frame, and each call adds only its own
		// share.
		float			delta				= (float)((ticksNow - mLastUpdateTicks) / 10000000.0);

		// The first call (from ticks 0) or any pause over one second gives a jump, which is
		// dropped rather than scrolled.
		if(delta > 1) { delta = 0; }	// Initial value

		// Scroll speed is 400 units per second. For example, 0.016 s of held d-pad moves the text
		// by 6.4.
		if(LController.mButtonPadUp.KeyDown())			{ mDescriptionScrollPos.y -= delta * 400.0f; }
		if(LController.mButtonPadDown.KeyDown())		{ mDescriptionScrollPos.y += delta * 400.0f; }

		// Combined control of dpad and stick possible, since they are mutually exclusive to each other
		mDescriptionScrollPos.y			-= LController.GetStickLeft().y * delta * 400.0f;

		mLastUpdateTicks				= ticksNow;

		bool			clickedSound	= false;

		// Trigger states are read once per call and shared by the Back, Left and Right checks
		// below.
		bool			buttonATriggered= LController.mButtonA.KeyTriggered();
		bool			buttonBTriggered= LController.mButtonB.KeyTriggered();
		bool			buttonL1Triggered= LController.mButtonL1.KeyTriggered();
		bool			buttonR1Triggered= LController.mButtonR1.KeyTriggered();
		bool			keyTriggered	= Input.GetKeyDown(KeyCode.Escape);

		mGUIButtonBack.SetGlobalFade(mScreenFade);
		mGUIButtonBack.Draw();

		// Buttons
		if(((mGUIButtonBack.GetClickState() == LGUIButton.eClickState.kClickTriggered || (buttonATriggered && mGUIButtonBack.IsSelected()) || buttonBTriggered || keyTriggered) && mGUIButtonBack.GetClickableState()) || (mCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut))
		{
			mTargetScene	= eTargetScene.kChronicleSelection;
			mFadeMode		= eFadeMode.kFadeOut;
			clickedSound	= true;
			mSFXControlScript.PlayClickButton();
		}

		if(mCountdown < 0.0f)
		{
			// Runs after the Back block and overrides its target, so a timeout always ends in the
			// main menu rather than the chronicle selection.
			mTargetScene	= eTargetScene.kMenu;
			mFadeMode		= eFadeMode.kFadeOut;
			clickedSound	= true;
		}

		if(clickedSound)
		{
			// All buttons stop reacting once an exit starts, so no page change or second exit
			// happens during the fade-out.
			mGUIButtonBack.SetClickable(false);
			mGUIButtonLeft.SetClickable(false);
			mGUIButtonRight.SetClickable(false);
		}

		// On the first page Left is still drawn, but dimmed and without input handling.
		if(mPage > 0)
		{
			mGUIButtonLeft.SetDimmedState(false);
			mGUIButtonLeft.SetGlobalFade(mScreenFade);
			mGUIButtonLeft.Draw();
	
			// Holding the button repeats page turns. L1 pages left without needing a selection.
			if(mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kClickTriggered || mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kRepeatTriggered || (buttonATriggered && mGUIButtonLeft.IsSelected() && mGUIButtonLeft.GetClickableState() || buttonL1Triggered && mGUIButtonLeft.GetClickableState()))
			{
				mPage --;
				mCountdown				= cCountdown;
				// A new page always starts scrolled to the top and restarts the idle countdown.
				mDescriptionScrollPos	= Vector2.zero;
				mSFXControlScript.PlayClickPageRepeat();
			}
		}
		else
		{
			mGUIButtonLeft.SetDimmedState(true);
			mGUIButtonLeft.SetGlobalFade(mScreenFade);
			mGUIButtonLeft.Draw();
		}

		// With an empty list this is 0 < -1, so Right stays dimmed, as does Left.
		if(mPage < mDescriptions.Count - 1)
		{
			mGUIButtonRight.SetDimmedState(false);
			mGUIButtonRight.SetGlobalFade(mScreenFade);
			mGUIButtonRight.Draw();
	
			if(mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kClickTriggered || mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kRepeatTriggered || (buttonATriggered && mGUIButtonRight.IsSelected() && mGUIButtonRight.GetClickableState() || buttonR1Triggered && mGUIButtonRight.GetClickableState()))
			{
				mPage ++;
				mCountdown				= cCountdown;
				mDescriptionScrollPos	= Vector2.zero;
				mSFXControlScript.PlayClickPageRepeat();
			}
		}
		else
		{
			mGUIButtonRight.SetDimmedState(true);
			mGUIButtonRight.SetGlobalFade(mScreenFade);
			mGUIButtonRight.Draw();
		}

		// Stuff to do at the end only
		if(LController.mControllerConnected)
		{
			LGUILinker.eSelectionDirection			selectionDirection			= LGUILinker.eSelectionDirection.None;

			// The d-pad or the left stick picks one direction per call, and Left wins if both are
			// triggered.
			if((LController.mButtonPadLeft.KeyTriggered() || LController.mStickL270.MaxTriggered()))		{ selectionDirection	= LGUILinker.eSelectionDirection.Left; }
			else if((LController.mButtonPadRight.KeyTriggered() || LController.mStickL90.MaxTriggered()))	{ selectionDirection	= LGUILinker.eSelectionDirection.Right; }

			// Only the currently selected button moves the selection, following the linkage set in
			// Start.
			if(mGUIButtonLeft.IsSelected())				{ mGUIButtonLeft.Traverse(selectionDirection); }
			else if(mGUIButtonBack.IsSelected())		{ mGUIButtonBack.Traverse(selectionDirection); }
			else if(mGUIButtonRight.IsSelected())		{ mGUIButtonRight.Traverse(selectionDirection); }

			if(selectionDirection != LGUILinker.eSelectionDirection.None)
			{
				mCountdown					= cCountdown;
			}
		}
	}
}
