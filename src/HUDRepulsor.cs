/*
 * Shows shield power as a 13-segment bar by writing vertex colours into aRepulsorObj's mesh, four
 * vertices per segment. After a start delay, FixedUpdate eases a 0..1 amount toward Shield's
 * power, and Update lights segments from it.
 */
using UnityEngine;

public class HUDRepulsor : MonoBehaviour
{
	public	GameObject			aRepulsorObj = null;
	public	float				aGlobalDelay = 4.0f;

	private	float				mGlobalDelay;
	private float				mGlobalFade;
	
	private	float				mAmount;
	
	private	Mesh				mMesh;
	
	private	GameHUD				mGameHUDScript;
	private Shield              mShieldScript;
	
	//-------------------------------------------------------------------------------
    
    public void Start()
    {
		// INIT
		mGlobalDelay = aGlobalDelay;
		mGlobalFade = 0.0f;
		mAmount = 0;

		// GET
		mMesh = aRepulsorObj.GetComponent<MeshFilter>().mesh;
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
        mShieldScript = GameObject.Find("EnergyShield").GetComponent("Shield") as Shield;
    }
	
	//-------------------------------------------------------------------------------
	
	public void FixedUpdate()
	{
		// GLOBAL FADE
		if(mGlobalDelay <= 0.0f)
		{
			// FADE
			mGlobalFade = System.Math.Min(mGlobalFade + Time.fixedDeltaTime, 1.0f);
			
			float TargetAmount = mShieldScript.GetShieldPower();
			
			// SMOOTHING
			if(mAmount < TargetAmount) mAmount = Mathf.Min(mAmount + 0.1f, TargetAmount);
			if(mAmount > TargetAmount) mAmount = Mathf.Max(mAmount - 0.03f, TargetAmount);
			mAmount = Mathf.Clamp01(mAmount);
		}
		else mGlobalDelay -= Time.fixedDeltaTime;
	}
	
	//-------------------------------------------------------------------------------
	
    public void Update()
    {
		// INIT
		float GlobalAlpha = mGlobalFade*mGameHUDScript.GetGlobalFade();
		Color[] C = new Color[13*4];
		Color Col;

		// UPDATE COLOR
		float AnimScale = Mathf.Sin(Time.time*10.0f)*0.3f+0.7f;
		if(mAmount < 1.0f)
		{
			Col = Color.Lerp(new Color(0.5f, 0.1f, 1.0f, 1.0f), new Color(1.0f, 0.7f, 0.2f, 1.0f), mAmount);
		}
		else
		{
			// At full power the bar pulses orange instead of using the gradient.
			Col = new Color(1.0f*AnimScale, 0.7f*AnimScale, 0.2f*AnimScale, 1.0f);
		}
		
		for(int i=0; i<13; i++)
		{
			// Amount 0.5 gives 6.5 - i: segments 0-5 at half the global alpha, segment 6 at a
			// quarter, and the rest dim at a tenth.
			float Lerp = mAmount*13.0f-i;
			if(Lerp >= 1.0f)
			{
				Col.a = GlobalAlpha*0.5f;
			}
			else if(Lerp > 0.0f)
			{
				Col.a = GlobalAlpha*0.5f*Lerp;
			}
			else Col.a = GlobalAlpha*0.1f;
			
			for(int j=0; j<4; j++)
				C[j+i*4] = Col;
		}
		// The array length must equal the mesh's vertex count, so the mesh is expected to hold 52
		// vertices grouped by segment.
		mMesh.colors = C;
	}
}
