/*
 * Renders the named scene camera manually into a temporary render texture each frame, applies
 * bloom if it is enabled in GlobalData, and blits the result to the screen. The blit uses a
 * material whose shader is built from source at runtime. Start disables the camera and its bloom
 * component, so they run only when OnPreRender calls them.
 */
using UnityEngine;

public class CreditsCam : MonoBehaviour
{
	private GlobalData			mGlobalDataScript;
	private Camera				mCam;
	private Material			mMat;
	private RenderTexture		mRenderTex;
	private BloomAndLensFlares	mBloom;
	private int					mScreenWidth, mScreenHeight;

	public void Start()
	{
		mGlobalDataScript		= GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mCam					= GameObject.Find("Camera").camera;
		mBloom					= mCam.GetComponent("BloomAndLensFlares") as BloomAndLensFlares;

		// Shader muss im C# gebaut werden, da ein zuvor gebuildetes Bundle auf ios nicht liefe
		mMat					= new Material("Shader \"Hidden/BlitScreen\"" + "{" +
						"\tProperties" + "\t{   " +
						"\t_EmitTex ( \"Emissive Texture\", 2D ) = \"white\" {}" + "\t}" +
						"\tSubShader" + "\t{   " +
						"\tPass   " + "\t{    " +  "\t\tZTest Off       " + "\tLighting Off       " + "\tSetTexture [_EmitTex]       " + "\t{        " +
						"\t\tCombine texture       " + "\t }    " + "\t}" + "\t}" + "}");

		// The screen size is divided by this value; with 1 the render texture matches the screen
		// resolution.
		int					sizeDivisor				= 1;
		mScreenWidth								= Screen.width / sizeDivisor;
		mScreenHeight								= Screen.height / sizeDivisor;

		// While disabled, Unity does not render the camera by itself, and the explicit Render call
		// below is its only draw.
		mCam.enabled								= false;
		// Bloom is disabled so its image effect runs only through the manual OnRenderImage call.
		mBloom.enabled								= false;
	}

	public void OnPreRender()
	{
		// Draw the scene to render texture
		mRenderTex								= RenderTexture.GetTemporary(mScreenWidth, mScreenHeight, 16);

		if(mRenderTex)
		{
			// Save
			RenderTexture	temp				= RenderTexture.active;
			RenderTexture.active				= mRenderTex;

			mCam.targetTexture					= mRenderTex;
			mCam.Render();

			// Bloom

			if(mGlobalDataScript.aPostBloom)
			{
				RenderTexture	bloomTex			= RenderTexture.GetTemporary(mScreenWidth, mScreenHeight, 16);
				mBloom.OnRenderImage(mRenderTex, bloomTex);
				// The bloomed image is copied back, so mRenderTex holds the final picture whether
				// bloom ran or not.
				Graphics.Blit(bloomTex, mRenderTex);
				RenderTexture.ReleaseTemporary(bloomTex);
			}

			// Restore
			RenderTexture.active				= temp;

			mMat.SetTexture("_EmitTex", mRenderTex);

			// A null destination draws to the screen through the material, which outputs the
			// emissive texture unlit with no depth test.
			Graphics.Blit(mRenderTex, null, mMat);

			if(mRenderTex)
			{
				RenderTexture.ReleaseTemporary(mRenderTex);
			}

			mRenderTex = null;

		}
	}
}
