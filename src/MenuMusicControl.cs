/*
 * Keeps one music object alive across scene loads and plays its tunes. The first Start creates it
 * with an AudioListener and six AudioSources loaded from Resources, none of which play on awake,
 * and marks it to survive scene loads. A later Start finds the existing object, reactivates it and
 * removes any scene object named AudioListener. Either way, Start then looks up the six sources by
 * clip name into fields. The Play and Stop pairs use those fields, so Start must run before any of
 * them.
 */
using UnityEngine;
using System;

public class MenuMusicControl : MonoBehaviour
{	
	private GlobalData	mGlobalDataScript;

	private AudioSource	mMainTune;
	private AudioSource	mCreditsTune;
	private AudioSource	mGameOverTune;
	private AudioSource	mEventTune;
	private AudioSource	mFinalTune;
	private AudioSource	mDebriefingTune;
	
	public void Start()
	{
		// A GameObject named GlobalData with a GlobalData component must exist, or this line
		// throws and no tune field is set.
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;

		GameObject music = LAUX.FindGameObject("AudioListenerRuntime");
		if (music == null)
		{
			music = new GameObject("AudioListenerRuntime");
			music.AddComponent("AudioListener");
			LoadAudioTrack(music, "Sound/Music/trk_normalB", 1, true);
			LoadAudioTrack(music, "Sound/Music/trk_normalA", 1, true);
			LoadAudioTrack(music, "Sound/Music/trk_gameOver", 0.6f, false);
			LoadAudioTrack(music, "Sound/Music/trk_event", 1.0f, true);
			LoadAudioTrack(music, "Sound/Music/trk_finalA", 1.0f, true);
			LoadAudioTrack(music, "Sound/Music/trk_finalB", 1.0f, true);
			// Keeping the object through scene loads lets the next Start find it and reuse the
			// tracks instead of loading them again.
			DontDestroyOnLoad(music);
		}
		else
		{
			music.active = true;
			// Only the persistent listener is kept, so the scene's own AudioListener object is
			// destroyed when one exists.
			GameObject audioListener = GameObject.Find("AudioListener");
			if (audioListener != null)
				GameObject.Destroy(audioListener);
		}
		
		// Each name must match the last part of a path passed to LoadAudioTrack above.
		mMainTune 		= LAUX.GetAudioSourceBySampleName(music, "trk_normalB");
		mCreditsTune  		= LAUX.GetAudioSourceBySampleName(music, "trk_normalA");
		mGameOverTune 	= LAUX.GetAudioSourceBySampleName(music, "trk_gameOver");
		mEventTune		= LAUX.GetAudioSourceBySampleName(music, "trk_event");
		mFinalTune		= LAUX.GetAudioSourceBySampleName(music, "trk_finalA");
		mDebriefingTune	= LAUX.GetAudioSourceBySampleName(music, "trk_finalB");
	}
		
	public void LoadAudioTrack(GameObject targetObj, String clipName, float volume, bool loop)
	{
		AudioSource trackSource = targetObj.AddComponent("AudioSource") as AudioSource;
		trackSource.clip = Resources.Load(clipName) as AudioClip;
		// The starting volume is the global music volume times the track factor, e.g. 0.8 × 0.6 =
		// 0.48 for the game-over track.
		trackSource.volume = mGlobalDataScript.aMusicVolume * volume;
		trackSource.playOnAwake = false;
		trackSource.loop = loop;
	}
	
	public void SetMusicVolume(float volume)
	{
		mMainTune.volume = volume;
	}
	

	public void PlayMainTune()
	{
		// The isPlaying check keeps repeated calls from restarting the tune from the beginning.
		if (!mMainTune.isPlaying)
		{
			mMainTune.Play();
			mMainTune.volume = mGlobalDataScript.aMusicVolume;
		}
	}
	public void StopMainTune()
	{
		mMainTune.Stop();
	}

	public void PlayCreditsTune()
	{
		if (!mCreditsTune.isPlaying)
		{
			mCreditsTune.Play();
			mCreditsTune.volume = mGlobalDataScript.aMusicVolume;
		}
	}
	public void StopCreditsTune()
	{
		mCreditsTune.Stop();
	}

	public void PlayGameOverTune()
	{
		if (!mGameOverTune.isPlaying)
		{
			mGameOverTune.Play();
			// Uses the same 0.6 factor the game-over track was loaded with.
			mGameOverTune.volume = mGlobalDataScript.aMusicVolume * 0.6f;
		}
	}
	public void StopGameOverTune()
	{
		mGameOverTune.Stop();
	}
	public bool IsGameOverPlaying()
	{
		return mGameOverTune.isPlaying;
	}

	public void PlayEventTune()
	{
		if (!mEventTune.isPlaying)
		{
			mEventTune.Play();
			mEventTune.volume = mGlobalDataScript.aMusicVolume;
		}
	}
	public void StopEventTune()
	{
		mEventTune.Stop();
	}

	public void PlayFinalTune()
	{
		if (!mFinalTune.isPlaying)
		{
			mFinalTune.Play();
			mFinalTune.volume = mGlobalDataScript.aMusicVolume;
		}
	}
	public void StopFinalTune()
	{
		mFinalTune.Stop();
	}

	public void PlayDebriefingTune()
	{
		if (!mDebriefingTune.isPlaying)
		{
			// Sets loop again just before starting, whatever its value was.
			mDebriefingTune.loop = true;
			mDebriefingTune.Play();
			mDebriefingTune.volume = mGlobalDataScript.aMusicVolume;
		}
	}
	public void StopDebriefingTune()
	{
		mDebriefingTune.Stop();
	}
}
