/*
 * Runs a timed scan while the ship hovers in a box around the scanner. The scan takes cScanTime
 * seconds, during which navigation, shield and drone controls are disabled and the ship is pulled
 * toward the scanner with a small shake. When the scan ends, the result depends on whether the
 * ship holds exactly 3 fossils: success is announced, the count is reset and GameControl is told
 * about the scanner; otherwise a failure message plays. Update animates the lens, effects, light
 * and tint from the scan progress and from mRunupTime.
 */
using UnityEngine;
	
public class Scanner
	: MonoBehaviour
{
	private const float			cScanTime = 3.0f;
	/// <summary>
	/// Glow level from 0 to 1 for the scanner lights. It rises while energy is present and no scan
	/// is running, and falls when aHasEnergy is false.
	/// </summary>
	private float				mRunupTime;
	private float				mScanTime;
	private bool				mIsScanning;
	private bool				mScanSuccessful;
	private bool				mAppValid;
	private Transform			mTransform;
	private Transform			mTransformFX;
	private GameObject			mFXObj;
	private Transform			mTransformLens;
	private Material			mLightMat;
	private Light				mLight;
	private GameControl			mGameControlScript;
	private ShipControl			mShipControlScript;
	private VoiceControl		mVoiceControlScript;
	private GameHUD				mGameHUDScript;
	private LAudioPool			mAudioPool;
	private LAudioPool.sClipID	mCLIPID_scan = new LAudioPool.sClipID();
	private LNoise				mNoise = new LNoise();
	private Color				mEnergyColor;

	// Public
	public bool					aHasEnergy = true;
	public int					aScannerID;
	public int					aEnergyID;
	public int					aEnergyColorOffset;
		

	public void Start() {
		mRunupTime = 0f;
		mScanTime = 0f;
		mIsScanning = false;
		mScanSuccessful = false;
		mTransform = transform;
		mTransformFX = mTransform.Find("ScannerFX");
		mFXObj = mTransformFX.gameObject;
		mTransformLens = mTransform.Find("ScannerLense");
		mLightMat = mTransform.Find("ScannerLights").renderer.material;
		mLight = mTransform.Find("Light").light;
		if (!Application.genuineCheckAvailable) {
			mAppValid = Application.genuine;
		} else {
			mAppValid = true;
		}
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_scan.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_scan");
		// The energy color index is aEnergyID plus an offset; any index outside
		// Defines.energyColors falls back to the default color.
		int energyColorID = aEnergyID + aEnergyColorOffset;
		if (energyColorID < 0 || energyColorID >= Defines.energyColors.Length) {
			mEnergyColor = Defines.defaultEnergyColor;
		} else {
			mEnergyColor = Defines.energyColors[energyColorID];
		}
	}
	
	
	public void FixedUpdate() {
		if (aHasEnergy) {
			bool inRange = false;
			// After a successful scan the range test is skipped, so the scanner never starts
			// another scan.
			if (!mScanSuccessful) {
				Vector3 localShipPos = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition());
				// The range is a local box: |x| under 1.3 and |y| up to 1.2.
				if (Mathf.Abs(localShipPos.x) < 1.3f && Mathf.Abs(localShipPos.y) <= 1.2f && mAppValid) {
					inRange = true;
					mIsScanning = true;
				} else {
					// Leaving the box resets progress, and this is also the only way to clear a
					// finished scan, so the ship must leave and come back to scan again.
					mScanTime = 0f;
				}
			}
			if (inRange && mScanTime < cScanTime) {
				if (mIsScanning) {
					mRunupTime = 0f;
					mScanTime += Time.fixedDeltaTime;
					// The scan completes after about 3 seconds of continuous presence, and the
					// time is clamped so later checks see it as finished.
					if (mScanTime >= cScanTime) {
						mIsScanning = false;
						mScanTime = cScanTime;
						mShipControlScript.EnableNavigationControl(true);
						mShipControlScript.EnableShieldControl(true);
						mShipControlScript.EnableTDroneControl(true);
						// Requires exactly 3 fossils; any other count gives the
						// insufficient-material message.
						if (mShipControlScript.GetFossilCount() == 3) {
							mScanSuccessful = true;
							mVoiceControlScript.Play(VoiceControl.eAudioClips.kDNASequenceAccepted, 0, 0.0f, 3.0f, false);
							mGameHUDScript.AddMessage("DNA sequence accepted");
							mShipControlScript.ResetFossilCount();
							mGameControlScript.AddScanner(mTransform.position + new Vector3(0f, 0.25f, 0f));
						} else {
							mVoiceControlScript.Play(VoiceControl.eAudioClips.kInsufficientOrganicMaterial, 0, 0.0f, 3.0f, false);
							mGameHUDScript.AddMessage("Insufficient organic material");
						}
					} else {
						mShipControlScript.EnableNavigationControl(false);
						mShipControlScript.EnableShieldControl(false);
						mShipControlScript.EnableTDroneControl(false);
					}
					Vector3 shakePos = new Vector3(
						mNoise.Interpolation(Time.time * 1.7f, LNoise.eInterpolation.kSmooth) * 0.05f, 
						mNoise.Interpolation(Time.time * 1.8f, LNoise.eInterpolation.kSmooth) * 0.05f, 
						0f
					);
					// Pulls the ship toward the scanner plus a smooth noise offset of up to about
					// 0.05, scaled by 0.002.
					mShipControlScript.ApplyExternalForce((mTransform.position + shakePos - mShipControlScript.GetShipPosition()) * 0.002f);
				}
			} else {
				mRunupTime = Mathf.Min(mRunupTime + Time.fixedDeltaTime, 1f);
			}
			// Update scan sound
			if (mScanTime > 0f && mScanTime < cScanTime) {
				mCLIPID_scan.clipPlayID = mAudioPool.Play(mCLIPID_scan);
			} else {
				mAudioPool.StopByClipPlayID(mCLIPID_scan.clipPlayID);
			}
		} else {
			mRunupTime = Mathf.Max(mRunupTime - Time.fixedDeltaTime, 0f);
		}
	}

	
	public void Update() {
		Color lightColor = new Color(0.5f, 0.8f, 1.0f);
		float lightIntensity = 0f;
		float runup = 0f;
		if (aHasEnergy) {
			if (mScanTime > 0f && mScanTime < cScanTime) {
				lightColor = new Color(1f, 0.6f, 0.2f);
				// timeN goes from 0 to 1 over the scan.
				float timeN = mScanTime / cScanTime;
				float smoothTime = Mathf.SmoothStep(0f, 1f, timeN);
				// The lens makes one full turn, eased at both ends.
				mTransformLens.localRotation = Quaternion.Euler(smoothTime * -360f, 0f, 0f);
				// The effect sweeps from -1.5 to 1.5 in x once every quarter of the scan, four
				// sweeps in all.
				mTransformFX.localPosition = new Vector3(((timeN % 0.25f) - 0.125f) * 12f, 0f, 0f);
				// Equals (1 - cos(8πt)) / 2: starts at 0 and pulses four times, peaking at t =
				// 0.125, 0.375 and so on.
				runup = lightIntensity = Mathf.Sin((timeN * 8f) * Mathf.PI - Mathf.PI * 0.5f) * 0.5f + 0.5f;
				mFXObj.SetActive(true);
			} else {
				runup = mRunupTime;
				mFXObj.SetActive(false);
			}
		} else {
			runup = mRunupTime;
			mFXObj.SetActive(false);
		}
		// The lights' tint is at most one fifth of the energy color.
		runup *= 0.2f;
		mLightMat.SetColor("_Tint", new Color(mEnergyColor.r * runup, mEnergyColor.g * runup, mEnergyColor.b * runup));
		mLight.color = lightColor;
		mLight.intensity = lightIntensity * 5f;
	}
	
	
	public bool IsScanSuccessful() {
		return mScanSuccessful;
	}

}
