using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps registered clips, a growing set of channels with AudioSources and a queue of delayed
/// plays; channels stay between the set minimum and maximum count.
/// </summary>
public class LAudioPool : MonoBehaviour
{
  /// <summary>
  /// Sentinel for "parameter not given" in Play; a caller passing exactly this value gets the
  /// parameter ignored.
  /// </summary>
  private const float undef = -9999.9f;
  /// <summary>
  /// Frames between chances to shrink the channel list, so FixedUpdate removes at most one spare
  /// channel every 100 fixed steps.
  /// </summary>
  private const int cChannelCheckCD = 100;

  /// <summary>
  /// A clipPlayID of -1 means Play starts a new instance; any other value makes Play modify that
  /// running instance if it is still found.
  /// </summary>
  public class sClipID // sound clip ID, this is returned by AddClip and needed for all operation with the sound data
  {
    public int clipID = -1;
    public int clipPlayID = -1; // optional, this isn't returned by AddClip, instead it's returned by the Play function

    public sClipID ()
    {
    }

    public sClipID (int inClipID)
    {
      clipID = inClipID;
    }
  }

  public enum eSpatialMode
  { // spatial properties of sound data, constant for all instances of sound clip
    kConstant,
    k2D, // flat position (balance) for multiplayer games
    k3D // 3 dimensional position for real 3D games
  }

  public class cClip
  {
    // - constant data
    public int clipID = -1; // index of sound data in mClips[], this is returned by AddClip
    public string name = string.Empty; // name of sound clip
    public AudioClip clip; // the imported sound clip from Unity
    public float volume = 1f; // min=0 max=1, sound clip default volume
    public float distanceMin; // in meter, every distance smaller lead to full volume
    public float distanceMax = 10f; // in meter, every distance larger lead to no volume, only matters for 2D/3D sound clips

    public eSpatialMode spatialMode;
    // min=k2D max=k3D, flat screen position (for multiplayer) or real 3D position

    // - randomization
    // sound clips can be randomized in 9 ways, all randomization are off by default
    public bool randomizeInitialVolume; // randomize volume on sound instance start
    public float randomInitialVolumeRange; // min=0 max=1 sound instance start randomization range
    public bool randomizeRuntimeVolume; // randomize volume while sound instance is running, only for autoModulation sound clips
    public float randomRuntimeVolumeRange; // min=0 max=1, volume randomization range
    public float randomRuntimeVolumeSpeed = 1f; // volume randomization speed

    public bool sinusRuntimeVolume; // sinus modulation of volume, similar to randomization but mathematically precise
    public float sinusRuntimeVolumeRange; // min=0 max=1, volume sinus amplitude
    public float sinusRuntimeVolumeSpeed = 1f; // volume sinus frequency

    public float fadeIn; // in seconds, volume goes from 0% to 100% when a channel starts playing
    public float fadeOut; // in seconds, volume goes from 100% to 0% when a channel stops playing by calling the StopByClip...() function

    // pith (min=0 max=2), set to 1 by default, is treated as see volume from above
    public float pitch = 1f;

    public bool randomizeInitialPitch;
    public float randomInitialPitchRange;
    public bool randomizeRuntimePitch;
    public float randomRuntimePitchRange;
    public float randomRuntimePitchSpeed = 1f;

    public bool sinusRuntimePitch;
    public float sinusRuntimePitchRange;
    public float sinusRuntimePitchSpeed = 1f;

    // pan defines the stereo position of a sound from -100% (left) to +100% (right)
    public float pan; // min=-1 max=1

    public bool randomizeInitialPan;
    public float randomInitialPanRange;
    public bool randomizeRuntimePan;
    public float randomRuntimePanRange; // pan randomization range, only for automodulation clips
    public float randomRuntimePanSpeed = 1f;

    public bool sinusRuntimePan; // sinus modulation of pan, similar to randomization but mathematically precise
    public float sinusRuntimePanRange;
    public float sinusRuntimePanSpeed = 1f;

    // - other parameters
    public bool loop; // play the sound clip contnously till stopped

    public int priority; // 0 = low priority clips, if channel is needed by high priority clip, low priority are moved out of the way

    public int maxInstances; // maximum number of similar sounds played at a time
    public int numInstances; // current number of keys played

    public bool autoModulation = true;

    // automated modulation of clip parameters specified above
    // for example, volume would be boosted when the player get rewarded
    // if you disable autoModulation, the clip can only be manually modulate
    // should this clip be on all the time, autoModulation=false is recommended

    public bool replace = true; // when the limit specified in maxInstances is reached
                                // true = oldest instance is replaced by new instance
                                // false = new instance is just not played
  }

  /// <summary>
  /// One pooled AudioSource; clipID -1 marks it free, and ClearChannel is the only place that frees
  /// it and keeps instance and used counts in step.
  /// </summary>
  public class cChannel
  {
    public GameObject audioSourceObj;
    public AudioSource audioSource;

    public int clipID = -1; // which clip is currently playing
    public int clipPlayID = -1; // unique runtime ID, ever increasing number
    public bool stopTriggered;

    public float volume = 1f; // defined by the Play function
    public float pitchShift;
    public float randomPitchShift;
    public float runtimePitchShift;
    public float panShift;
    public float randomPanShift;
    public float runtimePanShift;

    public float randomVolume = 1f; // randomize at start
    public float fadeVolume = 1f;
    public float runtimeVolume = 1f;
    public float modulationTime; // how long is the clip played already

    public Vector3 position = Vector3.zero;

    public cChannel ()
    {
      audioSourceObj = new GameObject ();
      audioSourceObj.name = "PoolChannel";
      audioSource = audioSourceObj.AddComponent ("AudioSource") as AudioSource;
      audioSource.playOnAwake = false;
    }
  }

  /// <summary>
  /// A delayed play request; every parameter but the clip stays undef, so the queued play uses clip
  /// defaults.
  /// </summary>
  public class cPlayEntry
  {
    public float delay;
    public sClipID clipID = new sClipID ();
    public float volume = undef;
    public float pitchShift = undef;
    public float panShift = undef;
    public Vector3 pos = new Vector3 (undef, undef, undef);
  }

  private List<cClip> mClips = new List<cClip> (); // list of all registered sound clips
  private List<cChannel> mChannels = new List<cChannel> (); // list of all sound instances (channels) playing simultaniously
  private List<cPlayEntry> mPlayQueue = new List<cPlayEntry> ();

  private int mChannelCheckCD;
  private float mGlobalVolume;
  private int mGlobalSeed;

  private int mChannelMin;
  private int mChannelMax;
  private int mChannelUsed;

  private int mNextUniqueClipPlayID;

  private LNoise mNoise = new LNoise ();

  private Vector3 mListenerPosition;

  //---------------------------------------------------------------------------
  //---------------------------------------------------------------------------

  public void Awake ()
  {
    mChannelCheckCD = 0;
    mGlobalVolume = 1f;
    mGlobalSeed = 0;
    mChannelMin = 4;
    mChannelMax = 16;
    mChannelUsed = 0;
    mNextUniqueClipPlayID = 0;

    for (int i = 0; i < mChannelMin; i++)
    {
      mChannels.Add (new cChannel ());
    }
  }

  /// <summary>
  /// Order matters: queued plays are started first so that channels they take are modulated and
  /// cleaned up in the same step.
  /// </summary>
  public void FixedUpdate ()
  {
    // While muted, queued delays do not count down, so delayed sounds wait rather than fire later
    // all at once.
    if (mGlobalVolume > 0f)
    {
      // Walks backwards because started entries are removed while iterating.
      for (int i = mPlayQueue.Count - 1; i >= 0; i--)
      {
        if (mPlayQueue[i].delay <= 0f)
        {
          Play (mPlayQueue[i].clipID, mPlayQueue[i].volume, mPlayQueue[i].pitchShift, mPlayQueue[i].panShift, mPlayQueue[i].pos);
          mPlayQueue.RemoveAt (i);
        }
        else
        {
          mPlayQueue[i].delay -= Time.fixedDeltaTime;
        }
      }
    }

    int unusedChannelIdx = -1;

    for (int i = 0; i < mChannels.Count; ++i)
    {
      int clipID = mChannels[i].clipID;
      if (clipID != -1)
      {
        // A non-looping clip that ran out, or a fade-out that reached zero last step, is freed
        // here.
        if (mChannels[i].audioSource.isPlaying == false)
        {
          ClearChannel (i);
          // Only the last freed channel in this pass is a shrink candidate.
          unusedChannelIdx = i;
        }
        else
        {
          mChannels[i].modulationTime += Time.fixedDeltaTime;

          if (mClips[clipID].fadeIn > 0f && mChannels[i].stopTriggered == false && mChannels[i].fadeVolume < 1f)
          {
            // Example: fadeIn 0.5 s with a 0.02 s step adds 0.04 per step, reaching full volume
            // after 25 steps.
            mChannels[i].fadeVolume = Mathf.Min (mChannels[i].fadeVolume + Time.fixedDeltaTime / mClips[clipID].fadeIn, 1f);
          }
          else if (mClips[clipID].fadeOut > 0f && mChannels[i].stopTriggered)
          {
            // fadeVolume may go below zero here; Stop is called and the next step frees the
            // channel.
            mChannels[i].fadeVolume -= Time.fixedDeltaTime / mClips[clipID].fadeOut;
            if (mChannels[i].fadeVolume <= 0f)
            {
              mChannels[i].audioSource.Stop ();
            }
          }

          // Returns false when the source is at or beyond distanceMax, so out-of-range sounds are
          // freed instead of playing silently.
          if (false == ApplySoundParameter (i, mClips[mChannels[i].clipID].autoModulation))
          {
            ClearChannel (i);
          }
        }
      }
    }

    // Shrinks only when more than the minimum are in use yet at least two channels stay free, and
    // only on the countdown tick.
    if (mChannelCheckCD == 0 && mChannelUsed > mChannelMin && mChannelUsed < mChannels.Count - 1 && unusedChannelIdx != -1)
    {
      Destroy (mChannels[unusedChannelIdx].audioSourceObj);
      mChannels.RemoveAt (unusedChannelIdx);
    }

    mChannelCheckCD = (mChannelCheckCD + 1) % cChannelCheckCD;
  }

  /// <summary>
  /// Returns the existing ID when the name is already registered, ignoring the new parameters;
  /// returns -1 if the resource does not load.
  /// </summary>
  public int AddClip (string name,
                      float volume,
                      float pitch,
                      float pan,
                      bool loop,
                      int priority,
                      int maxInstances,
                      bool replace,
                      bool autoModulation,
                      eSpatialMode spatialMode,
                      float distanceMin,
                      float distanceMax)
  {
    foreach (cClip idx in mClips)
    {
      if (idx.name == name)
      {
        return idx.clipID;
      }
    }

    cClip data = new cClip ();
    data.clip = Resources.Load (name) as AudioClip;
    if (data.clip == null)
    {
      Debug.LogError ("Audio clip '" + name + "' not found");
      return -1;
    }
    // Keeps the range used as a divisor in distance and pan above zero.
    if (distanceMax <= distanceMin)
    {
      distanceMax = distanceMin + 0.01f;
    }
    // The clip ID is its list index, which is why clips are never removed.
    data.clipID = mClips.Count;
    data.name = name;
    data.volume = volume;
    data.pitch = pitch;
    data.pan = pan;
    data.loop = loop;
    data.priority = priority;
    data.maxInstances = maxInstances;
    data.replace = replace;
    data.autoModulation = autoModulation;
    data.spatialMode = spatialMode;
    data.distanceMin = distanceMin;
    data.distanceMax = distanceMax;
    mClips.Add (data);
    return mClips.Count - 1;
  }

  public void SetGlobalVolume (float volume)
  {
    mGlobalVolume = volume;
    return;
  }

  public void SetListenerPosition (Vector3 pos)
  {
    mListenerPosition = pos;
    return;
  }

  /// <summary>
  /// At least one channel; max is raised to min when smaller. Existing channels are not added or
  /// removed here.
  /// </summary>
  public void SetChannelCount (int min, int max)
  {
    min = Math.Max (min, 1);
    if (min > max)
    {
      max = min;
    }
    mChannelMin = min;
    mChannelMax = max;
    return;
  }

  public int Play (sClipID clipID)
  {
    return Play (clipID, undef, undef, undef, new Vector3 (undef, undef, undef));
  }

  public int Play (sClipID clipID, float volume)
  {
    return Play (clipID, volume, undef, undef, new Vector3 (undef, undef, undef));
  }

  public int Play (sClipID clipID, float volume, float pitchShift)
  {
    return Play (clipID, volume, pitchShift, undef, new Vector3 (undef, undef, undef));
  }

  public int Play (sClipID clipID, float volume, float pitchShift, float panShift)
  {
    return Play (clipID, volume, pitchShift, panShift, new Vector3 (undef, undef, undef));
  }

  public int Play (sClipID clipID, Vector3 pos)
  {
    return Play (clipID, undef, undef, undef, pos);
  }

  public int Play (sClipID clipID, float volume, Vector3 pos)
  {
    return Play (clipID, volume, undef, undef, pos);
  }

  public int Play (sClipID clipID, float volume, float pitch, Vector3 pos)
  {
    return Play (clipID, volume, pitch, undef, pos);
  }

  /// <summary>
  /// Only the clip ID and delay are stored; a clipPlayID in clipID is checked when the delay ends,
  /// not now.
  /// </summary>
  public void PlayDelayed (sClipID clipID, float delay)
  {
    if (mGlobalVolume <= 0f)
    {
      return;
    }
    cPlayEntry e = new cPlayEntry ();
    e.clipID = clipID;
    e.delay = delay;
    mPlayQueue.Add (e);

    return;
  }

  /// <summary>
  /// Returns the clipPlayID of the started or modified instance, or -1 when muted, out of range,
  /// too far or no channel was found.
  /// </summary>
  public int Play (sClipID clipID, float volume, float pitchShift, float panShift, Vector3 pos)
  {
    int channelID = -1;
    int uniqueClipPlayID = clipID.clipPlayID;

    if (mGlobalVolume <= 0f)
    {
      return channelID;
    }

    if (uniqueClipPlayID != -1)
    {
      // modulate an existing channel
      // do not play that same sound clip twice concurrently, will cause only trouble
      int i = 0;
      for (; i < mChannels.Count; i++)
      {
        if (mChannels[i].clipPlayID == uniqueClipPlayID)
        {
          break;
        }
      }
      // The instance has ended, so a new instance of the clip is started instead.
      if (i == mChannels.Count)
      {
        uniqueClipPlayID = -1;
      }
    }

    if (uniqueClipPlayID == -1)
    {
      // play a new channel
      if (clipID.clipID < 0 || clipID.clipID >= mClips.Count)
      {
        Debug.LogError ("Clip ID " + clipID.clipID + " out of range");
        return channelID;
      }

      // too far away?
      if (mClips[clipID.clipID].spatialMode != eSpatialMode.kConstant)
      {
        // Uses the given position even when it is the undef sentinel, which lies far away, so
        // spatial clips need a position.
        if (ComputeDistance (clipID.clipID, mClips[clipID.clipID].spatialMode, pos) >= 1f)
        {
          return channelID;
        }
      }

      // reached max instances?
      if (mClips[clipID.clipID].maxInstances != 0
          && mClips[clipID.clipID].numInstances == mClips[clipID.clipID].maxInstances)
      {
        if (mClips[clipID.clipID].replace)
        {
          // replace instance with oldest clip ID, finds first oldest over multiple pages
          int oldestClipPlayID = int.MaxValue;
          // clipPlayIDs only grow, so the smallest one is the oldest instance.
          for (int i = 0; i < mChannels.Count; i++)
          {
            if (mChannels[i].clipID == clipID.clipID)
            {
              if (mChannels[i].clipPlayID < oldestClipPlayID)
              {
                oldestClipPlayID = mChannels[i].clipPlayID;
                channelID = i;
              }
            }
          }
        }
        else
        {
          // sound is not played as it would exceed the maximum concurrent number of instances
        }
      }
      // reached max number of channels?
      else if (mChannelUsed == mChannels.Count)
      {
        if (mChannels.Count < mChannelMax)
        {
          // allowed to create more channels
          mChannels.Add (new cChannel ());
          channelID = mChannels.Count - 1;
        }
        else
        {
          // replace oldest channel with the lowest priority, finds the lowest oldest over multiple pages
          int minPriority = mClips[clipID.clipID].priority;
          // With replace, a channel of equal priority may be stolen; without it only strictly
          // lower priority ones. If none qualifies channelID stays -1 and nothing plays.
          if (!mClips[clipID.clipID].replace)
          {
            // don't accept replacing channels with the same priority
            minPriority -= 1;
          }

          int oldestClipPlayID = int.MaxValue;
          int oldestPriority = minPriority;
          for (int i = 0; i < mChannels.Count; i++)
          {
            int tmpPriority = mClips[mChannels[i].clipID].priority;
            if (tmpPriority < oldestPriority)
            {
              // A lower priority wins over any age, so the age search restarts at that priority.
              oldestClipPlayID = int.MaxValue;
              oldestPriority = tmpPriority;
              channelID = i;
            }
            else if (tmpPriority == oldestPriority)
            {
              if (mChannels[i].clipPlayID < oldestClipPlayID)
              {
                oldestClipPlayID = mChannels[i].clipPlayID;
                channelID = i;
              }
            }
          }
        }
      }
      // first free channel
      else
      {
        for (int i = 0; i < mChannels.Count; i++)
        {
          if (mChannels[i].clipID == -1)
          {
            channelID = i;
            break;
          }
        }
      }

      // ClearChannel frees the stolen instance first so its clip count and mChannelUsed stay
      // correct before being incremented again.
      if (channelID != -1)
      {
        // modulate buffers only for this instance of the sound clip
        ClearChannel (channelID);

        if (mClips[clipID.clipID].randomizeInitialVolume)
        {
          // Example: noise 0.5 with range 0.2 gives randomVolume 1.1, assuming the noise is
          // centered on zero.
          mChannels[channelID].randomVolume = mNoise.RandomNumber ((int)(Time.time * 123.123f) + mGlobalSeed++) * mClips[clipID.clipID].randomInitialVolumeRange + 1f;
        }
        else
        {
          mChannels[channelID].randomVolume = 1f;
        }

        if (mClips[clipID.clipID].randomizeInitialPitch)
        {
          mChannels[channelID].randomPitchShift = mNoise.RandomNumber ((int)(Time.time * 145.145f) + mGlobalSeed++) * mClips[clipID.clipID].randomInitialPitchRange;
        }
        else
        {
          mChannels[channelID].randomPitchShift = 0f;
        }

        if (mClips[clipID.clipID].randomizeInitialPan)
        {
          mChannels[channelID].randomPanShift = mNoise.RandomNumber ((int)(Time.time * 167.167f) + mGlobalSeed++) * mClips[clipID.clipID].randomInitialPanRange;
        }
        else
        {
          mChannels[channelID].randomPanShift = 0f;
        }

        mChannels[channelID].volume = 1f;
        mChannels[channelID].runtimeVolume = 1f;
        mChannels[channelID].pitchShift = 0f;
        mChannels[channelID].runtimePitchShift = 0f;
        mChannels[channelID].panShift = 0f;
        mChannels[channelID].runtimePanShift = 0f;

        mChannels[channelID].modulationTime = 0f;

        // start playing
        mChannels[channelID].audioSource.clip = mClips[clipID.clipID].clip;
        mChannels[channelID].clipID = clipID.clipID;
        // The ID is taken before the increment below, so each started instance gets a distinct,
        // increasing ID.
        mChannels[channelID].clipPlayID = mNextUniqueClipPlayID;
        mChannels[channelID].stopTriggered = false;

        if (mClips[clipID.clipID].fadeIn > 0f)
        {
          mChannels[channelID].fadeVolume = 0f;
        }
        else
        {
          mChannels[channelID].fadeVolume = 1f;
        }

        mChannels[channelID].audioSource.loop = mClips[clipID.clipID].loop;
        mChannels[channelID].audioSource.Play ();
        uniqueClipPlayID = mNextUniqueClipPlayID;
        mClips[clipID.clipID].numInstances++;
        mChannelUsed++;
        mNextUniqueClipPlayID++;
      }
    }
    else
    {
      // modulate an existing channel
      // this doesn't alter the runtime parameters (random initial/runtime, sinusoidal, ...)
      // this just allows to fix something to much like a player position or

      int i = 0;
      for (; i < mChannels.Count; i++)
      {
        if (mChannels[i].clipPlayID == uniqueClipPlayID)
        {
          channelID = i;
          // Cancels a pending fade-out; fade-in continues from the current fadeVolume.
          mChannels[channelID].stopTriggered = false; // retrigger fade depending on parameters
          break;
        }
      }
    }

    // Runs for both new and modified instances so caller parameters override the defaults set
    // above.
    if (channelID != -1 && mChannels[channelID].clipID != -1)
    {
      if (volume != undef)
      {
        mChannels[channelID].volume = volume;
      }

      if (pitchShift != undef)
      {
        mChannels[channelID].pitchShift = pitchShift;
      }

      if (panShift != undef)
      {
        mChannels[channelID].panShift = panShift;
      }

      if (pos != new Vector3 (undef, undef, undef))
      {
        mChannels[channelID].position = pos;
      }

      // Forces runtime modulation once even for clips with autoModulation off; its result is
      // ignored here.
      ApplySoundParameter (channelID, true);
    }

    return uniqueClipPlayID;
  }

  /// <summary>
  /// Sets only the caller volume factor; it takes effect on the next parameter update.
  /// </summary>
  public void SetVolume (int clipPlayID, float volume)
  {
    // set volume of a channel that has beein started when it already plays
    for (int i = 0; i < mChannels.Count; i++)
    {
      if (mChannels[i].clipPlayID == clipPlayID)
      {
        mChannels[i].volume = volume;
        break;
      }
    }
    return;
  }

  /// <summary>
  /// Returns false when distance attenuation reaches zero; computeParam false keeps the last
  /// runtime modulation values.
  /// </summary>
  private bool ApplySoundParameter (int channelID, bool computeParam)
  {
    int clipID = mChannels[channelID].clipID;
    float volume = 1f;
    float pan = 0f;

    // compute spatial effects
    if (mClips[clipID].spatialMode != eSpatialMode.kConstant)
    {
      volume = 1f - ComputeDistance (clipID, mClips[clipID].spatialMode, mChannels[channelID].position);
      // Pan follows only the x offset; example: offset 5 with range 10 gives pan 0.5 before clip
      // and channel pans are added.
      pan = LAUX.Limit ((mChannels[channelID].position.x - mListenerPosition.x) / (mClips[clipID].distanceMax - mClips[clipID].distanceMin), -1f, 1f);
    }

    if (volume <= 0f)
    {
      return false;
    }

    // modulate the clip for the current channel
    if (computeParam)
    {
      mChannels[channelID].runtimeVolume = 1f;
      if (mClips[clipID].randomizeRuntimeVolume)
      {
        // The offsets give volume, pitch and pan different noise tracks so they do not move
        // together.
        mChannels[channelID].runtimeVolume =
          mNoise.Interpolation (
            mChannels[channelID].modulationTime * mClips[clipID].randomRuntimeVolumeSpeed +
            132.132f, LNoise.eInterpolation.kLinear) *
          mClips[mChannels[channelID].clipID].randomRuntimeVolumeRange + 1;
      }

      if (mClips[clipID].sinusRuntimeVolume)
      {
        mChannels[channelID].runtimeVolume *=
          Mathf.Sin (mChannels[channelID].modulationTime * mClips[clipID].sinusRuntimeVolumeSpeed) *
          mClips[clipID].sinusRuntimeVolumeRange + 1f;
      }

      mChannels[channelID].runtimePitchShift = 0f;
      if (mClips[clipID].randomizeRuntimePitch)
      {
        mChannels[channelID].runtimePitchShift =
          mNoise.Interpolation (mChannels[channelID].modulationTime * mClips[clipID].randomRuntimePitchSpeed +
          154.154f, LNoise.eInterpolation.kLinear) *
          mClips[clipID].randomRuntimePitchRange;
      }

      if (mClips[clipID].sinusRuntimePitch)
      {
        mChannels[channelID].runtimePitchShift +=
          Mathf.Sin (mChannels[channelID].modulationTime * mClips[clipID].sinusRuntimePitchSpeed) *
          mClips[clipID].sinusRuntimePitchRange;
      }

      mChannels[channelID].runtimePanShift = 0f;
      if (mClips[clipID].randomizeRuntimePan)
      {
        mChannels[channelID].runtimePanShift =
          mNoise.Interpolation (mChannels[channelID].modulationTime * mClips[clipID].randomRuntimePanSpeed +
          176.176f, LNoise.eInterpolation.kLinear) *
          mClips[clipID].randomRuntimePanRange;
      }

      if (mClips[clipID].sinusRuntimePan)
      {
        mChannels[channelID].runtimePanShift +=
          Mathf.Sin (mChannels[channelID].modulationTime * mClips[clipID].sinusRuntimePanSpeed) *
          mClips[clipID].sinusRuntimePanRange;
      }
    }

    // apply the clip parameters to the audio source
    mChannels[channelID].audioSource.volume =
      mClips[clipID].volume *
      mChannels[channelID].volume *
      mChannels[channelID].randomVolume *
      mChannels[channelID].runtimeVolume *
      volume *
      mChannels[channelID].fadeVolume *
      mGlobalVolume;

    mChannels[channelID].audioSource.pitch =
      mClips[clipID].pitch +
      mChannels[channelID].pitchShift +
      mChannels[channelID].randomPitchShift +
      mChannels[channelID].runtimePitchShift;

    mChannels[channelID].audioSource.pan =
      mClips[clipID].pan +
      mChannels[channelID].panShift +
      mChannels[channelID].randomPanShift +
      mChannels[channelID].runtimePanShift +
      pan;

    return true;
  }

  private float ComputeDistance (int clipID, eSpatialMode spatialMode, Vector3 pos)
  {
    float distance = 0f;

    if (spatialMode == eSpatialMode.k2D)
    {
      distance = (new Vector2 (pos.x, pos.y) - new Vector2 (mListenerPosition.x, mListenerPosition.y)).magnitude;
    }
    else if (spatialMode == eSpatialMode.k3D)
    {
      distance = (pos - mListenerPosition).magnitude;
    }

    // Returns 0..1 as a fraction of distanceMax minus distanceMin; distanceMin is not subtracted
    // from the distance itself.
    return Math.Min (distance / (mClips[clipID].distanceMax - mClips[clipID].distanceMin), 1f);
  }

  /// <summary>
  /// No-op on a free channel, so calling it twice does not double-decrement the counts.
  /// </summary>
  private void ClearChannel (int channelID)
  {
    if (mChannels[channelID].clipID != -1)
    {
      mClips[mChannels[channelID].clipID].numInstances--;
      mChannels[channelID].audioSource.Stop ();
      mChannels[channelID].audioSource.clip = null;
      mChannels[channelID].clipID = -1;
      mChannels[channelID].clipPlayID = -1;
      mChannelUsed--;
    }

    return;
  }

  public void StopByClipPlayID (int clipPlayID)
  {
    for (int i = 0; i < mChannels.Count; i++)
    {
      if (mChannels[i].clipPlayID == clipPlayID)
      {
        Stop (i);
        break;
      }
    }
    return;
  }

  public void StopByClipID (int clipID)
  {
    for (int i = 0; i < mChannels.Count; i++)
    {
      if (mChannels[i].clipID == clipID)
      {
        Stop (i);
      }
    }
    return;
  }

  /// <summary>
  /// With a fade-out, the channel keeps playing and FixedUpdate stops it when the fade ends;
  /// otherwise it is freed at once.
  /// </summary>
  private void Stop (int channelID)
  {
    if (mChannels[channelID].clipID != -1)
    {
      if (mClips[mChannels[channelID].clipID].fadeOut > 0f)
      {
        mChannels[channelID].stopTriggered = true;
      }
      else
      {
        ClearChannel (channelID);
      }
    }

    return;
  }

  /// <summary>
  /// Applies to the most recently added clip, so call right after AddClip; this and the other
  /// SetClip setters fail when no clip exists.
  /// </summary>
  public void SetClipVolumeRandomizing (bool randomizeInitialVolume, float randomInitialVolumeRange, bool randomizeRuntimeVolume, float randomRuntimeVolumeRange, float randomRuntimeVolumeSpeed)
  {
    int idx = mClips.Count - 1;
    mClips[idx].randomizeInitialVolume = randomizeInitialVolume;
    mClips[idx].randomInitialVolumeRange = randomInitialVolumeRange;
    mClips[idx].randomizeRuntimeVolume = randomizeRuntimeVolume;
    mClips[idx].randomRuntimeVolumeRange = randomRuntimeVolumeRange;
    mClips[idx].randomRuntimeVolumeSpeed = randomRuntimeVolumeSpeed;

    return;
  }

  public void SetClipPitchRandomizing (bool randomizeInitialPitch, float randomInitialPitchRange, bool randomizeRuntimePitch, float randomRuntimePitchRange, float randomRuntimePitchSpeed)
  {
    int idx = mClips.Count - 1;
    mClips[idx].randomizeInitialPitch = randomizeInitialPitch;
    mClips[idx].randomInitialPitchRange = randomInitialPitchRange;
    mClips[idx].randomizeRuntimePitch = randomizeRuntimePitch;
    mClips[idx].randomRuntimePitchRange = randomRuntimePitchRange;
    mClips[idx].randomRuntimePitchSpeed = randomRuntimePitchSpeed;

    return;
  }

  public void SetClipPanRandomizing (bool randomizeInitialPan, float randomInitialPanRange, bool randomizeRuntimePan, float randomRuntimePanRange, float randomRuntimePanSpeed)
  {
    int idx = mClips.Count - 1;
    mClips[idx].randomizeInitialPan = randomizeInitialPan;
    mClips[idx].randomInitialPanRange = randomInitialPanRange;
    mClips[idx].randomizeRuntimePan = randomizeRuntimePan;
    mClips[idx].randomRuntimePanRange = randomRuntimePanRange;
    mClips[idx].randomRuntimePanSpeed = randomRuntimePanSpeed;

    return;
  }

  /// <summary>
  /// Turns sinus modulation on; there is no call here to turn it off again.
  /// </summary>
  public void SetClipVolumeSinus (float sinusRange, float sinusSpeed)
  {
    int idx = mClips.Count - 1;
    mClips[idx].sinusRuntimeVolume = true;
    mClips[idx].sinusRuntimeVolumeRange = sinusRange;
    mClips[idx].sinusRuntimeVolumeSpeed = sinusSpeed;

    return;
  }

  public void SetClipPitchSinus (float sinusRange, float sinusSpeed)
  {
    int idx = mClips.Count - 1;
    mClips[idx].sinusRuntimePitch = true;
    mClips[idx].sinusRuntimePitchRange = sinusRange;
    mClips[idx].sinusRuntimePitchSpeed = sinusSpeed;

    return;
  }

  public void SetClipPanSinus (float sinusRange, float sinusSpeed)
  {
    int idx = mClips.Count - 1;
    mClips[idx].sinusRuntimePan = true;
    mClips[idx].sinusRuntimePanRange = sinusRange;
    mClips[idx].sinusRuntimePanSpeed = sinusSpeed;

    return;
  }

  public void SetClipFade (float fadeIn, float fadeOut)
  {
    int idx = mClips.Count - 1;
    mClips[idx].fadeIn = fadeIn;
    mClips[idx].fadeOut = fadeOut;

    return;
  }

  public int GetClipID (string name)
  {
    foreach (cClip idx in mClips)
    {
      if (idx.name == name)
      {
        return idx.clipID;
      }
    }

    return -1;
  }

  public void GetChannelInfo (out int channelUsed, out int channelTotal)
  {
    channelUsed = mChannelUsed;
    channelTotal = mChannels.Count;

    return;
  }

  public int GetNumClips ()
  {
    return mClips.Count;
  }
}
