/*
 * Runs a short-lived lightning bolt. Start seeds from the clock, then picks a lifespan, one of
 * seven spike sounds and a texture strip. FixedUpdate ages the bolt and destroys it at its
 * lifespan, and Update fades the flickering tint toward zero alpha. The color comes from SetColor,
 * which LightningRegion calls right after it clones the bolt.
 */
using UnityEngine;

public class Lightning : MonoBehaviour
{
	/*
		Variables to be set by administator
	*/
	private const float cLifespan = 0.4f;
	private const float cLifespanRange = 0.2f;

	/*
		Variables for internal script purpose
	*/
	private int mSeed;
	private float mLifespan;
	private float mLifetime;
	private Color mColor;
	private Transform mTransform;
	private Material mLightningMat;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_energySpike = new LAudioPool.sClipID();
	private LNoise mNoise = new LNoise();

	public void Start()
	{
		mSeed = (int)(Time.time * 1000.0f) % 1000;
		mLifespan = mNoise.RandomNumber(mSeed) * cLifespanRange + cLifespan;
		mLifetime = 0.0f;
		mTransform = transform;
		mLightningMat = mTransform.renderer.material;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		// Limit keeps the index in 0 to 6, so the file suffix runs from 1 to 7. Time.time is cast
		// to int before the multiply, so bolts spawned within the same whole second pick the same
		// sound.
		int soundfxnum = LAUX.Limit((int)((mNoise.RandomNumber((int)Time.time * 1376) * 0.5f + 0.5f) * 7.0f), 0, 6);
		mCLIPID_energySpike.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_energySpike" + (soundfxnum + 1));
		mAudioPool.Play(mCLIPID_energySpike, transform.position);
		// Truncation makes the offset a multiple of 0.25. For example, a value of 0.6 gives
		// (int)2.394 = 2, so the offset is 0.5.
		float textureOffset = 0.25f * (int)(mNoise.RandomNumberNorm(mSeed) * 3.99f);
		mLightningMat.SetTextureOffset("_EmitTex", new Vector2(0.0f, textureOffset));
	}

	public void FixedUpdate()
	{
		mLifetime += Time.fixedDeltaTime;

		if(mLifetime >= mLifespan)
		{
			GameObject.Destroy(gameObject);
		}
	}

	public void Update()
	{
		// fade falls from 1 to 0 over the lifespan. mLifetime advances only in FixedUpdate.
		float fade = (1.0f - mLifetime / mLifespan);

		Color tmp = mColor;
		// The stored color is dimmed to 23%, and the noise flicker times fade goes into alpha.
		tmp.r *= 0.23f;
		tmp.g *= 0.23f;
		tmp.b *= 0.23f;
		tmp.a = (mNoise.Interpolation(Time.time * 377.7f + mSeed, LNoise.eInterpolation.kLinear) * 0.5f + 0.5f) * fade;

		mLightningMat.SetColor("_Tint", tmp);
	}

	public void SetColor(Color color)
	{
		mColor = color;
	}
}
