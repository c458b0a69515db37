/*
 * Shows the running score, counting up toward GameControl's score after a half-second delay. The
 * text turns orange once it reaches this level's stored highscore for the current difficulty.
 * ScorePopup spawns a floating "+score" text from a template.
 */
using UnityEngine;

public class HUDScore : MonoBehaviour
{
	private	const float				cGlobalDelay = 0.5f;
	
	private	float					mGlobalDelay;
	private float					mGlobalFade;
	
	private	int						mScore;
	private int						mHighscore;
	private int						mOldScore;
	
	private	Material 				mTextMat;
	private	TextMesh 				mTextMesh;
	
	private	GameObject				mScorePopupObj;
	
	private	GameHUD					mGameHUDScript;
	private GameControl				mGameControlScript;
	private GlobalData				mGlobalDataScript;
	
	//-------------------------------------------------------------------------------
    
    public void Start()
    {
		// INIT
		mGlobalDelay = cGlobalDelay;
		mGlobalFade = 0.0f;
		mScore = 0;
		// -1 never matches a real score, so the first Update always writes the text.
		mOldScore = -1;

		// GET
		mTextMat = renderer.material;
		mTextMesh = GetComponent("TextMesh") as TextMesh;
		
		mScorePopupObj = LAUX.FindGameObjectFullPath("/SourceObjects/ScorePopup");
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		
		// COMPUTE
		mHighscore = mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].levelData[mGlobalDataScript.aLevelID].highscore;
		
		// SET
		mTextMat.renderQueue = 3020;
    }
	
	//-------------------------------------------------------------------------------
	
	public void FixedUpdate()
	{
		// GLOBAL FADE
		if(mGlobalDelay <= 0.0f)
		{
			// FADE
			mGlobalFade = System.Math.Min(mGlobalFade + Time.fixedDeltaTime, 1.0f);
			
			// SMOOTHING
			int Delta = mGameControlScript.GetScore()-mScore;
			if(Delta > 10)
				mScore += Delta/9;
			else if(Delta > 0)
				mScore++;
		}
		else mGlobalDelay -= Time.fixedDeltaTime;
	}
	
	//-------------------------------------------------------------------------------
	
    public void Update()
    {
		// UPDATE COLOR
		float Alpha = mGlobalFade*mGameHUDScript.GetGlobalFade();
		Color Col;
		// Blue below the highscore, orange once it is equalled or beaten.
		if(mScore < mHighscore)
		{
			Col = new Color(0.5f, 0.8f, 1.0f, Alpha);
		}
		else
		{
			Col = new Color(1.0f, 0.8f, 0.5f, Alpha);
		}
		
		mTextMat.SetColor("_TintColor", Col);
		
		if(mScore != mOldScore)
		{
			// UPDATE TEXT
			mTextMesh.text = mScore.ToString("###,###,##0");
			mOldScore = mScore;
		}
	}
	
	//-------------------------------------------------------------------------------

    public void ScorePopup(int score, Vector3 pos)
    {
		GameObject Obj = Instantiate(mScorePopupObj, pos, Quaternion.identity) as GameObject;
		// The clone is activated explicitly, so the template itself can stay inactive.
		Obj.SetActive(true);
		TextMesh T = Obj.GetComponent("TextMesh") as TextMesh;
		T.text = "+" + score.ToString("###,###,##0");
	}
}
