/*
 * An ice trap that freezes the ship. While untriggered, FixedUpdate checks whether the ship is
 * inside the core's local unit box. On entry it disables navigation, plays sounds and vibrates.
 * After that, mScale grows to 1 while the ship is tinted, slowed and drained each step, and it
 * becomes immobile at full scale. Linked child spikes grow after their own seeded delays.
 * CheckShield destroys the main spike and releases the ship. Update applies all scales and
 * disables the component once the trap is destroyed and every linked spike has finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IceSpike : MonoBehaviour
{
	/// <summary>
	/// Per-child state: the delay left before growing, growth progress from 0 to 1, and a fixed
	/// size multiplier.
	/// </summary>
	public class sLinkedSpike
	{
		public Transform transform;
		public float timeOffset;
		public float scale;
		public float scaleFactor;
	}
	
	public int aSeed;
	
	private bool mTriggered;
	private float mScale;
	private int mDifficultyLevel;
	private bool mDestroyed;
	private bool mSpikesFinished;
	private GameObject mMainSpikeGrpObj;
	private Transform mSpikeTrs;
	private Transform mCoreTrs;
	/// <summary>
	/// Filled once in Start from the children of LinkedSpikes, in child order.
	/// </summary>
	private List<sLinkedSpike> mLinkedSpikes = new List<sLinkedSpike>();
	private GameControl mGameControlScript;
	private ShipControl mShipControlScript;
	private GlobalData mGlobalDataScript;
	private LAudioPool mAudioPool;
	/// <summary>
	/// Both spike kinds grow from this scale. cSpikeSpeed is progress per second, so full growth
	/// takes a third of a second.
	/// </summary>
	private float cMinSpikeScale = 2.0f;
	private float cTimeRange = 0.6f;
	private float cSpikeSpeed = 3.0f;
	private LAudioPool.sClipID mCLIPID_iceSpikeExplo = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_iceSpikeFrozen = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_iceSpikeShoot = new LAudioPool.sClipID();
	private LNoise mNoise = new LNoise();
	
	public void Start()
	{
		mTriggered = false;
		mScale = 0.0f;
		mDestroyed = false;
		mSpikesFinished = false;
		
		Transform mainSpikeGrpTrs = transform.Find("MainSpike");
		mMainSpikeGrpObj = mainSpikeGrpTrs.gameObject;
		mSpikeTrs = mainSpikeGrpTrs.Find("IceSpike");
		mCoreTrs = mainSpikeGrpTrs.Find("IceSpikeCore");
		
		// gather all linked spikes
		Transform linkedSpikeGrpTrs = transform.Find("LinkedSpikes");
		for(int i = 0; i < linkedSpikeGrpTrs.childCount; i ++)
		{
			sLinkedSpike ls = new sLinkedSpike();
			
			ls.transform = linkedSpikeGrpTrs.GetChild(i);
			
			// The seed mixes the child's world position with aSeed and the index, so spikes get
			// different delays and sizes by placement.
			int seed = (int)(ls.transform.position.x * 12345.123f + ls.transform.position.y * 23456.234f) + aSeed + i;
			ls.timeOffset = mNoise.RandomNumberNorm(seed) * cTimeRange;
			ls.scale = 0.0f;
			// A separate seed keeps the size multiplier, RandomNumber * 0.3 + 1, from tracking the
			// delay.
			ls.scaleFactor = mNoise.RandomNumber(seed + 123) * 0.3f + 1.0f;
			
			mLinkedSpikes.Add(ls);
		}
		
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_iceSpikeExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_iceSpikeExplo");
		mCLIPID_iceSpikeFrozen.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_iceSpikeFrozen");
		mCLIPID_iceSpikeShoot.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_iceSpikeShoot");
		mDifficultyLevel = (int)mGlobalDataScript.aDifficultyLevel;
	}
	
	public void FixedUpdate()
	{
		if(!mDestroyed && !mTriggered)
		{
			Vector3 shipPos = mShipControlScript.GetShipPosition();
			// In core local space, the ±0.5 test becomes a box that follows the core's position,
			// rotation and scale.
			shipPos = mCoreTrs.InverseTransformPoint(shipPos);
			if(shipPos.x > -0.5f && shipPos.x < 0.5f &&
			   shipPos.y > -0.5f && shipPos.y < 0.5f &&
			   shipPos.z > -0.5f && shipPos.z < 0.5f)
			{
				// Setting the flag stops this test, so the trigger sound, the frozen loop and the
				// vibration start once.
				mTriggered = true;
				mShipControlScript.EnableNavigationControl(false);
				
				mAudioPool.Play(mCLIPID_iceSpikeShoot);
				// Keeps the play ID so CheckShield can stop the frozen loop.
				mCLIPID_iceSpikeFrozen.clipPlayID = mAudioPool.Play(mCLIPID_iceSpikeFrozen);
				
				// vibrations
				LVibrate.VibrateSequence(Defines.vibrateIceSpike);
			}
		}
		
		if(mTriggered)
		{
			// At a fixed step of 0.02 s, mScale gains 0.06 per step and reaches 1 on the 17th
			// step.
			if(mScale < 1.0f)
				mScale = Math.Min(mScale + Time.fixedDeltaTime * cSpikeSpeed, 1);
			
			if(!mDestroyed)
			{
				// change ship color
				mShipControlScript.SetShipColor(Color.Lerp(Color.white, new Color(0.3f, 0.7f, 1.0f), mScale));
				
				// slow down ship
				mShipControlScript.ApplyExternalDrag(0.96f);
				
				// bind ship
				mShipControlScript.ChangeEnergy(-Defines.iceSpikeDamage[mDifficultyLevel]);
				if(mScale >= 1.0f)
					mShipControlScript.SetImmobility(true);
			}
			
			// scale linked spikes
			mSpikesFinished = true;
			for(int i = 0; i < mLinkedSpikes.Count; i ++)
			{
				if(mLinkedSpikes[i].timeOffset > 0.0f)
				{
					mLinkedSpikes[i].timeOffset -= Time.fixedDeltaTime;
					// The shoot sound plays on the step where the delay crosses zero. An offset
					// that starts at 0 or below skips the sound and grows at once.
					if(mLinkedSpikes[i].timeOffset <= 0.0f)
						mAudioPool.Play(mCLIPID_iceSpikeShoot, 0.5f, 0.3f);
					mSpikesFinished = false;
				}
				else
				{
					mLinkedSpikes[i].scale = Math.Min(mLinkedSpikes[i].scale + Time.fixedDeltaTime * cSpikeSpeed, 1.0f);
					if(mLinkedSpikes[i].scale < 1.0f)
						mSpikesFinished = false;
				}
			}
		}
	}
	
	public void Update()
	{
		// scale spikes
		if(!mDestroyed)
		{
			// The main spike lerps from 2 to 10 and is 1.4 times taller on y. It is skipped once
			// destroyed because its group object is gone.
			float scale = Mathf.Lerp(cMinSpikeScale, 10.0f, mScale);
			mSpikeTrs.localScale = new Vector3(scale, scale * 1.4f, scale);
		}
		
		foreach(sLinkedSpike spike in mLinkedSpikes)
		{
			// Linked spikes lerp from 2 to 5, times their factor. A factor of 1.15 at full growth
			// gives 5.75 by 8.05.
			float scale = Mathf.Lerp(cMinSpikeScale, 5.0f, spike.scale) * spike.scaleFactor;
			spike.transform.localScale = new Vector3(scale, scale * 1.4f, scale);
		}
		
		// stop script when destroyed and spikes finished
		if(mSpikesFinished && mDestroyed)
			this.enabled = false;
	}
	
	public void CheckShield()
	{
		// Repeated calls before the trigger or after destruction have no effect.
		if(mTriggered && !mDestroyed)
		{
			// explosion PFX
			GameObject explosionPT = Instantiate(mGameControlScript.aIceSpikeExploPT, 
												mCoreTrs.position, mCoreTrs.rotation) as GameObject;
			// The effect object is removed after 3 seconds.
			Destroy(explosionPT, 3.0f);
			
			// sound
			mAudioPool.Play(mCLIPID_iceSpikeExplo);
			mAudioPool.StopByClipPlayID(mCLIPID_iceSpikeFrozen.clipPlayID);
			
			// destroy spike
			mShipControlScript.EnableNavigationControl(true);
			mShipControlScript.SetShipColor(Color.white);
			mShipControlScript.SetImmobility(false);
			// Only the main spike group is removed; linked spikes stay and finish growing.
			Destroy(mMainSpikeGrpObj);
			mDestroyed = true;
			
			// vibrations
			LVibrate.VibrateSequence(Defines.vibrateIceSpikeDestroyed);
		}
	}
}
