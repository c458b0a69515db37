/*
 * Spawns and animates pulsing world-space markers. Create clones the /SourceObjects/Marker
 * template at a position, plays a beep and returns an ID. Destroy(int) only flags that marker;
 * FixedUpdate then fades flagged markers out over two seconds and removes them, while fading the
 * others in. Update spins, scales and tints the two planes of every listed marker, including those
 * still fading out.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDMarker : MonoBehaviour
{
	private	const float				cFadeSpeed = 0.5f;
	
	/// <summary>
	/// Next marker ID; it only increases, so IDs are never reused.
	/// </summary>
	private int						mFreeID;
	private GameObject				mMarkerObj;
	private LAudioPool				mAudioPool;
	private LNoise					mNoise = new LNoise();
	
	private List<sMarker>			mMarkerArray = new List<sMarker>();
	
	private LAudioPool.sClipID		mCLIPID_beep1 = new LAudioPool.sClipID();
	
	//-------------------------------------------------------------------------------
	
	public class sMarker
	{
		public	GameObject			markerObj;
		
		public	Transform			markerGrpTrs;
		public	Transform			markerATrs;
		public	Transform			markerBTrs;
		
		public	Material			markerAMat;
		public	Material			markerBMat;
		
		public	int					index;
		public	Vector3				position;
		public	float				fade;
		public	float				timeOffset;
		public	bool				destroy;
	}

	//-------------------------------------------------------------------------------
	
    public void Start()
    {
		// INIT
		mFreeID = 0;
		
		// PREPARE
		mMarkerObj = LAUX.FindGameObjectFullPath("/SourceObjects/Marker");
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;
		
		// GET
		mCLIPID_beep1.clipID = mAudioPool.GetClipID(Defines.gameSFXPath+"sfx_beep1");
    }
	
	//-------------------------------------------------------------------------------
	
	public void FixedUpdate()
	{
		// Walks backwards so that RemoveAt does not skip the following entry.
		for(int i=mMarkerArray.Count-1; i>=0; i--)
		{
			if(mMarkerArray[i].destroy == true)
			{
				// At 0.5 per second, a full fade takes two seconds in either direction.
				mMarkerArray[i].fade -= Time.fixedDeltaTime*cFadeSpeed;
				if(mMarkerArray[i].fade <= 0.0f)
				{
					// Passing a GameObject resolves to Unity's Object.Destroy, not this class's
					// Destroy(int).
					Destroy(mMarkerArray[i].markerObj);
					mMarkerArray.RemoveAt(i);
				}
			}
			else mMarkerArray[i].fade = System.Math.Min(mMarkerArray[i].fade + Time.fixedDeltaTime*cFadeSpeed, 1.0f);
		}
	}
	
	//-------------------------------------------------------------------------------
	
    public void Update()
    {
    	foreach(sMarker MarkerPtr in mMarkerArray)
    	{
    		// UPDATE
			float Sine = Time.time*5.0f%0.7f+0.3f;
			// SmoothStep of 1-fade starts plane A at about 2.5 times size at fade 0 and settles it
			// near 1 once faded in, plus a small sine wobble.
			float Scale = Mathf.SmoothStep(0.0f, 1.0f, 1.0f-MarkerPtr.fade)*1.5f+Mathf.Sin(Time.time*2.5f)*0.05f+1.0f;
			MarkerPtr.markerATrs.localScale = new Vector3(Scale, Scale, Scale);
			MarkerPtr.markerATrs.localRotation = Quaternion.Euler(0.0f, 0.0f, -Time.time*30.0f+MarkerPtr.timeOffset);
			MarkerPtr.markerAMat.SetColor("_Tint", new Color(0.4f, 0.8f, 1.0f, MarkerPtr.fade*0.5f*Sine));
			
			// UPDATE
			float Sine2 = Mathf.Sin(Time.time*5.0f)*0.3f+0.5f;
			// Plane B takes 60% of A's scale plus its own pulse, and spins faster.
			Scale = Scale*0.6f+Sine2*0.3f;
			MarkerPtr.markerBTrs.localPosition = new Vector3(0, 0, -0.1f);
			MarkerPtr.markerBTrs.localScale = new Vector3(Scale, Scale, Scale);
			MarkerPtr.markerBTrs.localRotation = Quaternion.Euler(0.0f, 0.0f, -Time.time*70.0f+MarkerPtr.timeOffset);
			MarkerPtr.markerBMat.SetColor("_Tint", new Color(0.4f, 0.8f, 1.0f, MarkerPtr.fade*0.9f*Sine*Sine2));
		}
	}
    
    //-------------------------------------------------------------------------------

    public int Create(Vector3 position)
    {
		// CREATE NEW MARKER STRUCT
		sMarker Marker = new sMarker();
		
		// SET ATTRIBUTES
		Marker.index = mFreeID;
		Marker.position = position;
		Marker.fade = 0.0f;
		// The noise is keyed by the ID, and the result times 360 becomes a rotation offset in
		// degrees so that markers do not spin in step.
		Marker.timeOffset = mNoise.RandomNumberNorm(mFreeID)*360.0f;
		Marker.destroy = false;
    	
		// ADD MARKER
		mMarkerArray.Add(Marker);
				
        // CREATE MARKER
        Marker.markerObj = Instantiate(mMarkerObj) as GameObject;
		Marker.markerObj.SetActiveRecursively(true);
		
		// GET TRANSFORMS
		Marker.markerGrpTrs = Marker.markerObj.transform;
		// z is fixed at -2; the given position's z is ignored.
		Marker.markerGrpTrs.position = new Vector3(position.x, position.y, -2);
		Marker.markerATrs = Marker.markerObj.transform.FindChild("MarkerPlaneA").transform;
		Marker.markerBTrs = Marker.markerObj.transform.FindChild("MarkerPlaneB").transform;
		Marker.markerAMat = Marker.markerATrs.renderer.material;
		Marker.markerBMat = Marker.markerBTrs.renderer.material;
		
		// RESULT ID
		mFreeID++;
		
		// PLAY SOUND
		mAudioPool.Play(mCLIPID_beep1, position);
		
    	return Marker.index;
	}
    
    //-------------------------------------------------------------------------------

    public void Destroy(int markerID)
    {
    	// REMOVE MARKER
    	for(int i=0; i<mMarkerArray.Count; i++)
    	{
    		// Only the first marker with this ID is flagged; an unknown ID does nothing.
    		if(mMarkerArray[i].index == markerID)
    		{
    			mMarkerArray[i].destroy = true;
    			break;
			}
		}
	}
}
