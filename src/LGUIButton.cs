/*
 * Draws a textured button centred around an offset from the screen centre, and tracks press,
 * repeat and release from clicks it polls on every Draw call. Draw runs CheckClick first, so
 * mButtonDown and mClickState always reflect the current frame before the colour and texture are
 * chosen. Colour comes from the dimmed, pressed or idle-effect settings, then the click flash and
 * press scale are layered on top and the alpha is multiplied by the global fade. Selection state
 * and the navigation sound come from LGUILinker, and a separate overlay texture is drawn while
 * selected. Callers read the result through GetClickState after each Draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
//
// Button
//! provides a mouse button object that features dimmed state, several visual fx

public class LGUIButton : LGUILinker
{

    //! type of region (shape) for clicking
    public enum eRegionType { kBox, kCircle };
    //! colorfx for button100% up
    public enum eUpColorFX { kNone, kImpulse, kSinus };
    //! color fx on tap
    public enum eClickColorFX { kNone, kImpulse };
    //! transform fx on tap
    public enum eClickTrafoFX { kNone, kScale };
    //! current button state
    public enum eClickState { kButtonUp, kClickTriggered, kRepeatTriggered, kDown };

    //! delegate type for sound callbacks
    public delegate void VoidCB();

    // position & size
    private Vector2 mPosition = Vector2.zero;
    private Vector2 mSize = Vector2.one;
    /// <summary>
    /// Multiplies mSize together with mScale, both for the drawn rectangle and for the hit test, so
    /// changing it resizes the click area too.
    /// </summary>
    private float mGlobalScale = 1.0f;
    // textures
    private Rect mTexCoord = new Rect(0, 0, 1, 1);
    /// <summary>
    /// Used only for the overlay drawn while the inherited mSelected flag is set and mSelectTex is
    /// not null.
    /// </summary>
    private Rect mTexCoordSelect = new Rect(0, 0, 1, 1);
    private Texture mNormalTex = null;
    private Texture mHighlightTex = null;
    private Texture mDimmedTex = null;
    private Texture mSelectTex = null;
    // color & visibility
    private Color mNormalColor = Color.white;
    private Color mHighlightColor = Color.white;
    private Color mDimmedColor = Color.white;
    /// <summary>
    /// Multiplies the alpha when drawing; any value below 1 also makes GetClickableState false and
    /// turns every press into a miss in CheckClick.
    /// </summary>
    private float mGlobalFade = 1.0f;
    private bool mIsDimmed = false;
    private bool mIsClickable = true;
    private bool mIsVisible = true;
    // clicking
    private eRegionType mRegionType = eRegionType.kBox;
    /// <summary>
    /// Divides the normalised click position, so 2 doubles the hit area's extent around the centre
    /// and 0.5 halves it, without changing what is drawn.
    /// </summary>
    private float mRegionScale = 1.0f;
    /// <summary>
    /// Seconds after a press during which CheckClick skips hit testing entirely.
    /// </summary>
    private float mClickDelay = 0;
    private bool mRepeatable = false;
    /// <summary>
    /// Example with the defaults: press at 0 s, first repeat at 0.5 s, then at 0.8 s, 1.06 s and
    /// 1.28 s, with the gap shrinking by 0.04 s each time until it reaches 0.1 s.
    /// </summary>
    private float mInitialRepeatDelay = 0.5f;
    private float mRepeatDelayStart = 0.3f;
    private float mRepeatDelayDecrease = 0.04f;
    private float mMinRepeatDelay = 0.1f;
    // UpColorFX
    private bool mEnableUCFX = false;
    private Color mUCFXColor1 = Color.white;
    private Color mUCFXColor2 = Color.yellow;
    /// <summary>
    /// One pulse lasts 1/speed seconds and is followed by gap seconds of plain normal colour;
    /// offset shifts the cycle in time.
    /// </summary>
    private float mUCFXSpeed = 1.0f;
    private float mUCFXGap = 1;
    private float mUCFXOffset = 0;
    // ClickColorFX
    private Color mCCFXColor = Color.yellow;
    private float mCCFXDuration = 1.0f;
    /// <summary>
    /// Zero means no flash is running; otherwise this is the timeSinceLevelLoad at which the flash
    /// started.
    /// </summary>
    private float mCCFXStartTime = 0;
    // ClickTrafoFX
    private float mCTFXScaleAmount = 0.1f;
    private float mCTFXDuration = 1.0f;
    private float mCTFXStartTime = 0;
    // internal state
    private float mRepeatCooldown = 0;
    private float mRepeatDelay = 1;
    private bool mButtonDown = false;
    /// <summary>
    /// Set when a press starts outside the button or slides off it, and cleared only once no clicks
    /// are reported, so a press cannot enter the button mid-drag.
    /// </summary>
    private bool mButtonMissed = false;
    private eClickState mClickState = eClickState.kButtonUp;
    /// <summary>
    /// Scale from the press scale effect; CheckClick reads it before Draw updates it, so the hit
    /// test uses the previous frame's value.
    /// </summary>
    private float mScale = 1.0f;
    /// <summary>
    /// Absolute time before which hit testing is skipped; set on each new press.
    /// </summary>
    private float mClickCooldown = 0;
    // sound callbacks
    private VoidCB mClickSoundCB = null;
    private VoidCB mRepeatSoundCB = null;
    private VoidCB mUpSoundCB = null;
    // colocFX type
    private eUpColorFX mUCFX = eUpColorFX.kNone;
    // clickFX type
    private eClickColorFX mCCFX = eClickColorFX.kNone;
    // transFX type
    private eClickTrafoFX mCTFX = eClickTrafoFX.kNone;


    ////////////////////////////////////////////////////////////////////////////////
    //
    // new Button object

    // constructor with normal, highlight and dimmed texture plus texcoord
    public LGUIButton(Vector2 pos, Vector2 size, Texture normalTex, Texture highlightTex, Texture dimmedTex, Vector4 texCoord)
    {
        mPosition = pos;
        mSize = size;
        mNormalTex = normalTex;
        mHighlightTex = highlightTex;
        mDimmedTex = dimmedTex;
        // The Vector4 holds two UV corners (x0, y0, x1, y1) and is turned into a position plus
        // size, for example (0.25, 0, 0.5, 0.5) becomes Rect(0.25, 0, 0.25, 0.5).
        mTexCoord = new Rect(texCoord.x, texCoord.y, texCoord.z - texCoord.x, texCoord.w - texCoord.y);
    }

    // constructor with normal, highlight and dimmed texture
    public LGUIButton(Vector2 pos, Vector2 size, Texture normalTex, Texture highlightTex, Texture dimmedTex)
    {
        mPosition = pos;
        mSize = size;
        mNormalTex = normalTex;
        mHighlightTex = highlightTex;
        mDimmedTex = dimmedTex;
        mTexCoord = new Rect(0, 0, 1, 1);
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // customize buttons appearance
    // set texture coordinates

    public void SetTexCoord(Vector4 texCoord)
    {
        mTexCoord = new Rect(texCoord.x, texCoord.y, texCoord.z - texCoord.x, texCoord.w - texCoord.y);
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set texture coordinates

    public void SetSelectTexCoord(Vector4 texCoord)
    {
        mTexCoordSelect = new Rect(texCoord.x, texCoord.y, texCoord.z - texCoord.x, texCoord.w - texCoord.y);
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set texture for the selection

    public void SetSelectTex(Texture tex)
    {
        mSelectTex = tex;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set position relative to screen center coords

    public void SetPosition(Vector2 pos)
    {
        mPosition = pos;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set size

    public void SetSize(Vector2 size)
    {
        mSize = size;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set global scale

    public void SetGlobalScale(float scale)
    {
        mGlobalScale = scale;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set sound callbacks

    public void SetSoundCB(VoidCB clickCB, VoidCB repeatCB, VoidCB upCB, SoundCB navigationSoundCB)
    {
        mClickSoundCB = clickCB;
        mRepeatSoundCB = repeatCB;
        mUpSoundCB = upCB;
        mNavigationSoundCB = navigationSoundCB;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set colors

    public void SetColors(Color normalColor, Color highlightColor)
    {
        mNormalColor = normalColor;
        mHighlightColor = highlightColor;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set control fade value

    public void SetGlobalFade(float fade)
    {
        mGlobalFade = fade;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set normal color

    public void SetNormalColor(Color color)
    {
        mNormalColor = color;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set highlight color

    public void SetHighlightColor(Color color)
    {
        mHighlightColor = color;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set dimmed color

    public void SetDimmedColor(Color color)
    {
        mDimmedColor = color;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // dim button

    public void SetDimmedState(bool state)
    {
        mIsDimmed = state;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set visibility

    public void SetVisibility(bool state)
    {
        mIsVisible = state;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set clickable state

    public void SetClickable(bool state)
    {
        mIsClickable = state;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // get clickable state

    public bool GetClickableState()
    {
        // All three conditions must hold, for example a fade of 0.99 makes the button report not
        // clickable even if it is neither dimmed nor disabled.
        return mIsClickable && !mIsDimmed && mGlobalFade >= 1.0f;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set click delay

    public void SetClickDelay(float clickDelay)
    {
        mClickDelay = clickDelay;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set clickable region type

    public void SetRegionType(eRegionType type, float scale)
    {
        mRegionType = type;
        // For kBox the hit area is the scaled rectangle; any other value uses an ellipse inscribed
        // in it.
        mRegionScale = scale;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set repeat type

    public void SetRepeatable(bool isRepeatable)
    {
        mRepeatable = isRepeatable;
    }


    ////////////////////////////////////////////////////////////////////////////////

    public void SetRepeat(bool isRepeatable, float initialRepeatDelay, float repeatDelayStart, float repeatDelayDecrease, float minRepeatDelay)
    {
        mRepeatable = isRepeatable;
        mInitialRepeatDelay = initialRepeatDelay;
        mRepeatDelayStart = repeatDelayStart;
        mRepeatDelayDecrease = repeatDelayDecrease;
        mMinRepeatDelay = minRepeatDelay;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // enable UpColorFX

    public void SetUpColorFX(eUpColorFX type, bool enableEffect, Color color1, Color color2, float speed, float gap, float offset = 0.0f)
    {
        mUCFX = type;
        mEnableUCFX = enableEffect;
        mUCFXColor1 = color1;
        mUCFXColor2 = color2;
        mUCFXSpeed = speed;
        mUCFXGap = gap;
        mUCFXOffset = offset;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // sets the state of the upColor fx

    public void SetUpColorFXState(bool state)
    {
        mEnableUCFX = state;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // enable ClickColorFX

    public void SetClickColorFX(eClickColorFX type, Color color, float duration)
    {
        mCCFX = type;
        mCCFXColor = color;
        mCCFXDuration = duration;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // enable ClickTrafoFX

    public void SetClickTrafoFX(eClickTrafoFX type, float scaleAmount, float duration)
    {
        mCTFX = type;
        mCTFXScaleAmount = scaleAmount;
        mCTFXDuration = duration;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // draw 

    public void Draw()
    {
        // While hidden, CheckClick does not run, so GetClickState keeps returning the value from
        // the last visible Draw.
        if (mIsVisible)
        {
            // check for clicks
            CheckClick();

            // convert center based screen coords to center-corner based coords
            Vector2 centerScreenPos = new Vector2((float)Screen.width / 2.0f, (float)Screen.height / 2.0f);

            // get button color
            Color color = Color.white;
            // Priority is dimmed, then pressed, then the idle effect; kSinus swings between colour
            // 1 and colour 2, with sin mapped from -1..1 to 0..1 by the *0.5+0.5.
            if (mIsDimmed)
            {
                color = mDimmedColor;
            }
            else if (mButtonDown)
            {
                color = mHighlightColor;
            }
            else if (mUCFX == eUpColorFX.kNone || !mEnableUCFX)
            {
                color = mNormalColor;
            }
            else if (mUCFX == eUpColorFX.kImpulse)
            {
                // pulsing lerp from color1 to normalColor
                float totalTime = 1.0f / mUCFXSpeed + mUCFXGap;
                // Example: speed 2 and gap 1 give a 1.5 s cycle; at 3.2 s with offset 0 the cycle
                // time is 0.2, interTime is 0.4, so the colour is 40% of the way from colour 1 to
                // the normal colour.
                float currTotalTime = (Time.timeSinceLevelLoad - mUCFXOffset) % totalTime;
                float interTime = currTotalTime * mUCFXSpeed;
                // Values of 1 and above fall in the gap part of the cycle.
                if (interTime < 1.0f)
                {
                    color = Color.Lerp(mUCFXColor1, mNormalColor, interTime);
                }
                else
                {
                    color = mNormalColor;
                }
            }
            else if (mUCFX == eUpColorFX.kSinus)
            {
                // smooth continuous sine lerp
                color = Color.Lerp(mUCFXColor1, mUCFXColor2, Mathf.Sin(Time.timeSinceLevelLoad * mUCFXSpeed + mUCFXOffset) * 0.5f + 0.5f);
            }

            // implement CFX type

            if (mCCFX == eClickColorFX.kImpulse)
            {
                // The flash starts on the first pressed frame and is not restarted while it is
                // still running or while the button is held.
                if (mButtonDown && mCCFXStartTime == 0)
                    mCCFXStartTime = Time.timeSinceLevelLoad;
                if (mCCFXStartTime != 0)
                {
                    // Fraction of the flash elapsed: with a duration of 0.5 s, 0.25 s after the
                    // start l is 0.5, halfway from the flash colour back to the state colour.
                    float l = (Time.timeSinceLevelLoad - mCCFXStartTime) / mCCFXDuration;
                    if (l < 1)
                    {
                        color = Color.Lerp(mCCFXColor, color, l);
                    }
                    else
                    {
                        // The flash finishes even after a short tap; the start time is cleared
                        // only once the duration has passed and the button is up, which allows the
                        // next press to start a new flash.
                        if (!mButtonDown) mCCFXStartTime = 0;
                    }
                }
            }
            if (mCTFX == eClickTrafoFX.kScale)
            {
                // Uses the same start-time logic as the colour flash, with zero as the idle
                // marker.
                if (mButtonDown && mCTFXStartTime == 0)
                    mCTFXStartTime = Time.timeSinceLevelLoad;
                if (mCTFXStartTime != 0)
                {
                    float l = (Time.timeSinceLevelLoad - mCTFXStartTime) / mCTFXDuration;
                    if (l < 1)
                    {
                        // Example: amount 0.1 and duration 1 s give mScale 0.55 at 0.5 s; if the
                        // button is held past the duration, the last lerped value stays until
                        // release.
                        mScale = Mathf.Lerp(1.0f, mCTFXScaleAmount, l);
                    }
                    else
                    {
                        // The scale snaps back to 1 only after the duration has passed and the
                        // button is released.
                        if (!mButtonDown)
                        {
                            mCTFXStartTime = 0;
                            mScale = 1.0f;
                        }
                    }
                }
            }

            // global fade
            color.a = color.a * mGlobalFade;

            // draw the button
            Color oldColor = GUI.color;
            // The previous GUI.color is saved and restored at the end, so other GUI drawing is not
            // tinted by this button.
            GUI.color = color;
            // The drawn size combines the base size, the press scale and the global scale.
            Vector2 rectSize = mSize * mScale * mGlobalScale;
            //   draw button
            if (mIsDimmed)
            {
                // Example: on an 800x600 screen, with position (50, -20) and a drawn size of
                // 100x40, the rectangle is (400, 260, 100, 40), centred at 450, 280.
                GUI.DrawTextureWithTexCoords(new Rect(centerScreenPos.x + mPosition.x - rectSize.x * 0.5f, centerScreenPos.y + mPosition.y - rectSize.y * 0.5f, rectSize.x, rectSize.y), mDimmedTex, mTexCoord);
            }
            else if (mButtonDown)
            {
                GUI.DrawTextureWithTexCoords(new Rect(centerScreenPos.x + mPosition.x - rectSize.x * 0.5f, centerScreenPos.y + mPosition.y - rectSize.y * 0.5f, rectSize.x, rectSize.y), mHighlightTex, mTexCoord);
            }
            else
            {
                GUI.DrawTextureWithTexCoords(new Rect(centerScreenPos.x + mPosition.x - rectSize.x * 0.5f, centerScreenPos.y + mPosition.y - rectSize.y * 0.5f, rectSize.x, rectSize.y), mNormalTex, mTexCoord);
            }
            //   draw select highlight
            if (mSelected && mSelectTex != null)
            {
                // The overlay is drawn over the same rectangle as the button, after it, so it
                // appears on top.
                GUI.DrawTextureWithTexCoords(new Rect(centerScreenPos.x + mPosition.x - rectSize.x * 0.5f, centerScreenPos.y + mPosition.y - rectSize.y * 0.5f, rectSize.x, rectSize.y), mSelectTex, mTexCoordSelect);
            }

            GUI.color = oldColor;
        }
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // get click state

    public eClickState GetClickState()
    {
        return mClickState;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // check for button clicked

    private void CheckClick()
    {
        bool thisButtonDown = false;
        // When the button is dimmed, disabled, hidden or in click cooldown, thisButtonDown stays
        // false, so a held button reads as released and the up sound fires.
        if (!mIsDimmed && mIsClickable && mIsVisible && mClickCooldown <= Time.timeSinceLevelLoad)
        {
            List<Vector3> clickList = new List<Vector3>();
            // Only the first entry of the filled list is used as the click position.
            LClick.GetClicks(ref clickList);
            // the mouse is considered down even if the button has not been touched initially
            // button stays down when mouse is moved outside of button. to avoid this set the mButtonMissed flag
            if (clickList.Count > 0)
            {
                // After a miss, no further hit tests run until the click list comes back empty.
                if (!mButtonMissed)
                {
                    // do a simple box-box intersection of the recfangle and the click
                    //   get the intersection point, hud size = reference height
                    float scale = LAUX.GetHUDScale(480);
                    Vector2 rectSize = mSize * mScale * mGlobalScale;
                    //   convert touch screen pos which has center based coords to center-corner based coords
                    Vector2 centerScreenPos = new Vector2((float)Screen.width / 2.0f, (float)Screen.height / 2.0f);
                    //   convert clicked coords into rect coord system
                    Vector2 clickedPos = new Vector2(clickList[0].x, clickList[0].y);
                    // Maps the click into units of the scaled rectangle centred on the button, for
                    // example with a centre at x 400, position 50, scale 1 and width 100, a click
                    // at 480 gives 0.3, which is inside; with a region scale of 0.5 it gives 0.6,
                    // which is outside.
                    clickedPos.x = (clickedPos.x - centerScreenPos.x - mPosition.x * scale) / (rectSize.x * scale) / mRegionScale;
                    clickedPos.y = (clickedPos.y - centerScreenPos.y + mPosition.y * scale) / (rectSize.y * scale) / mRegionScale;

                    if (mRegionType == eRegionType.kBox)
                    {
                        // check if inside rect width (-0.5 <= x <= 0.5, -0.5 <= y <= 0.5)
                        if (clickedPos.x >= -0.5f && clickedPos.x <= 0.5f && clickedPos.y >= -0.5f && clickedPos.y <= 0.5f)
                        {
                            thisButtonDown = true;
                        }
                    }
                    else {
                        // This uses a strict < where the box test uses <=, so the boundary of the
                        // ellipse does not count as a hit.
                        if (clickedPos.magnitude < 0.5f)
                        {
                            thisButtonDown = true;
                        }
                    }

                    // sliding away from button?
                    if (!thisButtonDown || (mGlobalFade < 1.0f))
                    {
                        // A press on a faded button is treated like a miss, so it stays ignored
                        // until release even if the fade reaches 1 mid-press.
                        mButtonMissed = true;
                        thisButtonDown = false;
                    }
                }
            }
            else
            {
                // An empty click list means release, which re-arms hit testing for the next press.
                mButtonMissed = false;
            }
        }        

        // check click state
        if (thisButtonDown && !mButtonDown)
        {
            // kClickTriggered lasts exactly one Draw, on the up-to-down transition; the repeat
            // timers restart from this moment.
            mClickState = eClickState.kClickTriggered;
            mRepeatCooldown = Time.timeSinceLevelLoad + mInitialRepeatDelay;
            mRepeatDelay = mRepeatDelayStart;
            // With a positive delay, the next Draw skips the hit test, so the button reads as up
            // again until the delay has passed.
            mClickCooldown = Time.timeSinceLevelLoad + mClickDelay;
            if (mClickSoundCB != null)
            {
                mClickSoundCB();
            }
        }
        else if (thisButtonDown && mButtonDown)
        {
            // Repeats fire only while the button stays down; each one schedules the next at the
            // current delay, then shortens that delay.
            if (mRepeatable && (mRepeatCooldown <= Time.timeSinceLevelLoad))
            {
                mRepeatCooldown = Time.timeSinceLevelLoad + mRepeatDelay;
                // Math.Max keeps the delay from dropping below mMinRepeatDelay, for example 0.12 -
                // 0.04 becomes 0.1, not 0.08.
                mRepeatDelay = Math.Max(mRepeatDelay - mRepeatDelayDecrease, mMinRepeatDelay);
                mClickState = eClickState.kRepeatTriggered;
                if (mRepeatSoundCB != null)
                {
                    mRepeatSoundCB();
                }
            }
            else
            {
                // Held frames that do not repeat report kDown.
                mClickState = eClickState.kDown;
            }
        }
        else
        {
            mClickState = eClickState.kButtonUp;
        }
        // The up sound fires on the down-to-up transition only, including a forced release caused
        // by the cooldown or the gate conditions.
        if (!thisButtonDown && mButtonDown && mUpSoundCB != null)
        {
            mUpSoundCB();
        }
        // Stored last, so the comparisons above see the previous frame's state.
        mButtonDown = thisButtonDown;
    }

}    // class LGUIButton
