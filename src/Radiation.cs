using UnityEngine;

/// <summary>
/// After aDelay, drains ship energy by the base rate plus the sum of all regions each step. The
/// base rate grows by aBaseDPSIncrease per second.
/// </summary>
public class Radiation : MonoBehaviour {

	// some public variables
	public float aDelay = 2.0f;
	public float aBaseDPS = 0.0f;
	public float aBaseDPSIncrease = 0.0f;
	
	// our internal variables
	private float mDelay;
	private float mBaseDPS;
	private bool mVoiceOnce;
	private RadiationRegion[] mRadiationRegions;
	private ShipControl mShipControlScript;
	private VoiceControl mVoiceControlScript;
    private LAudioPool mAudioPool;
    private LAudioPool.sClipID mCLIPID_radiation = new LAudioPool.sClipID();
    private LNoise mNoise = new LNoise();

	// Use this for initialization
	public void Start () {
		// init variables
		mDelay = aDelay;
		mBaseDPS = aBaseDPS;
		mVoiceOnce = false;
		
		// get components
		mRadiationRegions = FindObjectsOfType(typeof(RadiationRegion)) as RadiationRegion[];
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
        mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_radiation.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_radiation");
	}
	
	// FixedUpdate is called once per physics update
	public void FixedUpdate () {
	
		// if not yet ready
		if (mDelay > 0.0f)
		{
			mDelay -= Time.fixedDeltaTime;
		}
		else
		{
			// get ship position
			Vector3 shipPos = mShipControlScript.GetShipPosition();
			// mBaseDPS keeps growing every step after the delay, whether or not damage is dealt.
			float damage = mBaseDPS;
			
			// go through all radiation regions
			foreach(RadiationRegion r in mRadiationRegions)
			{
				damage += r.GetDamage(shipPos);
			}
			
			if (damage > 0.0f)
			{
				// factor reaches 1 at 10 damage per second. It scales the tint strength and the
				// sound arguments.
				float factor = Mathf.Clamp01(damage * 0.1f);
				
				// apply damage
				mShipControlScript.ChangeEnergy(-damage * Time.fixedDeltaTime);
				
				// apply screen coloring
				mShipControlScript.SetShipColor(Color.Lerp(
					Color.white,
					new Color(0.1f, 1.0f, 0.5f, 1.0f),
					(mNoise.Interpolation(Time.time * 35.1f, LNoise.eInterpolation.kLinear) * 0.3f + 0.7f) * (factor + 0.3f)));

				// apply sfx
				mCLIPID_radiation.clipPlayID = mAudioPool.Play(mCLIPID_radiation, 0.3f + factor * 0.6f, factor * 0.9f);

				// apply voice advice
				if (mVoiceOnce == false)
				{
					// mVoiceOnce also marks that the ship is tinted, so the voice line plays once
					// per entry into damage.
					mVoiceControlScript.Play(VoiceControl.eAudioClips.kLethalRadiationDetected, 30, 1.0f, 60.0f, false);
					mVoiceOnce = true;
				}
			}
			else
			{
				// make sure we stop damage sound
				mAudioPool.StopByClipPlayID(mCLIPID_radiation.clipPlayID);
				// give the ship its color back once, on the step it leaves
				if (mVoiceOnce)
				{
					// White is restored only on the first clear step, not every step.
					mShipControlScript.SetShipColor(Color.white);
				}
				mVoiceOnce = false;
			}
			
			// increment
			mBaseDPS += aBaseDPSIncrease * Time.fixedDeltaTime;
		}
	}
}
