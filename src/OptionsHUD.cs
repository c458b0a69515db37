/*
 * Runs the options hub screen, which offers four round category buttons and a box-shaped Back
 * button. Start builds and links the buttons and takes the music and sound-effect components from
 * the GlobalData object. OnGUI draws a flickering, zooming, rotating background and then the HUD.
 * A mouse click, an A press on the selected button, B or Escape, or the end of an idle countdown
 * sets a target scene, starts the fade-out and locks every button. FixedUpdate moves mScreenFade,
 * which is the alpha for everything drawn. Once the fade-out reaches zero it saves the global data
 * and loads the chosen scene a single time.
 */
using UnityEngine;

public class OptionsHUD : MonoBehaviour
{
    // Constants
    private const float cCountdown = 30.0f;

    // GUISkin
    public GUISkin aMenuSkin;

    // Textures
    public Texture aTexBackground;
    public Texture aTexSeparator;
    public Texture aTexButtonSheet;
    public Texture aTexButtonVideo;
    public Texture aTexButtonSound;
    public Texture aTexButtonControl;
    public Texture aTexButtonDifficulty;
    /// <summary>
    /// aTexCursor becomes the Back button's selection texture, cut to a sub-rectangle in Start;
    /// aTexCursorHex marks the round buttons. Both are used only when a controller is connected.
    /// </summary>
    public Texture aTexCursor;
    public Texture aTexCursorHex;

    // FadeMode
    private enum eFadeMode { kNone, kFadeIn, kFadeOut };
    /// <summary>
    /// Runs from 0 (invisible) to 1 (fully shown) and is the alpha for the background, title and
    /// buttons. It changes by 2 per second, so a full fade takes half a second.
    /// </summary>
    private float mScreenFade;
    private eFadeMode mFadeMode;
    /// <summary>
    /// The switch in FixedUpdate has no case for kNone, so reaching the end of a fade-out with
    /// kNone would load nothing.
    /// </summary>
    private enum eTargetScene { kNone, kMenu, kOptionsGraphics, kOptionsSound, kOptionsControl, kOptionsDifficulty };
    private eTargetScene mTargetScene;

    // Styles
    private GUIStyle mGUIStyleTextRightCenter;

    // Perlin Noise
    private LNoise mNoise = new LNoise();

    // Auto-load countdown
    private float mCountdown;
    /// <summary>
    /// FixedUpdate keeps running while the next level loads, and mScreenFade stays clamped at
    /// exactly 0. Without this flag the save and LoadLevel would repeat on every fixed step.
    /// </summary>
    private bool mLoadTriggered;

    // Script Links
    private GlobalData mGlobalDataScript;
    /// <summary>
    /// Set in Start from the object named GlobalData. If that object is missing, GameObject.Find
    /// returns null and Start throws at the GetComponent call.
    /// </summary>
    private MenuSFXControl mSFXControlScript;
    private MenuMusicControl mMusicControlScript;

    // GUI Elements
    private LGUITexture mGUITitle;
    private LGUIButton mGUIButtonVideo;
    private LGUIButton mGUIButtonSound;
    private LGUIButton mGUIButtonControl;
    private LGUIButton mGUIButtonDifficulty;
    private LGUIButton mGUIButtonBack;


    //
    // Public functions
    //
    public void Start()
    {
        // The screen starts fully transparent and fades in, and the idle countdown starts at 30
        // seconds.
        mScreenFade = 0.0f;
        mFadeMode = eFadeMode.kFadeIn;
        mTargetScene = eTargetScene.kNone;
        mCountdown = cCountdown;
        mLoadTriggered = false;

        // Only Slider uses this style.
        mGUIStyleTextRightCenter = aMenuSkin.FindStyle("textRightCenter");

        mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
        mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
        mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;
        mMusicControlScript.PlayMainTune();

        mSFXControlScript.PlayMenuFadeIn();

        // Title image cut from the shared button sheet with the coordinates in
        // Defines.guiTitleOptionsCrd.
        mGUITitle = new LGUITexture(new Vector2(0, -200), new Vector2(256, 50), aTexButtonSheet, Defines.guiTitleOptionsCrd);

        //
        // GUI ELEMENTS
        //
        mGUIButtonVideo = new LGUIButton(new Vector2(-145, 0), new Vector2(180, 180), aTexButtonVideo, aTexButtonVideo, aTexButtonVideo);
        // The four category buttons share size, circular hit region, sounds and effects. Only the
        // position and the last SetUpColorFX argument differ: Video 0, Control 0.2, Sound 0.4,
        // Difficulty 0.6 and Back 0.8.
        mGUIButtonVideo.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
        // Only the fourth sound slot is filled, so the navigation sound is the only sound these
        // buttons play themselves; the click sound comes from OnGUI.
        mGUIButtonVideo.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
        mGUIButtonVideo.SetDimmedColor(Defines.guiDimmedColor);
        mGUIButtonVideo.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0);
        mGUIButtonVideo.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
        mGUIButtonVideo.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
        // The controller check runs once here, so a controller connected later does not give the
        // buttons selection textures.
        if (LController.mControllerConnected)
            mGUIButtonVideo.SetSelectTex(aTexCursorHex);

        mGUIButtonSound = new LGUIButton(new Vector2(145, 0), new Vector2(180, 180), aTexButtonSound, aTexButtonSound, aTexButtonSound);
        mGUIButtonSound.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
        mGUIButtonSound.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
        mGUIButtonSound.SetDimmedColor(Defines.guiDimmedColor);
        mGUIButtonSound.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.4f);
        mGUIButtonSound.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
        mGUIButtonSound.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
        if (LController.mControllerConnected)
            mGUIButtonSound.SetSelectTex(aTexCursorHex);

        mGUIButtonControl = new LGUIButton(new Vector2(0, -85), new Vector2(180, 180), aTexButtonControl, aTexButtonControl, aTexButtonControl);
        mGUIButtonControl.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
        mGUIButtonControl.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
        mGUIButtonControl.SetDimmedColor(Defines.guiDimmedColor);
        mGUIButtonControl.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.2f);
        mGUIButtonControl.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
        mGUIButtonControl.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
        if (LController.mControllerConnected)
            mGUIButtonControl.SetSelectTex(aTexCursorHex);

        mGUIButtonDifficulty = new LGUIButton(new Vector2(0, 85), new Vector2(180, 180), aTexButtonDifficulty, aTexButtonDifficulty, aTexButtonDifficulty);
        mGUIButtonDifficulty.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
        mGUIButtonDifficulty.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
        mGUIButtonDifficulty.SetDimmedColor(Defines.guiDimmedColor);
        mGUIButtonDifficulty.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
        mGUIButtonDifficulty.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
        mGUIButtonDifficulty.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
        if (LController.mControllerConnected)
            mGUIButtonDifficulty.SetSelectTex(aTexCursorHex);

        // Back differs from the round buttons: it takes a sub-rectangle of the sheet
        // (Defines.guiButtonBackCrd), has a box hit region with factor 1.0 and no dimmed colour.
        mGUIButtonBack = new LGUIButton(new Vector2(0, 200), new Vector2(185, 50), aTexButtonSheet, aTexButtonSheet, aTexButtonSheet, Defines.guiButtonBackCrd);
        mGUIButtonBack.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
        mGUIButtonBack.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
        mGUIButtonBack.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white, Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.8f);
        mGUIButtonBack.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
        mGUIButtonBack.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
        // With a controller, Back starts selected, so directional input starts from Back. A press
        // of A right away returns to the main menu.
        if (LController.mControllerConnected) {
            mGUIButtonBack.SetSelectTex(aTexCursor);
            mGUIButtonBack.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
            mGUIButtonBack.Select(true);
        }

        // Each button gets eight neighbour slots. Back's only filled slot is the first one,
        // pointing to Difficulty, and Difficulty is the only button that lists Back, in its second
        // slot.
        mGUIButtonControl.SetLinkage(null, mGUIButtonDifficulty, mGUIButtonVideo, mGUIButtonSound, null, mGUIButtonSound, mGUIButtonVideo, null);
        mGUIButtonVideo.SetLinkage(mGUIButtonControl, mGUIButtonDifficulty, null, mGUIButtonControl, mGUIButtonControl, mGUIButtonDifficulty, null, null);
        mGUIButtonSound.SetLinkage(mGUIButtonControl, mGUIButtonDifficulty, mGUIButtonControl, null, null, null, mGUIButtonDifficulty, mGUIButtonControl);
        mGUIButtonDifficulty.SetLinkage(mGUIButtonControl, mGUIButtonBack, mGUIButtonVideo, mGUIButtonSound, mGUIButtonSound, null, null, mGUIButtonVideo);
        mGUIButtonBack.SetLinkage(mGUIButtonDifficulty, null, null, null, null, null, null, null);

        LController.SetReleaseLock();
    }

    public void FixedUpdate()
    {
        // Update screen fade
        if (mFadeMode == eFadeMode.kFadeIn) {
            // Fade-in rises by fixedDeltaTime * 2 per step and is capped at 1. With a 0.02 s step
            // that takes 25 steps.
            mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2.0f, 1.0f);
        }
        else if (mFadeMode == eFadeMode.kFadeOut) {
            // The exact comparison with 0 works because the Mathf.Max below clamps the fade to
            // exactly 0.0f. The load therefore starts one step after the fade bottoms out.
            if (mScreenFade == 0.0f && mLoadTriggered == false) 
            {
                mLoadTriggered = true;

                // Counted and saved on every departure, including the return to MainMenu, before
                // the level load begins.
                mGlobalDataScript.aOptionsCalls++;
                mGlobalDataScript.SaveData();

                switch (mTargetScene) {
                    case eTargetScene.kMenu:
                        Application.LoadLevel("MainMenu");
                        break;
                    case eTargetScene.kOptionsGraphics:
                        Application.LoadLevel("OptionsGraphics");
                        break;
                    case eTargetScene.kOptionsSound:
                        Application.LoadLevel("OptionsSound");
                        break;
                    case eTargetScene.kOptionsControl:
                        Application.LoadLevel("OptionsControl");
                        break;
                    case eTargetScene.kOptionsDifficulty:
                        Application.LoadLevel("OptionsDifficulty");
                        break;
                }
            }
            // Keeps decreasing after the load starts; the clamp holds it at 0.
            mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2.0f, 0.0f);
        }

        // Applied on every fixed step, so the audio volume always follows the stored master
        // volume. After this, mCountdown loses fixedDeltaTime per step, which drives the timeout
        // in OnGUI.
        AudioListener.volume = mGlobalDataScript.aMasterVolume;

        // Auto-load countdown
        mCountdown -= Time.fixedDeltaTime;
    }

    public void OnGUI()
    {
        // Setup for skin
        GUI.skin = aMenuSkin;

        // Screen fade
        Color tTempColor = Color.white;
        // Multiplies the colour by 1 plus 5% of a smooth noise sample taken at Time.time * 54.3,
        // giving a fast brightness flicker around normal. The alpha is the screen fade.
        float tIlluminationFade = mNoise.Interpolation(Time.time * 54.3f, LNoise.eInterpolation.kSmooth) * 0.05f + 1.0f;
        tTempColor.r *= tIlluminationFade;
        tTempColor.g *= tIlluminationFade;
        tTempColor.b *= tIlluminationFade;
        tTempColor.a = mScreenFade;
        GUI.color = tTempColor;

        // Background scaling and rotation
        float tBackgroundZoom = LAUX.Remap(Mathf.Sin(Time.time * 0.1f), -1, 1, 1.3f, 1.4f);
        // The zoom remaps sin(Time.time * 0.1) from [-1, 1] to [1.3, 1.4], a cycle of about 63
        // seconds. Rotation is Time.time in degrees, one turn every 360 seconds. The background
        // below is a square as wide as the screen, shifted up by half the width-height difference
        // to centre it vertically. At 1920x1080 it spans y -420 to 1500, centred at 540, and the
        // 1.3 minimum zoom keeps the corners covered while it turns.
        GUIUtility.ScaleAroundPivot(new Vector2(tBackgroundZoom, tBackgroundZoom), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
        GUIUtility.RotateAroundPivot(Time.time, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

        // Draw background
        GUI.DrawTexture(new Rect(0, -(Screen.width - Screen.height) * 0.5f, Screen.width, Screen.width), aTexBackground);

        // Reset GUI Matrix
        GUI.matrix = Matrix4x4.identity;

        // HUD scaling
        float tHUDScale = LAUX.GetHUDScale(480);
        // The HUD is scaled about the screen centre by LAUX.GetHUDScale(480), and the background's
        // matrix is reset first so this scale does not stack on the zoom.
        GUIUtility.ScaleAroundPivot(new Vector2(tHUDScale, tHUDScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

        // Draw HUD
        GUI.color = new Color(1, 1, 1, mScreenFade);
        mGUITitle.SetGlobalFade(mScreenFade);
        mGUITitle.Draw();

        bool tPressed = false;
        // Read once per OnGUI call and shared by all five button checks below.
        bool tKeyDown = LController.mButtonA.KeyTriggered();
        bool tKeyBackDown = LController.mButtonB.KeyTriggered() || Input.GetKeyDown(KeyCode.Escape);

        // Render Difficulty Reg
        mGUIButtonDifficulty.SetGlobalFade(mScreenFade);
        mGUIButtonDifficulty.Draw();
        // A button fires on a mouse click or on A while it is selected, and only while clickable.
        // Checks run Difficulty, Video, Sound, Control, Back. Buttons are locked only at the end
        // of the call, so if two fire in one call the later one's scene wins.
        if (mGUIButtonDifficulty.GetClickState() == LGUIButton.eClickState.kClickTriggered || (tKeyDown && mGUIButtonDifficulty.IsSelected())) {
            if (mGUIButtonDifficulty.GetClickableState() == true) {
                mTargetScene = eTargetScene.kOptionsDifficulty;
                mFadeMode = eFadeMode.kFadeOut;
                tPressed = true;
                mSFXControlScript.PlayClickButton();
            }
        }

        // Render Video Reg
        mGUIButtonVideo.SetGlobalFade(mScreenFade);
        mGUIButtonVideo.Draw();
        if (mGUIButtonVideo.GetClickState() == LGUIButton.eClickState.kClickTriggered || (tKeyDown && mGUIButtonVideo.IsSelected())) {
            if (mGUIButtonVideo.GetClickableState() == true) {
                mTargetScene = eTargetScene.kOptionsGraphics;
                mFadeMode = eFadeMode.kFadeOut;
                tPressed = true;
                mSFXControlScript.PlayClickButton();
            }
        }

        // Render Sound Reg
        mGUIButtonSound.SetGlobalFade(mScreenFade);
        mGUIButtonSound.Draw();
        if (mGUIButtonSound.GetClickState() == LGUIButton.eClickState.kClickTriggered || (tKeyDown && mGUIButtonSound.IsSelected())) {
            if (mGUIButtonSound.GetClickableState() == true) {
                mTargetScene = eTargetScene.kOptionsSound;
                mFadeMode = eFadeMode.kFadeOut;
                tPressed = true;
                mSFXControlScript.PlayClickButton();
            }
        }

        // Render Control Reg
        mGUIButtonControl.SetGlobalFade(mScreenFade);
        mGUIButtonControl.Draw();
        if (mGUIButtonControl.GetClickState() == LGUIButton.eClickState.kClickTriggered || (tKeyDown && mGUIButtonControl.IsSelected())) {
            if (mGUIButtonControl.GetClickableState() == true) {
                mTargetScene = eTargetScene.kOptionsControl;
                mFadeMode = eFadeMode.kFadeOut;
                tPressed = true;
                mSFXControlScript.PlayClickButton();
            }
        }

        // Render Back Button
        mGUIButtonBack.SetGlobalFade(mScreenFade);
        mGUIButtonBack.Draw();
        // && binds tighter than ||, so this reads (click, or A on Back, or B/Escape) and
        // clickable, or else countdown expired and no fade-out running. The timeout branch ignores
        // the clickable state. The fade-out check makes it fire once rather than on every call.
        // Only controller directions reset the countdown, so after 30 seconds without them the
        // screen returns to MainMenu even while the mouse is in use.
        if ((mGUIButtonBack.GetClickState() == LGUIButton.eClickState.kClickTriggered || (tKeyDown && mGUIButtonBack.IsSelected()) || tKeyBackDown) && mGUIButtonBack.GetClickableState() == true || mCountdown < 0.0f && mFadeMode != eFadeMode.kFadeOut) {
            mTargetScene = eTargetScene.kMenu;
            mFadeMode = eFadeMode.kFadeOut;
            tPressed = true;
            mSFXControlScript.PlayClickButton();
        }


        //
        // USER INPUT
        //

            if (LController.mControllerConnected == true) {
                // The first match wins: pad left, pad right, up (pad or stick at 0), down (pad or
                // stick at 180), then the stick diagonals at 60, 120, 240 and 300.
                LGUILinker.eSelectionDirection tSelectionDirection = LGUILinker.eSelectionDirection.None;
                if (LController.mButtonPadLeft.KeyTriggered() == true)
                    tSelectionDirection = LGUILinker.eSelectionDirection.Left;
                else if (LController.mButtonPadRight.KeyTriggered() == true)
                    tSelectionDirection = LGUILinker.eSelectionDirection.Right;
                else if (LController.mButtonPadUp.KeyTriggered() == true || LController.mStickL0.MaxTriggered() == true)
                    tSelectionDirection = LGUILinker.eSelectionDirection.Up;
                else if (LController.mButtonPadDown.KeyTriggered() == true || LController.mStickL180.MaxTriggered() == true)
                    tSelectionDirection = LGUILinker.eSelectionDirection.Down;
                else if (LController.mStickL60.MaxTriggered() == true)
                    tSelectionDirection = LGUILinker.eSelectionDirection.UpRight;
                else if (LController.mStickL120.MaxTriggered() == true)
                    tSelectionDirection = LGUILinker.eSelectionDirection.DownRight;
                else if (LController.mStickL240.MaxTriggered() == true)
                    tSelectionDirection = LGUILinker.eSelectionDirection.DownLeft;
                else if (LController.mStickL300.MaxTriggered() == true)
                    tSelectionDirection = LGUILinker.eSelectionDirection.UpLeft;

                // Only the first selected button in this order moves the selection.
                if (mGUIButtonDifficulty.IsSelected() == true)
                    mGUIButtonDifficulty.Traverse(tSelectionDirection);
                else if (mGUIButtonVideo.IsSelected() == true)
                    mGUIButtonVideo.Traverse(tSelectionDirection);
                else if (mGUIButtonSound.IsSelected() == true)
                    mGUIButtonSound.Traverse(tSelectionDirection);
                else if (mGUIButtonControl.IsSelected() == true)
                    mGUIButtonControl.Traverse(tSelectionDirection);
                else if (mGUIButtonBack.IsSelected() == true)
                    mGUIButtonBack.Traverse(tSelectionDirection);

                // Any recognised direction restarts the 30-second countdown, even when the current
                // button has no neighbour that way.
                if (tSelectionDirection != LGUILinker.eSelectionDirection.None)
                    mCountdown = cCountdown;
            }

        //
        // End Of Level
        //
        if (tPressed) {
            // After a press every button stops being clickable, so no second target can replace
            // the chosen scene during the fade-out. Nothing here enables them again; the next
            // scene load ends this screen.
            mGUIButtonVideo.SetClickable(false);
            mGUIButtonSound.SetClickable(false);
            mGUIButtonControl.SetClickable(false);
            mGUIButtonDifficulty.SetClickable(false);
            mGUIButtonBack.SetClickable(false);
        }
    }

    /// <summary>
    /// Draws the label as a 190x30 box in the right-aligned style, with a 200x20 slider 200 pixels
    /// to its right and 5 lower. It returns the slider's new value, clamped to 0 to 1.
    /// </summary>
    float Slider(int xPos, int yPos, string label, float value)
    {
        GUI.Box(new Rect(xPos, yPos, 190, 30), label, mGUIStyleTextRightCenter);
        return GUI.HorizontalSlider(new Rect(xPos + 200, yPos + 5, 200, 20), value, 0.0F, 1.0F);
    }
}
