/*
 * Powers a warp machine that, once the ship comes within 2.5 units of its Center child, locks the
 * ship controls and pulls the ship inward. It then fades the ambient regions, hides the ship and
 * finally reports game over, all timed by mAnimTime. FixedUpdate runs that sequence, and mAnimTime
 * only starts counting after the ship has entered. Update pulses the gate light while aHasEnergy
 * is set. Start stores the original volume factors of aEnvSoundRegions so the fade scales from
 * them instead of compounding.
 */
using UnityEngine;

public class AncientWarpGate : MonoBehaviour {

    public bool aHasEnergy = true;
    public EnvSoundRegion[] aEnvSoundRegions = new EnvSoundRegion[] { };
    private float mAnimTime;
    private bool mMachineEntered;
    private bool mShipWarped;
    private Vector3 mCenter;
    /// <summary>
    /// Original aVolumeFactor of each region, with the same indices as aEnvSoundRegions.
    /// </summary>
    private float[] mEnvSoundVolumes;
    private Material mLightMat;
    private Light mLight;
    private ParticleSystem mParticle;
    private LAudioPool.sClipID mCLIPID_ancientWarpRunup = new LAudioPool.sClipID();

    //Outside references
    private GameControl mGameControlScript;
    private ShipControl mShipControlScript;
    private LAudioPool mAudioPool;
    private LNoise mNoise = new LNoise();

	// Use this for initialization
	public void Start () {

        mAnimTime = 0;
        mMachineEntered = false;
        mShipWarped = false;
        mCenter = transform.Find("Center").position;

        mLightMat = ((Transform)transform.Find("AncientWarpGateGeo1")).renderer.material;
        mLight = ((Transform)transform.Find("Light")).light;
        mParticle = ((Transform)transform.Find("Center")).GetComponent("ParticleSystem") as ParticleSystem;

        mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
        mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
        mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_ancientWarpRunup.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_ancientWarpRunup");

        //React to environment sound volume factor
        mEnvSoundVolumes = new float[aEnvSoundRegions.Length];
        for (int i = 0; i < aEnvSoundRegions.Length; ++i ) {

            mEnvSoundVolumes[i] = aEnvSoundRegions[i].aVolumeFactor;
        } 
	}
	
	public void FixedUpdate () {

        if (aHasEnergy) {

            Vector3 boostVec = mShipControlScript.GetShipPosition() - mCenter;
            float boostVecMag = boostVec.magnitude;

            //Camera rumble
            if (boostVecMag < 20) {

                // The rumble falls off linearly to zero at 20 units; at 10 units the factor is
                // 0.5, scaling a base of 0.015 plus up to 0.015 more from noise.
                float rumbleFactor = 1 - boostVecMag / 20;
                mShipControlScript.CameraRumble((mNoise.Interpolation(Time.time, LNoise.eInterpolation.kLinear) * 0.015f + 0.015f) * rumbleFactor);
            }

            //Emulate ship entering machine
            if (mMachineEntered == false) {

                // Entry latches once; controls are never re-enabled by this class.
                if (boostVecMag < 2.5f) {

                    mMachineEntered = true;
                    mShipControlScript.EnableNavigationControl(false);
                    mShipControlScript.EnableShieldControl(false);
                    mShipControlScript.EnableTDroneControl(false);

                    mShipControlScript.SetProtection(true);
                }
            }

            //Behavior after ship entered machine
            if (mMachineEntered) {

                //Pull ship slowly to center
                Vector3 noiseVec = new Vector3(mNoise.Interpolation(Time.time * 1.7f, LNoise.eInterpolation.kSmooth) * 0.1f, mNoise.Interpolation(Time.time * 1.8f, LNoise.eInterpolation.kSmooth) * 0.1f, 0);
                // The pull is 0.001 times the offset to a center that wobbles up to about 0.1
                // units on x and y, so the force shrinks as the ship nears the center.
                mShipControlScript.ApplyExternalForce((mCenter + noiseVec - mShipControlScript.GetShipPosition()) * 0.001f);

                //Change ambient sound volume
                float envVolumeFactor;
                // The ambient level falls linearly from 1 to 0.2 over the first 3 seconds; at 1.5
                // seconds it is 1 - 0.5 * 0.8 = 0.6.
                if (mAnimTime < 3) {
                    envVolumeFactor = 1 - (mAnimTime / 3.0f) * 0.8f;
                }
                else {
                    envVolumeFactor = 0.2f;
                }
                for(int i = 0; i < aEnvSoundRegions.Length; ++i ) {

                    // Scales the stored originals, not the current values, so repeated steps do
                    // not multiply the fade.
                    aEnvSoundRegions[i].aVolumeFactor = mEnvSoundVolumes[i] * envVolumeFactor;
                }

                // Play is called on every fixed step inside this half-second window, and each time
                // the returned play id is stored.
                if (mAnimTime > 2 && mAnimTime < 2.5f)
                {
                    mCLIPID_ancientWarpRunup.clipPlayID = mAudioPool.Play(mCLIPID_ancientWarpRunup);
                }

                //Ship Warp
                if (mShipWarped == false && mAnimTime > 7.3f) {

                    mShipWarped = true;

                    mShipControlScript.HideShip();
                    mGameControlScript.DisablePause();
                    mParticle.Play();
                }

                //Trigger cutscene
                if (mAnimTime > 13) {

                    mGameControlScript.GameOver(true);
                }

                mAnimTime += Time.fixedDeltaTime;
            }
        }
	}

    public void Update() {

        if (aHasEnergy) {

            // A sawtooth at three cycles per second: (Time.time * 3) % 1 runs from 0 to 1, so
            // value falls from 1 to 0. Halving and squaring gives a 0..0.25 tint and a light
            // intensity of up to 4.
            float value = 1.0f - Time.time * 3f % 1f;
            value *= 0.5f;
            value *= value;

            //Pulsate lights
            mLightMat.SetColor("_Tint", new Color(value, value, value));
            mLight.intensity = value * 16f;
        }
        else {

            // Without energy the material goes black, but the light intensity keeps its last
            // value.
            mLightMat.SetColor("_Tint", Color.black);
        }
    }
}
