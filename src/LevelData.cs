/*
 * Holds fixed per-level tuning (four score thresholds, a damage limit and goal targets) and turns
 * a level's goals into display objectives. The constructor fills mLevelArray once with hard-coded
 * values, and each goal count is stored at the index of its eGoal value. GetObjectives reads one
 * level's targets and, when given progress, compares them slot by slot with a goalState array that
 * uses the same indexing. The goal-indexed arrays (goals, goalState, iconList) all rely on eGoal's
 * numbering from kExploreRegion = 0 up to kLast.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData {
	/// <summary>
	/// kExploreRegion starts at 0 and the rest count up from there, so kRelic is 20 and kLast is
	/// 21. kLast is only used as the slot count, and kNone (-1) is never a valid array index.
	/// </summary>
	public enum eGoal{
	  kNone = -1,       kExploreRegion,     kKoronite,      kCrystalliteRed,
	  kCrystalliteYellow,      kCrystalliteBlue,     kActivator,
	  kMine,            kLimpetMine,        kProximityMine,     kScanner,
	  kFossil,          kMasterFossil,      kArtifact,      kAncientDoor,
	  kShipwreck,       kAlienDevice,       kTDrone,        kCollectorRed,
	  kCollectorYellow, kCollectorBlue,     kRelic,         kLast

	}
	
	/// <summary>
	/// Tuning for one level. Goal counts live in a fixed-size int array rather than a map, so a
	/// goal is "off" simply by leaving its slot at 0.
	/// </summary>
	public class cLevelData{
		/// <summary>
		/// Within each level filled below, these four rise from bronze to platin, except for one
		/// level where all four are 0. This class does not compare them against anything.
		/// </summary>
		public int scoreBronze;
		public int scoreSilver;
		public int scoreGold;
		public int scorePlatin;
		
		public int maxDamage;
		/// <summary>
		/// One slot per goal, 21 in all (indices 0 to 20), indexed by (int)eGoal. Every slot starts
		/// at 0, and GetObjectives treats a slot of 0 or less as "goal not used in this level".
		/// </summary>
		public int[] goals = new int[(int)eGoal.kLast];
	}
	
	/// <summary>
	/// Holds 21 entries, the same count as the goal slots, so index (int)eGoal picks a goal's icon
	/// name. For example, kScanner (9) selects "icon_scanner" and kCollectorBlue (19) selects
	/// "icon_collectorBlue".
	/// </summary>
	public string[] iconList = new string[]{"icon_exploreRegion", "icon_koronite", "icon_crystalR", "icon_crystalY", "icon_crystalB", "icon_activator", "icon_mine", "icon_limpetMine", "icon_proximityMine", "icon_scanner", "icon_fossil", "icon_masterFossil", "icon_artifact", "icon_questionmark", "icon_shipwreck", "icon_alienDisc", "icon_tdrone", "icon_collectorRed", "icon_collectorYellow", "icon_collectorBlue", "icon_none"};
	/// <summary>
	/// Indexed by a zero-based level id. The constructor fills slots 0 to 24, and any slots past
	/// those stay null.
	/// </summary>
	public LevelData.cLevelData[] mLevelArray;
	
	/// <summary>
	/// Fills levels in sequence by creating an entry, setting its fields, then incrementing
	/// levelID. The slot a block writes therefore depends on how many blocks come before it, and
	/// inserting or removing a block shifts every later level.
	/// </summary>
	public LevelData(){
		// The length comes from Defines.numLevel, and the sequence below writes 25 slots into it.
		mLevelArray = new LevelData.cLevelData[Defines.numLevel];

		// The first four blocks set no goals, so their goals arrays stay all zero and
		// GetObjectives returns an empty list for them.
		int levelID = 0;
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].scoreBronze = 700;
		mLevelArray[levelID].scoreSilver = 800;
		mLevelArray[levelID].scoreGold = 900;
		mLevelArray[levelID].scorePlatin = 1000;
		
		mLevelArray[levelID].maxDamage = 100;
		levelID++;
		
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].scoreBronze = 10700;
		mLevelArray[levelID].scoreSilver = 10800;
		mLevelArray[levelID].scoreGold = 10900;
		mLevelArray[levelID].scorePlatin = 11000;
		
		mLevelArray[levelID].maxDamage = 100;
		levelID++;
		
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].scoreBronze = 1200;
		mLevelArray[levelID].scoreSilver = 1300;
		mLevelArray[levelID].scoreGold = 1400;
		mLevelArray[levelID].scorePlatin = 1500;
		
		mLevelArray[levelID].maxDamage = 100;
		levelID++;
		
		mLevelArray[levelID] = new LevelData.cLevelData();
		// All four thresholds are 0 for this level (index 3), and it sets no goals either.
		mLevelArray[levelID].scoreBronze = 0;
		mLevelArray[levelID].scoreSilver = 0;
		mLevelArray[levelID].scoreGold = 0;
		mLevelArray[levelID].scorePlatin = 0;
		
		mLevelArray[levelID].maxDamage = 100;
		levelID++;
		
		//5
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kExploreRegion] = 1;
		// The Koronite target of 1500 appears in GetObjectives' text as "1,500" under a culture
		// that uses a comma for grouping.
		mLevelArray[levelID].goals[(int)eGoal.kKoronite] = 1500;
		// For this level the bronze, silver and gold thresholds step up by 2500 each (9000, 11500,
		// 14000), while platin jumps by 4315 to 18315.
		mLevelArray[levelID].scoreBronze = 9000;
		mLevelArray[levelID].scoreSilver = 11500;
		mLevelArray[levelID].scoreGold = 14000;
		mLevelArray[levelID].scorePlatin = 18315;
		
		mLevelArray[levelID].maxDamage = 100;
		levelID++;

		//6
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kKoronite] = 2500;
		mLevelArray[levelID].scoreBronze = 15000;
		mLevelArray[levelID].scoreSilver = 19000;
		mLevelArray[levelID].scoreGold = 23000;
		mLevelArray[levelID].scorePlatin = 32775;
		
		mLevelArray[levelID].maxDamage = 150;
		levelID++;
		
		//7
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kCrystalliteRed] = 800;
		mLevelArray[levelID].goals[(int)eGoal.kCrystalliteYellow] = 800;
		mLevelArray[levelID].goals[(int)eGoal.kCrystalliteBlue] = 800;
		mLevelArray[levelID].scoreBronze = 11000;
		mLevelArray[levelID].scoreSilver = 16000;
		mLevelArray[levelID].scoreGold = 21000;
		mLevelArray[levelID].scorePlatin = 30670;
		
		mLevelArray[levelID].maxDamage = 200;
		levelID++;
		
		//8
		mLevelArray[levelID] = new LevelData.cLevelData();
		// Only this level (index 7) uses kShipwreck. Its objective text is fixed and does not
		// include this count.
		mLevelArray[levelID].goals[(int)eGoal.kShipwreck] = 1;
		mLevelArray[levelID].scoreBronze = 15000;
		mLevelArray[levelID].scoreSilver = 21000;
		mLevelArray[levelID].scoreGold = 27000;
		mLevelArray[levelID].scorePlatin = 40535;
		
		mLevelArray[levelID].maxDamage = 200;
		levelID++;
		
		//9
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kExploreRegion] = 1;
		mLevelArray[levelID].goals[(int)eGoal.kAlienDevice] = 1;
		mLevelArray[levelID].scoreBronze = 18000;
		mLevelArray[levelID].scoreSilver = 23000;
		mLevelArray[levelID].scoreGold = 28000;
		mLevelArray[levelID].scorePlatin = 50185;
		
		mLevelArray[levelID].maxDamage = 200;
		levelID++;
		
		//10
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kExploreRegion] = 1;
		mLevelArray[levelID].scoreBronze = 15000;
		mLevelArray[levelID].scoreSilver = 18000;
		mLevelArray[levelID].scoreGold = 21000;
		mLevelArray[levelID].scorePlatin = 28000;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;
		
		//11
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kKoronite] = 2200;
		mLevelArray[levelID].goals[(int)eGoal.kFossil] = 3;
		mLevelArray[levelID].scoreBronze = 17000;
		mLevelArray[levelID].scoreSilver = 23000;
		mLevelArray[levelID].scoreGold = 29000;	
		mLevelArray[levelID].scorePlatin = 52330;
		
		mLevelArray[levelID].maxDamage = 200;
		levelID++;
		
		//12
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kActivator] = 1;
		mLevelArray[levelID].goals[(int)eGoal.kMasterFossil] = 1;
		mLevelArray[levelID].scoreBronze = 23000;
		mLevelArray[levelID].scoreSilver = 29000;
		mLevelArray[levelID].scoreGold = 35000;	
		mLevelArray[levelID].scorePlatin = 54680;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;

		//13
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kActivator] = 1;
		mLevelArray[levelID].goals[(int)eGoal.kScanner] = 1;
		mLevelArray[levelID].goals[(int)eGoal.kFossil] = 3;
		mLevelArray[levelID].scoreBronze = 29500;
		mLevelArray[levelID].scoreSilver = 35500;
		mLevelArray[levelID].scoreGold = 41500;	
		mLevelArray[levelID].scorePlatin = 65140;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;
		
		//14
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kExploreRegion] = 1;
		mLevelArray[levelID].scoreBronze = 3700;
		mLevelArray[levelID].scoreSilver = 7700;
		mLevelArray[levelID].scoreGold = 11700;	
		mLevelArray[levelID].scorePlatin = 24000;
		
		mLevelArray[levelID].maxDamage = 200;
		levelID++;
		
		//15 
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kActivator] = 2;
		mLevelArray[levelID].goals[(int)eGoal.kScanner] = 1;
		mLevelArray[levelID].goals[(int)eGoal.kMasterFossil] = 1;
		
		// This 0 is replaced four lines later by 70405, which is the value the level keeps.
		mLevelArray[levelID].scorePlatin = 0;
		mLevelArray[levelID].scoreBronze = 33000;
		mLevelArray[levelID].scoreSilver = 40000;
		mLevelArray[levelID].scoreGold = 47000;	
		mLevelArray[levelID].scorePlatin = 70405;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;

		//16
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kActivator] = 3;
		mLevelArray[levelID].goals[(int)eGoal.kScanner] = 1;
				
		mLevelArray[levelID].scoreBronze = 38000;
		mLevelArray[levelID].scoreSilver = 43000;
		mLevelArray[levelID].scoreGold = 48000;	
		mLevelArray[levelID].scorePlatin = 62020;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;
		
		//17
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kKoronite] = 5000;
		mLevelArray[levelID].goals[(int)eGoal.kActivator] = 2;
		mLevelArray[levelID].goals[(int)eGoal.kMasterFossil] = 1;
		
		mLevelArray[levelID].scoreBronze = 46000;
		mLevelArray[levelID].scoreSilver = 53000;
		mLevelArray[levelID].scoreGold = 60000;	
		mLevelArray[levelID].scorePlatin = 83980;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;
		
		//18
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kExploreRegion] = 1;
		mLevelArray[levelID].goals[(int)eGoal.kKoronite] = 1500;
		mLevelArray[levelID].scoreBronze = 12000;
		mLevelArray[levelID].scoreSilver = 15500;
		mLevelArray[levelID].scoreGold = 19000;
		mLevelArray[levelID].scorePlatin = 31375;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;
		
		//19
		mLevelArray[levelID] = new LevelData.cLevelData();
		// Index 18 sets four goals. GetObjectives lists them as Explore, Elder Fossil, Limpet Mine
		// and then Reactor, because it checks goals in its own order rather than in enum order.
		mLevelArray[levelID].goals[(int)eGoal.kExploreRegion] = 3;
		mLevelArray[levelID].goals[(int)eGoal.kActivator] = 1;
		mLevelArray[levelID].goals[(int)eGoal.kLimpetMine] = 30;
		mLevelArray[levelID].goals[(int)eGoal.kMasterFossil] = 1;
		mLevelArray[levelID].scoreBronze = 33000;
		mLevelArray[levelID].scoreSilver = 39500;
		mLevelArray[levelID].scoreGold = 46000;
		mLevelArray[levelID].scorePlatin = 64295;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;
		
		//20
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kActivator] = 2;
		mLevelArray[levelID].goals[(int)eGoal.kScanner] = 1;
		mLevelArray[levelID].goals[(int)eGoal.kMasterFossil] = 1;
		mLevelArray[levelID].scoreBronze = 30000;
		mLevelArray[levelID].scoreSilver = 35000;
		mLevelArray[levelID].scoreGold = 40000;
		mLevelArray[levelID].scorePlatin = 58360;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;
		
		//21
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kExploreRegion] = 1;
		mLevelArray[levelID].scoreBronze = 17000;
		mLevelArray[levelID].scoreSilver = 20000;
		mLevelArray[levelID].scoreGold = 23000;
		mLevelArray[levelID].scorePlatin = 35830;
		
		mLevelArray[levelID].maxDamage = 250;
		levelID++;
		
		//22
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kActivator] = 1;
		mLevelArray[levelID].goals[(int)eGoal.kMasterFossil] = 1;
		mLevelArray[levelID].scoreBronze = 4000;
		mLevelArray[levelID].scoreSilver = 6000;
		mLevelArray[levelID].scoreGold = 8000;
		mLevelArray[levelID].scorePlatin = 25500;
		
		mLevelArray[levelID].maxDamage = 500;
		levelID++;
		
		//23
		mLevelArray[levelID] = new LevelData.cLevelData();
		// This level sets no goals, so its objective list is always empty and only scores and
		// maxDamage apply.
		mLevelArray[levelID].scoreBronze = 8500;
		mLevelArray[levelID].scoreSilver = 11000;
		mLevelArray[levelID].scoreGold = 13500;
		mLevelArray[levelID].scorePlatin = 30010;
		
		mLevelArray[levelID].maxDamage = 500;
		levelID++;
		
		//24
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kMasterFossil] = 1;
		// The three collector goals each target 2000, shown as "Deliver 2,000 Units ..." under a
		// culture that uses a comma for grouping. They sit in separate goal slots (17 to 19) from
		// the crystallite goals (2 to 4).
		mLevelArray[levelID].goals[(int)eGoal.kCollectorRed] = 2000;
		mLevelArray[levelID].goals[(int)eGoal.kCollectorYellow] = 2000;
		mLevelArray[levelID].goals[(int)eGoal.kCollectorBlue] = 2000;
		
		mLevelArray[levelID].scoreBronze = 12000;
		mLevelArray[levelID].scoreSilver = 13500;
		mLevelArray[levelID].scoreGold = 15000;
		mLevelArray[levelID].scorePlatin = 32000;
		
		mLevelArray[levelID].maxDamage = 500;
		levelID++;
		
		//25
		mLevelArray[levelID] = new LevelData.cLevelData();
		mLevelArray[levelID].goals[(int)eGoal.kExploreRegion] = 1;
		mLevelArray[levelID].scoreBronze = 3000;
		mLevelArray[levelID].scoreSilver = 4000;
		mLevelArray[levelID].scoreGold = 5000;
		mLevelArray[levelID].scorePlatin = 9000;
		
		mLevelArray[levelID].maxDamage = 500;
		levelID++;
	}
	
	/// <summary>
	/// Pairs a goal with its full target amount and a ready-made display string. amount is the
	/// level's target, not what is still left to do.
	/// </summary>
	public class cObjective{
		public eGoal goal;
		public int amount;
		public string text;
		
		public cObjective(eGoal inGoal, int inAmount, string inText){
			goal = inGoal;
			amount = inAmount;
			text = inText;
		}
	};
	
	/// <summary>
	/// levelID must index a filled slot of mLevelArray. If goalState is null, every goal with a
	/// positive target is listed. Otherwise a goal is listed only while goalState at that goal's
	/// index is below the target, so goalState must be long enough for every goal the level uses.
	/// Example: for index 18 with goalState holding 3 at slot 0, the Explore objective is dropped
	/// and the other three remain.
	/// </summary>
	public List<cObjective> GetObjectives(int levelID, int[] goalState){
		List<cObjective> retVal = new List<cObjective>();
		
		// All 21 goals from 0 to 20 are checked once each. The order here decides the list order:
		// mines come before activator and scanner, and fossils come right after the crystallites.
		int goal = (int)eGoal.kExploreRegion;
		// Each block applies two tests: the target must be above 0, and either no progress was
		// given or the progress is below the target. Progress equal to or above the target hides
		// the objective.
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Explore "+mLevelArray[levelID].goals[goal]+" Region"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		goal = (int)eGoal.kKoronite;
		// The "###,###" custom format groups digits with the current culture's separator. For
		// example, 2500 gives "2,500" and 800 gives "800". Zero never reaches it because the test
		// above requires a positive value.
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Gather " + mLevelArray[levelID].goals[goal].ToString("###,###") + " Units Koronite"));
		
		goal = (int)eGoal.kCrystalliteRed;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Gather " + mLevelArray[levelID].goals[goal].ToString("###,###") + " Units Red Crystallite"));

		goal = (int)eGoal.kCrystalliteYellow;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Gather " + mLevelArray[levelID].goals[goal].ToString("###,###") + " Units Yellow Crystallite"));
		
		goal = (int)eGoal.kCrystalliteBlue;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Gather " + mLevelArray[levelID].goals[goal].ToString("###,###") + " Units Blue Crystallite"));
		
		goal = (int)eGoal.kFossil;
		// The plural "s" is added when the count is 2 or more: 3 gives "Collect 3 DNA Probes", and
		// 1 gives "Collect 1 DNA Probe".
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Collect "+mLevelArray[levelID].goals[goal]+" DNA Probe"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
																																
		goal = (int)eGoal.kMasterFossil;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Collect "+mLevelArray[levelID].goals[goal]+" Elder Fossil"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		// None of the three mine goals is set by any level in the constructor, so these three
		// blocks add nothing unless goals are changed elsewhere.
		goal = (int)eGoal.kMine;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Destroy "+mLevelArray[levelID].goals[goal]+" Mine"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		goal = (int)eGoal.kLimpetMine;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Destroy "+mLevelArray[levelID].goals[goal]+" Limpet Mine"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		goal = (int)eGoal.kProximityMine;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Destroy "+mLevelArray[levelID].goals[goal]+" Proximity Mine"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		// Index 16 targets 3 here, which produces "Activate 3 Reactors". The Scanner text below
		// never adds a plural.
		goal = (int)eGoal.kActivator;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Activate "+mLevelArray[levelID].goals[goal]+" Reactor"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		goal = (int)eGoal.kScanner;
		// The Scanner text has no plural suffix, so a target of 2 would read "Activate 2 Scanner".
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Activate "+mLevelArray[levelID].goals[goal]+" Scanner"));

		goal = (int)eGoal.kArtifact;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Collect "+mLevelArray[levelID].goals[goal]+" Artifact"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		goal = (int)eGoal.kAncientDoor;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Open "+mLevelArray[levelID].goals[goal]+" Elder Gate"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		// The count is still stored in amount and used for the progress test, even though the text
		// does not show it.
		goal = (int)eGoal.kShipwreck;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Find 'Goliath' Mining Vessel"));
		
		goal = (int)eGoal.kAlienDevice;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Find "+mLevelArray[levelID].goals[goal]+" Alien Device"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		goal = (int)eGoal.kTDrone;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Collect "+mLevelArray[levelID].goals[goal]+" TDrone"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		goal = (int)eGoal.kCollectorRed;
		// The collector goals use "Deliver" with the same digit grouping as the crystallite
		// "Gather" goals. They are checked against their own goalState slots (17, 18, 19), not the
		// crystallite slots (2, 3, 4).
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Deliver " + mLevelArray[levelID].goals[goal].ToString("###,###") + " Units Red Crystallite"));
		
		goal = (int)eGoal.kCollectorYellow;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Deliver " + mLevelArray[levelID].goals[goal].ToString("###,###") + " Units Yellow Crystallite"));
		
		goal = (int)eGoal.kCollectorBlue;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Deliver " + mLevelArray[levelID].goals[goal].ToString("###,###") + " Units Blue Crystallite"));
		
		goal = (int)eGoal.kRelic;
		if(mLevelArray[levelID].goals[goal] > 0)
			if(goalState == null || goalState[goal] < mLevelArray[levelID].goals[goal])
				retVal.Add(new cObjective((eGoal)goal, mLevelArray[levelID].goals[goal], "Collect "+mLevelArray[levelID].goals[goal]+" Relic"+(mLevelArray[levelID].goals[goal] < 2?"":"s")));
		
		// Returns an empty list when the level has no positive goals or when every goal has
		// reached its target. The list is built fresh on each call.
		return retVal;
	}
}
