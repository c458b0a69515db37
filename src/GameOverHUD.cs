/*
 * Runs a game over screen with Retry and Menu buttons over a scene whose camera, fog and light are
 * animated with noise. FixedUpdate fades in, starting the tune, and after a choice fades out
 * screen and volume, then loads the chosen scene. Update moves the scene objects each frame. OnGUI
 * draws a black cover that clears as the fade rises, handles clicks, the A button and left/right
 * selection. A 30 second countdown sends the player to the menu and is reset by controller
 * navigation.
 */
using UnityEngine;

public class GameOverHUD : MonoBehaviour
{
	// enumerators
	//-------------
	private enum eFadeMode {kNone,kFadeIn,kFadeOut};
	/// <summary>
	/// kLevel loads the LoadLevel scene and kMenu the MainMenu scene.
	/// </summary>
	private enum eTargetScene {kNone,kLevel,kMenu};
	
	// constants																		// Values:
	//-------------
	private const float cCountdown					= 30.0f;							// (sec)
	
	// references
	//-------------
	public GUISkin				 				aMenuSkin					= null;
	/// <summary>
	/// Drawn black over the scene with alpha 1 minus the fade, so the scene appears as the fade
	/// rises.
	/// </summary>
	public Texture								aTexBackground				= null;
	public Texture								aTexButtonSheet				= null;
	public Texture								aTexCursor					= null;
	
	// members
	//-------------
	private float								mScreenFade;
	/// <summary>
	/// kFadeIn until the fade reaches 1, then kNone; OnGUI sets kFadeOut.
	/// </summary>
	private eFadeMode							mFadeMode;
	private eTargetScene						mTargetScene;
	/// <summary>
	/// Seconds until the menu is chosen automatically.
	/// </summary>
	private float								mCountdown;
	/// <summary>
	/// Blocks a second LoadLevel call while the scene switch is pending.
	/// </summary>
	private bool								mLoadTriggered;
	private LNoise								mNoise						= new LNoise();
	private Transform							mCameraTrs					= null;
	private Transform							mFogTrs						= null;
	private Light								mLight						= null;
	private Camera								mCam						= null;
	// scripts
	private LGUIButton							mGUIButtonRetry				= null;
	private LGUIButton							mGUIButtonMenu				= null;
	private GlobalData							mGlobalDataScript			= null;
	private MenuSFXControl						mSFXControlScript			= null;
	private MenuMusicControl					mMusicControlScript			= null;
	
	#region UNITY	
	//--------------------------------------------------------------------------------------------
	// UNITY_START
	//--------------------------------------------------------------------------------------------
	public void Start()
	{
		// init members
		mScreenFade		= 0.0f;
		mFadeMode		= eFadeMode.kFadeIn;
		mTargetScene	= eTargetScene.kNone;
		mCountdown		= cCountdown;
		mLoadTriggered	= false;
		// Start throws if no active object is named Camera, Fog or Light.
		mCameraTrs		= GameObject.Find("Camera").transform;
		mFogTrs			= GameObject.Find("Fog").transform;
		mLight			= GameObject.Find("Light").light;
		mCam			= mCameraTrs.camera;
		// scripts
		mGlobalDataScript		= GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mSFXControlScript		= GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript		= GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;
		// Set once here; FixedUpdate changes the volume only during fade-out.
		AudioListener.volume	= mGlobalDataScript.aMasterVolume;
		// init
		Camera cam = GameObject.Find("Camera").camera;
		// retry button
		mGUIButtonRetry		= new LGUIButton(new Vector2(-100, 200), new Vector2(185, 50), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonRetryCrd);
		mGUIButtonRetry.SetRegionType(LGUIButton.eRegionType.kBox,1.0f);
		mGUIButtonRetry.SetSoundCB(null,null,null,mSFXControlScript.PlayMenuNavigation);
		mGUIButtonRetry.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse,true,Defines.guiImpulseColor,Color.white,Defines.guiImpulseSpeed,Defines.guiImpulseGap,0.6f);
		mGUIButtonRetry.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse,Defines.guiClickColor,Defines.guiClickDuration);
		mGUIButtonRetry.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale,Defines.guiClickScaleFactor,Defines.guiClickScaleDuration);
		// Retry is preselected for a controller; Menu gets the cursor texture below but starts
		// unselected.
		if (LController.mControllerConnected)
		{
			mGUIButtonRetry.SetSelectTex(aTexCursor);
			mGUIButtonRetry.SetSelectTexCoord(new Vector4(0.02f,0.535f,0.725f,0.715f));
			mGUIButtonRetry.Select(true);
		}
		// menu button
		mGUIButtonMenu		= new LGUIButton(new Vector2(100, 200), new Vector2(185, 50), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonMenuCrd);
		mGUIButtonMenu.SetRegionType(LGUIButton.eRegionType.kBox,1.0f);
		mGUIButtonMenu.SetSoundCB(null,null,null,mSFXControlScript.PlayMenuNavigation);
		mGUIButtonMenu.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse,true,Defines.guiImpulseColor,Color.white,Defines.guiImpulseSpeed,Defines.guiImpulseGap,0.6f);
		mGUIButtonMenu.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse,Defines.guiClickColor,Defines.guiClickDuration);
		mGUIButtonMenu.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale,Defines.guiClickScaleFactor,Defines.guiClickScaleDuration);
		if (LController.mControllerConnected)
		{
			mGUIButtonMenu.SetSelectTex(aTexCursor);
			mGUIButtonMenu.SetSelectTexCoord(new Vector4(0.02f,0.535f,0.725f,0.715f));
		}
		// link buttons
		mGUIButtonRetry.SetLinkage	(null,null,null,mGUIButtonMenu,null	,null,null,null);
		mGUIButtonMenu.SetLinkage	(null,null,mGUIButtonRetry,null,null,null,null,null);
	
		// controller
		LController.SetReleaseLock();
	}
	public void FixedUpdate()
	{		
		if (mFadeMode == eFadeMode.kFadeIn)
		{
			// The fade is exactly 0 only on the first step, before the increment, so the tune
			// starts once.
			if (mScreenFade == 0.0f)	//start sound
				mMusicControlScript.PlayGameOverTune();
			// Checked before the increment, so kNone is set on the step after the fade reaches 1.
			if (mScreenFade == 1.0f)	//stop fading
				mFadeMode = eFadeMode.kNone;			
				
			// Fade-in takes one second, fade-out below half a second at twice the rate.
			mScreenFade = Mathf.Min(mScreenFade+Time.fixedDeltaTime,1.0f);
		}
		else
		if (mFadeMode == eFadeMode.kFadeOut)
		{
			// The check precedes the decrement, so loading begins one step after the fade hits 0.
			if (mScreenFade == 0.0f && !mLoadTriggered)
			{
				mLoadTriggered = true;
				mMusicControlScript.StopGameOverTune();
				// load next level
				switch (mTargetScene)
				{
				case eTargetScene.kLevel:
					{
						Application.LoadLevel("LoadLevel");
						break;
					}
				case eTargetScene.kMenu:
					{
						Application.LoadLevel("MainMenu");
					}
					break;
				}
			}
			mScreenFade = Mathf.Max(mScreenFade-Time.fixedDeltaTime*2.0f,0.0f);
			
			// Fades the sound with the screen; from fade 1 the volume drops to 0 with it.
			AudioListener.volume = mGlobalDataScript.aMasterVolume*mScreenFade;
		}

		// env noise
		mSFXControlScript.PlayEnvNoise(mScreenFade);
	
		// countdown
		mCountdown -= Time.fixedDeltaTime;
	}	
	public void Update()
	{
		// camera rotation
		float led0 = mNoise.Interpolation(Time.time*1.4f,LNoise.eInterpolation.kSmooth)*1.2f;		
		// The roll is a slow noise term, a fast jitter term and a sine adding up to ±1 degree.
		float led1 = mNoise.Interpolation(Time.time*73.1f,LNoise.eInterpolation.kSmooth)*0.4f;		
		float led2 = Mathf.Sin(Time.time*1.2f);
		mCameraTrs.localRotation = Quaternion.Euler(0,0,led0+led1+led2);
		
		// camera position
		mCameraTrs.localPosition = new Vector3(0,mNoise.Interpolation(Time.time*53.1f,LNoise.eInterpolation.kSmooth)*0.001f,-0.155f);
		
		// fog depth
		mFogTrs.localPosition = new Vector3(0,0,LAUX.Remap((Time.time*1.4f)%1.0f,0.0f,1.0f,0.15f,-0.15f));
		
		// light
		mLight.intensity = mNoise.Interpolation(Time.time*53.31f,LNoise.eInterpolation.kLinear)*3.0f+5.0f;
		// Intensity and range follow separate noise samples, giving a flickering light.
		mLight.range = mNoise.Interpolation(Time.time*33.31f,LNoise.eInterpolation.kSmooth)*0.10f+0.20f;
	
		// zoom into background
		mCam.fieldOfView = mNoise.Interpolation(Time.time*23.11f,LNoise.eInterpolation.kLinear)*0.5f+33;
	}
	public void OnGUI()
	{		
		// skin
		GUI.skin = aMenuSkin;
		
		// background		
		Color color = Color.black;
		// Fully opaque at fade 0, transparent at fade 1, and opaque again as fade-out ends.
		color.a = 1.0f-mScreenFade;
		GUI.color = color;
  		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), aTexBackground);
					
		// scale screen
		GUI.matrix = Matrix4x4.identity;
		// After the cover is drawn, the GUI is scaled about the screen centre by the factor
		// GetHUDScale returns for 480.
		float scale = LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot(new Vector2(scale,scale),new Vector2(Screen.width*0.5f,Screen.height*0.5f));
		
		// color
		GUI.color = new Color(1.0f,1.0f,1.0f,mScreenFade);
		
		// buttons		
	    bool keyUp = LController.mButtonA.KeyTriggered();
		// The buttons fade with the screen.
		mGUIButtonRetry.SetGlobalFade(mScreenFade);
		mGUIButtonRetry.Draw();
		// A mouse click counts whatever the clickable state; the A button needs the button
		// selected and clickable.
		if ((mGUIButtonRetry.GetClickState() == LGUIButton.eClickState.kClickTriggered) || (keyUp && mGUIButtonRetry.IsSelected() && mGUIButtonRetry.GetClickableState()))
		{
			mTargetScene = eTargetScene.kLevel;
			mFadeMode = eFadeMode.kFadeOut;
			// Both buttons are disabled so the other one cannot replace the chosen scene during
			// fade-out.
			mGUIButtonRetry.SetClickable(false);
			mGUIButtonMenu.SetClickable(false);
			mSFXControlScript.PlayClickButton();
		}
		mGUIButtonMenu.SetGlobalFade(mScreenFade);
		mGUIButtonMenu.Draw();
		// Also fires when the countdown expires outside fade-out.
		if ((mGUIButtonMenu.GetClickState() == LGUIButton.eClickState.kClickTriggered) || (keyUp && mGUIButtonMenu.IsSelected() && mGUIButtonMenu.GetClickableState()) || (mCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut))
		{
			mTargetScene = eTargetScene.kMenu;
			mFadeMode = eFadeMode.kFadeOut;
			mGUIButtonRetry.SetClickable(false);
			mGUIButtonMenu.SetClickable(false);
			mSFXControlScript.PlayClickButton();
		}
		
		// controller movement
		if (LController.mControllerConnected)
		{
			// Stays None without left input from pad or stick or right input; left wins when both
			// occur.
			LGUILinker.eSelectionDirection dir = LGUILinker.eSelectionDirection.None;
			if (LController.mButtonPadLeft.KeyTriggered() || LController.mStickL270.MaxTriggered()) 
				dir = LGUILinker.eSelectionDirection.Left;
			else
			if (LController.mButtonPadRight.KeyTriggered() || LController.mStickL90.MaxTriggered())
				dir = LGUILinker.eSelectionDirection.Right;

			// Only the selected button moves the selection.
			if (mGUIButtonRetry.IsSelected())
				mGUIButtonRetry.Traverse(dir);
			else
			if (mGUIButtonMenu.IsSelected())
				mGUIButtonMenu.Traverse(dir);
			
			// Any left/right move restarts the countdown at 30 seconds.
			if (dir != LGUILinker.eSelectionDirection.None)
				mCountdown = cCountdown;
		}
	}
	//--------------------------------------------------------------------------------------------
	// UNITY_END
	//--------------------------------------------------------------------------------------------	
	#endregion
}
