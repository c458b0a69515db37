/*
 * Spawns and animates falling rocks inside this object's box-shaped area. Trigger builds a batch
 * of hidden rock copies whose template, size, spawn point, spin and release time all come from a
 * seeded noise generator. FixedUpdate reveals rocks once their release time has passed, but only
 * while fewer than aMaxActiveRocks are falling. It moves them down, damages and pushes the ship
 * when one comes close, and removes a rock when it reaches the ground, the ship or the shield.
 * Update then copies each rock's simulated position and rotation onto its transform.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class Rockfall
	: MonoBehaviour
{
	/// <summary>
	/// Simulation state for one rock. FixedUpdate changes position and rotation, and Update writes
	/// them to rockTrs. triggered becomes true once the rock is revealed, and from then on it
	/// counts toward mActiveRocks.
	/// </summary>
	public class cRockInstance
	{
		public GameObject rockObj;
		public Transform rockTrs;
		public Transform coreTrs;
		public Vector3 position;
		public Quaternion rotation;
		public Quaternion rndRotation;
		public float speed;
		public float speedFactor;
		public float impactPoint;
		public float creationTime;
		public bool triggered;
	}
	
	// Private
	private bool				mTriggered;
	private float				mDelay;
	private int					mSeed;
	private bool				mVoiceWarning;
	private float				mRumble;
	/// <summary>
	/// Number of revealed rocks not yet removed; it is checked against aMaxActiveRocks before
	/// another rock is revealed.
	/// </summary>
	private int					mActiveRocks;
	private int					mDifficultyLevel;
	private List<GameObject>    mSourceRocks = new List<GameObject>();
	private List<cRockInstance>	mRockInstances = new List<cRockInstance>();
	private Transform			mTransform;
	private GameControl			mGameControlScript;
	private ShipControl			mShipControlScript;
	private VoiceControl		mVoiceControlScript;
	private GlobalData			mGlobalDataScript;
	private Shield				mShieldScript;
	private LAudioPool			mAudioPool;
	private LAudioPool.sClipID	mCLIPID_hollowRock = new LAudioPool.sClipID();
	private LAudioPool.sClipID	mCLIPID_rockfall = new LAudioPool.sClipID();
	private LNoise				mNoise = new LNoise();
	
	// public
	public int					aMaxActiveRocks = 4;
	
	
	public void Start() {
		mTriggered = false;
		mDelay = 0f;
		mActiveRocks = 0;
		
		// Each child of this object is one rock template that Trigger can copy, so it needs at
		// least one child.
		GameObject rockSource = LAUX.FindGameObjectFullPath("/SourceObjects/RockfallBolder");
		for(int i = 0; i < rockSource.transform.childCount; ++i) {
			mSourceRocks.Add(rockSource.transform.GetChild(i).gameObject);
		}
		mTransform = transform;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mShieldScript = GameObject.Find("EnergyShield").GetComponent("Shield") as Shield;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_hollowRock.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_hollowRock");
		mCLIPID_rockfall.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_rockfall");
		// Cast to int because it is used as an index into Defines.rockfallDamage.
		mDifficultyLevel = (int)mGlobalDataScript.aDifficultyLevel;
	}
	
	
	public void FixedUpdate() {
		if (mTriggered) {
			// The warning plays once, when the remaining delay drops to 1 second or less; the
			// delay does not count down in the step that plays it.
			if (mVoiceWarning && mDelay <= 1f) {
				mVoiceControlScript.Play(VoiceControl.eAudioClips.kCaution, 20, 0f, 10f, false);
				mVoiceWarning = false;
			} else {
				mDelay -= Time.fixedDeltaTime;
			}
			// Update rocks
			for(int i = mRockInstances.Count-1; i >= 0; --i) {
				if (mRockInstances[i].creationTime <= Time.time) {
					// A rock past its release time while the limit is reached stays hidden and is
					// checked again each step until an active rock is removed.
					if (!mRockInstances[i].triggered && mActiveRocks < aMaxActiveRocks) {
						mRockInstances[i].rockObj.SetActiveRecursively(true);
						mRockInstances[i].triggered = true;
						++mActiveRocks;
						mShipControlScript.CameraRumble(mRumble);
						mAudioPool.Play(mCLIPID_rockfall, mRockInstances[i].position);
						LVibrate.VibrateSequence(Defines.vibrateRockfallSpawn, -1);
					}
					if (mRockInstances[i].triggered) {
						// coreTrs.position was last written in Update, so this distance can trail
						// the simulated position by up to one frame.
						Vector3 delta = mShipControlScript.GetShipPosition() - mRockInstances[i].coreTrs.position;
						// Speed settles where s = (s + 0.003f) * 0.98, which is 0.147 *
						// speedFactor per step; for a rock of size 0.5 that is about 0.0735 units
						// per step.
						mRockInstances[i].speed = (mRockInstances[i].speed + 0.003f * mRockInstances[i].speedFactor) * 0.98f;
						mRockInstances[i].position.y -= mRockInstances[i].speed;
						mRockInstances[i].rotation *= mRockInstances[i].rndRotation;
						float shipDist = delta.magnitude;
						bool shipImpact = false;
						// The ship counts as hit within 0.5 units of the collision core; the
						// downward push grows with rock size.
						if(shipDist <= 0.5f) {
							mShipControlScript.ChangeEnergy(-Defines.rockfallDamage[mDifficultyLevel]);
							mShipControlScript.ApplyExternalForce(new Vector3(0f, -0.07f * mRockInstances[i].speedFactor, 0f));
							mShipControlScript.PlayImpact(1f);
							shipImpact = true;
						}
						// A rock is removed when it reaches its ground height, hits the ship, or
						// is inside the shield, whichever comes first.
						if (mRockInstances[i].position.y <= mRockInstances[i].impactPoint || shipImpact 
						 || mShieldScript.CheckShield(mRockInstances[i].position)) {
							Instantiate(mGameControlScript.aRockfallSmokePT, mRockInstances[i].position, Quaternion.identity);
							mAudioPool.Play(mCLIPID_hollowRock, mRockInstances[i].position);
							Destroy(mRockInstances[i].rockObj);
							mRockInstances.RemoveAt(i);
							--mActiveRocks;
							LVibrate.VibrateSequence(Defines.vibrateRockfallImpact, -1);
						}
					}
				}
			}
		}
	}

	
	public void Update() {
		if (mTriggered) {
			foreach(cRockInstance rock in mRockInstances) {
				rock.rockTrs.position = rock.position;
				rock.rockTrs.localRotation = rock.rotation;
			}
		}
	}
	
	
	public void Trigger(
		int seed,
		float delay, 
		bool voiceWarning,
		float rockSizeMin, 
		float rockSizeMax, 
		float emissionDuration, 
		int numRocks,
		float rumble)
	{
		mTriggered = true;
		mDelay = delay;
		mSeed = seed;
		mVoiceWarning = voiceWarning;
		mRumble = rumble;
		for(int i = 0; i < numRocks; ++i) {
			cRockInstance rockInstance = new cRockInstance();
			// Picks a template from a normalized noise value; the Min keeps the index in range if
			// the value reaches 1. With 4 templates, 0.99 gives index 3, and 1.0 would give 4,
			// which is clamped to 3.
			int rndRockID = Mathf.Min((int)(mNoise.RandomNumberNorm(i + mSeed * 123) * mSourceRocks.Count), (mSourceRocks.Count - 1));
			rockInstance.rockObj = Instantiate(mSourceRocks[rndRockID]) as GameObject;
			rockInstance.rockTrs = rockInstance.rockObj.transform;
			rockInstance.coreTrs = rockInstance.rockTrs.Find("CollisionCore");
			// Release times are spread over emissionDuration, starting after the trigger delay.
			rockInstance.creationTime = Time.time + delay + mNoise.RandomNumberNorm(i + mSeed * 234) * emissionDuration;
			rockInstance.speed = 0f;
			// x and y are offset by half the object's scale around its position, the half-extent
			// of the unit cube drawn by the gizmos; z is 0.
			rockInstance.position = new Vector3(mNoise.RandomNumber(i + mSeed * 345) * mTransform.localScale.x * 0.5f + mTransform.position.x,
											    mNoise.RandomNumber(i + mSeed * 456) * mTransform.localScale.y * 0.5f + mTransform.position.y, 
											    0f);
			// Size lies between the minimum and maximum; for example 0.5 with 0.3 to 0.6 gives
			// 0.45. The size also sets speedFactor, so larger rocks fall faster.
			float rockSize = mNoise.RandomNumberNorm(i + mSeed * 567) * (rockSizeMax-rockSizeMin) + rockSizeMin;
			rockInstance.rockTrs.localScale = new Vector3(rockSize, rockSize, rockSize);
			rockInstance.speedFactor = rockSize;
			rockInstance.rotation = Quaternion.Euler(
				mNoise.RandomNumber(i + mSeed * 678) * 360f,
				mNoise.RandomNumber(i + mSeed * 789) * 360f, 
				0f
			);
			rockInstance.rndRotation = Quaternion.Euler(
				mNoise.RandomNumber(i + mSeed * 135) * 5f,
				mNoise.RandomNumber(i + mSeed * 246) * 5f, 
				0f
			);
			RaycastHit hitInfo;
			// Casts up to 100 units down against layer 9 only, and stores the hit height as this
			// rock's ground level.
			Physics.Raycast(rockInstance.position, Vector3.down, out hitInfo, 100f, 1 << 9);
			rockInstance.impactPoint = hitInfo.point.y;
			rockInstance.triggered = false;
			// The rock stays hidden until FixedUpdate reveals it.
			rockInstance.rockObj.SetActiveRecursively(false);
			mRockInstances.Add(rockInstance);
		}
	}
	
	
	/// <summary>
	/// Draws the spawn area as a unit cube in local space, so the object's scale sets its size.
	/// </summary>
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(new Vector3(0f, 0f, 0f), Vector3.one);
	}
	
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(new Vector3(0f, 0f, 0f), Vector3.one);
	}
}
