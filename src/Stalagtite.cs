/*
 * Gives a stalactite 100 energy that ship hits wear down. It is destroyed when the energy runs out
 * or when a radius passed to CheckImpact reaches it. Destruction spawns tinted smoke, plays a
 * sound, vibrates, removes the object and counts it in the current difficulty's stats.
 */
using UnityEngine;

public class Stalagtite : MonoBehaviour
{
    private const float cEnergy = 100.0f;
       
    private Transform mTransform;
    private float mEnergy;
    private Vector3 mPos;
    GlobalData mGlobalDataScript;
    GameControl mGameControlScript;
    LevelBuilder mLevelBuilderScript;
    LAudioPool mAudioPool;
    LAudioPool.sClipID mCLIPID_hollowRock = new LAudioPool.sClipID();
    
	// Use this for initialization
	public void Start () 
	{
        mTransform = this.transform;
        mEnergy = cEnergy;
        mPos = this.transform.position;

        mGlobalDataScript = (GlobalData)GameObject.Find("GlobalData").GetComponent("GlobalData");
        mGameControlScript = (GameControl)GameObject.Find("GameControl").GetComponent("GameControl");
        mLevelBuilderScript = (LevelBuilder)GameObject.Find("Level").GetComponent("LevelBuilder");
        mAudioPool = (LAudioPool)GameObject.Find("AudioControl").GetComponent("LAudioPool");
        mCLIPID_hollowRock.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_hollowRock");
	}

    public void CheckImpact(Vector3 refPoint, float radius)
    {
        if ((mTransform.position - refPoint).magnitude < radius)
            DestroyStalactite();
    }

    public void ShipCollision(float damage)
    {
        // For example, three hits of 40 leave 60, then 20, then -20, and the third hit destroys
        // it.
        mEnergy -= damage;
        
        if (mEnergy <= 0.0f)         
            DestroyStalactite();
    }

    private void DestroyStalactite()
    {        
        GameObject lSmokeObj =  (GameObject)Instantiate(mGameControlScript.aStalagtiteSmokePT, mTransform.position, mTransform.rotation);
        // The smoke takes the level light colour sampled at the stalactite, so it matches the
        // local lighting.
        lSmokeObj.renderer.material.SetColor("_TintColor", mLevelBuilderScript.GetLightSample(this.transform.position));
        this.mAudioPool.Play(this.mCLIPID_hollowRock, mPos);

        LVibrate.VibrateSequence(Defines.vibrateStalagtite, -1);
        Destroy(this.gameObject);
        // Destroy takes effect at the end of the frame, so this line still runs.
        mGlobalDataScript.aDifficultyData[(int)mGlobalDataScript.aDifficultyLevel].statStalactitesDestroyed++;
    }
}
