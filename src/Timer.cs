/*
 * Counts down a HUD timer shown under the ship camera. After aDelay seconds of fixed steps, it
 * runs mTime down from the aTime entry picked by the global difficulty level. It plays ticks on
 * whole-second boundaries and voice cues at set thresholds. At zero it toggles the listed objects
 * and plays the expiry sounds. Update formats mTime as minutes:seconds and tints text and icon,
 * using mFade as alpha; mFade ramps up during the last second of the delay. GetTime hands the
 * remaining seconds to other scripts, such as TimeEvent.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	// Public (Set by design)		
	public GameObject[] aActivationList = new GameObject[1];			
	public GameObject[] aDeactivationList = new GameObject[1];
	public float aDelay = 5.0f;
	/// <summary>
	/// Indexed by the integer value of the difficulty level, so it needs an entry for each level in
	/// use.
	/// </summary>
	public float[] aTime = new float[3];
	public bool aPlayExplo;		
	
	// Private
	private float mDelay;
	/// <summary>
	/// Remaining seconds, clamped at zero; it stays at the starting value until the delay runs out.
	/// </summary>
	private float mTime;
	/// <summary>
	/// Alpha for text and icon, from 0 to 1 over one second of fixed time.
	/// </summary>
	private float mFade;
	
	private GameObject mGroupObj;
	private Transform mGroupTrs;
	private Material mTextMat;
	private Material mIconMat;
	private TextMesh mTextMesh;	
	
	// Script/Objects				
	private	GlobalData	mGlobalDataScript;
	private	LAudioPool	mAudioPool;		
	
	// Audio Clips/Instances
	LAudioPool.sClipID mCLIPID_timerTick = new LAudioPool.sClipID();	
	LAudioPool.sClipID mCLIPID_timerCritical = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_timerExplo = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_timerStarted = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_timerTwoMinutes = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_timerOneMinute = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_timerThirtySeconds = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_timerTenSeconds = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_timerExpired = new LAudioPool.sClipID();
	
	
	// ---------------------------------------------
	// Start
	// ---------------------------------------------	
	public void Start()
	{		
		// Working copy, so the designer's aDelay is left untouched.
		mDelay = aDelay; 
		mFade = 0.0f; 
		
		// Init group refs
		mGroupObj = LAUX.FindGameObjectFullPath("/ShipCamera/Camera/Objective/TimerGrp");
		mGroupTrs = mGroupObj.transform;
		mTextMat = mGroupObj.transform.Find("TimerText").renderer.material;
		mIconMat = mGroupObj.transform.Find("TimerIcon").renderer.material;
		mTextMesh = mGroupObj.transform.Find("TimerText").GetComponent("TextMesh") as TextMesh;		
		
		// Init script/object references
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		
		// Initialise clip ids
		mCLIPID_timerTick.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_timerTick");			
		mCLIPID_timerCritical.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_timerCritical");			
		mCLIPID_timerExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_timerExplo");	
		mCLIPID_timerStarted.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "voc_timerStarted");			
		mCLIPID_timerTwoMinutes.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "voc_timerTwoMinutes");								
		mCLIPID_timerOneMinute.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "voc_timerOneMinute");								
		mCLIPID_timerThirtySeconds.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "voc_timerThirtySeconds");								
		mCLIPID_timerTenSeconds.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "voc_timerTenSeconds");								
		mCLIPID_timerExpired.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "voc_timerExpired");
		
		// The difficulty enum is cast to an index; a level beyond the array length throws here.
		mTime = aTime[(int)mGlobalDataScript.aDifficultyLevel];
	}
	
	// ---------------------------------------------
	// Fix Update
	// ---------------------------------------------	
	private void FixedUpdate()
	{
		// Wait for delay
		if (mDelay < 1.0f) 
		{
			// mFade is exactly zero only on the first step inside the fade window, so the group is
			// activated once. With aDelay 5, fading starts about 4 s in.
			if (mFade == 0.0f) mGroupObj.SetActiveRecursively(true);
			mFade = System.Math.Min(mFade + Time.fixedDeltaTime, 1.0f); 
		}
		
		if (mDelay > 0.0f) 
		{
			// The countdown begins on the step after this crosses zero. If aDelay starts at zero
			// or below, counting begins at once and the started voice never plays.
			mDelay -= Time.fixedDeltaTime; 
			
			// Play timer started voice
			if (mDelay <= 0.0f) mAudioPool.Play(mCLIPID_timerStarted);
		}
		else
		{
			// The previous value is kept so the tick, cue and expiry tests fire only on the step
			// that crosses a boundary.
			float ot = mTime;
			mTime = System.Math.Max(mTime - Time.fixedDeltaTime, 0.0f);
			
			// Timer tick  	
			if ((int)ot > (int)mTime)
			{
				// A tick fires when the whole-second part drops: 12.01 to 11.99 gives a normal
				// tick, and 11.01 to 10.99 gives a critical one.
				if (mTime > 11.0f) mAudioPool.Play(mCLIPID_timerTick);
				else mAudioPool.Play(mCLIPID_timerCritical);
				
			}
			
			// Voice cues
			if (ot > 121.0f && mTime <= 121.0f) mAudioPool.Play(mCLIPID_timerTwoMinutes);
			// The thresholds sit one second above the round values, so each cue lands as the
			// display turns to 2:00, 1:00, 0:30 and 0:10.
			if (ot > 61.0f && mTime <= 61.0f) mAudioPool.Play(mCLIPID_timerOneMinute);
			if (ot > 31.0f && mTime <= 31.0f) mAudioPool.Play(mCLIPID_timerThirtySeconds);
			if (ot > 11.0f && mTime <= 11.0f) mAudioPool.Play(mCLIPID_timerTenSeconds);
			
			// Timer expired
			if (ot > 0.0f && mTime == 0.0f) 
			{
				// Activate specified game objects
				foreach(GameObject g in aActivationList)
				{
					// Null entries are skipped; the default one-element arrays hold null until set
					// in the editor.
					if (g != null)
					{
						g.SetActiveRecursively(true);	
					}					
				}
				
				// Deactivate specified game objects
				foreach(GameObject g in aDeactivationList)
				{
					if (g != null)
					{
						g.SetActiveRecursively(false);	
					}					
				}
				
				// Play sfx
				mAudioPool.Play(mCLIPID_timerExpired);
				
				// The explosion sound is played in addition to the expiry voice, not instead of
				// it.
				if (aPlayExplo) mAudioPool.Play(mCLIPID_timerExplo);
			}
		}			
	}	
	
	// ---------------------------------------------
	// Update
	// ---------------------------------------------	
	void Update()
	{
		// Position timer group (compensate for aspect ratio)
		float dx = (float)Screen.width / (float)Screen.height * 0.016f - 0.001f; 		
		// Keeps the group near the left edge at any aspect ratio: 16:9 gives dx ≈ 0.0274, and 4:3
		// gives ≈ 0.0203.
		mGroupTrs.localPosition = new Vector3(-dx, 0.006800f, 0.0f);
		
		// Build text
		string s = ((int)mTime / 60).ToString() + ":";
		// Seconds are padded to two digits, so 65.4 shows as 1:05.
		s += ((int)mTime % 60).ToString("00");
		mTextMesh.text = s;
		
		// Set color
		Color c;
		
		// White above 31 s; once per second it pulses toward amber between 11 and 31 s, and toward
		// red below that.
		if (mTime > 31.0f)	c = new Color(1.0f, 1.0f, 1.0f, mFade); 
		else 
		if (mTime > 11.0f)	c = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, mFade), new Color(1.0f, 0.8f, 0.1f, mFade), Mathf.Sin(Time.time * Mathf.PI * 2.0f) * 0.5f + 0.5f); 
		else 				c = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, mFade), new Color(1.0f, 0.2f, 0.1f, mFade), Mathf.Sin(Time.time * Mathf.PI * 2.0f) * 0.5f + 0.5f);		
		
		// The text and icon materials take the colour under different property names.
		mTextMat.SetColor("_TintColor", c);
		mIconMat.SetColor("_Tint", c);		
	}
	
	// ---------------------------------------------
	// Get time
	// ---------------------------------------------	
	public float GetTime()
	{
		// Before the delay ends, this returns the full starting value, so conditions checked by
		// TimeEvent see the timer as not yet running.
		return mTime;	
	}
}
