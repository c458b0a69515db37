using System.Collections.Generic;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
//
// Checkbox
//! provides a checkbox with custom graphics

public class LGUICheckbox : LGUILinker
{

    //! type of region (shape) for clicking
    public enum eRegionType { kBox, kCircle };

    //! delegate type for sound callbacks
    public delegate void VoidCB();

    // position & size
    private Vector2 mPosition = Vector2.zero;
    private Vector2 mSize = Vector2.one;
    private float mGlobalScale = 1.0f;
    private eRegionType mRegionType = eRegionType.kBox;
    private float mRegionScale = 1.0f;
    // textures
    private Rect mTexCoord = new Rect(0, 0, 1, 1);
    private Rect mTexCoordSelect = new Rect(0, 0, 1, 1);
    private Texture mEnabledTex = null;
    private Texture mDisabledTex = null;
    private Texture mSelectTex = null;
    // color & visibility
    private Color mEnabledColor = Color.white;
    private Color mDisabledColor = Color.white;
    private Color mDimmedColor = Color.white;
    private float mGlobalFade = 1.0f;
    private bool mIsDimmed = false;
    private bool mIsClickable = true;
    private bool mIsVisible = true;
    // internal state
    private bool mState = false;
    private bool mClicked = false;
    private bool mButtonMissed = false;
    // sound callbacks
    private VoidCB mClickSoundCB = null;


    ////////////////////////////////////////////////////////////////////////////////
    //
    // new Checkbox object

    // constructor with enabled, disabled texture plus texcoord
    public LGUICheckbox(Vector2 pos, Vector2 size, Texture enabledTex, Texture disabledTex, Vector4 texCoord)
    {
        mPosition = pos;
        mSize = size;
        mEnabledTex = enabledTex;
        mDisabledTex = disabledTex;
        // Texcoords arrive as (xMin, yMin, xMax, yMax) and are stored as origin plus size.
        mTexCoord = new Rect(texCoord.x, texCoord.y, texCoord.z - texCoord.x, texCoord.w - texCoord.y);
    }

    // constructor with enable and disabled texture
    public LGUICheckbox(Vector2 pos, Vector2 size, Texture enabledTex, Texture disabledTex)
    {
        mPosition = pos;
        mSize = size;
        mEnabledTex = enabledTex;
        mDisabledTex = disabledTex;
        mTexCoord = new Rect(0, 0, 1, 1);
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set texture coordinates for select highlight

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

    public void SetSoundCB(VoidCB clickCB, SoundCB navigationSoundCB)
    {
        mClickSoundCB = clickCB;
        // The navigation callback lives in the base class and is played by Traverse.
        mNavigationSoundCB = navigationSoundCB;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set clickable region type

    public void SetRegionType(eRegionType type, float scale)
    {
        mRegionType = type;
        // Scale multiplies the hit region relative to the drawn size.
        mRegionScale = scale;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set colors

    public void SetColors(Color enabledColor, Color disabledColor, Color dimmedColor)
    {
        mEnabledColor = enabledColor;
        mDisabledColor = disabledColor;
        mDimmedColor = dimmedColor;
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
    // set enabled color

    public void SetEnabledColor(Color color)
    {
        mEnabledColor = color;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set disabled color

    public void SetDisabledColor(Color color)
    {
        mDisabledColor = color;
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
    // dim checkbox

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
        // A checkbox that is fading reports itself as not clickable, though its CheckClick does
        // not test the fade.
        return mIsClickable && !mIsDimmed && mGlobalFade >= 1.0f;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // draw 

    public void Draw()
    {
        // Polling only on repaint events means one toggle test per frame rather than one per IMGUI
        // event.
        if (Event.current.type == EventType.Repaint)
        {
            if (mIsVisible)
            {
                // check for clicks
                CheckClick();

                // convert center based screen coords to center-corner based coords
                Vector2 centerScreenPos = new Vector2((float)Screen.width / 2.0f, (float)Screen.height / 2.0f);

                // get button color
                Color color = Color.white;
                // Dimmed color wins over the on and off colors, but the texture still follows the
                // checked state.
                if (mIsDimmed)
                {
                    color = mDimmedColor;
                }
                else if (mState)
                {
                    color = mEnabledColor;
                }
                else
                {
                    color = mDisabledColor;
                }

                // global fade
                color.a = color.a * mGlobalFade;

                // draw the checkbox
                Color oldColor = GUI.color;
                GUI.color = color;
                // Unlike the button, there is no click scale effect here.
                Vector2 rectSize = mSize * mGlobalScale;
                //   draw button
                if (mState)
                {
                    GUI.DrawTextureWithTexCoords(new Rect(centerScreenPos.x + mPosition.x - rectSize.x * 0.5f, centerScreenPos.y + mPosition.y - rectSize.y * 0.5f, rectSize.x, rectSize.y), mEnabledTex, mTexCoord);
                }
                else
                {
                    GUI.DrawTextureWithTexCoords(new Rect(centerScreenPos.x + mPosition.x - rectSize.x * 0.5f, centerScreenPos.y + mPosition.y - rectSize.y * 0.5f, rectSize.x, rectSize.y), mDisabledTex, mTexCoord);
                }
                //   draw select highlight
                if (mSelected && mSelectTex != null)
                {
                    GUI.DrawTextureWithTexCoords(new Rect(centerScreenPos.x + mPosition.x - rectSize.x * 0.5f, centerScreenPos.y + mPosition.y - rectSize.y * 0.5f, rectSize.x, rectSize.y), mSelectTex, mTexCoordSelect);
                }

                GUI.color = oldColor;
            }
        }
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // get state

    public bool GetState()
    {
        // Reflects clicks already handled in Draw; SetState and ToggleState do not play the click
        // sound.
        return mState;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set state

    public void SetState(bool state)
    {
        mState = state;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // toggle state

    public void ToggleState()
    {
        mState = !mState;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // check for click

    private void CheckClick()
    {
        bool thisButtonDown = false;
        // Unlike the button, there is no click cooldown and the fade does not block a press.
        if (!mIsDimmed && mIsClickable && mIsVisible)
        {
            List<Vector3> clickList = new List<Vector3>();
            // Only the first click in the list is tested.
            LClick.GetClicks(ref clickList);
            // the mouse is considered down even if the button has not been touched initially
            // button stays down when mouse is moved outside of button. to avoid this set the mButtonMissed flag
            if (clickList.Count > 0)
            {
                // A press that started or slid outside stays missed until every click is released,
                // so sliding onto the box does not toggle it.
                if (!mButtonMissed)
                {
                    // do a simple box-box intersection of the recfangle and the click
                    //   get the intersection point, hud size = reference height
                    float scale = LAUX.GetHUDScale(480);
                    Vector2 rectSize = mSize * mGlobalScale;
                    //   convert touch screen pos which has center based coords to center-corner based coords
                    Vector2 centerScreenPos = new Vector2((float)Screen.width / 2.0f, (float)Screen.height / 2.0f);
                    //   convert clicked coords into rect coord system
                    Vector2 clickedPos = new Vector2(clickList[0].x, clickList[0].y);
                    // Maps the click into box space where the edges lie at ±0.5; mPosition.y
                    // enters with the opposite sign to x.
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
                        // Circle region: radius 0.5 in box space, an ellipse if the size is not
                        // square.
                        if (clickedPos.magnitude < 0.5f)
                        {
                            thisButtonDown = true;
                        }
                    }
                    // sliding away from button?
                    if (!thisButtonDown)
                    {
                        mButtonMissed = true;
                        thisButtonDown = false;
                    }
                }
            }
            else
            {
                mButtonMissed = false;
            }
        }

        //   check click state
        if (thisButtonDown && !mClicked)
        {
            // Toggles once on the press edge; holding the press never toggles again.
            mState = !mState;
            if (mClickSoundCB != null)
            {
                mClickSoundCB();
            }
        }
        // Updated last so the next call can detect a fresh press.
        mClicked = thisButtonDown;
    }

}    // class LGUICheckbox
