/*
 * Shows a congratulation screen with a story text naming the chosen difficulty over a turning,
 * flickering background, then moves to the Score scene after Continue is pressed or a 60 second
 * countdown runs out. FixedUpdate advances the fade value and the countdown. OnGUI draws
 * everything with that fade as alpha and switches to fade-out when Continue fires. FixedUpdate
 * then loads the scene once the fade reaches zero. Start must run first, because it looks up the
 * GlobalData components and builds the button.
 */
using UnityEngine;

public class FinishedHUD : MonoBehaviour
{
	// enumerators
	//-------------
	private enum eFadeMode {kNone,kFadeIn,kFadeOut};
	/// <summary>
	/// Only kScore leads anywhere; FixedUpdate loads nothing for any other value.
	/// </summary>
	private enum eTargetScene {kNone,kScore};
	
	// constants																		// Values:
	//-------------
	private const float cCountdown					= 60.0f;							// (sec)
	
	// references
	//-------------
	public GUISkin				 				aMenuSkin					= null;
	public Texture								aTexBackground				= null;
	public Texture								aTexSeparator				= null;
	public Texture								aTexButtonSheet				= null;
	public Texture								aTexCursor					= null;
	
	// members
	//-------------
	private float								mScreenFade;
	/// <summary>
	/// Set to kFadeIn in Start and to kFadeOut by OnGUI; this class never sets kNone.
	/// </summary>
	private eFadeMode							mFadeMode;
	private eTargetScene						mTargetScene;
	private Vector2 							mDescriptionScrollPos;
	/// <summary>
	/// Seconds left before the screen moves on by itself; no input resets it here.
	/// </summary>
	private float								mCountdown;
	private string								mText;
	/// <summary>
	/// Keeps FixedUpdate from calling LoadLevel again on the fixed steps that run while the scene
	/// switch is pending.
	/// </summary>
	private bool								mLoadTriggered;
	private LNoise								mNoise						= new LNoise();
	private GUIStyle							mGUIStyleTextBigCenter;
	private GUIStyle							mGUIStyleTextMediumCenter;
	// scripts
	private GlobalData							mGlobalDataScript			= null;
	private MenuSFXControl						mSFXControlScript			= null;
	private MenuMusicControl					mMusicControlScript			= null;
	// gui
	private LGUIButton							mGUIButtonContinue			= null;
	// text
	private TextParser							mTextParser					= null;
	
	#region UNITY	
	//--------------------------------------------------------------------------------------------
	// UNITY_START
	//--------------------------------------------------------------------------------------------
	public void Start()
	{
		// members
		mScreenFade					= 0.0f;
		mFadeMode					= eFadeMode.kFadeIn;
		mTargetScene				= eTargetScene.kNone;
		mCountdown					= cCountdown;
		mLoadTriggered				= false;
		mGUIStyleTextBigCenter		= aMenuSkin.FindStyle("textBigCenter");
		mGUIStyleTextMediumCenter	= aMenuSkin.FindStyle("textMediumCenter");
		// scripts
		mGlobalDataScript			= GameObject.Find("GlobalData").GetComponent("GlobalData")	 		as GlobalData;
		mSFXControlScript			= GameObject.Find("GlobalData").GetComponent("MenuSFXControl") 		as MenuSFXControl;
		mMusicControlScript			= GameObject.Find("GlobalData").GetComponent("MenuMusicControl") 	as MenuMusicControl;
		// Stopped in FixedUpdate just before the Score scene loads.
		mMusicControlScript.PlayFinalTune();
		// gui
		mGUIButtonContinue			= new LGUIButton(new Vector2(0, 200), new Vector2(185, 50), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonContinueCrd);
		mGUIButtonContinue.SetRegionType(LGUIButton.eRegionType.kBox,1.0f);
		mGUIButtonContinue.SetSoundCB(null,null,null,mSFXControlScript.PlayMenuNavigation);
		mGUIButtonContinue.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse,true,Defines.guiImpulseColor,Color.white,Defines.guiImpulseSpeed,Defines.guiImpulseGap,0.8f);
		mGUIButtonContinue.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse,Defines.guiClickColor,Defines.guiClickDuration);
		mGUIButtonContinue.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale,Defines.guiClickScaleFactor,Defines.guiClickScaleDuration);
		// OnGUI accepts the A button only while the button is selected, so preselecting it here
		// lets a controller confirm.
		if (LController.mControllerConnected)
		{
			mGUIButtonContinue.SetSelectTex(aTexCursor);
			mGUIButtonContinue.SetSelectTexCoord(new Vector4(0.02f,0.535f,0.725f,0.715f));
			mGUIButtonContinue.Select(true);
		}

		// controller
		LController.SetReleaseLock();	
			
		// text
		string level;
		// Any difficulty other than easy or normal is reported as hard.
		if (mGlobalDataScript.aDifficultyLevel == GlobalData.eDifficulty.kEasy)
			level = "easy";
		else
		if (mGlobalDataScript.aDifficultyLevel == GlobalData.eDifficulty.kNormal)
			level = "normal";
		else
			level = "hard";
		
		mText = "You have finished the first episode of Gene Effect on "+level+" difficulty.\n\n"+
				"The Triton disappeared in a blazing lightning through the ancient warp gate. Shortly after, "+
				"the whole cave around the gate collapsed and everything was burried under tons of rocks. GSA lost contact to the Triton. "+
				"The destiny of Captain Jeff Martins, Vladi Tschenko, Thomas Lenski and Lucy Simmons remains unknown.\n\n"+ 
				"To be continued ...";
		
	}
	public void FixedUpdate() 
	{
		if (mFadeMode == eFadeMode.kFadeIn)
		{
			// At twice the fixed step the fade goes from 0 to 1 in half a second and then stays
			// clamped at 1.
			mScreenFade = Mathf.Min(mScreenFade+Time.fixedDeltaTime*2.0f,1.0f);
		}
		else
		if (mFadeMode == eFadeMode.kFadeOut)
		{
			// Checked before the decrement, so the load starts on the step after the fade reaches
			// 0.
			if (mScreenFade == 0.0f && !mLoadTriggered)
			{
				mLoadTriggered = true;
				mMusicControlScript.StopFinalTune();
				// load next level
				switch (mTargetScene)
				{
				case eTargetScene.kScore:
					{
						Application.LoadLevel("Score");
						break;
					}
				}
			}
			mScreenFade = Mathf.Max(mScreenFade-Time.fixedDeltaTime*2.0f,0.0f);
		}
		
		// volume
		AudioListener.volume = mGlobalDataScript.aMasterVolume;
		
		// countdown
		mCountdown -= Time.fixedDeltaTime;
	}	
	public void OnGUI()
	{		
		// skin
		GUI.skin = aMenuSkin;
		
		// color
		Color col = Color.white;
		// For a noise value of 0 the flicker is 0.5 and the tint becomes (0.5, 0.175, 0.025), with
		// the fade as alpha.
		float flicker = mNoise.Interpolation(Time.time*54.3f,LNoise.eInterpolation.kSmooth)*0.02f + 0.5f;
		col.r *= flicker;
		col.g *= flicker*0.35f;
		col.b *= flicker*0.05f;
		col.a = mScreenFade;
		GUI.color = col;
		
		// background		
		float scale = LAUX.Remap(Mathf.Sin(Time.time*0.1f),-1.0f,1.0f,1.3f,1.4f);
		// The background is scaled by 1.3 to 1.4 over a slow sine and turned one degree per second
		// around the screen centre.
		GUIUtility.ScaleAroundPivot(new Vector2(scale,scale),new Vector2(Screen.width*0.5f,Screen.height*0.5f));
		GUIUtility.RotateAroundPivot(Time.time,new Vector2(Screen.width*0.5f,Screen.height*0.5f));
		// A square of screen width, shifted up by half the width minus height so it is centred
		// vertically.
		GUI.DrawTexture(new Rect(0,-(Screen.width-Screen.height)*0.5f,Screen.width,Screen.width), aTexBackground);
		
		// scale screen
		GUI.matrix = Matrix4x4.identity;
		float scale2 = LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot(new Vector2(scale2,scale2),new Vector2(Screen.width*0.5f,Screen.height*0.5f));
		
		// color
		GUI.color = new Color(1.0f,1.0f,1.0f,mScreenFade);
		
		// title
	  	GUI.Box(new Rect(Screen.width/2-250,Screen.height/2-230,500,100), "Congratulations!", mGUIStyleTextBigCenter);
		GUI.Box(new Rect(Screen.width/2-230,Screen.height/2-200,460,400), mText, mGUIStyleTextMediumCenter);
		
	    // button
		bool controllerButton 	= false;
		bool keyUp 				= LController.mButtonA.KeyTriggered();
		mGUIButtonContinue.SetGlobalFade(mScreenFade);
		mGUIButtonContinue.Draw();
		// By precedence this is (click or selected A press) and clickable, or the countdown has
		// expired outside fade-out; the fade-out check stops the countdown branch from firing
		// again.
		if (((mGUIButtonContinue.GetClickState() == LGUIButton.eClickState.kClickTriggered) || (keyUp && mGUIButtonContinue.IsSelected())) && mGUIButtonContinue.GetClickableState() || (mCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut))
		{
			mTargetScene = eTargetScene.kScore;
			mFadeMode = eFadeMode.kFadeOut;
			// Set for every trigger, including the mouse and the countdown.
			controllerButton = true;
			// sound
			mSFXControlScript.PlayClickButton();
		}
		
			
		// lock buttons
		if (controllerButton)
		{			
			// Stops further clicks from replaying the click sound.
			mGUIButtonContinue.SetClickable(false);
		}
	}
	//--------------------------------------------------------------------------------------------
	// UNITY_END
	//--------------------------------------------------------------------------------------------	
	#endregion
}
