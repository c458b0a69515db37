/*
 * Controls a glowing fossil that idles with a pulsing emission until Gather is called. Gather
 * plays an extraction sound. From then on, FixedUpdate advances mTime, and Update spawns a
 * particle effect, fades the tint and emission out over three seconds, and destroys the object.
 * GetDistance reports a distance with z halved, and 1000 once gathering has begun.
 */
using UnityEngine;

public class MasterFossil : MonoBehaviour
{
	/*
		Variables to be set by administator
	*/
	public bool aGlobalEnable = false;

	/*
		Variables for internal script purpose
	*/
	private bool mIsGathering = false;
	private float mTime = 0.0f;
	private Transform mTransform;
	private Material mMaterial;
	private ParticleEmitter mParticleEmitter;
	private GameControl mGameControlScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_extractDNA = new LAudioPool.sClipID();

	private LNoise mNoise = new LNoise();

	public void Start()
	{
		mIsGathering = false;
		mTime = 0.0f;
		mTransform = transform;
		mMaterial = renderer.material;
		mParticleEmitter = null;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_extractDNA.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_extractDNA");
	}

	public void FixedUpdate()
	{
		if(mIsGathering)
		{
			mTime += Time.fixedDeltaTime;
		}
	}

	public void Update()
	{
		if(mIsGathering)
		{
			// fade falls from 1 to 0 over the three seconds.
			float fade = (1.0f - mTime / 3.0f);

			// The emitter is spawned on the first gathering frame, 0.1 along the fossil's local
			// up.
			if(mParticleEmitter == null)
			{
				Transform trs = (Transform)GameObject.Instantiate(mGameControlScript.aMasterFossilPT.transform, mTransform.position + mTransform.rotation * new Vector3(0.0f, 0.1f, 0.0f), mTransform.rotation);
				mParticleEmitter = trs.particleEmitter;
			}

			// Emission starts at 120 * 0.65 = 78 and stops once fade reaches 0.35, which is after
			// 1.95 s.
			float partx = Mathf.Max(fade - 0.35f, 0.0f);
			mParticleEmitter.minEmission = 120.0f * partx;
			mParticleEmitter.maxEmission = 120.0f * partx;

			float pulse = fade * 1.5f * (mNoise.Interpolation(Time.time * 43.341f, LNoise.eInterpolation.kSmooth) * 0.4f + 1.0f);
			// Alpha follows fade, so the fossil is fully transparent when it is destroyed.
			mMaterial.SetColor("_Tint", new Color(1.0f * pulse, 0.7f * pulse, 0.3f * pulse, fade));

			if(mTime > 3.0f)
			{
				GameObject.Destroy(gameObject);
			}
		}
		else
		{
			mMaterial.SetColor("_EmitTintColor", new Color(1.0f, 0.9f, 0.8f, 1.0f));
			mMaterial.SetFloat("_EmitFactor", Mathf.Sin(Time.time * 8.1f) * 0.05f + 0.8f);
		}
	}

	public float GetDistance(Vector3 refPoint)
	{
		if(mTransform != null && !mIsGathering)
		{
			Vector3 distance = refPoint - mTransform.position;
			// Depth counts half. For example, an offset of (3, 0, 4) becomes (3, 0, 2), giving a
			// length of √13 ≈ 3.61.
			distance.z *= 0.5f;
			return distance.magnitude;
		}

		// Returns 1000 before Start has run and while the fossil is gathering.
		return 1000.0f;
	}

	public void Gather()
	{
		mIsGathering = true;
		mAudioPool.Play(mCLIPID_extractDNA);
	}
}
