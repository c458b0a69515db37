/*
 * Drives one HUD gauge for a ship resource. Each physics step after an initial delay, FixedUpdate
 * reads the current amount and maximum from ShipControl, chosen by aTankType. It also fades the
 * gauge in, ramps a pulse while the amount rises and plays beeps. Update redraws only when
 * FixedUpdate has set mRequiresUpdate, then clears it. It writes per-vertex alphas into a fill
 * mesh of 12 segments with 4 vertices each, and tints the circle mesh with the pulse.
 */
using UnityEngine;
using System;

public class HUDTank : MonoBehaviour
{
	/// <summary>
	/// Seconds after Start before amounts are read and the fade-in begins. It is copied into
	/// mGlobalDelay, so the countdown leaves this value untouched.
	/// </summary>
	public float aGlobalDelay = 4.0f;
	public eTankType aTankType;
	public Color aColor = new Color(1,1,1,1);
	public GameObject aFillMesh;
	public GameObject aCircleMesh;
	
	private float mGlobalDelay;
	private float mGlobalFade;
	private int mAmountMax;
	private int mAmount;
	private int mOldAmount;
	private float mLoadFactor;
	private float mLoadTime;
	/// <summary>
	/// Dirty flag shared by both update methods, so vertex colors are rebuilt only after fade,
	/// amount or pulse changed.
	/// </summary>
	private bool mRequiresUpdate;
	/// <summary>
	/// One color per vertex, indexed j + i * 4. Its length of 48 must equal the fill mesh's vertex
	/// count for the mesh.colors assignment.
	/// </summary>
	private Color[] mVertexColors;
	private Material mHUDCircleMat;
	private Mesh mMesh;
	private GameHUD mGameHUDScript;
	private ShipControl mShipControlScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_beep2 = new LAudioPool.sClipID();
	private LAudioPool.sClipID mCLIPID_beep3 = new LAudioPool.sClipID();

	public enum eTankType
	{
		kCrystaliteRed,
		kCrystaliteYellow,
		kCrystaliteBlue,
		kKoronite
	}
	
	public void Start()
	{
		mGlobalDelay = aGlobalDelay;
		mGlobalFade = 0.0f;
		mAmount = 0;
		mOldAmount = 0;
		mLoadFactor = 0.0f;
		mLoadTime = 0.0f;
		mRequiresUpdate = true;

		mVertexColors = new Color[12 * 4];
		mHUDCircleMat = aCircleMesh.renderer.material;
		mMesh = aFillMesh.GetComponent<MeshFilter>().mesh;
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_beep2.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_beep2");
		mCLIPID_beep3.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_beep3");
	}
	
	public void FixedUpdate()
	{
		if(mGlobalDelay <= 0.0f)
		{
			// Forces redraws while the fade climbs from 0 to 1 over one second of fixed time.
			// After that, only amount changes and the pulse flag redraws.
			if(mGlobalFade < 1.0f)
				mRequiresUpdate = true;
			mGlobalFade = Math.Min(mGlobalFade + Time.fixedDeltaTime, 1.0f);
			
			switch(aTankType)
			{
			case eTankType.kCrystaliteRed:
				mAmount = mShipControlScript.GetCrystalRed(out mAmountMax);
				break;
			case eTankType.kCrystaliteYellow:
				mAmount = mShipControlScript.GetCrystalYellow(out mAmountMax);
				break;
			case eTankType.kCrystaliteBlue:
				mAmount = mShipControlScript.GetCrystalBlue(out mAmountMax);
				break;
			case eTankType.kKoronite:
				mAmount = mShipControlScript.GetKoronite(out mAmountMax);
				break;
			}
			
			// A rising amount ramps mLoadFactor up at 3 per second, full after about 0.33 s, and
			// advances mLoadTime for the pulse phase. Any step without a rise ramps it back down.
			if(mOldAmount < mAmount)
			{
				mLoadFactor = Math.Min(mLoadFactor + Time.fixedDeltaTime * 3.0f, 1.0f);
				mLoadTime += Time.fixedDeltaTime;
				
				// Splits the gauge into six zones. With max 600, posStep is 100, so going from 190
				// to 210 crosses into zone 2 and plays beep3. Reaching exactly 600 plays beep2
				// instead.
				float posStep = (float)mAmountMax / 6.0f;
				if(mAmount == mAmountMax)
					mAudioPool.Play(mCLIPID_beep2);
				else if((int)((float)mOldAmount / posStep) < (int)((float)mAmount / posStep))
					mAudioPool.Play(mCLIPID_beep3);
			}
			else
			{
				mLoadFactor = Math.Max(mLoadFactor - Time.fixedDeltaTime * 3.0f, 0.0f);
			}
			
			if(mAmount != mOldAmount || mLoadFactor > 0.0f)
				mRequiresUpdate = true;
			// Stored only after the comparisons above, so the rise test and zone crossing use the
			// previous step's value.
			mOldAmount = mAmount;
		}
		else
		{
			mGlobalDelay -= Time.fixedDeltaTime;
		}
	}
	
	public void Update()
	{
		if(mRequiresUpdate)
		{
			float globalFade = mGlobalFade * mGameHUDScript.GetGlobalFade();
			
			// compute load effect color
			if(mLoadFactor > 0.0f)
			{
				aCircleMesh.SetActive(true);
				
				Color loadColor = aColor;
				// The phase advances 4 units per second and only its fraction is used, giving four
				// saw-tooth flashes per second. For example, mLoadTime 0.3 gives time 1.2,
				// fraction 0.2 and an alpha factor of 0.8.
				float time = (mLoadTime * 4.0f) % 6.0f;
				loadColor.a = mLoadFactor * (1.0f - (time - (int)time)) * globalFade;
				mHUDCircleMat.SetColor("_Tint", loadColor);
			}
			else
			{
				aCircleMesh.SetActive(false);
			}
			
			float amountPos = (float)mAmount / (float)mAmountMax;
			Color color = aColor;
			for(int i = 0; i < 12; i ++)
			{
				// How far the fill reaches into segment i. At half full, amountPos * 12 is 6, so
				// segments 0 to 5 get full alpha and segment 6 gets the 0.2 floor. A factor of 0.5
				// gives globalFade * 0.4 + 0.2.
				float segmentFactor = amountPos * 12.0f - (float)i;
				if(segmentFactor >= 1.0f)
					color.a = globalFade;
				else if(segmentFactor > 0.0f)
					color.a = globalFade * segmentFactor * 0.8f + 0.2f;
				else
					color.a = globalFade * 0.2f;
				
				for(int j = 0; j < 4; j ++)
					mVertexColors[j + i * 4] = color;
			}
			
			mMesh.colors = mVertexColors;
			// Cleared only after the colors are written.
			mRequiresUpdate = false;
		}
	}
}
