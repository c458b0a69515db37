using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fires one-shot actions when the play time, or the linked timer's time, passes each condition's
/// threshold. Each fired condition is removed.
/// </summary>
public class TimeEvent : MonoBehaviour
{
	public enum eRule
	{
		kGreater = 0,
		kLess,		
	};	
	
	[System.Serializable]
	public class cCondition
	{
		public eRule rule;
		public float time;
		public GameObject[] activationList = new GameObject[1];			
		public GameObject[] deactivationList = new GameObject[1];
		public GameMusicControl.eTrack track;		
		public GameMusicControl.ePlayMode playMode;		
		public float fadeOutTime;
		public float pauseTime;	
	};
	
	public List<cCondition> aConditions = new List<cCondition>(); 		// List of conditions 
	public Timer aTimer;												// We can use a timer... 
	
	// Script/Objects			
	private	GameMusicControl mMusicControlScript;
	private	GameControl	mGameControlScript;	
	
	// ---------------------------------------------
	// Start
	// ---------------------------------------------	
	public void Start()
	{
		// Init script/object references
		mMusicControlScript = GameObject.Find("AudioControl").GetComponent("GameMusicControl") as GameMusicControl;
		mGameControlScript = GameObject.Find("GameControl").GetComponent("GameControl") as GameControl;
	}	
	
	// ---------------------------------------------
	// Fix Update
	// ---------------------------------------------	
	private void FixedUpdate()
	{		
		// We check our conditions, using either the time from our timer or level time 		
		float time;
		
		if (aTimer != null)
		{
			time = aTimer.GetTime();	
		}
		else
		{
			time = mGameControlScript.GetPlayTime();
		}		
		
		
		// Iterates backwards so that RemoveAt(i) does not shift conditions that have not been
		// checked yet.
		for (int i = aConditions.Count - 1; i >= 0; --i) 
		{	
			// Check if we have to execute this conditions action
			switch(aConditions[i].rule)
			{
			case eRule.kGreater:
				// kGreater fires only once time strictly exceeds the threshold. kLess fires while
				// time is strictly below it, so with a counting-down timer it fires as the timer
				// drops under the value.
				if (time <= aConditions[i].time) continue;
				break;
			case eRule.kLess:
				if (time >= aConditions[i].time) continue;
				break;
			}
			
			// Handle activation list
			foreach (GameObject g in aConditions[i].activationList)
			{
				if (g != null)	
				{
					g.SetActiveRecursively(true);
				}
			}
			
			// Handle deactivation list
			foreach (GameObject g in aConditions[i].deactivationList)
			{
				if (g != null)
				{
					g.SetActiveRecursively(false);	
				}
			}
			
			// Handle music
			mMusicControlScript.AddTrack(aConditions[i].track, aConditions[i].playMode, aConditions[i].fadeOutTime, aConditions[i].pauseTime);
			
			// Remove the condition
			aConditions.RemoveAt(i);			
		}
	}
}
