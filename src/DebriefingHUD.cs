/*
 * Shows a scrollable mission debriefing page with arrows to browse other solved missions and two
 * buttons that leave for the Missions or MainMenu scene. Start picks the page from GlobalData,
 * loads its text and builds four buttons linked in one row for controller navigation. FixedUpdate
 * drives the fades. A black overlay clears first, and once MenuFadeIn is called the page fades in.
 * When a leave choice is made, the page fades out and the scene is then saved and loaded once.
 * OnGUI draws the page and handles input, setting mFadeMode and mTargetScene for FixedUpdate to
 * act on. An idle countdown returns to the menu on its own.
 */
using UnityEngine;
using System;

public class DebriefingHUD : MonoBehaviour {

	// data members
	public GUISkin	aMenuSkin			= null;
	/// <summary>
	/// Drawn over the whole screen, tinted black with mBlackFade as alpha.
	/// </summary>
	public Texture	aTexBlack			= null;
	/// <summary>
	/// Shared sheet for the title and every button; the Defines coordinate sets pick each region.
	/// </summary>
	public Texture	aTexButtonSheet		= null;
	/// <summary>
	/// Only applied to buttons when a controller is connected at Start.
	/// </summary>
	public Texture	aTexCursor			= null;

	// fade handling
	enum	eFadeMode		{ kNone, kFadeIn, kFadeOut };
	/// <summary>
	/// Chooses the scene loaded at the end of fade-out; with kNone no scene is loaded.
	/// </summary>
	enum	eTargetScene	{ kNone, kMissions, kMenu };

	// fade handling
	private	float			mBlackFade;
	/// <summary>
	/// Alpha of all page widgets; during fade-out it also scales the audio volume.
	/// </summary>
	private	float			mScreenFade;
	private	eFadeMode		mFadeMode;
	private eTargetScene	mTargetScene;

	// parameters
	private	const	float	cCountdown	= 300f;

	// help variables
	Vector2					mDescriptionScrollPos;
	/// <summary>
	/// Zero-based level index; text keys use mPage+1, and the shown mission number also subtracts
	/// Defines.numTrainingLevel.
	/// </summary>
	int						mPage;
	/// <summary>
	/// Seconds left before an automatic return to the menu; it only counts down while the page is
	/// fully visible.
	/// </summary>
	float					mCountdown;
	/// <summary>
	/// DateTime ticks of the previous OnGUI pass, used to turn elapsed time into a scroll step.
	/// </summary>
	long					mLastUpdateTicks;
	/// <summary>
	/// Keeps the save and the LoadLevel call to one run, because FixedUpdate keeps running until
	/// the scene switches.
	/// </summary>
	bool					mLoadTriggered;

	// gui
	LGUITexture				mGUITitle;
	LGUIButton				mGUIButtonLeft, mGUIButtonRight;
	LGUIButton				mGUIButtonMissions,mGUIButtonMenu;

	// scene references
	GlobalData				mGlobalDataScript;
	MenuSFXControl			mSFXControlScript;
	MenuMusicControl		mMusicControlScript;

	// text strings
	private	TextParser		mTextParser;
	private string			mTitle;
	private	string			mDebriefing;

	//--------------------------------------------------
	// initialize
	//--------------------------------------------------
	public void Start ()
	{
		// initialize fades
		mBlackFade			= 1.0f;
		// The fade-in sound and tune start only while this is exactly 0, which is true just before
		// the first fade-in step.
		mScreenFade			= 0.0f;
		// Nothing fades in until MenuFadeIn switches this to kFadeIn.
		mFadeMode			= eFadeMode.kNone;
		mTargetScene		= eTargetScene.kNone;

		// initialize other variables
		mCountdown			= cCountdown;
		// The first OnGUI pass sees a huge elapsed time, which the one-second clamp turns into a
		// zero scroll step.
		mLastUpdateTicks	= 0;
		mLoadTriggered		= false;

		// get scene references
		mGlobalDataScript	= GameObject.Find("GlobalData").GetComponent("GlobalData"    ) as GlobalData;
		mSFXControlScript	= GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript	= GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;

		// post processing
		if( mGlobalDataScript.aPostBloom == true )
		{
			// find camera
			GameObject goCamera		= GameObject.Find("Camera");

			// instantiate fast bloom script
			FastBloom fastBloom		= goCamera.AddComponent("FastBloom") as FastBloom;

			// set script
			fastBloom.enabled		= true;
			fastBloom.threshhold	= 0.05f;	//!< required energy to kick in, 1.0=white, 0.7=light orange
			fastBloom.intensity		= 2f;		//!< intensity of bloom
			fastBloom.blurSize		= 5.5f;		//!< sample distance in pixels
			fastBloom.resolution	= FastBloom.Resolution.Low;
			fastBloom.blurIterations= 2;
			fastBloom.blurType		= FastBloom.BlurType.Standard;
			fastBloom.fastBloomShader	= Shader.Find("Hidden/FastBloom");
		}

		// calculate next page
		if( mGlobalDataScript.aPreviousScene == Defines.eScenes.kMainMenu )
		{
			// Coming from the main menu opens the last solved level. Otherwise it opens the
			// level just played. mPage is 0-based, so text keys use mPage+1.
			mPage	= mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].highestLevelSolved;
		}
		else
		{
			// Any other previous scene shows the level just played.
			mPage	= mGlobalDataScript.aLevelID;
		}

		// initalize text
		mTextParser		= new TextParser("Text/Missions");
		// For example, mPage 4 looks up "L5.TITLE.EN" and "L5.DEBRIEF.EN".
		mTitle			= mTextParser.FindText("L"+(mPage+1)+".TITLE.EN");
		mDebriefing		= mTextParser.FindText("L"+(mPage+1)+".DEBRIEF.EN");

		// enable sound
		GameObject goAudioListener	= LAUX.FindGameObject("AudioListenerRuntime");
		// The listener object is optional; it is activated only if it is found.
		if( goAudioListener != null )
		{
			goAudioListener.active	= true;
		}

		// set master volume
		AudioListener.volume		= mGlobalDataScript.aMasterVolume;


		// setup gui
		mGUITitle		= new LGUITexture( new Vector2(0f,-200f), new Vector2(256,50), aTexButtonSheet, Defines.guiTitleTritonLogCrd );

		mGUIButtonLeft	= new LGUIButton(	new Vector2( -300f, 0f ),
											new Vector2( 64, 64 ), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiArrowLeftCrd );
		// The arrows use the same box region, sounds and pulse effect as the other buttons, but
		// add dimming and repeat.
		mGUIButtonLeft.SetRegionType( LGUIButton.eRegionType.kBox, 1f );
		mGUIButtonLeft.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonLeft.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0f );
		// Used while the arrow is dimmed at either end of the browsable range.
		mGUIButtonLeft.SetDimmedColor( new Color( 0.5f, 0.5f, 0.5f, 0.5f ) );
		mGUIButtonLeft.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		// Holding the arrow yields kRepeatTriggered, which OnGUI treats as a click, so pages step
		// repeatedly.
		mGUIButtonLeft.SetRepeatable(true);
		if( LController.mControllerConnected == true ) {
			// Each button gets its own cursor region on aTexCursor.
			mGUIButtonLeft.SetSelectTex( aTexCursor );
			mGUIButtonLeft.SetSelectTexCoord( new Vector4( 0.295f, 0.78f, 0.49f, 0.97f ) );
		}

		mGUIButtonRight	= new LGUIButton(	new Vector2( 300f, 0f ),
											new Vector2( 64, 64 ), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiArrowRightCrd );
		mGUIButtonRight.SetRegionType( LGUIButton.eRegionType.kBox, 1f );
		mGUIButtonRight.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonRight.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0f );
		mGUIButtonRight.SetDimmedColor( new Color( 0.5f, 0.5f, 0.5f, 0.5f ) );
		mGUIButtonRight.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		mGUIButtonRight.SetRepeatable(true);
		if( LController.mControllerConnected == true ) {
			mGUIButtonRight.SetSelectTex( aTexCursor );
			mGUIButtonRight.SetSelectTexCoord( new Vector4( 0.51f, 0.78f, 0.705f, 0.97f ) );
		}

		// The Menu button has no click callback here; its click sound is played in OnGUI, because
		// that branch also fires from keys and the timeout.
		mGUIButtonMissions		= new LGUIButton(	new Vector2( -100, 200 ),
																new Vector2( 185, 50 ), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonMissionsCrd );
		mGUIButtonMissions.SetRegionType( LGUIButton.eRegionType.kBox, 1f );
		mGUIButtonMissions.SetSoundCB(mSFXControlScript.PlayClickButton, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonMissions.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f );
		mGUIButtonMissions.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		mGUIButtonMissions.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration );
		if( LController.mControllerConnected == true ) {
			mGUIButtonMissions.SetSelectTex( aTexCursor );
			mGUIButtonMissions.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
			// The Missions button starts with controller focus.
			mGUIButtonMissions.Select(true);
		}

		mGUIButtonMenu			= new LGUIButton(	new Vector2( 100, 200 ),
																new Vector2( 185, 50 ), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonMenuCrd );
		mGUIButtonMenu.SetRegionType( LGUIButton.eRegionType.kBox, 1f );
		mGUIButtonMenu.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonMenu.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f );
		mGUIButtonMenu.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		mGUIButtonMenu.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration );
		if( LController.mControllerConnected == true ) {
			mGUIButtonMenu.SetSelectTex( aTexCursor );
			mGUIButtonMenu.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
		}

		// setup gui linkage
		mGUIButtonLeft.SetLinkage(null, null, null, mGUIButtonMissions, null, null, null, null);
		// The linkage builds a row from left to right: Left arrow, Missions, Menu, Right arrow,
		// with no wrap at either end.
		mGUIButtonMissions.SetLinkage(null, null, mGUIButtonLeft, mGUIButtonMenu, null, null, null, null);
		mGUIButtonMenu.SetLinkage(null, null, mGUIButtonMissions, mGUIButtonRight, null, null, null, null);
		mGUIButtonRight.SetLinkage(null, null, mGUIButtonMenu, null, null, null, null, null);

		// reset controller lock
		LController.SetReleaseLock();
	}

	//--------------------------------------------------
	// fixed update
	//--------------------------------------------------
	public void FixedUpdate () 
	{

		// handle fade transition
		if( mFadeMode == eFadeMode.kFadeIn )
		{
			// play sounds
			if( mScreenFade == 0 )
			{
				// Fade-in adds twice the step time, so it goes from 0 to 1 in half a second.
				mSFXControlScript.PlayMenuFadeIn();
				mMusicControlScript.PlayDebriefingTune();
			}

			// update fade value
			mScreenFade		= Mathf.Min( mScreenFade + Time.fixedDeltaTime * 2, 1f );
		}
		else if( mFadeMode == eFadeMode.kFadeOut )
		{
			// Fade-out also takes half a second; at 0.02 s steps, 1 reaches 0 after 25 steps, and
			// the save and load run on the next step.
			if( mScreenFade == 0 && mLoadTriggered == false )
			{
				// trigger loading
				mLoadTriggered		= true;

				// save data
				mGlobalDataScript.aTritonLogCalls++;
				// The counter is raised before SaveData so the new value is stored.
				mGlobalDataScript.SaveData();

				// stop music
				mMusicControlScript.StopDebriefingTune();

				// load scene
				switch( mTargetScene )
				{
					// With kNone neither case matches and no scene loads, but mLoadTriggered stays
					// set.
					case eTargetScene.kMissions :
						Application.LoadLevel("Missions");
						break;

					case eTargetScene.kMenu :
						Application.LoadLevel("MainMenu");
						break;
				};
			}
			// update alpha blend reducing method
			mScreenFade		= Mathf.Max( mScreenFade - Time.fixedDeltaTime * 2, 0f );

			// fade out sound
			AudioListener.volume	= mGlobalDataScript.aMasterVolume * mScreenFade;
		}

		// calculate fadeout
		if( mFadeMode != eFadeMode.kFadeOut )
		{
			// Outside fade-out the overlay clears at 1 per second, so from 1 to 0 in one second,
			// clamped at 0.
			mBlackFade			-= Time.fixedDeltaTime * 1;
			mBlackFade			= Mathf.Max( mBlackFade, 0 );
		}

		// invert blackfade during fadeout
		if( mFadeMode == eFadeMode.kFadeOut )
		{
			// During fade-out the overlay mirrors the page, so mScreenFade 0.3 gives black 0.7 and
			// the screen darkens as the page fades.
			mBlackFade			= 1f - mScreenFade;
		}

		// update countdown
		if( mScreenFade == 1f )
		{
			// The Min clamp makes exactly 1 reachable, so the countdown runs only while fully
			// visible and stops once fade-out lowers the fade.
			mCountdown			-= Time.fixedDeltaTime;
		}
	}

	//--------------------------------------------------
	// menu ui
	//--------------------------------------------------
	public void OnGUI () {

		// set gui skin
		GUI.skin				= aMenuSkin;
		// ScaleAroundPivot multiplies into GUI.matrix, so the matrix is reset first to keep the
		// scale from building up across passes.
		GUI.matrix				= Matrix4x4.identity;

		// set hud scale
		float		scale		= LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot( new Vector2( scale, scale ), new Vector2 ( Screen.width*0.5f, Screen.height*0.5f ) );

		// The page is drawn only once the overlay starts clearing and only for pages from
		// Defines.numTrainingLevel on; lower pages show just the fade.
		if( mBlackFade < 1f &&
			mPage >= Defines.numTrainingLevel )
		{
			// set global color
			GUI.color			= new Color( 1,1,1, mScreenFade );

			// draw title
			if( Event.current.type == EventType.Repaint )
			{
				// The title and empty backdrop label take no input, so they are drawn only in
				// Repaint events.
				mGUITitle.SetGlobalFade( mScreenFade );
				mGUITitle.Draw();
				GUI.Label( new Rect(	Screen.width/2-270,  // left
										Screen.height/2-170, // top
										540, // width
										340 ), // height
										string.Empty );
			}

			// draw debriefing
			string	debriefingString	= "Mission "+(mPage + 1 - Defines.numTrainingLevel)+" \""+mTitle+"\"\n\n"+mDebriefing;

			// calculate height height
			int		descriptionHeight	= (int)GUI.skin.box.CalcHeight( new GUIContent( debriefingString ), 480 );

			// The viewport is 330 high and the content is 480 wide, with the height taken from the
			// text measured at that width. For example, mPage 7 with numTrainingLevel 3 is titled
			// "Mission 5".
			Vector2	scrollPos	= GUI.BeginScrollView(	new Rect(	Screen.width/2-270, // left
																	Screen.height/2-165, // top
																	540, // width
																	330),// height
																	mDescriptionScrollPos,
																	new Rect( 0,  0, 480, descriptionHeight ) );

			// A position returned by the scroll view that differs from the stored one counts as
			// activity and restarts the idle countdown.
			if( scrollPos != mDescriptionScrollPos )
			{
				mCountdown			= cCountdown;
			}
			// Offsets from the keys and the stick below change this stored value, which takes
			// effect in the next pass.
			mDescriptionScrollPos	= scrollPos;

			GUI.Box( new Rect( 0, 0, 480, descriptionHeight ), debriefingString );
			GUI.EndScrollView();

			// get scroll speed
			long	nowTicks		= DateTime.Now.Ticks;
			// Ticks are 100 ns, so dividing by 10^7 gives seconds. A 16 ms gap moves 0.016*400 =
			// 6.4 units, or 400 units per second, and gaps over one second give no movement.
			float	scrollSpeed		= (float)(nowTicks-mLastUpdateTicks)/10000000f;
			if( scrollSpeed > 1f ) scrollSpeed	= 0f;

			// keyboard scroll
			if( LController.mButtonPadUp.KeyDown() )
			{
				mDescriptionScrollPos.y	-= scrollSpeed * 400;
			}
			if( LController.mButtonPadDown.KeyDown() )
			{
				mDescriptionScrollPos.y	+= scrollSpeed * 400;
			}

			// controller scroll
			mDescriptionScrollPos.y		-= LController.GetStickLeft().y * scrollSpeed * 400;

			// save update ticks
			mLastUpdateTicks	= nowTicks;


			// get virtual buttons
			bool						buttonPressed		= false;
			// Triggered states are read once per pass and shared by all buttons below.
			bool						keyA				= LController.mButtonA.KeyTriggered();
			bool						keyB				= LController.mButtonB.KeyTriggered();
			bool						keyL1				= LController.mButtonL1.KeyTriggered();
			bool						keyR1				= LController.mButtonR1.KeyTriggered();
			bool						keyEsc				= Input.GetKeyDown( KeyCode.Escape );

			// layout page
			mGUIButtonMissions.SetGlobalFade( mScreenFade );
			mGUIButtonMissions.Draw();

			if( mGUIButtonMissions.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
				(keyA == true && mGUIButtonMissions.IsSelected() == true ) )
			{
				// After any leave choice the buttons are unclickable, so later clicks do nothing.
				if( mGUIButtonMissions.GetClickableState() == true )
				{
					//	load next level
					mTargetScene	= eTargetScene.kMissions;
					mFadeMode		= eFadeMode.kFadeOut;
					buttonPressed	= true;
				}
			}

			// layout back page
			mGUIButtonMenu.SetGlobalFade( mScreenFade );
			mGUIButtonMenu.Draw();

			// && binds tighter than ||, so this means: (click, A on Menu, B or Esc) and the button
			// is clickable, or the countdown has run out while no fade-out is running.
			if( ( mGUIButtonMenu.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
				(keyA == true && mGUIButtonMenu.IsSelected() == true ) ||
				 keyB == true || keyEsc == true ) && mGUIButtonMenu.GetClickableState() == true ||
				 mCountdown < 0 && mFadeMode != eFadeMode.kFadeOut
			  )
			{
				mTargetScene	= eTargetScene.kMenu;
				mFadeMode		= eFadeMode.kFadeOut;
				buttonPressed	= true;
				// The click sound plays for every route to the menu, the timeout included.
				mSFXControlScript.PlayClickButton();
			}

			// layout left arrow
			if( mPage > Defines.numTrainingLevel )
			{
				// activate button
				mGUIButtonLeft.SetDimmedState(false);

				mGUIButtonLeft.SetGlobalFade( mScreenFade );
				mGUIButtonLeft.Draw();

				// The arrow works only while mPage > numTrainingLevel, so paging stops at Mission
				// 1. A click, a repeat, A while selected, or L1 all step back, and each needs the
				// button to be clickable.
				if( mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
					mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kRepeatTriggered ||
					(keyA == true && mGUIButtonLeft.IsSelected() == true) || keyL1 == true )
				{
					if( mGUIButtonLeft.GetClickableState() == true )
					{
						//	show previous page
						mPage--;
						// New text starts at the top, and the page change restarts the idle
						// countdown.
						mDescriptionScrollPos	= Vector2.zero;

						// calculate next page
						mTitle			= mTextParser.FindText("L"+(mPage+1)+".TITLE.EN");
						mDebriefing		= mTextParser.FindText("L"+(mPage+1)+".DEBRIEF.EN");
						mCountdown		= cCountdown;

						// play sound
						mSFXControlScript.PlayClickPageRepeat();
					}
				}
			}
			else
			{
				// dim button
				mGUIButtonLeft.SetDimmedState(true);
				// At the lower end the arrow is still drawn, only dimmed and without input
				// handling.
				mGUIButtonLeft.SetGlobalFade( mScreenFade );
				mGUIButtonLeft.Draw();
			}

			// layout right arrow
			if( mPage < mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].highestLevelSolved )
			{
				// activate button
				mGUIButtonRight.SetDimmedState(false);

				mGUIButtonRight.SetGlobalFade( mScreenFade );
				mGUIButtonRight.Draw();

				// Paging forward is allowed up to highestLevelSolved. Because of precedence, R1
				// works without the clickable check that guards the other triggers.
				if( ( mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
					mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kRepeatTriggered ||
					( keyA == true && mGUIButtonRight.IsSelected() == true ) )
					  && mGUIButtonRight.GetClickableState() == true ||  keyR1 == true )
				{
					//	show next page
					mPage++;
					mDescriptionScrollPos	= Vector2.zero;

					// calculate next page
					mTitle			= mTextParser.FindText("L"+(mPage+1)+".TITLE.EN");
					mDebriefing		= mTextParser.FindText("L"+(mPage+1)+".DEBRIEF.EN");
					mCountdown		= cCountdown;

					// play sound
					mSFXControlScript.PlayClickPageRepeat();
				}
			}
			else
			{
				// dim button
				mGUIButtonRight.SetDimmedState(true);

				mGUIButtonRight.SetGlobalFade( mScreenFade );
				mGUIButtonRight.Draw();
			}



			// check for disable gui
			if( buttonPressed == true )
			{
				// A leave choice disables all four buttons so no second action fires during
				// fade-out; paging does not set buttonPressed.
				mGUIButtonMissions.SetClickable(false);
				mGUIButtonMenu.SetClickable(false);
				mGUIButtonLeft.SetClickable(false);
				mGUIButtonRight.SetClickable(false);
			}

			// controller traversal
			if( LController.mControllerConnected == true )
			{
				// Traverse is still called with None when no direction was pressed this pass.
				LGUILinker.eSelectionDirection		direction		= LGUILinker.eSelectionDirection.None;

				if( LController.mButtonPadLeft.KeyTriggered() == true ||
					LController.mStickL270.MaxTriggered() == true )
				{
					direction	= LGUILinker.eSelectionDirection.Left;
				}
				else
				if( LController.mButtonPadRight.KeyTriggered() == true ||
					LController.mStickL90.MaxTriggered() == true )
				{
					direction	= LGUILinker.eSelectionDirection.Right;
				}

				// Only the first selected button in this order traverses, following the linkage
				// set in Start.
				if( mGUIButtonLeft.IsSelected() == true )
				{
					mGUIButtonLeft.Traverse( direction );
				}
				else
				if( mGUIButtonMissions.IsSelected() == true )
				{
					mGUIButtonMissions.Traverse( direction );
				}
				else
				if( mGUIButtonMenu.IsSelected() == true )
				{
					mGUIButtonMenu.Traverse( direction );
				}
				else
				if( mGUIButtonRight.IsSelected() == true )
				{
					mGUIButtonRight.Traverse( direction );
				}

				// reset countdown
				if( direction != LGUILinker.eSelectionDirection.None )
				{
					mCountdown			= cCountdown;
				}
			}
		}

		// draw black fade at end
		if( mBlackFade > 0 )
		{
			// The overlay is drawn last so it covers the page, with the matrix reset so it is
			// drawn in unscaled screen space.
			if( Event.current.type == EventType.Repaint )
			{
				GUI.matrix				= Matrix4x4.identity;

				// set global color
				GUI.color = new Color( 0,0,0, mBlackFade );

				// paint
				GUI.DrawTexture( new Rect(0, 0, Screen.width, Screen.width ), aTexBlack );
			}
		}
	}

	//--------------------------------------------------
	// menu fade
	//--------------------------------------------------
	public void MenuFadeIn()
	{
		// trigger fade depending on mode
		if( mFadeMode == eFadeMode.kNone )
		{
			// Only the first call has an effect; calls during a fade are ignored.
			mFadeMode	= eFadeMode.kFadeIn;
		}
	}
}
