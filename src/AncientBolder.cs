using UnityEngine;

/// <summary>
/// Boulder that breaks when an impact lands within a radius, taking its linked boulders with it.
/// </summary>
public class AncientBolder : MonoBehaviour 
{
	[System.Serializable]
	public class sAncientBolder
	{
		public AncientBolder ancientBolder;
	}
	public sAncientBolder[] aLink;
	
	private LAudioPool.sClipID mCLIPID_hollowRock	=	new LAudioPool.sClipID();	
	private Transform mTransform;
	private Vector3 mPos;
	private GlobalData	mGlobalDataScript;
	private GameControl mGameControlScript;
	private LevelBuilder	mLevelBuilderScript;
	private LAudioPool	mAudioPool;
	private bool mBroken;
	
	// Startup
	public void Start()
	{
		mTransform	=	transform;
		mPos	=	transform.position;
		
		mGlobalDataScript	=	GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mGameControlScript	=	GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mLevelBuilderScript	=	GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
		mAudioPool	=	GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;	
		mCLIPID_hollowRock.clipID	=	mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_hollowRock");
	}

	
	// Check for impact
	public void CheckImpact(Vector3 refPoint, float radius)
	{
		// Links are checked with a huge radius so they always break; a link that points back here
		// is skipped, since this object is marked broken before its links are checked.
		if(!mBroken && (mTransform.position - refPoint).magnitude < radius)
		{
			mBroken = true;
			// Blow up linked rocks
			foreach(sAncientBolder i in aLink)
			{
				if(i.ancientBolder != null)
					i.ancientBolder.CheckImpact(refPoint, 100000);
			}
			
			// Blow me up
			GameObject bss = Instantiate(mGameControlScript.aAncientBolderSmokePT, mTransform.position, mTransform.rotation) as GameObject;
			bss.renderer.material.SetColor("_TintColor",
				mLevelBuilderScript.GetLightSample(transform.position)
			);
			
			mAudioPool.Play(mCLIPID_hollowRock, mPos);
			LVibrate.VibrateSequence(Defines.vibrateAncientBoulder, -1);

			// Destroy takes effect at the end of the frame, so the statistic below still runs.
			Destroy(gameObject);
			
			mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statAncientBoldersDestroyed++;
		}
	}
}
