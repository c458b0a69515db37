using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hazard that arms when the ship comes close with clear line of sight, explodes after a short
/// delay, and passes the blast on to the hazards listed in its public lists.
/// </summary>
public class GasPlant : MonoBehaviour {

	public int aFixedDamage = 150;
	public bool aUseFixedDamage = false;
	public GameObject[] aActivationList = new GameObject[0];	// objects that are set active at impact
	public List<LimpetMine> aLimpetMines = new List<LimpetMine>();
	public List<ProximityMine> aProximityMines = new List<ProximityMine>();
	public List<GasPlant> aGasPlants = new List<GasPlant>();
	public List<Bolder> aBolders = new List<Bolder>();
	public List<Stalagtite> aStalagtites = new List<Stalagtite>();
	//
	private const float cExplosionDelay = 0.3f;
	private const float cTriggerRadius = 0.5f;
	private const float cExplodeRadius = 2f;
	private const float cTriggerOtherRadius = 2.2f;
	private const float cShipRadius = 0.6f;
	//
	private bool mExplosionTriggered;
	private bool mExploded;
	private float mDelayTime;
	private float mSeed;
	private Vector3 mOrigPos;
	private Quaternion mOrigRot;
	private Vector3 mOrigScale;
	private Transform mTransform;
	private GlobalData mGlobalDataScript;
	private GameControl mGameControlScript;
	private ShipControl mShipControlScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_gasPlantExplo = new LAudioPool.sClipID();
	
	
	// Use this for initialization
	public void Start () {
		mExplosionTriggered = false;
		mDelayTime = cExplosionDelay;
		// Position-based phase offset so neighbouring plants do not shiver in step.
		mSeed = transform.position.x * 65.321f + transform.position.y * 54.432f;
		// Range checks and the sight ray use this rest position, not the jittering transform.
		mOrigPos = transform.position;
		mOrigRot = transform.rotation;
		mOrigScale = transform.localScale;
		mTransform = transform;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent(typeof(GlobalData)) as GlobalData;
		mGameControlScript = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent(typeof(ShipControl)) as ShipControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent(typeof(LAudioPool)) as LAudioPool;
		mCLIPID_gasPlantExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_gasPlantExplo");
	}
	
	// Update is called once per frame
	public void FixedUpdate () {
		if (mExplosionTriggered && !mExploded) {
			Vector3 pos = mTransform.position;
			Vector3 targetPos = mShipControlScript.GetShipPosition();
			Vector3 relPos = targetPos - pos;
			float dist = relPos.magnitude;
			// The delay is counted in fixed steps: with 0.3 s and a 0.02 s step the blast happens
			// on the sixteenth step after triggering.
			if (mDelayTime <= 0.0f) {
				// Both radii scale with the plant's original x scale; at scale 1 the ship is hit
				// within 2 + 0.6 = 2.6 and other hazards within 2.2.
				float explodeRadius = cExplodeRadius * mOrigScale.x + cShipRadius;
				float triggerOtherRadius = cTriggerOtherRadius * mOrigScale.x;
				// let it blow!
				Instantiate(mGameControlScript.aGasPlantExploPT.transform, pos, Quaternion.identity);
				// play sound
				if (mCLIPID_gasPlantExplo.clipPlayID == -1) {
					mCLIPID_gasPlantExplo.clipPlayID = mAudioPool.Play(mCLIPID_gasPlantExplo, pos);
				}
				// spread the explosion to all the mines in range, to make it a nice chain reaction
				foreach (LimpetMine limpetMine in aLimpetMines) {
					if (limpetMine != null && limpetMine.gameObject.active) {
						limpetMine.CheckRange(pos, triggerOtherRadius, false);
					}
				}
				foreach (ProximityMine proximityMine in aProximityMines) {
					if (proximityMine != null && proximityMine.gameObject.active) {
						proximityMine.CheckRange(pos, triggerOtherRadius);
					}
				}
				foreach (GasPlant gasPlant in aGasPlants) {
					if (gasPlant != null && gasPlant.gameObject.active) {
						// Passing false keeps the neighbour's own delay, so a chain goes off one
						// plant after another rather than all at once.
						gasPlant.CheckRange(pos, triggerOtherRadius, false);
					}
				}
				// spread the explosion to all the boulders in range, to make it a nice chain reaction
				foreach (Bolder bolder in aBolders) {
					if (bolder != null && bolder.gameObject.active) {
						bolder.CheckImpact(pos, explodeRadius);
					}
				}
				// spread the explosion to all the stalagtites in range, to make it a nice chain reaction
				foreach (Stalagtite stalagtite in aStalagtites) {
					if (stalagtite != null && stalagtite.gameObject.active) {
						stalagtite.CheckImpact(pos, explodeRadius);
					}
				}
				// apply to ship when in range
				if (dist < explodeRadius) {
					// Divides by the bare radius, not the one padded by the ship radius, so mag
					// goes negative between 2 and 2.6 at scale 1; e.g. dist 1 gives 0.5.
					float mag = (1.0f - (dist / cExplodeRadius)) * mOrigScale.x;
					// Fixed damage ignores mag, so it still applies anywhere inside the padded
					// radius.
					if (aUseFixedDamage) {
						mShipControlScript.GasPlantImpact(relPos * mag, aFixedDamage, true);
					} else if (mag > 0.0f) {
						mShipControlScript.GasPlantImpact(relPos * mag, mag, false);
					}
				}
				// activate attached objects
				foreach (GameObject obj in aActivationList) {
					if (obj != null) {
						obj.SetActiveRecursively(true);
					}
				}
				// Destroy is deferred to the end of the frame, so the statistic below still runs;
				// no further fixed steps run the blast after this.
				mExploded = true;
				Destroy(gameObject);
				mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statGasPlantsDestroyed++;
			}
			// decrease the time delay between triggering and exploding
			mDelayTime -= Time.fixedDeltaTime;
		}
	}
	
	public void Update() {
		// make it shiver and emit radiation tension jitter
		float timeSeed = Time.time + mSeed;
		float sinTime31 = Mathf.Sin(timeSeed * 0.31f);
		float sinTime9 = Mathf.Sin(timeSeed * 0.9f);
		float sinTime61 = Mathf.Sin(timeSeed * 0.61f);
		float sinTime91 = Mathf.Sin(timeSeed * 0.91f);
		float sinTime143 = Mathf.Sin(timeSeed * 14.31f);
		mTransform.position = mOrigPos + new Vector3(sinTime31 * 0.1f, sinTime9 * 0.1f, 0.0f);
		// Angles are applied on top of the original rotation, so the placed orientation is kept.
		mTransform.rotation = mOrigRot * Quaternion.Euler(sinTime31 * 20.0f, sinTime61 * 13.0f, sinTime91 * 18.0f);
		float jitter = sinTime143 * 0.025f;
		mTransform.localScale = mOrigScale + new Vector3(jitter, jitter, jitter);
		// CheckRange
		CheckRange(mShipControlScript.GetShipPosition());
	}
	
	private bool IsTargetInSight(Vector3 targetPos) {
		Vector3 step1 = targetPos - mOrigPos;
		// checking line of sight, ignore bullets
		RaycastHit hit;
		// Layer mask 512 is layer 9 only, with a 6 unit limit; hits farther than the ship do not
		// block sight.
		if (Physics.Raycast(mOrigPos, step1, out hit, 6.0f, 512)) {
			if (hit.distance <= step1.magnitude) {
				return false;
			}
		}
		return true; // target in sight
	}
	
	public void CheckRange(Vector3 pos) {
		// trigger when ship is in range
		float dist = (mOrigPos - pos).magnitude;
		if (dist <= (cTriggerRadius * mOrigScale.x + cShipRadius)
		    && !mExplosionTriggered && IsTargetInSight(pos)) {
			mExplosionTriggered = true;
		}
	}
	
	/// <summary>
	/// The immediate flag forces the delay to zero even when the plant is out of the radius and
	/// therefore not triggered.
	/// </summary>
	public void CheckRange(Vector3 pos, float radius, bool immediate) {
		// trigger when ship is in range (spread from another gas plant or explosion)
		float dist = (mOrigPos - pos).magnitude;
		if (dist <= radius) {
			mExplosionTriggered = true;
		}
		if (immediate) {
			mDelayTime = 0.0f;
		}
	}
	
	public Vector3 GetPosition() {
		return mTransform.position;
	}
}
