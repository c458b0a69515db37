using UnityEngine;
using System.Collections.Generic;

public class VoiceControl : MonoBehaviour
{
	/// <summary>
	/// Each value is an index into mClips, so this order must match the order of the AddClip calls
	/// in Start. GetClipName also casts an index back to this enum.
	/// </summary>
	public enum eAudioClips
	{
		kEnergyLow,
		kEnergyCritical,
		kWarning,
		kCaution,
		
		kSystemsOnline,
		kPrimaryObjectiveAchieved,
		kPrimaryObjectiveNotAchieved,
		kNoTDroneEquipped,
		
		kExtractingDNA,
		kDNASequenceCompleted,
		
		kArtifactDiscovered,
		kGravityAnomalyDetected,
		kNanodoorLocked,
		kInsufficientCrystalite,
		kReactorActivated,		
		kInsufficientOrganicMaterial,
		kDNASequenceAccepted,
		kElderFossilCollected,
		kElderArchiveLocated,
		kAnomalyDetected,
		kSeismicDetonationIn,
		kOne,
		kTwo,
		kThree,
		
		kCancelled,
		kTDroneEquipped,
		kNoTargetInRange,
		kTargetLocked,
		kTargetLost,
		kLethalRadiationDetected,
		kRelicCollected
	}
	
	/// <summary>
	/// One spoken request: when it was asked for, how long it must wait before it may start, and
	/// how long the same clip stays blocked once it starts.
	/// </summary>
	private struct sSoundInfo
	{
		public int clipID;
		public int priority;
		public float startTime;
		public float delay;
		public float cooldown;
		
		public sSoundInfo(int inClipID, int inPriority, float inStartTime, float inDelay, float inCooldown) 
		{
			clipID = inClipID;
			priority = inPriority;
			startTime = inStartTime;
			delay = inDelay;
			cooldown = inCooldown;
		}
	}
	
	private GlobalData mGlobalDataScript;
	
	private float mVoiceVolume;
	
	private List<AudioClip> mClips = new List<AudioClip>();
	
	private float[] mClipCooldown;
	
	private List<sSoundInfo> mPlayQueue = new List<sSoundInfo>();
	
	private sSoundInfo mCurrentSoundInfo;
	
	private int mVoicesLoaded;
	
	private GameObject mAudioSourceObj;
	private AudioSource mAudioSource;

	//===========================================================================
	
	public void Start() 
	{
		mVoicesLoaded = 0;
		
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		// Volume is read once, at Start, and applied to the source at the end of Start.
		mVoiceVolume = mGlobalDataScript.aEffectVolume * Defines.voiceVolume;
	
		// create an audiosource for voices
		mAudioSourceObj = new GameObject();
		mAudioSourceObj.name = "VoiceAudioSource";
	    
		mAudioSource = mAudioSourceObj.AddComponent("AudioSource") as AudioSource;
		mAudioSource.playOnAwake = false;
		
		bool load = true;
		
		//--- manual audio clip list ---------------------------------------------
		
		// alerts
		AddClip("voc_energyLow",   load);
		AddClip("voc_energyCritical",   load);
		AddClip("voc_warning",   load);
		AddClip("voc_caution", load);
		
		// ship
		AddClip("voc_systemsOnline", load);
	    AddClip("voc_primaryObjectiveAchieved", load);
	    AddClip("voc_primaryObjectiveNotAchieved", load);
		AddClip("voc_noTDroneEquipped", load);
		
		// scanner
		load = (Object.FindObjectsOfType(typeof(Fossil)).Length > 0) ? true : false;
		AddClip("voc_extractingDNA", load);
		AddClip("voc_DNASequenceCompleted", load);		
		
		// timelapse
		load = (Object.FindObjectsOfType(typeof(Artifact)).Length > 0) ? true : false;
		AddClip("voc_artifactDiscovered", load);		
		
		// gravity sphere
		load = (Object.FindObjectsOfType(typeof(GravityCore)).Length > 0) ? true : false;
		AddClip("voc_gravityAnomalyDetected", load);		

		// nanodoors
		load = (Object.FindObjectsOfType(typeof(Door)).Length > 0) ? true : false;
		AddClip("voc_nanodoorLocked", load);		
		
		// crystalite reactor
		load = (Object.FindObjectsOfType(typeof(Activator)).Length > 0) ? true : false;
		AddClip("voc_insufficientCrystalite", load);
		AddClip("voc_reactorActivated", load);		

		// dna extractor
		load = (Object.FindObjectsOfType(typeof(Scanner)).Length > 0) ? true : false;
		AddClip("voc_insufficientOrganicMaterial", load);		
		AddClip("voc_DNASequenceAccepted", load);		
		
		// elder fossil
		load = (Object.FindObjectsOfType(typeof(MasterFossil)).Length > 0) ? true : false;
		AddClip("voc_elderFossilCollected", load);		
		
		// mind disc
		load = (Object.FindObjectsOfType(typeof(AlienDisc)).Length > 0) ? true : false;
		AddClip("voc_elderArchiveLocated", load);		
		
		// dark region
		load = (Object.FindObjectsOfType(typeof(DarkRegion)).Length > 0) ? true : false;
		AddClip("voc_anomalyDetected", load);		
		
		// seismic explo
		load = (Object.FindObjectsOfType(typeof(SeismicExplo)).Length > 0) ? true : false;
		AddClip("voc_seismicDetonationIn", load);		
		AddClip("voc_one", load);		
		AddClip("voc_two", load);		
		AddClip("voc_three", load);		
		
		// tdrone box
		load = (Object.FindObjectsOfType(typeof(TDroneBox)).Length > 0) ? true : false;
		AddClip("voc_cancelled", load);		
		AddClip("voc_tDroneEquipped", load);		
		AddClip("voc_noTargetInRange", load);		
		AddClip("voc_targetLocked", load);		
		AddClip("voc_targetLost", load);		
		
		// radiation
		load = (Object.FindObjectsOfType(typeof(Radiation)).Length > 0) ? true : false;
		AddClip("voc_lethalRadiationDetected", load);		
		
		// relic
		load = (Object.FindObjectsOfType(typeof(Relic)).Length > 0) ? true : false;
		AddClip("voc_relicCollected", load);		
		
		//------------------------------------------------------------------------
		
		mClipCooldown = new float[(uint) mClips.Count];
		for (uint i = 0; i < mClips.Count; i++) 
		{
			mClipCooldown[i] = 0;
		}
		
	    // initialize the current sound info
	    mCurrentSoundInfo = new sSoundInfo(-1, 0, 0, 0, 0);
		
		mAudioSource.volume = mVoiceVolume;
	}
	//===============================================================================
	
	public void Update() 
	{
		// Once the clip ends, or StopAll halts it, the slot is freed so a queued voice may start.
		if (!mAudioSource.isPlaying) 
		{
			mCurrentSoundInfo.clipID = -1;
		}
		
		// if voice play queue is not empty
		if (mPlayQueue.Count != 0) 
		{
			// if start time + delay <= current time
			if (Time.time >= mPlayQueue[0].startTime + mPlayQueue[0].delay) 
			{
				// if no voice is currently playing or voice at the head of the voice play queue 
				// has higher priority than the currently playing voice
				if (mCurrentSoundInfo.clipID == -1 || mPlayQueue[0].priority > mCurrentSoundInfo.priority) 
				{
					// Only the head of the queue is considered. Until its delay has passed and it
					// has strictly higher priority than the playing voice, every voice behind it
					// waits. The cooldown starts here, when the voice really begins, not when it
					// was requested.
					mClipCooldown[mPlayQueue[0].clipID] = Time.time + mPlayQueue[0].cooldown;
					
					// update info record of currently playing voice
					mCurrentSoundInfo = mPlayQueue[0];
					// play voice
					mAudioSource.clip = mClips[mPlayQueue[0].clipID];
					mAudioSource.Play();
					
					// remove voice from play queue
					mPlayQueue.RemoveAt(0);
				}
			}
		}
	}
	//================================================================================
	
	private void AddClip(string name, bool mustLoad) 
	{
		if (mustLoad) 
		{
			mClips.Add(Resources.Load("Sound/Voice/" + name) as AudioClip);
			// Counts clips that were requested, whether or not Resources.Load found them.
			mVoicesLoaded++;
		}
		else 
		{
			// A null placeholder keeps every later clip at its enum index.
			mClips.Add(null);
		}
	}
	//================================================================================
	
	public void GetInfo(out int voicesLoaded, out int totalVoices) 
	{
		voicesLoaded = mVoicesLoaded;
		// The total includes the null slots of clips not needed in this level.
		totalVoices = mClips.Count;
	}
	//================================================================================
	
	public string GetClipName() 
	{
		if (mCurrentSoundInfo.clipID != -1) 
		{
			// Relies on clipID following the eAudioClips order.
			return ((eAudioClips) mCurrentSoundInfo.clipID).ToString();
		}
		
		return "None";
	}
	
	//--------------------------------------------------------------------------------
	// the higher the priority, the quicker it will halt the currently playing voice
	
	public void Play(eAudioClips clipID, int priority, float delay, float cooldown, bool playLater = false) 
	{
		// make a voice
		sSoundInfo theVoice = new sSoundInfo((int) clipID, priority, Time.time, delay, cooldown);
	
		// if voice is not in cooldown
		if (Time.time > mClipCooldown[(int) clipID]) 
		{
			// playLater queues ahead of lower priorities. Otherwise, a request whose priority is
			// at least that of the playing voice empties the queue and becomes its head, and a
			// lower one is dropped. An equal-priority head still waits for the current voice to
			// end, because Update needs strictly higher priority to interrupt.
			if (playLater) 
			{
				// check if voice to add has the same priority or even higher
				int i;
				for (i = 0; i < mPlayQueue.Count; i++) 
				{
					if (priority > mPlayQueue[i].priority) 
					{
						break;
					}
				}
				
				// add voice
				mPlayQueue.Insert(i, theVoice);
			}
			// else play it immediately
			else 
			{
				// if no sound currently playing or high priority
				if (mCurrentSoundInfo.clipID == -1 || priority >= mCurrentSoundInfo.priority) 
				{
					// clear play queue
					mPlayQueue.Clear();
					// add the voice
					mPlayQueue.Add(theVoice);
				}
			}
		}
	}
	//--------------------------------------------------------------------------------
	
	public void StopAll() 
	{
		// Stops only the current voice. The queue is kept, so its head can start on the next
		// Update.
		mAudioSource.Stop();
	}
}
