/*
 * Drives the HUD energy readout. After a half-second start delay, FixedUpdate eases a displayed
 * energy value toward ShipControl's current energy and fades the readout in over one second. It
 * also kicks the scale up to 1.2 whenever energy fell since the previous step. Update applies that
 * scale, picks a colour band from the eased value and writes the number, with alpha equal to this
 * component's fade times GameHUD's global fade.
 */
using UnityEngine;

public class HUDEnergy : MonoBehaviour
{
	private	const float				cGlobalDelay = 0.5f;
	
	private	float					mGlobalDelay;
	private float					mGlobalFade;
	
	private	float					mEnergy;
	private float					mOldEnergy;
	private float					mGlobalScale;
	
	private	Transform 				mEnergyGroupTrs;
	private	Material 				mCircleMat;
	private	Material 				mEnergyTextMat;
	private	TextMesh 				mTextMesh;
	
	private	GameHUD					mGameHUDScript;
    private ShipControl             mShipControlScript;
	
	//-------------------------------------------------------------------------------
    
    public void Start()
    {
		// INIT
		mGlobalDelay = cGlobalDelay;
		mGlobalFade = 0.0f;
		mEnergy = 0;
		mOldEnergy = 0;
		mGlobalScale = 1.0f;

		// GET
		mEnergyGroupTrs = GameObject.Find("EnergyGrp").transform;
		// renderer.material returns a per-renderer instance, so the tints and render queues set
		// here affect only these HUD objects.
		mCircleMat = GameObject.Find("EnergyCirclePlane").renderer.material;
		mEnergyTextMat = GameObject.Find("EnergyText").renderer.material;
		mTextMesh = GameObject.Find("EnergyText").GetComponent("TextMesh") as TextMesh;
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
        mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		
		// SET
		mCircleMat.renderQueue = 3020;
		mEnergyTextMat.renderQueue = 3020;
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
			mEnergy -= (mEnergy-mShipControlScript.GetEnergy())*0.05f;
			
			if(mOldEnergy > mShipControlScript.GetEnergy())
				mGlobalScale = 1.2f;
			mOldEnergy = mShipControlScript.GetEnergy();
			
			// Decays the drop pulse by 3% of its excess per step, e.g. 1.2 becomes 1.194.
			mGlobalScale -= (mGlobalScale-1.0f)*0.03f;
		}
		else mGlobalDelay -= Time.fixedDeltaTime;
	}
	
	//-------------------------------------------------------------------------------
	
    public void Update()
    {
		// ANIM
		mEnergyGroupTrs.localScale = new Vector3(mGlobalScale, mGlobalScale, 1.0f);
		
		// UPDATE COLOR
		Color Col;
		float Lerp;
		if(mEnergy >= 40.0f)
		{
			// Maps 40..100 onto 0.1..1.0 between orange-yellow and green, e.g. 70 gives
			// 30/60*0.9+0.1 = 0.55.
			Lerp = (mEnergy-40.0f)/60.0f*0.9f+0.1f;
			Col = Color.Lerp(new Color(1.0f, 0.8f, 0.2f, 1.0f), new Color(0.0f, 1.0f, 0.1f, 1.0f), Lerp);
		}
		else if(mEnergy >= 15.0f)
		{
			Lerp = (mEnergy-15.0f)/25.0f*0.9f+0.1f;
			Col = Color.Lerp(new Color(1.0f, 0.1f, 0.0f, 1.0f), new Color(1.0f, 0.8f, 0.2f, 1.0f), Lerp);
		}
		else
		{
			// Below 15 the colour flashes between red and yellow on a sine instead of following
			// the value.
			Lerp = Mathf.Sin(Time.time*10.0f)*0.5f+0.5f;
			Col = Color.Lerp(new Color(1.0f, 0.0f, 0.0f, 1.0f), new Color(1.0f, 1.0f, 0.0f, 1.0f), Lerp);
		}
		Col.a = mGlobalFade*mGameHUDScript.GetGlobalFade();
		
		mCircleMat.SetColor("_Tint", Col);
		mEnergyTextMat.SetColor("_TintColor", Col);
		
		// TEXT
		mTextMesh.text = System.Math.Max(mEnergy, 0.0f).ToString("000");
	}
}
