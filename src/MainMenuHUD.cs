/*
 * Runs the main menu scene. Start reads saved progress from the GlobalData object to decide which
 * of nine circular buttons flash or start dimmed. It then places them on a grid and links them for
 * controller navigation. OnGUI draws the buttons on every GUI event. A click, an A press, Escape,
 * the expired credits timer or a cheat result stores a target scene, switches to fade-out and
 * locks all buttons. FixedUpdate moves the shared mScreenFade value toward 1 or 0. When it reaches
 * 0 during fade-out, it saves data and loads the chosen scene exactly once. Update animates the
 * light, camera and two materials from noise every frame, whatever the fade state.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class MainMenuHUD : MonoBehaviour
{
    private const float cButtonFullTime = 5.0f;
    /// <summary>
    /// Seconds of fixed-step time before OnGUI opens the credits on its own. Any controller
    /// direction in OnGUI restarts the count from 130.
    /// </summary>
    private const	float	cCreditsCountdown = 130.0f;

    public			GUISkin			aMenuSkin;											// The gui style set for the game
    public			Texture			aTexBlack;											// Texture for fade to black
    public			Texture			aTexMissions;										// Texture of the MISSIONS button
    public			Texture			aTexArtifacts;									// Texture of the ARTIFACTS button
    public			Texture			aTexHelp;												// Texture of the HELP button
    public			Texture			aTexCredits;										// Texture of the CREDITS button
    public			Texture			aTexJukebox;										// Texture of the JUKEBOX button
    public			Texture			aTexChronicles;									// Texture of the CHRONICLES button
    public			Texture			aTexTritonLog;									// Texture of the TRITONLOG button
    public			Texture			aTexOptions;										// Texture of the OPTIONS button
    public			Texture			aTexGames;										// Texture of the GAMES button
    public			Texture			aTexEmpty;											// Texture for an empty gui element
    /// <summary>
    /// Used as the selection texture only when a controller is connected at Start.
    /// </summary>
    public			Texture			aTexCursor;											// Texture for the mouse cursor

    /// <summary>
    /// 0 means a fully black overlay and invisible buttons, and 1 means fully visible. FixedUpdate
    /// moves it by 2 per second, so a full fade takes 0.5 s. OnGUI uses it as overlay alpha, button
    /// fade and the Escape gate.
    /// </summary>
    private			float				mScreenFade;										// Overall GUI fade
    /// <summary>
    /// Seconds that fade-out holds before mScreenFade starts to drop. Only the reset cheat sets it,
    /// to 2 s.
    /// </summary>
    private		float				mFadeDelay;											// Delay for new fade operation
    /// <summary>
    /// Start sets this to kFadeIn, and every exit path in OnGUI sets kFadeOut. No code here sets it
    /// back, so one fade-out leads to one scene change.
    /// </summary>
    private		eFadeMode		mFadeMode;											// The fade mode of the HUD
  /// <summary>
  /// Written by OnGUI together with the switch to fade-out. Read by FixedUpdate to pick the scene
  /// to load and to decide whether audio fades with the screen.
  /// </summary>
  private eTargetScene mTargetScene; // The target scene after the fade
	private		int					mDifficultyLevel;								// Current difficulty level
	/// <summary>
	/// Extra light intensity that Update adds to the noise intensity. It is set to 3 when the flash
	/// sound plays and decays by 3 per second, so a flash fades in one second. While it is above
	/// 1.5, the first half second, no new flash sound starts.
	/// </summary>
	private		float					mDynLightFactor;								// Factor for dynamic light changes
  /// <summary>
  /// Decremented every fixed step, including during fades. Once it is negative and no fade-out is
  /// running, OnGUI starts the credits.
  /// </summary>
  private float mCreditsCountdown;     // Countdown till credits display starts
  /// <summary>
  /// mScreenFade stays at 0 on every later fixed step after fade-out ends. This flag keeps saving
  /// and LoadLevel from running again on those steps.
  /// </summary>
  private bool mLoadTriggered;         // Scene load already triggered

  private			Transform		mLightMainTrs;									// Light transform
  private Light mLightMainLgt;	// Light component
	private		Transform		mCamGrpTrs;											// Tansform of the Camera Group
	private		Transform		mCamTrs;												// Transform of the Camera itself
	private		Material		mEffectMat;											// Effect material
	private		Material		mLineMat;												// Line Material
	private		Camera			mCam;														// Camera component
	private		GameObject	mAudioListenerObj;									// Gameobject of the audio listener

	private		LGUIButton	mGUIButtonMissions;									// GUI button
	private		LGUIButton	mGUIButtonArtifacts;								// GUI button
	private		LGUIButton	mGUIButtonHelp;											// GUI button
	private		LGUIButton	mGUIButtonCredits;									// GUI button
	private		LGUIButton	mGUIButtonJukebox;									// GUI button
	private		LGUIButton	mGUIButtonChronicles;								// GUI button
	private		LGUIButton	mGUIButtonTritonLog;								// GUI button
	private		LGUIButton	mGUIButtonOptions;									// GUI button
	private		LGUIButton	mGUIButtonGames;										// GUI button
	private		LGUITexture	mGUITexEmptyLeft;										// Gui texture
	private		LGUITexture	mGUITexEmptyRight;									// Gui texture
	private		LGUITexture	mGUITexEmptyTop;										// Gui texture
	private		LGUITexture	mGUITexEmptyBottom;									// Gui texture

  private GlobalData				mGlobalDataScript;							// Component of the global script instance
  private MenuSFXControl    mSFXControlScript;              // Script controling the menu sound effects
  private MenuMusicControl  mMusicControlScript;            // Script controling the menu music
  private Cheat							mCheat;													// Cheat instance

  /// <summary>
  /// Single noise source for the light, camera, material and brightness animation and for the
  /// random flash trigger. All of them sample it at different time scales.
  /// </summary>
  private LNoise mNoise = new LNoise();

	// MonoBehaviours
	public void Start()
	{
		// Make sure we are unpaused (could be escape from a game)
		Time.timeScale = 1.0f;

		// Variable initialisation
		mScreenFade = 0.0f;
		mFadeDelay = 0.0f;
		// Starting at fade 0 in kFadeIn mode makes the menu rise from black over 0.5 s, with no
		// scene selected.
		mFadeMode = eFadeMode.kFadeIn;
		mTargetScene = eTargetScene.kNone;
		mDynLightFactor = 0.0f;
		// The idle timer starts at the full 130 s on every menu entry.
		mCreditsCountdown = cCreditsCountdown;
		mLoadTriggered = false;

		// The scene must contain objects named LightMain, CameraGrp, Camera, EFFECT and LINE.
		// GameObject.Find returns null for a missing one, and the member access after it then
		// throws.
		mLightMainTrs = GameObject.Find ("LightMain").transform;
		mLightMainLgt = mLightMainTrs.light;
		mCamGrpTrs = GameObject.Find("CameraGrp").transform;
		mCamTrs = GameObject.Find("Camera").transform;
		// renderer.material hands back a per-renderer instance. So the colour changes in Update
		// affect only these two objects and not the shared material asset.
		mEffectMat = GameObject.Find("EFFECT").renderer.material;
		mLineMat = GameObject.Find("LINE").renderer.material;
		mCam = mCamTrs.camera;

    // All three scripts are taken from the same GlobalData object. The string form of GetComponent
    // with an as-cast leaves the field null if a component is absent.
    mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
    mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
	  mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;
		// The cheat tracker gets the global data at construction. OnGUI feeds it corner clicks and
		// polls its Main result.
		mCheat = new Cheat(mGlobalDataScript);

		Camera cam = GameObject.Find("Camera").camera;

		// Check how many pages are still to be viewed
	  mDifficultyLevel = (int)mGlobalDataScript.aDifficultyLevel;
    // A negative highest level means nothing is solved yet on this difficulty. The check below
    // uses it as an index into the page tables only when it is 0 or more.
    int narulLevel = mGlobalDataScript.aDifficultyData[mDifficultyLevel].highestLevelSolved;
    bool newChronicles = false;
		if (narulLevel >= 0)
	    {
			// For example, with highest level 3, the chronicles flash if either viewed counter is
			// below narulApocalypticPages[3] or narulElderPages[3] respectively.
			if (mGlobalDataScript.aDifficultyData[mDifficultyLevel].narulApocalypticPagesViewed < Defines.narulApocalypticPages[narulLevel] ||
		  		mGlobalDataScript.aDifficultyData[mDifficultyLevel].narulElderPagesViewed < Defines.narulElderPages[narulLevel])
	    	{
	    		newChronicles = true;
	    	}
	    }
		bool newArtifact = false;
		// Any artifact count above the viewed count, as reported by NumArtifacts, makes the
		// artifacts button flash.
		if (mGlobalDataScript.aDifficultyData[mDifficultyLevel].artifactsViewed < mGlobalDataScript.NumArtifacts())
			newArtifact = true;
		bool tritonLogActive = false;
		// The log button stays dimmed until the highest solved level on this difficulty reaches
		// numTrainingLevel.
		if (mGlobalDataScript.aDifficultyData[mDifficultyLevel].highestLevelSolved >= Defines.numTrainingLevel)
		{
			tritonLogActive = true;
		}

		// Taking the maximum of slots 0, 1 and 2 lets progress on any difficulty unlock jukebox
		// tracks. For example, values -1, 4 and 2 give 4.
		int highestlevelsolved = Math.Max(Math.Max(mGlobalDataScript.aDifficultyData[0].highestLevelSolved,
		                                           mGlobalDataScript.aDifficultyData[1].highestLevelSolved),
		                                  mGlobalDataScript.aDifficultyData[2].highestLevelSolved);
		bool newJukeboxTrack = false;
		// The && short-circuits, so -1 never indexes jukeboxTracksLevel. With 4 from the example
		// above, the button flashes when fewer than jukeboxTracksLevel[4] pages were visited.
		if (highestlevelsolved >= 0 && mGlobalDataScript.aJukeboxPagesVisited < Defines.jukeboxTracksLevel[highestlevelsolved])
		{
			newJukeboxTrack = true;			
		}

		// Start background music
		mMusicControlScript.PlayMainTune();
		// Play the fade in sound
		mSFXControlScript.PlayMenuFadeIn();

		// Set up GUI elements
		Vector2 buttonSize = new Vector2(160, 160);
		Vector2 unusedButtonSize = new Vector2(140, 140);
		Vector2 unusedTextureSize = new Vector2(100, 100);
		// The four hint textures sit two grid steps out on each axis: (-240, 0), (240, 0), (0,
		// 140) and (0, -140). OnGUI pulses them one after another.
		mGUITexEmptyLeft = new LGUITexture(GetButtonPos(-2, 0), unusedTextureSize, aTexEmpty);
		mGUITexEmptyRight = new LGUITexture(GetButtonPos(2, 0), unusedTextureSize, aTexEmpty);
		mGUITexEmptyTop = new LGUITexture(GetButtonPos(0, 2), unusedTextureSize, aTexEmpty);
		mGUITexEmptyBottom = new LGUITexture(GetButtonPos(0, -2), unusedTextureSize, aTexEmpty);

		
		// Missions sits at the grid centre. All nine buttons share the 0.85 circular hit region,
		// the navigation sound callback, the dimmed colour and the click colour and scale effects.
		// They differ in position, size and up-colour effect.
		mGUIButtonMissions = new LGUIButton(GetButtonPos(0, 0), 
		                                    buttonSize, aTexMissions, aTexMissions, aTexMissions);
		mGUIButtonMissions.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
		mGUIButtonMissions.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonMissions.SetDimmedColor(Defines.guiDimmedColor);
		// The last argument differs per button: 0 here, then 0.05, 0.1, 0.15, 0.2, 0.25, 0.3, 0.35
		// and 0.4 for the others. The flashing variants pass 0.
		mGUIButtonMissions.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, 
		                               Defines.guiImpulseColor, Color.white, 
		                               Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.0f);
		mGUIButtonMissions.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, 
		                                   Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonMissions.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, 
		                                   Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		// With a controller, Missions starts selected, so the A button and pad directions have a
		// button to act on. The other buttons only receive the cursor texture.
		if (LController.mControllerConnected)
		{
			mGUIButtonMissions.SetSelectTex(aTexCursor);
			mGUIButtonMissions.Select(true);
		}
		
		
		// Artifacts at grid (-1, -1), which is (-120, -70).
		mGUIButtonArtifacts = new LGUIButton(GetButtonPos(-1, -1), 
		                                     unusedButtonSize, aTexArtifacts, aTexArtifacts, aTexArtifacts);
		mGUIButtonArtifacts.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
		mGUIButtonArtifacts.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonArtifacts.SetDimmedColor(Defines.guiDimmedColor);
		mGUIButtonArtifacts.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, 
		                                    Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonArtifacts.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, 
		                                    Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		// Unviewed artifacts replace the shared impulse effect with a sinus flash between the two
		// new-flash colours. The jukebox and chronicles buttons use the same pattern below.
		if (newArtifact)
			mGUIButtonArtifacts.SetUpColorFX(LGUIButton.eUpColorFX.kSinus, true, 
			                                 Defines.guiNewFlashColor1, Defines.guiNewFlashColor2, Defines.guiNewFlashSpeed, 0.0f, 0.0f);
		else
			mGUIButtonArtifacts.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, 
			                                 Defines.guiImpulseColor, Color.white, 
			                                 Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.05f);
		if (LController.mControllerConnected)
			mGUIButtonArtifacts.SetSelectTex(aTexCursor);
		
		
		// Help at grid (-2, 2), which is (-240, 140).
		mGUIButtonHelp = new LGUIButton(GetButtonPos(-2, 2), 
		                                unusedButtonSize, aTexHelp, aTexHelp, aTexHelp);
		mGUIButtonHelp.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
		mGUIButtonHelp.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonHelp.SetDimmedColor(Defines.guiDimmedColor);
		mGUIButtonHelp.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, 
		                            Defines.guiImpulseColor, Color.white, 
		                            Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.4f);
		mGUIButtonHelp.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, 
		                               Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonHelp.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, 
		                               Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		if (LController.mControllerConnected)
			mGUIButtonHelp.SetSelectTex(aTexCursor);
		
		
		// Credits at grid (-1, 1), which is (-120, 70). Besides a click, the idle countdown in
		// OnGUI also opens it.
		mGUIButtonCredits = new LGUIButton(GetButtonPos(-1, 1), 
		                                   unusedButtonSize, aTexCredits, aTexCredits, aTexCredits);
		mGUIButtonCredits.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
		mGUIButtonCredits.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonCredits.SetDimmedColor(Defines.guiDimmedColor);
		mGUIButtonCredits.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, 
		                               Defines.guiImpulseColor, Color.white, 
		                               Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.2f);
		mGUIButtonCredits.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, 
		                                  Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonCredits.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, 
		                                  Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		if (LController.mControllerConnected)
			mGUIButtonCredits.SetSelectTex(aTexCursor);
		
		
		// Jukebox at grid (-2, -2), which is (-240, -140).
		mGUIButtonJukebox = new LGUIButton(GetButtonPos(-2, -2), 
		                                   unusedButtonSize, aTexJukebox, aTexJukebox, aTexJukebox);
		mGUIButtonJukebox.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
		mGUIButtonJukebox.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonJukebox.SetDimmedColor(Defines.guiDimmedColor);
		mGUIButtonJukebox.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, 
		                                  Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonJukebox.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, 
		                                  Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);		                                  		                                  
		if (newJukeboxTrack)
			mGUIButtonJukebox.SetUpColorFX(LGUIButton.eUpColorFX.kSinus, true, 
			                               Defines.guiNewFlashColor1, Defines.guiNewFlashColor2, Defines.guiNewFlashSpeed, 0.0f, 0.0f);
		else
			mGUIButtonJukebox.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, 
			                               Defines.guiImpulseColor, Color.white, 
			                               Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.25f);		
		// Dimmed until some difficulty has at least one solved level, which uses the same maximum
		// that drives the flash check.
		mGUIButtonJukebox.SetDimmedState(highestlevelsolved >= 0 ? false : true);		
		if (LController.mControllerConnected)
			mGUIButtonJukebox.SetSelectTex(aTexCursor);
		
		
		// Chronicles at grid (1, 1), which is (120, 70).
		mGUIButtonChronicles = new LGUIButton(GetButtonPos(1, 1), 
		                                      unusedButtonSize, aTexChronicles, aTexChronicles, aTexChronicles);
		mGUIButtonChronicles.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
		mGUIButtonChronicles.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonChronicles.SetDimmedColor(Defines.guiDimmedColor);
		mGUIButtonChronicles.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, 
		                                     Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonChronicles.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, 
		                                     Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		if (newChronicles)
			mGUIButtonChronicles.SetUpColorFX(LGUIButton.eUpColorFX.kSinus, true, 
			                                  Defines.guiNewFlashColor1, Defines.guiNewFlashColor2, Defines.guiNewFlashSpeed, 0.0f, 0.0f);
		else
			mGUIButtonChronicles.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, 
			                                  Defines.guiImpulseColor, Color.white, 
			                                  Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.15f);
		if (LController.mControllerConnected)
			mGUIButtonChronicles.SetSelectTex(aTexCursor);
		
		
		// TritonLog at grid (1, -1), which is (120, -70). OnGUI sends its click to the Debriefing
		// scene.
		mGUIButtonTritonLog = new LGUIButton(GetButtonPos(1, -1), 
		                                     unusedButtonSize, aTexTritonLog, aTexTritonLog, aTexTritonLog);
		mGUIButtonTritonLog.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
		mGUIButtonTritonLog.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonTritonLog.SetDimmedColor(Defines.guiDimmedColor);
		mGUIButtonTritonLog.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, 
		                                 Defines.guiImpulseColor, Color.white, 
		                                 Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.1f);
		mGUIButtonTritonLog.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, 
		                                    Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonTritonLog.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, 
		                                    Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		// Dimmed while no level at or beyond numTrainingLevel is solved on the current difficulty.
		mGUIButtonTritonLog.SetDimmedState(!tritonLogActive);		
		if (LController.mControllerConnected)
			mGUIButtonTritonLog.SetSelectTex(aTexCursor);
		
		
		// Options at grid (2, -2), which is (240, -140).
		mGUIButtonOptions = new LGUIButton(GetButtonPos(2, -2), 
		                                   unusedButtonSize, aTexOptions, aTexOptions, aTexOptions);
		mGUIButtonOptions.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
		mGUIButtonOptions.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonOptions.SetDimmedColor(Defines.guiDimmedColor);
		mGUIButtonOptions.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, 
		                               Defines.guiImpulseColor, Color.white, 
		                               Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.3f);
		mGUIButtonOptions.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, 
		                                  Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonOptions.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, 
		                                  Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
		if (LController.mControllerConnected)
			mGUIButtonOptions.SetSelectTex(aTexCursor);
		
		
		// Games at grid (2, 2), which is (240, 140).
		mGUIButtonGames = new LGUIButton(GetButtonPos(2, 2), 
		                                 unusedButtonSize, aTexGames, aTexGames, aTexGames);
		mGUIButtonGames.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
		mGUIButtonGames.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
		mGUIButtonGames.SetDimmedColor(Defines.guiDimmedColor);
		mGUIButtonGames.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, 
		                             Defines.guiImpulseColor, Color.white, 
		                             Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.35f);
		mGUIButtonGames.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, 
		                                Defines.guiClickColor, Defines.guiClickDuration);
		mGUIButtonGames.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, 
		                                Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);		                                		                                
		if (LController.mControllerConnected)
			mGUIButtonGames.SetSelectTex(aTexCursor);		

		// Linkage between the buttons for controller navigation
		mGUIButtonMissions.SetLinkage(null, null,
		                              mGUIButtonArtifacts, 
		                              mGUIButtonTritonLog, mGUIButtonTritonLog, mGUIButtonChronicles, 
		                              mGUIButtonCredits, 
		                              mGUIButtonArtifacts);
		mGUIButtonTritonLog.SetLinkage(mGUIButtonOptions, 
		                               mGUIButtonChronicles, 
		                               mGUIButtonMissions, mGUIButtonOptions, mGUIButtonOptions, null, 
		                               mGUIButtonMissions, 
		                               null);
		mGUIButtonOptions.SetLinkage(null, mGUIButtonGames, 
		                             mGUIButtonTritonLog, 
		                             null, null, null, 
		                             mGUIButtonTritonLog, 
		                             null);
		mGUIButtonArtifacts.SetLinkage(mGUIButtonJukebox, mGUIButtonCredits, 
		                               mGUIButtonJukebox, 
		                               mGUIButtonMissions, null, mGUIButtonMissions, 
		                               null, 
		                               mGUIButtonJukebox);
		mGUIButtonJukebox.SetLinkage(null, mGUIButtonHelp, 
		                             null, 
		                             mGUIButtonArtifacts, null, mGUIButtonArtifacts, 
		                             null, 
		                             null);
		mGUIButtonChronicles.SetLinkage(mGUIButtonTritonLog, mGUIButtonGames, 
		                                mGUIButtonMissions, mGUIButtonGames, null, mGUIButtonGames, 
		                                null, 
		                                mGUIButtonMissions);
		mGUIButtonGames.SetLinkage(mGUIButtonOptions, null, 
		                           mGUIButtonChronicles,
		                           null, null, null, 
		                           null, 
		                           mGUIButtonChronicles);
		mGUIButtonCredits.SetLinkage(mGUIButtonArtifacts, mGUIButtonHelp, 
		                             mGUIButtonHelp, mGUIButtonMissions, mGUIButtonMissions, null,  
		                             mGUIButtonHelp, 
		                             null);
		mGUIButtonHelp.SetLinkage(mGUIButtonJukebox, null,
		                          null, 
		                          mGUIButtonCredits, mGUIButtonCredits, null, 
		                          null, 
		                          null);
		
		LController.SetReleaseLock();
		EtceteraAndroid.askForReview(2, 48, 120, 
		                             "Rate Gene Effect", 
		                             "If you enjoy Gene Effect, would you mind taking a moment to rate it? Thanks for your support!", 
		                             false);
	}
	
	// FixedUpdate
	public void FixedUpdate()
	{
		// Sceen fade
		if (mFadeMode == eFadeMode.kFadeIn)
		{
			// With fixed steps of 0.02 s, each step adds 0.04, so 25 steps reach the clamp at 1.
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);
		}
		else if (mFadeMode == eFadeMode.kFadeOut)
		{
			// Do the level loading
			if (mScreenFade == 0.0f && !mLoadTriggered)
			{
        mLoadTriggered = true;

        // Store menu usage stats
		mGlobalDataScript.aPreviousScene = Defines.eScenes.kMainMenu;
        mGlobalDataScript.aMainMenuCalls++;
	    mGlobalDataScript.SaveData();

	    // Debriefing, Jukebox and Credits stop the main tune before loading. These same three
	    // targets get their audio volume scaled by mScreenFade during fade-out, while all others
	    // keep the master volume.
	    switch (mTargetScene)
	    {
				    case eTargetScene.kMissions:
							Application.LoadLevel("Missions");
				      break;
				    case eTargetScene.kArtifacts:
							Application.LoadLevel("Artifacts");
				      break;
				    case eTargetScene.kChronicleSelection:
							Application.LoadLevel("ChronicleSelection");
				      break;
				    case eTargetScene.kDebriefing:
		          mMusicControlScript.StopMainTune();
							Application.LoadLevel("Debriefing");
				      break;
				    case eTargetScene.kHighscore:
							Application.LoadLevel("Highscore");
				      break;
				    case eTargetScene.kOptions:
							Application.LoadLevel("Options");
				      break;
				    case eTargetScene.kHelp:
							Application.LoadLevel("Help");
				      break;
				    case eTargetScene.kJukebox:
		          mMusicControlScript.StopMainTune();
							Application.LoadLevel("Jukebox");
				      break;
				    case eTargetScene.kCredits:
		          mMusicControlScript.StopMainTune();
							Application.LoadLevel("Credits");
				      return;
				    case eTargetScene.kGames:
							Application.LoadLevel("Games");
				      return;
            case eTargetScene.kTitle:
				      // Reached only through the reset cheat. It deletes every PlayerPrefs entry
				      // and writes that to disk before loading the Title scene.
				      PlayerPrefs.DeleteAll();
				      PlayerPrefs.Save();
							Application.LoadLevel("Title");
                break;
            case eTargetScene.kExit:
              // Application.Quit does nothing inside the Unity editor, so this path only ends a
              // built player.
              Application.Quit();
				      return;
	    }
			}
			
			// Regular fade
			if (mFadeDelay <= 0.0f)
			{
				mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f);
			}
			// Short delay
			else
			{
				mFadeDelay -= Time.fixedDeltaTime;
			}
		}

    // Change global volume, EXCEPT when loading a scene requiring the main tune
    if (mFadeMode == eFadeMode.kFadeOut && 
        (mTargetScene == eTargetScene.kCredits || mTargetScene == eTargetScene.kDebriefing || mTargetScene == eTargetScene.kJukebox))
      AudioListener.volume = mGlobalDataScript.aMasterVolume * mScreenFade;
    else
      AudioListener.volume = mGlobalDataScript.aMasterVolume;

		// Blink effect for sound
		if (mNoise.RandomNumberNorm((int)(Time.time * 3234.0f)) > 0.985f)
		{
			// Limit SFX volume changes
			if (mDynLightFactor < 1.5f)
			{
			  // Fires when the noise at a time-derived integer exceeds 0.985. The second argument
			  // is the light's x position times 2, so it follows the sweep set in Update, between
			  // -0.8 and 0.8. The other two arguments are noise values scaled by 0.1 and 0.3 and
			  // offset by 0.9 and 0.7.
			  mSFXControlScript.PlayLogoFlash(mNoise.RandomNumber((int)(Time.time * 44.4f)) * 0.1f + 0.9f, 
			                                  mLightMainTrs.position.x * 2.0f, 
			                                  mNoise.RandomNumber((int)(Time.time * 44.4f)) * 0.3f + 0.7f);
			  // The same value raises the light intensity in Update by 3, so the sound and the
			  // light flash together.
			  mDynLightFactor = 3.0f; // Reset
			}
		}
		else
		  mDynLightFactor = Math.Max(mDynLightFactor - Time.fixedDeltaTime * 3.0f, 0.0f);
		
    // Runs every fixed step with no upper bound. After 130 s without controller navigation, the
    // credits check in OnGUI becomes true.
    mCreditsCountdown -= Time.fixedDeltaTime;
	}
	
	// Update
	public void Update()
	{
		// Bring the light into action
		float time = Time.realtimeSinceStartup - 20.0f;
		// The light sweeps ±0.4 in x and ±0.2 in y at fixed depth -0.12. The two sine speeds
		// differ, so the path does not repeat quickly.
		mLightMainTrs.position = new Vector3(Mathf.Sin(time * 0.634f) * 0.4f,
		                                     Mathf.Sin(time  * 0.923f) * 0.2f,
		                                     -0.12f);
		// Note: Make the remapped noise for intensity +/-50%, because Unit sometimes kills the lights without a reason - or they simply disappear in general for specific FOVs
		mLightMainLgt.intensity = 	mNoise.Interpolation(time, LNoise.eInterpolation.kSmooth) * 0.4f + 0.5f
									+ mNoise.Interpolation(time * 27.765f, LNoise.eInterpolation.kSmooth) * 0.08f
		              + mDynLightFactor;
		// Each colour channel is 0.9 plus a tenth of its own noise track. The three speeds differ,
		// so the channels drift apart and give a slight colour flicker.
		mLightMainLgt.color = new Color(mNoise.Interpolation(time * 1.987f, LNoise.eInterpolation.kSmooth) * 0.1f + 0.9f, 
		                                mNoise.Interpolation(time * 2.213f, LNoise.eInterpolation.kSmooth) * 0.1f + 0.9f, 
		                                mNoise.Interpolation(time * 2.452f, LNoise.eInterpolation.kSmooth) * 0.1f + 0.9f);		
		
		// Bring the camera into action
		mCamGrpTrs.rotation = Quaternion.Euler(mNoise.Interpolation(time * 0.111f, LNoise.eInterpolation.kSmooth) * 10.0f + Mathf.Sin(time * 0.2f) * 25.0f, 
		                                       mNoise.Interpolation(time * 0.123f, LNoise.eInterpolation.kSmooth) * 10.0f + Mathf.Cos(time * 0.2f) * 20.0f, 
		                                       mNoise.Interpolation(time * 0.234f, LNoise.eInterpolation.kSmooth) * 10.0f);
		// Small noise rotation of up to 5 times the noise value per axis, applied locally on top
		// of the group rotation above.
		mCamTrs.localRotation = Quaternion.Euler(mNoise.Interpolation(time * 0.411f, LNoise.eInterpolation.kSmooth) * 5.0f, 
		                                         mNoise.Interpolation(time * 0.373f, LNoise.eInterpolation.kSmooth) * 5.0f, 
		                                         mNoise.Interpolation(time * 0.344f, LNoise.eInterpolation.kSmooth) * 5.0f);
		// The camera's local depth varies around -0.25 by a tenth of the noise. This depth also
		// drives the pan weight below.
		mCamTrs.localPosition = new Vector3(mNoise.Interpolation(time * 0.11f, LNoise.eInterpolation.kSmooth) * 0.008f, 
		                                    0.0f,
		                                    mNoise.Interpolation(time * 0.15f, LNoise.eInterpolation.kSmooth) * 0.1f - 0.25f); 
		// The camera depth goes through LAUX.RemapLimit with source range -0.4 to -0.1 and target
		// range 0 to 1, then through SmoothStep.
		float pan = Mathf.SmoothStep(0.0f, 1.0f, 
		                             LAUX.RemapLimit(mCamTrs.localPosition.z, -0.4f, -0.1f, 0.0f, 1.0f));
		// A pan of 0 keeps the group at the origin, and a pan of 1 applies the full noise offset
		// of 0.18 in x and 0.08 in y.
		mCamGrpTrs.localPosition = Vector3.Lerp(Vector3.zero, 
		                                        new Vector3(mNoise.Interpolation(time * 0.099f, LNoise.eInterpolation.kSmooth) * 0.18f, 
		                                                    mNoise.Interpolation(time * 0.134f, LNoise.eInterpolation.kSmooth) * 0.08f,
		                                                    0.0f), 
		                                        pan);
		// Note: Using unnormalized noise to have a better change for an extreme zoom once in a while
		mCam.fieldOfView = mNoise.Interpolation(time * 0.211f, LNoise.eInterpolation.kSmooth) * 10.0f + 75.0f;	
		
    // Change the emission of the harness line
    float intensity = Mathf.Clamp01(mNoise.Interpolation(time * 1.921f, LNoise.eInterpolation.kLinear) * 1.4f - 0.7f
                                    + mNoise.Interpolation(time * 29.135f, LNoise.eInterpolation.kLinear) * 0.3f) * 0.2f;
    // The intensity is clamped to 0..1 and then scaled by 0.2, so the emit colour peaks at (0.12,
    // 0.16, 0.2).
    mEffectMat.SetColor("_EmitColor", new Color(0.6f * intensity, 0.8f * intensity, intensity));
    
    // Change the color tint of the harness line
    float tint = mNoise.Interpolation(time * 17.567f, LNoise.eInterpolation.kLinear) * 0.1f + 0.8f;
    // The tint multiplies a fixed base of (0.5, 0.3, 0.05) by 0.8 plus a tenth of fast noise.
    mLineMat.SetColor("_Tint", new Color(0.5f * tint, 0.3f * tint, 0.05f * tint));
	}
	
	// OnGUI
	public void OnGUI()
	{
		// Set the currently used GUI skin, so all elements use our graphics
		GUI.skin = aMenuSkin;
		
		// Make sure we have the desired background color
		Color fadeColor = Color.black;
		// Do we still need to
		if (mScreenFade < 1.0f)
		{
			// Draw the overlay
			fadeColor.a = 1.0f - mScreenFade;
			// For example, fade 0.25 gives an overlay alpha of 0.75. The overlay is drawn before
			// the scale matrix is set, so it is sized in raw screen pixels.
			GUI.color = fadeColor;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.width), aTexBlack);
		}
		
		// Add some noise to the general brightness 
		fadeColor = Color.white;
		// A brightness multiplier of 1 plus a twentieth of fast noise, applied to all GUI drawn
		// after it.
		float noiseStrength = mNoise.Interpolation(Time.time * 54.3f, LNoise.eInterpolation.kSmooth) * 0.05f + 1.0f;
		fadeColor.r *= noiseStrength;
		fadeColor.g *= noiseStrength;
		fadeColor.b *= noiseStrength;
		// GUI alpha follows the fade, so the buttons drawn next appear and disappear together with
		// the overlay.
		fadeColor.a = mScreenFade;
		GUI.color = fadeColor;
		
		// Use scaled matrix replace to retain custom GUI skin styling
		GUI.matrix = Matrix4x4.identity;
		
		// Apply the scale transform
		float scale = LAUX.GetHUDScale(480);
		// Scales all following GUI drawing by the GetHUDScale(480) factor around the screen
		// centre. The corner buttons below reset this matrix again.
		GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
					
    // Set by every path that starts a fade-out in this event. It decides whether all buttons are
    // locked near the end of OnGUI.
    bool pressed = false;
    // Read once per event and shared by every button. Only the button that IsSelected reports
    // reacts to it.
    bool keyPressedA = LController.mButtonA.KeyTriggered();
    bool keyPressedEscape = Input.GetKeyDown(KeyCode.Escape);

    // Quit app?
    if (keyPressedEscape && mScreenFade >= 1.0f)
    {
      mTargetScene = eTargetScene.kExit;
      mFadeMode = eFadeMode.kFadeOut;
      pressed = true;
    }

    // Set up the GUI buttons
    mGUIButtonMissions.SetGlobalFade(mScreenFade);
    // Each button gets the fade value before Draw, and its click state is read only after Draw in
    // the same event.
    mGUIButtonMissions.Draw();
    if (mGUIButtonMissions.GetClickState() == LGUIButton.eClickState.kClickTriggered || (keyPressedA && mGUIButtonMissions.IsSelected()))
    {
      // Clickable? (can only click once)
	    if (mGUIButtonMissions.GetClickableState())
      {
        mTargetScene = eTargetScene.kMissions;
        mFadeMode = eFadeMode.kFadeOut;
        pressed = true;
        mSFXControlScript.PlayClickButton();
      }
    }

    mGUIButtonArtifacts.SetGlobalFade(mScreenFade);
    mGUIButtonArtifacts.Draw();
    if (mGUIButtonArtifacts.GetClickState() == LGUIButton.eClickState.kClickTriggered || (keyPressedA && mGUIButtonArtifacts.IsSelected()))
    {
      // Clickable? (can only click once)
	    if (mGUIButtonArtifacts.GetClickableState())
      {
        mTargetScene = eTargetScene.kArtifacts;
        mFadeMode = eFadeMode.kFadeOut;
        pressed = true;
        mSFXControlScript.PlayClickButton();
      }
    }
    
    mGUIButtonHelp.SetGlobalFade(mScreenFade);
    mGUIButtonHelp.Draw();
    if (mGUIButtonHelp.GetClickState() == LGUIButton.eClickState.kClickTriggered || (keyPressedA && mGUIButtonHelp.IsSelected()))
    {
      // Clickable? (can only click once)
	    if (mGUIButtonHelp.GetClickableState())
      {
        mTargetScene = eTargetScene.kHelp;
        mFadeMode = eFadeMode.kFadeOut;
        pressed = true;
        mSFXControlScript.PlayClickButton();
      }
    }

    mGUIButtonCredits.SetGlobalFade(mScreenFade);
    mGUIButtonCredits.Draw();
    // Unlike the other buttons, the clickable check covers only the click and A paths. The timer
    // path needs instead that no fade-out is already running, so it cannot replace a scene that
    // was already chosen.
    if (((mGUIButtonCredits.GetClickState() == LGUIButton.eClickState.kClickTriggered || 
         (keyPressedA && mGUIButtonCredits.IsSelected())) && mGUIButtonCredits.GetClickableState())
        || (mCreditsCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut))
    {
      // Clickable? (can only click once)
      mTargetScene = eTargetScene.kCredits;
      mFadeMode = eFadeMode.kFadeOut;
      pressed = true;
      mSFXControlScript.PlayClickButton();
    }
    
    mGUIButtonJukebox.SetGlobalFade(mScreenFade);
    mGUIButtonJukebox.Draw();
    // The dimmed state set in Start is not checked here, and the same click test as for the other
    // buttons applies.
    if (mGUIButtonJukebox.GetClickState() == LGUIButton.eClickState.kClickTriggered || (keyPressedA && mGUIButtonJukebox.IsSelected()))
    {
      // Clickable? (can only click once)
	    if (mGUIButtonJukebox.GetClickableState())
      {
        mTargetScene = eTargetScene.kJukebox;
        mFadeMode = eFadeMode.kFadeOut;
        pressed = true;
        mSFXControlScript.PlayClickButton();
      }
    }
    
    mGUIButtonChronicles.SetGlobalFade(mScreenFade);
    mGUIButtonChronicles.Draw();
    if (mGUIButtonChronicles.GetClickState() == LGUIButton.eClickState.kClickTriggered || (keyPressedA && mGUIButtonChronicles.IsSelected()))
    {
      // Clickable? (can only click once)
	    if (mGUIButtonChronicles.GetClickableState())
      {
        mTargetScene = eTargetScene.kChronicleSelection;
        mFadeMode = eFadeMode.kFadeOut;
        pressed = true;
        mSFXControlScript.PlayClickButton();
      }
    }
    
    mGUIButtonTritonLog.SetGlobalFade(mScreenFade);
    mGUIButtonTritonLog.Draw();
    if (mGUIButtonTritonLog.GetClickState() == LGUIButton.eClickState.kClickTriggered || (keyPressedA && mGUIButtonTritonLog.IsSelected()))
    {
      // Clickable? (can only click once)
	    if (mGUIButtonTritonLog.GetClickableState())
      {
        // The log button leads to the Debriefing scene, one of the three targets whose audio fades
        // out.
        mTargetScene = eTargetScene.kDebriefing;
        mFadeMode = eFadeMode.kFadeOut;
        pressed = true;
        mSFXControlScript.PlayClickButton();
      }
    }
    
    mGUIButtonOptions.SetGlobalFade(mScreenFade);
    mGUIButtonOptions.Draw();
    if (mGUIButtonOptions.GetClickState() == LGUIButton.eClickState.kClickTriggered || (keyPressedA && mGUIButtonOptions.IsSelected()))
    {
      // Clickable? (can only click once)
	    if (mGUIButtonOptions.GetClickableState())
      {
        mTargetScene = eTargetScene.kOptions;
        mFadeMode = eFadeMode.kFadeOut;
        pressed = true;
        mSFXControlScript.PlayClickButton();
      }
    }
    
    mGUIButtonGames.SetGlobalFade(mScreenFade);
    mGUIButtonGames.Draw();
    if (mGUIButtonGames.GetClickState() == LGUIButton.eClickState.kClickTriggered || (keyPressedA && mGUIButtonGames.IsSelected()))
    {
      // Clickable? (can only click once)
	    if (mGUIButtonGames.GetClickableState())
      {
        mTargetScene = eTargetScene.kGames;
        mFadeMode = eFadeMode.kFadeOut;
        pressed = true;
        mSFXControlScript.PlayClickButton();
      }
    }
    
    // Draw the hints
    float additionalScale = 0.6f * mScreenFade;
    mGUITexEmptyTop.SetGlobalFade(additionalScale * (Mathf.Sin(Time.time) * 0.5f + 0.5f));
    mGUITexEmptyTop.Draw();

    mGUITexEmptyRight.SetGlobalFade(additionalScale * (Mathf.Sin(Time.time + 0.8f) * 0.5f + 0.5f));
    mGUITexEmptyRight.Draw();
    
    mGUITexEmptyBottom.SetGlobalFade(additionalScale * (Mathf.Sin(Time.time + 1.6f) * 0.5f + 0.5f));
    mGUITexEmptyBottom.Draw();
    
    mGUITexEmptyLeft.SetGlobalFade(additionalScale * (Mathf.Sin(Time.time + 2.4f) * 0.5f + 0.5f));
    mGUITexEmptyLeft.Draw();

		// Invisible cheat buttons?
		if (Event.current.type != EventType.Layout)
		{
			// Identity matrix, so the corner squares use raw screen pixels and always touch the
			// real screen corners, whatever the HUD scale.
			GUI.matrix = Matrix4x4.identity;
			// Each square is 70 pixels with an empty label. The Rect values place one at each of
			// the four corners.
			float cheatSize = 70;
			if (GUI.Button(new Rect(0, 0, cheatSize, cheatSize), string.Empty))
			{
				mCheat.Click(Cheat.ePos.kTopLeft);
				mSFXControlScript.PlayCornerClick();
			}
			if (GUI.Button(new Rect(Screen.width - cheatSize, Screen.height - cheatSize, cheatSize, cheatSize), string.Empty))
			{
				mCheat.Click(Cheat.ePos.kBottomRight);
				mSFXControlScript.PlayCornerClick();
			}
			if (GUI.Button(new Rect(0, Screen.height - cheatSize, cheatSize, cheatSize), string.Empty))
			{
				mCheat.Click(Cheat.ePos.kBottomLeft);
				mSFXControlScript.PlayCornerClick();
			}
			if (GUI.Button(new Rect(Screen.width - cheatSize, 0, cheatSize, cheatSize), string.Empty))
			{
				mCheat.Click(Cheat.ePos.kTopRight);
				mSFXControlScript.PlayCornerClick();
			}
			
			// The cheat result is polled every non-layout event, and only the three listed types
			// trigger an action here.
			Cheat.eCheatType cheatType = mCheat.Main();
			switch(cheatType)
			{
	    	// Reset leads to the Title path in FixedUpdate, which clears PlayerPrefs. The 2 s
	    	// delay lets the confirmation sound play before the screen darkens.
	    	case Cheat.eCheatType.kReset:
	  			mTargetScene = eTargetScene.kTitle;
	  			mFadeMode = eFadeMode.kFadeOut;
	        mFadeDelay = 2.0f;
	  			mSFXControlScript.PlayDataInitialized();
	  			pressed = true;
	        break;
	    	case Cheat.eCheatType.kGodMode:
	    	  // God mode and the developer HUD only set flags in global data. pressed stays false,
	    	  // and the menu remains usable.
	    	  mGlobalDataScript.aCheatGodMode = true;
	    	  mSFXControlScript.PlayGodMode();
	        break;
	    	case Cheat.eCheatType.kHUD:
	    	  mGlobalDataScript.aCheatHUD = true;
	    	  mSFXControlScript.PlayDeveloperDisplay();
	        break;
			}
		}			

    // Make buttons unclickable when click was triggered
    if (pressed)
    {
      // All nine buttons are locked, and no code here unlocks them. The menu therefore accepts one
      // choice per scene load.
      mGUIButtonMissions.SetClickable(false);
      mGUIButtonArtifacts.SetClickable(false);
      mGUIButtonHelp.SetClickable(false);
      mGUIButtonCredits.SetClickable(false);
      mGUIButtonJukebox.SetClickable(false);
      mGUIButtonChronicles.SetClickable(false);
      mGUIButtonTritonLog.SetClickable(false);
      mGUIButtonOptions.SetClickable(false);    
      mGUIButtonGames.SetClickable(false);     
    }

    // Controller traversal over buttons
	  if (LController.mControllerConnected)
    {
		  // At most one direction is taken per event, in the order of the checks below. Pad
		  // buttons win over the stick, and pad up and down share their direction with stick 0 and
		  // 180. Any direction also restarts the credits countdown at the end of this block.
		  LGUILinker.eSelectionDirection selectionDirection = LGUILinker.eSelectionDirection.None;
		  if (LController.mButtonPadLeft.KeyTriggered())
		    selectionDirection = LGUILinker.eSelectionDirection.Left;
		  else if (LController.mButtonPadRight.KeyTriggered())
		    selectionDirection = LGUILinker.eSelectionDirection.Right;
		  else if (LController.mButtonPadUp.KeyTriggered() ||
		           LController.mStickL0.MaxTriggered())
		    selectionDirection = LGUILinker.eSelectionDirection.Up;
		  else if (LController.mButtonPadDown.KeyTriggered() ||
		           LController.mStickL180.MaxTriggered())
		    selectionDirection = LGUILinker.eSelectionDirection.Down;      
		  else if (LController.mStickL60.MaxTriggered())
		    selectionDirection = LGUILinker.eSelectionDirection.UpRight;      
		  else if (LController.mStickL120.MaxTriggered())
		    selectionDirection = LGUILinker.eSelectionDirection.DownRight;            
		  else if (LController.mStickL240.MaxTriggered())
		    selectionDirection = LGUILinker.eSelectionDirection.DownLeft;            
		  else if (LController.mStickL300.MaxTriggered())
		    selectionDirection = LGUILinker.eSelectionDirection.UpLeft;            
  	
		  // Only the first selected button in this fixed order is traversed. Traverse moves the
		  // selection along the links set up in Start.
		  if (mGUIButtonMissions.IsSelected())
        mGUIButtonMissions.Traverse(selectionDirection);
      else if (mGUIButtonArtifacts.IsSelected())
        mGUIButtonArtifacts.Traverse(selectionDirection);
      else if (mGUIButtonHelp.IsSelected())
        mGUIButtonHelp.Traverse(selectionDirection);
      else if (mGUIButtonCredits.IsSelected())
        mGUIButtonCredits.Traverse(selectionDirection);
      else if (mGUIButtonJukebox.IsSelected())
        mGUIButtonJukebox.Traverse(selectionDirection);
      else if (mGUIButtonChronicles.IsSelected())
        mGUIButtonChronicles.Traverse(selectionDirection);
      else if (mGUIButtonTritonLog.IsSelected())
        mGUIButtonTritonLog.Traverse(selectionDirection);
      else if (mGUIButtonOptions.IsSelected())
        mGUIButtonOptions.Traverse(selectionDirection);
      else if (mGUIButtonGames.IsSelected())
        mGUIButtonGames.Traverse(selectionDirection);
      
	    // Do not go into credits when controlling
	    if (selectionDirection != LGUILinker.eSelectionDirection.None)
	      mCreditsCountdown = cCreditsCountdown;
    }
	}	
	
	// Helper functions ---------------------------------------------------------------------------
	
	// Get position of a button at index position (0, 0)
	private Vector2 GetButtonPos(int indexX, int indexY)
	{
		// Grid steps are 120 units horizontally and 70 vertically. For example, (2, -2) gives
		// (240, -140) and (0, 0) gives the centre position (0, 0).
		Vector2 pos;
		pos.x = indexX * 120;
		pos.y = indexY * 70;
		return pos;
	}
	
	// Internal enums -----------------------------------------------------------------------------
	
	// Fade mode indicating which direction the screen fade is going
	private enum eFadeMode		{ kNone, kFadeIn, kFadeOut };

	// The fading can target different scenes
	private enum eTargetScene	{ kNone, kMissions, kArtifacts, kChronicleSelection, kDebriefing, kHighscore, kOptions, kCredits, kHelp, kJukebox, kTitle, kGames, kExit };	
}
