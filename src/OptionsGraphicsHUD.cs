using UnityEngine;

public class OptionsGraphicsHUD : MonoBehaviour {

	// Enums
	enum eFadeMode { kNone = 0, kFadeIn, kFadeOut };

	// References
	public GUISkin aMenuSkin;
	public Texture aTexBackground;
	public Texture aTexCheckboxOn;
	public Texture aTexCheckboxOff;
	public Texture aTexButtonSheetA;
	public Texture aTexButtonSheetB;
	public Texture aTexCursor;
	public Texture aTexCursorCircle;

	// Members
	private float mScreenFade;
	private eFadeMode mFadeMode;
	private long mLastUpdateTicks;
	private bool mLoadTriggered;
	private GUIStyle mGUIStyleTextRightCenter;
	private LNoise mNoise = new LNoise();
	private GlobalData mGlobalDataScript;
	private MenuSFXControl mSFXControlScript;
	private MenuMusicControl mMusicControlScript;
	private LGUITexture mGUITitle;
	private LGUICheckbox mBloomCheckbox;
	private LGUISelect mSelectBrightness;
	private LGUIButton mGUIButtonBack;

	//_____________________________________________________________________________
	public void Start ()
	{
		//----------------------------
		mScreenFade = 0.0f;
		mFadeMode = eFadeMode.kFadeIn;
		mLastUpdateTicks = 0;
		mLoadTriggered = false;
		mGUIStyleTextRightCenter = aMenuSkin.FindStyle("textRightCenter");
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;

		//----------------------------
		mGUITitle = new LGUITexture(new Vector2(0.0f,-180.0f), new Vector2(256,50), aTexButtonSheetB, Defines.guiTitleGraphicsSettingsCrd);

		//----------------------------
		mBloomCheckbox = new LGUICheckbox(new Vector2(60,-60), new Vector2(80,80), aTexCheckboxOn, aTexCheckboxOff);
		mBloomCheckbox.SetSoundCB(null, mSFXControlScript.PlayMenuNavigation);
		mBloomCheckbox.SetState(mGlobalDataScript.aPostBloom);
		if(LController.mControllerConnected) { mBloomCheckbox.SetSelectTex(aTexCursorCircle); }

		//----------------------------
		mSelectBrightness = new LGUISelect(new Vector2(44,62), new Vector2(264,66), aTexCursor, new Vector4(0.0f,0.25f,1.0f,0.5f));
		mSelectBrightness.SetSoundCB(mSFXControlScript.PlayMenuNavigation);

		//----------------------------
		mGUIButtonBack = new LGUIButton(new Vector2(0,180),  new Vector2(185,50),  aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonBackCrd);
		mGUIButtonBack.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonBack.SetSoundCB(null,null,null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonBack.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		mGUIButtonBack.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonBack.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		// With a gamepad, Back starts selected so navigation has a starting point.
		if(LController.mControllerConnected) { mGUIButtonBack.SetSelectTex(aTexCursor); mGUIButtonBack.SetSelectTexCoord(new Vector4(0.02f,0.535f,0.725f,0.715f)); mGUIButtonBack.Select(true); }

		//----------------------------
		mBloomCheckbox.SetLinkage(null,mSelectBrightness,null,null,null,null,null,null);
		mSelectBrightness.SetLinkage(mBloomCheckbox,mGUIButtonBack,null,null,null,null,null,null);
		mGUIButtonBack.SetLinkage(mSelectBrightness,null,null,null,null,null,null,null);

		//----------------------------
		LController.SetReleaseLock();
		mMusicControlScript.PlayMainTune();
		mSFXControlScript.PlayMenuFadeIn();
	}

	//_____________________________________________________________________________
	public void FixedUpdate ()
	{
		//----------------------------
		if(mFadeMode == eFadeMode.kFadeIn)
		{
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);
		}
		else if(mFadeMode == eFadeMode.kFadeOut)
		{
			// Counted, saved and loaded once, on the first fixed step after the fade reaches zero;
			// the settings made here are saved only now.
			if(mScreenFade == 0.0f && mLoadTriggered == false)
			{
				mLoadTriggered = true;

				mGlobalDataScript.aOptionsGraphicsCalls++;
				mGlobalDataScript.SaveData();

				Application.LoadLevel("Options");
			}

			mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f);
		}

		//----------------------------
		AudioListener.volume = mGlobalDataScript.aMasterVolume;
	}

	public void OnGUI ()
	{
		//----------------------------
		GUI.skin = aMenuSkin;

		//----------------------------
		Color tColor = Color.white;
		float tInterpol = (mNoise.Interpolation(Time.time * 54.3f, LNoise.eInterpolation.kSmooth) * 0.05f) + 1.0f;
		tColor.r = tColor.r * tInterpol;
		tColor.g = tColor.g * tInterpol;
		tColor.b = tColor.b * tInterpol;
		tColor.a = mScreenFade;
		GUI.color = tColor;

		//----------------------------
		float tAngleScale = LAUX.Remap(Mathf.Sin(Time.time * 0.1f), -1.0f, 1.0f, 1.3f, 1.4f);
		GUIUtility.ScaleAroundPivot(new Vector2(tAngleScale,tAngleScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUIUtility.RotateAroundPivot(Time.time, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUI.DrawTexture(new Rect(0,-(Screen.width-Screen.height) * 0.5f,Screen.width,Screen.width), aTexBackground);
		GUI.matrix = Matrix4x4.identity;

		//----------------------------
		float tHUDScale = LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot(new Vector2(tHUDScale,tHUDScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUI.color = new Color(1.0f,1.0f,1.0f, mScreenFade);

		//----------------------------
		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();

		//----------------------------
		GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 150, 500, 300), string.Empty);
		int tCX = Screen.width / 2;
		int tCY = Screen.height / 2;

		//----------------------------
		mBloomCheckbox.SetGlobalFade(mScreenFade);
		mBloomCheckbox.Draw();
		mGlobalDataScript.aPostBloom = mBloomCheckbox.GetState();

		GUI.Box(new Rect(tCX - 190, tCY - 100, 200, 80), "Bloom", mGUIStyleTextRightCenter);

		//----------------------------
		// The brightness runs from 0.5 to 2.5, the range that GameCam remaps; it is frozen while
		// fading out.
		float tBrightness = Slider(tCX - 280, tCY + 40, "Brightness", mGlobalDataScript.aPostBrightness, 0.5f, 2.5f);
		if(mFadeMode != eFadeMode.kFadeOut)
		{
			long tCurrentTicks = System.DateTime.Now.Ticks;
			// Ticks are 100 ns units; any pause over 1 s counts as 0, so the pad never jumps the
			// slider.
			float tTicksElapsed = (float)((double)(tCurrentTicks - mLastUpdateTicks) / (double)10000000);
			if(tTicksElapsed > 1.0f) { tTicksElapsed = 0.0f; }
			mLastUpdateTicks = tCurrentTicks;

			if(mSelectBrightness.IsSelected() == true)
			{
				// Held left or right moves the value by two units per second, the whole range in
				// one second.
				if(LController.mButtonPadLeft.KeyDown()) { tBrightness -= tTicksElapsed * 2.0f; }
				if(LController.mButtonPadRight.KeyDown()) { tBrightness += tTicksElapsed * 2.0f; }
				tBrightness += LController.GetStickLeft().x * tTicksElapsed * 2.0f;
			}
			mGlobalDataScript.aPostBrightness = Mathf.Clamp(tBrightness, 0.5f, 2.5f);
		}

		mSelectBrightness.SetGlobalFade(mScreenFade);
		mSelectBrightness.Draw();

		//----------------------------
		bool tButtonA = LController.mButtonA.KeyTriggered();
		bool tButtonB = LController.mButtonB.KeyTriggered();
		bool tButtonEsc = Input.GetKeyDown(KeyCode.Escape);

		if(tButtonA == true && mBloomCheckbox.IsSelected() && mBloomCheckbox.GetClickableState()) { mBloomCheckbox.ToggleState(); mSFXControlScript.PlayClickButton(); }

		//----------------------------
		mGUIButtonBack.SetGlobalFade(mScreenFade);
		mGUIButtonBack.Draw();
		if( (mGUIButtonBack.GetClickState() == LGUIButton.eClickState.kClickTriggered || (tButtonA == true && mGUIButtonBack.IsSelected()) || tButtonB == true || tButtonEsc == true) && mGUIButtonBack.GetClickableState() == true )
		{
			mFadeMode = eFadeMode.kFadeOut;
			mSFXControlScript.PlayClickButton();
			// Locking the widgets stops further clicks while fading out.
			mBloomCheckbox.SetClickable(false);
			mGUIButtonBack.SetClickable(false);
		}

		//----------------------------
		if(LController.mControllerConnected)
		{
			LGUILinker.eSelectionDirection tInput = LGUILinker.eSelectionDirection.None;
			if(		LController.mButtonPadUp.KeyTriggered() == true || LController.mStickL0.MaxTriggered() == true) { tInput = LGUILinker.eSelectionDirection.Up; }
			else if(LController.mButtonPadDown.KeyTriggered() == true || LController.mStickL180.MaxTriggered() == true) { tInput = LGUILinker.eSelectionDirection.Down; }

			if(mBloomCheckbox.IsSelected() == true) { mBloomCheckbox.Traverse(tInput); }
			else if(mSelectBrightness.IsSelected() == true) { mSelectBrightness.Traverse(tInput); }
			else if(mGUIButtonBack.IsSelected() == true) { mGUIButtonBack.Traverse(tInput); }
		}
	}

	//_____________________________________________________________________________
	float Slider(int xPos, int yPos, string label, float value, float min, float max)
	{
		GUI.Box(new Rect(xPos, yPos + 6, 190, 30), label, mGUIStyleTextRightCenter);
		return GUI.HorizontalSlider(new Rect(xPos + 200, yPos - 5, 250, 40), value, min, max);
	}
}
