/*
 * Runs the mission briefing screen. Start looks up the briefing text and objectives for the level
 * ID held by the shared GlobalData object, and builds two buttons linked to each other for
 * controller navigation. FixedUpdate advances the screen fade and an idle countdown. OnGUI draws
 * the background, the scrollable briefing, up to four objectives and the buttons, and turns
 * clicks, controller input or an expired countdown into a fade-out toward a chosen target scene.
 * Once the fade reaches zero, FixedUpdate saves the global data once and loads either the missions
 * scene or the level loader.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BriefingHUD : MonoBehaviour
{
	/// <summary>
	/// Idle seconds before the screen falls back to the missions scene; scrolling or selection
	/// traversal resets the countdown to this value.
	/// </summary>
	private const float cCountdown = 60.0f;

	public GUISkin aMenuSkin;
	public Texture aTexBackground;
	public Texture aTexButtonSheet;
	public Texture aTexCursor;
	private float mScreenFade;
	private eFadeMode mFadeMode;
	private eTargetScene mTargetScene;
	/// <summary>
	/// Without this flag, the save and scene load would repeat on every step, because mScreenFade
	/// stays clamped at zero.
	/// </summary>
	private bool mLoadTriggered;
	private float mCountdown;
	/// <summary>
	/// Holds the DateTime ticks of the previous OnGUI call. It starts at 0, so the first delta
	/// exceeds one second and is zeroed.
	/// </summary>
	private Int64 mLastUpdateTicks;
	private Vector2 mDescriptionScrollPos;
	private List<LevelData.cObjective> mObjectives;
	/// <summary>
	/// DrawObjective indexes this list by (int)objective.goal, so its order must follow
	/// mLevelData.iconList.
	/// </summary>
	private List<Texture2D> mTexIcons = new List<Texture2D>();
	private LevelData mLevelData = new LevelData();
	private GUIStyle mTextSmallerLeftCenter;
	private LNoise mNoise = new LNoise();
	private GlobalData mGlobalDataScript;
	private MenuSFXControl mSFXControlScript;
	private MenuMusicControl mMusicControlScript;
	private LGUITexture mGUITitle;
	private LGUIButton mGUIButtonStart;
	private LGUIButton mGUIButtonMissions;
	private TextParser mTextParser;
	private String mBriefing;

	void Start()
	{
		mScreenFade = 0.0f;
		mFadeMode = eFadeMode.kFadeIn;
		mTargetScene = eTargetScene.kNone;
		mCountdown = cCountdown;
		mLastUpdateTicks = 0;
		mTextSmallerLeftCenter = aMenuSkin.FindStyle("textSmallerLeftCenter");

		GameObject globalData = GameObject.Find("GlobalData") as GameObject;
		mGlobalDataScript = globalData.GetComponent("GlobalData") as GlobalData;
		mSFXControlScript = globalData.GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript = globalData.GetComponent("MenuMusicControl") as MenuMusicControl;

		// Read briefing
		mTextParser = new TextParser("Text/Missions");
		// Level IDs are zero based, so aLevelID 0 looks up the key "L1.BRIEF.EN".
		mBriefing = mTextParser.FindText("L" + (mGlobalDataScript.aLevelID + 1).ToString() + ".BRIEF.EN");
		string resFolder = "Icons/";
		foreach(string iconName in mLevelData.iconList)
		{
			// A failed load still adds null, which keeps indices aligned with iconList;
			// DrawObjective skips null icons.
			Texture2D tex2d_res = Resources.Load(resFolder + iconName) as Texture2D;
			mTexIcons.Add(tex2d_res);
		}
		// Read objectives
		mObjectives = mLevelData.GetObjectives(mGlobalDataScript.aLevelID, null);
		// Prepare GUI
		mGUITitle = new LGUITexture(new Vector2(0, -200), new Vector2(256.0f, 50.0f), aTexButtonSheet, Defines.guiTitleMissionBriefingCrd);
		mGUIButtonStart = new LGUIButton(new Vector2(-100.0f, 200.0f), new Vector2(185.0f, 50.0f), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonStartCrd);
		mGUIButtonStart.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonStart.SetSoundCB(null, null, null, new LGUILinker.SoundCB(mSFXControlScript.PlayMenuNavigation));
		mGUIButtonStart.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		mGUIButtonStart.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonStart.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		// With a controller, Start is preselected so that button A acts on it at once; the
		// Missions button only gets the cursor texture.
		if(LController.mControllerConnected)
		{
			mGUIButtonStart.SetSelectTex(aTexCursor);
			mGUIButtonStart.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
			mGUIButtonStart.Select(true);
		}
		mGUIButtonMissions = new LGUIButton(new Vector2(100.0f, 200.0f), new Vector2(185.0f, 50.0f), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonMissionsCrd);
		mGUIButtonMissions.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonMissions.SetSoundCB(null, null, null, new LGUILinker.SoundCB(mSFXControlScript.PlayMenuNavigation));
		mGUIButtonMissions.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		mGUIButtonMissions.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonMissions.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		if(LController.mControllerConnected)
		{
			mGUIButtonMissions.SetSelectTex(aTexCursor);
			mGUIButtonMissions.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
		}
		// Each button names the other as a neighbour, so Traverse in OnGUI can move the selection
		// back and forth between them.
		mGUIButtonStart.SetLinkage(null, null, null, mGUIButtonMissions, null, null, null, null);
		mGUIButtonMissions.SetLinkage(null, null, mGUIButtonStart, null, null, null, null, null);
		LController.SetReleaseLock();
		mMusicControlScript.PlayMainTune();

		// Play sound
		mSFXControlScript.PlayMenuFadeIn();
	}

	void FixedUpdate()
	{
		// Fading
		if(mFadeMode == eFadeMode.kFadeIn)
		{
			// At a rate of 2 per second, a full fade from 0 to 1 takes half a second.
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);	// Fade in
		}
		else if (mFadeMode == eFadeMode.kFadeOut)
		{
			// Switch scenes
			if(mScreenFade == 0.0f && !mLoadTriggered)
			{
				// The zero check comes before the decrement, so the load fires on the step after
				// the fade first reaches 0.
				mLoadTriggered = true;
				// The counter is saved before the scene switch.
				mGlobalDataScript.aBriefingCalls++;
				mGlobalDataScript.SaveData();

				switch (mTargetScene)
				{
				case eTargetScene.kMissions:
					Application.LoadLevel("Missions");
				break;

				case eTargetScene.kLevel:
					mMusicControlScript.StopMainTune();
					Application.LoadLevel("LoadLevel");
				break;
				}
			}
			mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f);	// Fade out
			// Only the level target fades audio with the screen; the missions target keeps the
			// volume last set.
			if(mTargetScene == eTargetScene.kLevel)
				AudioListener.volume = mGlobalDataScript.aMasterVolume * mScreenFade;
		}

		// Sound fading when not scene fading
		if(mFadeMode != eFadeMode.kFadeOut)
			AudioListener.volume = mGlobalDataScript.aMasterVolume;

		// Countdown
		mCountdown -= Time.fixedDeltaTime;
	}

	private enum eFadeMode
	{
		kNone,
		/// <summary>
		/// Start sets kFadeIn. OnGUI switches to kFadeOut once a target scene is picked, and
		/// nothing in this class switches back.
		/// </summary>
		kFadeIn,
		kFadeOut
	}

	private enum eTargetScene
	{
		kNone,
		kMissions,
		kLevel
	}

	void OnGUI()
	{
		GUI.skin = aMenuSkin;

		// Background color
		Color backgroundColor = Color.white;
		// Interference (screen sharpness)
		float texOffsetScale = mNoise.Interpolation(Time.time * 54.3f, LNoise.eInterpolation.kSmooth) * 0.03f + 0.5f;
		// A noise value times 0.03 plus 0.5 gives the background about half brightness with a
		// slight flicker.
		backgroundColor.r *= texOffsetScale;
		backgroundColor.g *= texOffsetScale;
		backgroundColor.b *= texOffsetScale;
		// Alpha follows mScreenFade, so the background fades in and out with the screen.
		backgroundColor.a = mScreenFade;
		GUI.color = backgroundColor;
		// Draw background
		float backScale = LAUX.Remap(Mathf.Sin(Time.time * 0.1f), -1.0f, 1.0f, 1.3f, 1.4f);
		// The background scale swings between 1.3 and 1.4 over a sine period of about 63 seconds
		// (2π / 0.1). The background also rotates Time.time degrees about the screen centre.
		GUIUtility.ScaleAroundPivot(new Vector2(backScale, backScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUIUtility.RotateAroundPivot(Time.time, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		// Draws a square of side Screen.width, raised by half the width–height difference to
		// centre it vertically; on an 800x600 screen, y is -100.
		GUI.DrawTexture(new Rect(0, -(Screen.width - Screen.height) * 0.5f, Screen.width, Screen.width), aTexBackground);
		// Resets the matrix so the background transforms do not carry over into the HUD.
		GUI.matrix = Matrix4x4.identity;

  		// Position and scale scheme
		float hudScale = LAUX.GetHUDScale(480);
		// Everything after this is scaled around the screen centre, so positions are given as
		// offsets from the screen's half width and half height.
		GUIUtility.ScaleAroundPivot(new Vector2(hudScale, hudScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUI.color = new Color(1, 1, 1, mScreenFade);

		// Title
		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();

		// GUI Stuff
		float missionsVOffset = 4;
		// Fewer objectives leave more room for the briefing: 0 objectives add 92, one or two add
		// 48 (one row), and three or four add 4. The objective rows shift down by the same amount.
		if(mObjectives.Count == 0)
			missionsVOffset = 92;
		else if(mObjectives.Count <= 2)
			missionsVOffset = 48;
		GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 170, 600, 250 + missionsVOffset), "");

		// Measures the briefing at the 540-wide content width, giving the scroll view its
		// scrollable height.
		int descrHeight = (int)GUI.skin.box.CalcHeight(new GUIContent(mBriefing), 540);
		Vector2 scrollPos = GUI.BeginScrollView(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 165, 600, 240 + missionsVOffset), mDescriptionScrollPos, new Rect(0, 0, 540, descrHeight));
		// A new position reported by the scroll view restarts the idle countdown.
		if(scrollPos != mDescriptionScrollPos)
			mCountdown = cCountdown;
		mDescriptionScrollPos = scrollPos;
		GUI.Box(new Rect(0, 0, 540, descrHeight + missionsVOffset), mBriefing);
		GUI.EndScrollView();

		// Time
		Int64 currTicks = DateTime.Now.Ticks;
		// A tick is 100 ns, so there are 10,000,000 ticks per second. Gaps over one second become
		// 0 so that scrolling does not jump.
		float deltaSeconds = (float)((currTicks - mLastUpdateTicks) / 10000000.0f);
		if(deltaSeconds > 1.0f)
			deltaSeconds = 0.0f;
		// Controller handling
		if(LController.mButtonPadUp.KeyDown())
			mDescriptionScrollPos.y-= deltaSeconds * 400.0f;
		if(LController.mButtonPadDown.KeyDown())
			mDescriptionScrollPos.y+= deltaSeconds * 400.0f;
		// Scrolling runs at 400 units per second; subtracting the stick's y makes a positive y
		// move the view up, like the up pad.
		mDescriptionScrollPos.y-= LController.GetStickLeft().y * deltaSeconds * 400.0f;	// Scroll speed
		mLastUpdateTicks = currTicks;

		// Missions
		if(mObjectives.Count > 0)
			DrawObjective(Screen.width / 2 - 300, Screen.height / 2 + 82 + missionsVOffset, 299, mObjectives[0]);
		// Only the first four objectives are shown, in a two-by-two grid: columns 299 wide at x
		// offsets -300 and +1, and rows at y offsets +82 and +126.
		if(mObjectives.Count > 1)
			DrawObjective(Screen.width / 2 + 1, Screen.height / 2 + 82 + missionsVOffset, 299, mObjectives[1]);
		if(mObjectives.Count > 2)
			DrawObjective(Screen.width / 2 - 300, Screen.height / 2 + 126 + missionsVOffset, 299, mObjectives[2]);
		if(mObjectives.Count > 3)
			DrawObjective(Screen.width / 2 + 1, Screen.height / 2 + 126 + missionsVOffset, 299, mObjectives[3]);

		// Buttons
		bool buttonsClicked = false;
		// Input checks
		bool actionTriggered = LController.mButtonA.KeyTriggered();
		// Escape or button B acts like the Missions button.
		bool backTriggered = LController.mButtonB.KeyTriggered() || Input.GetKeyDown(KeyCode.Escape);
		// Start button
		mGUIButtonStart.SetGlobalFade(mScreenFade);
		mGUIButtonStart.Draw();
		// GetClickableState blocks a second trigger once either choice has made both buttons
		// unclickable.
		if(mGUIButtonStart.GetClickState() == LGUIButton.eClickState.kClickTriggered || (actionTriggered && mGUIButtonStart.IsSelected()))
		{
			if(mGUIButtonStart.GetClickableState())
			{
				mTargetScene = eTargetScene.kLevel;
				mFadeMode = eFadeMode.kFadeOut;
				buttonsClicked = true;
				mSFXControlScript.PlayClickButton();
			}
		}

		// Missions button
		mGUIButtonMissions.SetGlobalFade(mScreenFade);
		mGUIButtonMissions.Draw();
		// The countdown path ignores clickability but only fires before a fade-out. This check
		// runs after the Start check in the same call, so if both fire at once the missions target
		// wins.
		if(((mGUIButtonMissions.GetClickState() == LGUIButton.eClickState.kClickTriggered || (actionTriggered && mGUIButtonMissions.IsSelected()) || backTriggered) && mGUIButtonMissions.GetClickableState()) || (mCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut))
		{
			mTargetScene = eTargetScene.kMissions;
			mFadeMode = eFadeMode.kFadeOut;
			buttonsClicked = true;
			mSFXControlScript.PlayClickButton();
		}

		// Freezing both buttons stops later input from changing the target during the fade.
		if(buttonsClicked)
		{
			mGUIButtonStart.SetClickable(false);
			mGUIButtonMissions.SetClickable(false);
		}

		// Selection traversal
		if(LController.mControllerConnected)
		{
			LGUILinker.eSelectionDirection traverseDirDir = LGUILinker.eSelectionDirection.None;

			// Left comes from the pad or the stick's 270 direction, and right from the pad or the
			// stick's 90 direction.
			if(LController.mButtonPadLeft.KeyTriggered() || LController.mStickL270.MaxTriggered()) { traverseDirDir = LGUILinker.eSelectionDirection.Left; }
			else if(LController.mButtonPadRight.KeyTriggered() || LController.mStickL90.MaxTriggered()) { traverseDirDir = LGUILinker.eSelectionDirection.Right; }

			if(mGUIButtonStart.IsSelected()) { mGUIButtonStart.Traverse(traverseDirDir); }
			else if(mGUIButtonMissions.IsSelected()) { mGUIButtonMissions.Traverse(traverseDirDir); }

			// Restart countdown
			if(traverseDirDir != 0)
				mCountdown = cCountdown;
		}
	}

	public void DrawObjective(float posX, float posY, float width, LevelData.cObjective objective)
	{
		// A kNone goal draws nothing. Otherwise it draws a 42-high panel with a 32x32 icon and
		// text; iconList needs an entry at every goal value used.
		if(objective.goal != LevelData.eGoal.kNone)
		{
			GUI.Label(new Rect(posX, posY, width, 42), "");
			// Draw icon
			Texture icon = mTexIcons[(int)objective.goal];
			if(icon != null)
				GUI.DrawTexture(new Rect(posX + 5, posY + 5, 32, 32), icon);
			// Draw text
			GUI.Box(new Rect(posX + 42, posY + 5, width - 36, 30), objective.text, mTextSmallerLeftCenter);
		}
	}
}
