/*
 * Splash screen that resets input, screen orientation and sleep settings, fades a slowly zooming
 * logo in and out, and then loads the Title scene. The hold timer starts together with the
 * one-second fade-in, so the fade-out starts about three seconds after Start. Before the load it
 * records the launch, saves and appends level tracking.
 */
using System;
using UnityEngine;

public class CopyrightHUD : MonoBehaviour
{
	/// <summary>
	/// Seconds from Start until the fade-out begins. This includes the fade-in time.
	/// </summary>
	private const float				cScreenHold				= 3.0f;

	public GUISkin					aMenuSkin;
	public Texture					aTexBackground;

	private float					mScreenFade;
	private eFadeMode				mFadeMode;
	private float					mScreenHold;
	private float					mLogoZoom;

	private bool					mLoadTriggered;

	private GlobalData				mGlobalDataScript;
	private MenuSFXControl			mSFXControlScript;
	private DataTracker				mDataTrackerScript;

	private enum eFadeMode
	{
		kNone,
		kFadeIn,
		kFadeOut
	}

	public void Start()
	{
		mScreenFade					= 0.0f;
		mFadeMode					= eFadeMode.kFadeIn;
		mScreenHold					= cScreenHold;
		mLogoZoom					= 1.0f;
		mLoadTriggered				= false;

		mGlobalDataScript			= GameObject.Find("GlobalData").GetComponent("GlobalData")		as GlobalData;
		mSFXControlScript			= GameObject.Find("GlobalData").GetComponent("MenuSFXControl")	as MenuSFXControl;
		mDataTrackerScript			= GameObject.Find("DataTracker").GetComponent("DataTracker")	as DataTracker;

		// Take care of perhaps overridden volume
		AudioListener.volume		= mGlobalDataScript.aMasterVolume;
		// Only the two landscape orientations may auto-rotate.
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	// kein Energiesparen
		
		// Reanable Buttons after being disabled after usage in the last level
		LController.mButtonA.Enable(true);
		LController.mButtonB.Enable(true);
		LController.mButtonX.Enable(true);
		LController.mButtonY.Enable(true);
		LController.mButtonL1.Enable(true);
		LController.mButtonR1.Enable(true);
		LController.mButtonSelect.Enable(true);
		LController.mButtonStart.Enable(true);
		LController.mButtonPadUp.Enable(true);
		LController.mButtonPadDown.Enable(true);
		LController.mButtonPadLeft.Enable(true);
		LController.mButtonPadRight.Enable(true);
		LController.mStickL0.Enable(true);
		LController.mStickL90.Enable(true);
		LController.mStickL180.Enable(true);
		LController.mStickL270.Enable(true);
		LController.mStickL60.Enable(true);
		LController.mStickL120.Enable(true);
		LController.mStickL240.Enable(true);
		LController.mStickL300.Enable(true);

		LVibrate.Init(false);
	}

	public void FixedUpdate()
	{
		if(mFadeMode == eFadeMode.kFadeIn)
		{
			// Fade rises by 1 per second, so the logo reaches full opacity after one second and
			// fade mode returns to kNone.
			mScreenFade				= Mathf.Min(mScreenFade + Time.fixedDeltaTime, 1.0f);

			if(mScreenFade == 1.0f)
			{
				mFadeMode			= eFadeMode.kNone;
			}

			if(mScreenFade > 0.4f)
			{
				// Called on each tick from when the fade passes 0.4, about 0.4 s in, until the
				// fade-in ends.
				mSFXControlScript.PlayCopyright();
			}
		}
		else if(mFadeMode == eFadeMode.kFadeOut)
		{
			if(mScreenFade == 0.0f && !mLoadTriggered)
			{
				mLoadTriggered				= true;
				// The launch counter and previous scene are saved before tracking is appended, so
				// the tracker receives the updated data.
				mGlobalDataScript.aPreviousScene	= Defines.eScenes.kTitle;
				mGlobalDataScript.aLaunchCount =	mGlobalDataScript.aLaunchCount + 1;
				mGlobalDataScript.SaveData();
				mDataTrackerScript.AppendLevelTracking(mGlobalDataScript);
				
				Application.LoadLevel("Title");
			}

			mScreenFade				= Mathf.Max(mScreenFade - Time.fixedDeltaTime, 0.0f);	

			// Volume is scaled by the fade, so the sound fades out with the picture and is silent
			// when the load starts.
			AudioListener.volume	= mGlobalDataScript.aMasterVolume * mScreenFade;
		}

		// Once the hold reaches zero, every later tick forces kFadeOut, including one that would
		// still be fading in.
		mScreenHold					= Math.Max(mScreenHold - Time.fixedDeltaTime, 0.0f);
		
		if(mScreenHold == 0.0f)
		{
			mFadeMode				= eFadeMode.kFadeOut;
		}

		// The logo grows by 0.015 per second, so after three seconds the scale is about 1.045.
		mLogoZoom					+= Time.fixedDeltaTime * 0.015f;
	}

	public void OnGUI()
	{
		GUI.skin					= aMenuSkin;

		Color						guiColor	= Color.white;
		guiColor.a					= mScreenFade;

		GUI.color					= guiColor;
		GUIUtility.ScaleAroundPivot(new Vector2(mLogoZoom,mLogoZoom), new Vector2(Screen.width * 0.5f,Screen.height * 0.5f));
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), aTexBackground, ScaleMode.ScaleToFit);

		// The box is drawn fully transparent, so its text is never visible.
		guiColor.a					= 0.0f;
		GUI.color					= guiColor;
		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "Zaldefen3D");
	}
}
