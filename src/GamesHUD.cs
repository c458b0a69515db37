using UnityEngine;

public class GamesHUD : MonoBehaviour
{
	// enumerators
	//-------------
	private enum eFadeMode {kNone,kFadeIn,kFadeOut};
	private enum eTargetScene {kNone,kMenu};
	
	// constants																		// Values:
	//-------------
	private const float cCountdown				= 60.0f;							// (sec)
	
	// references
	//-------------
	public GUISkin				 				aMenuSkin					= null;
	public Texture								aTexBackground				= null;
	public Texture								aTexButtonSheetA			= null;
	public Texture								aTexButtonSheetB			= null;
	public Texture								aTexCursor					= null;
	
	// members
	//-------------
	private float								mScreenFade;
	private eFadeMode							mFadeMode;
	private eTargetScene						mTargetScene;
	private float								mCountdown;
	private bool								mLoadTriggered;
	// gui elements
	private LGUITexture							mGUITitle					= null;
	private LGUITexture							mGUIBackground				= null;
	private LGUITexture[]						mGUIOverlays				= null;
	private LGUIButton							mGUIButtonBack				= null;
	private LGUIButton							mGUIButtonCrystalStorm		= null;	
	private GameObject							mAudioListenerObj			= null;
	// scripts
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
		mScreenFade				= 0.0f;
		mFadeMode				= eFadeMode.kFadeIn;
		mTargetScene			= eTargetScene.kNone;
		mCountdown				= cCountdown;
		mLoadTriggered			= false;
		// scripts
		mGlobalDataScript		= GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mSFXControlScript		= GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript		= GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;
		// gui elements
		mGUITitle				= new LGUITexture(new Vector2(0,-205), new Vector2(256, 50), aTexButtonSheetB, Defines.guiTitleGamesCrd);
		mGUIBackground			= new LGUITexture(new Vector2(0,0), new Vector2(560, 350), aTexBackground);
		mGUIButtonCrystalStorm	= new LGUIButton(new Vector2(-100, 205), new Vector2(185, 50), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonPlayCrd);
		mGUIButtonCrystalStorm.SetRegionType(LGUIButton.eRegionType.kBox,1.0f);
		mGUIButtonCrystalStorm.SetSoundCB(null,null,null,mSFXControlScript.PlayMenuNavigation);
		mGUIButtonCrystalStorm.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse,true,Defines.guiImpulseColor,Color.white,Defines.guiImpulseSpeed,Defines.guiImpulseGap,0.6f);
		mGUIButtonCrystalStorm.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse,Defines.guiClickColor,Defines.guiClickDuration);
		mGUIButtonCrystalStorm.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale,Defines.guiClickScaleFactor,Defines.guiClickScaleDuration);
		if (LController.mControllerConnected)
		{
			mGUIButtonCrystalStorm.SetSelectTex(aTexCursor);
			mGUIButtonCrystalStorm.SetSelectTexCoord(new Vector4(0.02f,0.535f,0.725f,0.715f));
			mGUIButtonCrystalStorm.Select(true);
		}
		mGUIButtonBack			= new LGUIButton(new Vector2(100, 205), new Vector2(185, 50), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonBackCrd);
		mGUIButtonBack.SetRegionType(LGUIButton.eRegionType.kBox,1.0f);
		mGUIButtonBack.SetSoundCB(null,null,null,mSFXControlScript.PlayMenuNavigation);
		mGUIButtonBack.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse,true,Defines.guiImpulseColor,Color.white,Defines.guiImpulseSpeed,Defines.guiImpulseGap,0.6f);
		mGUIButtonBack.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse,Defines.guiClickColor,Defines.guiClickDuration);
		mGUIButtonBack.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale,Defines.guiClickScaleFactor,Defines.guiClickScaleDuration);
		if (LController.mControllerConnected)
		{
			mGUIButtonBack.SetSelectTex(aTexCursor);
			mGUIButtonBack.SetSelectTexCoord(new Vector4(0.02f,0.535f,0.725f,0.715f));
		}
		mGUIButtonCrystalStorm.SetLinkage(null,null,null,mGUIButtonBack,null,null,null,null);
		mGUIButtonBack.SetLinkage(null,null,mGUIButtonCrystalStorm,null,null,null,null,null);

		// JoyStick: unpress last pressed one
		LController.SetReleaseLock();
		// sound
		mMusicControlScript.PlayMainTune();
		mSFXControlScript.PlayMenuFadeIn();	
	}
	public void FixedUpdate()
	{		
		if (mFadeMode == eFadeMode.kFadeIn)
		{
			mScreenFade = Mathf.Min(mScreenFade+Time.fixedDeltaTime*2.0f,1.0f);
		}
		else
		if (mFadeMode == eFadeMode.kFadeOut)
		{
			if (mScreenFade == 0.0f && !mLoadTriggered)
			{
				mLoadTriggered = true;
				mGlobalDataScript.aGamesCalls++;
				mGlobalDataScript.SaveData();
				// load next level
				switch (mTargetScene)
				{
				case eTargetScene.kMenu:
					{
						Application.LoadLevel("MainMenu");
						break;
					}
				default: break;
				}
			}
			mScreenFade = Mathf.Max(mScreenFade-Time.fixedDeltaTime*1.5f,0.0f);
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
		
		// scale screen
		GUI.matrix = Matrix4x4.identity;
		float scale = LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot(new Vector2(scale,scale),new Vector2(Screen.width*0.5f,Screen.height*0.5f));
		
		// color
		GUI.color = new Color(1.0f,1.0f,1.0f,mScreenFade);
		
		// background
		mGUIBackground.SetGlobalFade(mScreenFade);
		mGUIBackground.Draw();
		
		// headline
		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();
	
		// common states
		bool keyUp		= LController.mButtonA.KeyTriggered();					
		bool keyBack	= LController.mButtonB.KeyTriggered();					
		bool keyEscape 	= Input.GetKeyDown(KeyCode.Escape);
		
		// back button
		mGUIButtonBack.SetGlobalFade(mScreenFade);
		mGUIButtonBack.Draw();
		if (((mGUIButtonBack.GetClickState() == LGUIButton.eClickState.kClickTriggered) || (keyUp && mGUIButtonBack.IsSelected()) || (keyBack || keyEscape)) && mGUIButtonBack.GetClickableState() || (mCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut))
		{
			mTargetScene = eTargetScene.kMenu;
			mFadeMode = eFadeMode.kFadeOut;
			mGUIButtonBack.SetClickable(false);
			// sound
			mSFXControlScript.PlayClickButton();
		}
		
		// play button
		mGUIButtonCrystalStorm.SetGlobalFade(mScreenFade);
		mGUIButtonCrystalStorm.Draw();
	    if ((mGUIButtonCrystalStorm.GetClickState() == LGUIButton.eClickState.kClickTriggered) || (keyUp && mGUIButtonCrystalStorm.IsSelected()))
	    {
			if (mGUIButtonCrystalStorm.GetClickableState())
			{
#if UNITY_ANDROID
				// open external page
				EtceteraAndroid.showCustomWebView("http://games.example/play",false,false);
#endif	
				mTargetScene = eTargetScene.kMenu;
				mFadeMode = eFadeMode.kFadeOut;
				mGUIButtonBack.SetClickable(false);
				// sound
				mSFXControlScript.PlayClickButton();			
			}
	    }
	
		// controller movement
		if (LController.mControllerConnected)
		{
			LGUILinker.eSelectionDirection dir = LGUILinker.eSelectionDirection.None;
			if (LController.mButtonPadLeft.KeyTriggered() || LController.mStickL270.MaxTriggered()) 
				dir = LGUILinker.eSelectionDirection.Left;
			else
			if (LController.mButtonPadRight.KeyTriggered() || LController.mStickL90.MaxTriggered())
				dir = LGUILinker.eSelectionDirection.Right;

			if (mGUIButtonBack.IsSelected())
				mGUIButtonBack.Traverse(dir);
			else
			if (mGUIButtonCrystalStorm.IsSelected())
				mGUIButtonCrystalStorm.Traverse(dir);
			
			if (dir != LGUILinker.eSelectionDirection.None)
				mCountdown = cCountdown;
		}
	}	
	//--------------------------------------------------------------------------------------------
	// UNITY_END
	//--------------------------------------------------------------------------------------------	
	#endregion
}
