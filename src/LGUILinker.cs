/*
 * Links UI elements into a directional navigation graph and tracks which one is selected. Each
 * element holds up to eight neighbour references; Traverse moves the selection flag from this
 * element to the neighbour in the requested direction and plays this element's navigation sound.
 * Subclasses read mSelected when drawing their selection overlay, and they set mNavigationSoundCB
 * through their own sound setters.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
//
// Linker
//! ui element with selection capabilities

public class LGUILinker
{

    //! delegate type for sound callbacks
    public delegate void SoundCB();

    /// <summary>
    /// None matches no case in Traverse, so passing it does nothing.
    /// </summary>
    public enum eSelectionDirection { None, Up, Down, Left, Right, UpRight, DownRight, DownLeft, UpLeft };

    /// <summary>
    /// Internal so that Traverse can set it on a neighbour and derived controls can read it while
    /// drawing.
    /// </summary>
    internal bool mSelected;

    /// <summary>
    /// Any link may stay null, and a null link makes Traverse in that direction a no-op.
    /// </summary>
    private LGUILinker mLinkUp;
    private LGUILinker mLinkDown;
    private LGUILinker mLinkLeft;
    private LGUILinker mLinkRight;
    private LGUILinker mLinkUpRight;
    private LGUILinker mLinkDownRight;
    private LGUILinker mLinkDownLeft;
    private LGUILinker mLinkUpLeft;
    // sound callback
    internal SoundCB mNavigationSoundCB;


    ////////////////////////////////////////////////////////////////////////////////
    //
    // Constructor

    public LGUILinker()
    {
        mSelected = false;
        mLinkUp = null;
        mLinkDown = null;
        mLinkLeft = null;
        mLinkRight = null;
        mLinkUpRight = null;
        mLinkDownRight = null;
        mLinkDownLeft = null;
        mLinkUpLeft = null;
        mNavigationSoundCB = null;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // set up linkage
    // all variables are optional

    public void SetLinkage(LGUILinker up, LGUILinker down, LGUILinker left, LGUILinker right, LGUILinker upRight = null, LGUILinker downRight = null, LGUILinker downLeft = null, LGUILinker upLeft = null)
    {
        // Links are one-way; to move back, the neighbour needs its own link pointing to this
        // element.
        mLinkUp = up;
        mLinkDown = down;
        mLinkLeft = left;
        mLinkRight = right;
        mLinkUpRight = upRight;
        mLinkDownRight = downRight;
        mLinkDownLeft = downLeft;
        mLinkUpLeft = upLeft;
    }

    ////////////////////////////////////////////////////////////////////////////////
    //
    // select (pseudo: mouse over)

    public void Select(bool state)
    {
        // Other elements are not deselected, so several elements can be selected at once if Select
        // is used on more than one.
        mSelected = state;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // check selection state

    public bool IsSelected()
    {
        return mSelected;
    }


    ////////////////////////////////////////////////////////////////////////////////
    //
    // changing selection

    public void Traverse(eSelectionDirection direction)
    {
        // Traverse does not check whether this element is currently selected; a call on an
        // unselected element still selects the neighbour.
        switch (direction)
        {
            case eSelectionDirection.Up:
                if (mLinkUp != null)
                {
                    mSelected = false;
                    // The sound played is the one stored on this element, the source of the move,
                    // not the one on the neighbour.
                    mLinkUp.mSelected = true;
                    if (mNavigationSoundCB != null)
                    {
                        mNavigationSoundCB();
                    }
                }
                break;
            case eSelectionDirection.Down:
                if (mLinkDown != null)
                {
                    mSelected = false;
                    mLinkDown.mSelected = true;
                    if (mNavigationSoundCB != null)
                    {
                        mNavigationSoundCB();
                    }
                }
                break;
            case eSelectionDirection.Left:
                if (mLinkLeft != null)
                {
                    mSelected = false;
                    mLinkLeft.mSelected = true;
                    if (mNavigationSoundCB != null)
                    {
                        mNavigationSoundCB();
                    }
                }
                break;
            case eSelectionDirection.Right:
                if (mLinkRight != null)
                {
                    mSelected = false;
                    mLinkRight.mSelected = true;
                    if (mNavigationSoundCB != null)
                    {
                        mNavigationSoundCB();
                    }
                }
                break;
            case eSelectionDirection.UpRight:
                if (mLinkUpRight != null)
                {
                    mSelected = false;
                    mLinkUpRight.mSelected = true;
                    if (mNavigationSoundCB != null)
                    {
                        mNavigationSoundCB();
                    }
                }
                break;
            case eSelectionDirection.DownRight:
                if (mLinkDownRight != null)
                {
                    mSelected = false;
                    mLinkDownRight.mSelected = true;
                    if (mNavigationSoundCB != null)
                    {
                        mNavigationSoundCB();
                    }
                }
                break;
            case eSelectionDirection.DownLeft:
                if (mLinkDownLeft != null)
                {
                    mSelected = false;
                    mLinkDownLeft.mSelected = true;
                    if (mNavigationSoundCB != null)
                    {
                        mNavigationSoundCB();
                    }
                }
                break;
            case eSelectionDirection.UpLeft:
                if (mLinkUpLeft != null)
                {
                    mSelected = false;
                    mLinkUpLeft.mSelected = true;
                    if (mNavigationSoundCB != null)
                    {
                        mNavigationSoundCB();
                    }
                }
                break;
        }
    }

}    // class LGUILinker
