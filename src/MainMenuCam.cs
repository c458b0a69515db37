/*
 * Draws the menu scene through a separately held camera, rendering it by hand into a temporary
 * texture, optionally running bloom on it, then copying it to the screen with a minimal unlit
 * shader. Start disables that camera and its bloom component so they only run when OnPreRender
 * calls them.
 */
using UnityEngine;

public class MainMenuCam : MonoBehaviour 
{
	GlobalData 		  mGlobalDataScript 		 ;
	
	Camera 			  mCam         			 = null;	
	Material 		  mMat         			 = null;	
	RenderTexture 	  mRenderTex   			 = null;
	BloomAndLensFlares mBloom       		 = null;	

	int				  mScreenWidth 			 = 0;
	int		  		  mScreenHeight			 = 0;
	
	
	// START -------------------------------------------------------------------
	public void Start()
    {
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mCam = GameObject.Find("Camera").camera;
		
		mBloom = mCam.GetComponent("BloomAndLensFlares") as BloomAndLensFlares;

		// Builds an inline shader that copies _EmitTex with depth testing and lighting off.
		mMat = new Material("Shader \"Hidden/BlitScreen\"{\t" +
				"Properties\t" +
				"{   \t" +
				"_EmitTex ( \"Emissive Texture\", 2D ) = \"white\" {}\t" +
				"}\t" +
				"SubShader\t" +
				"{   \t" +
				"Pass   \t" +
				"{    \t\t" +
				"ZTest Off       \t" +
				"Lighting Off       \t" +
				"SetTexture [_EmitTex]       \t" +
				"{        \t\t" +
				"Combine texture       \t }    \t}\t}}");

		// A value above 1 would divide the render size, rendering the scene at lower resolution.
		int pResScale = 1;
			
		mScreenWidth =  Screen.width/pResScale;
		mScreenHeight = Screen.height/pResScale;
		
		mCam.enabled  	= false;
		mBloom.enabled  = false;
	}
	
	
	// ON PRE RENDER -----------------------------------------------------------
	public void OnPreRender()
    {		
		// Temporary textures are taken each frame and released below, so none persist between
		// frames.
		mRenderTex = RenderTexture.GetTemporary(mScreenWidth, mScreenHeight, 16);
		if(mRenderTex)
		{
			RenderTexture pOldRT = RenderTexture.active;
		    RenderTexture.active = mRenderTex;			
			
			mCam.targetTexture = mRenderTex;			
			mCam.Render();
					
			if(mGlobalDataScript.aPostBloom == true)
			{
				RenderTexture pBloomRT = RenderTexture.GetTemporary(mScreenWidth, mScreenHeight, 16);
				// Bloom is called directly because the component is disabled and would not run on
				// its own.
				mBloom.OnRenderImage(mRenderTex, pBloomRT);
				Graphics.Blit(pBloomRT, mRenderTex);
				RenderTexture.ReleaseTemporary(pBloomRT);
			}
			
		    // The previous target is restored first so the final blit writes where rendering was
		    // headed before.
		    RenderTexture.active = pOldRT;
			
			mMat.SetTexture("_EmitTex", mRenderTex);			
			// A null destination sends the blit to the screen.
			Graphics.Blit(mRenderTex, null, mMat);

			if(mRenderTex)
		        RenderTexture.ReleaseTemporary(mRenderTex);			
			
			mRenderTex = null;
		}
		
	}
}
