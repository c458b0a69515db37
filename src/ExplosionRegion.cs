/*
 * After Trigger is called, spawns explosions with a sound at random points around this object for
 * aTriggerDuration seconds. On each step a noise value decides whether one goes off. After each
 * explosion, a 0.3 second cooldown must pass before the next.
 */
using UnityEngine;

public class ExplosionRegion : MonoBehaviour {
	private const float cMinExploDelay = 0.3f;
	public int aSeed = 0;
	public float aTriggerDuration = 10.0f;		// In seconds
	private LNoise mNoise = new LNoise();
	private bool mTriggered;
	private float mExploDelay;
	private float mTime;
	private Transform mTransform;
	private GameControl mGameControlScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_distantExplo = new LAudioPool.sClipID();

	public void Start() {
		mTriggered = false;
		mExploDelay = 0.0f;
		// mTime counts down from the duration only once triggered. When it drops below zero, the
		// region goes quiet for good.
		mTime = aTriggerDuration;

		mTransform = transform;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		
		mCLIPID_distantExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_distantExplo");
	}

	public void FixedUpdate() {
		if (mTriggered && (mTime >= 0)) {
			if (mExploDelay <= 0) {
				// The seed is time times 123.6 plus aSeed, so regions with different seeds give
				// different patterns at the same moment.
				float rnd = mNoise.RandomNumberNorm((int)(Time.time * 123.6f) + aSeed);
				
				if (rnd > 0.97f) {					
					// Each axis uses its own seed offset, so the three coordinates differ. The
					// point is scaled by half and mapped through the transform into world space.
					Vector3 pos = mTransform.TransformPoint(new Vector3(mNoise.RandomNumber((int)(Time.time * 123.6f) + aSeed + 234)*0.5f, mNoise.RandomNumber((int)(Time.time * 123.6f) + aSeed + 345)*0.5f, mNoise.RandomNumber((int)(Time.time * 123.6f) + aSeed + 456)*0.5f));
					Object.Instantiate(mGameControlScript.aLimpetMineExploPT.transform, pos, Quaternion.identity);
					mAudioPool.Play(mCLIPID_distantExplo, pos);
					// The cooldown is only counted down on steps where no roll happens, so an
					// explosion blocks the next one for at least 0.3 seconds.
					mExploDelay = cMinExploDelay;
				}
			} else {
				mExploDelay-= Time.fixedDeltaTime;
			}
			
			mTime-= Time.fixedDeltaTime;
		}
	}

	public void Trigger() {
		// There is no way to untrigger, so later calls change nothing.
		mTriggered = true;
	}

	public void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
	}

	public void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
	}
}
