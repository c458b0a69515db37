/*
 * Runs the chronicle selection screen, which offers a Human, a Narul apocalyptic and a Narul elder
 * chronicle button plus a Back button. Start reads progress from the shared GlobalData object and
 * builds the buttons. OnGUI draws everything each GUI pass, reads mouse and controller input, and
 * on a choice records a target scene and switches to fade-out. FixedUpdate advances the fade. Once
 * fade-out reaches zero, it stores the choice in GlobalData, saves, and loads either the main menu
 * or the Chronicles scene. An idle countdown also sends the player back to the menu.
 */
using UnityEngine;

public class ChronicleSelectionHUD : MonoBehaviour
{
    /// <summary>
    /// Idle timeout in seconds; mCountdown starts here and is reset to it only when controller
    /// navigation picks a direction.
    /// </summary>
    private const float cCountdown = 30.0f;

    /// <summary>
    /// Noise source sampled every OnGUI pass to make the background brightness flicker.
    /// </summary>
    private LNoise mNoise = new LNoise();

    private enum eFadeMode { kNone = 0, kFadeIn, kFadeOut };
    private enum eTargetScene { kNone = 0, kMenu, kHuman, kNarulApo, kNarulElder };

    public GUISkin aMenuSkin;

    /// <summary>
    /// Screen opacity from 0 to 1, used as alpha for the background, title and every button;
    /// fade-in raises it and fade-out lowers it.
    /// </summary>
    private float mScreenFade;
    /// <summary>
    /// Only kFadeIn and kFadeOut are ever assigned; after fade-in reaches 1 the mode stays kFadeIn
    /// with the value clamped.
    /// </summary>
    private eFadeMode mFadeMode;
    /// <summary>
    /// Set together with kFadeOut in OnGUI and read in FixedUpdate once the fade reaches zero to
    /// pick the scene to load.
    /// </summary>
    private eTargetScene mTargetScene;
    private float mCountdown;
    /// <summary>
    /// Highest solved level for the current difficulty; negative means none, and then the two Narul
    /// buttons are dimmed and never highlighted.
    /// </summary>
    private int mHighestLevelSolved;
    /// <summary>
    /// Latches once the scene load has been requested, so that later fixed steps at zero fade do
    /// not request it again.
    /// </summary>
    private bool mLoadTriggered;

	public Texture aTexBackground;
    public Texture aTexHuman;
    public Texture aTexNarulApo;
    public Texture aTexNarulElder;
    public Texture aTexEmpty;    
    public Texture aTexButtonSheet;
    public Texture aTexCursor;
    public Texture aTexCursorHex;

    private LGUITexture mGUITitle;
    private LGUIButton mGUIButtonHuman;
    private LGUIButton mGUIButtonNarulApo;
    private LGUIButton mGUIButtonNarulElder;
    private LGUIButton mGUIButtonBack;

    private GameObject mAudioListenerObj = null;
    private GlobalData mGlobalDataScript = null;
    private MenuSFXControl mSFXControlScript = null;
    private MenuMusicControl mMusicControlScript = null;

    /// <summary>
    /// FixedUpdate does not run while Time.timeScale is 0, so without the reset below the fade and
    /// countdown could stall if an earlier scene left time paused.
    /// </summary>
    public void Start()
    {
        // Time
        Time.timeScale = 1.0f;

        // State
        mScreenFade = 0.0f;
        mFadeMode = eFadeMode.kFadeIn;
        mTargetScene = eTargetScene.kNone;
        mCountdown = cCountdown;
        mLoadTriggered = false;

        // Global data
        mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
        mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
        mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;
        // Progress is read per difficulty: aDifficultyLevel is cast to an index into
        // aDifficultyData.
        mHighestLevelSolved = mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].highestLevelSolved;

        bool highlightCrd = false;
        if (mHighestLevelSolved >= 0)
        {
            // The Narul apocalyptic button flashes when the player has viewed fewer pages than are
            // unlocked at the highest solved level. For example, with 3 unlocked pages and 2
            // viewed, highlightCrd becomes true.
            if (mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].narulApocalypticPagesViewed <
                Defines.narulApocalypticPages[mHighestLevelSolved])
            {
                highlightCrd = true;
            }
        }

        bool highlightEld = false;
        if (mHighestLevelSolved >= 0)
        {
            if (mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].narulElderPagesViewed <
                Defines.narulElderPages[mHighestLevelSolved])
            {
                highlightEld = true;
            }
        }

        // Setup GUI
        mGUITitle = new LGUITexture(
            new Vector2(0, -200),
            new Vector2(256, 50),
            aTexButtonSheet,  //tex 
            Defines.guiTitleChroniclesCrd);

        mGUIButtonHuman = new LGUIButton(
            new Vector2(0, -56),
            new Vector2(256, 256),
            aTexHuman,  //up 
            aTexHuman,  //down
            aTexEmpty); //dimmed
        // Every button is set up in the same order: hit region, navigation sound, dimmed colour,
        // idle colour effect, click colour and click scale effect, and a selection cursor only
        // when a controller is present.
        mGUIButtonHuman.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
        mGUIButtonHuman.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
        mGUIButtonHuman.SetDimmedColor(Defines.guiDimmedColor);
        mGUIButtonHuman.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white,
                                     Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.2f);
        mGUIButtonHuman.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
        mGUIButtonHuman.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
        // With a controller the Human button starts selected, so the Traverse chain in OnGUI has a
        // starting point. Without a controller no button is selected and only mouse clicks apply.
        if (LController.mControllerConnected)
        {
            mGUIButtonHuman.SetSelectTex(aTexCursorHex);
            mGUIButtonHuman.Select(true);
        }

        mGUIButtonNarulApo = new LGUIButton(
            new Vector2(-200, 56),
            new Vector2(256, 256),
            aTexNarulApo,  //up 
            aTexNarulApo,  //down
            aTexEmpty); //dimmed
        mGUIButtonNarulApo.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
        mGUIButtonNarulApo.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
        mGUIButtonNarulApo.SetDimmedColor(Defines.guiDimmedColor);
        // A sinus flash between the two "new" colours replaces the usual impulse effect to mark
        // unseen pages.
        if (highlightCrd)
        {
            mGUIButtonNarulApo.SetUpColorFX(LGUIButton.eUpColorFX.kSinus, true,
                                             Defines.guiNewFlashColor1, Defines.guiNewFlashColor2,
                                             Defines.guiNewFlashSpeed, 0.0f, 0.0f);
        }
        else
        {
            mGUIButtonNarulApo.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white,
            Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.0f);
        }
        mGUIButtonNarulApo.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
        mGUIButtonNarulApo.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
        if (LController.mControllerConnected)
        {
            mGUIButtonNarulApo.SetSelectTex(aTexCursorHex);
        }


        mGUIButtonNarulElder = new LGUIButton(
            new Vector2(200, 56),
            new Vector2(256, 256),
            aTexNarulElder,  //up 
            aTexNarulElder,  //down
            aTexEmpty); //dimmed
        mGUIButtonNarulElder.SetRegionType(LGUIButton.eRegionType.kCircle, 0.85f);
        mGUIButtonNarulElder.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
        mGUIButtonNarulElder.SetDimmedColor(Defines.guiDimmedColor);
        if (highlightEld)
        {
            mGUIButtonNarulElder.SetUpColorFX(LGUIButton.eUpColorFX.kSinus, true,
                                              Defines.guiNewFlashColor1, Defines.guiNewFlashColor2,
                                              Defines.guiNewFlashSpeed, 0.0f, 0.0f);
        }
        else
        {
            mGUIButtonNarulElder.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white,
            Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.4f);
        }
        mGUIButtonNarulElder.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
        mGUIButtonNarulElder.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);
        if (LController.mControllerConnected)
        {
            mGUIButtonNarulElder.SetSelectTex(aTexCursorHex);
        }

        mGUIButtonBack = new LGUIButton(
            new Vector2(0, 200),
            new Vector2(185, 50),
            aTexButtonSheet,  //up 
            aTexButtonSheet,  //down
            aTexButtonSheet,  //dimmed
            Defines.guiButtonBackCrd);
        mGUIButtonBack.SetRegionType(LGUIButton.eRegionType.kBox, 1.0f);
        mGUIButtonBack.SetSoundCB(null, null, null, mSFXControlScript.PlayMenuNavigation);
        mGUIButtonBack.SetUpColorFX(LGUIButton.eUpColorFX.kImpulse, true, Defines.guiImpulseColor, Color.white,
                                     Defines.guiImpulseSpeed, Defines.guiImpulseGap, 0.6f);
        mGUIButtonBack.SetClickColorFX(LGUIButton.eClickColorFX.kImpulse, Defines.guiClickColor, Defines.guiClickDuration);
        mGUIButtonBack.SetClickTrafoFX(LGUIButton.eClickTrafoFX.kScale, Defines.guiClickScaleFactor, Defines.guiClickScaleDuration);

        // The Back button uses the rectangular cursor, cut from a sub-rectangle of the cursor
        // texture, instead of the hex cursor used by the round buttons.
        if (LController.mControllerConnected)
        {
            mGUIButtonBack.SetSelectTex(aTexCursor);
            mGUIButtonBack.SetSelectTexCoord(new Vector4(0.02f, 0.535f, 0.725f, 0.715f));
        }

        // Builds the navigation graph that Traverse follows in OnGUI. Each call gives one button
        // its neighbour per direction, and a null entry leaves that slot without a neighbour.
        mGUIButtonNarulApo.SetLinkage(mGUIButtonHuman, mGUIButtonBack, null,
                                    mGUIButtonHuman, mGUIButtonHuman, mGUIButtonBack,
                                    null, null);
        mGUIButtonHuman.SetLinkage(null, mGUIButtonBack, mGUIButtonNarulApo,
                                   mGUIButtonNarulElder, mGUIButtonNarulElder, mGUIButtonNarulElder,
                                   mGUIButtonNarulApo, mGUIButtonNarulApo);
        mGUIButtonNarulElder.SetLinkage(mGUIButtonHuman, mGUIButtonBack, mGUIButtonHuman,
                                       null, null, null,
                                       mGUIButtonBack, mGUIButtonHuman);
        mGUIButtonBack.SetLinkage(mGUIButtonHuman, null, mGUIButtonNarulApo,
                                   mGUIButtonNarulElder, mGUIButtonNarulElder, null,
                                   null, mGUIButtonNarulApo);

        // Lock the Enter button. There is a race issue between LevelSelectionHUD and ChronicleHUD
        // Both respond to the A button which would cause a skip through both scenes at once.
        LController.SetReleaseLock();

        // Play a little music
        mMusicControlScript.PlayMainTune();
        mSFXControlScript.PlayMenuFadeIn();
    }

    /// <summary>
    /// Fading runs here on the fixed timestep so its speed does not depend on frame rate. At 2.0
    /// per second, fade-in takes 0.5 s. At 1.5 per second, fade-out from full takes about 0.67 s.
    /// </summary>
    public void FixedUpdate()
    {
        // Fading
        if (mFadeMode == eFadeMode.kFadeIn)
        {
            mScreenFade = Mathf.Min((mScreenFade + Time.fixedDeltaTime * 2.0f), 1.0f);
        }
        else if (mFadeMode == eFadeMode.kFadeOut)
        {
            // The zero check comes before the decrement below. The load is therefore requested on
            // the fixed step after the fade has already reached 0, so the last fully dark frame is
            // shown first.
            if (mScreenFade == 0.0f && !mLoadTriggered)
            {
                mLoadTriggered = true;

                // Recording this scene as the previous one lets the next scene tell where the
                // player came from.
                Defines.eScenes prevScene = Defines.eScenes.kChronicleSelection;
                mGlobalDataScript.aPreviousScene = prevScene;

                switch (mTargetScene)
                {
                    // Going back to the menu saves and returns early. It skips the
                    // aChronicleSelectionCalls increment and the Chronicles load that follow the
                    // switch.
                    case eTargetScene.kMenu:
                        mGlobalDataScript.SaveData();
                        Application.LoadLevel("MainMenu");
                        return;
                    // The three chronicle cases only store the choice, then fall through to the
                    // shared increment, save and load of the Chronicles scene.
                    case eTargetScene.kHuman:
                        mGlobalDataScript.aChronicleSelection = Defines.eChronicles.kHuman;
                        break;
                    case eTargetScene.kNarulApo:
                        mGlobalDataScript.aChronicleSelection = Defines.eChronicles.kNarulApo;
                        break;
                    case eTargetScene.kNarulElder:
                        mGlobalDataScript.aChronicleSelection = Defines.eChronicles.kNarulElder;
                        break;
                }

                mGlobalDataScript.aChronicleSelectionCalls++;
                mGlobalDataScript.SaveData();
                Application.LoadLevel("Chronicles");
            }

            // Clamped at 0 so the zero check above can match exactly.
            mScreenFade = Mathf.Max((mScreenFade - Time.fixedDeltaTime * 1.5f), 0.0f);
        }

        // Update sound settings
        AudioListener.volume = mGlobalDataScript.aMasterVolume;

        // Update countdown
        mCountdown -= Time.fixedDeltaTime;
    }

    public void OnGUI()
    {
        GUI.skin = aMenuSkin;

        // Flicker
        Color color = Color.white;
        // Brightness scales by the noise value times 0.05 plus 1, so the colour channels wobble
        // around white. Alpha is then set to the fade so the background fades with the rest.
        float scale = mNoise.Interpolation(Time.time * 54.3f, LNoise.eInterpolation.kSmooth) * 0.05f + 1.0f;
        color.r *= scale;
        color.g *= scale;
        color.b *= scale;
        color.a = mScreenFade;
        GUI.color = color;

        // Pulse
        float pulse = LAUX.Remap(Mathf.Sin(Time.time * 0.1f), -1, 1, 1.3f, 1.4f);
        // LAUX.Remap maps the sine from the range -1..1 onto 1.3..1.4, a slow zoom over a period
        // of about 63 s. Scaling above 1 keeps the edges of the rotating background off-screen.
        // The following RotateAroundPivot turns by Time.time degrees, one degree per second. The
        // background is drawn as a Screen.width square shifted up by half the width-height
        // difference so it is centred. At 1920x1080 that gives y = -420.
        GUIUtility.ScaleAroundPivot(new Vector2(pulse, pulse), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));    
        
        // Spin
        GUIUtility.RotateAroundPivot(Time.time, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
        
        // Draw background
        GUI.DrawTexture(new Rect(0, -(Screen.width - Screen.height) * 0.5f,
                        Screen.width, Screen.width), aTexBackground);

        // Reset Matrix
        GUI.matrix = Matrix4x4.identity;

        // Determine GUI Scale
        float scalingFactor = LAUX.GetHUDScale(480);

        // Anchor the GUI
        GUIUtility.ScaleAroundPivot(new Vector2(scalingFactor, scalingFactor),
                                    new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

        // Init scene
        bool keyTriggered = false;
        // Read once per pass so all four buttons test the same confirm and cancel state.
        bool confirmNavigation = LController.mButtonA.KeyTriggered();
        // Cancel (B or Escape) goes through the Back button branch, so it still requires Back to
        // be clickable.
        bool cancelNavigation = LController.mButtonB.KeyTriggered() || Input.GetKeyDown(KeyCode.Escape);

        // Draw title
        GUI.color = new Color(1.0f, 1.0f, 1.0f, mScreenFade);
        mGUITitle.SetGlobalFade(mScreenFade);
        mGUITitle.Draw();

        // Update human button
        mGUIButtonHuman.SetGlobalFade(mScreenFade);
        mGUIButtonHuman.Draw();
        // A button fires on a mouse click or on confirm while it is selected. If several fire in
        // one pass, the later blocks overwrite mTargetScene, so Back, checked last, wins.
        if (mGUIButtonHuman.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
            (confirmNavigation && mGUIButtonHuman.IsSelected()))
        {
            // This guard, together with the SetClickable(false) block at the end of OnGUI, keeps a
            // second choice from replacing the first during the fade-out.
            if (mGUIButtonHuman.GetClickableState())
            {
                mTargetScene = eTargetScene.kHuman;
                mFadeMode = eFadeMode.kFadeOut;
                keyTriggered = true;

                mSFXControlScript.PlayClickButton();
            }
        }

        // Update narul apocalyptic button
        mGUIButtonNarulApo.SetGlobalFade(mScreenFade);
        // Dimmed when nothing has been solved yet or when no apocalyptic pages are unlocked at the
        // highest solved level. The index is used only after the >= 0 test succeeds.
        mGUIButtonNarulApo.SetDimmedState(mHighestLevelSolved >= 0 &&
                                          Defines.narulApocalypticPages[mHighestLevelSolved] > 0 ? false : true);
        mGUIButtonNarulApo.Draw();
        if (mGUIButtonNarulApo.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
           (confirmNavigation && mGUIButtonNarulApo.IsSelected()))
        {
            if (mGUIButtonNarulApo.GetClickableState())
            {
                mTargetScene = eTargetScene.kNarulApo;
                mFadeMode = eFadeMode.kFadeOut;
                keyTriggered = true;

                mSFXControlScript.PlayClickButton();
            }
        }

        // Update narul elder button
        mGUIButtonNarulElder.SetGlobalFade(mScreenFade);
        // Same rule as the apocalyptic button, applied to the elder page table.
        mGUIButtonNarulElder.SetDimmedState(mHighestLevelSolved >= 0 &&
                                            Defines.narulElderPages[mHighestLevelSolved] > 0 ? false : true);
        mGUIButtonNarulElder.Draw();
        if (mGUIButtonNarulElder.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
           (confirmNavigation && mGUIButtonNarulElder.IsSelected()))
        {
            if (mGUIButtonNarulElder.GetClickableState())
            {
                mTargetScene = eTargetScene.kNarulElder;
                mFadeMode = eFadeMode.kFadeOut;
                keyTriggered = true;

                mSFXControlScript.PlayClickButton();
            }
        }

        // Update back button
        mGUIButtonBack.SetGlobalFade(mScreenFade);
        mGUIButtonBack.Draw();
        if (mGUIButtonBack.GetClickState() == LGUIButton.eClickState.kClickTriggered ||
           (confirmNavigation && mGUIButtonBack.IsSelected()) || cancelNavigation)
        {
            if (mGUIButtonBack.GetClickableState())
            {
                mTargetScene = eTargetScene.kMenu;
                mFadeMode = eFadeMode.kFadeOut;
                keyTriggered = true;

                mSFXControlScript.PlayClickButton();
            }
        }

        // If countdown is finished, return to menu
        if (mCountdown < 0f && mFadeMode != eFadeMode.kFadeOut)
        {
            // Checked outside the button blocks, so a timeout still triggers when no button is
            // clickable. The kFadeOut test makes it fire only once, even though OnGUI runs several
            // times per frame.
            mTargetScene = eTargetScene.kMenu;
            mFadeMode = eFadeMode.kFadeOut;
            keyTriggered = true;

            mSFXControlScript.PlayClickButton();
        }

        // Controller navigation
        if (LController.mControllerConnected)
        {
            // Pad directions take priority over stick directions, and only the first direction
            // that matches in the else-if chain is used for this pass.
            LGUILinker.eSelectionDirection selectionDirection = LGUILinker.eSelectionDirection.None;

            if (LController.mButtonPadLeft.KeyTriggered())
            {
                selectionDirection = LGUILinker.eSelectionDirection.Left;
            }
            else if (LController.mButtonPadRight.KeyTriggered())
            {
                selectionDirection = LGUILinker.eSelectionDirection.Right;
            }
            else if (LController.mButtonPadUp.KeyTriggered() || LController.mStickL0.MaxTriggered())
            {
                selectionDirection = LGUILinker.eSelectionDirection.Up;
            }
            else if (LController.mButtonPadDown.KeyTriggered() || LController.mStickL180.MaxTriggered())
            {
                selectionDirection = LGUILinker.eSelectionDirection.Down;
            }
            else if (LController.mStickL60.MaxTriggered())
            {
                selectionDirection = LGUILinker.eSelectionDirection.UpRight;
            }
            else if (LController.mStickL120.MaxTriggered())
            {
                selectionDirection = LGUILinker.eSelectionDirection.DownRight;
            }
            else if (LController.mStickL240.MaxTriggered())
            {
                selectionDirection = LGUILinker.eSelectionDirection.DownLeft;
            }
            else if (LController.mStickL300.MaxTriggered())
            {
                selectionDirection = LGUILinker.eSelectionDirection.UpLeft;
            }

            // Only one button should be selected at a time. This chain passes the direction to the
            // first selected one found, which avoids moving twice in one pass.
            if (mGUIButtonBack.IsSelected())
            {
                mGUIButtonBack.Traverse(selectionDirection);
            }
            else if (mGUIButtonNarulApo.IsSelected())
            {
                mGUIButtonNarulApo.Traverse(selectionDirection);
            }
            else if (mGUIButtonNarulElder.IsSelected())
            {
                mGUIButtonNarulElder.Traverse(selectionDirection);
            }
            else if (mGUIButtonHuman.IsSelected())
            {
                mGUIButtonHuman.Traverse(selectionDirection);
            }

            // Only controller movement resets the idle timer. Mouse activity does not, so 30 s
            // after the last reset the screen returns to the menu.
            if (selectionDirection != LGUILinker.eSelectionDirection.None)
            {
                mCountdown = cCountdown;
            }
        }

        // Disable all components when key was triggered
        if (keyTriggered)
        {
            // Runs in the same pass as the choice so that every button, not only the one pressed,
            // stops responding during the fade-out.
            mGUIButtonHuman.SetClickable(false);
            mGUIButtonNarulApo.SetClickable(false);
            mGUIButtonNarulElder.SetClickable(false);
            mGUIButtonBack.SetClickable(false);
        }
    }
}
