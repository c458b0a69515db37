/*
 * Holds an energy supply that Gather draws down, and shows what is left as a grey tint.
 * StartGathering spawns one particle emitter and turns it on, and StopGathering turns it off.
 * While the emitter exists, FixedUpdate pulls its particles toward the ship. When the supply
 * reaches zero, the plant plays an empty sound and spawns a puff, once.
 */
using UnityEngine;

public class EnergyPlant : MonoBehaviour {
	public float aResource = 50.0f;
	private float mResource;
	private bool mIsEmpty;
	private Vector3 mPos;
	private Transform mTransform;
	private Material mMaterial;
	private ParticleEmitter mGatherEmitter;
	private ShipControl mShipControlScript;
	private GameControl mGameControlScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_energyPlantEmpty = new LAudioPool.sClipID();

	public void Start() {
		mResource = aResource;
		mIsEmpty = false;
		// The position is cached once, so the plant is expected to stay in place. GetDistance and
		// the empty effects use this copy.
		mPos = transform.position;
		mTransform = transform;
		mMaterial = renderer.material;
		mGatherEmitter = null;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		
		mCLIPID_energyPlantEmpty.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_energyPlantEmpty");
	}

	public void FixedUpdate() {
		if (mGatherEmitter != null) {
			Vector3 shipPos = mShipControlScript.GetShipPosition();
			
			Particle[] particles = mGatherEmitter.particles;

			for (uint i = 0; i < particles.Length; i++) {
				Vector3 drift = shipPos - particles[i].position;
				// Velocity is twice the offset to the ship, so far particles move fast and near
				// ones slow down as they close in.
				particles[i].velocity = drift * 2.0f;
			}
			
			mGatherEmitter.particles = particles;
		}
	}
	
	public void Update() {
		float intensity = 0;
		
		if (mResource > 0) {
			// The tint is 0.4 per 100 units, capped at 0.4: 50 left gives 0.2, and 100 or more
			// gives 0.4. An empty plant stays at 0.
			intensity = System.Math.Min(mResource / 100.0f * 0.4f, 0.4f);
		} else {
			// mIsEmpty makes the sound and puff happen only on the first frame the supply is
			// empty.
			if (!mIsEmpty) {
				mAudioPool.Play(mCLIPID_energyPlantEmpty, mPos);
				Object.Instantiate(mGameControlScript.aPlantFartPT.transform, mPos + mTransform.rotation*new Vector3(0,0,-0.05f), mTransform.rotation);
				mIsEmpty = true;
			}
		}
		
		mMaterial.SetColor("_Tint", new Color(intensity,intensity,intensity));
	}

	public float GetDistance(Vector3 refPoint) {
		if (mResource > 0) return (refPoint - mPos).magnitude;
		// An empty plant reports a large fixed distance instead of its real one.
		return 1000.0f;
	}

	public float Gather(float amount) {		// Gets the resources from the energy plant, returns the amount we can get
		// Asking for 30 with 20 left returns 20 and leaves 0.
		if (amount > mResource) amount = mResource;
		mResource-= amount;
		return amount;
	}

	public void StartGathering() {
		// The emitter is made on the first call and reused afterwards.
		if (mGatherEmitter == null) {
			Transform part = Object.Instantiate(mGameControlScript.aEnergyPT.transform, mTransform.position + mTransform.rotation*new Vector3(0,0,-0.05f), mTransform.rotation) as Transform;
			mGatherEmitter = part.particleEmitter;
		}

		mGatherEmitter.minEmission = 70.0f;
		mGatherEmitter.maxEmission = 70.0f;
	}

	public void StopGathering() {
		// Emission is only set to zero and the emitter stays, so particles already out still drift
		// to the ship in FixedUpdate.
		if (mGatherEmitter != null) {
			mGatherEmitter.minEmission = 0.0f;
			mGatherEmitter.maxEmission = 0.0f;
		}
	}
}
