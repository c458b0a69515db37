using UnityEngine;

/// <summary>
/// Credits: the scene's camera shows the credits' pictures while the credits tune plays; this
/// fades them in from black, and a touch, a pad button or Escape fades out to the main menu.
/// </summary>
public class CreditsHUD : MonoBehaviour {
	public GUISkin aMenuSkin;
	public Texture aTexBlack;

	float mScreenFade;
	enum eFadeMode{
		kNone,
		kFadeIn,
		kFadeOut
	}
	eFadeMode mFadeMode;
	bool mLoadTriggered;

	GlobalData mGlobalDataScript;
	MenuSFXControl mSFXControlScript;
	MenuMusicControl mMusicControlScript;

	public void Start () {
		mScreenFade = 0f;
		mFadeMode = eFadeMode.kFadeIn;
		mLoadTriggered = false;

		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mSFXControlScript = GameObject.Find("GlobalData").GetComponent("MenuSFXControl") as MenuSFXControl;
		mMusicControlScript = GameObject.Find("GlobalData").GetComponent("MenuMusicControl") as MenuMusicControl;

		// The main menu stopped its tune before loading this scene.
		mMusicControlScript.PlayCreditsTune();
		mSFXControlScript.PlayCreditsImpact();

		LController.SetReleaseLock();
	}

	public void FixedUpdate () {
		if(mFadeMode == eFadeMode.kFadeIn){
			mScreenFade = Mathf.Min(mScreenFade + Time.fixedDeltaTime * 2, 1f);
		}
		else{
			if(mFadeMode == eFadeMode.kFadeOut){
				// The visit is counted and saved once, on the first step at zero.
				if(mScreenFade == 0f && !mLoadTriggered){
					mLoadTriggered = true;

					mGlobalDataScript.aCreditsCalls++;
					mGlobalDataScript.SaveData();

					mMusicControlScript.StopCreditsTune();
					Application.LoadLevel("MainMenu");
				}

				mScreenFade = Mathf.Max(mScreenFade - Time.fixedDeltaTime * 2, 0f);
			}
		}

		AudioListener.volume = mGlobalDataScript.aMasterVolume;
	}

	public void OnGUI () {
		GUI.skin = aMenuSkin;

		// The black overlay hides the credits while fading.
		if(mScreenFade < 1f){
			GUI.color = new Color(0f, 0f, 0f, 1f - mScreenFade);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), aTexBlack);
		}

		// Input counts only once faded in, so the touch that opened the credits does not end them.
		if(Input.touchCount > 0 || Input.GetMouseButton(0) || Input.GetKeyDown(KeyCode.Escape) || LController.AnyButtonDown()){
			if(mScreenFade >= 1f && mFadeMode != eFadeMode.kFadeOut){
				mFadeMode = eFadeMode.kFadeOut;
				mSFXControlScript.PlayClickButton();
			}
		}
	}
}
