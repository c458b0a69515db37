/*
 * Runs a burst of particle streaks, each travelling from a start point along a random direction
 * and bending downward as it goes. Start allocates the streak arrays and disables the component.
 * Explode creates the emitter, sets up the streaks and enables it. FixedUpdate then emits one
 * particle per streak each step until aLifeSpan has passed.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	public int aNumStreaks = 6;			// Number of particle streaks
	public float aLifeSpan = 1;			// In seconds
	public float aSizeStart = 0.31f;
	public float aSizeEnd = 0.02f;
	public float aEmitterVelocityStart = 0.11f;
	public float aEmitterVelocityEnd = 0.003f;
	public float aParticleVelocity = 0.5f;
	public float aGravity = 0.02f;
	public int aSeed = 1195;
	private ParticleEmitter mEmitter;
	private LNoise mNoise;
	private Vector3[] mEmitterPos;
	private Vector3[] mEmitterVec;
	
	private float mTime;
	private GameControl mGameControlScript;

	public void Start() {
		// The arrays are sized here, so changing aNumStreaks afterwards has no effect, and Explode
		// needs Start to have run.
		mEmitterPos = new Vector3[aNumStreaks];
		mEmitterVec = new Vector3[aNumStreaks];

		mTime = 0;
		
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mNoise = new LNoise();
		
		enabled = false;
	}

	public void FixedUpdate() {
		if (mEmitter == null) {
			enabled = false;
		} else {
			for (int i = 0; i < aNumStreaks; i++) {
				float norm = mTime / aLifeSpan;
				// Size and emitter speed blend from start to end values: at norm 0 the size is
				// 0.31 + 0.02 = 0.33, and at norm 1 it falls to 0.02.
				float norm2 = 1-norm;

				// Emit a particle...
				mEmitter.Emit(mEmitterPos[i], mEmitterVec[i] * aParticleVelocity, aSizeStart*norm2 + aSizeEnd, aLifeSpan, Color.white, mNoise.RandomNumber((int)( mTime * 123) + i), 51);

				// Update emitter position
				mEmitterPos[i] += mEmitterVec[i] * (aEmitterVelocityStart*norm2 + aEmitterVelocityEnd);
				// Gravity is taken off the direction each step, so the streak arcs down.
				mEmitterVec[i].y -= aGravity;
			}

			mTime += Time.fixedDeltaTime;
			
			if (mTime > aLifeSpan) enabled = false;
		}
	}

	public void Update() {
	}

	public void Explode(Vector3 pos) {
		// mEmitter is never cleared, so only the first call starts an explosion.
		if (mEmitter == null) {
			Transform trs = Object.Instantiate(mGameControlScript.aShipExplosionPT.transform, Vector3.zero, Quaternion.identity) as Transform;
			mEmitter = trs.particleEmitter;
			mTime = 0;
			enabled = true;

			for (int i = 0; i < aNumStreaks; i++) {
				mEmitterPos[i] = pos;
				// The z part is always -1, so every streak heads along negative z, with random
				// sideways spread.
				mEmitterVec[i] = new Vector3(mNoise.RandomNumber((i * 3) + aSeed), mNoise.RandomNumber((i * 3) + 1 + aSeed), -1);
			}
		}
	}
}
