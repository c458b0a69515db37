/*
 * A plasma projectile moves a fixed step per physics tick in the z=0 plane, grows and flickers,
 * fades after half its lifetime, and destroys itself when faded. PlasmaGun instantiates it and
 * calls SetDirection. GetDamageValue weights the damage by the current intensity.
 */
using UnityEngine;

public class PlasmaProjectile : MonoBehaviour
{
	private float mLifetime;
	private Vector3 mDirection;
	private float mIntensity;
	private int mSeed;
	private Transform mTransform;
	private Transform mTransformCore;
	private Transform mTransformStreaks;
	private Material mMaterialCore;
	private Material mMaterialStreak;
	
	public float cDamageMin = 3.0f;
	public float cDamageMax = 10.0f;
	public float aLifetimeMax = 2.5f;
	public float aSpeed = 0.07f;
	
	private LNoise mNoise = new LNoise();
	
	// Use this for initialization
	public void Start ()
	{
		mIntensity = 1.0f;
		// The tick-based seed puts each projectile's flicker out of phase with the others.
		mSeed = (int)System.DateTime.Now.Ticks;
		mTransform = transform;
		mTransformCore = transform.Find("Core").transform;
		mTransformStreaks = transform.Find("Streaks").transform;
		mMaterialCore = mTransformCore.renderer.material;
		mMaterialStreak = mTransformStreaks.renderer.material;
		mTransformCore.gameObject.SetActive(true);
		mTransformStreaks.gameObject.SetActive(true);
	}
	
	public void FixedUpdate ()
	{
		// The step is per fixed update and not time-scaled, so aSpeed 0.07 moves 0.07 units each
		// tick.
		mTransform.position += mDirection;
		mLifetime += Time.fixedDeltaTime;
		float lifeFactor = mLifetime/aLifetimeMax;
		
		// Intensity stays 1 for the first half, then falls linearly. With aLifetimeMax 2.5, it is
		// 0.5 at 1.875 s and 0 at 2.5 s, where the projectile is destroyed.
		if (lifeFactor>0.5f)
		{
			mIntensity = 1.0f-((lifeFactor-0.5f)*2.0f);
		}
		
		if (mIntensity<=0.0f)
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		mTransformStreaks.localRotation = Quaternion.Euler(mNoise.RandomNumber((int)(Time.time*123.23f+mSeed))*360.0f, mNoise.RandomNumber((int)(Time.time*167.34f+mSeed))*360.0f, 0.0f);
		
		// Scale grows linearly from 0.7 to 3.2 over the lifetime.
		float scale = mLifetime/aLifetimeMax*2.5f+0.7f;
		mTransform.localScale = new Vector3(scale, scale, scale);
		float scale2 = mNoise.Interpolation(Time.time*56.0f, LNoise.eInterpolation.kLinear)*0.3f+0.4f;
		mTransformStreaks.localScale = new Vector3(scale2, scale2, scale2);
		
		mMaterialCore.SetFloat("_EmitFactor", (mNoise.Interpolation(Time.time*13.0f+mSeed, LNoise.eInterpolation.kLinear)*0.4f+1.3f)*mIntensity);
		mMaterialStreak.SetFloat("_EmitFactor", mIntensity);
	}
	
	public void SetDirection(Vector3 direction)
	{
		// Drops z, normalises, negates and scales. For example, (0,0.6,0.8) becomes (0,-0.07,0). A
		// direction with zero x and y leaves the projectile in place until it fades.
		mDirection = new Vector3(direction.x, direction.y, 0.0f).normalized*-aSpeed;
		
		// center of the gun is not aligned with the game plane
		transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
	}
	
	public float GetDamageValue()
	{
		// Blends the min and max damage by mIntensity, which stays 1 for the first half of flight
		// and then falls.
		return LAUX.Blend(cDamageMin, cDamageMax, mIntensity);
	}
	
	public Vector3 GetDirection()
	{
		return mDirection;
	}
}
