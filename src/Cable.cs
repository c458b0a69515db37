/*
 * Energy cable that, while aHasEnergy is set, flickers its tint from seeded noise and now and then
 * spawns a spark effect with sound. GatherEnergy gives energy to a gatherer within range and
 * occasionally draws a lightning bolt between the two.
 */
using UnityEngine;

public class Cable : MonoBehaviour 
{
	const float cLightningSpawnCD = 0.35f;
	
	public int aEnergyID;
	public bool aHasEnergy = false;
	public int aSeed;
	public GameObject aCableObj = null;
	
	float mLightningSpawnCD;
	
	Vector3 mPos;
	Transform mTransform = null;
	Material mCableMat = null;
	GameObject mLightningObj = null;
	GameObject mSparkParticleObj = null;
	
	GameControl mGameControlScript = null;
	LAudioPool mAudioPool = null;
	LAudioPool.sClipID mCLIPID_cableSpark = new LAudioPool.sClipID();
	
	LNoise mNoise = new LNoise();
	
	public void Start()
	{
		mLightningSpawnCD = 0.0f;
		
		mPos = transform.position;
		mTransform = aCableObj.transform;
		mCableMat = aCableObj.renderer.material;
		
		mLightningObj = LAUX.FindGameObjectFullPath("/SourceObjects/LightningPlane");
		
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		mCLIPID_cableSpark.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_cableSpark");
	}
	
	public void Update()
	{
		float lFac = 0.0f;
		if(aHasEnergy)
		{
			// aSeed shifts the noise sample so cables flicker out of step with one another.
			lFac = mNoise.Interpolation(Time.time*77.7f+aSeed,LNoise.eInterpolation.kLinear)*2.0f - 0.5f;
			
			// A new spark is spawned only while the field holds no live spark object, and only
			// when the seeded random value tops 0.98.
			if((mSparkParticleObj == null) && (mNoise.RandomNumberNorm((int)(Time.time*1111.0f)+aSeed) > 0.98f))
			{
				mSparkParticleObj = Instantiate(mGameControlScript.aEnergySparksPT,mTransform.position,Quaternion.identity) as GameObject;
				
				// audio
				mAudioPool.Play(mCLIPID_cableSpark,mPos);
			}
		}
		
		// Without energy lFac stays 0, so the tint is black.
		mCableMat.SetColor("_Tint",new Color(0.5f*lFac,0.8f*lFac,1.0f*lFac));
	}
	
	public float GatherEnergy(Vector3 refPoint,float gatherRadius)
	{
		Vector3 v = mTransform.position - refPoint;
		if(aHasEnergy && (v.magnitude <= gatherRadius))
		{
			if((mLightningSpawnCD <= 0.0f) && (mNoise.RandomNumberNorm((int)(Time.time*2345.0f)+aSeed) > 0.96f))
			{
				mLightningSpawnCD = cLightningSpawnCD;
				
				refPoint.x += mNoise.RandomNumber((int)(Time.time*123.1f)+aSeed)*0.4f;
				refPoint.y += mNoise.RandomNumber((int)(Time.time*167.3f)+aSeed)*0.15f;
				
				Vector3 newRefPoint = mTransform.position;
				newRefPoint.x += mNoise.RandomNumber((int)(Time.time*143.1f)+aSeed)*0.6f;
				newRefPoint.y += mNoise.RandomNumber((int)(Time.time*187.3f)+aSeed)*0.1f;
				
				v = newRefPoint - refPoint;
				// Turns the plane's x axis along the bolt and, below, scales it by 0.4 of the bolt
				// length; for example, 5 units gives a scale of 2.
				GameObject lTemp = Instantiate(mLightningObj,refPoint,Quaternion.FromToRotation(Vector3.right,v)) as GameObject;
				lTemp.SetActive(true);
				
				(lTemp.GetComponent("Lightning") as Lightning).SetColor(new Color(0.3f,0.7f,1.0f,1.0f));
				float lScaleFac = v.magnitude*0.4f;
				lTemp.transform.localScale = new Vector3(lScaleFac,lScaleFac,lScaleFac);
			}
			
			// The cooldown counts down only on in-range calls, by one fixed step each.
			mLightningSpawnCD = System.Math.Max(mLightningSpawnCD - Time.fixedDeltaTime,0.0f);
			
			// This amount is returned for every call in range, whether or not a bolt spawned.
			return 0.3f;
		}
		
		return 0;
	}
}
