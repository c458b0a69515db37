/*
 * Animates a collectible artifact fragment and plays its collection. While idle it spins, shimmers
 * with noise and plays a looping sound. Once Gather is called it shrinks, brightens and emits
 * particles over cGatherAnimTime seconds, then destroys itself. GetDistance lets a caller find the
 * nearest gatherable fragment and returns 1000 when this one can't be taken. FixedUpdate and
 * Update share mTime, which advances only while gathering.
 */
using System;
using UnityEngine;

public class Artifact : MonoBehaviour {

    /// <summary>
    /// Seconds from Gather until the object destroys itself.
    /// </summary>
    private const float cGatherAnimTime = 2.2f;

    public bool aGlobalEnable = false;
    /// <summary>
    /// Compared with Vector2.Angle, which lies between 0 and 180 degrees, so the default of 360
    /// accepts every direction.
    /// </summary>
    public float aGatherConeAngle = 360f;
    public int aArtifactID;
    public int aFragmentID;
    private bool mIsGathering;
    private float mTime;
    private Vector3 mCompressedPos;
    private Transform mTransform;
    private Transform mTransformCore;
    private Material mMaterialCore;
    private Transform mTransformHull1;
    private Material mMaterialHull1;
    private Transform mTransformHull2;
    private Material mMaterialHull2;
    private ParticleEmitter mParticleEmitter;
    private LAudioPool.sClipID mCLIPID_artifact = new LAudioPool.sClipID();
    private LAudioPool.sClipID mCLIPID_gatherArtifact = new LAudioPool.sClipID();
    /// <summary>
    /// Letters indexed by aFragmentID in Gather, which therefore must be 0 to 3.
    /// </summary>
    private string[] mFragmentName = new string[] { "A", "B", "C", "D" };

    //Outside references
    private GameControl mGameControlScript;
    private GameHUD mGameHUDScript;
    private VoiceControl mVoiceControlScript;
    private LAudioPool mAudioPool;
    private LNoise mNoise = new LNoise();

	// Use this for initialization
	public void Start () {

        mIsGathering = false;
        mTime = 0;

        mTransform = transform;
        mTransformCore = ((Transform)transform.Find("Core"));
        mMaterialCore = mTransformCore.renderer.material;
        mTransformHull1 = ((Transform)transform.Find("Hull1"));
        mMaterialHull1 = mTransformHull1.renderer.material;
        mTransformHull2 = ((Transform)transform.Find("Hull2"));
        mMaterialHull2 = mTransformHull2.renderer.material;
        mParticleEmitter = null;

        // Position with z set to 0, used for the sound position and for distance checks.
        mCompressedPos = new Vector3(mTransform.position.x, mTransform.position.y, 0);

        mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
        mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
        mVoiceControlScript = GameObject.Find("AudioControl").GetComponent("VoiceControl") as VoiceControl;
        mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
        mCLIPID_artifact.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_artifact");
        mCLIPID_gatherArtifact.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_gatherArtifact");
	}

    public void FixedUpdate() {

        //Update audio
        if (mIsGathering) {

            // Advances only in fixed steps; Update reads the same mTime to drive the visuals.
            mTime += Time.fixedDeltaTime;
            float value = mTime / cGatherAnimTime;
            
            // Both extra arguments fall as gathering goes on; halfway through they are 0.5 and
            // -0.35.
            mCLIPID_artifact.clipPlayID = mAudioPool.Play(mCLIPID_artifact, 1 - value, -value * 0.7f, mCompressedPos);
            // The gather sound starts only while its stored play id is -1, so once Play returns
            // another id it is not started again.
            if(mCLIPID_gatherArtifact.clipPlayID == -1)
                mCLIPID_gatherArtifact.clipPlayID = mAudioPool.Play(mCLIPID_gatherArtifact, mCompressedPos);
        }
        else {

            mCLIPID_artifact.clipPlayID = mAudioPool.Play(mCLIPID_artifact, mCompressedPos);
        }
    }
	
	// Update is called once per frame
	public void Update () {

        //Gather
        float value = mTime / cGatherAnimTime;
        float value2 = 1.0f - value;
        float extraLight = 0;
        if (mIsGathering) {

            extraLight = value * 5;
            mTransform.localScale = new Vector3(value2, value2, value2);

            // The particle effect is created once, on the first gathering frame, at the artifact's
            // position.
            if(mParticleEmitter == null) {

                Transform newPE = (Instantiate(mGameControlScript.aArtifactPT.transform, mTransform.position, mTransform.rotation) as Transform);
                mParticleEmitter = ((Transform)newPE).particleEmitter;
            }

            // Emission falls off and stops when value2 reaches 0.35; for example, value 0.25 gives
            // 0.4 * 120 = 48 particles.
            float emitFac = Math.Max(value2 - 0.35f, 0);
            mParticleEmitter.minEmission = 120.0f * emitFac;
            mParticleEmitter.maxEmission = 120.0f * emitFac;

            // value passes 1 once mTime exceeds 2.2 seconds.
            if (value > 1.0f) {

                Destroy(gameObject);
            }
        }

        //Rotate parts
        mTransformCore.localRotation = Quaternion.Euler(Time.time * 131f, Time.time * 730f, 0);
        mTransformHull1.localRotation = Quaternion.Euler(Time.time * 27f, Time.time * 220f, 0);
        // The seed changes ten times per second, so Hull2 snaps to a new random yaw in steps
        // instead of spinning smoothly.
        mTransformHull2.localRotation = Quaternion.Euler(Time.time * 77f, mNoise.RandomNumberNorm((int)(Time.time * 10f)) * 360f, 0);

        float scale = mNoise.Interpolation(Time.time * 59.341f, LNoise.eInterpolation.kLinear) * 0.22f + 1.12f;
        mTransformHull2.localScale = new Vector3(scale, scale, scale);

        //Shine on core
        Color cCol = Color.white; Color mCol = Color.white; Color cCol2 = Color.white;

        // Each artifact id from 0 to 3 has its own palette; any other id keeps white on all three
        // parts.
        if (aArtifactID == 0) {

            cCol = new Color(0.4f, 0.7f, 1.0f, 1);
            mCol = new Color(0.4f, 0.8f, 1.0f, 1);
            cCol2 = new Color(1.0f, 0.5f, 1.0f, 1);
        }
        else if (aArtifactID == 1) {

            cCol = new Color(0.4f, 1.0f, 0.7f, 1);
            mCol = new Color(0.4f, 1.0f, 0.8f, 1);
            cCol2 = new Color(1.0f, 1.0f, 0.5f, 1);
        }
        else if (aArtifactID == 2) {

            cCol = new Color(0.7f, 0.4f, 1.0f, 1);
            mCol = new Color(0.8f, 0.4f, 1.0f, 1);
            cCol2 = new Color(1.0f, 1.0f, 0.5f, 1);
        }
        else if (aArtifactID == 3) {

            cCol = new Color(1.0f, 0.7f, 0.4f, 1);
            mCol = new Color(1.0f, 0.8f, 0.4f, 1);
            cCol2 = new Color(1.0f, 1.0f, 0.5f, 1);
        }

        mMaterialCore.SetColor("_EmitColor", cCol);
        mMaterialHull1.SetColor("_EmitColor", mCol);
        // The alpha carries the flicker and follows noise times 2.
        cCol2.a = mNoise.Interpolation(Time.time * 9.341f, LNoise.eInterpolation.kLinear) * 2.0f;
        mMaterialHull2.SetColor("_EmitColor", cCol2);

        // The core glows at 4.5 plus up to 4 from noise, plus up to 5 more while gathering.
        mMaterialCore.SetFloat("_EmitFactor", mNoise.Interpolation(Time.time * 125.441f, LNoise.eInterpolation.kLinear) * 4f + 4.5f + extraLight);
        mMaterialHull1.SetFloat("_EmitFactor", 1f + extraLight);
	}

    /// <summary>
    /// Returns the distance from refPoint to the fragment, or the sentinel 1000 if Start has not
    /// run, gathering has begun, or refPoint lies outside the cone. The cone is the xy angle
    /// between the offset and the artifact's rotated up axis.
    /// </summary>
    public float GetDistance(Vector3 refPoint) {

        if (mTransform != null) {

            if (!mIsGathering) {

                Vector3 diffVec2 = refPoint - mCompressedPos;
                Vector3 refVec = mTransform.rotation * Vector3.up;

                if (Vector2.Angle(new Vector2(diffVec2.x, diffVec2.y), new Vector2(refVec.x, refVec.y)) > aGatherConeAngle) {

                    return 1000;
                }

                return diffVec2.magnitude;
            }

            return 1000;
        }
        
        return 1000;
    }

    /// <summary>
    /// Setting mIsGathering makes GetDistance return 1000 and starts the shrink in FixedUpdate and
    /// Update. The HUD message names the artifact by aArtifactID, and the fragment is reported at
    /// the artifact's position.
    /// </summary>
    public void Gather() {

        mIsGathering = true;
        
        if (aArtifactID == 0)
        {
            mGameHUDScript.AddMessage("'Khi' artifact fragment " + mFragmentName[aFragmentID] + " discovered");
        }
        else if (aArtifactID == 1)
        {
            mGameHUDScript.AddMessage("'Rah' artifact fragment " + mFragmentName[aFragmentID] + " discovered");
        }
        else if (aArtifactID == 2)
        {
            mGameHUDScript.AddMessage("'Seth' artifact fragment " + mFragmentName[aFragmentID] + " discovered");
        }
        else if (aArtifactID == 3)
        {
            mGameHUDScript.AddMessage("'Zi' artifact fragment " + mFragmentName[aFragmentID] + " discovered");
        }
        mGameControlScript.AddArtifactFragment(mTransform.position, aArtifactID, aFragmentID);
        mVoiceControlScript.Play(VoiceControl.eAudioClips.kArtifactDiscovered, 0, 1f, 3f, true);
    }
}
