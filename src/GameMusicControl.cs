/*
 * Plays background music from a queue of track requests on a single AudioSource that it creates
 * itself. Start loads from Resources only the clips referenced by some MusicRegion or TimeEvent,
 * and skips all setup when music or master volume is zero. Other code calls AddTrack to append,
 * cut in or replace the queue. FixedUpdate then acts as a small state machine: it fades out the
 * current clip on request, waits out pauses, starts the next queued track and sets the final
 * volume on every step. GetInfo and GetTrackName feed the debug HUD, and SetVolume scales the
 * output.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMusicControl : MonoBehaviour {
  /// <summary>
  /// Default fade-out length in seconds when the queue head has no fadeoutTime of its own.
  /// </summary>
  private const float cFadeOutTime = 3f;

  public class cTrack {
    public AudioClip   clip;         //the clip
    public float       baseVolume;     //base volume while playing

    /// <summary>
    /// Loads only when the name is non-empty and loadTrack is set. Otherwise clip stays null and
    /// baseVolume stays 0, which makes the track silent through the volume product in FixedUpdate.
    /// Each load increments the shared counter.
    /// </summary>
    public cTrack(string clipName, float volume, bool loadTrack) {
      if(clipName.Length>0 && loadTrack) {
        clip = Resources.Load(clipName) as AudioClip;
        baseVolume = volume;
        mTracksLoaded++;
      }
    }
  }

  public enum ePlayMode {
    kAppend,                                //add queue at end
    kReplaceCurrent,                        //add queue at start
    kReplaceAll                             //clear queue and then add
  }

  /// <summary>
  /// Order matters: each value's number indexes trackUsed and mSourceTracks, so a new track needs
  /// its list entry at the same position in Start. kNone is 0, matching the empty placeholder
  /// entry.
  /// </summary>
  public enum eTrack {
    kNone,
    kActionA,
    kActionB,
    kActionC,
    kAmbientA,
    kAmbientB,
    kAncientA,
    kAncientB,
    kCalmA,
    kNormalE,
    kNormalA,
    kNormalB,
    kSuspiciousA,
    kSuspiciousB,
    kSuspiciousC,
    kNormalD,
    kAmbientC,
    kActionE,
    kFinalA,
    kActionH,
    kEvent,
    kAmbientD,
    kNormalF,
    kSuspiciousD,
    kFinalB,
    kAncientD,
  }

  /// <summary>
  /// While this entry is the queue head, fadeoutTime sets how fast the previous track fades.
  /// pauseTime is the silence after this entry's track stops, before the next entry starts.
  /// </summary>
  public class cQueueEntry {
    public eTrack   track;    
    public float    fadeoutTime;    
    public float    pauseTime;
  }

  //actual data
  private float           mGlobalVolume;
  /// <summary>
  /// Per-track fade multiplier, reset to 1 when each track starts and driven toward 0 during a
  /// fade-out.
  /// </summary>
  private float           mVolumeFade;
  private float           mVolumeFactor;
  private eTrack          mTrackPlaying;
  private float           mPauseTime;
  private bool            mTriggerFadeout;
  private GameObject      mAudioSourceObj;
  private AudioSource     mAudioSource;
  /// <summary>
  /// Static, so it is shared by all instances; Start resets it before loading.
  /// </summary>
  private static int      mTracksLoaded;  
  private GlobalData      mGlobalDataScript;
  
  private List<cQueueEntry> mTrackQueue = new List<cQueueEntry>();
  
  //available audio clips
  private List<cTrack> mSourceTracks = new List<cTrack>();

  //=============================================================================================================
  // PUBLIC
  //=============================================================================================================
  public void Start() {
    mTracksLoaded = 0;

    mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
    
    mGlobalVolume = mGlobalDataScript.aMusicVolume;
    mVolumeFade = 0f;
    mVolumeFactor = 1f;
    mTrackPlaying = eTrack.kNone;
    mPauseTime = 0f;
    mTriggerFadeout = false;

    //only do this when we have anything to do at all
    if(mGlobalVolume > 0f && mGlobalDataScript.aMasterVolume > 0f) {
      mAudioSourceObj = new GameObject();
      mAudioSourceObj.name = "MusicAudioSource";
      mAudioSource = mAudioSourceObj.AddComponent("AudioSource") as AudioSource;    
      mAudioSource.playOnAwake = false;

      //load tracks
      bool[] trackUsed = new bool[Defines.jukeboxTrackNames.Length+1];
            
      for(int i=0; i<Defines.jukeboxTrackNames.Length+1; i++)
        trackUsed[i] = false;

      //find all musicRegions and see which tracks are referenced
      MusicRegion[] musicRegions = Resources.FindObjectsOfTypeAll(typeof(MusicRegion)) as MusicRegion[];

      // Marks each track index named by a region; a kNone reference only marks slot 0, whose
      // placeholder has no clip name and never loads.
      foreach(MusicRegion music in musicRegions) {
        for(int trackCount = 0; trackCount < music.aTracks.Length; trackCount++)
          trackUsed[(int)music.aTracks[trackCount].track] = true;
      }

      //find all timeEvents and see which tracks are referenced
      TimeEvent[] timeEvents = Resources.FindObjectsOfTypeAll(typeof(TimeEvent)) as TimeEvent[];

      foreach(TimeEvent time in timeEvents) {
        for(int trackCount = 0; trackCount < time.aConditions.Count; trackCount++)
          trackUsed[(int)time.aConditions[trackCount].track] = true;
      }

      //adding all music tracks
      mSourceTracks.Add(new cTrack("", 1f, false));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_actionA", 0.7f, trackUsed[1]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_actionB", 0.9f, trackUsed[2]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_actionC", 0.7f, trackUsed[3]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_ambientA", 0.6f, trackUsed[4]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_ambientB", 0.7f, trackUsed[5]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_ancientA", 0.9f, trackUsed[6]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_ancientB", 0.5f, trackUsed[7]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_calmA", 1f, trackUsed[8]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_normalE", 0.8f, trackUsed[9]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_normalA", 0.8f, trackUsed[10]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_normalB", 1f, trackUsed[11]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_suspiciousA", 0.6f, trackUsed[12]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_suspiciousB", 0.4f, trackUsed[13]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_suspiciousC", 0.7f, trackUsed[14]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_normalD", 0.4f, trackUsed[15]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_ambientC", 0.5f, trackUsed[16]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_actionE", 0.5f, trackUsed[17]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_finalA", 1f, trackUsed[18]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_actionH", 0.7f, trackUsed[19]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_event", 0.7f, trackUsed[20]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_ambientD", 0.6f, trackUsed[21]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_normalF", 0.8f, trackUsed[22]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_suspiciousD", 1f, trackUsed[23]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_finalB", 1f, trackUsed[24]));
      mSourceTracks.Add(new cTrack("Sound/Music/trk_ancientD", 1f, trackUsed[25]));
    }
  }
  //=============================================================================================================
  public void FixedUpdate() {
    if(mGlobalVolume <= 0f || mGlobalDataScript.aMasterVolume <= 0f)
      return;

    //anything playing right now?
    bool soundPlaying = false;
    // kNone never counts as playing. A clip that ended on its own also makes this false, even
    // though mTrackPlaying still names it.
    if(mTrackPlaying!=eTrack.kNone && mAudioSource.isPlaying)
      soundPlaying = true;

    //preset for volume
    float volume = mGlobalVolume*mVolumeFactor;

    //no sound currently playing
    if(!soundPlaying) {
      //pause before play
      if(mPauseTime>0f) {
        //update pauseTime
        mPauseTime -= Time.fixedDeltaTime;
      } else {
        //queue available
        if(mTrackQueue.Count>0) {
          //start playing
          mVolumeFade = 1f;                                   //get 1.0 local volume back
          // The entry's pause is loaded now but counts down only once this track stops, leaving a
          // gap before the next entry. A kNone entry plays nothing, so its pause begins at once
          // and acts as a timed silence.
          mPauseTime = mTrackQueue[0].pauseTime;              //get pause
          // Clearing the trigger here stops a fade request made while nothing was playing from
          // cutting off the track that is starting now.
          mTriggerFadeout = false;
          mTrackPlaying = mTrackQueue[0].track;

          if(mTrackPlaying!=eTrack.kNone) {
            mAudioSource.clip = mSourceTracks[(int)mTrackPlaying].clip;  //get track
            mAudioSource.Play();                              //start playing
          }

          //delete entry
          mTrackQueue.RemoveAt(0);
        }
      }
    }

    //music fading?
    if(mTriggerFadeout) {
      //fade tracks volume to make it fade out
      if(mVolumeFade>0f && soundPlaying) {
        //get fadetime
        float fadeTime = cFadeOutTime;
        // The fade length comes from the entry waiting at the head, the one that triggered the
        // cut-in. A fadeTime of 2 s with a 0.02 s step lowers the fade by 0.01 per step, reaching
        // silence after 100 steps.
        if(mTrackQueue.Count>0 && mTrackQueue[0].fadeoutTime>0f)
          fadeTime = mTrackQueue[0].fadeoutTime;

        mVolumeFade = Mathf.Max(mVolumeFade-Time.fixedDeltaTime/fadeTime, 0f);
      } else {
        //really stop the sound       
        if(mTrackPlaying!=eTrack.kNone)
          mAudioSource.Stop();
        
        // Once silent or no longer playing, the source is stopped and the trigger cleared. The
        // next step sees nothing playing and starts the queue head.
        mTriggerFadeout = false;
      }

      //apply to volume
      volume *= mVolumeFade;
    }

    //do the math
    if(mTrackPlaying!=eTrack.kNone)
      mAudioSource.volume = volume*mSourceTracks[(int)mTrackPlaying].baseVolume;
  }
  //=============================================================================================================
  public void AddTrack(eTrack track, ePlayMode playMode, float fadeOutTime, float pauseTime) {
    //create entry
    cQueueEntry entry = new cQueueEntry();
    entry.track = track;
    entry.fadeoutTime = fadeOutTime;
    entry.pauseTime = pauseTime;

    //paste it
    switch(playMode) {
      //add at end
      case ePlayMode.kAppend:
        // Appending does not interrupt anything; the entry waits until the current track and its
        // pause have finished.
        mTrackQueue.Add(entry);       
        break;

      //replace current or empty paste
      case ePlayMode.kReplaceCurrent:
        // Cut-in: the current track fades out, any pending pause is cancelled, and the entry goes
        // ahead of the rest of the queue, which still plays afterwards.
        mTriggerFadeout = true;
        mPauseTime = 0f;
        mTrackQueue.Insert(0, entry);
        break;

      //clear queue and paste
      case ePlayMode.kReplaceAll:
        // The same fade-out, but the remaining queue is dropped.
        mTriggerFadeout = true;
        mPauseTime = 0f;
        mTrackQueue.Clear(); 
        mTrackQueue.Add(entry);
        break;
    }
  }
  //=============================================================================================================

  //=============================================================================================================
  // ?PUBLIC
  //=============================================================================================================
  public void GetInfo(out int tracksLoaded, out int totalTracks) {
    // Compares loaded clips with the list size, which is 26 after full setup and includes the
    // placeholder.
    tracksLoaded = mTracksLoaded;
    totalTracks = mSourceTracks.Count;
  }
  //=============================================================================================================
  public void SetVolume(float volume) {
    mVolumeFactor = volume;
  }
  //=============================================================================================================
  public string GetTrackName() {
    // Returns the enum name. It keeps naming the last started track after its clip ends, until
    // another entry is taken from the queue.
    return mTrackPlaying.ToString();
  }
  //=============================================================================================================
}
