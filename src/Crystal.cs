/*
 * Models a gatherable crystal whose size follows its remaining resource and whose tint flickers
 * brighter while it is being gathered. Start caches scene objects and picks a base colour from
 * aCrystalType. GetDistance tells a caller how far a point is and which type it can collect.
 * StartGathering and StopGathering toggle a particle effect and the mIsGathering flag. Gather
 * removes resource, which FixedUpdate turns into size and, at zero, into shrinking and
 * destruction.
 */
using UnityEngine;
using System;

public class Crystal : MonoBehaviour
{
	public int aGroupID = -1;
	public bool aGlobalEnable = false;
	public int aResource = 1000;
	public eCrystalType aCrystalType;
	
	/// <summary>
	/// Set only by StartGathering and StopGathering; FixedUpdate reads it to ramp mBrightness up or
	/// down.
	/// </summary>
	private bool mIsGathering = false;
	private float mBrightness = 0.0f;
	private int mResource;
	private float mSize;
	/// <summary>
	/// The position with z flattened to zero, so GetDistance measures the offset to a point without
	/// depth.
	/// </summary>
	private Vector3 mCompressedPosition;
	private Color mColor;
	private float mSeed;
	private Transform mTransform;
	private Material mMaterial;
	private ParticleEmitter mParticleEmitter;
	private ShipControl mShipControlScript;
	private GameControl mGameControlScript;
	private LNoise mNoise;

	public enum eCrystalType
	{
		kNone = 0,
		kRed = 1,
		kYellow = 2,
		kBlue = 3
	}

	public void Start()
	{
		mIsGathering = false;
		mBrightness = 0.0f;
		mResource = aResource;
		mSize = 1.0f;
		// Seed taken from the position offsets the slow noise in Update, so crystals at different
		// spots do not pulse in step.
		mSeed = transform.position.x * 23.123f + transform.position.y * 34.234f;
		mCompressedPosition = transform.position;
		mCompressedPosition.z = 0.0f;
		mTransform = transform;
		mMaterial = renderer.material;
		
		switch (aCrystalType)
		{
		case eCrystalType.kRed:
			mColor = new Color(0.3671875f, 0.078125f, 0.078125f, 0);
			break;
		case eCrystalType.kYellow:
			mColor = new Color(0.3828125f, 0.37890625f, 0.078125f, 0);
			break;
		case eCrystalType.kBlue:
			mColor = new Color(0.078125f, 0.265625f, 0.3671875f, 0);
			break;
		}
		
		mParticleEmitter = null;
		
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;

		mNoise = new LNoise();
	}
	
	public void FixedUpdate()
	{
		// Each particle's velocity is reset every step to twice its offset from the ship, so
		// particles rush toward it and slow as they close in; the edited array is assigned back to
		// take effect.
		if (mParticleEmitter != null)
		{
			Vector3 shipPos = mShipControlScript.GetShipPosition();
			Particle[] ps = mParticleEmitter.particles;
			
			for (uint i = 0; i < ps.Length; ++i)
			{
				Vector3 directionToShip = shipPos - ps[i].position;

				ps[i].velocity = directionToShip * 2.0f;
			}

			mParticleEmitter.particles = ps;
		}

		if (mIsGathering)
		{
			// Gathering raises brightness by 15 per second up to 20; otherwise it falls by 25 per
			// second to a floor of 1.1, which Update treats as idle.
			mBrightness = Math.Min(mBrightness + Time.fixedDeltaTime * 15.0f, 20.0f);
		}
		else
		{
			mBrightness = Math.Max(mBrightness - Time.fixedDeltaTime * 25.0f, 1.1f);
		}

		if (mResource > 0)
		{
			// Size tracks the resource: the default 1000 gives 2.3, and 1 gives 0.5018. At zero,
			// the last size shrinks by 0.7 per second instead.
			mSize = mResource * 0.0018f + 0.5f;
		}
		else
		{
			mSize = Math.Max(mSize - Time.fixedDeltaTime * 0.7f, 0.0f);
		}

		if (mSize <= 0.0f && mParticleEmitter == null) Destroy(this.gameObject);
	}
	
	public void Update()
	{
		mTransform.localScale = new Vector3(mSize, mSize, mSize);
		float intensity = 1.4f;

		// Above the idle floor, intensity is a noise value scaled by brightness; at the floor it
		// stays 1.4. Either way, a slow seeded noise term then modulates it.
		if (mBrightness > 1.1f)
		{
			intensity = (mNoise.RandomNumber((int)(Time.time * 11.321f)) * 0.7f + 0.9f) * mBrightness;
		}
		
		intensity *= mNoise.Interpolation(Time.time * 3.321f + mSeed, LNoise.eInterpolation.kSmooth) * 0.1f + 0.25f;
		
		mMaterial.SetColor("_Tint", new Color(mColor.r * intensity, mColor.g * intensity, mColor.b * intensity));
	}

	public float GetDistance(ref eCrystalType outCrystalType, Vector3 refPoint)
	{
		// 1000 serves as the "not available" distance for depleted or typeless crystals, and for
		// rays that hit something before reaching refPoint. outCrystalType is written only when a
		// real distance is returned.
		if (mResource > 0 && aCrystalType != eCrystalType.kNone)
		{
			Vector3 rayDir = refPoint - mCompressedPosition;
			RaycastHit hit;

			if (Physics.Raycast(mTransform.position, rayDir, out hit, 6.0f, 512)) // raycast to not let the player stand outside the crystal
			{
				if (hit.distance <= rayDir.magnitude)
				{
					return 1000.0f;
				}
			}

			outCrystalType = aCrystalType;
	
			return rayDir.magnitude;
		}

		return 1000.0f;
	}
	
	public int Gather(int amount)
	{
		// Takes no more than what remains; with 30 left, a request for 50 returns 30 and leaves 0.
		if (amount > mResource) amount = mResource;
		mResource -= amount;

		return amount;
	}

	public void StartGathering()
	{
		// The particle effect is created once and reused, so later calls only switch its emission
		// back on.
		if (mParticleEmitter == null)
		{
			Transform trafo = Instantiate(mGameControlScript.aCrystalPT.transform, mTransform.position, mTransform.rotation) as Transform;
			
			mParticleEmitter = trafo.particleEmitter;
			
			Material mat = mParticleEmitter.renderer.material;
			switch (aCrystalType)
			{
			case eCrystalType.kRed:
				mat.SetColor("_TintColor", new Color(1.46875f, 0.3125f, 0.3125f, 0.6f));
				break;
			case eCrystalType.kYellow:
				mat.SetColor("_TintColor", new Color(1.53125f, 1.515625f, 0.3125f, 0.6f));
				break;
			case eCrystalType.kBlue:
				mat.SetColor("_TintColor", new Color(0.3125f, 1.0625f, 1.46875f, 0.6f));
				break;
			}
		}
		
		mParticleEmitter.minEmission = 15.0f;
		mParticleEmitter.maxEmission = 25.0f;
		mIsGathering = true;
	}
	
	public void StopGathering()
	{
		if (mParticleEmitter != null)
		{
			// Emission is set to zero rather than destroying the emitter, so existing particles
			// keep flying toward the ship.
			mParticleEmitter.minEmission = 0;
			mParticleEmitter.maxEmission = 0;
		}

		mIsGathering = false;
	}
}
