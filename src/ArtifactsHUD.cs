/*
 * Shows the artifacts screen: one page per artifact for the current difficulty, with each fragment
 * drawn as its own texture once collected or as a placeholder if not, and an install button for
 * the page's artifact. Start reads and saves progress in GlobalData, then builds four buttons
 * linked for controller navigation. FixedUpdate runs the fade and an idle countdown. OnGUI draws
 * the page and handles input. Leaving through Back, B, Escape or an expired countdown only
 * switches the fade mode; FixedUpdate then loads the main menu once the fade reaches zero. Paging,
 * installing and controller steering all restart the countdown.
 */
using UnityEngine;



// *------------------------------------------------------------------*
// * ACHTUNG: ANZAHL DER ARTEFAKTE HIER ERHÖHEN!
// *------------------------------------------------------------------*
// *--> Defines.cs
// *------------------------------------------------------------------*



public class ArtifactsHUD : MonoBehaviour
{
	/// <summary>
	/// Seconds without input before the screen returns to the main menu by itself; mCountdown is
	/// reset to this value on every page change, install or directional controller input.
	/// </summary>
	private const float		cCountdown = 30.0f;

	public GUISkin			aMenuSkin;

	/// <summary>
	/// Textures set in the inspector: a title and fragment textures for each artifact page,
	/// aTexMissing in place of any uncollected fragment, and button sheets cut up by the coordinate
	/// rectangles from Defines.
	/// </summary>
	public Texture			aTexBackground,
							aTexSeparator,
							aTexLeft,
							aTexRight,
							aTexKhiTitle,
							aTexRahTitle,
							aTexSethTitle,
							aTexZiTitle,
							aTexKhiA,
							aTexKhiB,
							aTexRahA,
							aTexRahB,
							aTexRahC,
							aTexSethA,
							aTexSethB,
							aTexSethC,
							aTexZiA,
							aTexZiB,
							aTexZiC,
							aTexZiD,
							aTexMissing,
							aTexButtonSheetA,
							aTexButtonSheetB,
							aTexCursor;

	/// <summary>
	/// kFadeIn raises mScreenFade toward 1 and kFadeOut lowers it toward 0 and then loads a scene;
	/// FixedUpdate changes nothing in kNone.
	/// </summary>
	private enum eFadeMode
	{
		kNone,
		kFadeIn,
		kFadeOut
	}
	/// <summary>
	/// Destination used when the fade-out ends; FixedUpdate's switch loads a scene only for kMenu.
	/// </summary>
	private enum eTargetScene
	{
		kNone,
		kMenu
	}

	/// <summary>
	/// Alpha from 0 to 1 applied to everything drawn in OnGUI; reaching 0 during a fade-out is also
	/// the trigger for the scene load.
	/// </summary>
	private float					mScreenFade;
	private eFadeMode				mFadeMode;
	private eTargetScene			mTargetScene;

	/// <summary>
	/// mPage runs from 0 to Defines.numArtifacts - 1 and picks both the drawn artifact and the flag
	/// Install sets; mDifficultyLevel indexes aDifficultyData.
	/// </summary>
	private int						mPage,
									mDifficultyLevel;
	private GUIStyle				mGUIStyleTextBigCenter;

	/// <summary>
	/// Counts down in FixedUpdate; once below zero, OnGUI starts the fade-out to the menu.
	/// </summary>
	private float					mCountdown;

	/// <summary>
	/// Noise source for the slight brightness flicker of the background.
	/// </summary>
	private	LNoise					mNoise = new LNoise();

	private GlobalData				mGlobalDataScript;
	private MenuSFXControl			mSFXControlScript;
	private MenuMusicControl		mMusicControlScript;
	/// <summary>
	/// FixedUpdate keeps running with mScreenFade at 0 until the new scene replaces this one, so
	/// this flag keeps the counter increment, save and LoadLevel to a single pass.
	/// </summary>
	private bool					mLoadTriggered;
	private LGUITexture				mGUITitle;
	private LGUIButton				mGUIButtonLeft,
									mGUIButtonRight,
									mGUIButtonBack,
									mGUIButtonInstall;



	// Use this for initialization
	void Start()
	{
		// Fade starts at 0 in fade-in mode, so the screen appears from transparent over half a
		// second.
		mScreenFade						= 0.0f;
		mFadeMode							= ArtifactsHUD.eFadeMode.kFadeIn;
		mTargetScene						= ArtifactsHUD.eTargetScene.kNone;
		mPage							= 0;
		mCountdown						= cCountdown;
		mLoadTriggered					= false;
		mGUIStyleTextBigCenter			= aMenuSkin.FindStyle("textBigCenter");
		// All three scripts are looked up on the same GameObject named "GlobalData"; it must exist
		// in the scene, or these lines throw.
		mGlobalDataScript				= GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mSFXControlScript				= GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript				= GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;

		mDifficultyLevel				= (int)mGlobalDataScript.aDifficultyLevel;
		// Stores how many artifacts the player has now seen for this difficulty and saves at once,
		// before any input is handled.
		mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifactsViewed = mGlobalDataScript.NumArtifacts();
		mGlobalDataScript.SaveData();
		mMusicControlScript.PlayMainTune();

		AudioListener.volume = mGlobalDataScript.aMasterVolume;

		mSFXControlScript.PlayMenuFadeIn();

		mGUITitle									= new LGUITexture(new Vector2(0.0f, -190.0f), new Vector2(256.0f, 50.0f), aTexButtonSheetB, Defines.guiTitleArtifactsCrd);
		// Left and Right are repeatable, so holding them yields kRepeatTriggered states that OnGUI
		// treats like clicks to page on continuously.
		mGUIButtonLeft								= new LGUIButton(new Vector2(-300.0f, 0.0f), new Vector2(64.0f, 64.0f), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiArrowLeftCrd);
		mGUIButtonLeft.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonLeft.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonLeft.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.0f);
		mGUIButtonLeft.SetDimmedColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
		mGUIButtonLeft.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonLeft.SetRepeatable(true);
		// Cursor textures are only assigned if a controller is connected when Start runs; each
		// button gets its own sub-rectangle of aTexCursor.
		if(LController.mControllerConnected)
		{
			mGUIButtonLeft.SetSelectTex(aTexCursor);
			mGUIButtonLeft.SetSelectTexCoord(new Vector4(0.295f, 0.78f, 0.49f, 0.97f));
		}
		mGUIButtonRight								= new LGUIButton(new Vector2(300.0f, 0.0f), new Vector2(64.0f, 64.0f), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiArrowRightCrd);
		mGUIButtonRight.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonRight.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonRight.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.0f);
		mGUIButtonRight.SetDimmedColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
		mGUIButtonRight.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonRight.SetRepeatable(true);
		if(LController.mControllerConnected)
		{
			mGUIButtonRight.SetSelectTex(aTexCursor);
			mGUIButtonRight.SetSelectTexCoord(new Vector4(0.51f, 0.78f, 0.705f, 0.97f));
		}
		mGUIButtonInstall							= new LGUIButton(new Vector2(-100.0f, 190.0f), new Vector2(185.0f, 50.0f), aTexButtonSheetB, aTexButtonSheetB, aTexButtonSheetB, Defines.guiButtonInstallCrd);
		mGUIButtonInstall.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonInstall.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonInstall.SetUpColorFX(LGUIButton.eUpColorFX.kSinus, true, Defines.guiNewFlashColor1, Defines.guiNewFlashColor2, Defines.guiNewFlashSpeed, 0.0f, 0.0f);
		mGUIButtonInstall.SetDimmedColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
		mGUIButtonInstall.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonInstall.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		if(LController.mControllerConnected)
		{
			mGUIButtonInstall.SetSelectTex(aTexCursor);
			mGUIButtonInstall.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
		}
		mGUIButtonBack								= new LGUIButton(new Vector2(100.0f, 190.0f), new Vector2(185.0f, 50.0f), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonBackCrd);
		mGUIButtonBack.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonBack.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonBack.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		mGUIButtonBack.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonBack.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		if(LController.mControllerConnected)
		{
			mGUIButtonBack.SetSelectTex(aTexCursor);
			mGUIButtonBack.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
			// With a controller, Back starts selected, so pressing A right away leaves the screen.
			mGUIButtonBack.Select(true);
		}

		// The third and fourth arguments chain the buttons as neighbours in the order Left,
		// Install, Back, Right, matching their x offsets of -300, -100, 100 and 300; each link is
		// mirrored by the neighbour's opposite argument.
		mGUIButtonLeft.SetLinkage(null, null, null, mGUIButtonInstall, null, null, null, null);
		mGUIButtonInstall.SetLinkage(null, null, mGUIButtonLeft, mGUIButtonBack, null, null, null, null);
		mGUIButtonBack.SetLinkage(null, null, mGUIButtonInstall, mGUIButtonRight, null, null, null, null);
		mGUIButtonRight.SetLinkage(null, null, mGUIButtonBack, null, null, null, null, null);

		LController.SetReleaseLock();
	}


	void FixedUpdate()
	{
		if(mFadeMode == ArtifactsHUD.eFadeMode.kFadeIn)
		{
			// Fade speed is 2 per second, so a full fade takes 0.5 s; with fixedDeltaTime 0.02
			// each step adds 0.04 and 1 is reached after 25 steps.
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);
		}
		else if(mFadeMode == ArtifactsHUD.eFadeMode.kFadeOut)
		{
			// The check comes before the decrement, so the load fires on the step after alpha has
			// hit 0; the artifact call counter is raised and saved before the scene changes.
			if(mScreenFade == 0.0f && mLoadTriggered == false)
			{
				mLoadTriggered = true;
				mGlobalDataScript.aArtifactCalls++;
				mGlobalDataScript.SaveData();

				switch(mTargetScene)
				{
					case eTargetScene.kMenu:
						Application.LoadLevel("MainMenu");
						break;
				}
			}

			mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f);
		}

		// The countdown keeps running in every fade mode, including fade-in and fade-out.
		mCountdown -= Time.fixedDeltaTime;
	}

	void OnGUI()
	{
		GUI.skin									= aMenuSkin;
		Color bgColor								= Color.white;
		// Brightness is 1 plus 0.05 times a fast noise value, a small wobble around full white;
		// alpha follows the fade.
		float flicker								= mNoise.Interpolation(Time.time * 54.3f, LNoise.eInterpolation.kSmooth) * 0.05f + 1.0f;
		bgColor.r									*= flicker;
		bgColor.g									*= flicker;
		bgColor.b									*= flicker;
		bgColor.a									= mScreenFade;
		GUI.color									= bgColor;

		// The background scale swings between 1.3 and 1.4 with a sine of Time.time * 0.1 (period
		// about 63 s) while it turns one degree per second around the screen centre.
		float BGscaleFactor							= LAUX.Remap(Mathf.Sin(Time.time * 0.1f), -1.0f, 1.0f, 1.3f, 1.4f);
		GUIUtility.ScaleAroundPivot(new Vector2(BGscaleFactor, BGscaleFactor), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUIUtility.RotateAroundPivot(Time.time, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		// The texture is a square as wide as the screen, shifted up by half the width-height
		// difference so it is centred vertically.
		GUI.DrawTexture(new Rect(0, -(Screen.width - Screen.height) * 0.5f, Screen.width, Screen.width), aTexBackground);
		// Resets the background's scale and rotation so they don't carry over into the HUD drawn
		// next.
		GUI.matrix									= Matrix4x4.identity;

		// The HUD is scaled around the screen centre for a 480-unit reference height, so all the
		// fixed offsets below are offsets from the centre in those units.
		float	scale								= LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUI.color									= new Color(1.0f, 1.0f, 1.0f, mScreenFade);

		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();

		// An empty label used only to draw the skin's label background as a 540 by 320 panel.
		GUI.Label(new Rect(Screen.width / 2 - 270, Screen.height / 2 - 160, 540, 320), string.Empty);
		int	size									= 128;
		int	parX									= Screen.width / 2 - size / 2;
		// parX and parY are the top-left of one 128-unit tile centred horizontally, 10 units below
		// centre; the title sits 110 units higher.
		int	parY									= Screen.height / 2 - size / 2 + 10;
		int fragmentCounter							= 0;
		bool enable									= false;
		bool dim									= true;
		// Each page counts its collected fragments; tiles sit 130 apart (128 wide plus a 2-unit
		// gap), so two fragments go at ±65, three at -130, 0 and 130, and four at ±65 and ±195.
		switch(mPage)
		{
			case 0:			// kh'i
				GUI.color							= new Color(0.7f, 0.9f, 1.0f, mScreenFade);
				GUI.DrawTexture(new Rect(parX, parY - 110, size, size), aTexKhiTitle);
				GUI.color							= new Color(1.0f, 1.0f, 1.0f, mScreenFade);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[0].fragments[0] == true)
				{
					GUI.DrawTexture(new Rect(parX - 65, parY, size, size), aTexKhiA);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX - 65, parY, size, size), aTexMissing);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[0].fragments[1] == true)
				{
					GUI.DrawTexture(new Rect(parX + 65, parY, size, size), aTexKhiB);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX + 65, parY, size, size), aTexMissing);
				// Only a complete set enables the artifact; dim then follows the installed flag,
				// so the Install button is drawn undimmed only when every fragment is found and
				// the artifact is not yet installed.
				if(fragmentCounter == Defines.numKhiFragments)
				{
					enable							= true;
					dim								= mGlobalDataScript.aDifficultyData[mDifficultyLevel].khiInstalled;
				}
				break;
			case 1:			// rah
				GUI.color							= new Color(0.7f, 0.9f, 1.0f, mScreenFade);
				GUI.DrawTexture(new Rect(parX, parY - 110, size, size), aTexRahTitle);
				GUI.color							= new Color(1.0f, 1.0f, 1.0f, mScreenFade);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[1].fragments[0] == true)
				{
					GUI.DrawTexture(new Rect(parX - 130, parY, size, size), aTexRahA);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX - 130, parY, size, size), aTexMissing);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[1].fragments[1] == true)
				{
					GUI.DrawTexture(new Rect(parX, parY, size, size), aTexRahB);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX, parY, size, size), aTexMissing);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[1].fragments[2] == true)
				{
					GUI.DrawTexture(new Rect(parX + 130, parY, size, size), aTexRahC);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX + 130, parY, size, size), aTexMissing);
				if(fragmentCounter == Defines.numRahFragments)
				{
					enable							= true;
					dim								= mGlobalDataScript.aDifficultyData[mDifficultyLevel].rahInstalled;
				}
				break;
			case 2:			// seth
				GUI.color							= new Color(0.7f, 0.9f, 1.0f, mScreenFade);
				GUI.DrawTexture(new Rect(parX, parY - 110, size, size), aTexSethTitle);
				GUI.color							= new Color(1.0f, 1.0f, 1.0f, mScreenFade);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[2].fragments[0] == true)
				{
					GUI.DrawTexture(new Rect(parX - 130, parY, size, size), aTexSethA);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX - 130, parY, size, size), aTexMissing);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[2].fragments[1] == true)
				{
					GUI.DrawTexture(new Rect(parX, parY, size, size), aTexSethB);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX, parY, size, size), aTexMissing);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[2].fragments[2] == true)
				{
					GUI.DrawTexture(new Rect(parX + 130, parY, size, size), aTexSethC);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX + 130, parY, size, size), aTexMissing);
				if(fragmentCounter == Defines.numSethFragments)
				{
					enable							= true;
					dim								= mGlobalDataScript.aDifficultyData[mDifficultyLevel].sethInstalled;
				}
				break;
			case 3:			// zi
				GUI.color							= new Color(0.7f, 0.9f, 1.0f, mScreenFade);
				GUI.DrawTexture(new Rect(parX, parY - 110, size, size), aTexZiTitle);
				GUI.color							= new Color(1.0f, 1.0f, 1.0f, mScreenFade);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[3].fragments[0] == true)
				{
					GUI.DrawTexture(new Rect(parX - 195, parY, size, size), aTexZiA);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX - 195, parY, size, size), aTexMissing);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[3].fragments[1] == true)
				{
					GUI.DrawTexture(new Rect(parX - 65, parY, size, size), aTexZiB);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX - 65, parY, size, size), aTexMissing);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[3].fragments[2] == true)
				{
					GUI.DrawTexture(new Rect(parX + 65, parY, size, size), aTexZiC);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX + 65, parY, size, size), aTexMissing);
				if(mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifacts[3].fragments[3] == true)
				{
					GUI.DrawTexture(new Rect(parX + 195, parY, size, size), aTexZiD);
					fragmentCounter++;
				}
				else
					GUI.DrawTexture(new Rect(parX + 195, parY, size, size), aTexMissing);
				if(fragmentCounter == Defines.numZiFragments)
				{
					enable							= true;
					dim								= mGlobalDataScript.aDifficultyData[mDifficultyLevel].ziInstalled;
				}
				break;
		}

		GUI.DrawTexture(new Rect(Screen.width / 2 - 255, Screen.height / 2 + 120, 510, 2), aTexSeparator);

		// Effect text for the current page, shown orange while the set is incomplete and green
		// once complete, at 80 % of the fade alpha.
		string	text								= "Effect: " + Defines.artifactEffect[mPage];
		if(!enable)
			GUI.color = new Color(1.0f, 0.7f, 0.4f, mScreenFade * 0.8f);
		else
			GUI.color = new Color(0.4f, 1.0f, 0.7f, mScreenFade * 0.8f);
		GUI.Box(new Rect(Screen.width / 2 - 260, Screen.height / 2 + 124, 520, 28), text, mGUIStyleTextBigCenter);

		bool click									= false;
		bool aButton								= LController.mButtonA.KeyTriggered();
		bool bButton								= LController.mButtonB.KeyTriggered();
		bool leftButton								= LController.mButtonL1.KeyTriggered();
		bool rightButton							= LController.mButtonR1.KeyTriggered();
		bool back									= Input.GetKeyDown(KeyCode.Escape);

		mGUIButtonBack.SetGlobalFade(mScreenFade);
		mGUIButtonBack.Draw();
		// && binds tighter than ||, so this reads as (Back clicked, A on Back, B or Escape, with
		// Back clickable) or (countdown expired and not already fading out); the fade-mode check
		// keeps the timeout from firing again every frame.
		if((mGUIButtonBack.GetClickState() == LGUIButton.eClickState.kClickTriggered || (aButton && mGUIButtonBack.IsSelected()) || bButton || back) && mGUIButtonBack.GetClickableState() == true || mCountdown < 0.0f && mFadeMode != ArtifactsHUD.eFadeMode.kFadeOut)
		{
			mTargetScene							= ArtifactsHUD.eTargetScene.kMenu;
			mFadeMode								= ArtifactsHUD.eFadeMode.kFadeOut;
			click									= true;
			mSFXControlScript.PlayClickButton();
		}

		// Once leaving starts, all four buttons stop being clickable, so no page change or install
		// can happen during the fade-out.
		if(click == true)
		{
			mGUIButtonBack.SetClickable(false);
			mGUIButtonInstall.SetClickable(false);
			mGUIButtonLeft.SetClickable(false);
			mGUIButtonRight.SetClickable(false);
		}

		mGUIButtonInstall.SetGlobalFade(mScreenFade);
		mGUIButtonInstall.SetDimmedState(dim);
		mGUIButtonInstall.Draw();
		// Sets the installed flag of the current page's artifact for this difficulty, saves at
		// once and restarts the idle countdown; clickability is checked inside, so a disabled
		// button ignores both mouse and A.
		if(mGUIButtonInstall.GetClickState() == LGUIButton.eClickState.kClickTriggered || (aButton && mGUIButtonInstall.IsSelected()))
		{
			if(mGUIButtonInstall.GetClickableState() == true)
			{
				switch(mPage)
				{
					case 0:
						mGlobalDataScript.aDifficultyData[mDifficultyLevel].khiInstalled = true;
						mGlobalDataScript.SaveData();
						break;
					case 1:
						mGlobalDataScript.aDifficultyData[mDifficultyLevel].rahInstalled = true;
						mGlobalDataScript.SaveData();
						break;
					case 2:
						mGlobalDataScript.aDifficultyData[mDifficultyLevel].sethInstalled = true;
						mGlobalDataScript.SaveData();
						break;
					case 3:
						mGlobalDataScript.aDifficultyData[mDifficultyLevel].ziInstalled	= true;
						mGlobalDataScript.SaveData();
						break;
				}
				mCountdown						= cCountdown;
				mSFXControlScript.PlayClickButton();
			}
		}

		// Paging left only works above page 0; on page 0 the button is still drawn, but dimmed,
		// and its input is ignored. L1 pages left as well, without needing selection.
		if(mPage > 0)
		{
			mGUIButtonLeft.SetDimmedState(false);
			mGUIButtonLeft.SetGlobalFade(mScreenFade);
			mGUIButtonLeft.Draw();
			if(mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kClickTriggered || mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kRepeatTriggered || (aButton && mGUIButtonLeft.IsSelected() && mGUIButtonLeft.GetClickableState() == true) || (leftButton && mGUIButtonLeft.GetClickableState() == true))
			{
				mPage--;
				mCountdown							= cCountdown;
				mSFXControlScript.PlayClickPageRepeat();
			}
		}
		else
		{
			mGUIButtonLeft.SetDimmedState(true);
			mGUIButtonLeft.SetGlobalFade(mScreenFade);
			mGUIButtonLeft.Draw();
		}

		// Paging right stops at the last artifact page given by Defines.numArtifacts; R1 pages
		// right as well.
		if(mPage < Defines.numArtifacts - 1)
		{
			mGUIButtonRight.SetDimmedState(false);
			mGUIButtonRight.SetGlobalFade(mScreenFade);
			mGUIButtonRight.Draw();
			if(mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kClickTriggered || mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kRepeatTriggered || (aButton && mGUIButtonRight.IsSelected() && mGUIButtonRight.GetClickableState() == true) || (rightButton && mGUIButtonRight.GetClickableState() == true))
			{
				mPage++;
				mCountdown							= cCountdown;
				mSFXControlScript.PlayClickPageRepeat();
			}
		}
		else
		{
			mGUIButtonRight.SetDimmedState(true);
			mGUIButtonRight.SetGlobalFade(mScreenFade);
			mGUIButtonRight.Draw();
		}

		// The d-pad or left stick moves the selection along the linkage chain from whichever
		// button is currently selected; any directional input restarts the countdown, even if
		// there is no neighbour in that direction.
		if(LController.mControllerConnected == true)
		{
			LGUILinker.eSelectionDirection dir		= LGUILinker.eSelectionDirection.None;
			if(LController.mButtonPadLeft.KeyTriggered() || LController.mStickL270.MaxTriggered())
				dir									= LGUILinker.eSelectionDirection.Left;
			else if(LController.mButtonPadRight.KeyTriggered() || LController.mStickL90.MaxTriggered())
				dir									= LGUILinker.eSelectionDirection.Right;

			if(mGUIButtonLeft.IsSelected())
				mGUIButtonLeft.Traverse(dir);
			else if(mGUIButtonInstall.IsSelected())
				mGUIButtonInstall.Traverse(dir);
			else if(mGUIButtonBack.IsSelected())
				mGUIButtonBack.Traverse(dir);
			else if(mGUIButtonRight.IsSelected())
				mGUIButtonRight.Traverse(dir);

			if(dir != LGUILinker.eSelectionDirection.None)
				mCountdown							= cCountdown;
		}

	}
}
