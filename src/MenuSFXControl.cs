/*
 * Gives menu code one place to play its sound effects. Start looks up scene objects by name and
 * keeps their AudioSources in fields. Each Play method sets that source's volume to a fixed factor
 * times the stored effect volume, sometimes sets pitch or pan, and then plays it. The effect
 * volume is read from GlobalData once in Start and changes afterwards only through SetSFXVolume. A
 * source whose object is not found stays null, and calling its Play method then throws. Logo
 * flashes play on short-lived copies of two template objects, so several flashes can sound at
 * once.
 */
using UnityEngine;

/**
 * \brief	The MenuSFXControl class acts as an interface to all the sound effects in the Main Menu.
 * 
 */
public class MenuSFXControl : MonoBehaviour
{	
	// Logo flash count
	private int					mLogoFlashCount = 0;

	// GlobalData script
	private GlobalData			mGlobalDataScript;
	
	// Effect volume
	private float				mEffectVolume;
		
	// Sound effect source handles
	private AudioSource			mClickButton;
	private AudioSource			mClickPage;
	private AudioSource			mClickPageRepeat;
	private AudioSource			mCreditsImpact;
	private AudioSource			mThunder;
	private AudioSource			mWind;
	private AudioSource			mScoreDrop;
	private AudioSource			mScoreBell;
	private AudioSource			mScoreCount;
	private AudioSource			mScoreTrophy;
	private AudioSource			mTeleSeqInit;
	private AudioSource			mSFXLoop;
	private AudioSource			mDataDisc;
	private AudioSource 		mDiscBodyOpen;
	private AudioSource			mDiscPanelOpen;
	private AudioSource			mDiscDNA;
	private AudioSource			mDiscHelix;
	private AudioSource			mDiscMotor;
	private AudioSource			mDiscVoice;
	private AudioSource			mDiscDNAVoice;
	private AudioSource			mBeep3;
	private AudioSource			mMenuFadeIn;
	private AudioSource			mLogoFlash1;
	private AudioSource			mLogoFlash2;
	private AudioSource			mCopyright;
	private AudioSource			mArtifacts;
	private AudioSource			mUpgradeInstalled;
	private AudioSource			mMissions;
	private AudioSource			mMainMenu;
	private AudioSource			mOptions;				
	private AudioSource			mHelp;
	private AudioSource			mMissionBriefing;
	private AudioSource			mChronicles;
	private AudioSource			mHumanChronicles;
	private AudioSource			mNarulApoArchive;
	private AudioSource			mNarulElderArchive;
	private AudioSource			mGraphicsSettings;
	private AudioSource			mSoundSettings;
	private AudioSource			mControlSettings;
	private AudioSource			mDifficultySettings;
	private AudioSource			mTritonLog;
	private AudioSource			mJukebox;
	private AudioSource			mEvent;
	private AudioSource			mCornerClick;
	private AudioSource			mDataInitialized;
	private AudioSource			mDeveloperDisplay;
	private AudioSource			mGodMode;
	private AudioSource			mEnvNoise;
		
	// Noise object
	private LNoise				mNoise = new LNoise();


	/**
	* \brief	Initializes the pointer handles to the sounds.
	* 
		* Set up some things before the game begins.
		*
		* A <b>function event listener</b>. Called once when the class instance has been created and all its members have been 
		* allocation and initialization.
	*/
	public void Start()
	{
		// Resets the counter that picks between the two logo-flash sounds, so that choice sequence
		// starts over each time Start runs.
		mLogoFlashCount = 0;
		
		
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		
		// Read only here; a later change in GlobalData is not seen unless SetSFXVolume is called.
		mEffectVolume = mGlobalDataScript.aEffectVolume;

		
		// Assign a reference to all the sounds
		GameObject buttonSound = GameObject.Find("SFX_ClickButton");
		// Every lookup follows this pattern: a missing object leaves its field null instead of
		// failing in Start.
		if (buttonSound != null)
		{
			mClickButton = buttonSound.GetComponent<AudioSource>();
		}		
		buttonSound = GameObject.Find("SFX_ClickPage");
		if (buttonSound != null)
		{
			mClickPage = buttonSound.GetComponent<AudioSource>();
		}		
		buttonSound = GameObject.Find("SFX_ClickPageRepeat");
		if (buttonSound != null)
		{
			mClickPageRepeat = buttonSound.GetComponent<AudioSource>();
		}		
		
		buttonSound = GameObject.Find("SFX_CreditsImpact");
		if (buttonSound != null)
		{
			mCreditsImpact = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("ENV_Thunder");
		if (buttonSound != null)
		{
			mThunder = buttonSound.GetComponent<AudioSource>();
		}		
		buttonSound = GameObject.Find("ENV_Wind");
		if (buttonSound != null)
		{
			mWind = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_ScoreDrop");
		if (buttonSound != null)
		{
			mScoreDrop = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_ScoreDrop");
		if (buttonSound != null)
		{
			mScoreDrop = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_ScoreBell");
		if (buttonSound != null)
		{
			mScoreBell = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_ScoreCount");
		if (buttonSound != null)
		{
			mScoreCount = buttonSound.GetComponent<AudioSource>();
		}		


		buttonSound = GameObject.Find("SFX_ScoreTrophy");
		if (buttonSound != null)
		{
			mScoreTrophy = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_TeleSeqInit");
		if (buttonSound != null)
		{
			// Marking the object keeps it, and a sound started on it, alive through the next scene
			// load.
			DontDestroyOnLoad(buttonSound);
			mTeleSeqInit = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_Loop");
		if (buttonSound != null)
		{
			mSFXLoop = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_DataDisc");
		if (buttonSound != null)
		{
			mDataDisc = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_DiscBodyOpen");
		if (buttonSound != null)
		{
			mDiscBodyOpen = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_DiscPanelOpen");
		if (buttonSound != null)
		{
			mDiscPanelOpen = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_DiscDNA");
		if (buttonSound != null)
		{
			mDiscDNA = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_DiscHelix");
		if (buttonSound != null)
		{
			mDiscHelix = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_DiscMotor");
		if (buttonSound != null)
		{
			mDiscMotor = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_DiscVoice");
		if (buttonSound != null)
		{
			mDiscVoice = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_DiscDNAVoice");
		if (buttonSound != null)
		{
			mDiscDNAVoice = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_Beep3");
		if (buttonSound != null)
		{
			mBeep3 = buttonSound.GetComponent<AudioSource>();
		}		
		
		
		buttonSound = GameObject.Find("SFX_MenuFadeIn");
		if (buttonSound != null)
		{
			mMenuFadeIn = buttonSound.GetComponent<AudioSource>();
		}		
		
		buttonSound = GameObject.Find("SFX_LogoFlash1");
		if (buttonSound != null)
		{
			mLogoFlash1 = buttonSound.GetComponent<AudioSource>();
		}		
	
		buttonSound = GameObject.Find("SFX_LogoFlash2");
		if (buttonSound != null)
		{
			mLogoFlash2 = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_Copyright");
		if (buttonSound != null)
		{
			mCopyright = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_Artifacts");
		if (buttonSound != null)
		{
			mArtifacts = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_UpgradeInstalled");
		if (buttonSound != null)
		{
			mUpgradeInstalled = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_Missions");
		if (buttonSound != null)
		{
			mMissions = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_MainMenu");
		if (buttonSound != null)
		{
			mMainMenu = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_Options");
		if (buttonSound != null)
		{
			mOptions = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_Help");
		if (buttonSound != null)
		{
			mHelp = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_MissionBriefing");
		if (buttonSound != null)
		{
			mMissionBriefing = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_Chronicles");
		if (buttonSound != null)
		{
			mChronicles = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_HumanChronicles");
		if (buttonSound != null)
		{
			mHumanChronicles = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_NarulApoArchive");
		if (buttonSound != null)
		{
			mNarulApoArchive = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_NarulElderArchive");
		if (buttonSound != null)
		{
			mNarulElderArchive = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_GraphicsSettings");
		if (buttonSound != null)
		{
			mGraphicsSettings = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_SoundSettings");
		if (buttonSound != null)
		{
			mSoundSettings = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_ControlSettings");
		if (buttonSound != null)
		{
			mControlSettings = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_DifficultySettings");
		if (buttonSound != null)
		{
			mDifficultySettings = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_TritonLog");
		if (buttonSound != null)
		{
			mTritonLog = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_Jukebox");
		if (buttonSound != null)
		{
			mJukebox = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_Event");
		if (buttonSound != null)
		{
			mEvent = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("SFX_CornerClick");
		if (buttonSound != null)
		{
			mCornerClick = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_DataInitialized");
		if (buttonSound != null)
		{
			mDataInitialized = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_DeveloperDisplay");
		if (buttonSound != null)
		{
			mDeveloperDisplay = buttonSound.GetComponent<AudioSource>();
		}		

		buttonSound = GameObject.Find("VOC_GodMode");
		if (buttonSound != null)
		{
			mGodMode = buttonSound.GetComponent<AudioSource>();
		}		


		buttonSound = GameObject.Find("ENV_Noise");
		if (buttonSound != null)
		{
			mEnvNoise = buttonSound.GetComponent<AudioSource>();
		}		
	}

	/**
	* \brief		Sets the volume of the sound effects.
	* 
		* Use <mEffectVolume> to set volume of the sound effects.
	* 
		* @param		float			volume of the sound effects to be set
	*/
	public void SetSFXVolume(float volume)
	{
		// Affects only later Play calls, because each one copies mEffectVolume into its source's
		// volume; sounds already playing keep their volume.
		mEffectVolume = volume;
	}

	/**
	* \brief		Plays sounds effect for button click.
	* 
	* 
		* Play the "clicking button" sound effect through the attached AudioSource's volume and Play method.
	*/
	public void PlayClickButton()
	{
		// Setting volume right before Play lets a new effect volume take hold on the next click.
		mClickButton.volume = mEffectVolume;
		mClickButton.Play();
	}

	/**
		* \brief		Plays sound effect associated with for getting back/cancelling pages.
		* 
		* 
		* Play the "corner click" sound effect through the attached AudioSource's volume and Play method.
		*/
	public void PlayMenuNavigation()
	{
		// Uses the same source as PlayCornerClick, but at the full effect volume instead of 0.4 of
		// it.
		mCornerClick.volume = mEffectVolume;
		mCornerClick.Play();
	}

	public void PlayClickPage()
	{
		// With an effect volume of 0.5 this gives 0.7 × 0.5 = 0.35.
		mClickPage.volume = 0.7f * mEffectVolume;
		mClickPage.Play();
	}
	
	public void PlayClickPageRepeat()
	{
		mClickPageRepeat.volume = 0.7f * mEffectVolume;
		mClickPageRepeat.Play();
	}

	public void PlayCreditsImpact()
	{
		mCreditsImpact.volume = 1.0f * mEffectVolume;
		mCreditsImpact.Play();
	}

	public void PlayThunder()
	{
		mThunder.volume = 0.8f * mEffectVolume;
		mThunder.Play();
	}

	public void PlayWind()
	{
		mWind.volume = 0.4f * mEffectVolume;
		mWind.Play();
	}

	public void PlayScoreDrop()
	{
		mScoreDrop.volume = 0.5f * mEffectVolume;
		// The seed comes from the game time scaled and cast to int, e.g. Time.time 2.0 gives seed
		// 246; a RandomNumber result of 0.5 would give pitch 0.5 × 0.1 + 1.0 = 1.05.
		mScoreDrop.pitch = mNoise.RandomNumber((int)(Time.time * 123.13f)) * 0.1f + 1.0f;
		mScoreDrop.Play();
	}

	public void PlayScoreBell()
	{
		mScoreBell.volume = 0.3f * mEffectVolume;
		mScoreBell.Play();
	}

	public void PlayScoreCount()
	{
		mScoreCount.volume = 0.4f * mEffectVolume;
		mScoreCount.Play();
	}
	
	public void PlayScoreTrophy(float pitch)
	{
		mScoreTrophy.volume = 0.4f * mEffectVolume;
		// The caller's pitch stays on the source and carries over to later plays.
		mScoreTrophy.pitch = pitch;
		mScoreTrophy.Play();
	}


	public void PlayTeleSeqInit()
	{
		mTeleSeqInit.volume = 0.5f * mEffectVolume;
		mTeleSeqInit.Play();
	}
	
	public void PlaySFXLoop(float volume)
	{		
		// This volume is used as given and is not scaled by mEffectVolume. Because Play runs only
		// when the sound is stopped, calling this often adjusts the volume without restarting the
		// sound.
		mSFXLoop.volume = volume;
		
		if (!mSFXLoop.isPlaying)
		{
			mSFXLoop.Play();		
		}
	}
	
	public void PlayDataDisc(float volume)
	{		
		// With volume 1 and an effect volume of 0.5, this gives 1 × 0.2 × 0.5 = 0.1. Repeated
		// calls update the volume without restarting the sound.
		mDataDisc.volume = volume * 0.2f * mEffectVolume;
		
		if (!mDataDisc.isPlaying)
		{
			mDataDisc.Play();		
		}
	}
	
	public void PlayDiscBodyOpen()
	{
		mDiscBodyOpen.volume = 0.5f * mEffectVolume;
		mDiscBodyOpen.Play();	
	}

	public void PlayDiscPanelOpen()
	{
		mDiscPanelOpen.volume = 0.5f * mEffectVolume;
		mDiscPanelOpen.Play();	
	}

	public void PlayDiscDNA()
	{
		mDiscDNA.volume = 0.4f * mEffectVolume;
		mDiscDNA.Play();	
	}

	public void PlayDiscHelix()
	{
		mDiscHelix.volume = 0.15f * mEffectVolume;
		mDiscHelix.Play();	
	}

	public void PlayDiscMotor()
	{
		// Volume is set only when the motor starts, so a new effect volume reaches it only after
		// StopDiscMotor and a new start.
		if (!mDiscMotor.isPlaying)
		{
			mDiscMotor.volume = 0.1f * mEffectVolume;
			mDiscMotor.Play();
		}
	}
	public void StopDiscMotor()
	{
		mDiscMotor.Stop();
	}
	
	public void PlayDiscVoice()
	{
		mDiscVoice.volume = 0.6f * mEffectVolume;
		mDiscVoice.Play();	
	}

	public void PlayDiscDNAVoice()
	{
		mDiscDNAVoice.volume = 0.6f * mEffectVolume;
		mDiscDNAVoice.Play();	
	}

	public void PlayBeep3(float pitch)
	{
		mBeep3.volume = 0.4f * mEffectVolume;
		// The pitch persists on the source until the next call sets it.
		mBeep3.pitch = pitch;
		mBeep3.Play();	
	}

	public void PlayMenuFadeIn()
	{
		mMenuFadeIn.volume = 0.7f * mEffectVolume;
		mMenuFadeIn.Play();	
	}

	public void PlayLogoFlash(float pitch, float pan, float volume)
	{
		GameObject flash;
		// The post-increment gives each call a new input to RandomNumberNorm. A result above 0.5
		// picks the first template; any other result picks the second.
		if (mNoise.RandomNumberNorm(mLogoFlashCount++) > 0.5f)
		{
			// Each flash plays on a clone, so overlapping flashes get their own source and the
			// template objects are never played.
			flash = Instantiate(mLogoFlash1.gameObject) as GameObject;
		}
		else
		{
			flash = Instantiate(mLogoFlash2.gameObject) as GameObject;
		}
		// The GameObject.audio shortcut returns the clone's AudioSource.
		AudioSource audio = flash.audio;
		// With an effect volume of 1.0 and a volume of 0.5, this gives 1.0 × 0.5 × 0.4 = 0.2.
		audio.volume = mEffectVolume * volume * 0.4f;
		audio.pitch = pitch;
		audio.pan = pan;

		audio.Play();
		
		// The clone lives twice the clip length, e.g. 3 s for a 1.5 s clip. That covers playback
		// at pitch down to 0.5, where the clip takes exactly twice as long.
		Destroy(flash, audio.clip.length * 2.0f);
	}
	
	public void PlayCopyright()
	{
		// Volume and Play are applied only when the sound is not already playing, so repeated
		// calls neither restart it nor change its volume.
		if (!mCopyright.isPlaying)
		{
			mCopyright.volume = mEffectVolume;
			mCopyright.Play();		
		}
	}

	public void PlayEvent()
	{
		mEvent.volume = mEffectVolume;
		mEvent.Play();	
	}

	public void PlayCornerClick()
	{
		// Same source as PlayMenuNavigation, but at 0.4 of the effect volume.
		mCornerClick.volume = mEffectVolume * 0.4f;
		mCornerClick.Play();	
	}

	public void PlayDataInitialized()
	{
		mDataInitialized.volume = mEffectVolume;
		mDataInitialized.Play();	
	}

	public void PlayDeveloperDisplay()
	{
		mDeveloperDisplay.volume = mEffectVolume;
		mDeveloperDisplay.Play();	
	}

	public void PlayGodMode()
	{
		mGodMode.volume = mEffectVolume;
		mGodMode.Play();	
	}

	public void PlayEnvNoise(float volume)
	{
		mEnvNoise.volume = mEffectVolume * volume;
		// Pitch follows a smooth noise value over time scaled by 2.91, e.g. a value of 0.5 gives
		// 0.5 × 0.3 + 0.9 = 1.05. Calling this each frame lets the pitch drift while the sound
		// keeps playing.
		mEnvNoise.pitch = mNoise.Interpolation(Time.time * 2.91f, LNoise.eInterpolation.kSmooth) * 0.3f + 0.9f;
		
		// Volume and pitch update on every call, but Play runs only when the source is stopped, so
		// the sound is not restarted.
		if (!mEnvNoise.isPlaying)
		{
			mEnvNoise.Play();
		}
	}
}
