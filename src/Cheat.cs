/*
 * Recognises secret corner-tap sequences. Click records taps, and Main compares the recorded
 * sequence against three fixed patterns. On an exact match, Main clears the record and returns the
 * matching cheat type.
 */
using System;
using System.Collections.Generic;

public class Cheat
{
	public enum eCheatType
	{
		kNone,
		kReset,
		kGodMode,
		kHUD
	}

	public enum ePos
	{
		kTopLeft,
		kTopRight,
		kBottomRight,
		kBottomLeft
	}

	public static ePos[] cheatReset = new ePos[]
	{
		ePos.kTopLeft,
		ePos.kBottomRight,
		ePos.kBottomRight,
		ePos.kBottomLeft,
		ePos.kBottomLeft,
		ePos.kTopRight
	};

	public static ePos[] cheatGodMode = new ePos[]
	{
		ePos.kTopLeft,
		ePos.kTopRight,
		ePos.kBottomLeft,
		ePos.kTopRight,
		ePos.kBottomLeft,
		ePos.kBottomRight,
		ePos.kBottomRight
	};

	public static ePos[] cheatHUD = new ePos[]
	{
		ePos.kTopLeft,
		ePos.kBottomLeft,
		ePos.kBottomLeft,
		ePos.kBottomRight,
		ePos.kBottomRight,
		ePos.kBottomLeft,
		ePos.kTopRight,
		ePos.kTopRight
	};

	private int mMaxClicks;
	private List<ePos> mClicks = new List<ePos>();

	public Cheat(GlobalData globalDataScript)
	{
		// The pattern lengths are 6, 7 and 8, so the maximum is 8.
		mMaxClicks = Math.Max(Math.Max(cheatReset.Length, cheatGodMode.Length), cheatHUD.Length);
	}

	public eCheatType Main()
	{
		// Cheat reset
		if(mClicks.Count == cheatReset.Length)
		{
			int i;
			for(i = 0; i < mClicks.Count; i++)
			{
				if(mClicks[i] != cheatReset[i])
				{
					break;
				}
			}
			// i reaches Count only if no element mismatched, which means the taps equal the
			// pattern exactly.
			if(i == mClicks.Count)
			{
				mClicks.Clear();
				return eCheatType.kReset;
			}
		}
		// Cheat mode
		if(mClicks.Count == cheatGodMode.Length)
		{
			int i;
			for(i = 0; i < mClicks.Count; i++)
			{
				if(mClicks[i] != cheatGodMode[i])
				{
					break;
				}
			}
			if(i == mClicks.Count)
			{
				mClicks.Clear();
				return eCheatType.kGodMode;
			}
		}
		// Cheat HUD
		if(mClicks.Count == cheatHUD.Length)
		{
			int i;
			for(i = 0; i < mClicks.Count; i++)
			{
				if(mClicks[i] != cheatHUD[i])
				{
					break;
				}
			}
			if(i == mClicks.Count)
			{
				mClicks.Clear();
				return eCheatType.kHUD;
			}
		}
		return eCheatType.kNone;
	}

	public void Click(ePos corner)
	{
		// Each pattern has kTopLeft only as its first entry, so a top-left tap always starts a
		// fresh attempt.
		if(corner == ePos.kTopLeft)
		{
			mClicks.Clear();
		}
		mClicks.Add(corner);
		// A tap past the longest pattern, such as a ninth tap without a top-left restart, discards
		// the record.
		if(mClicks.Count > mMaxClicks)
		{
			mClicks.Clear();
		}
	}
}
