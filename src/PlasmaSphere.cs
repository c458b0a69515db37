using UnityEngine;

/// <summary>
/// Loads for cLoadTime, then expands fast and fades for cExplodeTime. 0.8 + 0.5 = 1.3 s, which
/// matches mTotalTime and the lifetime check that destroys it.
/// </summary>
public class PlasmaSphere : MonoBehaviour {

	// our constants
	private const float cLoadTime = 0.8f;
	private const float cExplodeTime = 0.5f;
	
	// our internal variables
	private float mLifetime;
	private float mRadius;
	private float mTotalTime;
	private float mBrightness;
	private Vector3 mPos;
	private Vector3 mDirection;
    private bool mExplosionPlayed;
	private Transform mTransform;
	private Material mMaterial;
	private ShipControl mShipControlScript;
    private LAudioPool mAudioPool;
    private LAudioPool.sClipID mCLIPID_dischargerCharge = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_dischargerExplo = new LAudioPool.sClipID();
    private LNoise mNoise = new LNoise();
	
	// Use this for initialization
	public void Start () {
		// init variables
		mLifetime = 0.0f;
		mTotalTime = 1.3f;
		mRadius = 0.1f; // this is the initial radius, the final radius will be this radius multiplied with the scale parameter of the material
		mBrightness = 0.0f;
		mPos = transform.position;
		mDirection = transform.rotation * new Vector3(0.0f, 1.0f, 0.0f); // we fly towards positive y axis
		mExplosionPlayed = false;
		mTransform = transform; // store the cached transform, it will be changed much more frequently than transform members will be changed
		mMaterial = mTransform.renderer.material;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
        mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_dischargerCharge.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_dischargerCharge");
        mCLIPID_dischargerExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_dischargerExplo");

        mAudioPool.Play(mCLIPID_dischargerCharge, mPos);
	}
	
	// FixedUpdate is called once per physics update
	public void FixedUpdate () {
        // The sine argument runs from 0.5π to 0.9π as param goes 0 to 1, so speed drops from 0.01
        // to about 0.003 per step.
        float param = mLifetime / mTotalTime;

        // directional movement
        mTransform.localPosition += mDirection * (Mathf.Sin((param * 0.4f + 0.5f) * Mathf.PI) * 0.01f);

        if (mLifetime < cLoadTime)
        {
            mRadius += 0.005f; // 0.8 second load time
            // Brightness rises from 0.3 to 0.7 while loading, then jumps to 1.0 when the explode
            // phase starts.
            mBrightness = mLifetime / cLoadTime * 0.4f + 0.3f;
        }
        else
        {// and 0.5 second explode time
            mRadius += 0.13f;
            mBrightness = 1.0f - (mLifetime - cLoadTime) / cExplodeTime;

            // The flag keeps the explosion sound to a single play, although this branch runs every
            // step until destruction.
            if (!mExplosionPlayed)
            {
                mAudioPool.Play(mCLIPID_dischargerExplo, mPos);
                mExplosionPlayed = true;
            }
        }

        // compute distance
		Vector3 distVect = mShipControlScript.GetShipPosition() - mTransform.position;
	
		// if inside damage range
        if (distVect.magnitude < mRadius * 0.7f)
        {
            // Uses 70% of the radius without the visual noise, and applies full damage on every
            // physics step the ship stays inside.
            mShipControlScript.DischargerDamage(distVect.normalized, 1.0f);
        }

		// increment lifetime
        mLifetime += Time.fixedDeltaTime;
		
		// if has lived long enough
        if (mLifetime >= 1.3f)
        {
			// destroy the object
			Destroy(gameObject);
        }
	}

    /// <summary>
    /// Update only turns the lifetime, radius and brightness set in FixedUpdate into rotation,
    /// scale and shader values.
    /// </summary>
    public void Update()
    {
        Vector3 angles;
        angles.x = mLifetime * 2000.0f;
        angles.y = mLifetime * 800.0f;
        angles.z = 0.0f;

        mTransform.localRotation = Quaternion.Euler(angles);

        // some amount of flickering noise
        float noise = mNoise.Interpolation(Time.time * 91.525f, LNoise.eInterpolation.kLinear) * 0.1f;
        float actualRadius = mRadius + noise;
        mTransform.localScale = new Vector3(actualRadius, actualRadius, actualRadius);

        // adjust shader parameters
        mMaterial.SetFloat("_EmitFactor", mBrightness * 4.0f * (mNoise.Interpolation(Time.time * 66.525f, LNoise.eInterpolation.kLinear) * 0.5f + 1.0f));
        mMaterial.SetFloat("_AlphaFactor", mBrightness * 15.0f * (mNoise.Interpolation(Time.time * 77.414f, LNoise.eInterpolation.kLinear) * 0.3f + 0.7f));
    }
}
