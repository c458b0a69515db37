using UnityEngine;

public class GameOverCam : MonoBehaviour
{
	// members
	//-------------
	private GlobalData		mGlobalDataScript		= null;
	private Camera 			mCam					= null;
	private Material		mMat					= null;
	private RenderTexture	mRenderTex				= null;
	private BloomAndLensFlares	mBloom				= null;
	private AntialiasingAsPostEffect	mAA			= null;
	private int				mScreenWidth			= 0;
	private int				mScreenHeight			= 0;
	
	#region UNITY	
	//--------------------------------------------------------------------------------------------
	// UNITY_START
	//--------------------------------------------------------------------------------------------	
	
	public void Start()
	{
		// scripts		
		mGlobalDataScript	= GameObject.Find("GlobalData").GetComponent("GlobalData")	 	as GlobalData;
		
		// shader for channel combine
		mCam	= GameObject.Find("Camera").camera;
		mBloom	= mCam.GetComponent("BloomAndLensFlares") 		as BloomAndLensFlares;
		mAA		= mCam.GetComponent("AntialiasingAsPostEffect") as AntialiasingAsPostEffect;
		
		#region SHADER
		// fragment
		string sfragment =													
		"Shader \"Hidden/BlitScreen\"{"+
			"\tProperties"+
			"\t{   "+
			"\t_EmitTex ( \"Emissive Texture\", 2D ) = \"white\" {}"+
			"\t}"+
			"\tSubShader"+
			"\t{   "+
			"\tPass   "+
			"\t{    "+
				"\t\tZTest Off       "+
				"\tLighting Off       "+
				"\tSetTexture [_EmitTex]       "+
				"\t{        "+
					"\t\tCombine texture       " + 
				"\t }    \t}"+
			"\t}"+
		"}";
		
		mMat = new Material(sfragment);
		#endregion
		
		// calc screen size
		int rank = 1; // 1 = full size
		// Setting rank to 2 would render at half resolution; 1 keeps full screen size.
		mScreenWidth	= Screen.width	/ rank;
		mScreenHeight	= Screen.height / rank;
		
		// disable unneeded (the pp-effects will be incorporated with the custom render call)
		mCam.enabled = false;
		mAA.enabled = false;
		mBloom.enabled = false;
		
	}	
	public void OnPreRender()
	{
		// get target texture
		mRenderTex = RenderTexture.GetTemporary(mScreenWidth,mScreenHeight,16);
		if (mRenderTex)
		{
			// backup active texture to restore this after Render() 
			// since camera.Render() changes this
			RenderTexture activeTexture = RenderTexture.active;
			
			// set active and render
			RenderTexture.active = mRenderTex;
			mCam.targetTexture = mRenderTex;
			mCam.Render();
			
			// apply & render postprocessing effects... 
			if (mGlobalDataScript.aPostBloom)
			{
				// Bloom is invoked by hand into a second temporary texture and copied back,
				// because the camera and its effect components are disabled in Start.
				RenderTexture bloomTex = RenderTexture.GetTemporary(mScreenWidth,mScreenHeight,16);
				mBloom.OnRenderImage(mRenderTex,bloomTex);	
				Graphics.Blit(bloomTex, mRenderTex);
				RenderTexture.ReleaseTemporary(bloomTex);
			}
			
			// reset active texture (last thing to do after Render call)
			RenderTexture.active = activeTexture;	
						
			// emissive	
			mMat.SetTexture("_EmitTex",mRenderTex);
			// The destination is null, so the image goes to the active target through the
			// BlitScreen material.
			Graphics.Blit(mRenderTex, null, mMat);
			
			// delete render texture
			if (mRenderTex)
			{
				// Temporary textures must be released every frame. Otherwise, a new one is
				// allocated on each OnPreRender.
				RenderTexture.ReleaseTemporary(mRenderTex);
			}
			mRenderTex = null;
		}

	}
	//--------------------------------------------------------------------------------------------
	// UNITY_END
	//--------------------------------------------------------------------------------------------	
	#endregion

}
