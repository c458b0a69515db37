using UnityEngine;

/// <summary>
/// Difficulty options: Easy and Normal, Hard once normal difficulty is completed. A choice is
/// stored in GlobalData and saved on leaving; Back, B or Escape leave without a change.
/// </summary>
public class OptionsDifficultyHUD : MonoBehaviour {

	// data members
	public GUISkin	aMenuSkin			= null;
	public Texture	aTexBackground		= null;
	public Texture	aTexButtonSheetA	= null;
	public Texture	aTexButtonSheetB	= null;
	public Texture	aTexCursor			= null;

	// difficulty names, by GlobalData.eDifficulty
	static readonly string[]	cDifficultyNames	= { "easy", "normal", "hard" };

	// fade handling
	enum	eFadeMode		{ kNone, kFadeIn, kFadeOut };
	private	float			mScreenFade;
	private	eFadeMode		mFadeMode;

	// help variables
	bool					mLoadTriggered;
	bool					mHardUnlocked;
	GUIStyle				mGUIStyleTextTinyLeftCenter;

	// managers
	LNoise					mNoise						= new LNoise();

	// scene references
	GlobalData				mGlobalDataScript;
	MenuSFXControl			mSFXControlScript;
	MenuMusicControl		mMusicControlScript;

	// gui components
	LGUITexture				mGUITitle;
	LGUIButton				mGUIButtonEasy,mGUIButtonNormal,mGUIButtonHard,mGUIButtonBack;

	//--------------------------------------------------
	// initialize
	//--------------------------------------------------
	public void Start ()
	{
		// initialize fades
		mScreenFade			= 0.0f;
		mFadeMode			= eFadeMode.kFadeIn;

		// initialize other variables
		mLoadTriggered		= false;
		mGUIStyleTextTinyLeftCenter	= aMenuSkin.FindStyle("textLeftCenter");

		// get scene references
		mGlobalDataScript	= GameObject.Find("GlobalData").GetComponent("GlobalData"    ) as GlobalData;
		mSFXControlScript	= GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript	= GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;

		// Normal difficulty is completed once its last level is solved, as GlobalData marks it.
		mHardUnlocked		= mGlobalDataScript.aDifficultyData[(int)GlobalData.eDifficulty.kNormal].highestLevelSolved >= Defines.numLevel - 1;

		// setup gui
		mGUITitle			= new LGUITexture( new Vector2(0f,-180f), new Vector2(256,50), aTexButtonSheetB, Defines.guiTitleDiffSelectionCrd );
		mGUIButtonEasy		= NewButton( new Vector2( -200, 20 ), aTexButtonSheetB, Defines.guiButtonEasyCrd, 0 );
		mGUIButtonNormal	= NewButton( new Vector2( 0, 20 ), aTexButtonSheetB, Defines.guiButtonNormalCrd, 0.2f );
		mGUIButtonHard		= NewButton( new Vector2( 200, 20 ), aTexButtonSheetB, Defines.guiButtonHardCrd, 0.4f );
		mGUIButtonHard.SetDimmedColor( Defines.guiDimmedColor );
		mGUIButtonHard.SetDimmedState( mHardUnlocked == false );
		mGUIButtonBack		= NewButton( new Vector2( 0, 180 ), aTexButtonSheetA, Defines.guiButtonBackCrd, 0.6f );
		if( LController.mControllerConnected == true ) {
			mGUIButtonBack.Select(true);
		}

		// setup gui linkage
		mGUIButtonEasy.SetLinkage(null, mGUIButtonBack, null, mGUIButtonNormal, null, null, null, null);
		mGUIButtonNormal.SetLinkage(null, mGUIButtonBack, mGUIButtonEasy, mGUIButtonHard, null, null, null, null);
		mGUIButtonHard.SetLinkage(null, mGUIButtonBack, mGUIButtonNormal, null, null, null, null, null);
		mGUIButtonBack.SetLinkage(mGUIButtonNormal, null, null, null, null, null, null, null);

		// reset controller lock
		LController.SetReleaseLock();

		// start music
		mMusicControlScript.PlayMainTune();
		mSFXControlScript.PlayMenuFadeIn();
	}

	// A sheet button in the look of the other menu buttons; the offset staggers the pulses.
	LGUIButton NewButton( Vector2 pos, Texture sheet, Vector4 texCoord, float offset )
	{
		LGUIButton button	= new LGUIButton( pos, new Vector2( 185, 50 ), sheet, sheet, sheet, texCoord );
		button.SetRegionType( LGUIButton.eRegionType.kBox, 1f );
		button.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		button.SetUpColorFX( LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, offset );
		button.SetClickColorFX( LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration );
		button.SetClickTrafoFX( LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration );
		if( LController.mControllerConnected == true ) {
			button.SetSelectTex( aTexCursor );
			button.SetSelectTexCoord( new Vector4( 0.02f, 0.535f, 0.725f, 0.715f ) );
		}
		return button;
	}

	//--------------------------------------------------
	// fixed update
	//--------------------------------------------------
	public void FixedUpdate ()
	{
		// handle fade transition
		if( mFadeMode == eFadeMode.kFadeIn )
		{
			mScreenFade		= Mathf.Min( mScreenFade + Time.fixedDeltaTime * 2, 1f );
		}
		else if( mFadeMode == eFadeMode.kFadeOut )
		{
			// Counts, saves and loads once, on the first tick at zero.
			if( mScreenFade == 0 && mLoadTriggered == false )
			{
				mLoadTriggered		= true;

				mGlobalDataScript.aOptionsDifficultyCalls++;
				mGlobalDataScript.SaveData();

				Application.LoadLevel("Options");
			}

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
			Color	globalColor		= Color.white;
			float	turbulenceStr	= mNoise.Interpolation( Time.time * 54.3f, LNoise.eInterpolation.kSmooth ) * 0.05f + 1f;
			globalColor.r			*= turbulenceStr;
			globalColor.g			*= turbulenceStr;
			globalColor.b			*= turbulenceStr;
			globalColor.a			= mScreenFade;
			GUI.color				= globalColor;

			float	bgScale			= LAUX.Remap( Mathf.Sin( Time.time * 0.1f ), -1, 1, 1.3f, 1.4f );
			GUIUtility.ScaleAroundPivot( new Vector2( bgScale, bgScale ), new Vector2 ( Screen.width*0.5f, Screen.height*0.5f ) );
			GUIUtility.RotateAroundPivot( Time.time, new Vector2( Screen.width * 0.5f, Screen.height * 0.5f ) );
			GUI.DrawTexture( new Rect( 0, -(Screen.width-Screen.height)*0.5f, Screen.width, Screen.width ), aTexBackground );
		}

		// reset gui matrix and set hud scale
		GUI.matrix				= Matrix4x4.identity;
		float		scale		= LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot( new Vector2( scale, scale ), new Vector2 ( Screen.width*0.5f, Screen.height*0.5f ) );
		GUI.color	= new Color( 1,1,1, mScreenFade );

		// draw title and text
		mGUITitle.SetGlobalFade( mScreenFade );
		mGUITitle.Draw();
		GUI.Label( new Rect( Screen.width/2-300, Screen.height/2-140, 600, 220 ), string.Empty );
		GUI.Box( new Rect( Screen.width/2-290, Screen.height/2-130, 580, 100 ),
			"Current difficulty: " + cDifficultyNames[(int)mGlobalDataScript.aDifficultyLevel] + "." +
			( mHardUnlocked ? "" : " Hard mode will be unlocked once you completed normal difficulty." ), mGUIStyleTextTinyLeftCenter );

		// layout buttons
		bool	buttonPressed	= false;
		bool	keyA			= LController.mButtonA.KeyTriggered();
		bool	keyBack			= LController.mButtonB.KeyTriggered() || Input.GetKeyDown(KeyCode.Escape);

		if( Clicked( mGUIButtonEasy, keyA ) == true )
		{
			mGlobalDataScript.aDifficultyLevel	= GlobalData.eDifficulty.kEasy;
			buttonPressed	= true;
		}
		if( Clicked( mGUIButtonNormal, keyA ) == true )
		{
			mGlobalDataScript.aDifficultyLevel	= GlobalData.eDifficulty.kNormal;
			buttonPressed	= true;
		}
		// A dimmed button is never clickable, so Hard is refused until it is unlocked.
		if( Clicked( mGUIButtonHard, keyA ) == true )
		{
			mGlobalDataScript.aDifficultyLevel	= GlobalData.eDifficulty.kHard;
			buttonPressed	= true;
		}
		if( Clicked( mGUIButtonBack, keyA ) == true || ( keyBack == true && mGUIButtonBack.GetClickableState() == true ) )
		{
			buttonPressed	= true;
		}

		// controller traversal
		if( LController.mControllerConnected == true )
		{
			LGUILinker.eSelectionDirection		direction		= LGUILinker.eSelectionDirection.None;
			if( LController.mButtonPadLeft.KeyTriggered() == true || LController.mStickL270.MaxTriggered() == true )		direction	= LGUILinker.eSelectionDirection.Left;
			else if( LController.mButtonPadRight.KeyTriggered() == true || LController.mStickL90.MaxTriggered() == true )	direction	= LGUILinker.eSelectionDirection.Right;
			else if( LController.mButtonPadUp.KeyTriggered() == true || LController.mStickL0.MaxTriggered() == true )		direction	= LGUILinker.eSelectionDirection.Up;
			else if( LController.mButtonPadDown.KeyTriggered() == true || LController.mStickL180.MaxTriggered() == true )	direction	= LGUILinker.eSelectionDirection.Down;

			if( mGUIButtonEasy.IsSelected() == true )			mGUIButtonEasy.Traverse( direction );
			else if( mGUIButtonNormal.IsSelected() == true )	mGUIButtonNormal.Traverse( direction );
			else if( mGUIButtonHard.IsSelected() == true )		mGUIButtonHard.Traverse( direction );
			else if( mGUIButtonBack.IsSelected() == true )		mGUIButtonBack.Traverse( direction );
		}

		// leave and disable gui
		if( buttonPressed == true )
		{
			mFadeMode		= eFadeMode.kFadeOut;
			mSFXControlScript.PlayClickButton();
			mGUIButtonEasy.SetClickable(false);
			mGUIButtonNormal.SetClickable(false);
			mGUIButtonHard.SetClickable(false);
			mGUIButtonBack.SetClickable(false);
		}
	}

	// Draws the button; true when it was clicked, or A was pressed on it, while it takes clicks.
	bool Clicked( LGUIButton button, bool keyA )
	{
		button.SetGlobalFade( mScreenFade );
		button.Draw();
		return ( button.GetClickState() == LGUIButton.eClickState.kClickTriggered || ( keyA == true && button.IsSelected() == true ) ) && button.GetClickableState() == true;
	}
}
