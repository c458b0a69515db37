/*
 * Lets the player pick Easy or Normal as the starting difficulty, stores it in GlobalData and
 * returns to MainMenu. Start fades in at once, starting the main tune and fade-in sound, and
 * builds two linked buttons. OnGUI draws a slowly rotating, pulsing background, then the title,
 * the explanatory text and the buttons. A choice sets the difficulty and switches to fade-out;
 * FixedUpdate then lowers mScreenFade, and at zero it saves and loads MainMenu once. FixedUpdate
 * also reapplies the master volume on every step.
 */
using UnityEngine;

public class DifficultySelectionHUD : MonoBehaviour {

	// data members
	public GUISkin	aMenuSkin			= null;
	public Texture	aTexBackground		= null;
	public Texture	aTexSeparator		= null;
	public Texture	aTexButtonSheetB	= null;
	public Texture	aTexCursor			= null;

	// fade handling
	enum	eFadeMode		{ kNone, kFadeIn, kFadeOut };
	/// <summary>
	/// Only the menu is a destination; with kNone nothing loads.
	/// </summary>
	enum	eTargetScene	{ kNone, kMenu };

	// fade handling
	private	float			mScreenFade;
	/// <summary>
	/// kFadeIn raises mScreenFade and kFadeOut lowers it toward the load.
	/// </summary>
	private	eFadeMode		mFadeMode;
	private eTargetScene	mTargetScene;

	// help variables
	bool					mLoadTriggered;
	/// <summary>
	/// Looked up by name in aMenuSkin during Start and used for the description box.
	/// </summary>
	GUIStyle				mGUIStyleTextTinyLeftCenter;

	// managers
	LNoise					mNoise						= new LNoise();

	// scene references
	GlobalData				mGlobalDataScript;
	MenuSFXControl			mSFXControlScript;
	MenuMusicControl		mMusicControlScript;
	
	// gui components
	LGUITexture				mGUITitle;
	LGUIButton				mGUIButtonEasy,mGUIButtonNormal;

	//--------------------------------------------------
	// initialize
	//--------------------------------------------------
	public void Start ()
	{
		// initialize fades
		mScreenFade			= 0.0f;
		// Unlike the debriefing page, the fade starts at once without an external trigger.
		mFadeMode			= eFadeMode.kFadeIn;
		mTargetScene		= eTargetScene.kNone;

		// initialize other variables
		mLoadTriggered		= false;
		// aMenuSkin must be assigned before Start, since the style lookup reads it.
		mGUIStyleTextTinyLeftCenter	= aMenuSkin.FindStyle("textLeftCenter");

		// get scene references
		mGlobalDataScript	= GameObject.Find("GlobalData").GetComponent("GlobalData"    ) as GlobalData;
		mSFXControlScript	= GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript	= GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;


		// setup gui
		mGUITitle		= new LGUITexture( new Vector2(0f,-180f), new Vector2(256,50), aTexButtonSheetB, Defines.guiTitleDiffSelectionCrd );

		mGUIButtonEasy	= new LGUIButton(	new Vector2( -100, 40 ),
																new Vector2( 185, 50 ), aTexButtonSheetB, aTexButtonSheetB, aTexButtonSheetB, Defines.guiButtonEasyCrd );
		mGUIButtonEasy.SetRegionType( LGUIButton.eRegionType.kBox, 1f );
		mGUIButtonEasy.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		// Easy and Normal share region, sounds and effects; only the pulse's last argument
		// differs.
		mGUIButtonEasy.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0 );
		mGUIButtonEasy.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		mGUIButtonEasy.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration );
		if( LController.mControllerConnected == true ) {
			mGUIButtonEasy.SetSelectTex( aTexCursor );
			mGUIButtonEasy.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
		}

		mGUIButtonNormal		= new LGUIButton(	new Vector2( 100, 40 ),
																new Vector2( 185, 50 ), aTexButtonSheetB, aTexButtonSheetB, aTexButtonSheetB, Defines.guiButtonNormalCrd );
		mGUIButtonNormal.SetRegionType( LGUIButton.eRegionType.kBox, 1f );
		mGUIButtonNormal.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonNormal.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.2f );
		mGUIButtonNormal.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		mGUIButtonNormal.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration );
		if( LController.mControllerConnected == true ) {
			mGUIButtonNormal.SetSelectTex( aTexCursor );
			mGUIButtonNormal.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
			// With a controller connected, Normal starts with focus.
			mGUIButtonNormal.Select(true);
		}

		// setup gui linkage
		mGUIButtonEasy.SetLinkage(null, null, null, mGUIButtonNormal, null, null, null, null);
		// Easy sits left of Normal, with no wrap either way.
		mGUIButtonNormal.SetLinkage(null, null, mGUIButtonEasy, null, null, null, null, null);

		// reset controller lock
		LController.SetReleaseLock();

		// start music
		mMusicControlScript.PlayMainTune();
		// Music and fade-in sound start here because the fade runs from the first step.
		mSFXControlScript.PlayMenuFadeIn();
	}

	//--------------------------------------------------
	// fixed update
	//--------------------------------------------------
	public void FixedUpdate () 
	{

		// handle fade transition
		if( mFadeMode == eFadeMode.kFadeIn )
		{
			// update alpha blend increasing method
			mScreenFade		= Mathf.Min( mScreenFade + Time.fixedDeltaTime * 2, 1f );
		}
		else if( mFadeMode == eFadeMode.kFadeOut )
		{
			// At two units per second the fade reaches 0 in half a second; the flag keeps the save
			// and load to one run, since steps continue until the scene switches.
			if( mScreenFade == 0 && mLoadTriggered == false )
			{
				// trigger loading
				mLoadTriggered		= true;

				// save data
				mGlobalDataScript.SaveData();

				// load scene
				switch( mTargetScene )
				{
				case eTargetScene.kMenu :
					Application.LoadLevel("MainMenu");
					break;
				};
			}

			// update alpha blend reducing method
			mScreenFade		= Mathf.Max( mScreenFade - Time.fixedDeltaTime * 2, 0f );
		}

		// set master volume
		AudioListener.volume	= mGlobalDataScript.aMasterVolume;
	}

	//--------------------------------------------------
	// menu ui
	//--------------------------------------------------
	public void OnGUI () {
		GUI.skin				= aMenuSkin;

		// draw background with turbulence
		{
			// receive turbulent color shift and set global color
			Color	globalColor		= Color.white;
			// The noise value is scaled by 0.05 around 1 into a brightness factor; for example,
			// noise 0.4 gives 1.02.
			float	turbulenceStr	= mNoise.Interpolation( Time.time * 54.3f, LNoise.eInterpolation.kSmooth ) * 0.05f + 1f;
			globalColor.r			*= turbulenceStr;
			globalColor.g			*= turbulenceStr;
			globalColor.b			*= turbulenceStr;
			globalColor.a			= mScreenFade;
			GUI.color				= globalColor;

			// calculate scaling
			float	bgScale			= LAUX.Remap( Mathf.Sin( Time.time * 0.1f ), -1, 1, 1.3f, 1.4f );
			// The sine is remapped from -1..1 to a scale of 1.3..1.4, so sin 0 gives 1.35; one
			// swing takes about 62.8 seconds.
			GUIUtility.ScaleAroundPivot( new Vector2( bgScale, bgScale ), new Vector2 ( Screen.width*0.5f, Screen.height*0.5f ) );
			// The rotation grows by one degree per second. The square texture below is
			// Screen.width on each side, shifted up by half the extra width to center it, so
			// 1920x1080 gives y = -420.
			GUIUtility.RotateAroundPivot( Time.time, new Vector2( Screen.width * 0.5f, Screen.height * 0.5f ) );

			// retrieve other resolution data
			GUI.DrawTexture( new Rect( 0, -(Screen.width-Screen.height)*0.5f, Screen.width, Screen.width ), aTexBackground );
		}

		// reset gui matrix
		GUI.matrix				= Matrix4x4.identity;

		// set hud scale
		float		scale		= LAUX.GetHUDScale(480);
		// The matrix was reset just before, so the background's scale and rotation do not carry
		// into the HUD.
		GUIUtility.ScaleAroundPivot( new Vector2( scale, scale ), new Vector2 ( Screen.width*0.5f, Screen.height*0.5f ) );

		// set global color
		GUI.color	= new Color( 1,1,1, mScreenFade );


		// draw title
		{
			// draw title
			mGUITitle.SetGlobalFade( mScreenFade );
			mGUITitle.Draw();
			// The empty label serves as a backdrop panel behind the title and the description box.
			GUI.Label( new Rect(	Screen.width/2-300,  // left
									Screen.height/2-85, // top
									600, // width
									170 ), // height
									string.Empty );
			GUI.Box( new Rect(	Screen.width/2-290,  // left
								Screen.height/2-100, // top
								580, // width
								120 ), // height
								"Choose the initial difficulty mode. You can change the difficulty settings later on using the appropriate options menu. Hard mode will be unlocked once you completed normal difficulty.", mGUIStyleTextTinyLeftCenter );
		}


		// layout buttons
		{
			// get virtual buttons
			bool	buttonPressed	= false;
			// Read once and shared by both buttons in this pass.
			bool	keyA			= LController.mButtonA.KeyTriggered();

			// draw easy button
			mGUIButtonEasy.SetGlobalFade( mScreenFade );
			mGUIButtonEasy.Draw();
			// A mouse click, or A while Easy is selected, counts only while the button is
			// clickable.
			if( mGUIButtonEasy.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
				( keyA == true && mGUIButtonEasy.IsSelected() == true ) )
			{
				if( mGUIButtonEasy.GetClickableState() == true )
				{
					//	load next level
					mTargetScene	= eTargetScene.kMenu;
					mFadeMode		= eFadeMode.kFadeOut;
					buttonPressed	= true;

					// save data
					mGlobalDataScript.aDifficultyLevel			= GlobalData.eDifficulty.kEasy;
					// The choice is only stored in GlobalData here; SaveData runs when the
					// fade-out reaches zero.
					mGlobalDataScript.aInitialDifficultyChosen	= true;

					// sound
					mSFXControlScript.PlayClickButton();
				}
			}

			// draw normal button
			mGUIButtonNormal.SetGlobalFade( mScreenFade );
			mGUIButtonNormal.Draw();
			// This mirrors the Easy branch but stores kNormal.
			if( mGUIButtonNormal.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
				( keyA == true && mGUIButtonNormal.IsSelected() == true ) )
			{
				if( mGUIButtonNormal.GetClickableState() == true )
				{
					//	load next level
					mTargetScene	= eTargetScene.kMenu;
					mFadeMode		= eFadeMode.kFadeOut;
					buttonPressed	= true;

					// save data
					mGlobalDataScript.aDifficultyLevel			= GlobalData.eDifficulty.kNormal;
					mGlobalDataScript.aInitialDifficultyChosen	= true;
					mSFXControlScript.PlayClickButton();
				}
			}

			// controller traversal
			if( LController.mControllerConnected == true )
			{
				// Traverse still gets None when no direction was pressed.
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

				// Only the selected button moves focus along the linkage from Start.
				if( mGUIButtonEasy.IsSelected() == true )
				{
					mGUIButtonEasy.Traverse( direction );
				}
				else
				if( mGUIButtonNormal.IsSelected() == true )
				{
					mGUIButtonNormal.Traverse( direction );
				}
			}

			// check for disable gui
			if( buttonPressed == true )
			{
				// After a choice both buttons stop accepting clicks, so nothing changes the
				// difficulty during fade-out.
				mGUIButtonEasy.SetClickable(false);
				mGUIButtonNormal.SetClickable(false);
			}
		}
	}
}
