using UnityEngine;

/// <summary>
/// Trigger sphere of radius 1 in local space. On first contact with the ship it toggles objects and
/// gates once, then runs its timed message, objective and exit steps every fixed step.
/// </summary>
public class TargetRegion : MonoBehaviour
{				
	// Helper class
	[System.Serializable]
	public class sGate
	{
		public Gate gate;
		public bool open = true;		
	};
	
	// Public (Set by design)
	public LevelData.eGoal aNewObjective = LevelData.eGoal.kNone;
	public string aMessage;	
	public GameObject[] aActivationList = new GameObject[0];
	public GameObject[] aDeactivationList = new GameObject[0];
	public float aMessageDelay;	
	public sGate[] aGateList = new sGate[0];
	public float aNewObjectiveDelay;
	public int aNewObjectiveAmount;
	public bool aIsExit;
	public float aExitDelay = 3.0f;	// delay since player reached target until level ends
	public LevelData.eGoal aSetObjective = LevelData.eGoal.kNone;
	public int aSetObjectiveAmount;
	public bool aShowPointer;
	
	// Private
	private	bool mTriggered; 			// When player touches the target object
	private bool mMessageShown;	
	private	float mMessageDelay;		// Time to wait until message is shown
	
	private bool mObjectiveAdded;
	private float mNewObjectiveDelay;	// Time to wait for new objective to be added	
	private bool mObjectiveSet;			// Has objective amount been set?
	private	float mExitDelay; 			// Time to wait until level is really over (as defined by aExitDelay)	
	private int mMapPointerID;	
	
	// Script/Objects
	private	Transform mTransform;
	private	GameControl	mGameControlScript;
	private	ShipControl	mShipControlScript;
	private	GameHUD mGameHUDScript;
	private	Objective mObjectiveScript;
	private	HUDMap mMapScript;	
	
	// ---------------------------------------------	
	// Start
	// ---------------------------------------------	
	public void Start()
	{
		// Init members
		mTriggered = false;
		mMessageShown = false;
		mMessageDelay = aMessageDelay;
		mObjectiveAdded = false;
		mNewObjectiveDelay = aNewObjectiveDelay;
		mObjectiveSet = false;
		mExitDelay = aExitDelay;	
		mMapPointerID = -1;
		
		// Init script/object references
		mTransform = this.transform;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;	
		mObjectiveScript = GameObject.Find("Objective").GetComponent("Objective") as Objective;
		mMapScript = GameObject.Find("Map").GetComponent("HUDMap") as HUDMap;
				
		if (aShowPointer)
		{
			mMapPointerID = mMapScript.AddUniversalPointer(transform.position, HUDMap.ePointerType.kRegion);
		}
	}

	// ---------------------------------------------	
	// Fix Update
	// ---------------------------------------------	
	public void FixedUpdate()
	{
		if (!mTriggered)
		{
			// Target not yed touched. Determine distance between ship and target and check if we reached it.
			float d = mTransform.InverseTransformPoint(mShipControlScript.GetShipPosition()).magnitude; 
			
			if (d <= 1.0f)
			{
				// Latched, so the activation lists and gate changes run only on the first contact.
				mTriggered = true; 
				
				// Activate specified game objects
				foreach(GameObject g in aActivationList)
				{
					if (g != null)
					{
						g.SetActiveRecursively(true);	
					}					
				}
				
				// Deactivate specified game objects
				foreach(GameObject g in aDeactivationList)
				{
					if (g != null)
					{
						g.SetActiveRecursively(false);	
					}					
				}
				
				// Set the specified gates to open/close
				foreach(sGate g in aGateList)
				{
					if (g.gate != null)
					{
						g.gate.SetDoorState(g.open);	
					}					
				}
				
				// Remove map pointer
				if (mMapPointerID != -1)
				{
					mMapScript.RemoveUniversalPointer(mMapPointerID);					
				}
			}
		}			
		else
		{
			// Target touched. Now we wait a moment until action is executed/ level ends.
			
			// Handle objective
			if (aNewObjective != LevelData.eGoal.kNone) 
			{
				// We have a new objective to be added
				if (mNewObjectiveDelay <= 0.0f) 
				{
					// It's time for the new objective.					
					if(!mObjectiveAdded)
					{
						// Add the objective						
						mObjectiveScript.AddObjective(aNewObjective, aNewObjectiveAmount);
							
						// Show message according how we got the objective
						if (aMessage.Length > 0)
						{					
							// aMessage must not be null here; an empty string suppresses the
							// message but the objective is still added.
							mGameHUDScript.AddMessage("New objective: " + aMessage);
						}
						
						mObjectiveAdded = true;			
					}					
				}
				else
				{
					mNewObjectiveDelay -= Time.fixedDeltaTime;
				}
			}
			else if (!mMessageShown)
			{
				// We do not have a new objective.
				mMessageDelay -= Time.fixedDeltaTime;
				
				// With an empty aMessage the delay keeps counting down every step and
				// mMessageShown never becomes true.
				if (mMessageDelay <= 0.0f && aMessage.Length > 0) 
				{
					mGameHUDScript.AddMessage(aMessage);
					mMessageShown = true;						
				}				
			}
			
			// Handle setting objective amount
			if (!mObjectiveSet)
			{
				if (aSetObjective != LevelData.eGoal.kNone)
				{
					// Applied exactly once, on the first fixed step after triggering, with no
					// delay.
					mGameControlScript.AddObjectiveAmount(aSetObjective, aSetObjectiveAmount);	
				}
				
				mObjectiveSet = true;
			}
			
			// Handle exit 
			if (aIsExit)
			{
				mExitDelay -= Time.fixedDeltaTime;	
				
				if (mExitDelay <= 0.0f)
				{
					// Called on every fixed step once the delay has elapsed, not just once.
					mGameControlScript.GameOver(true);	
				}
			}		
		}
	}
	
	// ---------------------------------------------	
	// Draw gizmo
	// ---------------------------------------------		
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		// Unit sphere drawn through the local matrix matches the trigger test in FixedUpdate.
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
	}	

	// ---------------------------------------------
	// Draw gizmo (when selected)
	// ---------------------------------------------	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
	}	
}
