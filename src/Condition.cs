/*
 * Watches a list of conditions on ship resources and level goal counts. The first time all of them
 * hold at once, it runs a set of one-shot actions: adding or advancing objectives, showing a HUD
 * message, switching object lists on or off and opening or closing gates. Each fixed step checks
 * the conditions in order and returns at the first one that fails. After triggering, an exit
 * condition counts down aExitDelay and then ends the level as cleared; any other condition
 * disables itself.
 */
using UnityEngine;

public class Condition : MonoBehaviour 
{
	public enum eConditionType
	{
		kNone,
		
		kKoronite,
		kCrystalliteRed,
		kCrystalliteYellow,
		kCrystalliteBlue,
		
		kEnergy,
		kTDrone,
		
		kActivator,
		kMasterFossil,
		kKoroniteGathered,
		kFossil,
		
		kScanner,
		kAlienDevice,
		
		kExploreRegion,
		
		kMine,
		kLimpetMine,
		kProximityMine
	};
	
	public enum eRule
	{
		kEqual,
		kGreater,
		kLess,
		kGreaterEqual,
		kLessEqual
	}
	
	[System.Serializable]
 	public class sCondition
 	{
		public eConditionType type;
		public eRule rule;
		public int amount;
   	};
	/// <summary>
	/// An empty array has nothing to fail, so the condition triggers on the first fixed step.
	/// </summary>
	public sCondition[] aConditions = new sCondition[1];
	
	[System.Serializable]
 	public class sGate
 	{
		public Gate gate;
		/// <summary>
		/// State passed to SetDoorState when the condition fires.
		/// </summary>
		public bool open = true;
   	};
	
	public LevelData.eGoal aNewObjective = LevelData.eGoal.kNone;
	public int aNewObjectiveAmount = 0;
	
	public LevelData.eGoal aSetObjective = LevelData.eGoal.kNone;
	public int aSetObjectiveAmount = 0;
	
	public string aMessage;
	public GameObject[] aActivationList = new GameObject[0];
	public GameObject[] aDeactivationList = new GameObject[0];
	public sGate[] aGateList = new sGate[0];
	
	public bool aIsExit = false;
	public float aExitDelay = 3.0f;
	
	private bool mTriggered = false;
	/// <summary>
	/// Remaining exit countdown, which is only decremented after triggering.
	/// </summary>
	private float mExitDelay;
	
	GameControl mGameControlScript = null;
	ShipControl mShipControlScript = null;
	GameHUD mGameHUDScript = null;
	Objective mObjectiveScript = null;
	
	public void Start()
	{
		mTriggered = false;
		
		mExitDelay = aExitDelay;
		
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
		mShipControlScript = GameObject.Find("GameControl").GetComponent("ShipControl") as ShipControl;
		mGameHUDScript = GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;
		mObjectiveScript = GameObject.Find("Objective").GetComponent("Objective") as Objective;
	}
	
	public void FixedUpdate()
	{
		// check for trigger condition
		if(!mTriggered)
		{
			// Fetched once per step and indexed by LevelData.eGoal below.
			int[] lGoalState = mGameControlScript.GetGoalState();
			
			// check trigger conditions
			foreach(sCondition lCondition in aConditions)
			{
				int lAmount = 0;
				// Receives the second output of the resource getters, which is discarded.
				int lNotImportant = 0;
				
				switch(lCondition.type)
				{
				// kNone skips the rule check, so such entries count as met.
				case eConditionType.kNone: continue;
					
				case eConditionType.kKoronite: lAmount = mShipControlScript.GetKoronite(out lNotImportant); break;
				case eConditionType.kCrystalliteRed: lAmount = mShipControlScript.GetCrystalRed(out lNotImportant); break;
				case eConditionType.kCrystalliteYellow: lAmount = mShipControlScript.GetCrystalYellow(out lNotImportant); break;
				case eConditionType.kCrystalliteBlue: lAmount = mShipControlScript.GetCrystalBlue(out lNotImportant); break;
					
				// Energy is truncated, so 12.9 compares as 12.
				case eConditionType.kEnergy: lAmount = (int)mShipControlScript.GetEnergy(); break;
				case eConditionType.kTDrone: lAmount = mShipControlScript.GetNumTDrones(); break;
					
				// These read from the goal state array by LevelData.eGoal index, not by this
				// enum's order.
				case eConditionType.kActivator: lAmount = lGoalState[(int)LevelData.eGoal.kActivator]; break;
				case eConditionType.kMasterFossil: lAmount = lGoalState[(int)LevelData.eGoal.kMasterFossil]; break;
				case eConditionType.kKoroniteGathered: lAmount = lGoalState[(int)LevelData.eGoal.kKoronite]; break;
				case eConditionType.kFossil: lAmount = lGoalState[(int)LevelData.eGoal.kFossil]; break;
				
				case eConditionType.kScanner: lAmount = lGoalState[(int)LevelData.eGoal.kScanner]; break;
				case eConditionType.kAlienDevice: lAmount = lGoalState[(int)LevelData.eGoal.kAlienDevice]; break;
					
				case eConditionType.kExploreRegion: lAmount = lGoalState[(int)LevelData.eGoal.kExploreRegion]; break;
					
				case eConditionType.kMine: lAmount = lGoalState[(int)LevelData.eGoal.kMine]; break;
				case eConditionType.kLimpetMine: lAmount = lGoalState[(int)LevelData.eGoal.kLimpetMine]; break;
				case eConditionType.kProximityMine: lAmount = lGoalState[(int)LevelData.eGoal.kProximityMine]; break;
				}
				
				// do the right evaluation
				switch(lCondition.rule)
				{
				case eRule.kEqual: 
					// Each rule returns on failure, which leaves mTriggered false so all
					// conditions are tried again next step; for example, kGreater with amount 3
					// fails for 3 and passes for 4.
					if(lAmount != lCondition.amount) return; 
					break;
				case eRule.kGreater: 
					if(lAmount <= lCondition.amount) return; 
					break;
				case eRule.kLess: 
					if(lAmount >= lCondition.amount) return; 
					break;
				case eRule.kGreaterEqual: 
					if(lAmount < lCondition.amount) return; 
					break;
				case eRule.kLessEqual: 
					if(lAmount > lCondition.amount) return; 
					break;
				}
			}
			
			// trigger it
			mTriggered = true;
		
			// do actions
			if(aNewObjective != LevelData.eGoal.kNone) 
			{
				mObjectiveScript.AddObjective(aNewObjective,aNewObjectiveAmount);
				// The message gets a prefix only when a new objective is added.
				if(aMessage.Length>0) mGameHUDScript.AddMessage("New objective: "+aMessage);
			}
			else if(aMessage.Length>0)
			{
				mGameHUDScript.AddMessage(aMessage);
			}
			
			if(aSetObjective != LevelData.eGoal.kNone) 
			{
				mGameControlScript.AddObjectiveAmount(aSetObjective,aSetObjectiveAmount);
			}
			
			// Null entries in the activation, deactivation and gate lists are skipped.
			foreach(GameObject lGameObj in aActivationList) 
			{
				if(lGameObj != null) lGameObj.SetActiveRecursively(true);
			}
			
			foreach(GameObject lGameObj in aDeactivationList) 
			{
				if(lGameObj != null) lGameObj.SetActiveRecursively(false);
			}
			
			foreach(sGate lGate in aGateList) 
			{
				if(lGate.gate != null) lGate.gate.SetDoorState(lGate.open);
			}
		}
		else if(aIsExit)
		{
			// With aExitDelay 3, GameOver(true) is first called after about 3 seconds of fixed
			// steps from triggering, and again on each later step while this component still runs.
			mExitDelay -= Time.fixedDeltaTime;
			
			if(mExitDelay <= 0.0f)
			{
				// level cleared
				mGameControlScript.GameOver(true);
			}
		}
		else
		{
			// already triggered and not an exit, nothing else to do
			enabled = false;
		}
		
	}
}
