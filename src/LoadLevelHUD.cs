/*
 * Shows a loading screen that fades in a background, a title and a level hint, then saves and
 * loads the next level. Start resets the fade and looks up the shared GlobalData object's
 * components, which Start must do before FixedUpdate and OnGUI use them. FixedUpdate raises the
 * shared fade value, and OnGUI draws every element with that same value, so the hint and images
 * brighten together.
 */
using UnityEngine;

public class LoadLevelHUD : MonoBehaviour 
{	
	enum eFadeMode { kNone, kFadeIn };
	
	
	public GUISkin 	aMenuSkin;
	public Texture 	aTexBackground;
	public Texture  aTexButtonSheet;
	
	
	float 		 			  mScreenFade 			 = 0.0f;	
	eFadeMode	 			  mFadeMode   			 = eFadeMode.kNone;
	
	
	LGUITexture				  mGUIBackground;
	LGUITexture				  mGUITitle;
	GUIStyle				  mGUIStyleTextBigCenter;
	
	
	GlobalData 				  mGlobalDataScript		 ;
	MenuSFXControl 			  mSFXControlScript		 ;
	MenuMusicControl		  mMusicControlScript	 ;
	
		
	// START -----------------------------------------------------------------
	public void Start()
	{
		// FixedUpdate does not run while timeScale is zero, so this reset keeps the fade and the
		// level load going.
		Time.timeScale = 1.0f;
		mScreenFade	   = 0.0f;
		mFadeMode	   = eFadeMode.kFadeIn;
		
		mGUIStyleTextBigCenter = aMenuSkin.FindStyle("textBigCenter");
		
		mGlobalDataScript 	 = GameObject.Find("GlobalData").GetComponent("GlobalData") 	   as GlobalData;	
		mSFXControlScript    = GameObject.Find("GlobalData").GetComponent("MenuSFXControl")    as MenuSFXControl;
		mMusicControlScript  = GameObject.Find("GlobalData").GetComponent("MenuMusicControl")  as MenuMusicControl;
	
		
		// The hint counter rises once per loading screen, so each visit picks the next hint in the
		// level's row.
		mGlobalDataScript.aHintID ++;
		
		
		mSFXControlScript.PlayTeleSeqInit();
    	
		AudioListener.volume = mGlobalDataScript.aMasterVolume;
		mGUIBackground = new LGUITexture(new Vector2(0.0f, 0.0f), new Vector2(1024.0f, 512.0f), aTexBackground);
		mGUITitle	   = new LGUITexture(new Vector2(0.0f, -200.0f), new Vector2(256.0f, 50.0f), aTexButtonSheet, Defines.guiTitleTeleportationCrd);
	}
	
	
	
	// FIXED UPDATE -----------------------------------------------------------
	public void FixedUpdate()
	{
		if(mFadeMode == eFadeMode.kFadeIn)
		{
			// The fade rises by 2 per second and reaches 1 after about half a second; Min clamps
			// it so the exact equality check below can succeed.
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2, 1.0f);
		
			
			if(mScreenFade == 1.0f)
			{
				mGlobalDataScript.SaveData();
				// Level scenes are named from one: aLevelID 0 loads "Level1".
				Application.LoadLevel("Level" + (mGlobalDataScript.aLevelID + 1));
			}
		}
	}
	
	
	
	// ON GUI -------------------------------------------------------------------
	public void OnGUI()
    {
		GUI.skin   = aMenuSkin;
		GUI.matrix = Matrix4x4.identity;
		
		
		float pHUDScale = LAUX.GetHUDScale(480);
		// Scales the GUI about the screen centre from a 480 reference, so the fixed pixel
		// rectangles below stay centred.
		GUIUtility.ScaleAroundPivot(new Vector2(pHUDScale, pHUDScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
	
		
		mGUIBackground.SetGlobalFade(mScreenFade);
		mGUIBackground.Draw();
		
		
		mGUITitle.SetGlobalFade(mScreenFade);
		mGUITitle.Draw();
		
		
		GUI.color = new Color(1.0f, 1.0f, 1.0f, mScreenFade);
		// Picks a hint from the row for the current level, wrapping the counter by the row length:
		// with 3 columns, aHintID 7 gives column 1.
		int pHintStrID = Defines.hintAssignment[mGlobalDataScript.aLevelID, mGlobalDataScript.aHintID % Defines.hintAssignment.GetLength(1)];
		GUI.Label(new Rect(Screen.width / 2 - 320, Screen.height / 2 - 75, 640, 150), "");
		GUI.Box(new Rect(Screen.width / 2 - 310, Screen.height / 2 - 70, 620, 140), "Hint\n\n" + Defines.hint[pHintStrID], mGUIStyleTextBigCenter);
		GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 130, 200, 50), "Loading...", mGUIStyleTextBigCenter);
	}
}
