using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Energy transformer. When powered, not interrupted and all linked trafos are active, it opens
/// over cOpenAnimTime and then drives its sockets. A shield hit closes it for aMaxInterruptTime.
/// </summary>
public class Trafo : MonoBehaviour
{
	// Constants
	private const float cOpenAnimTime = 3.0f;	// Time for the trafo to open completely
			
	// Public (Set by design)
	public int aInEnergyID;
	public int aOutEnergyID;
	public bool aHasEnergy;
	public int aTrafoLinkID = -1;			// Use this value for setting the group this trafo belongs to (all members must be active for this trafo to be active)
	public float aMaxInterruptTime = 15.0f;
	public int aEnergyColorOffset;		// To change the color used regardless of the input energy's color (also see energy color in node and energy socket)
	
	public List<EnergySocket> aEnergySocket = new List<EnergySocket>();
	public List<Trafo> aLinkList = new List<Trafo>();
	 
	// Private
	private bool mActive; 				// Does this trafo provide energy right now?
	private float mOpenTime; 			// Open animation time (0..cOpenAnimTime)	
	private float mInterruptTime; 		// Time for the trafo to be closed (because the ships shields hit the trafo, closing it) 
	private float mRotation;			// Current animation rotation
	private Color mEnergyColor;			// color based on result of adding energy color ids
	private float mTrafoTime;			// Time in seconds how long this trafo is active (for statistics)
	private Vector3 mPos;
			
	// Script/Objects
	private	Transform mTransform;
	private	Transform mTransformAnim;
	private	Transform mTransformGlas;
	private	Transform mTransformLight;
	private	Material mGlasMat;
	private	Light mLight;
	private	GameControl	mGameControlScript;
	private	LAudioPool mAudioPool;
		
	// Audio Clips/Instances
	LAudioPool.sClipID mCLIPID_trafoHumm = new LAudioPool.sClipID();	
	LAudioPool.sClipID mCLIPID_trafoBreak = new LAudioPool.sClipID();
	LAudioPool.sClipID mCLIPID_trafoServo = new LAudioPool.sClipID();	
		
	// ---------------------------------------------
	// Start
	// ---------------------------------------------	
	public void Start()
	{
		// Equal IDs are only logged. Start carries on.
		if (aInEnergyID == aOutEnergyID)
		{
			Debug.LogError("Input energy ID must be different from output energy ID");
		}
	
		// Init members
		mActive = false; 	
		mOpenTime = 0.0f;	
		mInterruptTime = 0.0f;
		mRotation = 0.0f; 
		// This starts at the scene clock value, not zero, so GetTrafoTime returns that start time
		// plus the active seconds.
		mTrafoTime = Time.time;
		mPos = this.transform.position;
		
		// Init script/object references
		mTransform = this.transform;
		mTransformAnim = mTransform.Find("TrafoAnim");
		mTransformGlas = mTransformAnim.Find("TrafoGlas");
		mGlasMat = mTransformGlas.renderer.material;
		mTransformLight = this.transform.Find("Light");
		mLight = mTransformLight.light;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;		
		
		// Initialise clip ids
		mCLIPID_trafoHumm.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_trafoHumm");
		mCLIPID_trafoBreak.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_trafoBreak");	
		mCLIPID_trafoServo.clipID = mAudioPool.GetClipID(Defines.gameSFXPath + "sfx_trafoServo");	
		
		// Init energy sockets
		foreach (EnergySocket es in aEnergySocket)
		{
			es.SetState(false);	
		}
		
		// Calc energy color
		int ec = aInEnergyID + aEnergyColorOffset;
		
		if (ec < 0 || ec >= Defines.energyColors.Length)
		{
			mEnergyColor = Defines.defaultEnergyColor;
		}
		else
		{
			mEnergyColor = Defines.energyColors[ec];
		}				
	}
	
	// ---------------------------------------------
	// Fix Update
	// ---------------------------------------------	
	public void FixedUpdate()
	{		
		// Check if all members of the trafo group are also accessible (if we have a trafo group).
		// This potentially overrides aHasEnergy...		
		bool g = true;

		if (aLinkList.Count > 0)
		{
			foreach (Trafo t in aLinkList)
			{
				// Null links are ignored. The link check uses IsActive, not mActive, so a linked
				// trafo still opening counts as active.
				if (t != null && !t.IsActive())
				{
					g = false;
					break;
				}	
			}
		}
		
		// Update trafo state
		bool m = mActive;		
		
		if (aHasEnergy && mInterruptTime <= 0.0f && g)
		{
			// Has energy (open transformator) and we are not interrupted (i.e. by ships shields).
			if (mOpenTime == 0.0f) 
			{
				mAudioPool.Play(mCLIPID_trafoServo, mPos);	
			}
			
			mOpenTime = System.Math.Min(mOpenTime + Time.fixedDeltaTime, cOpenAnimTime); 
			
			if (mOpenTime >= cOpenAnimTime) 
			{
				// The trafo becomes active only when fully open, but it becomes inactive at once
				// on the first step without power.
				mActive = true; 
			}
			
			mTrafoTime += Time.fixedDeltaTime; 
		}
		else 
		{
			// Has no energy or we are interrupted.			
			mOpenTime = System.Math.Max(mOpenTime - Time.fixedDeltaTime, 0.0f); 
			// The interrupt countdown runs only in the unpowered branch. While interrupted the
			// trafo closes, and it reopens once the countdown reaches zero.
			mInterruptTime = System.Math.Max(mInterruptTime - Time.fixedDeltaTime, 0.0f); 			
			mActive = false;
		}
		
		// Update sound
		if (mOpenTime > 0.0f)
		{
			mCLIPID_trafoHumm.clipPlayID = mAudioPool.Play(mCLIPID_trafoHumm, mOpenTime / cOpenAnimTime, mPos);
		}
		
		// Update rotation
		mRotation += Time.fixedDeltaTime * mOpenTime * 50.0f;
		
		// Update energy sockets (call set state if switch occured)
		if (!m && mActive)
		{
			foreach (EnergySocket es in aEnergySocket)
			{
				es.SetState(true);	
			}
		}
		
		if (m && !mActive)
		{
			foreach (EnergySocket es in aEnergySocket)
			{
				es.SetState(false);	
			}
			
			mAudioPool.Play(mCLIPID_trafoServo, mPos);
			mAudioPool.Play(mCLIPID_trafoBreak, mPos);
		}	
	}
	
	// ---------------------------------------------
	// Update
	// ---------------------------------------------
	public void Update()
	{
		// Update animation		
		float f = mOpenTime / cOpenAnimTime; 
		float ss = Mathf.SmoothStep(0.0f, 1.0f, f);
				
		mTransformAnim.localPosition = new Vector3(0.0f, ss * 0.3f - 0.3f, 0.0f);
		mTransformLight.localPosition = new Vector3(0.0f, ss * 0.15f + 0.5f, 0.0f);
		mTransformGlas.localRotation = Quaternion.Euler(new Vector3(0.0f, mRotation, 0.0f));
		
		// Update light, shader etc:
		if (aHasEnergy || mOpenTime > 0.0f)
		{
			// Tint with flashing
			float g = ss * 0.25f * (Mathf.Sin(Time.time * 45.0f) * 0.3f + 0.7f);
			// ss appears both in g and as the lerp factor, so brightness rises roughly with ss
			// squared from the near-black closed tint.
			Color c = Color.Lerp(new Color(0.02f, 0.02f, 0.02f), new Color(mEnergyColor.r * g, mEnergyColor.g * g, mEnergyColor.b * g), ss); 
			mGlasMat.SetColor("_Tint", c);
						
			// Energy light
			mLight.intensity = ss * 4.0f;
			mLight.color = LAUX.Desaturate(mEnergyColor, 0.4f);
		}	
		else
		{
			mLight.intensity = 0.0f;	

			// Tint black
			mGlasMat.SetColor("_Tint", new Color(0.02f, 0.02f, 0.02f));
		}
	}
	
	// ---------------------------------------------
	// Check shield
	// ---------------------------------------------
	public void CheckShield(Vector3 refPoint, float radius)
	{				
		// Meassure disatnce to reference point
		if (aHasEnergy && mOpenTime == cOpenAnimTime)
		{					
			if ((mTransformGlas.position - refPoint).magnitude < radius)
			{			
				mInterruptTime = aMaxInterruptTime;
				mOpenTime = System.Math.Max(mOpenTime - Time.fixedDeltaTime, 0.0f); 
				
				Instantiate(mGameControlScript.aTrafoHitSparksPT, mTransformLight.position, mTransform.rotation);
			}
		}
	}	
	
	// ---------------------------------------------
	// Get trafo time
	// ---------------------------------------------
	public float GetTrafoTime()
	{
		return mTrafoTime;
	}
	
	// ---------------------------------------------
	// Is active
	// ---------------------------------------------
	public bool IsActive()
	{
		// This ignores the open animation and link state, so it reports true while the trafo is
		// still opening.
		if (aHasEnergy && mInterruptTime <= 0.0f)
		{
			return true;
		}
		else
		{
			return false;
		}
	}	
}
