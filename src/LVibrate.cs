using UnityEngine;

/// <summary>
/// Vibration patterns in Android's form: milliseconds off, on, off, on, ...; repeat is the index
/// to repeat from, -1 plays the pattern once. Whether to vibrate is up to the caller.
/// </summary>
public class LVibrate
{
	private static bool mDebug;		// kept from Init; nothing here reads it

	public static void Init(bool debug)
	{
		mDebug = debug;
	}

	/// <summary>
	/// The engine's vibration is one fixed pulse, so the pattern starts it once.
	/// </summary>
	public static void VibrateSequence(long[] pattern, int repeat = -1)
	{
		Handheld.Vibrate();
	}
}
