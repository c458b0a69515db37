/*
 * Drives a gravity core that runs up over cRunupTime (3 s) while aHasEnergy is true and runs down
 * when it is false. The resulting 0..1 runupFactor scales spin speed, core light and ring sound.
 * While energised, the core pulls the ship and the listed limpet mines toward itself in the xy
 * plane, detonates mines that come close and spawns random lightning. As long as any runup
 * remains, a ship within 1 unit is drained of energy. Update only renders state that FixedUpdate
 * advances.
 */
using UnityEngine;
using System.Collections.Generic;

public class GravityCore : MonoBehaviour {

	public int aEnergyID;
	public bool aHasEnergy = true;
	public float aMaxRadius = 5.0f;
	public float aMaxProximityRadius = 10.0f;
	public float aMaxAttraction = 0.5f;
	public List<LimpetMine> aLimpetMines = new List<LimpetMine>();
	//
	private const float cRunupTime = 3.0f;
	//
	private float mAnimTime;
	private float mRunupTime;
	private Vector3 mPos;
	private Transform mTransform;
	private Transform mTransformCoreGrp;
	private Transform mTransformDiscGrp;
	private Transform mTransformDiscA;
	private Transform mTransformDiscB;
	private Material mCoreMat;
	private Material mDiscAMat;
	private Material mDiscBMat;
	private GameObject mLightningObj;
	private ShipControl mShipControlScript;
	private VoiceControl mVoiceControlScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_gravityCoreRing = new LAudioPool.sClipID();
	private LNoise mNoise = new LNoise();
	
	// Use this for initialization
	public void Start () {
		// A random starting time puts separate cores out of phase in spin and lightning timing.
		mAnimTime = UnityEngine.Random.value * 1234.5f;
		mRunupTime = 0.0f;
		mPos = transform.position;
		mTransform = transform;
		mTransformCoreGrp = mTransform.Find("CoreTrs");
		mTransformDiscGrp = mTransform.Find("DiscTrs");
		mTransformDiscA = mTransformDiscGrp.Find("DiscA");
		mTransformDiscB = mTransformDiscGrp.Find("DiscB");
		mCoreMat = mTransformCoreGrp.Find("CoreLights").renderer.material;
		mDiscAMat = mTransformDiscA.renderer.material;
		mDiscBMat = mTransformDiscB.renderer.material;
		mLightningObj = LAUX.FindGameObjectFullPath("/SourceObjects/LightningPlane");
		mShipControlScript = GameObject.Find("GameControl").GetComponent(typeof(ShipControl)) as ShipControl;
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent(typeof(VoiceControl)) as VoiceControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent(typeof(LAudioPool)) as LAudioPool;
		mCLIPID_gravityCoreRing.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_gravityCoreRing");
	}
	
	// Update is called once per frame
	public void FixedUpdate () {
		// runupFactor is taken before mRunupTime changes this step, so sound and animation lag the
		// ramp by one fixed step.
		float runupFactor = mRunupTime / cRunupTime;
		Vector3 shipPos = mShipControlScript.GetShipPosition();
		Vector3 distVect = mPos - shipPos;
		// z is dropped, so every range test here measures only the xy distance.
		distVect.z = 0.0f;
		float distance = distVect.magnitude;
		//
		if (aHasEnergy) {
			if (mRunupTime < cRunupTime) {
				mRunupTime = Mathf.Min(mRunupTime + Time.fixedDeltaTime, cRunupTime);
			}
			if (!mShipControlScript.IsShipDestroyed()) {
				// The vector points from the ship to the core, so the force attracts. distance was
				// taken before normalising.
				distVect.Normalize();
				if (distance < aMaxRadius) {
					// With the defaults (radius 5, attraction 0.5), a ship 2.5 units away gets
					// SmoothStep(0.5) = 0.5, giving a force of 0.5 * 0.5 * 0.003 = 0.00075. The
					// force falls to 0 at the rim.
					mShipControlScript.ApplyExternalForce(distVect * Mathf.SmoothStep(0.0f, 1.0f, 1.0f - (distance / aMaxRadius)) * aMaxAttraction * 0.003f);
					// ancient gravity core detected
					mVoiceControlScript.Play(VoiceControl.eAudioClips.kGravityAnomalyDetected, 0, 0.0f, 120.0f, false);
				}
			}
			// Mines get the same falloff as the ship, and are pulled even while the ship is
			// destroyed.
			foreach (LimpetMine limpetMine in aLimpetMines) {
				if (limpetMine != null && limpetMine.gameObject.active) {
					Vector3 dist = mTransform.position - limpetMine.GetPosition();
					dist.z = 0.0f;
					float distance2 = dist.magnitude;
					dist.Normalize();
					if (distance2 < aMaxRadius) {
						limpetMine.ApplyExternalForce(dist * Mathf.SmoothStep(0.0f, 1.0f, 1.0f - (distance2 / aMaxRadius)) * aMaxAttraction * 0.003f);
					}
					// explode if ship is in range
					float shipInRange = 0.5f + 0.3f;
					// The 0.8 threshold is compared with the distance between mine and core, so a
					// mine pulled that close is detonated at once.
					if (distance2 < shipInRange) {
						limpetMine.ImmediateExplosion();
					}
				}
			}
			// lightning
			if (mNoise.RandomNumberNorm((int)(mAnimTime * 2456.0f)) > 0.96f) {
				GameObject obj = Instantiate(mLightningObj, mTransform.position, Quaternion.Euler(0.0f, 0.0f, mNoise.RandomNumber((int)(Time.time * 143.1f)) * 360.0f)) as GameObject;
				obj.SetActive(true);
				(obj.GetComponent(typeof(Lightning)) as Lightning).SetColor(new Color(1.0f, 0.3f, 0.0f, 1.0f));
				// The noise value is scaled by 0.4 and offset by 0.5 to give a uniform size for
				// the bolt.
				float scale = mNoise.RandomNumber((int)(Time.time * 134.6f)) * 0.4f + 0.5f;
				obj.transform.localScale = new Vector3(scale, scale, scale);
			}
		} else {
			if (mRunupTime > 0.0f) {
				mRunupTime = Mathf.Max(mRunupTime - Time.fixedDeltaTime, 0.0f);
			}
		}
		// ship destroys power nodes when in proximity
		if (mRunupTime > 0.0f) {
			if (distance < 1.0f) {
				// This subtracts 100 energy on every fixed step the ship spends within 1 unit.
				mShipControlScript.ChangeEnergy(-100.0f);
			}
			// play sound
			mCLIPID_gravityCoreRing.clipPlayID = mAudioPool.Play(mCLIPID_gravityCoreRing, (Mathf.Sin(Time.time * 50.0f) * 0.3f + 0.7f) * runupFactor, LAUX.Remap(runupFactor, 0f, 1f, -0.3f, 0f), mPos);
		} else {
			// The sound is stopped only once runup reaches exactly 0.
			mAudioPool.StopByClipPlayID(mCLIPID_gravityCoreRing.clipPlayID);
		}
		// total animation time forward
		mAnimTime += Time.fixedDeltaTime * runupFactor;
	}
	
	public void Update() {
		// animate gravity core parts
		mTransform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, mAnimTime * 156.7f));
		mTransformDiscB.localRotation = Quaternion.Euler(new Vector3(mAnimTime * 666.6f, 0.0f, 0.0f));
		mTransformDiscA.localRotation = Quaternion.Euler(new Vector3(0.0f, mAnimTime * 777.7f, 0.0f));
		// emit core light on near core
		float runupFactor = mRunupTime / cRunupTime;
		// Brightness pulses from 0 to 4 * runupFactor, so the core is dark when fully run down.
		float coreLight = (Mathf.Sin(mAnimTime * 40.0f) * 0.5f + 0.5f) * runupFactor * 4.0f;
		Color coreCol = new Color(coreLight, 0.6f * coreLight, 0.1f * coreLight);
		mCoreMat.SetColor("_Tint", coreCol);
		mDiscAMat.SetColor("_Tint", coreCol);
		mDiscBMat.SetColor("_Tint", coreCol);
	}
}
