/*
 * Runs the control-settings screen: four checkboxes and a slider are bound to fields of the shared
 * GlobalData component, and a back button leaves the screen. Start builds the widgets, seeds them
 * from GlobalData and links them for controller navigation. OnGUI draws everything, copies widget
 * values back into GlobalData each call, resets an idle countdown whenever input is seen, and
 * starts a fade-out when back is pressed or the countdown runs out. FixedUpdate advances
 * mScreenFade in the current fade direction and, once a fade-out reaches zero, saves the data and
 * loads the target scene a single time.
 */
using UnityEngine;

public class OptionsControlHUD : MonoBehaviour {

	/// <summary>
	/// Seconds without input before the screen returns to Options on its own.
	/// </summary>
	const float cCountdown = 30.0f;

	// Enums
	enum eFadeMode { kNone = 0, kFadeIn, kFadeOut };
	enum eTargetScene { kNone = 0, kOptions, kMenu };

	// References
	public GUISkin aMenuSkin;
	public Texture aTexBackground;
	public Texture aTexSeparator;
	public Texture aTexCheckboxOn;
	public Texture aTexCheckboxOff;
	public Texture aTexButtonSheetA;
	public Texture aTexButtonSheetB;
	public Texture aTexCursor;
	public Texture aTexCursorCircle;

	// Members
	private float mScreenFade;
	private eFadeMode mFadeMode;
	private eTargetScene mTargetScene;
	/// <summary>
	/// Decremented in FixedUpdate and reset to cCountdown by OnGUI on any detected change or
	/// navigation input; once it drops below zero, OnGUI starts the fade-out.
	/// </summary>
	private float mCountdown;
	/// <summary>
	/// DateTime ticks of the previous slider update; starting at 0 makes the first elapsed time
	/// huge, which OnGUI then discards.
	/// </summary>
	private long mLastUpdateTicks;
	/// <summary>
	/// Guards the save-and-load step in FixedUpdate so it runs once even though mScreenFade stays
	/// at 0 on later steps.
	/// </summary>
	private bool mLoadTriggered;
	private GUIStyle mGUIStyleTextRightCenter;
	private LNoise mNoise = new LNoise();
	private GlobalData mGlobalDataScript;
	private MenuSFXControl mSFXControlScript;
	private MenuMusicControl mMusicControlScript;
	private LGUITexture mGUITitle;
	private LGUICheckbox mNavigationCheckbox;
	private LGUICheckbox mLeftHandedCheckbox;
	private LGUICheckbox mRumbleCheckbox;
	private LGUICheckbox mControllerCheckbox;
	private LGUISelect mSelectControlScale;
	private LGUIButton mGUIButtonBack;

	//_____________________________________________________________________________
	public void Start ()
	{
		//----------------------------
		mScreenFade = 0.0f;
		mFadeMode = eFadeMode.kFadeIn;
		mTargetScene = eTargetScene.kNone;
		mCountdown = cCountdown;
		mLastUpdateTicks = 0l;
		mLoadTriggered = false;
		mGUIStyleTextRightCenter = aMenuSkin.FindStyle("textRightCenter");
		// All three components sit on one object named GlobalData; if no such object exists, Find
		// returns null and these lines throw.
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;

		//----------------------------
		mGUITitle = new LGUITexture(new Vector2(0.0f,-180.0f), new Vector2(256,50), aTexButtonSheetB, Defines.guiTitleControlSettingsCrd);

		//----------------------------
		mNavigationCheckbox = new LGUICheckbox(new Vector2(-40,-100), new Vector2(80,80), aTexCheckboxOn, aTexCheckboxOff);
		// Seeding the state from GlobalData makes the change check in OnGUI start out equal, so
		// the countdown is not reset on the first frame.
		mNavigationCheckbox.SetSoundCB(null, mSFXControlScript.PlayMenuNavigation);
		mNavigationCheckbox.SetState(mGlobalDataScript.aNavHelper);
		// The circular selection cursor is only given when a controller is connected, since
		// selection is only driven by the pad.
		if(LController.mControllerConnected) { mNavigationCheckbox.SetSelectTex(aTexCursorCircle); }

		//----------------------------
		mLeftHandedCheckbox = new LGUICheckbox(new Vector2(-40,0), new Vector2(80,80), aTexCheckboxOn, aTexCheckboxOff);
		mLeftHandedCheckbox.SetSoundCB(null, mSFXControlScript.PlayMenuNavigation);
		mLeftHandedCheckbox.SetState(mGlobalDataScript.aLeftHanded);
		if(LController.mControllerConnected) { mLeftHandedCheckbox.SetSelectTex(aTexCursorCircle); }

		//----------------------------
		mRumbleCheckbox = new LGUICheckbox(new Vector2(200,-100), new Vector2(80,80), aTexCheckboxOn, aTexCheckboxOff);
		mRumbleCheckbox.SetSoundCB(null, mSFXControlScript.PlayMenuNavigation);
		mRumbleCheckbox.SetState(mGlobalDataScript.aRumble);
		if(LController.mControllerConnected) { mRumbleCheckbox.SetSelectTex(aTexCursorCircle); }
		
		//----------------------------
		mControllerCheckbox = new LGUICheckbox(new Vector2(200,0), new Vector2(80,80), aTexCheckboxOn, aTexCheckboxOff);
		mControllerCheckbox.SetSoundCB(null, mSFXControlScript.PlayMenuNavigation);
		mControllerCheckbox.SetState(mGlobalDataScript.aController);
		if(LController.mControllerConnected) { mControllerCheckbox.SetSelectTex(aTexCursorCircle); }

		//----------------------------
		mSelectControlScale = new LGUISelect(new Vector2(44,102), new Vector2(264,66), aTexCursor, new Vector4(0.0f,0.25f,1.0f,0.5f));
		mSelectControlScale.SetSoundCB(mSFXControlScript.PlayMenuNavigation);

		//----------------------------
		mGUIButtonBack = new LGUIButton(new Vector2(0,180),  new Vector2(185,50),  aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonBackCrd);
		mGUIButtonBack.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonBack.SetSoundCB(null,null,null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonBack.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		mGUIButtonBack.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonBack.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		// With a controller the back button starts out selected, so pad navigation in OnGUI begins
		// from it.
		if(LController.mControllerConnected) { mGUIButtonBack.SetSelectTex(aTexCursor); mGUIButtonBack.SetSelectTexCoord(new Vector4(0.02f,0.535f,0.725f,0.715f)); mGUIButtonBack.Select(true); }

		//----------------------------
		mNavigationCheckbox.SetLinkage(null,mLeftHandedCheckbox,null,mRumbleCheckbox,null,null,null,null);
		mRumbleCheckbox.SetLinkage(null,mControllerCheckbox,mNavigationCheckbox,null,null,null,null,null);
		mLeftHandedCheckbox.SetLinkage(mNavigationCheckbox,mSelectControlScale,null,mControllerCheckbox,null,null,null,null);	
		mControllerCheckbox.SetLinkage(mRumbleCheckbox,mSelectControlScale,mLeftHandedCheckbox,null,null,null,null,null);
		mSelectControlScale.SetLinkage(mLeftHandedCheckbox,mGUIButtonBack,null,null,null,null,null,null);
		mGUIButtonBack.SetLinkage(mSelectControlScale,null,null,null,null,null,null,null);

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
			// At 2 per second a full fade takes 0.5 s; with a 0.02 s fixed step that is 25 steps
			// from 0 to 1.
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);
		}
		else if(mFadeMode == eFadeMode.kFadeOut)
		{
			// The test sees 0 only on the step after the Max clamp below reaches it, so the load
			// fires one fixed step after the screen is fully dark.
			if(mScreenFade == 0.0f && mLoadTriggered == false)
			{
				mLoadTriggered = true;

				// The counter is increased and everything is saved before the scene change, so
				// settings edited here persist.
				mGlobalDataScript.aOptionsControlCalls++;
				mGlobalDataScript.SaveData();

				// With kNone no scene is loaded and the screen stays dark.
				switch(mTargetScene)
				{
				case eTargetScene.kMenu: Application.LoadLevel("MainMenu"); break;
				case eTargetScene.kOptions: Application.LoadLevel("Options"); break;
				}
			}

			mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f);
		}

		//----------------------------
        AudioListener.volume = mGlobalDataScript.aMasterVolume;

		//----------------------------
		mCountdown -= Time.fixedDeltaTime;
	}

	public void OnGUI ()
	{
		//----------------------------
		GUI.skin = aMenuSkin;

		//----------------------------
		Color tColor = Color.white;
		// Time-driven noise scaled by 0.05 and added to 1 gives a slight flicker in brightness,
		// while alpha follows the fade.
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
		// A width-by-width square shifted up by half the surplus is centred on a landscape screen;
		// the matrix is then reset so the widgets are not rotated.
		GUI.DrawTexture(new Rect(0,-(Screen.width-Screen.height) * 0.5f,Screen.width,Screen.width), aTexBackground);
		GUI.matrix = Matrix4x4.identity;

		//----------------------------
		float tHUDScale = LAUX.GetHUDScale(480);
		// From here on, positions are given relative to the screen centre and scaled around it.
		GUIUtility.ScaleAroundPivot(new Vector2(tHUDScale,tHUDScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUI.color = new Color(1.0f,1.0f,1.0f, mScreenFade);

		//----------------------------
		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();

		//----------------------------
		GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 150, 500, 300), string.Empty);
		int tCX = Screen.width / 2;
		int tCY = Screen.height / 2;


		//--------------------------------------------------------------
		//----------------------------
		mNavigationCheckbox.SetGlobalFade(mScreenFade);
		mNavigationCheckbox.Draw();
		bool tToggleState = mNavigationCheckbox.GetState();
		// Comparing with the stored value before overwriting it is how a click is detected;
		// swapping these lines would hide every change.
		if( tToggleState != mGlobalDataScript.aNavHelper) { mCountdown = cCountdown; } // indicator for user input
		mGlobalDataScript.aNavHelper = tToggleState;

		GUI.Box(new Rect(tCX - 290, tCY - 140, 200, 80), "Navigation Support", mGUIStyleTextRightCenter);


		//----------------------------
		mLeftHandedCheckbox.SetGlobalFade(mScreenFade);
		mLeftHandedCheckbox.Draw();
		tToggleState = mLeftHandedCheckbox.GetState();
		if( tToggleState != mGlobalDataScript.aLeftHanded) { mCountdown = cCountdown; } // indicator for user input
		mGlobalDataScript.aLeftHanded = tToggleState;

		GUI.Box(new Rect(tCX - 290, tCY - 40, 200, 80), "Left Handed", mGUIStyleTextRightCenter);


		//----------------------------
		mRumbleCheckbox.SetGlobalFade(mScreenFade);
		mRumbleCheckbox.Draw();
		tToggleState = mRumbleCheckbox.GetState();
		if( tToggleState != mGlobalDataScript.aRumble) { mCountdown = cCountdown; } // indicator for user input

		GUI.Box(new Rect(tCX - 50, tCY - 140, 200, 80), "Enable Rumble", mGUIStyleTextRightCenter);
		// Vibrates only on an off-to-on change, which again depends on reading aRumble before it
		// is assigned below.
		if(mGlobalDataScript.aRumble == false && tToggleState == true) { LVibrate.VibrateSequence(Defines.vibrateEnable, -1); }
		mGlobalDataScript.aRumble = tToggleState;


		//----------------------------
		mControllerCheckbox.SetGlobalFade(mScreenFade);
		mControllerCheckbox.Draw();
		tToggleState = mControllerCheckbox.GetState();
		if( tToggleState != mGlobalDataScript.aController) { mCountdown = cCountdown; } // indicator for user input

		GUI.Box(new Rect(tCX - 50, tCY - 40, 200, 80), "Enable Controller", mGUIStyleTextRightCenter);
		mGlobalDataScript.aController = tToggleState;

		//----------------------------
		if(mFadeMode != eFadeMode.kFadeOut)
		{
			//--------
			long tCurrentTicks = System.DateTime.Now.Ticks;
			// Ticks are 100 ns, so dividing by 10,000,000 gives seconds. Gaps over 1 s (first
			// call, pauses) count as 0. Since OnGUI runs several times per frame, later calls see
			// nearly zero elapsed time.
			float tTicksElapsed = (float)((double)(tCurrentTicks - mLastUpdateTicks) / (double)10000000);
			if(tTicksElapsed > 1.0f) { tTicksElapsed = 0.0f; }
			mLastUpdateTicks = tCurrentTicks;

			//--------
			float tControlScale = Slider(Screen.width / 2 - 280, Screen.height / 2 + 80, "Control Scale", mGlobalDataScript.aControlScale, 0.5f, 1f);
			if(mSelectControlScale.IsSelected() == true)
			{
				// Holding a pad direction moves the scale by one unit per second: going from 0.5
				// to 1.0 takes half a second.
				if(LController.mButtonPadLeft.KeyDown()) { tControlScale -= tTicksElapsed; }
				if(LController.mButtonPadRight.KeyDown()) { tControlScale += tTicksElapsed; }
				tControlScale += LController.GetStickLeft().x * tTicksElapsed;
			}
			// The clamp keeps pad and stick changes within the same 0.5 to 1 range the slider
			// uses.
			tControlScale = Mathf.Clamp(tControlScale, 0.5f, 1.0f);

			if(tControlScale != mGlobalDataScript.aControlScale) { mCountdown = cCountdown; } // indicator for user input
			mGlobalDataScript.aControlScale = tControlScale;
		}
		else
		{
			// During fade-out the slider is still drawn so it fades with the rest, but its result
			// is discarded and the scale stays fixed.
			Slider(Screen.width / 2 - 280, Screen.height / 2 + 80, "Control Scale", mGlobalDataScript.aControlScale, 0.5f, 1f);
		}

		mSelectControlScale.SetGlobalFade(mScreenFade);
		mSelectControlScale.Draw();


		//--------------------------------------------------------------
		//----------------------------
		bool tLoadTriggered = false;
		// Each input is read once so every check below sees the same values within this call.
		bool tButtonA = LController.mButtonA.KeyTriggered();
		bool tButtonB = LController.mButtonB.KeyTriggered();
		bool tButtonEsc = Input.GetKeyDown(KeyCode.Escape);

		// A toggles whichever checkbox is selected; after the back action, clickable turns false
		// and further toggles are ignored.
		if(tButtonA == true && mNavigationCheckbox.IsSelected() && mNavigationCheckbox.GetClickableState()) { mNavigationCheckbox.ToggleState(); mSFXControlScript.PlayClickButton(); }
		if(tButtonA == true && mRumbleCheckbox.IsSelected() && mRumbleCheckbox.GetClickableState()) { mRumbleCheckbox.ToggleState(); mSFXControlScript.PlayClickButton(); }
		if(tButtonA == true && mControllerCheckbox.IsSelected() && mControllerCheckbox.GetClickableState()) { mControllerCheckbox.ToggleState(); mSFXControlScript.PlayClickButton(); }
		if(tButtonA == true && mLeftHandedCheckbox.IsSelected() && mLeftHandedCheckbox.GetClickableState()) { mLeftHandedCheckbox.ToggleState(); mSFXControlScript.PlayClickButton(); }

		//----------------------------
		mGUIButtonBack.SetGlobalFade(mScreenFade);
		mGUIButtonBack.Draw();
		// Since && binds tighter than ||, the clickable check applies only to the button, A, B and
		// Escape inputs; the timeout branch needs only that no fade-out is running. Both routes
		// lead to the Options scene.
		if( (mGUIButtonBack.GetClickState() == LGUIButton.eClickState.kClickTriggered || (tButtonA == true && mGUIButtonBack.IsSelected()) || tButtonB == true || tButtonEsc == true) && mGUIButtonBack.GetClickableState() == true ||
			(mCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut)
		) { mTargetScene = eTargetScene.kOptions; mFadeMode = eFadeMode.kFadeOut; tLoadTriggered = true; mSFXControlScript.PlayClickButton(); }

		//--------------------------------------------------------------
		//----------------------------
		if(LController.mControllerConnected)
		{
			//----------------------------
			LGUILinker.eSelectionDirection tInput = LGUILinker.eSelectionDirection.None;

			// Only one direction is taken per call, in the order up, down, left, right.
			if(		LController.mButtonPadUp.KeyTriggered() == true || LController.mStickL0.MaxTriggered() == true) { tInput = LGUILinker.eSelectionDirection.Up; }
			else if(LController.mButtonPadDown.KeyTriggered() == true || LController.mStickL180.MaxTriggered() == true) { tInput = LGUILinker.eSelectionDirection.Down; }
			else if(LController.mButtonPadLeft.KeyTriggered() == true || LController.mStickL270.MaxTriggered() == true) { tInput = LGUILinker.eSelectionDirection.Left; }
			else if(LController.mButtonPadRight.KeyTriggered() == true || LController.mStickL90.MaxTriggered() == true) { tInput = LGUILinker.eSelectionDirection.Right; }

			// The direction goes only to the widget that currently holds the selection.
			if(mNavigationCheckbox.IsSelected() == true) { mNavigationCheckbox.Traverse(tInput); }
			else if(mRumbleCheckbox.IsSelected() == true) { mRumbleCheckbox.Traverse(tInput); }
			else if(mControllerCheckbox.IsSelected() == true) { mControllerCheckbox.Traverse(tInput); }
			else if(mLeftHandedCheckbox.IsSelected() == true) { mLeftHandedCheckbox.Traverse(tInput); }
			else if(mSelectControlScale.IsSelected() == true) { mSelectControlScale.Traverse(tInput); }
			else if(mGUIButtonBack.IsSelected() == true) { mGUIButtonBack.Traverse(tInput); }

			// Any direction input resets the countdown, even when the selected widget has no
			// neighbour that way.
			if(tInput != LGUILinker.eSelectionDirection.None) { mCountdown = cCountdown; } // indicator for user input
		}

		//--------------------------------------------------------------
		//----------------------------
		if(tLoadTriggered == true)
		{
			// Locks out further clicks once the back action has fired; the slider is left out
			// because its input branch is already skipped during fade-out.
			mNavigationCheckbox.SetClickable(false);
			mLeftHandedCheckbox.SetClickable(false);
			mRumbleCheckbox.SetClickable(false);
			mControllerCheckbox.SetClickable(false);
			mGUIButtonBack.SetClickable(false);
		}
	}

	//_____________________________________________________________________________
	float Slider(int xPos, int yPos, string label, float value, float min, float max)
	{
		// Draws the label in a box to the left and the slider 200 px to its right, returning the
		// possibly dragged value within min and max.
		GUI.Box(new Rect(xPos, yPos + 6, 190, cCountdown), label, mGUIStyleTextRightCenter);
		return GUI.HorizontalSlider(new Rect(xPos + 200, yPos - 5, 250, 40), value, min, max);
	}
}
