using UnityEngine;

/// <summary>
/// A fossil that can be gathered once. Until then it glows with a slow flicker. Gather empties it
/// and starts a three second fade, during which a particle emitter spawns and winds down, and then
/// the object is destroyed. GetDistance reports a far value when the fossil is empty or blocked.
/// </summary>
public class Fossil : MonoBehaviour {
	public int aGroupID = -1;		// Group ID is used to have sets of objects which can only all be activated together.. This is for example used for chests and boss
	public bool aGlobalEnable;
	public int aResource = 1;
	private bool mIsGathering;
	private float mTime;
	private Transform mTransform;
	private Material mMaterial;
	private int mResource;
	private ParticleEmitter mParticleEmitter;
	private GameControl mGameControlScript;
	private LNoise mNoise = new LNoise();
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_extractDNA = new LAudioPool.sClipID();

	public void Start() {
		mIsGathering = false;
		mTime = 0;
		mTransform = transform;
		mResource = aResource;
		mMaterial = renderer.material;
		mParticleEmitter = null;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		
		mCLIPID_extractDNA.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_extractDNA");
	}

	public void FixedUpdate() {
		if (mIsGathering) {			
			// Time is counted in fixed steps but read in Update.
			mTime+= Time.fixedDeltaTime;
		}
	}

	public void Update() {
		if (mIsGathering) {
			// norm runs from 1 at the start of gathering to 0 after three seconds.
			float norm = 1 - mTime / 3.0f;

			if (mParticleEmitter == null) {
				Transform trs = Object.Instantiate(mGameControlScript.aFossilPT.transform, mTransform.position + mTransform.rotation*new Vector3(0,0.1f,0), mTransform.rotation) as Transform;
				mParticleEmitter = trs.particleEmitter;
			}
			
			// Emission stops once norm drops to 0.35, about 1.95 seconds in. At 1.5 seconds norm
			// is 0.5, so emission is 18.
			float norm2 = System.Math.Max(norm - 0.35f, 0);
			
			mParticleEmitter.minEmission = 120.0f * norm2;
			mParticleEmitter.maxEmission = 120.0f * norm2;
			
			float intensity = norm * 0.9f * (mNoise.Interpolation(Time.time * 43.341f, LNoise.eInterpolation.kLinear)*0.4f + 1);
			mMaterial.SetColor("_Tint", new Color(0.9f*intensity, 0.6f*intensity, 0.2f*intensity, norm));
			
			if (mTime > 3) {
				Destroy(gameObject);
			}
		} else {
			float intensity = 0.7f + mNoise.Interpolation(Time.time * 33.341f, LNoise.eInterpolation.kLinear) * 0.15f;
			mMaterial.SetColor("_Tint", new Color(0.3f*intensity, 0.2f*intensity, 0.1f*intensity, 1));
		}
	}

	public float GetDistance(Vector3 refPoint) {
		if (mResource > 0) {
			Vector3 diff = refPoint - mTransform.position;
			RaycastHit rayhit;
			const int layerMask = 512;
			// Casts from the fossil toward the point, at most 6 units, only against the layers in
			// the mask.
			if (Physics.Raycast(mTransform.position, diff, out rayhit, 6, layerMask)) {
				// Something on the mask lies between the fossil and the point, so the fossil
				// counts as out of reach.
				if (rayhit.distance <= diff.magnitude) return 1000.0f;
			}
				
			return diff.magnitude;
		} else {
			return 1000.0f;
		}
	}

	public void Gather() {
		// Setting the resource to 0 makes GetDistance report 1000 from now on.
		mResource = 0;
		mIsGathering = true;
		mAudioPool.Play(mCLIPID_extractDNA);
	}
}
