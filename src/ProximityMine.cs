using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lights up when the ship comes within cActivateRadius and triggers inside cTriggerRadius. After
/// aExplodeDelay it explodes and passes the blast to every listed object in cExplodeRadius.
/// </summary>
public class ProximityMine : MonoBehaviour {

	// our constants
	private const float cExplosionDelay = 0.7f;
	private const float cActivateRadius = 3.5f;
	private const float cTriggerRadius = 2.0f;
	private const float cExplodeRadius = 3.0f;
	
	// some public variables
	public float aExplodeDelay = 0.3f;
	public GameObject[] aActivationList = new GameObject[0];
	public List<ProximityMine> aProximityMines = new List<ProximityMine>();
	public List<LimpetMine> aLimpetMines = new List<LimpetMine>();
	public List<Bolder> aBolders = new List<Bolder>();
	public List<Stalagtite> aStalagtites = new List<Stalagtite>();
	public List<GasPlant> aGasPlants = new List<GasPlant>();
	
	// our internal variables
	private float mExplodeDelay;
	private bool mActivated;
	private float mActiveTime;
	private bool mTriggered;
	private Vector3 mPosition;
	private Vector3 mCompressedPos; // position with Z = 0
	private bool mAppValid;
	private Transform mTransform;
	private Transform mLEDTrs;
	private Material mLEDMat;
	private GlobalData mGlobalDataScript;
	private GameControl mGameControlScript;
	private ShipControl mShipControlScript;
	private LAudioPool mAudioPool;
    private LAudioPool.sClipID mCLIPID_proximityMineBeep = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_proximityMineClick = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_proximityMineExplo = new LAudioPool.sClipID();

	// Use this for initialization
	public void Start () {
		// init variables
		mExplodeDelay = aExplodeDelay;
		mActivated = false;
		mActiveTime = 0.0f;
		mTriggered = false;
		mPosition = transform.position + transform.rotation * new Vector3(0.0f, 0.3f, 0.0f); // move it slightly, we might have a 0.3 offset from the outer edge
		// Every range check below measures from this point with z dropped. The ship position is
		// not flattened.
		mCompressedPos = mPosition;
		mCompressedPos.z = 0.0f;
		
		// check for crack
		if (Application.genuineCheckAvailable)
		{
			mAppValid = Application.genuine;
		}
		else
		{
			mAppValid = true;
		}
		
		// get components
		mTransform = transform;
		mLEDTrs = mTransform.FindChild("LED");
		mLEDMat = mLEDTrs.renderer.material;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_proximityMineBeep.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_proximityMineBeep");
        mCLIPID_proximityMineClick.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_proximityMineClick");
        mCLIPID_proximityMineExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_proximityMineExplo");
	}
	
	// FixedUpdate is called once per physics update
	public void FixedUpdate () {
		
		// get the ship position and speed
		float shipFactor;
		Vector3 shipPos;
		mShipControlScript.GetShipPosSpeed(out shipFactor, out shipPos);
		
		// compute the actual trigger radius based on the ship speed
		Vector3 dist = shipPos - mCompressedPos;
		float mag = dist.magnitude;
		if (!mAppValid)
		{// cheater, he'll have a harder time to avoid these
			// Quartering the distance makes every radius below act four times larger.
			mag *= 0.25f;
		}
		// ratio runs from 0.5 to 1.0 as the eased ship factor goes from 0 to 1, e.g. an activation
		// radius of 1.75 to 3.5. Deactivation at 5 * ratio lies beyond it, so the mine does not
		// flicker on and off at the edge.
		float ratio = Mathf.Lerp(0.5f, 1.0f, LAUX.EaseIn(shipFactor));
		
		// if mine active
		if (mActivated)
		{
			// some animation feedback
			if (mActiveTime < 1.0f)
			{
				// Below 1, mActiveTime grows at 10% up to full speed, which eases the LED spin-up.
				mActiveTime += Time.fixedDeltaTime * Mathf.Lerp(0.1f, 1.0f, mActiveTime);
			}
			else
			{
				mActiveTime += Time.fixedDeltaTime;
			}
			
			// if too far
			if (mag > 5.0f * ratio)
			{
				// deactivate
				mActivated = false;
				mActiveTime = 0.0f;
			}
		}
		
		// if should activate
		if (mActivated == false && mag < ProximityMine.cActivateRadius * ratio)
		{
			// turn LED on and play activation sound
			mActivated = true;
			// The beep plays again each time the mine reactivates after the ship has left the 5 *
			// ratio range.
			mAudioPool.Play(mCLIPID_proximityMineBeep, mCompressedPos);
		}
		
		// if entering trigger range
		if ( mTriggered == false && mag < ProximityMine.cTriggerRadius * ratio)
		{
			// play sound
			mAudioPool.Play(mCLIPID_proximityMineClick, mCompressedPos);
			// mTriggered never resets. Once triggered, the mine explodes even if the ship flies
			// away.
			mTriggered = true;
		}
		
		// if triggered
		if (mTriggered)
		{
			// With a delay of zero or less, the mine explodes on the step it triggers.
			if (mExplodeDelay <= 0.0f)
			{
				// start explosion
				Instantiate(mGameControlScript.aProximityMineExploPT.transform, mTransform.position, mTransform.rotation);
				mAudioPool.Play(mCLIPID_proximityMineExplo, mCompressedPos);
				
				// activate nearby
				// proximity mines
				foreach (ProximityMine pm in aProximityMines)
				{
					// Null and inactive entries are skipped, so the lists may hold objects that
					// were already destroyed.
					if (pm != null && pm.gameObject.active == true)
					{
						pm.CheckRange(mCompressedPos, ProximityMine.cExplodeRadius);
					}
				}				
				// limpet mines
				foreach (LimpetMine lm in aLimpetMines)
				{
					if (lm != null && lm.gameObject.active == true)
					{
						lm.CheckRange(mCompressedPos, ProximityMine.cExplodeRadius, false);
					}
				}
				// bolders
				foreach (Bolder b in aBolders)
				{
                    if (b != null && b.gameObject.active == true)
                    {
						b.CheckImpact(mCompressedPos, ProximityMine.cExplodeRadius);
					}
				}
				// stalagtites
				foreach (Stalagtite s in aStalagtites)
				{
                    if (s != null && s.gameObject.active == true)
                    {
						s.CheckImpact(mCompressedPos, ProximityMine.cExplodeRadius);
					}
				}
				// gasplants
				foreach (GasPlant g in aGasPlants)
				{
      				if (g != null && g.gameObject.active == true)
      				{
						g.CheckRange(mCompressedPos, ProximityMine.cExplodeRadius, false);
					}
				}

				// check collision with the player and apply damage			
				if (mag < ProximityMine.cExplodeRadius)
				{
					// Linear falloff that ignores ratio: at mag 1.5 the factor is 0.5, and the
					// push vector is dist scaled by that factor.
					float factor = 1.0f - mag / ProximityMine.cExplodeRadius;
					if (factor > 0.0f)
					{
						// apply damage, cache the dist vector for this
						mShipControlScript.ProximityMineImpact(dist * factor, factor);
					}
				}
				
				// activate
				foreach (GameObject obj in aActivationList)
				{
					if (obj != null)
					{
						obj.SetActiveRecursively(true);
					}
				}
				
				// remember in there were proximity mines in that region of the map
				mGameControlScript.AddProximityMine(mCompressedPos);
				
				// stats
				mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statProximityMinesDestroyed ++;
				
				// destroy mine; Destroy waits for the end of the frame, so a second step in it must not explode again
				Destroy(gameObject);
				enabled = false;
			}
			else
			{
				mExplodeDelay -= Time.fixedDeltaTime;
			}
		}
	}
	
	public void Update()
	{
		// blink LED
		Color LEDTint = Color.black;
		{
			if (mActivated)
			{
				mLEDTrs.localRotation = Quaternion.Euler(0.0f, mActiveTime * 20.0f, 0.0f);
				float ledFactor = Mathf.Sin(Time.time * 9.0f) * 0.15f + 0.2f;
				LEDTint = new Color(1.0f * ledFactor, 0.5f * ledFactor, 0.1f * ledFactor);
			}
		}
		mLEDMat.SetColor("_Tint", LEDTint);
	}
	
	// this functions checks the ranges and activates
	// this component if set
	public void CheckRange(Vector3 pos, float radius)
	{
		// Triggering as well as activating lets explosions chain into a countdown. A mine that is
		// already triggered keeps its remaining delay, and no beep or click plays here.
		if (mTriggered == false)
		{
			float dist;
			Vector3 distVect = mCompressedPos - pos;
			dist = distVect.magnitude;
			if (dist <= radius)
			{
				// activate
				mActivated = mTriggered = true;
			}
		}
	}

	// this function activates the mine and plays the activation sound
	public void Activate()
	{
		// A mine activated here is switched off again on the next step if the ship is farther than
		// 5 * ratio.
		mActivated = true;
		mAudioPool.Play(mCLIPID_proximityMineBeep, mCompressedPos);
	}
	
	// gets the position in the world
	public Vector3 GetPosition()
	{
		// Returns the point with the 0.3 offset and its original z, not the flattened point used
		// for ranges.
		return mPosition;
	}
}
