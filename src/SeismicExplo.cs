/*
 * Plays a timed seismic detonation sequence. Once Trigger is called, an initial delay counts down,
 * then a marker jumps between the target objects with beeps and a voice counts down. At 5 seconds
 * the marker moves to its original position, grows to scale 7 and shrinks. At 7.5 seconds all
 * targets are destroyed, replaced by smoke and the camera shakes. The marker then fades out and
 * the component stops. mCountdown steps from 3 to -2 so that each timed event fires only once.
 */
using UnityEngine;
	
public class SeismicExplo
	: MonoBehaviour
{
	[System.Serializable]
	public class sTargetObject
	{
		public GameObject obj;
	}
	
	private float				mDelayTime;
	private float				mAnimTime;
	private bool				mTriggered;
	private int					mCountdown;
	private float				mMarkerFade;
	private float				mMarkerScale;
	private Vector3				mOrigMarkerPos;
	private Vector3				mMarkerPos;
	/// <summary>
	/// Index of the target the marker last showed; it starts at -1, so the first step always beeps.
	/// </summary>
	private int					mTargetID;
	private GameObject			mMarkerPlaneObj;
	private Transform			mMarkerPlaneTrs;
	private Material			mMarkerPlaneMat;
	private LevelBuilder		mLevelBuilderScript;
	private GameControl			mGameControlScript;
	private ShipControl			mShipControlScript;
	private VoiceControl		mVoiceControlScript;
	private GameHUD				mGameHUDScript;
	private GlobalData			mGlobalDataScript;
	private LAudioPool			mAudioPool;
	private LAudioPool.sClipID	mCLIPID_beep3 = new LAudioPool.sClipID();
	private LAudioPool.sClipID	mCLIPID_seismicImpulse = new LAudioPool.sClipID();
	private LAudioPool.sClipID	mCLIPID_seismicExplo = new LAudioPool.sClipID();

	// Public
	public float				aDelay = 1.0f;
	public sTargetObject[]		aTargetObjects = new sTargetObject[1];
	
	
	public void Start() {
		mDelayTime = aDelay;
		mAnimTime = 0f;
		mTriggered = false;
		mCountdown = 3;
		mMarkerFade = 0f;
		mMarkerScale = 1f;
		mTargetID = -1;
		mMarkerPlaneTrs = transform.Find("SeismicExploMarker").Find("MarkerPlane");
		mMarkerPlaneObj = mMarkerPlaneTrs.gameObject;
		mMarkerPlaneMat = mMarkerPlaneTrs.renderer.material;
		mOrigMarkerPos = transform.Find("SeismicExploMarker").position;
		mMarkerPos = mOrigMarkerPos;
		mLevelBuilderScript = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_beep3.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_beep3");
		mCLIPID_seismicImpulse.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_seismicImpulse");
		mCLIPID_seismicExplo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_seismicExplo");
	}
	
	
	public void FixedUpdate() {
		if (mTriggered) {
			if (mDelayTime <= 0f) {
				if (mAnimTime == 0f) {
					mVoiceControlScript.Play(VoiceControl.eAudioClips.kSeismicDetonationIn, 20, 0.0f, 3.0f, false);
					mGameHUDScript.AddMessage("Seismic detonation");
				}
				if (mAnimTime < 5f) {
					// The marker moves to the next target every 0.3 seconds, cycling through the
					// list; for example, at 1.0 seconds the index is 3 modulo the number of
					// targets.
					int currentID = (int)(mAnimTime / 0.3f) % aTargetObjects.Length;
					if (currentID != mTargetID) {
						mAudioPool.Play(mCLIPID_beep3);
					}
					// Gives 0 to 0.3 within each 0.3-second slot, so the marker shrinks from scale
					// 2 to 1.4 before jumping.
					mMarkerFade = mAnimTime % 0.3f;
					mMarkerScale = 2f - mMarkerFade * 2f;
					mMarkerPos = aTargetObjects[currentID].obj.transform.position;
					mMarkerPos.z -= 1.5f;
					mTargetID = currentID;
				}
				if (mAnimTime > 2f && mCountdown == 3) {
					mVoiceControlScript.Play(VoiceControl.eAudioClips.kThree, 20, 0.0f, 3.0f, false);
					--mCountdown;
				}
				if (mAnimTime > 3f && mCountdown == 2) {
					mVoiceControlScript.Play(VoiceControl.eAudioClips.kTwo, 20, 0.0f, 3.0f, false);
					--mCountdown;
				}
				if (mAnimTime > 4f && mCountdown == 1) {
					mVoiceControlScript.Play(VoiceControl.eAudioClips.kOne, 20, 0.0f, 3.0f, false);
					--mCountdown;
				}
				// After 5 seconds the marker moves to its original position at scale 7. Fade grows
				// by 0.25 per second and scale shrinks by 2.8 per second, reaching about 0.625 and
				// 0 at 7.5 seconds.
				if (mAnimTime > 5f) {
					if (mCountdown == 0) {
						mAudioPool.Play(mCLIPID_seismicImpulse, mOrigMarkerPos);
						--mCountdown;
						mMarkerFade = 0f;
						mMarkerScale = 7f;
						mMarkerPos = mOrigMarkerPos;
						mMarkerPos.z -= 1.5f;
					}
					if (mAnimTime < 7.5f) {
						mMarkerFade = Mathf.Min(mMarkerFade + Time.fixedDeltaTime * 0.25f, 1f);
						mMarkerScale -= Time.fixedDeltaTime * 2.8f;
					}
					// The camera shake follows the marker fade.
					mShipControlScript.CameraRumble(mMarkerFade * 0.05f);
				}
				if (mAnimTime > 7.5f) {
					if (mCountdown == -1) {
						if (mGlobalDataScript.aRumble) {
							LVibrate.VibrateSequence(Defines.vibrateSeismicExplo, -1);
						}
						mShipControlScript.CameraRumble(4f);
						mAudioPool.Play(mCLIPID_seismicExplo, mOrigMarkerPos);
						--mCountdown;
						foreach(sTargetObject targetObj in aTargetObjects) {
							// Destroy takes effect after the current update, so the next line can
							// still read the target's position.
							Destroy(targetObj.obj);
							GameObject smokeObj = Instantiate(mGameControlScript.aSeismicExploSmokePT, targetObj.obj.transform.position, Quaternion.identity) as GameObject;
							// Smoke is tinted with the level's light sample at this object's
							// position.
							smokeObj.renderer.material.SetColor("_TintColor", mLevelBuilderScript.GetLightSample(transform.position));
						}
					}
					// The marker fades at 1 per second; from about 0.625 that takes about 0.6
					// seconds, after which the sequence stops.
					mMarkerFade = Mathf.Max(mMarkerFade - Time.fixedDeltaTime, 0f);
					if (mMarkerFade == 0f) {
						mTriggered = false;
					}
				}
				mAnimTime += Time.fixedDeltaTime;
			} else {
				mDelayTime = Mathf.Max(mDelayTime - Time.fixedDeltaTime, 0f);
			}
		}
	}
	
	
	public void Update() {
		if (mTriggered && mDelayTime <= 0f) {
			mMarkerPlaneTrs.position = mMarkerPos;
			mMarkerPlaneTrs.localRotation = Quaternion.Euler(0f, 0f, Time.time * 120f);
			mMarkerPlaneTrs.localScale = new Vector3(mMarkerScale, mMarkerScale, 1f);
			float blink = (Mathf.Sin(Time.time * 50f) * 0.6f + 1.0f) * 0.25f;
			mMarkerPlaneMat.SetColor("_Tint", new Color(1f * blink, 0.6f * blink, 0.1f * blink, mMarkerFade));
		}
		// The marker plane is shown only while its fade is above zero.
		if (mMarkerFade == 0f) {
			mMarkerPlaneObj.SetActive(false);
		} else {
			mMarkerPlaneObj.SetActive(true);
		}
	}
	
	
	public void Trigger() {
		mTriggered = true;
	}
}
