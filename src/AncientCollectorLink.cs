/*
 * Watches a set of collectors and fires once, when each holds at least its required amount. It
 * then shows an optional HUD message, activates and deactivates the listed objects and sets each
 * listed gate's door state. An exit link then counts down aExitDelay and calls GameOver(true) when
 * the delay runs out; any other link disables itself.
 */
using UnityEngine;

public class AncientCollectorLink : MonoBehaviour 
{
	[System.Serializable]
	public class cCollector
	{
		public AncientCollector	collector;	
		public int amount = 1000;
	}
	
	[System.Serializable]
	public class cGate
	{
		public Gate	gate;	
		public bool open = true;
	}
	
	public cCollector[] aCollectors = new cCollector[0];	
	public GameObject[] aActivationList	=	new GameObject[0];
	public GameObject[] aDeactivationList	=	new GameObject[0];
	public cGate[] aGateList	=	new cGate[0];
	public string aMessage;	
	public bool aIsExit;
	public float aExitDelay = 3.0f;
	
	private bool mTriggered;
	private float mExitDelay;
	private GameControl	mGameControlScript;
	private GameHUD	mGameHUDScript;
	
	//! Startup
	public void Start () 
	{
		mTriggered	=	false;
		mExitDelay	=	aExitDelay;
		
		mGameControlScript	=	GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;	
		mGameHUDScript	=	GameObject.Find("GameControl").GetComponent("GameHUD") as GameHUD;	
	}
	
	//! FixedUpdate, 60hz
	public void FixedUpdate()
	{
		if(!mTriggered)
		{
			//! Check if full
			foreach(cCollector i in aCollectors)
			{
				// Any collector below its amount ends the step; an empty list triggers on the
				// first step.
				if(i.collector.GetAmount() < i.amount)
					return;
			}
			
			mTriggered	=	true;
			
			// Play message only here
			if(aMessage.Length > 0)
			{
				mGameHUDScript.AddMessage(aMessage);
			}
			
			// Activate
			foreach(GameObject i in aActivationList)
			{
				if(i != null)
					i.SetActiveRecursively(true);
			}
			
			// Deactivate			
			foreach(GameObject i in aDeactivationList)
			{
				if(i != null)
					i.SetActiveRecursively(false);
			}
			
			// Gate control
			foreach(cGate i in aGateList)
			{
				if(i.gate != null)
					i.gate.SetDoorState(i.open);
			}
			
		}
		else
		{
			if(aIsExit)
			{
				mExitDelay	-=	Time.fixedDeltaTime;
				if(mExitDelay <= 0)
				{
					// Game over, won
					mGameControlScript.GameOver(true);
				}
			}
			else
			{
				// Disabling the component stops further FixedUpdate calls.
				enabled	=	false;
			}
		}
	}
}
