/*
 * Pushes the ship along a fixed direction while it is within a unit sphere in this object's local
 * space, fading the push near the sphere's edge. A looping wind sound gets the same fade factor.
 * Update scrolls the wind plane texture, and the gizmos draw the sphere.
 */
using UnityEngine;

public class WindRegion : MonoBehaviour 
{	
	public float aForce = 0.5f;
	public Vector3 aDirection = new Vector3(0, -1, 0);
	public float aFalloffRange = 0.4f;
	public Vector2 aTextureSpeed = new Vector2(0.50f, 0.10f);
	
	private Vector3 mForceDirection;
	private Transform mTransform;
	
	private Material mWindPlaneMat;
	private ShipControl mShipControlScript;
	
	private LAudioPool mAudioPool;
	private LAudioPool.sClipID mCLIPID_windRegion = new LAudioPool.sClipID();
	
    //--------------------------------------------------------------

	public void Start() 
	{
		// Direction is fixed from the rotation at Start, so later rotation of the region does not
		// change the push.
		mForceDirection = transform.rotation*aDirection;
		
		mTransform = transform;
		
		mWindPlaneMat = transform.FindChild("WindPlane").renderer.material;
		
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		
		mCLIPID_windRegion.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_windRegion");
	}
	//-----------------------------------------------------------------
	
	public void FixedUpdate() 
	{
		// Distance is measured in local space, so a scaled transform stretches the unit sphere
		// into an ellipsoid in world space.
		float dist = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude;
		float invdist = 1.0f - dist;
	
		// if close enough
		if (dist <= 1.0f) 
		{
			
			float factor = 1.0f;
			if (invdist < aFalloffRange) 
			{
				// Example: with falloff 0.4 and dist 0.9, invdist is 0.1 and factor is 0.25. Any
				// dist up to 0.6 gets the full factor 1, and dist 1 gives 0.
				factor = invdist/aFalloffRange;
			}
			
			mShipControlScript.ApplyExternalForce(mForceDirection*aForce*factor*0.003f);
			
			mCLIPID_windRegion.clipPlayID = mAudioPool.Play(mCLIPID_windRegion, factor);
		}
		else 
		{
			// Stops by the last stored play ID on every step the ship is outside.
			mAudioPool.StopByClipPlayID(mCLIPID_windRegion.clipPlayID);
		}
	}
	//-----------------------------------------------------------------
	
	public void Update() 
	{
		mWindPlaneMat.SetTextureOffset("_EmitTex", new Vector2(Mathf.Repeat(Time.time*aTextureSpeed.x, 1.0f), Mathf.Repeat(Time.time*aTextureSpeed.y, 1.0f)));
	}
	//------------------------------------------------------------------
	
	public void OnDrawGizmos() 
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0, 0, 0), 1);
	}
	//------------------------------------------------------------------
	
	public void OnDrawGizmosSelected() 
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0, 0, 0), 1);
	}
}
