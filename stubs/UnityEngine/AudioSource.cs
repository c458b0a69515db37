// Stand-in for the Unity engine: AudioSource (state only; no sound is made).
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		AudioClip mClip;
		bool mPlaying;
		float mStartTime;

		public AudioSource()
		{
			volume = 1f;
			pitch = 1f;
			playOnAwake = true;
		}

		/// A new clip stops the one playing.
		public AudioClip clip
		{
			get { return mClip; }
			set
			{
				if (value != mClip) mPlaying = false;
				mClip = value;
			}
		}

		public float volume { get; set; }
		public float pitch { get; set; }
		public float pan { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }

		/// True from Play until Stop; a clip of known length that does not loop ends by itself.
		public bool isPlaying
		{
			get
			{
				if (!mPlaying) return false;
				if (loop || mClip.length <= 0f) return true;
				return Time.realtimeSinceStartup - mStartTime < mClip.length;
			}
		}

		/// Nothing plays without a clip.
		public void Play()
		{
			if (mClip == null) return;
			mPlaying = true;
			mStartTime = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			mPlaying = false;
		}

		/// Silence: the buffer is filled with zeros.
		public void GetOutputData(float[] samples, int channel)
		{
			Array.Clear(samples, 0, samples.Length);
		}
	}
}
