/*
 * Runs a sound-settings screen that fades in, lets the player set master, music and effect volume
 * with mouse sliders or a controller, then fades out to the Options scene. Start gets the shared
 * GlobalData object and its music and effect controllers, builds the widgets and chains them for
 * controller navigation. FixedUpdate moves the fade and the idle countdown and loads the next
 * scene once the screen is fully faded out. OnGUI draws everything and writes slider values
 * straight into GlobalData. It also pushes the music and effect volumes to their controllers on
 * every pass. A 30-second idle countdown, reset by any volume change or navigation, leaves the
 * screen the same way the Back button does.
 */
using UnityEngine;

public class OptionsSoundHUD : MonoBehaviour
{
	// consant(s)
	const float cCountdown = 30.0f;
	
	// public: setup
	public GUISkin		aMenuSkin;
	public Texture 		aTexBackground;
	public Texture 		aTexSeparator;
	public Texture 		aTexButtonSheet;
	public Texture		aTexCheckboxOn;
	public Texture		aTexCheckboxOff;
	public Texture		aTexCursor;
	
	
	// private: global animator
	float				mScreenFade = 0.0f;
	enum				eFadeMode {kNone = 0, kFadeIn, kFadeOut};
	eFadeMode			mFadeMode;
	enum				eTargetScene {kNone = 0, kOptions, kMenu};
	eTargetScene		mTargetScene = eTargetScene.kNone;
	float				mCountdown;
	
	
	/// <summary>
	/// Wall-clock ticks of the previous OnGUI pass. Zero means no pass has run yet.
	/// </summary>
	long				mLastUpdateTicks = 0;
	
	LNoise    			mNoise = new LNoise();
	
	GUIStyle			mGUIStyleTextRightCenter = null;
	
	GlobalData			mGlobalDataScript = null;
	MenuMusicControl	mMusicControlScript = null;
	MenuSFXControl		mSFXControlScript = null;
	
	// private: GUI:s
	LGUITexture		mGUITitle = null;
	LGUISelect		mSelectMaster = null;
	LGUISelect		mSelectMusic = null;
	LGUISelect		mSelectEffect = null;
	LGUIButton		mGUIButtonBack = null;
	
	/// <summary>
	/// Makes sure the save and scene load run once, even though the fade stays at 0 for several
	/// steps.
	/// </summary>
	bool			mLoadTriggered = false;

	public void Start()
	{
		mScreenFade = 0.0f;
		mFadeMode = eFadeMode.kFadeIn;
		mTargetScene = eTargetScene.kNone;
		mCountdown = cCountdown;
		mLoadTriggered = false;
		
		mGUIStyleTextRightCenter = aMenuSkin.FindStyle("textRightCenter");
		
		// All three components are fetched by type name from the same GameObject named GlobalData.
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;
		mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
	
		mGUITitle = new LGUITexture(new Vector2(0.0f, -190.0f), new Vector2(256, 50), aTexButtonSheet, Defines.guiTitleSoundSettingsCrd);

		mSelectMaster = new LGUISelect(new Vector2(74.0f, -98.0f), new Vector2(264.0f, 66.0f), aTexCursor,
			new Vector4(0.0f, 0.25f, 1.0f, 0.50f));
		mSelectMaster.SetSoundCB(mSFXControlScript.PlayMenuNavigation);

		mSelectMusic = new LGUISelect(new Vector2(74.0f, -3.0f), new Vector2(264.0f, 66.0f), aTexCursor,
			new Vector4(0.0f, 0.25f, 1.0f, 0.50f));
		mSelectMusic.SetSoundCB(mSFXControlScript.PlayMenuNavigation);
		
		mSelectEffect = new LGUISelect(new Vector2(74.0f, 92.0f), new Vector2(264.0f, 66.0f), aTexCursor,
			new Vector4(0.0f, 0.25f, 1.0f, 0.50f));
		mSelectEffect.SetSoundCB(mSFXControlScript.PlayMenuNavigation);
		
		mGUIButtonBack = new LGUIButton(new Vector2(0.0f, 190.0f), new Vector2(185.0f, 50.0f),
			aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonBackCrd);
		mGUIButtonBack.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonBack.SetSoundCB(null,
			null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonBack.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white,
			Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		mGUIButtonBack.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonBack.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		// With a controller connected, Back starts out selected, so the player can leave at once
		// with A.
		if (LController.mControllerConnected)
		{
			mGUIButtonBack.SetSelectTex(aTexCursor);
			mGUIButtonBack.SetSelectTexCoord(new Vector4(0.020f, 0.535f, 0.725f, 0.715f));
			mGUIButtonBack.Select(true);
		}	
	
		// The first two linkage slots chain the widgets vertically in the order Master, Music,
		// Effect, Back. The Up/Down traversal in OnGUI walks this chain.
		mSelectMaster.SetLinkage(null, mSelectMusic, null, null, null, null, null, null);
		mSelectMusic.SetLinkage(mSelectMaster, mSelectEffect, null, null, null, null, null, null);
		mSelectEffect.SetLinkage(mSelectMusic, mGUIButtonBack, null, null, null, null, null, null);
		mGUIButtonBack.SetLinkage(mSelectEffect, null, null, null, null, null, null, null);
		
		mLastUpdateTicks = 0;
		
		LController.SetReleaseLock();
		
		mMusicControlScript.PlayMainTune();
		mSFXControlScript.PlayMenuFadeIn();
	}
	
	public void FixedUpdate()
	{
		if (mFadeMode == eFadeMode.kFadeIn)
		{
			// The fade rises 2 per second, so a fade from 0 to 1 takes half a second.
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);
		}
		else if (mFadeMode == eFadeMode.kFadeOut)
		{
			// This check runs before the decrement below. So the save and load happen on the fixed
			// step after the fade has reached 0.
			if (mScreenFade == 0.0f && mLoadTriggered == false)
			{
				mLoadTriggered = true;
				
				mGlobalDataScript.aOptionsSoundCalls += 1;
				mGlobalDataScript.SaveData();
				
				switch (mTargetScene)
				{
				case eTargetScene.kMenu:
					Application.LoadLevel("MainMenu");
					break;
				case eTargetScene.kOptions:
					Application.LoadLevel("Options");
					break;
				default:
					break;
				}
			}
			
			mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f);
		}
		
		// Master volume is applied to the whole audio listener on every fixed step, not only when
		// it changes.
		AudioListener.volume = mGlobalDataScript.aMasterVolume;
		
		// The countdown keeps falling during a fade-out, but OnGUI only acts on it when no
		// fade-out is running.
		mCountdown -= Time.fixedDeltaTime;
	}
	
	public void OnGUI()
	{
		// setup skin
		GUI.skin = aMenuSkin;
		
		// global color
		Color color = Color.white;
		// Brightness flickers by up to about ±5% around white, while alpha carries the screen
		// fade.
		float colorSin = mNoise.Interpolation(Time.time * 54.3f, LNoise.eInterpolation.kSmooth) * 0.05f + 1.0f;
		color.r *= colorSin;
		color.g *= colorSin;
		color.b *= colorSin;
		color.a = mScreenFade;
		GUI.color = color;
		
		// draw background
		float scale = LAUX.Remap(Mathf.Sin(Time.time * 0.1f), -1.0f, 1.0f, 1.3f, 1.4f);
		
		GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));		
		// Rotates the background one degree per second of game time around the screen centre.
		GUIUtility.RotateAroundPivot(Time.time, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		// Draws a square as wide as the screen, centred vertically. For example, at 1920x1080 the
		// top is -420, so the square spans -420 to 1500.
		GUI.DrawTexture(new Rect(0.0f, -((float) Screen.width - (float) Screen.height) * 0.5f,
			Screen.width, Screen.width), aTexBackground);		
		
		// setup HUD matrix
		GUI.matrix = Matrix4x4.identity;
		float scalePixels = LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot(new Vector2(scalePixels, scalePixels), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		
		// draw HUD
		GUI.color = new Color(1.0f, 1.0f, 1.0f, mScreenFade);
		
		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();
		
		GUI.Label(new Rect(Screen.width / 2 - 225, Screen.height / 2 - 160, 450, 320), "");
		
		// Saved so the effect preview below plays only when this pass changed the effect volume.
		float prevEffectVolume = mGlobalDataScript.aEffectVolume;
		
		int x = Screen.width / 2 - 250;
		int y = Screen.height / 2 - 150;
		
		bool labelAEnter = LController.mButtonA.KeyTriggered();
		bool labelBEnter = LController.mButtonB.KeyTriggered();
		bool labelEscEnter = Input.GetKeyDown(KeyCode.Escape);
		
		if (mFadeMode != eFadeMode.kFadeOut)
		{
			long currentTime = System.DateTime.Now.Ticks;
			// Measures real time between passes, at 10,000,000 ticks per second. A gap over 1 s,
			// including the first pass when the stored ticks are 0, counts as 0 so the volume
			// cannot jump.
			float deltaTime = (float) ((currentTime - mLastUpdateTicks) / 10000000.0);
			if (deltaTime > 1.0f)
			{
				deltaTime = 0.0f;
			}
			mLastUpdateTicks = currentTime;
			
			// master
			float volume = Slider(x, y + 30, "Master Volume", mGlobalDataScript.aMasterVolume, 0.0f, 1.0f);
			if (mSelectMaster.IsSelected())
			{
				if (LController.mButtonPadLeft.KeyDown()) volume -= deltaTime * 1.5f;
				if (LController.mButtonPadRight.KeyDown()) volume += deltaTime * 1.5f;
				volume += LController.GetStickLeft().x * deltaTime * 1.5f;
			}
			volume = Mathf.Clamp01(volume);
			
			// music
			float musicVolume = Slider(x, y + 125, "Music Volume", mGlobalDataScript.aMusicVolume, 0.0f, 1.0f);
			if (mSelectMusic.IsSelected())
			{
				if (LController.mButtonPadLeft.KeyDown()) musicVolume -= deltaTime * 1.5f;
				if (LController.mButtonPadRight.KeyDown()) musicVolume += deltaTime * 1.5f;
				musicVolume += LController.GetStickLeft().x * deltaTime * 1.5f;
			}
			musicVolume = Mathf.Clamp01(musicVolume);
			
			// effects
			float effectVolume = Slider(x, y + 220, "Effect Volume", mGlobalDataScript.aEffectVolume, 0.0f, 1.0f);
			if (mSelectEffect.IsSelected())
			{
				if (LController.mButtonPadLeft.KeyDown()) effectVolume -= deltaTime * 1.5f;
				if (LController.mButtonPadRight.KeyDown()) effectVolume += deltaTime * 1.5f;
				effectVolume += LController.GetStickLeft().x * deltaTime * 1.5f;
			}
			effectVolume = Mathf.Clamp01(effectVolume);
			
			// countdown
			if (volume != mGlobalDataScript.aMasterVolume ||
				musicVolume != mGlobalDataScript.aMusicVolume ||
				effectVolume != mGlobalDataScript.aEffectVolume)
			{
				mCountdown = cCountdown;
			}
			
			// replace data
			mGlobalDataScript.aMasterVolume = volume;
			mGlobalDataScript.aMusicVolume = musicVolume;
			mGlobalDataScript.aEffectVolume = effectVolume;
		}
		else
		{
			// During a fade-out the sliders are only drawn, and their return values are dropped,
			// so no edits happen.
			Slider(x, y + 30, "Master Volume", mGlobalDataScript.aMasterVolume, 0.0f, 1.0f);
			Slider(x, y + 125, "Music Volume", mGlobalDataScript.aMusicVolume, 0.0f, 1.0f);
			Slider(x, y + 220, "Effect Volume", mGlobalDataScript.aEffectVolume, 0.0f, 1.0f);
		}
		
		mSelectMaster.SetGlobalFade(mScreenFade);
		mSelectMaster.Draw();
		mSelectMusic.SetGlobalFade(mScreenFade);
		mSelectMusic.Draw();
		mSelectEffect.SetGlobalFade(mScreenFade);
		mSelectEffect.Draw();
		
		mGUIButtonBack.SetGlobalFade(mScreenFade);
		mGUIButtonBack.Draw();
		// Leaves on a click, on A with Back selected, on B, or on Escape, each only while Back is
		// still clickable. It also leaves when the countdown has run out and no fade-out is
		// already running. Both ways lead to the Options scene.
		if (((mGUIButtonBack.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
			 (labelAEnter && mGUIButtonBack.IsSelected()) != false ||
		 labelBEnter ||
		 labelEscEnter) != false && mGUIButtonBack.GetClickableState() != false) ||
			(mCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut))
		{
			mTargetScene = eTargetScene.kOptions;
			mFadeMode = eFadeMode.kFadeOut;
			// Making Back unclickable stops the input branch from firing again while the screen
			// fades out.
			mGUIButtonBack.SetClickable(false);
			mSFXControlScript.PlayClickButton();
		}
		
		// hotkeys
		if (LController.mControllerConnected)
		{
			LGUILinker.eSelectionDirection sd = LGUILinker.eSelectionDirection.None;
			// The d-pad or the left stick gives a single Up or Down step for this pass.
			if (LController.mButtonPadUp.KeyTriggered() ||
				LController.mStickL0.MaxTriggered()) sd = LGUILinker.eSelectionDirection.Up;
			else if (LController.mButtonPadDown.KeyTriggered() ||
				LController.mStickL180.MaxTriggered()) sd = LGUILinker.eSelectionDirection.Down;
			
			// Only the widget that is currently selected moves the selection along its linkage.
			if (mSelectMaster.IsSelected())
			{			
				mSelectMaster.Traverse(sd);
			}
			else
			if (mSelectMusic.IsSelected())
			{			
				mSelectMusic.Traverse(sd);
			}
			else
			if (mSelectEffect.IsSelected())
			{
				mSelectEffect.Traverse(sd);
			}
			else
			if (mGUIButtonBack.IsSelected())
			{
				mGUIButtonBack.Traverse(sd);
			}
			// Navigation counts as activity and restarts the idle countdown.
			if (sd != LGUILinker.eSelectionDirection.None)
			{
				mCountdown = cCountdown;
			}
		}
		
		// Pushed on every pass, so volume changes are heard at once, even while the screen fades
		// out.
		mMusicControlScript.SetMusicVolume(mGlobalDataScript.aMusicVolume);
		mSFXControlScript.SetSFXVolume(mGlobalDataScript.aEffectVolume);
		
		if (prevEffectVolume != mGlobalDataScript.aEffectVolume)
		{
			// Plays the effect loop at the new volume only on passes where the effect volume
			// changed.
			mSFXControlScript.PlaySFXLoop(mGlobalDataScript.aEffectVolume);
		}
	}
	
	/// <summary>
	/// Draws the label box on the left and a 250-pixel slider 200 pixels to its right, and returns
	/// the slider's value.
	/// </summary>
	float Slider(int xPos, int yPos, string label, float value, float min, float max)
	{
		GUI.Box(new Rect(xPos, yPos + 6, 190, cCountdown), label, mGUIStyleTextRightCenter);
		return GUI.HorizontalSlider(new Rect(xPos + 200, yPos - 5, 250, 40), value, min, max);
	}
}
