/*
 * Breakable rock that is destroyed either by a blast whose radius reaches it or once ship
 * collision damage has used up its 100 energy. Destruction spawns smoke pointing away from the hit
 * point, tinted by the level light sample. It also plays a sound, reveals any content object,
 * vibrates the device and counts the kill in the current difficulty's stats.
 */
using UnityEngine;

public class Bolder : MonoBehaviour 
{
	const float cEnergy = 100.0f; 
	
	public int aGroupID = -1;
	public GameObject aContentObj = null;
	
	Vector3 mPos;
	Transform mTransform;
	float mEnergy = cEnergy;
	
	GlobalData mGlobalDataScript = null;
	GameControl mGameControlScript = null;
	LevelBuilder mLevelBuilderScript = null;
	LAudioPool mAudioPool = null;
	LAudioPool.sClipID mCLIPID_hollowRock = new LAudioPool.sClipID();
	
	public void Start()
	{
		mPos = transform.position;
		mTransform = transform;
		
		mEnergy = cEnergy;
		
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mLevelBuilderScript = GameObject.Find("Level").GetComponent("LevelBuilder") as LevelBuilder;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_hollowRock.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_hollowRock");
	}
	
	public void CheckImpact(Vector3 refPoint,float radius)
	{
		if((mTransform.position-refPoint).magnitude < radius) 
		{
			DestroyBolder(refPoint);
		}
	}
	
	public void ShipCollision(Vector3 refPoint,float damage)
	{
		mEnergy -= damage;
		// Damage accumulates across calls: two hits of 60 leave 40 and then -20, destroying the
		// rock on the second hit.
		if(mEnergy <= 0) DestroyBolder(refPoint);
	}
	
	private void DestroyBolder(Vector3 refPoint)
	{	
		GameObject lTemp = Instantiate(mGameControlScript.aBolderSmokePT,mTransform.position,Quaternion.FromToRotation(Vector3.up,mTransform.position - refPoint)) as GameObject;
		lTemp.renderer.material.SetColor("_TintColor",mLevelBuilderScript.GetLightSample(transform.position));
		
		mAudioPool.Play(mCLIPID_hollowRock,mPos);
		
		if(aContentObj != null) aContentObj.SetActiveRecursively(true);
		
		LVibrate.VibrateSequence(Defines.vibrateBoulder,-1);
		
		// Destroy takes effect at the end of the frame, so the statistic below is still updated.
		Destroy(gameObject);
		
		mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statBoldersDestroyed++;
	}
}
