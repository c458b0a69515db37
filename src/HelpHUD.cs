/*
 * Shows a help screen with a fixed background picture, a title and two buttons: Back returns to
 * MainMenu and the controller button opens the HelpController scene. Start builds the controls,
 * FixedUpdate runs the fade and a 60 second idle countdown, and OnGUI draws the screen and handles
 * input. A choice stores the target and starts fade-out. When the opacity hits zero, FixedUpdate
 * counts the visit, saves and loads the target once. Letting the countdown run out has the same
 * effect as pressing Back.
 */
using UnityEngine;

public class HelpHUD : MonoBehaviour {

	// ***************************************************************
	private const float cCountdown = 60.0f;	// time before help quits automatically

	// ***************************************************************
	public GUISkin aMenuSkin;

	public Texture aTexBackground;

	public Texture aTexButtonSheetA;
	public Texture aTexButtonSheetB;

	public Texture aTexCursor;

	// ---------------------------------------------------------------
	private float mScreenFade;
	/// <summary>
	/// FixedUpdate moves mScreenFade, the 0 to 1 opacity used by every drawn element, according to
	/// this mode, and OnGUI only reads the opacity.
	/// </summary>
	private eFadeMode mFadeMode;

	private eTargetScene mTargetScene;
	private float mCountdown;
	/// <summary>
	/// Guards the load so the fixed steps that still run before the scene changes cannot call
	/// LoadLevel a second time.
	/// </summary>
	private bool mLoadTriggered;

	private LGUITexture mGUITitle;
	private LGUITexture mGUIBackground;
	private LGUITexture[] mGUIOverlays;
	private LGUIButton mGUIButtonBack;
	private LGUIButton mGUIButtonController;

	private GameObject mAudioListenerObj;

	private GlobalData mGlobalDataScript;
	private MenuSFXControl mSFXControlScript;
	private MenuMusicControl mMusicControlScript;

	// ***************************************************************
	// handles fading
	private enum eFadeMode {
		kNone,
		kFadeIn,
		kFadeOut
	};

	// determines target when fading is done
	private enum eTargetScene {
		kNone,
		kMenu,
		kHelpController
	};

	// ***************************************************************
	// The Start method is responsible to reset all variables and setup the GUI controls
	// ***************************************************************
	public void Start() {
		// reset variables
		mScreenFade = 0.0f;
		mFadeMode = eFadeMode.kFadeIn;

		mTargetScene = eTargetScene.kNone;
		mCountdown = cCountdown;
		mLoadTriggered = false;

		// get controller script
		mGlobalDataScript = GameObject.Find( "GlobalData" ).GetComponent( "GlobalData" ) as GlobalData;
		// These lookups need an object named GlobalData carrying all three components; a null
		// result from Find throws here.
		mSFXControlScript = GameObject.Find( "GlobalData" ).GetComponent( "MenuSFXControl" ) as MenuSFXControl;
		mMusicControlScript = GameObject.Find( "GlobalData" ).GetComponent( "MenuMusicControl" ) as MenuMusicControl;

		// place gui elements
		mGUITitle = new LGUITexture( new Vector2( 0.0f, -200.0f ), new Vector2( 256.0f, 50.0f ), aTexButtonSheetB, Defines.guiTitleHelpCrd );
		// Unlike the controller help screen, the background here is the same for every controller
		// model.
		mGUIBackground = new LGUITexture( new Vector2( 0.0f, 0.0f ), new Vector2( 560.0f, 350.0f ), aTexBackground );

		mGUIButtonController = new LGUIButton( new Vector2( -100.0f, 200.0f ), new Vector2( 185.0f, 50.0f ), aTexButtonSheetB, aTexButtonSheetB, aTexButtonSheetB, Defines.guiButtonControllerCrd );
		mGUIButtonController.SetRegionType( LGUIButton.eRegionType.kBox, 1.0f );
		mGUIButtonController.SetSoundCB( null, null, null, mSFXControlScript.PlayMenuNavigation );
		mGUIButtonController.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f );
		mGUIButtonController.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		mGUIButtonController.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration );
		if ( LController.mControllerConnected ) {
			mGUIButtonController.SetSelectTex( aTexCursor );
			mGUIButtonController.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
		}

		mGUIButtonBack = new LGUIButton( new Vector2( 100.0f, 200.0f ), new Vector2( 185.0f, 50.0f ), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonBackCrd );
		mGUIButtonBack.SetRegionType( LGUIButton.eRegionType.kBox, 1.0f );
		mGUIButtonBack.SetSoundCB( null, null, null, mSFXControlScript.PlayMenuNavigation );
		mGUIButtonBack.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f );
		mGUIButtonBack.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		mGUIButtonBack.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration );
		if ( LController.mControllerConnected ) {
			mGUIButtonBack.SetSelectTex( aTexCursor );
			mGUIButtonBack.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
			// With a controller, Back starts out selected, so an immediate A press returns to the
			// main menu.
			mGUIButtonBack.Select( true );
		}

		// set button linkage
		mGUIButtonController.SetLinkage( null, null, null, mGUIButtonBack, null, null, null, null );
		// With the controller button's linkage above, each button refers to the other, so Traverse
		// in OnGUI can move the selection between them.
		mGUIButtonBack.SetLinkage( null, null, mGUIButtonController, null, null, null, null, null );

		// wait till release now
		LController.SetReleaseLock();

		// play some music
		mMusicControlScript.PlayMainTune();
		mSFXControlScript.PlayMenuFadeIn();
	}

	// ***************************************************************
	// FixedUpdate method is the main process loop
	// ***************************************************************
	public void FixedUpdate() {

		// fade out screen when done
		if ( mFadeMode == eFadeMode.kFadeIn ) {
			// The fade reaches 1 in 0.5 s at 2 per second; fade-out at 1.5 per second takes about
			// 0.67 s from full.
			mScreenFade = Mathf.Min( mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f );
		} else if ( mFadeMode == eFadeMode.kFadeOut ) {
			// This checks the value before this step lowers it, so the load runs on the step after
			// the opacity reaches zero, which the clamp below makes exact.
			if ( ( mScreenFade == 0.0f ) && ( mLoadTriggered == false ) ) {
				// ...finally load scene
				mLoadTriggered = true;
				// This visit counter is separate from the one the controller help screen keeps,
				// and it is saved on every exit.
				mGlobalDataScript.aHelpHUDCalls++;
				mGlobalDataScript.SaveData();
				// The two paths in OnGUI that begin fade-out each set kMenu or kHelpController as
				// the target beforehand.
				switch( mTargetScene ) {
					case eTargetScene.kMenu	:
						Application.LoadLevel( "MainMenu" );
						break;
					case eTargetScene.kHelpController :
						Application.LoadLevel( "HelpController" );
						break;
				}
			}
			mScreenFade = Mathf.Max( mScreenFade - Time.fixedDeltaTime * 1.5f, 0.0f );
		}

		// global volume
		AudioListener.volume = mGlobalDataScript.aMasterVolume;

		mCountdown -= Time.fixedDeltaTime;
	}

	// ***************************************************************
	// OnGUI callback method is responsible to display everything on screen
	// ***************************************************************
	public void OnGUI() {
		GUI.skin = aMenuSkin;
		// GUI.matrix is reset first because ScaleAroundPivot multiplies into it and OnGUI is
		// called several times per frame.
		GUI.matrix = Matrix4x4.identity;
		var sx = LAUX.GetHUDScale( 480 );
		GUIUtility.ScaleAroundPivot( new Vector2( sx, sx ), new Vector2( Screen.width * 0.5f, Screen.height * 0.5f ) );

		// tinting
		GUI.color = new Color( 1.0f, 1.0f, 1.0f, mScreenFade );

		// draw background
		mGUIBackground.SetGlobalFade( mScreenFade );
		mGUIBackground.Draw();

		// draw title
		mGUITitle.SetGlobalFade( mScreenFade );
		mGUITitle.Draw();

		// controller events
		bool tmpButtonAFlag = LController.mButtonA.KeyTriggered();
		bool tmpButtonBFlag = LController.mButtonB.KeyTriggered();
		bool tmpBackFlag = Input.GetKeyDown( KeyCode.Escape );

		// do button
		mGUIButtonBack.SetGlobalFade( mScreenFade );
		mGUIButtonBack.Draw();
		// Back fires on a click, on A while selected, or on B or Escape anywhere, provided it is
		// still clickable; the timeout path skips that check and fires once, because it sets
		// kFadeOut, which its own test excludes.
		if ( ( ( ( mGUIButtonBack.GetClickState() == LGUIButton.eClickState.kClickTriggered )
		 || ( ( tmpButtonAFlag && mGUIButtonBack.IsSelected() ) || tmpButtonBFlag || tmpBackFlag ) )
		 && mGUIButtonBack.GetClickableState() == true )
		 || ( ( mCountdown < 0.0f ) && ( mFadeMode != eFadeMode.kFadeOut ) ) ) {
			mTargetScene = eTargetScene.kMenu;
			mFadeMode = eFadeMode.kFadeOut;
			// Making Back unclickable keeps later OnGUI passes from firing it again.
			mGUIButtonBack.SetClickable( false );
			mSFXControlScript.PlayClickButton();
		}

		// do button
		mGUIButtonController.SetGlobalFade( mScreenFade );
		mGUIButtonController.Draw();
		// Only a click or A while this button is selected opens the controller help; B and Escape
		// always go to the menu.
		if ( ( ( ( mGUIButtonController.GetClickState() == LGUIButton.eClickState.kClickTriggered )
		 || ( ( tmpButtonAFlag && mGUIButtonController.IsSelected() ) ) )
		 && mGUIButtonController.GetClickableState() == true ) ) {
			mTargetScene = eTargetScene.kHelpController;
			mFadeMode = eFadeMode.kFadeOut;
			mGUIButtonController.SetClickable( false );
			mSFXControlScript.PlayClickButton();
		}

		// GUI navigation
		if ( LController.mControllerConnected ) {
			LGUILinker.eSelectionDirection trafoDirection = LGUILinker.eSelectionDirection.None;
			// Left is checked first, so it takes precedence when both directions trigger together.
			if ( LController.mButtonPadLeft.KeyTriggered() || LController.mStickL270.MaxTriggered() ) {
				trafoDirection = LGUILinker.eSelectionDirection.Left;
			} else if ( LController.mButtonPadRight.KeyTriggered() || LController.mStickL90.MaxTriggered() ) {
				trafoDirection = LGUILinker.eSelectionDirection.Right;
			}

			if ( mGUIButtonBack.IsSelected() ) {
				mGUIButtonBack.Traverse( trafoDirection );
			} else if ( mGUIButtonController.IsSelected() ) {
				mGUIButtonController.Traverse( trafoDirection );
			}
		
			// Navigation is the only input that restarts the 60 second idle timer.
			if ( trafoDirection != LGUILinker.eSelectionDirection.None ) {
				mCountdown = cCountdown;
			}
		}
	}
}
