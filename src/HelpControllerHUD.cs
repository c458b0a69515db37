/*
 * Shows a help screen with a title, a picture that matches the connected controller model and two
 * buttons: one returns to MainMenu and the other opens the Help scene. Start builds the GUI
 * controls and starts the music. FixedUpdate moves the fade and an idle countdown on, and OnGUI
 * draws everything and reads clicks, controller buttons and Escape. A choice stores mTargetScene
 * and switches to fade-out, and once the opacity reaches zero, FixedUpdate counts the visit, saves
 * and loads the target a single time. After 60 seconds without left/right navigation the countdown
 * sends the screen back to the menu.
 */
using UnityEngine;

public class HelpControllerHUD : MonoBehaviour {

	// ***************************************************************
	private const float cCountdown = 60.0f;	// time before help quits automatically

	// ***************************************************************
	public GUISkin aMenuSkin;

	public Texture aTexMogaPro;
	public Texture aTexMogaPocket;
	public Texture aTexMogaHID;
	public Texture aTexPS3;
	public Texture aTexXBox;
	public Texture aTexGamestick;

	public Texture aTexButtonSheetA;
	public Texture aTexButtonSheetB;

	public Texture aTexCursor;

	// ---------------------------------------------------------------
	private float mScreenFade;
	/// <summary>
	/// FixedUpdate raises or lowers mScreenFade, the 0 to 1 opacity shared by every drawn element,
	/// according to this mode, and OnGUI only reads the opacity.
	/// </summary>
	private eFadeMode mFadeMode;

	private eTargetScene mTargetScene;
	private float mCountdown;
	/// <summary>
	/// Set when LoadLevel is issued, so the fixed steps that still run before the scene switches do
	/// not start the load again.
	/// </summary>
	private bool mLoadTriggered;

	private LGUITexture mGUITitle;
	private LGUITexture mGUIBackground;
	private LGUITexture[] mGUIOverlays;
	private LGUIButton mGUIButtonMenu;
	private LGUIButton mGUIButtonHUD;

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
		kHelpHUD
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
		// Like the line above, these lookups need an object named GlobalData carrying all three
		// components; if Find returns null the call throws.
		mSFXControlScript = GameObject.Find( "GlobalData" ).GetComponent( "MenuSFXControl" ) as MenuSFXControl;
		mMusicControlScript = GameObject.Find( "GlobalData" ).GetComponent( "MenuMusicControl" ) as MenuMusicControl;

		// place gui elements
		mGUITitle = new LGUITexture( new Vector2( 0.0f, -200.0f ), new Vector2( 256.0f, 50.0f ), aTexButtonSheetB, Defines.guiTitleHelpCrd );

		// Every branch, including the default, assigns mGUIBackground, so OnGUI can draw it
		// without a null check; models not listed get the PS3 image.
		switch( LController.GetControllerModel() )
		{
		case LController.eModel.MogaPro:	// Moga Pro
			mGUIBackground = new LGUITexture( new Vector2( 0.0f, 0.0f ), new Vector2( 560.0f, 350.0f ), aTexMogaPro );
			break;
		case LController.eModel.MogaPocket:	// Moga Pocket
			mGUIBackground = new LGUITexture( new Vector2( 0.0f, 0.0f ), new Vector2( 560.0f, 350.0f ), aTexMogaPocket );
			break;
		case LController.eModel.MogaHID:	// Moga Hid
			mGUIBackground = new LGUITexture( new Vector2( 0.0f, 0.0f ), new Vector2( 560.0f, 350.0f ), aTexMogaHID );
			break;
		case LController.eModel.PS3:		// DualShock3
			mGUIBackground = new LGUITexture( new Vector2( 0.0f, 0.0f ), new Vector2( 560.0f, 350.0f ), aTexPS3 );
			break;
		case LController.eModel.XBox:		// XBox 360
			mGUIBackground = new LGUITexture( new Vector2( 0.0f, 0.0f ), new Vector2( 560.0f, 350.0f ), aTexXBox );
			break;
		case LController.eModel.Gamestick:		// Gamestick
			mGUIBackground = new LGUITexture( new Vector2( 0.0f, 0.0f ), new Vector2( 560.0f, 350.0f ), aTexGamestick );
			break;
		default:							// fallback controller
			mGUIBackground = new LGUITexture( new Vector2( 0.0f, 0.0f ), new Vector2( 560.0f, 350.0f ), aTexPS3 );
			break;
		}

		mGUIButtonHUD = new LGUIButton( new Vector2( -100.0f, 200.0f ), new Vector2( 185.0f, 50.0f ), aTexButtonSheetB, aTexButtonSheetB, aTexButtonSheetB, Defines.guiButtonHUDCrd );
		mGUIButtonHUD.SetRegionType( LGUIButton.eRegionType.kBox, 1.0f );
		mGUIButtonHUD.SetSoundCB( null, null, null, mSFXControlScript.PlayMenuNavigation );
		mGUIButtonHUD.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f );
		mGUIButtonHUD.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		mGUIButtonHUD.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration );
		if ( LController.mControllerConnected ) {
			mGUIButtonHUD.SetSelectTex( aTexCursor );
			mGUIButtonHUD.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
		}

		mGUIButtonMenu = new LGUIButton( new Vector2( 100.0f, 200.0f ), new Vector2( 185.0f, 50.0f ), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonMenuCrd );
		mGUIButtonMenu.SetRegionType( LGUIButton.eRegionType.kBox, 1.0f );
		mGUIButtonMenu.SetSoundCB( null, null, null, mSFXControlScript.PlayMenuNavigation );
		mGUIButtonMenu.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f );
		mGUIButtonMenu.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		mGUIButtonMenu.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration );
		if ( LController.mControllerConnected ) {
			mGUIButtonMenu.SetSelectTex( aTexCursor );
			mGUIButtonMenu.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
			// With a controller, Menu starts out selected, so an A press right after the screen
			// opens leads back to the main menu.
			mGUIButtonMenu.Select( true );
		}

		// set button linkage
		mGUIButtonHUD.SetLinkage( null, null, null, mGUIButtonMenu, null, null, null, null );
		// With the HUD button's linkage above, each button points at the other, which lets
		// Traverse in OnGUI move the selection between them.
		mGUIButtonMenu.SetLinkage( null, null, mGUIButtonHUD, null, null, null, null, null );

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
			// Fade-in rises at 2 per second and reaches full opacity in 0.5 s; fade-out falls at
			// 1.5 per second, about 0.67 s from full.
			mScreenFade = Mathf.Min( mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f );
		} else if ( mFadeMode == eFadeMode.kFadeOut ) {
			// The zero test runs before this step's decrease, so the load comes one fixed step
			// after the fade bottoms out; the Mathf.Max clamp below is what makes an exact 0.0f
			// reachable.
			if ( ( mScreenFade == 0.0f ) && ( mLoadTriggered == false ) ) {
				// ...finally load scene
				mLoadTriggered = true;
				// The visit counter goes up and is saved once per exit, whichever scene is chosen.
				mGlobalDataScript.aHelpControllerCalls++;
				mGlobalDataScript.SaveData();
				// The two code paths in OnGUI that start fade-out each store kMenu or kHelpHUD as
				// the target first.
				switch( mTargetScene ) {
					case eTargetScene.kMenu	:
						Application.LoadLevel( "MainMenu" );
						break;
					case eTargetScene.kHelpHUD :
						Application.LoadLevel( "Help" );
						break;
				}
			}
			mScreenFade = Mathf.Max( mScreenFade - Time.fixedDeltaTime * 1.5f, 0.0f );
		}

		// global volume
		AudioListener.volume = mGlobalDataScript.aMasterVolume;

		// The countdown keeps falling during fade-out, but OnGUI acts on it only while the screen
		// is not already fading out.
		mCountdown -= Time.fixedDeltaTime;
	}

	// ***************************************************************
	// OnGUI callback method is responsible to display everything on screen
	// ***************************************************************
	public void OnGUI() {
		GUI.skin = aMenuSkin;
		// ScaleAroundPivot multiplies into GUI.matrix, and OnGUI runs several times per frame, so
		// resetting to identity first keeps the scale from compounding.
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
		mGUIButtonMenu.SetGlobalFade( mScreenFade );
		mGUIButtonMenu.Draw();
		// Menu fires on a click, on A while it is selected, or on B or Escape from anywhere, but
		// only while it is still clickable; the idle timeout ignores clickability and fires once,
		// because it sets kFadeOut, which the test excludes.
		if ( ( ( ( mGUIButtonMenu.GetClickState() == LGUIButton.eClickState.kClickTriggered )
		 || ( ( tmpButtonAFlag && mGUIButtonMenu.IsSelected() ) || tmpButtonBFlag || tmpBackFlag ) )
		 && mGUIButtonMenu.GetClickableState() == true )
		 || ( ( mCountdown < 0.0f ) && ( mFadeMode != eFadeMode.kFadeOut ) ) ) {
			mTargetScene = eTargetScene.kMenu;
			mFadeMode = eFadeMode.kFadeOut;
			// Disabling the button stops later OnGUI passes from replaying the click sound and
			// resetting the target.
			mGUIButtonMenu.SetClickable( false );
			mSFXControlScript.PlayClickButton();
		}

		// do button
		mGUIButtonHUD.SetGlobalFade( mScreenFade );
		mGUIButtonHUD.Draw();
		// This button answers only to its own click or to A while it is selected; B and Escape
		// lead to the menu.
		if ( ( ( ( mGUIButtonHUD.GetClickState() == LGUIButton.eClickState.kClickTriggered )
		 || ( ( tmpButtonAFlag && mGUIButtonHUD.IsSelected() ) ) )
		 && mGUIButtonHUD.GetClickableState() == true ) ) {
			mTargetScene = eTargetScene.kHelpHUD;
			mFadeMode = eFadeMode.kFadeOut;
			mGUIButtonHUD.SetClickable( false );
			mSFXControlScript.PlayClickButton();
		}

		// GUI navigation
		if ( LController.mControllerConnected ) {
			LGUILinker.eSelectionDirection trafoDirection = LGUILinker.eSelectionDirection.None;
			// If left and right both trigger, left is used because it is tested first.
			if ( LController.mButtonPadLeft.KeyTriggered() || LController.mStickL270.MaxTriggered() ) {
				trafoDirection = LGUILinker.eSelectionDirection.Left;
			} else if ( LController.mButtonPadRight.KeyTriggered() || LController.mStickL90.MaxTriggered() ) {
				trafoDirection = LGUILinker.eSelectionDirection.Right;
			}

			if ( mGUIButtonMenu.IsSelected() ) {
				mGUIButtonMenu.Traverse( trafoDirection );
			} else if ( mGUIButtonHUD.IsSelected() ) {
				mGUIButtonHUD.Traverse( trafoDirection );
			}
		
			// Only a left or right move resets the idle timer to the full 60 seconds.
			if ( trafoDirection != LGUILinker.eSelectionDirection.None ) {
				mCountdown = cCountdown;
			}
		}
	}
}
