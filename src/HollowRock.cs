/*
 * A destructible rock with hidden, found and open states. Other scripts pass a point and radius to
 * CheckPing and CheckShield. CheckPing turns a hidden rock into a found one and places a HUD
 * marker above it. CheckShield opens a hidden or found rock, spawns smoke, removes the marker,
 * reveals the content, vibrates, plays a sound and counts the rock for the current difficulty.
 * Update switches between cap and hollow geometry from aState every frame. Gizmos mark the rock in
 * the editor.
 */
using UnityEngine;

public class HollowRock : MonoBehaviour
{
	public enum eState
	{
		kHidden,
		kFound,
		kOpen
	}
	
	public enum eContent
	{
		kEmpty,
		kFossil,
		kKoronite,
		kArtifact,
		kLimpetMine,
		kRelic
	}
	
	public bool aGlobalEnable;
	/// <summary>
	/// Chooses the gizmo color: 0 through 4 have their own colors, and any other value draws white.
	/// </summary>
	public int aGroupID = -1; // -1 for none
	public eState aState;
	public GameObject aContentObj;

	/// <summary>
	/// HUD marker handle that stays -1 until CheckPing creates a marker. CheckShield destroys the
	/// marker only when the handle is not -1.
	/// </summary>
	private int mMarkerID;
	private Vector3 mPos;
	private Transform mTransform;
	private GameObject mCapObj;
	private GameObject mHollowObj;
	private GlobalData mGlobalDataScript;
	private HUDMarker mHUDMarkerScript;
	private GameControl mGameControlScript;
	private LevelBuilder mLevelBuilderScript;
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_hollowRock = new LAudioPool.sClipID();
	
	public void Start()
	{
		mMarkerID = -1;
		mPos = transform.position;
		mTransform = transform;
		// The last character of the object's name picks the child pair. A name ending in "2" looks
		// up HollowRockGeo2 and HollowRockGeo2Cap. If either child is missing, Find returns null
		// and .gameObject throws.
		string suffix = gameObject.name.Substring(gameObject.name.Length - 1);
		mCapObj = mTransform.Find("HollowRockGeo" + suffix + "Cap").gameObject;
		mHollowObj = mTransform.Find("HollowRockGeo" + suffix).gameObject;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mHUDMarkerScript = GameObject.Find("GameControl").GetComponent("HUDMarker") as HUDMarker;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mLevelBuilderScript = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_hollowRock.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_hollowRock");
		
		mCapObj.SetActive(true);
		mHollowObj.SetActive(false);
	}
	
	public void Update()
	{
		// Geometry is re-derived from aState every frame, so changing aState by any means also
		// swaps the visible mesh.
		if(aState == eState.kOpen)
		{
			mCapObj.SetActive(false);
			mHollowObj.SetActive(true);
		}
		else
		{
			mCapObj.SetActive(true);
			mHollowObj.SetActive(false);
		}
	}
	
	public void CheckPing(Vector3 refPoint, float radius)
	{
		// Only hidden rocks react, so a rock gets at most one marker.
		if(aState == eState.kHidden)
		{
			if((refPoint - mTransform.position).magnitude < radius)
			{
				// The marker sits 0.3 units along the rock's local up axis.
				mMarkerID = mHUDMarkerScript.Create(mTransform.position + mTransform.rotation * new Vector3(0.0f, 0.3f, 0.0f));
				aState = eState.kFound;
			}
		}
	}
	
	public void CheckShield(Vector3 refPoint, float radius)
	{
		// A hidden rock can be opened without a ping, and then no marker exists to remove. Once
		// the state is kOpen, later calls do nothing, so effects, sound and the stat run once per
		// rock.
		if(aState == eState.kFound || aState == eState.kHidden)
		{
			if((refPoint - mTransform.position).magnitude < radius)
			{
				aState = eState.kOpen;
				
				// smoke PFX
				GameObject goodPT = Instantiate(mGameControlScript.aHollowRockSmokePT, 
												mTransform.position + mTransform.rotation * new Vector3(0.0f, 0.4f, -1.0f), 
												mTransform.rotation) as GameObject;
				// The smoke is tinted with the level's light sample at the rock's position.
				goodPT.renderer.material.SetColor("_TintColor", mLevelBuilderScript.GetLightSample(transform.position));
				
				// display content
				mCapObj.SetActive(false);
				mHollowObj.SetActive(true);
				if(mMarkerID != -1)
					mHUDMarkerScript.Destroy(mMarkerID);
				// Content is optional; when it is assigned, its whole hierarchy is activated.
				if(aContentObj != null)
					aContentObj.SetActiveRecursively(true);
				LVibrate.VibrateSequence(Defines.vibrateHollowRock);
				
				// sound
				mAudioPool.Play(mCLIPID_hollowRock, mPos);
				
				// stats
				mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statHollowRocksDestroyed ++;
			}
		}
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = GetGizmoColor();
		Gizmos.matrix = transform.localToWorldMatrix;
		
		// Drawn 2 units behind the local origin, since the matrix above puts the sphere in the
		// rock's space. The selected version is twice as large.
		Gizmos.DrawSphere(new Vector3(0.0f, 0, -2), 0.15f);
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = GetGizmoColor();
		Gizmos.matrix = transform.localToWorldMatrix;
		
		Gizmos.DrawSphere(new Vector3(0.0f, 0, -2), 0.3f);
	}
	
	private Color GetGizmoColor()
	{
		switch(aGroupID)
		{
		case 0:
			return new Color(1, 0, 0);
		case 1:
			return new Color(1, 1, 0);
		case 2:
			return new Color(1, 0, 1);
		case 3:
			return new Color(0, 1, 0);
		case 4:
			return new Color(0, 1, 1);
		default:
			return new Color(1, 1, 1);
		}
	}
}
