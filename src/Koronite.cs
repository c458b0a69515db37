/*
 * A mineable crystal. GetDistance reports how reachable it is, and StartGathering, Gather and
 * StopGathering drive mining. Gather removes resource. FixedUpdate sizes the crystal from what
 * remains, shrinks it once empty, and pulls emitted particles toward the ship. It destroys the
 * object when the size reaches zero and mParticleEmitter is null. Update applies scale, rotation
 * and a flickering tint.
 */
using UnityEngine;
using System;

public class Koronite : MonoBehaviour
{
	public bool aGlobalEnable;
	public int aGroupID = -1;
	public int aResource = 1000;
	public float aSeed;
	
	private bool mIsGathering;
	private float mBrightness;
	private int mResource;
	private float mSize;
	/// <summary>
	/// World position with z scaled by 0.1. GetDistance measures from it, so depth differences
	/// count a tenth as much.
	/// </summary>
	private Vector3 mPosCompressed;
	private Transform mTransform;
	private Transform mTransformGeo;
	private Transform mTransformStreaks;
	private Material mGeoMat;
	private Material mStreaksMat;
	private ParticleEmitter mParticleEmitter;
	private ShipControl mShipControlScript;
	private GameControl mGameControlScript;
	private LNoise mNoise;
	
	public void Start()
	{
		mIsGathering = false;
		mBrightness = 0.0f;
		mResource = aResource;
		mSize = 1.0f;
		mTransform = transform;
		mTransformGeo = mTransform.Find("Geo");
		mTransformStreaks = mTransform.Find("Streaks");
		mGeoMat = mTransformGeo.renderer.material;
		if(mTransformStreaks != null)
			mStreaksMat = mTransformStreaks.renderer.material;
		mParticleEmitter = null;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mPosCompressed = mTransform.position;
		mPosCompressed.z *= 0.1f;
		mNoise = new LNoise();
	}
	
	public void FixedUpdate()
	{
		if(mParticleEmitter != null)
		{
			// move PFX particles
			Vector3 shipPos = mShipControlScript.GetShipPosition();
			
			Particle[] particles = mParticleEmitter.particles;
			for(uint i = 0; i < particles.Length; i ++)
			{
				// Each step, velocity is set to twice the offset to the ship, so particles head
				// there and slow as they close in.
				Vector3 dir = shipPos - particles[i].position;
				particles[i].velocity = dir * 2.0f;
			}
			mParticleEmitter.particles = particles;
		}
		
		// process Koronite brightness
		if(mIsGathering)
			mBrightness = Math.Min(mBrightness + Time.fixedDeltaTime * 15.0f, 2.0f);
		else
			mBrightness = Math.Max(mBrightness - Time.fixedDeltaTime * 15.0f, 1.0f);
		
		// process Koronite resource
		if(mResource > 0)
		{
			// 1000 resource gives size 1.4 and 500 gives 0.85. Once empty, the size shrinks at 0.3
			// per second, about a second from the minimum 0.3.
			mSize = (float)mResource * 0.0011f + 0.3f;
		}
		else
		{
			mSize = Math.Max(mSize - Time.fixedDeltaTime * 0.3f, 0.0f);
		}
		
		// destroy when Koronite has no resource and no particles
		if(mSize <= 0.0f && mParticleEmitter == null)
			Destroy(gameObject);
	}
	
	public void Update()
	{
		// adjust scale
		mTransform.localScale = new Vector3(mSize, mSize, mSize);
		
		// Koronite effects
		Quaternion rot = Quaternion.Euler(new Vector3(Time.time * 8.22f + aSeed, Time.time * 13.33f + aSeed, 0.0f));
		// Root rotation is fixed by aSeed, while Geo and Streaks spin together using rot.
		mTransform.localRotation = Quaternion.Euler(new Vector3(aSeed * 10.0f, aSeed * 20.0f, 0.0f));
		mTransformGeo.localRotation = rot;
		float brightness;
		// Above 1, during gathering or its fade back, brightness flickers randomly and is scaled
		// by mBrightness. Otherwise smooth noise varies it around 0.9.
		if(mBrightness > 1.0f)
			brightness = (mNoise.RandomNumber((int)(Time.time * 13.321f + aSeed)) * 0.4f + 1.0f) * mBrightness;
		else
			brightness = mNoise.Interpolation(Time.time * 7.841f + aSeed, LNoise.eInterpolation.kSmooth) * 0.2f + 0.9f;
		mGeoMat.SetColor("_Tint", new Color(1.0f * brightness, 0.5f * brightness, 0.1f * brightness));
		if(mTransformStreaks != null)
		{
			mTransformStreaks.localRotation = rot;
			mStreaksMat.SetFloat("_EmitFactor", brightness);
		}
	}
	
	public float GetDistance(Vector3 refPoint)
	{
		if(mResource > 0)
		{
			Vector3 dist = refPoint - mPosCompressed;
			RaycastHit hit;
			// Casts from the real position toward the reference for up to 6 units against layer 9
			// only. A hit nearer than the compressed distance reports 1000, meaning blocked.
			if(Physics.Raycast(mTransform.position, dist, out hit, 6.0f, 512))
			{
				if(hit.distance <= dist.magnitude)
					return 1000.0f;
			}
	
			return dist.magnitude;
		}
		else
		{
			return 1000.0f;
		}
	}
	
	public int Gather(int amount)
	{
		// Clamps to what is left: 300 requested with 120 remaining returns 120, after which
		// GetDistance reports 1000 and the crystal shrinks.
		if(amount > mResource)
			amount = mResource;
		mResource -= amount;
		return amount;
	}
	
	public void StartGathering()
	{
		if(mParticleEmitter == null)
		{
			// The emitter is created once and reused; later calls only restore the 15 to 25
			// emission.
			Transform pt = Instantiate(mGameControlScript.aKoronitePT.transform, mTransform.position, mTransform.rotation) as Transform;
			mParticleEmitter = pt.particleEmitter;
		}
		mParticleEmitter.minEmission = 15;
		mParticleEmitter.maxEmission = 25;
		mIsGathering = true;
	}
	
	public void StopGathering()
	{
		if(mParticleEmitter != null)
		{
			// The emitter is kept with zero emission, so existing particles still drift to the
			// ship.
			mParticleEmitter.minEmission = 0;
			mParticleEmitter.maxEmission = 0;
		}
		mIsGathering = false;
	}
}
