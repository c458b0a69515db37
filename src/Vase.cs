/*
 * Handles a breakable object that callers test with CheckImpact against a point and radius. On a
 * hit, it spawns smoke tinted by the level's light sample, plays one of two break sounds,
 * activates optional content, destroys itself and adds to the vases-destroyed count for the
 * current difficulty.
 */
using UnityEngine;

public class Vase : MonoBehaviour
{
	public int aGroupID = -1;	
	public GameObject aContentObj;	// Object active after broken
	
	// Private
	private	Vector3 mCompressedPos; 
	
	// Script/Objects
	private	Transform mTransform;	
	private	GlobalData mGlobalDataScript;
	private	GameControl mGameControlScript;
	private	LevelBuilder mLevelBuilderScript;
	private	LAudioPool mAudioPool; 
	
	// Audio Clips/Instances
	LAudioPool.sClipID mCLIPID_vase1 = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_vase2 = new LAudioPool.sClipID();
		
	// ---------------------------------------------
	// Start
	// ---------------------------------------------	
	public void Start()
	{
		// Init members
		mCompressedPos = this.transform.position;
		// Distance tests use this copy with z cut to a tenth, so depth counts little: a vase at z
		// 20 is tested as if at z 2.
		mCompressedPos.z *= 0.1f;
		
		// Init script/object references
		mTransform = this.transform;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mLevelBuilderScript = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		
		// Initialise clip ids
		mCLIPID_vase1.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_vase1");
		mCLIPID_vase2.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_vase2");		
	}
	
	// ---------------------------------------------
	// Check impact
	// ---------------------------------------------	
	public void CheckImpact(Vector3 refPoint, float radius)
	{	
		// Meassure disatnce to reference point
		if ((mCompressedPos - refPoint).magnitude < radius)	
		{
			// The smoke points away from the impact point, along the direction from the reference
			// point to the vase.
			GameObject vaseSmoke = Instantiate(mGameControlScript.aVaseSmokePT, mTransform.position, Quaternion.FromToRotation(Vector3.up, mTransform.position - refPoint)) as GameObject;
			vaseSmoke.renderer.material.SetColor("_TintColor", mLevelBuilderScript.GetLightSample(this.transform.position));
			
			// Random.value splits roughly evenly between the two break sounds.
			if (Random.value > 0.5f)
			{
				mAudioPool.Play(mCLIPID_vase1, mCompressedPos);
			}
			else
			{
				mAudioPool.Play(mCLIPID_vase2, mCompressedPos);
			}
			
			// Activate content object
			if (aContentObj != null)
			{
				aContentObj.SetActiveRecursively(true);
			}
			
			// Destroy takes effect at the end of the frame, so the statistic update below still
			// runs.
			Destroy(this.gameObject);
			
			// Increase statsistic scores
			mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statVasesDestroyed++;
		}		
	}	
}
