/*
 * Composites each frame by hand just before the camera holding this component renders. The
 * disabled ship camera renders into a temporary texture, which optionally gets bloom. The result
 * is drawn as a tinted plane in front of the ship camera. A second camera renders only while
 * mTotalCamRendered is false. Outside scripts set the tint factors, and FixedUpdate decays the
 * collision and red ones.
 */
using UnityEngine;
using System;

public class GameCam : MonoBehaviour
{
   GlobalData mGlobalDataScript;
   LNoise mNoise = new LNoise();
   float mGlobalBrightnessFactor;
   float mCollisionFactor;
   float mDarknessFactor;
   float mRedFactor;
   float mWarpFactor;
   internal bool mTotalCamRendered;

   Camera mTotalCam;
   Camera mMainCam;
   Transform mMainCamTrs;

   Material mMat;
   FastBloom mBloom;
   LPolyPlane mPolyPlane;
   Mesh mRenderPlane;

   int mScreenWidth;
   int mScreenHeight;


   public void Start()
   {
      mGlobalDataScript = GameObject.Find("GlobalData").GetComponent ("GlobalData") as GlobalData;

      mDarknessFactor = 0.0f;
      mGlobalBrightnessFactor = 0.0f;
      mCollisionFactor = 0.0f;
      mWarpFactor = 0.0f;
      mTotalCamRendered = false;

      mTotalCam = GameObject.Find("TotalCam").camera;


      GameObject tmpObject = GameObject.Find ("ShipCamera");
      mMainCam = tmpObject.camera;
      mMainCamTrs = mMainCam.transform;

      mMat = new Material(Shader.Find("L3/Emissive/LRenderBuffer"));

      mScreenWidth = Screen.width;
      mScreenHeight = Screen.height;
      // At 1920 by 1080 the aspect is 1.777, so the plane gets 14 and 8 as its first two arguments
      // and a size of 1.777 by 1, keeping the screen's proportions.
      var aspect = (float)mScreenWidth / (float)mScreenHeight;
      mPolyPlane = new LPolyPlane(
         (int)(8.0f * aspect),
         8,
         new Vector2(1.0f * aspect, 1.0f),
         new Color(1.0f, 0.95f, 0.85f, 1.0f),
         "RenderPlane");

      mRenderPlane = mPolyPlane.GetMesh();

      // Unity no longer renders the ship camera itself, so OnPreRender renders it manually into a
      // render texture instead.
      mMainCam.enabled = false;

      if (mGlobalDataScript.aPostBloom)
      {
        mBloom = tmpObject.AddComponent("FastBloom") as FastBloom;
        // Left disabled so it never runs as an automatic image effect; OnPreRender calls its
        // OnRenderImage directly.
        mBloom.enabled = false;
        mBloom.threshhold = 0.0f;
        mBloom.intensity = 0.7f;
        mBloom.blurSize = 3.0f;
        mBloom.resolution = FastBloom.Resolution.Low;
        mBloom.blurIterations = 1;
        mBloom.blurType = FastBloom.BlurType.Standard;
        mBloom.fastBloomShader = Shader.Find("Hidden/FastBloom"); 
        // enable script after RT is created, not here
      }
   }
   
   
   public void FixedUpdate()
   {
      // At 0.6 per second a collision factor of 1 fades to 0 in about 1.67 seconds. The red
      // factor, at 0.1 per second, takes 10 seconds. Both clamp at 0.
      mCollisionFactor = Math.Max(mCollisionFactor - Time.fixedDeltaTime * 0.6f, 0.0f);
      mRedFactor = Math.Max(mRedFactor - Time.fixedDeltaTime * 0.1f, 0.0f);
   }
   
   
   public void OnPreRender()
   {
      if (!mTotalCamRendered)
      {
        mTotalCam.Render();
        mTotalCamRendered = true;
      }

      // Screen-sized texture with a 16-bit depth buffer. If allocation yields nothing, the whole
      // composite is skipped for this frame.
      var texture = RenderTexture.GetTemporary(mScreenWidth, mScreenHeight, 16,
        RenderTextureFormat.Default, RenderTextureReadWrite.Default, 1);
    
      if (texture)
      {
        var active = RenderTexture.active;
        RenderTexture.active = texture;
          
        mMainCam.targetTexture = texture;
        mMainCam.Render();

        float globalBrightness = 1.0f;

        if (mGlobalDataScript.aPostBloom)
        {
          var bloomTexture = RenderTexture.GetTemporary(mScreenWidth, mScreenHeight, 0);
          mBloom.OnRenderImage(texture, bloomTexture);
          Graphics.Blit(bloomTexture, texture);
          RenderTexture.ReleaseTemporary(bloomTexture);
          globalBrightness = 0.7f;
        }

        RenderTexture.active = active;

        // Flicker multiplier. With mCollisionFactor at 0 it is exactly 1, so the flicker vanishes
        // as FixedUpdate decays the factor.
        float tmpNoise = (mNoise.Interpolation(Time.time * 79.312f
          , LNoise.eInterpolation.kLinear) * 0.5f - 0.5f) * mCollisionFactor + 1.0f;

        Color normalColor = Color.Lerp(new Color(1.0f, 0.85f, 0.7f, 1.0f), new Color(0.3f, 0.7f, 1.0f, 1.0f)
          , mDarknessFactor);

        if (mRedFactor > 0.0f)
        {
          normalColor = Color.Lerp(normalColor, new Color(1.0f, 0.2f, 0.1f, 1.0f)
            * (mNoise.Interpolation(Time.time * 99.321f, LNoise.eInterpolation.kLinear) * 0.5f + 0.5f)
            , mRedFactor);
        }

        if (mWarpFactor > 0.0f)
        {
          normalColor = Color.Lerp(normalColor, new Color(0.6f, 0.8f, 1.0f, 1.0f)
            * (mNoise.Interpolation(Time.time * 99.321f, LNoise.eInterpolation.kLinear) * 0.3f + 0.7f) * 2.5f
            , mWarpFactor);
        }

        mMat.SetTexture("_EmitTex", texture);
        // The tint multiplies the colour, the remapped brightness setting, the global brightness
        // factor, the flicker and the bloom scale. A global brightness factor of 0 draws the plane
        // black.
        mMat.SetColor("_Tint", normalColor
          * LAUX.Remap(mGlobalDataScript.aPostBrightness, 0.5f, 2.5f, 1.0f, 3.3f)
          * mGlobalBrightnessFactor * tmpNoise * globalBrightness);
        mMat.SetPass(0);
        
        Matrix4x4 tmpMatrix;
        tmpMatrix = new Matrix4x4();
        tmpMatrix.SetTRS(new Vector3(0.0f, 0.0f, 1.85f), Quaternion.identity, Vector3.one);
        // Offset 1.85 units along the ship camera's local z axis and placed with that camera's
        // transform, so the plane stays fixed in front of the view.
        Graphics.DrawMeshNow(mRenderPlane, mMainCamTrs.localToWorldMatrix * tmpMatrix);
        
        RenderTexture.ReleaseTemporary(texture);
      }
   }
   
   
   public void SetGlobalBrightnessFactor(float factor)
   {
      mGlobalBrightnessFactor = factor;
   }
   
   
   public void SetDarknessFactor(float factor)
   {
      mDarknessFactor = factor;
   }
   
   
   public void SetCollisionFactor(float factor)
   {
      mCollisionFactor = factor;
   }
   
   
   public void SetRedFactor(float factor)
   {
      mRedFactor = factor;
   }
   
   
   public void SetWarpFactor(float factor)
   {
      mWarpFactor = factor;
   }
}
