/*
 * Plays one looping environment sound at a time through a single AudioSource that it creates at
 * start. Only clips that some EnvSoundRegion in the scene asks for are loaded. Regions then call
 * SetSound each step to pick the clip and set its volume. The effect volume from GlobalData is
 * read once at start and scales every sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvSoundControl : MonoBehaviour {
	public class cSound {
		public AudioClip clip;
		public float baseVolume;
	}
	private int mSoundsLoaded;
	/// <summary>
	/// Indexed by (int)eSound, so it holds one entry per enum value, in enum order.
	/// </summary>
	private List<cSound> mSounds = new List<cSound>();
	public enum eSound { kWind, kThunder, kCrystal, kDarkness, kWaterfall, kMetal, kNoise };
	private eSound mCurrentSound;
	private float mEnvVolume;
	private GameObject mAudioSourceObj;
	private AudioSource mAudioSource;
	private GlobalData mGlobalDataScript;

	public void Start() {
		mSoundsLoaded = 0;
		mCurrentSound = eSound.kWind;
		
		mAudioSourceObj = new GameObject();
		mAudioSourceObj.name = "EnvAudioSource";
		mAudioSource = mAudioSourceObj.AddComponent("AudioSource") as AudioSource;
		mAudioSource.playOnAwake = false;
		mAudioSource.loop = true;
		
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mEnvVolume = mGlobalDataScript.aEffectVolume;

		EnvSoundRegion[] envSoundRegions = FindObjectsOfType(typeof(EnvSoundRegion)) as EnvSoundRegion[];
		
		// These calls must follow the order of eSound, since each entry's list index is its enum
		// value.
		AddClip("env_wind", 0.25f, envSoundRegions, eSound.kWind);
		AddClip("env_thunder", 0.6f, envSoundRegions, eSound.kThunder);
		AddClip("env_crystal", 0.7f, envSoundRegions, eSound.kCrystal);
		AddClip("env_darkness", 1.0f, envSoundRegions, eSound.kDarkness);
		AddClip("env_waterfall", 0.15f, envSoundRegions, eSound.kWaterfall);
		AddClip("env_metal", 1.0f, envSoundRegions, eSound.kMetal);
		AddClip("env_noise", 1.0f, envSoundRegions, eSound.kNoise);
	}
	
	private void AddClip(string name, float volume, EnvSoundRegion[] envSoundRegions, eSound soundType) {
	// Loading a sound that is not used slows down the framerate drastically
		cSound newSound = new cSound();
		
		bool wanted = false;
		
		foreach (EnvSoundRegion esr in envSoundRegions) {
			if (esr.aSound == soundType) {
				wanted = true;
				break;
			}
		}
		
		// An unwanted sound is still added, with no clip and a base volume of 0, so later indexes
		// stay in step.
		if (wanted) {
			newSound.clip = Resources.Load("Sound/Env/" + name) as AudioClip;
			newSound.baseVolume = volume;
			mSoundsLoaded++;
		}
		
		mSounds.Add(newSound);
	}
	
	public void GetInfo(out int soundsLoaded, out int totalSounds) {
		soundsLoaded = mSoundsLoaded;
		totalSounds = mSounds.Count;
	}
	
	public string GetClipName() {
		// Reports the last sound asked for, but only while the source is playing.
		if (mAudioSource.isPlaying) return mCurrentSound.ToString();
		else return "None";
	}

	public void SetSound(eSound type, float volume) {
		if (volume > 0.0f) {
			mCurrentSound = type;
			// A waterfall base of 0.15, a region factor of 0.5 and an effect volume of 1 give
			// 0.075.
			mAudioSource.volume = mSounds[(int)type].baseVolume * volume * mEnvVolume;
			
			// The clip is only swapped when it differs, so a region calling every step does not
			// restart playback.
			if (mAudioSource.clip != mSounds[(int)type].clip) mAudioSource.clip = mSounds[(int)type].clip;
			if (!mAudioSource.isPlaying) mAudioSource.Play();
		} else {
			// A volume of zero or less stops the source.
			if (mAudioSource.isPlaying) mAudioSource.Stop();
		}
	}
}
