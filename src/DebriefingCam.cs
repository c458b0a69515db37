/*
 * Renders the debriefing camera by hand each frame into a temporary render texture, optionally
 * runs the bloom effect on it, and draws the result to the screen with an inline unlit shader.
 * Start disables the camera so it draws only through the explicit Render call in OnPreRender, and
 * enables bloom from the saved setting.
 */
using UnityEngine;

public class DebriefingCam : MonoBehaviour {
	private GlobalData mGlobalDataScript;
	
	private Camera mCam;
	private Material mMat;
	private RenderTexture mRenderTex;
	
	private BloomAndLensFlares mBloom;
	
	private int mScreenWidth, mScreenHeight;
	
	public void Start () {
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		
		mCam = GameObject.Find("Camera").camera;
		mBloom = mCam.GetComponent("BloomAndLensFlares") as BloomAndLensFlares;
		
		// Inline material that draws _EmitTex as-is with depth testing and lighting off;
		// Graphics.Blit uses it to copy the final image to the screen.
		mMat = new Material("Shader \"Hidden/BlitScreen\"{" +
			"\tProperties\t{ " +
			" \t_EmitTex ( \"Emissive Texture\", 2D ) = \"white\" {}" +
			"\t}" +
			"\tSubShader\t{ " +
			" \tPass " +
			" \t{ " +
			"  \t\tZTest Off " +
			"  \t\tLighting Off " +
			"  \t\tSetTexture [_EmitTex] " +
			"  \t{ " +
			"  \t\tCombine texture " +
			"  \t } " +
			"  \t}" +
			"\t}}");
		
		// Texture size is the screen size divided by this factor, and it is read only once, here.
		int tResFactor = 1;
		mScreenWidth = Screen.width / tResFactor;
		mScreenHeight = Screen.height / tResFactor;
		
		mCam.enabled = false;
		mBloom.enabled = mGlobalDataScript.aPostBloom;
	}
	
	public void OnPreRender () {
		// A temporary texture with 16-bit depth is taken each frame, and the active target is
		// saved and restored around the manual render.
		mRenderTex = RenderTexture.GetTemporary(mScreenWidth, mScreenHeight, 16);
		if (mRenderTex) {
			RenderTexture tTempRT = RenderTexture.active;
			RenderTexture.active = mRenderTex;
			mCam.targetTexture = mRenderTex;
			mCam.Render();
			if (mGlobalDataScript.aPostBloom) {
				RenderTexture tBloomRT = RenderTexture.GetTemporary(mScreenWidth, mScreenHeight, 16);
				mBloom.OnRenderImage(mRenderTex, tBloomRT);
				// Bloom writes into a second temporary texture. The first is released at once and
				// the bloom output takes its place, so only one texture is left to release below.
				RenderTexture.ReleaseTemporary(mRenderTex);
				mRenderTex = tBloomRT;
			}
			RenderTexture.active = tTempRT;
			
			mMat.SetTexture("_EmitTex", mRenderTex);
			// A null destination draws to the screen.
			Graphics.Blit(mRenderTex, null, mMat);
			if (mRenderTex) {
				RenderTexture.ReleaseTemporary(mRenderTex);
			}
			mRenderTex = null;
		}
	}
}
