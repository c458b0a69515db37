/*
 * Runs the title screen: it fades the title image in, shows the version and a pulsing prompt, then
 * on input or after a 20-second timeout fades out, saves global data and loads the next scene.
 * OnGUI draws with mScreenFade as alpha and switches mFadeMode to fade-out. FixedUpdate advances
 * the fade and loads DifficultySelection, or MainMenu once an initial difficulty was chosen, a
 * single time after the fade reaches zero.
 */
using UnityEngine;

public class TitleHUD : MonoBehaviour {
	public GUISkin aMenuSkin;
	public Texture aTexBackground;
	private LNoise mNoise = new LNoise();
	
	/// <summary>
	/// Seconds before the screen continues without input.
	/// </summary>
	const float cCountdown = 20f;
	float mScreenFade;
	enum eFadeMode{
		kNone,
		kFadeIn,
		kFadeOut
	}
	eFadeMode mFadeMode;
	float mCountdown;
	/// <summary>
	/// Keeps the scene load and save from repeating while the fade stays at zero.
	/// </summary>
	bool mLoadTriggered;
	
	GameObject mAudioListenerObj;
	GUIStyle mGUIStyleTextBigCenter;
	GUIStyle mGUIStyleTextTinyRightCenter;
	
	GlobalData mGlobalDataScript;
	MenuSFXControl mSFXControlScript;
	MenuMusicControl mMusicControlScript;
	
	public void Start () {
		mScreenFade = 0f;
		mFadeMode = eFadeMode.kFadeIn;
		mCountdown = cCountdown;
		mLoadTriggered = false;
		
		mGUIStyleTextBigCenter = aMenuSkin.FindStyle("textBigCenter");
		mGUIStyleTextTinyRightCenter = aMenuSkin.FindStyle("textTinyRightCenter");
		
		// Requires a scene object named GlobalData carrying all three components.
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;
		mMusicControlScript.PlayMainTune();
		
		AudioListener.volume = mGlobalDataScript.aMasterVolume;
		
		// Both cheat flags are cleared every time the title screen opens.
		mGlobalDataScript.aCheatGodMode = false;
		mGlobalDataScript.aCheatHUD = false;
	}
	
	public void FixedUpdate () {		
		if(mFadeMode == eFadeMode.kFadeIn){
			// Rises 2 per second, so a full fade-in takes 0.5 seconds.
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2, 1f);
		}
		else{
			if(mFadeMode == eFadeMode.kFadeOut){
				// An exact zero comparison works because Max below clamps to 0; the load fires on
				// the step after the fade reaches zero.
				if(mScreenFade == 0f && !mLoadTriggered){
					mLoadTriggered = true;
					
					mGlobalDataScript.SaveData();
					
					if(!mGlobalDataScript.aInitialDifficultyChosen){
						Application.LoadLevel("DifficultySelection");
					}
					else{
						Application.LoadLevel("MainMenu");
					}
				}
				
				mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2, 0f);
			}
		}
		
		// Keeps counting during fades; once below zero OnGUI starts the fade-out.
		mCountdown -= Time.fixedDeltaTime;
	}
	
	public void OnGUI () {
		GUI.skin = aMenuSkin;
		
		Color guiColor = Color.white;
		guiColor.a = mScreenFade;
		GUI.color = guiColor;
		
		// Title:
		float guiScale = (1.1f + mNoise.Interpolation(Time.time * 33.3f, LNoise.eInterpolation.kSmooth) * 0.002f);
		GUIUtility.ScaleAroundPivot(new Vector2(guiScale, guiScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		// The image is drawn as a Screen.width square shifted up by half the excess, e.g. on
		// 800x480 it spans y -160 to 640, centred on the screen.
		GUI.DrawTexture(new Rect(0f, -(Screen.width - Screen.height) * 0.5f, Screen.width, Screen.width), aTexBackground);
		
		// Reset gui matrix
		GUI.matrix = Matrix4x4.identity;
		
		GUI.color = new Color(1f, 1f, 1f, mScreenFade * 0.5f);
		GUI.Box(new Rect(Screen.width - 105, Screen.height - 20, 100, cCountdown), "V" + Defines.version, mGUIStyleTextTinyRightCenter);
		
		guiScale = LAUX.GetHUDScale(480);
		GUIUtility.ScaleAroundPivot(new Vector2(guiScale, guiScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		
		// Alpha pulses between 0 and the fade level with a period of about 1.57 seconds.
		GUI.color = new Color(1f, 1f, 1f, mScreenFade * (Mathf.Sin(Time.time * 4) * 0.5f + 0.5f));
		GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height / 2 + 150, 300, 30), "CLICK TO CONTINUE", mGUIStyleTextBigCenter);
		
		if(Input.touchCount > 0 || Input.GetMouseButton(0) || mCountdown < 0 || LController.AnyButtonDown() || LController.mButtonStart.KeyDown()){
			// Switching only once makes the click sound play a single time despite repeated OnGUI
			// calls.
			if(mFadeMode != eFadeMode.kFadeOut){
				mFadeMode = eFadeMode.kFadeOut;
				mSFXControlScript.PlayClickButton();
			}
		}
	}
}
