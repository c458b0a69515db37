/*
 * Runs a music-player screen: Start reads unlock progress and the last viewed page from the
 * GlobalData object, builds the textures and buttons, and creates its own AudioSource. FixedUpdate
 * drives the screen fade, the delayed first start, the fade-out swap to a requested track, loop
 * handling when a clip ends, play-time counting, volume and a loudness-driven tint on a plasma
 * material. OnGUI draws the page, title and progress, and turns mouse, controller and Escape input
 * into changes of shared fields (mPage, mTrackCalled, mNewTrack, mStopped, loop mode, fade mode)
 * that FixedUpdate then acts on. Leaving fades the screen to zero and only then loads the main
 * menu scene.
 */
using UnityEngine;
using System;

//=================================================================================================

public class JukeboxHUD : MonoBehaviour
{
	/// <summary>
	/// Seconds the volume ramp of a track swap lasts; Start also copies it into mDelay, and
	/// mTrackFade is reset to it whenever a new clip starts, so a gain of mTrackFade /
	/// cTrackFadeTime is 1 during normal playback.
	/// </summary>
	private const float cTrackFadeTime = 1.0f;          // fading-time of a track

	/// <summary>
	/// Stored in GlobalData.aJukeboxLoopMode so it persists between visits; the loop button cycles
	/// kOff, kLoopTrack, kLoopAll and back, and FixedUpdate reads it only when a clip has finished.
	/// </summary>
	public enum eLoopMode { kOff = 0, kLoopTrack, kLoopAll }
	private enum eFadeMode { kNone = 0, kFadeIn, kFadeOut }
	/// <summary>
	/// Scene to load once the fade-out reaches zero; the switch in FixedUpdate handles only kMenu.
	/// </summary>
	private enum eTargetScene { kNone = 0, kMenu }

	public GUISkin aMenuSkin;
	public Texture aTexBackground;
	public Texture aTexSeparator;
	public Texture aTexButtonSheetA;
	public Texture aTexButtonSheetB;
	public Texture aTexEqualizerFrame;
	public Texture aTexEqualizer;
	public Texture aTexProgressFrame;
	public Texture aTexProgressBar;
	public Texture aTexProgressMarker;
	public Texture aTexCursor;

	/// <summary>
	/// Sampled in OnGUI at separate time offsets so the plasma centres and scale drift
	/// independently of each other.
	/// </summary>
	private LNoise mNoise = new LNoise();

	/// <summary>
	/// Ranges 0 to 1 and changes by 2 per second, so a full fade takes half a second; it multiplies
	/// GUI alpha, track volume and the plasma tint, so leaving also silences the music.
	/// </summary>
	private float mScreenFade;							// general fade-in/fade-out effect
	private eFadeMode mFadeMode;						// switches between fade-in/fade-out mode
	private eTargetScene mTargetScene;					// remembers the target scene

	/// <summary>
	/// Page currently shown and selected by the arrows, from 0 to mMaxPage; it can differ from the
	/// page that is playing.
	/// </summary>
	private int mPage;									// current page
	private int mMaxPage;								// highest existing page

	private AudioSource mAudioSource;					// as per Unity own definition

	/// <summary>
	/// Seconds left before FixedUpdate starts handling tracks; the play/stop button is hidden until
	/// it reaches zero.
	/// </summary>
	private float mDelay;								// delay custom function
	/// <summary>
	/// Request flag: while set, FixedUpdate ramps mTrackFade down and then loads mTrackCalled.
	/// </summary>
	private bool mNewTrack;								// custom track fading variable
	private float mTrackFade;							// slight fade-in/fade-out to avoid odd clicking noises
	private float mTrackLength;							// time length of the current track
	/// <summary>
	/// Counted in fixed steps while the source plays rather than read from the source, and reset to
	/// 0 on each new clip and on stop.
	/// </summary>
	private float mPlayTime;							// current playtime
	private int mCurrentPlayingPage;					// current playing page
	private int mTrackCalled;							// stores track to be called
	/// <summary>
	/// Keeps the loop logic from restarting playback after the user pressed stop; cleared again by
	/// play.
	/// </summary>
	private bool mStopped;								// whether the playback has been stopped by the user
	private bool mLoadTriggered;						// only trigger menu-load once

	private float mPlasmaPhase;							// used to speed up shader animation over time
	private float mPlasmaBrightness;					// controls alpha blending of shader with background
	/// <summary>
	/// Loudness mapped to 0..1 and scaled by mTrackFade, so it falls as a track fades out.
	/// </summary>
	private float mLoudnessL;							// loudness of music

	private Material mPlasmaMat;						// material handle

	private GUIStyle mGUIStyleTextBigCenter;

	private GlobalData mGlobalDataScript;				// script component of global data
	private MenuSFXControl mSFXControlScript;			// script component of menu sound & fx control

	private LGUITexture mGUITitle;						// "JUKEBOX" title texture
	private LGUITexture mGUISeparator;					// separator
	private LGUITexture mGUIMeterFrame;					// equalizer frame
	private LGUITexture mGUIMeter;						// equalizer level
	private LGUITexture mGUIProgressFrame;				// progress bar frame
	private LGUITexture mGUIProgressBar;				// progress bar component
	private LGUITexture mGUIProgressMarker;				// current play position marker
	private LGUIButton mGUIButtonLeft;					// left pointing arrow button
	private LGUIButton mGUIButtonRight;					// right pointing arrow button
	private LGUIButton mGUIButtonMenu;					// menu button
	private LGUIButton mGUIButtonPlay;					// play button
	private LGUIButton mGUIButtonStop;					// stop button
	private LGUIButton mGUIButtonLoop;					// loop button

//-------------------------------------------------------------------------------------------------

	// OnStart
	void Start()
	{
		// initial values
		mScreenFade = 0;
		// The first automatic start relies on these values: mNewTrack is true and mTrackFade is 0,
		// so once mDelay has run out the first fixed step pushes mTrackFade below zero and the
		// stored page starts at once.
		mFadeMode = eFadeMode.kFadeIn;
		mTargetScene = eTargetScene.kNone;
		mDelay = cTrackFadeTime;
		mNewTrack = true;
		mTrackFade = 0;
		mTrackLength = 0;
		mPlayTime = 0;
		mCurrentPlayingPage = 0;
		mStopped = false;
		mLoadTriggered = false;
		mPlasmaPhase = 0;
		mPlasmaBrightness = 0;
		mLoudnessL = 0;

		// Requires a scene object named "PlasmaPlane" with a renderer; its material gets _Tint
		// from FixedUpdate and the centre, phase and scale vectors from OnGUI.
		mPlasmaMat = GameObject.Find("PlasmaPlane").renderer.material;

		mGUIStyleTextBigCenter = aMenuSkin.FindStyle("textBigCenter");

		// get script component of all scripts
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		// Both scripts sit on the same GlobalData object, and the code below uses them without
		// checking for null.
		mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;

		mPage = mGlobalDataScript.aLastJukeboxPage;		// set current page to the last valid value
		// mTrackCalled starts on the restored page, so the automatic first start plays the track
		// the player last had.
		mCurrentPlayingPage = mTrackCalled = mGlobalDataScript.aLastJukeboxPage;	// stores currently playing page
		// Highest level solved over the three difficulty entries; a negative result means none is
		// solved. Example: values 3, -1 and 5 give maxID 5.
		int maxID = Math.Max(Math.Max(mGlobalDataScript.aDifficultyData[0].highestLevelSolved, mGlobalDataScript.aDifficultyData[1].highestLevelSolved), mGlobalDataScript.aDifficultyData[2].highestLevelSolved);
		if (maxID >= 0)
		{
			// The table entry is a count of unlocked tracks, so subtracting one gives the last
			// page index; an entry of 4 allows pages 0 to 3.
			mMaxPage = Defines.jukeboxTracksLevel[maxID] - 1;
		}
		else
		{
			mMaxPage = Defines.jukeboxTracksLevel[0] - 1;		// means only the first track is unlocked
		}

		if (maxID >= 0)
		{
			// Records the unlocked track count as visited; skipped when nothing is solved, and
			// written out by the SaveData call right after.
			mGlobalDataScript.aJukeboxPagesVisited = Defines.jukeboxTracksLevel[maxID];
		}

		mGlobalDataScript.SaveData();

		// create gui images
		mGUITitle = new LGUITexture(new Vector2(0, -190), new Vector2(256, 50), aTexButtonSheetB, Defines.guiTitleJukeboxCrd);

		mGUIProgressFrame = new LGUITexture(new Vector2(0, 108), new Vector2(490, 64), aTexProgressFrame);
		// Bar and marker get position and size each OnGUI call from the play position, so they are
		// created without them.
		mGUIProgressBar = new LGUITexture(aTexProgressBar);
		mGUIProgressMarker = new LGUITexture(Vector2.zero, new Vector2(5, 24), aTexProgressMarker);

		// create gui buttons
		mGUIButtonLeft = new LGUIButton(new Vector2(-200, -10), new Vector2(64, 64), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiArrowLeftCrd);
		mGUIButtonLeft.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonLeft.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonLeft.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.4f);
		mGUIButtonLeft.SetDimmedColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
		mGUIButtonLeft.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		// Repeatable, so holding the arrow yields kRepeatTriggered states and OnGUI steps through
		// pages while it is held.
		mGUIButtonLeft.SetRepeatable(true);
		// The cursor texture is set only when a controller is connected, so mouse users see no
		// selection frame.
		if (LController.mControllerConnected == true)
		{
			mGUIButtonLeft.SetSelectTex(aTexCursor);
			mGUIButtonLeft.SetSelectTexCoord(new Vector4(0.295f, 0.78f, 0.49f, 0.97f));
		}

		mGUIButtonRight = new LGUIButton(new Vector2(200, -10), new Vector2(64, 64), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiArrowRightCrd);
		mGUIButtonRight.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonRight.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonRight.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.4f);
		mGUIButtonRight.SetDimmedColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
		mGUIButtonRight.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonRight.SetRepeatable(true);
		if (LController.mControllerConnected == true)
		{
			mGUIButtonRight.SetSelectTex(aTexCursor);
			mGUIButtonRight.SetSelectTexCoord(new Vector4(0.51f, 0.78f, 0.705f, 0.97f));
		}

		mGUIButtonMenu = new LGUIButton(new Vector2(0, 190), new Vector2(185, 50), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiButtonMenuCrd);
		mGUIButtonMenu.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
		mGUIButtonMenu.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonMenu.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
		mGUIButtonMenu.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonMenu.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		if (LController.mControllerConnected == true)
		{
			mGUIButtonMenu.SetSelectTex(aTexCursor);
			mGUIButtonMenu.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
		}

		mGUIButtonPlay = new LGUIButton(new Vector2(-60, -10), new Vector2(80, 67), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiTrackPlayCrd);
		mGUIButtonPlay.SetRegionType(LGUIButton.eRegionType.kCircle, 1.0f);
		mGUIButtonPlay.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonPlay.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.0f);
		mGUIButtonPlay.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		if (LController.mControllerConnected == true)
		{
			mGUIButtonPlay.SetSelectTex(aTexCursor);
			mGUIButtonPlay.SetSelectTexCoord(new Vector4(0.01f, 0.78f, 0.235f, 0.97f));
			// Play starts selected so the pad traversal in OnGUI always has a button to start
			// from.
			mGUIButtonPlay.Select(true);		// default on startup
		}

		// These coordinates are replaced in OnGUI every call by those of the current loop mode.
		mGUIButtonLoop = new LGUIButton(new Vector2(60, -10), new Vector2(80, 67), aTexButtonSheetA, aTexButtonSheetA, aTexButtonSheetA, Defines.guiLoopOffCrd);
		mGUIButtonLoop.SetRegionType(LGUIButton.eRegionType.kCircle, 1.0f);
		mGUIButtonLoop.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonLoop.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.2f);
		mGUIButtonLoop.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
		if (LController.mControllerConnected == true)
		{
			mGUIButtonLoop.SetSelectTex(aTexCursor);
			// Uses the same cursor region as the play button, both being 80 by 67 circles.
			mGUIButtonLoop.SetSelectTexCoord(new Vector4(0.01f, 0.78f, 0.235f, 0.97f));
		}

		// link buttons
		mGUIButtonLeft.SetLinkage(null, mGUIButtonMenu, null, mGUIButtonPlay, null, null, null, null);
		// The row Left, Play, Loop, Right links each button to its neighbours, all four link to
		// Menu, and Menu links back to Play, Left and Right.
		mGUIButtonPlay.SetLinkage(null, mGUIButtonMenu, mGUIButtonLeft, mGUIButtonLoop, null, null, null, null);
		mGUIButtonLoop.SetLinkage(null, mGUIButtonMenu, mGUIButtonPlay, mGUIButtonRight, null, null, null, null);
		mGUIButtonRight.SetLinkage(null, mGUIButtonMenu, mGUIButtonLoop, null, null, null, null, null);
		mGUIButtonMenu.SetLinkage(mGUIButtonPlay, null, mGUIButtonLeft, mGUIButtonRight, null, null, null, null);

		// Controller-friendliness
		LController.SetReleaseLock();

		// initial sound-fx
		mSFXControlScript.PlayMenuFadeIn();

		// create AudioSource
		GameObject go = new GameObject();
		// All playback and output sampling goes through this source on a new GameObject created
		// for it.
		mAudioSource = go.AddComponent("AudioSource") as AudioSource;
	}

//-------------------------------------------------------------------------------------------------

	// OnFixedUpdate
	void FixedUpdate()
	{
		// screen fading
		if (mFadeMode == eFadeMode.kFadeIn)
		{
			// Rate 2 per second, so from 0 the screen is fully visible after 0.5 seconds.
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);
		}
		else if (mFadeMode == eFadeMode.kFadeOut)
		{
			// The load fires only when the screen is fully faded, and mLoadTriggered stops it from
			// repeating on later steps while the scene loads, so the visit counter rises once per
			// exit.
			if (mScreenFade == 0 && mLoadTriggered == false)
			{
				mLoadTriggered = true;
				mGlobalDataScript.aJukeboxCalls++;	// global data counter
				mGlobalDataScript.SaveData();

				switch (mTargetScene)
				{
				case eTargetScene.kMenu:
					mGlobalDataScript.SaveData();		// triggered in case of aborting by start-button
					Application.LoadLevel("MainMenu");
					break;
				}
			}
			mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0);
		}

		// track fading in-/out
		if (mDelay <= 0)
		{
			// Swap sequence: mTrackFade falls by one unit per second while the old track fades;
			// with a fixed step of 0.02 a full track needs 50 steps. If nothing is playing the
			// swap happens on the next step, and the new clip then starts at full gain.
			if (mNewTrack == true)
			{
				mTrackFade -= Time.fixedDeltaTime;
				if (mTrackFade <= 0 || (mAudioSource.isPlaying == false))
				{
					mNewTrack = false;
					mTrackFade = cTrackFadeTime;
					// Loads the clip by the resource path in the track table at index
					// mTrackCalled; its length drives the progress bar and time text.
					mAudioSource.clip = Resources.Load(Defines.jukeboxTrackFiles[mTrackCalled]) as AudioClip;
					mAudioSource.Play();
					mTrackLength = mAudioSource.clip.length;
					mPlayTime = 0;
					// Stored as the last page so the next visit restores it; it is saved when the
					// screen is left.
					mGlobalDataScript.aLastJukeboxPage = mTrackCalled;
					mCurrentPlayingPage = mTrackCalled;
				}
			}

			// loop management of completed tracks
			if (mAudioSource.isPlaying == false && mStopped == false)
			{
				if (mGlobalDataScript.aJukeboxLoopMode == eLoopMode.kLoopTrack)
				{
					mNewTrack = true;
					mTrackCalled = mCurrentPlayingPage;
				}
				else if (mGlobalDataScript.aJukeboxLoopMode == eLoopMode.kLoopAll)
				{
					// The visible page follows only if the user was looking at the playing track,
					// so browsing another page is not overridden. Example: mMaxPage 3 and page 3
					// playing gives (3 + 1) % 4 = 0.
					if (mPage == mCurrentPlayingPage)
					{
						mPage = (mPage + 1) % (mMaxPage + 1);
					}
					mNewTrack = true;
					mTrackCalled = (mCurrentPlayingPage + 1) % (mMaxPage + 1);
				}
			}
		}
		else
		{
			// While the delay runs, no track handling or loop logic takes place.
			mDelay -= Time.fixedDeltaTime;
		}

		// add up current playtime
		if (mAudioSource.isPlaying == true)
		{
			mPlayTime += Time.fixedDeltaTime;
		}

		// set accumulated audiosource, listener volumes, smooth fading function, try to account for bugged audiosystem
		mAudioSource.volume = (mTrackFade / cTrackFadeTime) * mScreenFade;
		// Re-applied every step from the stored master volume.
		AudioListener.volume = mGlobalDataScript.aMasterVolume;

		// compute loudness from raw output data and remap to 0.0f .. 1.0f range
		mLoudnessL = LAUX.RemapLimit(ComputeLoudness(0), -60.0f, -8.0f, 0.0f, 1.0f) * mTrackFade;

		// update plasma
		if (mLoudnessL > 0.0f)
		{
			// The seventh power makes only loud passages speed up the plasma: loudness 0.9 adds
			// about 0.057 per step, 0.5 only about 0.0009.
			mPlasmaPhase += Mathf.Pow(mLoudnessL, 7.0f) * 0.12f;		// speed is non-linear & depends on loudness
		}
		// Brightness climbs 30% of the gap per step but never drops here, and the 0.97 factor
		// below makes it decay, so it follows peaks. Example: 0.2 toward 0.8 gives 0.38, then
		// 0.3686 after decay.
		if (mPlasmaBrightness < mLoudnessL)
		{
			mPlasmaBrightness += (mLoudnessL - mPlasmaBrightness) * 0.3f;
		}
		float plasmaBlend = mPlasmaBrightness * mScreenFade * mTrackFade;
		// Red and blue are scaled by 1.2 and green by 0.5; everything goes to zero when the screen
		// or the track is faded out.
		mPlasmaMat.SetVector("_Tint", new Vector4(plasmaBlend * 1.2f, plasmaBlend * 0.5f, plasmaBlend * 1.2f, 1.0f));
		mPlasmaBrightness *= 0.97f;
	}

//-------------------------------------------------------------------------------------------------

	// OnGUI Hanlder
	void OnGUI()
	{
		// global GUI parameters
		GUI.skin = aMenuSkin;
		// Base colour carries the screen fade as alpha, so every element drawn with GUI.color
		// fades with the screen.
		Color tColor = new Color(1, 1, 1, mScreenFade);
		GUI.color = tColor;
		GUI.matrix = Matrix4x4.identity;
		float hudScale = LAUX.GetHUDScale(480);
		// Scaling pivots on the screen centre, which is why the boxes below are placed relative to
		// Screen.width / 2 and Screen.height / 2.
		GUIUtility.ScaleAroundPivot(new Vector2(hudScale, hudScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

		// draw title
		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();

		// GUI text-boxes
		GUI.Box(new Rect(Screen.width / 2 - 310, Screen.height / 2 - 180, 620, 140), "Track " + (mPage + 1) + " \"" + Defines.jukeboxTrackNames[mPage] + "\"", mGUIStyleTextBigCenter);

		// draw progress bar
		mGUIProgressFrame.SetGlobalFade(mScreenFade * 0.6f);
		mGUIProgressFrame.Draw();
		// Fraction of the track played; 30 of 120 seconds gives 0.25.
		float barLength = mPlayTime / mTrackLength;
		mGUIProgressBar.SetGlobalFade(mScreenFade * mTrackFade);
		mGUIProgressBar.SetColor(new Color(0, 1, 0));
		// On a 480-unit track centred on zero, 0.25 gives width 120 at x -180, and the marker at
		// 120 - 240 = -120, the bar's right end.
		mGUIProgressBar.SetPosition(new Vector2((1.0f - barLength) * -240.0f, 130));
		mGUIProgressBar.SetSize(new Vector2(barLength * 480.0f, 16));
		mGUIProgressBar.Draw();
		if (mAudioSource.isPlaying == true)
		{
			mGUIProgressMarker.SetGlobalFade(mScreenFade * mTrackFade);
			mGUIProgressMarker.SetColor(new Color(1, 1, 0.5f));
			mGUIProgressMarker.SetPosition(new Vector2(barLength * 480.0f - 240.0f, 130));
			mGUIProgressMarker.Draw();
		}

		// colorize track-text in case it doesnt correspond to playing track
		if (mPage != mCurrentPlayingPage)
		{
			// Only the time text drawn below gets this colour, because the track name box has
			// already been drawn with the previous GUI.color.
			tColor = new Color(0.8f, 0.5f, 1, mScreenFade);
		}

		// time-text calc
		string lengthStr = ((int)mTrackLength / 60).ToString() + ":" + ((int)mTrackLength % 60).ToString("00");
		string timeStr = ((int)mPlayTime / 60).ToString() + ":" + ((int)mPlayTime % 60).ToString("00");

		// time-text
		tColor.a *= mTrackFade;
		GUI.color = tColor;

		GUI.Box(new Rect(Screen.width / 2 - 310, Screen.height / 2 + 23, 620, 150), timeStr + " / " + lengthStr, mGUIStyleTextBigCenter);

		// buttons status (controller-friendly)
		bool lCtrlA = LController.mButtonA.KeyTriggered();
		bool lCtrlB = LController.mButtonB.KeyTriggered();
		bool lCtrlY = LController.mButtonL1.KeyTriggered();
		bool lCtrlX = LController.mButtonR1.KeyTriggered();

		// keyboard
		bool escKey = Input.GetKeyDown(KeyCode.Escape);

		// loop button
		mGUIButtonLoop.SetGlobalFade(mScreenFade);
		if (mGlobalDataScript.aJukeboxLoopMode == eLoopMode.kOff)
		{
			mGUIButtonLoop.SetTexCoord(Defines.guiLoopOffCrd);
		}
		else if (mGlobalDataScript.aJukeboxLoopMode == eLoopMode.kLoopTrack)
		{
			mGUIButtonLoop.SetTexCoord(Defines.guiLoopTrackCrd);
		}
		else if (mGlobalDataScript.aJukeboxLoopMode == eLoopMode.kLoopAll)
		{
			mGUIButtonLoop.SetTexCoord(Defines.guiLoopAllCrd);
		}
		mGUIButtonLoop.Draw();
		// Each click advances the loop mode one step in the cycle off, track, all.
		if (mGUIButtonLoop.GetClickState() == LGUIButton.eClickState.kClickTriggered || (lCtrlA == true && mGUIButtonLoop.IsSelected() == true))
		{
			// Clickable state is switched off when leaving, so input is ignored during the
			// fade-out.
			if (mGUIButtonLoop.GetClickableState() == true)
			{
				if (mGlobalDataScript.aJukeboxLoopMode == eLoopMode.kOff)
				{
					mGlobalDataScript.aJukeboxLoopMode = eLoopMode.kLoopTrack;
				}
				else if (mGlobalDataScript.aJukeboxLoopMode == eLoopMode.kLoopTrack)
				{
					mGlobalDataScript.aJukeboxLoopMode = eLoopMode.kLoopAll;
				}
				else if (mGlobalDataScript.aJukeboxLoopMode == eLoopMode.kLoopAll)
				{
					mGlobalDataScript.aJukeboxLoopMode = eLoopMode.kOff;
				}
				mSFXControlScript.PlayClickButton();
			}
		}

		// menu button
		mGUIButtonMenu.SetGlobalFade(mScreenFade);
		mGUIButtonMenu.Draw();
		// B and Escape leave from anywhere, whatever button is selected.
		if (mGUIButtonMenu.GetClickState() == LGUIButton.eClickState.kClickTriggered || (lCtrlA == true && mGUIButtonMenu.IsSelected() == true) || (lCtrlB == true || escKey == true))
		{
			if (mGUIButtonMenu.GetClickableState() == true)
			{
				mTargetScene = eTargetScene.kMenu;
				mFadeMode = eFadeMode.kFadeOut;
				// All buttons are disabled so no further input can change state while the screen
				// fades to the menu.
				mGUIButtonMenu.SetClickable(false);
				mGUIButtonLeft.SetClickable(false);
				mGUIButtonRight.SetClickable(false);
				mGUIButtonPlay.SetClickable(false);
				mGUIButtonLoop.SetClickable(false);
				mSFXControlScript.PlayClickButton();
			}
		}

		// play button
		if (mDelay <= 0 && mTrackFade == 1.0f)
		{
			// Play is offered when nothing plays or another page is shown; the click only requests
			// mPage, and FixedUpdate fades the current track out and loads it.
			if (mAudioSource.isPlaying == false || mPage != mCurrentPlayingPage)
			{
				mGUIButtonPlay.SetGlobalFade(mScreenFade);
				mGUIButtonPlay.SetTexCoord(Defines.guiTrackPlayCrd);
				mGUIButtonPlay.Draw();
				if (mGUIButtonPlay.GetClickState() == LGUIButton.eClickState.kClickTriggered || (lCtrlA == true && mGUIButtonPlay.IsSelected() == true))
				{
					if (mGUIButtonPlay.GetClickableState() == true)
					{
						mNewTrack = true;
						mTrackCalled = mPage;
						mStopped = false;
						mSFXControlScript.PlayClickButton();
					}
				}
			}
			else
			{
				mGUIButtonPlay.SetGlobalFade(mScreenFade);
				mGUIButtonPlay.SetTexCoord(Defines.guiTrackStopCrd);
				mGUIButtonPlay.Draw();
				if (mGUIButtonPlay.GetClickState() == LGUIButton.eClickState.kClickTriggered || (lCtrlA == true && mGUIButtonPlay.IsSelected() == true))
				{
					if (mGUIButtonPlay.GetClickableState() == true)
					{
						// mTrackFade stays at 1 after a stop, so the play button remains
						// available; mStopped keeps the loop logic from restarting the clip.
						mAudioSource.Stop();
						mPlayTime = 0;
						mStopped = true;
						mSFXControlScript.PlayClickButton();
					}
				}
			}
		}

		// left arrow button
		if (mPage > 0)
		{
			mGUIButtonLeft.SetDimmedState(false);
			mGUIButtonLeft.SetGlobalFade(mScreenFade);
			mGUIButtonLeft.Draw();
			// Repeat states come from holding the repeatable button and step one page each time
			// they fire.
			if (mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kClickTriggered || mGUIButtonLeft.GetClickState() == LGUIButton.eClickState.kRepeatTriggered || (lCtrlA == true && mGUIButtonLeft.IsSelected() == true) || lCtrlY == true)
			{
				if (mGUIButtonLeft.GetClickableState() == true)
				{
					mPage--;
					mSFXControlScript.PlayClickPageRepeat();
				}
			}
		}
		else
		{
			mGUIButtonLeft.SetDimmedState(true);
			mGUIButtonLeft.SetGlobalFade(mScreenFade);
			mGUIButtonLeft.Draw();
		}

		// right arrow button
		if (mPage < mMaxPage)
		{
			mGUIButtonRight.SetDimmedState(false);
			mGUIButtonRight.SetGlobalFade(mScreenFade);
			mGUIButtonRight.Draw();
			if (mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kClickTriggered || mGUIButtonRight.GetClickState() == LGUIButton.eClickState.kRepeatTriggered || (lCtrlA == true && mGUIButtonRight.IsSelected() == true) || lCtrlX == true)
			{
				if (mGUIButtonRight.GetClickableState() == true)
				{
					mPage++;
					mSFXControlScript.PlayClickPageRepeat();
				}
			}
		}
		else
		{
			mGUIButtonRight.SetDimmedState(true);
			mGUIButtonRight.SetGlobalFade(mScreenFade);
			mGUIButtonRight.Draw();
		}


		// Controller-friendliness

		// menu selection pad management
		if (LController.mControllerConnected == true)
		{
			LGUILinker.eSelectionDirection lSelDir = LGUILinker.eSelectionDirection.None;
			// Only one direction counts per call, checked in the order left, right, up, down.
			if (LController.mButtonPadLeft.KeyTriggered() == true || LController.mStickL270.MaxTriggered() == true)
			{
				lSelDir = LGUILinker.eSelectionDirection.Left;
			}
			else if (LController.mButtonPadRight.KeyTriggered() == true || LController.mStickL90.MaxTriggered() == true)
			{
				lSelDir = LGUILinker.eSelectionDirection.Right;
			}
			else if (LController.mButtonPadUp.KeyTriggered() == true || LController.mStickL0.MaxTriggered() == true)
			{
				lSelDir = LGUILinker.eSelectionDirection.Up;
			}
			else if (LController.mButtonPadDown.KeyTriggered() == true || LController.mStickL180.MaxTriggered() == true)
			{
				lSelDir = LGUILinker.eSelectionDirection.Down;
			}

			// selection traversal
			if (mGUIButtonLeft.IsSelected() == true)
			{
				mGUIButtonLeft.Traverse(lSelDir);
			}
			else if (mGUIButtonPlay.IsSelected() == true)
			{
				mGUIButtonPlay.Traverse(lSelDir);
			}
			else if (mGUIButtonLoop.IsSelected() == true)
			{
				mGUIButtonLoop.Traverse(lSelDir);
			}
			else if (mGUIButtonRight.IsSelected() == true)
			{
				mGUIButtonRight.Traverse(lSelDir);
			}
			else if (mGUIButtonMenu.IsSelected() == true)
			{
				mGUIButtonMenu.Traverse(lSelDir);
			}
		}

		// animate plasma for every repaint frame (equals frame-rate & display synced timing)
		if (Event.current.type == EventType.Repaint)
		{
			float plasmaSpeed = Time.time * 0.5f;
			mPlasmaMat.SetVector("_Center1", new Vector4(mNoise.Interpolation(Time.time * 0.18f, LNoise.eInterpolation.kSmooth) * 2.0f, mNoise.Interpolation(Time.time * 0.24f + 123.123f, LNoise.eInterpolation.kSmooth) * 2.0f, 0.0f, 0.0f));
			mPlasmaMat.SetVector("_Center2", new Vector4(mNoise.Interpolation(Time.time * 0.21f + 234.234f, LNoise.eInterpolation.kSmooth) * 2.0f, mNoise.Interpolation(Time.time * 0.27f + 345.345f, LNoise.eInterpolation.kSmooth) * 2.0f, 0.0f, 0.0f));
			mPlasmaMat.SetVector("_Center3", new Vector4(mNoise.Interpolation(Time.time * 0.24f + 456.456f, LNoise.eInterpolation.kSmooth) * 2.0f, mNoise.Interpolation(Time.time * 0.30f + 567.567f, LNoise.eInterpolation.kSmooth) * 2.0f, 0.0f, 0.0f));
			mPlasmaMat.SetVector("_Phase", new Vector4(mPlasmaPhase + 0.33f + plasmaSpeed * 1.11f, mPlasmaPhase + 0.50f + plasmaSpeed * 1.99f, mPlasmaPhase + 0.75f + plasmaSpeed * 1.55f, 0.0f));
			// The first three scale components are noise times 0.2 plus 1 and the fourth is noise
			// times 0.5 plus 4.
			mPlasmaMat.SetVector("_Scale", new Vector4(mNoise.Interpolation(Time.time * 0.040f, LNoise.eInterpolation.kSmooth) * 0.2f + 1.0f, mNoise.Interpolation(Time.time * 0.045f, LNoise.eInterpolation.kSmooth) * 0.2f + 1.0f, mNoise.Interpolation(Time.time * 0.050f, LNoise.eInterpolation.kSmooth) * 0.2f + 1.0f, mNoise.Interpolation(Time.time * 0.055f, LNoise.eInterpolation.kSmooth) * 0.5f + 4.0f));
		}
	}

//-------------------------------------------------------------------------------------------------

	// computes loudness of current output data
	private float ComputeLoudness(int channel)
	{
		// fetch current output data
		float[] mSpectrumData = new float[1024];
		// Fills the buffer with the 1024 most recent output samples of the given channel.
		mAudioSource.GetOutputData(mSpectrumData, channel);

		// compute rms value
		float sum = 0;
		for (int i = 0; i < 1024; i++)
		{
			sum += (mSpectrumData[i] * mSpectrumData[i]);
		}
		// Root mean square of the samples.
		float rms = Mathf.Sqrt(sum / 1024.0f);

		// compute db value
		float db = 20.0f * Mathf.Log10(rms);

		// clip to -160..0
		if (db < -160)
		{
			// Silence gives rms 0, whose logarithm is negative infinity; the floor keeps it at
			// -160, below the -60 dB lower bound of the mapping in FixedUpdate.
			db = -160;
		}

		// Returns the level in decibels; rms 0.1 returns -20.
		return db;
	}
}
