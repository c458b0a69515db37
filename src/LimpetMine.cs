/*
 * Drives a mine that waits out aGlobalDelay, arms when a point comes within range and in sight,
 * drifts toward the ship and explodes after a countdown. CheckRange, called each frame with the
 * ship position or by other mines with a blast point, sets mExplosionTriggered and gives
 * mDelayTime a head start. FixedUpdate counts to cExplosionDelay, then spawns the blast and passes
 * it to the listed mines, boulders, stalactites and gas plants. It also pushes the ship, activates
 * aActivationList and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimpetMine : MonoBehaviour
{
	/*
		Variables to be set by administator
	*/
	private const float cExplosionDelay = 1.2f;
	public bool aIsFloating = true;	// Set to True if Limpet Mine should float around, False otherwise
	public float aFloatTimeOffset = 0.0f;	// Time offset for floating animation for Limpet Mine
	public float aGlobalDelay = 0.0f;
	public GameObject[] aActivationList = new GameObject[0];	// List of GameObjects to activate on explosion
	/// <summary>
	/// Only objects in these lists take part in a chain reaction.
	/// </summary>
	public List<LimpetMine> aLimpetMines = new List<LimpetMine>();
	public List<ProximityMine> aProximityMines = new List<ProximityMine>();
	public List<Bolder> aBolders = new List<Bolder>();
	public List<Stalagtite> aStalagtites = new List<Stalagtite>();
	public List<GasPlant> aGasPlants = new List<GasPlant>();

	/*
		Variables for internal script purpose
	*/
	private float mGlobalDelay = 0.0f;
	private bool mExplosionTriggered = false;
	/// <summary>
	/// Lets an armed mine chase the ship beyond aTriggerRadius.
	/// </summary>
	private bool mTriggeredByShield = false;
	private float mDelayTime = 0.0f;
	private Vector3 mMotionVector;
	private Vector3 mRotationVector;
	private Transform mTransform;
	private Transform mTransformGeo;

	/// <summary>
	/// Unity does not serialize internal fields, so these values come only from the code.
	/// </summary>
	internal float aTriggerRadius = 2.0f;
	internal float aExplodeRadius = 2.4f;

	private LAudioPool.sClipID mCLIPID_limpetMineFlight = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_limpetMineExplo = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_limpetMineBeep = new LAudioPool.sClipID();

	private GlobalData mGlobalDataScript;
	private GameControl mGameControlScript;
	private ShipControl mShipControlScript;
	private LAudioPool mAudioPool;

	public void Start()
	{
		mGlobalDelay = aGlobalDelay;
		mExplosionTriggered = false;
		mTriggeredByShield = false;
		mDelayTime = 0.0f;
		mMotionVector = new Vector3(0f, 0f, 0f);
		mTransform = transform;
		mTransformGeo = mTransform.Find("LimpetMineGeo");
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_limpetMineFlight.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_limpetMineFlight");
		mCLIPID_limpetMineExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_limpetMineExplo");
		mCLIPID_limpetMineBeep.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_limpetMineBeep");
	}

	public void FixedUpdate()
	{
		if(mGlobalDelay > 0)
		{
			mGlobalDelay -= Time.fixedDeltaTime;
			return;
		}

		// Uses the geometry child's position, which bobs while the mine floats.
		Vector3 adjustpos = mTransformGeo.position;

		if(mExplosionTriggered)
		{
			Vector3 shippos = mShipControlScript.GetShipPosition();
			Vector3 direction = shippos - adjustpos;
			float distance = direction.magnitude;

			//Explosion
			if(mDelayTime >= cExplosionDelay)
			{
				// Trigger limpet mine explosion
				GameObject.Instantiate(mGameControlScript.aLimpetMineExploPT.transform, adjustpos, Quaternion.identity);
				// The blast effect and sound play at the geometry position, before the chain
				// checks.
				mAudioPool.Play(mCLIPID_limpetMineExplo, adjustpos);

				// Chain reaction, explode more
				foreach(LimpetMine limpet in aLimpetMines)
				{
					// Destroyed or inactive targets are skipped. A limpet hit here uses the
					// one-argument CheckRange, so it needs line of sight and its own
					// aTriggerRadius.
					if(limpet != null && limpet.gameObject.active)
					{
						limpet.CheckRange(adjustpos);
					}
				}

				foreach(ProximityMine prox in aProximityMines)
				{
					if(prox != null && prox.gameObject.active)
					{
						prox.CheckRange(adjustpos, aExplodeRadius);
					}
				}

				foreach(Bolder bold in aBolders)
				{
					if(bold != null && bold.gameObject.active)
					{
						bold.CheckImpact(adjustpos, aExplodeRadius);
					}
				}

				foreach(Stalagtite stal in aStalagtites)
				{
					if(stal != null && stal.gameObject.active)
					{
						stal.CheckImpact(adjustpos, aExplodeRadius);
					}
				}

				foreach(GasPlant gplant in aGasPlants)
				{
					if(gplant != null && gplant.gameObject.active)
					{
						gplant.CheckRange(adjustpos, aExplodeRadius, false);
					}
				}

				// Force of impact on shield
				if(distance < aExplodeRadius)
				{
					// For example, at distance 1.2 with aExplodeRadius 2.4, alpha is 0.5. The ship
					// then gets half of the mine-to-ship vector.
					float alpha = 1.0f - (distance / aExplodeRadius);
					if(alpha > 0.0f)
					{
						mShipControlScript.LimpetMineImpact(direction * alpha, alpha);
					}
				}

				// Activate
				foreach(GameObject obj in aActivationList)
				{
					if(obj != null)
					{
						obj.SetActiveRecursively(true);
					}
				}

				// Add this position to mine chain
				mGameControlScript.AddLimpetMine(adjustpos);

				mGlobalDataScript.aDifficultyData[(int)(mGlobalDataScript.aDifficultyLevel)].statLimpetMinesDestroyed++;

				// Setting -1 also stops the flight sound from being played again at the end of
				// FixedUpdate.
				mAudioPool.StopByClipPlayID(mCLIPID_limpetMineFlight.clipPlayID);
				mCLIPID_limpetMineFlight.clipPlayID = -1;

				GameObject.Destroy(gameObject);
				// Destroy waits for the end of the frame: a second step in it must not explode again.
				enabled = false;
			}
			//Triggered
			else
			{
				// Each step adds 0.004 toward the ship. Each rotation component grows by 5% plus a
				// constant, so the spin speeds up.
				if(distance < aTriggerRadius || mTriggeredByShield)
				{
					if(IsTargetInSight(shippos))
					{
						// This avoids dividing by zero when the mine sits exactly on the ship.
						if(direction.magnitude > 0.0f)
						{
							mMotionVector += direction / direction.magnitude * 0.004f;
							mRotationVector.x = mRotationVector.x * 1.05f + 0.1f;
							mRotationVector.y = mRotationVector.y * 1.05f + 0.2f;
							mRotationVector.z = mRotationVector.z * 1.05f + 0.3f;
						}
					}
				}
				// Within 0.6 the countdown jumps to full, so the mine explodes on the next step.
				if(distance < 0.6f)
				{
					mDelayTime = cExplosionDelay;
				}
			}

			mDelayTime += Time.fixedDeltaTime;
		}

		if(aIsFloating)
		{
			// Damping is applied per step, so a push fades away. Mines that are not floating never
			// move, even when armed.
			mMotionVector *= 0.925f;
			mTransform.position += mMotionVector;
		}

		// The flight sound is played again at the current position each step while its play id is
		// not -1.
		if(mCLIPID_limpetMineFlight.clipPlayID != -1)
		{
			mCLIPID_limpetMineFlight.clipPlayID = mAudioPool.Play(mCLIPID_limpetMineFlight, adjustpos);
		}
	}

	public void Update()
	{
		Vector3 rotvector = mRotationVector;

		if(aIsFloating)
		{
			float time = Time.time + aFloatTimeOffset;
			mTransformGeo.localPosition = new Vector3(0f, Mathf.Sin(time * 0.9f) * 0.1f, 0f);
			rotvector += new Vector3(time * 11.1f, time * 33.2f, 0f);
		}

		mTransformGeo.localRotation = Quaternion.Euler(rotvector);

		// The ship is checked every frame against aTriggerRadius.
		CheckRange(mShipControlScript.GetShipPosition());
	}

	private bool IsTargetInSight(Vector3 targetPos)
	{
		Vector3 direction = targetPos - mTransform.position;
		RaycastHit info;
		// Casts up to 6 units against layer mask 512. A hit nearer than the target blocks sight. A
		// target beyond 6 units counts as seen when nothing is hit.
		if(Physics.Raycast(mTransformGeo.position, direction, out info, 6.0f, 512))
		{
			if(info.distance <= direction.magnitude)
			{
				return false;
			}
		}

		return true;
	}

	public void CheckRange(Vector3 pos)
	{
		if(mGlobalDelay > 0)
		{
			return;
		}

		float distance = (mTransformGeo.position - pos).magnitude;

		//Check Trigger
		if(distance <= aTriggerRadius && !mExplosionTriggered && IsTargetInSight(pos))
		{
			mExplosionTriggered = true;
			// For example, aTriggerRadius 2 and distance 0.5 give 1.2 * 0.75 = 0.9, so the mine
			// explodes 0.3 s later. A trigger at the edge waits the full 1.2 s.
			mDelayTime = cExplosionDelay * (1 - distance / aTriggerRadius);
			mAudioPool.Play(mCLIPID_limpetMineBeep, pos);
			mCLIPID_limpetMineFlight.clipPlayID = mAudioPool.Play(mCLIPID_limpetMineFlight, pos);
		}
	}

	/// <summary>
	/// Requires a distance strictly under radius. Line of sight is checked only when
	/// triggeredByShield is true. The null check covers calls that arrive after the geometry is
	/// gone.
	/// </summary>
	public void CheckRange(Vector3 pos, float radius, bool triggeredByShield)
	{
		if(mTransformGeo == null || mGlobalDelay > 0)
		{
			return;
		}

		float distance = (mTransformGeo.position - pos).magnitude;

		if(distance < radius && !mExplosionTriggered)
		{
			if(triggeredByShield == false || IsTargetInSight(pos))
			{
				mExplosionTriggered = true;
				mTriggeredByShield = triggeredByShield;
				mDelayTime = cExplosionDelay * (1 - distance / aTriggerRadius);
				mAudioPool.Play(mCLIPID_limpetMineBeep, pos);
				mCLIPID_limpetMineFlight.clipPlayID = mAudioPool.Play(mCLIPID_limpetMineFlight, pos);
			}
		}
	}

	/// <summary>
	/// Arms the mine at once, ignoring the delay and line of sight. It explodes on the next
	/// FixedUpdate without starting the flight sound.
	/// </summary>
	public void CheckRangeTDrone(Vector3 pos, float radius)
	{
		if(mTransformGeo == null)
		{
			return;
		}

		float distance = (mTransformGeo.position - pos).magnitude;

		if(distance < radius && !mExplosionTriggered)
		{
			mExplosionTriggered = true;
			mGlobalDelay = 0.0f;
			mDelayTime = cExplosionDelay;
			mAudioPool.Play(mCLIPID_limpetMineBeep, pos);
		}
	}

	/// <summary>
	/// Changes only x and y. The push moves the mine only when aIsFloating is true.
	/// </summary>
	public void ApplyExternalForce(Vector3 forceDirection)
	{
		mMotionVector.x += forceDirection.x;
		mMotionVector.y += forceDirection.y;
	}

	/// <summary>
	/// mGlobalDelay still holds the explosion back until it runs out.
	/// </summary>
	public void ImmediateExplosion()
	{
		mExplosionTriggered = true;
		mDelayTime = cExplosionDelay;
	}

	public Vector3 GetPosition()
	{
		if(mTransformGeo != null)
		{
			return mTransformGeo.position;
		}

		// Once the geometry is destroyed, this returns a fixed far-off point.
		return new Vector3(10000.0f, 10000.0f, 10000.0f);
	}
}
