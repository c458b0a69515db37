/*
 * Charges, shows and detonates the ship's shield. LoadShield raises the power toward 1 while
 * charging continues, and ReleaseShield drains it. Holding full charge for aShieldMaxTime seconds,
 * or releasing at full charge, sets the explode flag. During an explosion, each further load or
 * release call advances the explosion time by 0.03 until it passes 1, and then all charge state is
 * cleared. Every frame, Update reads this shared state to colour, scale and light the shield.
 * While the explosion runs, it tests each registered level object against a growing radius around
 * the point of release.
 */
using UnityEngine;



public class Shield : MonoBehaviour
{
  public float aShieldMaxTime = 4.0f;
  public float aMaxRadius     = 2.5f;

  ShipControl mShipControlScript;
  LevelBuilder mLevelBuilderScript;
  LAudioPool mAudioPool;

  LAudioPool.sClipID mCLIPID_beep5 = new LAudioPool.sClipID();
  LAudioPool.sClipID mCLIPID_shieldLoad = new LAudioPool.sClipID();
  LAudioPool.sClipID mCLIPID_shieldLoadStart = new LAudioPool.sClipID();
  LAudioPool.sClipID mCLIPID_shieldPreRelease = new LAudioPool.sClipID();
  LAudioPool.sClipID mCLIPID_shieldRelease = new LAudioPool.sClipID();

  /// <summary>
  /// Charge level from 0 to 1. LoadShield clamps it to exactly 1.0f, and the equality tests against
  /// 1 rely on that.
  /// </summary>
  float mShieldPower;
  bool mExplode;
  /// <summary>
  /// Seconds spent at full charge while loading. Reaching aShieldMaxTime sets mExplode.
  /// </summary>
  float mShieldFullTime;
  /// <summary>
  /// Explosion progress. It is 0 when idle and rises by 0.03 per call during an explosion. It
  /// scales both the blast radius and the fading of the glow.
  /// </summary>
  float mShieldExplodeTime;
  bool mIsLoading;
  float mDarkRegionFactor;

  Material mShieldMat;
  Transform mShieldTrs;
  Renderer mShieldRnd;
  Vector3 mReleasePosition;

  Light mShieldLight;

  LNoise mNoise;



  public void Start()
  {
    mShieldPower            = 0;
    mExplode                = false;
    mShieldFullTime         = 0;
    mShieldExplodeTime      = 0;
    mIsLoading              = false;
    mDarkRegionFactor       = 1;

    mShieldMat              = renderer.material;
    mShieldTrs              = transform;
    mShieldRnd              = renderer;
    mReleasePosition        = new Vector3(0, 0, 0);

    mShieldLight            = GameObject.Find("ShieldLight").light;

    mShipControlScript      = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
    mLevelBuilderScript     = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
    mAudioPool              = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;

    mCLIPID_beep5.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_beep5");
    mCLIPID_shieldLoad.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shieldLoad");
    mCLIPID_shieldLoadStart.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shieldLoadStart");
    mCLIPID_shieldPreRelease.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shieldPreRelease");
    mCLIPID_shieldRelease.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_shieldRelease");

    mNoise                  = new LNoise();
  }



  public void Update()
  {
    // Hidden when uncharged or when the ship is destroyed. The light falls back to its base
    // intensity, scaled by the dark region factor.
    if ((mShieldPower == 0) || (mShipControlScript.IsShipDestroyed()))
    {
      mShieldRnd.enabled = false;
      mShieldLight.intensity = 1.0f * mDarkRegionFactor;

      if (mShipControlScript.IsShipDestroyed())
      {
        mAudioPool.StopByClipPlayID(mCLIPID_shieldLoad.clipPlayID);
        mAudioPool.StopByClipPlayID(mCLIPID_shieldPreRelease.clipPlayID);
      }
    }
    else
    {
      float ld = mShieldFullTime / aShieldMaxTime;
      mShieldRnd.enabled = true;
      Color cc;
      // Brightness fades as the explosion goes on. At power 1 and explosion time 0.5, swl is 0.5.
      float swl = mShieldPower * (1.0f - mShieldExplodeTime);

      // Cyan while charging, orange when full, and yellow while exploding. During an explosion swl
      // is also multiplied by 4 to boost the glow.
      if (mShieldPower < 1.0f)
      { cc = new Color(0.4f, 1.0f, 1.0f, swl * 0.5f); }
      else
        if (!mExplode)
        { cc = new Color(1.0f, 0.7f, 0.3f, swl * 0.7f + ld * 0.3f); }
        else
        { cc = new Color(1.0f, 0.9f, 0.4f, swl * 1.5f); swl *= 4; }

      float n = (mNoise.Interpolation(Time.time *  77.7f, LNoise.eInterpolation.kLinear) * 0.6f + 1.6f) * swl;

      mShieldMat.SetColor("_EmitColor", cc);
      mShieldMat.SetFloat("_EmitFactor", n);
      mShieldMat.SetFloat("_TexOffset", Mathf.Repeat(Time.time * 1.1f, 1.0f));

      mShieldLight.intensity = (n * 1.5f + 1.0f) * mDarkRegionFactor;

      // Blast radius. With aMaxRadius 2.5 and explosion time 0.4, sr = 0.4*2.5 + 0.6 = 1.6. At
      // explosion time 0 the radius is 0.6. The scale then adds power*0.4 and a noise jitter
      // weighted by ld*0.15+0.05, which widens the longer full charge is held.
      float sr = mShieldExplodeTime * aMaxRadius + 0.6f;
      float s = mShieldPower * 0.4f + sr + (mNoise.Interpolation(Time.time *  99.7f, LNoise.eInterpolation.kLinear) * 0.5f + 0.5f) * (ld * 0.15f + 0.05f);

      mShieldTrs.localScale = new Vector3(s, s, s);

      // During the explosion the shield stays at the release point instead of following the ship,
      // and registered level objects are tested against radius sr.
      if (mShieldExplodeTime > 0)
      {
        mShieldTrs.position = mReleasePosition;

        foreach (HollowRock rockScript in mLevelBuilderScript.aHollowRockScripts)
        {
          rockScript.CheckShield(mReleasePosition, sr);
        }

        foreach (Bolder bolderScript in mLevelBuilderScript.aBolderScripts)
        {
          if (bolderScript != null)
            bolderScript.CheckImpact(mReleasePosition, sr);
        }

        foreach (AncientBolder ancientBolderScript in mLevelBuilderScript.aAncientBolderScripts)
        {
          if (ancientBolderScript != null)
            ancientBolderScript.CheckImpact(mReleasePosition, sr);
        }

        foreach (Stalagtite stalagtiteScript in mLevelBuilderScript.aStalagtiteScripts)
        {
          if (stalagtiteScript != null)
            stalagtiteScript.CheckImpact(mReleasePosition, sr);
        }

        foreach (Trafo trafoScript in mLevelBuilderScript.aTrafoScripts)
        {
          trafoScript.CheckShield(mReleasePosition, sr);
        }

        foreach (LimpetMine limpetMineScript in mLevelBuilderScript.aLimpetMineScripts)
        {
          if (limpetMineScript != null)
            limpetMineScript.CheckRange(mReleasePosition, sr, true);
        }

        foreach (AncientDoor ancientDoorScript in mLevelBuilderScript.aAncientDoorScripts)
        {
          ancientDoorScript.CheckShield(mReleasePosition, sr);
        }

        foreach (Switch switchScript in mLevelBuilderScript.aSwitchScripts)
        {
          switchScript.CheckShield(mReleasePosition, sr);
        }

        foreach (Vase vaseScript in mLevelBuilderScript.aVaseScripts)
        {
          if (vaseScript != null)
            vaseScript.CheckImpact(mReleasePosition, sr);
        }

        foreach (GlassContainer glassContainerScript in mLevelBuilderScript.aGlassContainerScripts)
        {
          if (glassContainerScript != null)
            glassContainerScript.CheckImpact(mReleasePosition, sr);
        }

        foreach (IceSpike iceSpikeScript in mLevelBuilderScript.aIceSpikeScripts)
        {
          if (iceSpikeScript != null)
            iceSpikeScript.CheckShield();
        }
      }
      else
        mShieldTrs.localPosition = new Vector3(0, -0.1f, 0);
    }
  }



  /// <summary>
  /// Charge grows by loadValue*Time.fixedDeltaTime per call. With loadValue 0.5 and a 0.02 step,
  /// power rises by 0.01 per call and reaches 1 after 100 calls.
  /// </summary>
  public void LoadShield(float loadValue)
  {
    if (!mExplode)
    {
      if (mShieldPower == 1)
      {
        mShieldFullTime += Time.fixedDeltaTime;

        if (mShieldFullTime >= aShieldMaxTime)
          mExplode = true;
      }
      else
      {
        // mIsLoading makes the start sound play once per charge cycle. ReleaseShield clears it.
        if (!mIsLoading)
        {
          mIsLoading = true;

          mAudioPool.Play(mCLIPID_shieldLoadStart);
        }

        mShieldPower = System.Math.Min(mShieldPower + loadValue * Time.fixedDeltaTime, 1.0f);

        if (mShieldPower == 1.0f)
          mAudioPool.Play(mCLIPID_beep5);
      }

      // The load clip is played again on each call with the power and a second value that grows
      // with power and hold time. Its play ID is kept so that a release or the ship's destruction
      // can stop it.
      mCLIPID_shieldLoad.clipPlayID = mAudioPool.Play(mCLIPID_shieldLoad, mShieldPower, mShieldPower * 0.6f + mShieldFullTime / aShieldMaxTime * 0.3f);
    }
    else
      ReleaseShield();
  }



  public void ReleaseShield()
  {
    // Letting go at full charge always detonates the shield.
    if (mShieldPower == 1.0f)
    {
      mExplode = true;
    }

    if (!mExplode)
    {
      if (mIsLoading)
      {
        mIsLoading = false;

        mCLIPID_shieldPreRelease.clipPlayID = mAudioPool.Play(mCLIPID_shieldPreRelease);
      }

      // Without the explode flag, charge drains by 0.022 per call and the full-hold timer
      // restarts. At 0 the loop sound stops.
      mShieldPower = System.Math.Max(mShieldPower - 0.022f, 0);
      mShieldFullTime = 0;

      if (mShieldPower == 0)
        mAudioPool.StopByClipPlayID(mCLIPID_shieldLoad.clipPlayID);
      else
        mCLIPID_shieldLoad.clipPlayID = mAudioPool.Play(mCLIPID_shieldLoad, mShieldPower, mShieldPower * 0.6f + 0.1f + mShieldFullTime / aShieldMaxTime * 0.3f);
    }
    else
    {
      mIsLoading = false;

      // The first explosion call plays the blast sound, shakes the camera, flashes the screen and
      // records the ship's position. The blast stays centred on that position.
      if (mShieldExplodeTime == 0)
      {
        mAudioPool.StopByClipPlayID(mCLIPID_shieldLoad.clipPlayID);
        mAudioPool.Play(mCLIPID_shieldRelease);

        mShipControlScript.CameraRumble(1.0f);
        mShipControlScript.Flash(25.0f, 0.92f);
        mReleasePosition = mShipControlScript.GetShipPosition();
      }

      // In steps of 0.03, the explosion time passes 1 after 34 calls (about 1.02). The next call
      // clears all charge and explosion state, ready for a new cycle.
      if (mShieldExplodeTime > 1.0f)
      {
        mShieldExplodeTime = 0.0f;
        mExplode = false;
        mShieldPower = 0;
        mShieldFullTime = 0;
      }
      else
        mShieldExplodeTime += 0.03f;
    }
  }



  /// <summary>
  /// The radius here is mShieldExplodeTime*aMaxRadius, without the 0.6 that Update adds to sr, so
  /// nothing is hit at explosion time 0.
  /// </summary>
  public bool CheckShield(Vector3 refPos)
  {
    if (mExplode)
    {
      if ((mReleasePosition - refPos).magnitude < mShieldExplodeTime * aMaxRadius)
        return true;
    }

    return false;
  }



  /// <summary>
  /// Returns 0 while the explode flag is set, even though mShieldPower keeps its value until the
  /// explosion ends.
  /// </summary>
  public float GetShieldPower()
  {
    if (!mExplode)
      return mShieldPower;
    else
      return 0;
  }




  /// <summary>
  /// Scales every light intensity that Update sets, in both the idle and the charged branches.
  /// </summary>
  public void SetDarkRegionFactor(float factor)
  {
    mDarkRegionFactor = factor;
  }
}
