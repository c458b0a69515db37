/*
 * Sets up a level scene once, at load. Awake removes the layers that do not fit the chosen
 * difficulty and hides the template objects. It then decides which grouped nodes in the scene stay
 * enabled or get content: crystals, koronite, fossils, light platforms, hollow rocks, boulders and
 * vases. It spawns resource prefabs into the chosen nodes, links nearby hazards to each other, and
 * wires energy, scanner and trafo connections by matching IDs. The results go into public lists
 * that other scripts read, and a light sampler and a grid accelerator are built over the map box.
 * Only the sound clips whose object types occur under /Level are registered. The order of steps in
 * Awake matters, because later steps append to lists that earlier steps replace, and some steps
 * read objects that earlier steps switched on or off.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LevelBuilder : MonoBehaviour
{
	public Transform aShipStartPos;
	public bool aUseEditorStartPos;
	public Transform[] aShipStartPosEditor = new Transform[1];
	/// <summary>
	/// Corners of the map rectangle. Both the light sampler and the grid accelerator are built over
	/// this box, from positions copied once in Awake. Moving these transforms later does not change
	/// either structure.
	/// </summary>
	public Transform aMapBoundingBoxMin;
	public Transform aMapBoundingBoxMax;
	/// <summary>
	/// Number of accelerator voxels along x and y. SetAccelVoxel uses aGridResX to split its linear
	/// voxel cursor into column and row, and uses the product as the wrap-around point. Both values
	/// must therefore stay equal to what LGridAccel2D was built with in Awake.
	/// </summary>
	public int aGridResX = 11;
	public int aGridResY = 11;
	public bool aSuppressObjectiveMessage;
	public bool aSuppressSubtaskMessage;
	public bool aSuppressFossilMessages;
	/// <summary>
	/// The definition arrays are indexed by group. Entry i configures every scene node whose
	/// aGroupID equals i. Nodes whose group ID lies outside the array's range are never touched by
	/// the matching Set method.
	/// </summary>
	public sCrystal[] aCrystalDefinition;
	public sKoronite[] aKoroniteDefinition;
	public sFossil[] aFossilDefinition;
	public sLightPlatform[] aLightPlatformDefinition;
	public sHollowRock[] aHollowRockDefintion;
	public sBolder[] aBolderDefintion;
	public sVase[] aVaseDefintion;

	/// <summary>
	/// Taken from the clock when the component is created, so each load draws a different layout.
	/// The explicit cast from long keeps only the low 32 bits of the tick count in the default
	/// unchecked context, so the seed can be negative.
	/// </summary>
	private int mSeed = (int)DateTime.Now.Ticks;
	/// <summary>
	/// The single noise source for every random choice in this class. Callers vary the key they
	/// pass by adding constants, group indices or element indices to mSeed.
	/// </summary>
	private LNoise mNoise = new LNoise();
	/// <summary>
	/// Link radii in world units for SetLimpetMines, SetProximityMines and SetGasPlants. A pair
	/// that lies within one radius but not the other is linked in one direction only. Example: a
	/// limpet and a proximity mine 4 units apart; the limpet lists the mine, but the mine does not
	/// list the limpet.
	/// </summary>
	private const float cLimpetMineProximityRange = 5;
	private const float cProximityMineProximityRange = 2.5f;
	private const float cGasPlantProximityRange = 2.5f;

	//placed objects
	public List<Crystal> aCrystalScripts = new List<Crystal>();
	/// <summary>
	/// These public lists are filled during Awake. Some come from the static Get helpers below;
	/// others are extended by appending content spawned inside hollow rocks, boulders and vases. So
	/// aKoroniteScripts, for example, mixes scene deposits with spawned prefabs that start
	/// inactive.
	/// </summary>
	public List<Koronite> aKoroniteScripts = new List<Koronite>();
	public List<Fossil> aFossilScripts = new List<Fossil>();
	public List<MasterFossil> aMasterFossilScripts = new List<MasterFossil>();
	public List<Artifact> aArtifactScripts = new List<Artifact>();
	public List<AlienDisc> aAlienDiscScripts = new List<AlienDisc>();
	public List<Relic> aRelicScripts = new List<Relic>();
	public List<TDroneBox> aTDroneBoxScripts = new List<TDroneBox>();
	public List<EnergyPlant> aEnergyPlantScripts = new List<EnergyPlant>();
	public List<HollowRock> aHollowRockScripts = new List<HollowRock>();
	public List<Bolder> aBolderScripts = new List<Bolder>();
  public List<AncientBolder> aAncientBolderScripts = new List<AncientBolder>();
	public List<Stalagtite> aStalagtiteScripts = new List<Stalagtite>();
	public List<Trafo> aTrafoScripts = new List<Trafo>();
	public List<Cable> aCableScripts = new List<Cable>();
	public List<LimpetMine> aLimpetMineScripts = new List<LimpetMine>();
	public List<ProximityMine> aProximityMineScripts = new List<ProximityMine>();
	public List<AncientDoor> aAncientDoorScripts = new List<AncientDoor>();
	public List<Switch> aSwitchScripts = new List<Switch>();
	public List<Vase> aVaseScripts = new List<Vase>();
	public List<GlassContainer> aGlassContainerScripts = new List<GlassContainer>();
	public List<GasPlant> aGasPlantScripts = new List<GasPlant>();
	public List<Spore> aSporeScripts = new List<Spore>();
	public List<IceSpike> aIceSpikeScripts = new List<IceSpike>();

	/// <summary>
	/// Shared HUD into which SetAncientDoors writes the switch type for each door slot.
	/// </summary>
	private HUDAncientDoor mHUDAncientDoorScript;
	private GlobalData mGlobalDataScript;
	/// <summary>
	/// Light objects collected by GetForegroundLights. The list must be filled before the light
	/// sampler is constructed in Awake, because the constructor receives it.
	/// </summary>
	private List<GameObject> mFGLightArray = new List<GameObject>();

	private LAudioPool mAudioPool;

	private LGridAccel2D mGridAccel;
	/// <summary>
	/// Per-call toggle budget of SetAccelVoxel. The same constant is passed to the grid
	/// accelerator's constructor and to many AddClip calls, so changing it affects all three.
	/// </summary>
	private const int cAccelMaxObjToggle = 10;
	/// <summary>
	/// Linear cursor over the voxel grid, running from 0 to aGridResX*aGridResY-1. It persists
	/// between SetAccelVoxel calls, so each call resumes where the previous one stopped.
	/// </summary>
	private int mVoxelID;
	/// <summary>
	/// Voxels whose centre lies closer than this distance to the position passed to SetAccelVoxel
	/// are switched on; all others are switched off.
	/// </summary>
	private const float cAccelVoxelRadius = 14.0f;

	private LLightSampler2D mLightSampler;

	public enum eColor
	{
		kUser = 0,
		kBlue = 1,
		kCyan = 2,
		kRed = 3,
		kOrange = 4,
		kYellow = 5,
		kPurple = 6,
		kGreen = 7,
		kWhite = 8
	};

	/// <summary>
	/// Runs the whole setup in one fixed sequence. mGlobalDataScript must be assigned before
	/// DifficultyAdjustment and InitAudioPool read it. mHUDAncientDoorScript must be assigned
	/// before SetAncientDoors writes into it.
	/// </summary>
	public void Awake()
	{
		// Each lookup needs a scene object with exactly this name that carries the named
		// component. GetComponent(string) combined with "as" yields null if the component is
		// absent.
		mHUDAncientDoorScript = GameObject.Find("AncientDoorHUD").GetComponent("HUDAncientDoor") as HUDAncientDoor;
		mGlobalDataScript = GameObject.Find("GlobalData").GetComponent("GlobalData") as GlobalData;
		mAudioPool = GameObject.Find("AudioControl").GetComponent("LAudioPool") as LAudioPool;

		//disable all src content
		LAUX.FindGameObject("SourceObjects").SetActiveRecursively(false);
		// The editor source root is optional, so it is only disabled when it exists. With both
		// template roots inactive, FindObjectsOfType skips the template copies, so the Set methods
		// below see only real level nodes.
		GameObject srcEdit = LAUX.FindGameObject("SourceObjectsEdit");
		if (srcEdit != null) srcEdit.SetActiveRecursively(false);

		//randomize objects
    DifficultyAdjustment();
		// SetKoronite and SetFossils replace aKoroniteScripts and aFossilScripts wholesale. They
		// must run before SetHollowRocks, SetBolders and SetVases, which append spawned content to
		// those same lists. Swapping the order would drop the spawned entries.
		SetCrystals();
		SetKoronite();
		SetFossils();
		SetLightPlatforms();
    // SetArtifacts and SetLimpetMines rebuild their lists before SetHollowRocks appends rock
    // content to them. Limpet mines spawned in rocks are created after the neighbour linking step,
    // so they get no neighbour lists from it.
    SetArtifacts();
    SetLimpetMines();
    SetProximityMines();
    SetGasPlants();
	  SetGravityCores();
		SetAncientDoors();
    // The relic list is gathered here and extended by SetHollowRocks on the next line. Rebuilding
    // it after that call would lose the spawned relics, because they are inactive and
    // FindObjectsOfType would not return them.
    aRelicScripts = GetRelics();
		SetHollowRocks();
		SetBolders();
		SetVases();

		// These lists are taken after all node selection above, so they hold only objects that are
		// still active at this point. aBolderScripts lists the boulder nodes themselves, not the
		// koronite spawned inside them.
		aEnergyPlantScripts = GetActiveEnergyPlants();
		aBolderScripts = GetBolders();
    aAncientBolderScripts = GetAncientBolders();
		aStalagtiteScripts = GetStalagtites();
		aTrafoScripts = GetTrafos();
		aCableScripts = GetCables();
		aAlienDiscScripts = GetAlienDiscs();
    aTDroneBoxScripts = GetTDroneBoxes();
		aVaseScripts = GetVases();
		aGlassContainerScripts = GetGlassContainer();
		aSporeScripts = GetSpores();
		aIceSpikeScripts = GetIceSpikes();

		//setup auto connections
		SetEnergySockets();
		// The connection steps run after node selection, so objects switched off earlier are not
		// found and not linked. SetLamps and SetCables only read mSeed.
		SetScannerConnections();
		SetLamps();
		SetCables();
		// Fills mFGLightArray, which the light sampler constructor uses next. The sampler gets one
		// cell per two world units of the map box on each axis, with a minimum of 2. For example,
		// a box 40 by 7 units gives 20 by 3 cells, and a width of 3 units gives 2 cells.
		GetForegroundLights();

		//initialize light sampler
		mLightSampler = new LLightSampler2D(aMapBoundingBoxMin.position, aMapBoundingBoxMax.position, Math.Max((int)((aMapBoundingBoxMax.position.x - aMapBoundingBoxMin.position.x)*0.5f),2), Math.Max((int)((aMapBoundingBoxMax.position.y - aMapBoundingBoxMin.position.y)*0.5f),2), mFGLightArray);

		//initilize and fill grid accelerator
		mGridAccel = new LGridAccel2D(aMapBoundingBoxMin.position, aMapBoundingBoxMax.position, aGridResX, aGridResY, cAccelMaxObjToggle);
		// Objects are registered from every root named _Accel, together with the hierarchy below
		// it. An object is added only if it is active at this moment and carries one of the
		// component types listed in ScriptFilter. Objects that are inactive at start never enter
		// the grid here.
		List<GameObject> accelLayer = LAUX.FindGameObjects("_Accel");
		foreach (GameObject accelRoot in accelLayer)
		{
			List<GameObject> hierarchyList = new List<GameObject>();
			LAUX.GetHierarchy(ref hierarchyList, accelRoot);

			foreach (GameObject accelObj in hierarchyList)
			{
				//only consider active objects (will not pick up objects disabled at start/with toggle script at start time!)
				//doesn't pick up Parent entities in the hierarchy as well, so ideally add from each script (awake)
				//however, since toggle script sleeps, we would have to call grid accel's add at toggling instead of in the awake)
				if (accelObj.active && ScriptFilter(accelObj)) mGridAccel.Add(accelObj.transform);
			}
		}
		// Starts the SetAccelVoxel sweep at the first voxel.
		mVoxelID = 0;

		//setup audio pool
		InitAudioPool();
	}

	/// <summary>
	/// Returns true at the first component type name in the list that the object carries, checking
	/// with GetComponent(string) in list order. The array is rebuilt on every call, which happens
	/// once per object visited in Awake. A new script type reaches the accelerator only if its name
	/// is added to this list.
	/// </summary>
	private bool ScriptFilter(GameObject obj)
	{
		//filter by Script type names
		string[] filterArr = new string[]
		{
			"AcidCloudPlant", "AcidPuffPlant", "ActivationRegion", "Activator", "AlienDisc", "AncientBolder", "AncientCollector",
			"AncientDoor", "AncientWarpGate", "Artifact", "Blocker", "BlockerRegion", "Bolder", "Cable", "Collapse", "Crystal",
			"DarkRegion", "Debris", "DebrisRegion", "Discharger", "Door", "Drone", "DroneRegion", "Earthquake", "EarthquakeRegion",
			"EnergyPlant", "EnvSoundRegion", "ExplosionRegion", "Fire", "FlashLight", "Fog", "Fossil", "GasPlant", "Gate",
			"GateRegion", "GlassContainer", "GravityCore", "HollowRock", "IceSpike", "ImpulseLight", "InnerAncientDoor", "JumpLight",
			"Koronite", "KoroniteDepot", "Lamp", "LaserBarrier", "LaserBarrierRegion", "Lightbeam", "LightningRegion", "LightPlatform",
			"LimpetMine", "MasterFossil", "MovingLight", "MusicRegion", "Overlay", "OverlayRegion", "PathRoller", "PathRollerRegion",
			"PlantAnim", "PlasmaGun", "ProximityMine", "ProximityMineRegion", "RadiationRegion", "Scanner", "SeismicExplo",
			"SeismicExploRegion", "Sensor", "ShrinkPlant", "Spore", "Stalagtite", "Switch", "TargetRegion", "TargetSensor", "TDrone",
			"TDroneBox", "Trafo", "Vase", "Ventilator", "WarpGate", "Waterfall", "WindRegion",
			"MeshCollider", "BoxCollider", // also add mesh collider
		};

		foreach (string name in filterArr)
		{
			if (obj.GetComponent(name) != null) return true;
		}

		return false;
	}

	/// <summary>
	/// For each hollow-rock group, exactly one node is enabled and receives content of the type its
	/// definition names; the other nodes of the group get aGlobalEnable false. The content is
	/// instantiated from the templates under SourceObjects, offset in the rock's own frame, then
	/// deactivated and appended to the matching public list. The rock keeps a reference to it in
	/// aContentObj. Groups without nodes are skipped silently, unlike boulders and vases, which log
	/// an error.
	/// </summary>
	private void SetHollowRocks()
	{
		GameObject[] koronitePrefablist = new GameObject[1] 
		{
			LAUX.FindGameObjectFullPath("/SourceObjects/Koronite/KoroniteA")
		};

		GameObject[] fossilPrefablist = new GameObject[2] 
		{
			LAUX.FindGameObjectFullPath("/SourceObjects/Fossils/FossilA"),
			LAUX.FindGameObjectFullPath("/SourceObjects/Fossils/FossilB")
		};

		GameObject[] artifactPrefablist = new GameObject[1] 
		{
			LAUX.FindGameObjectFullPath("/SourceObjects/Artifacts/ArtifactA")
		};

		GameObject[] limpetMinePrefablist = new GameObject[1] 
		{
			LAUX.FindGameObjectFullPath("/SourceObjects/LimpetMine")
		};

		GameObject[] relicPrefablist = new GameObject[1] 
		{
			LAUX.FindGameObjectFullPath("/SourceObjects/RelictA")
		};

		HollowRock[] nodes = FindObjectsOfType(typeof(HollowRock)) as HollowRock[];
		int groups = aHollowRockDefintion.Length;
		int numAll = nodes.Length;

		//for each group get the number of nodes
		for (int i = 0; i < groups; i++)
		{
			// Collects the indices of the nodes in group i, in the order FindObjectsOfType
			// returned them. Every node is scanned once per group, so the cost grows with groups
			// times nodes.
			List<int> stack = new List<int>();
			for (int j = 0; j < numAll; j++)
			{
				if (nodes[j].aGroupID == i)
				{
					stack.Add(j);
				}
			}

			int numNodes = stack.Count;

			// idOn scales the noise value by the group size and by 0.999, then truncates. With 4
			// nodes and a value of 0.6 it gives (int)2.3976 = 2. A value of exactly 1.0 still
			// gives 3, not an index past the end of the group.
			if (numNodes > 0)
			{
				//pick one node ID to activate for this group
				int idOn = (int)((mNoise.RandomNumberNorm(mSeed + i) * numNodes) * 0.999f);

				//for each node in group
				for (int j = 0; j < numNodes; j++)
				{
					// Rocks that are not chosen only lose aGlobalEnable; their game objects stay
					// active. GetActiveHollowRocks checks both flags, so these rocks are left out
					// of its list.
					if (j != idOn) 
					{
						//turn off
						nodes[stack[j]].aGlobalEnable = false;
					}
					else
					{
						// activate
						nodes[stack[j]].aGlobalEnable = true;

						//instantiate and attach based on individual resource type
						Transform trOrig = nodes[stack[j]].transform;

						// prefabID reads the same noise key as idOn, scaled by numNodes and by
						// 1000, and is reduced modulo the template count where it is used. With 4
						// nodes and a value of 0.6 it is 2400, which picks index 0 of the
						// two-entry fossil list.
						int prefabID = (int)(mNoise.RandomNumberNorm(mSeed + i) * numNodes * 1000);

						// Each content branch places its prefab at its own offset in the rock's
						// frame, rotated by trOrig.rotation, and sets the content script's fields
						// before deactivating it. A content value that matches no branch leaves
						// the chosen rock enabled with no content object.
						if (aHollowRockDefintion[i].content == HollowRock.eContent.kKoronite)
						{
							nodes[stack[j]].aContentObj = Instantiate(koronitePrefablist[prefabID % koronitePrefablist.Length], trOrig.position + trOrig.rotation * new Vector3(0.0f, 0.3f, 0.0f), trOrig.rotation) as GameObject;
							Koronite korScript = nodes[stack[j]].aContentObj.GetComponent("Koronite") as Koronite;
							korScript.aResource = aHollowRockDefintion[i].resource;
							korScript.aGlobalEnable = true;
							// Deactivated right after spawning, so the deposit stays hidden until
							// something activates it. FindObjectsOfType-based helpers such as
							// GetActiveKoronite will not find it; it is reachable only through
							// aKoroniteScripts and the rock's aContentObj.
							korScript.gameObject.SetActive( false );
							aKoroniteScripts.Add(korScript);
						}
						else if (aHollowRockDefintion[i].content == HollowRock.eContent.kFossil)
						{
							// Fossil content is placed slightly up and forward of the rock, at
							// 0.05 and 0.1 in the rock's frame. The other content types are only
							// moved up.
							nodes[stack[j]].aContentObj = Instantiate(fossilPrefablist[prefabID % fossilPrefablist.Length], trOrig.position + trOrig.rotation * new Vector3(0.0f, 0.05f, 0.1f), trOrig.rotation) as GameObject;
							Fossil fosScript = nodes[stack[j]].aContentObj.GetComponent("Fossil") as Fossil;
							fosScript.aResource = aHollowRockDefintion[i].resource;
							fosScript.aGlobalEnable = true;
							fosScript.gameObject.SetActive( false );
							aFossilScripts.Add(fosScript);
						}
						else if (aHollowRockDefintion[i].content == HollowRock.eContent.kArtifact)
						{
							// Artifacts always use the first artifact template instead of a
							// prefabID pick. They take their identity from the definition's
							// artifactID and artifactFragmentID.
							nodes[stack[j]].aContentObj = Instantiate(artifactPrefablist[0], trOrig.position + trOrig.rotation * new Vector3(0.0f, 0.4f, 0.0f), trOrig.rotation) as GameObject;
							Artifact artScript = nodes[stack[j]].aContentObj.GetComponent("Artifact") as Artifact;
							artScript.aGatherConeAngle = 45.0f;
							artScript.aGlobalEnable = true;
							artScript.gameObject.SetActive( false );
							artScript.aArtifactID = aHollowRockDefintion[i].artifactID;
							artScript.aFragmentID = aHollowRockDefintion[i].artifactFragmentID;
							aArtifactScripts.Add(artScript);
						}
						else if (aHollowRockDefintion[i].content == HollowRock.eContent.kLimpetMine)
						{
							// A trigger delay of 0.5 and a trigger radius of 2.2 are set here for
							// mines placed in rocks only; mines placed directly in the scene keep
							// their own values.
							nodes[stack[j]].aContentObj = Instantiate(limpetMinePrefablist[prefabID % limpetMinePrefablist.Length], trOrig.position + trOrig.rotation * new Vector3(0.0f, 0.4f, 0.0f), trOrig.rotation) as GameObject;
							LimpetMine limScript = nodes[stack[j]].aContentObj.GetComponent("LimpetMine") as LimpetMine;
							// Mines placed in rocks are marked non-floating. SetGravityCores
							// collects only floating limpets.
							limScript.aIsFloating = false;
							limScript.gameObject.SetActive( false );
							limScript.aGlobalDelay = 0.5f;
							limScript.aTriggerRadius = 2.2f;
							Transform trSrc = limScript.transform;
							// Random pitch and yaw from two further noise keys, each value
							// multiplied by 360 degrees; roll stays 0. This replaces the rotation
							// copied from the rock at instantiation.
							trSrc.localRotation = Quaternion.Euler(new Vector3(mNoise.RandomNumber(mSeed + i + 987) * 360.0f, mNoise.RandomNumber(mSeed + i + 876) * 360, 0));
							aLimpetMineScripts.Add(limScript);
						}
						else if (aHollowRockDefintion[i].content == HollowRock.eContent.kRelic)
						{
							// Relic content gets no settings beyond deactivation. It is appended
							// to aRelicScripts, which GetRelics filled just before this method
							// ran.
							nodes[stack[j]].aContentObj = Instantiate(relicPrefablist[prefabID % relicPrefablist.Length], trOrig.position + trOrig.rotation * new Vector3(0.0f, 0.4f, 0.0f), trOrig.rotation) as GameObject;
							Relic relScript = nodes[stack[j]].aContentObj.GetComponent("Relic") as Relic;
							relScript.gameObject.SetActive( false );
							aRelicScripts.Add(relScript);
						}
					}
				}
			}
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aHollowRockScripts = GetActiveHollowRocks();
	}

	/// <summary>
	/// Puts a koronite deposit into one boulder node per group, chosen as in SetHollowRocks, with
	/// its resource amount taken from the group's sBolder entry. The other boulder nodes are left
	/// as they are. Only the spawned deposit is deactivated and appended to aKoroniteScripts. An
	/// empty group is logged as an error and skipped.
	/// </summary>
	private void SetBolders()
	{
		GameObject[] prefablist = new GameObject[2] 
		{
			LAUX.FindGameObjectFullPath("/SourceObjects/Koronite/KoroniteB"),
			LAUX.FindGameObjectFullPath("/SourceObjects/Koronite/KoroniteC")
		};

		Bolder[] nodes = FindObjectsOfType(typeof(Bolder)) as Bolder[];
		int groups = aBolderDefintion.Length;
		int numAll = nodes.Length;

		//for each group get the number of nodes
		for (int i = 0; i < groups; i++)
		{
			List<int> stack = new List<int>();
			for (int j = 0; j < numAll; j++)
			{
				if (nodes[j].aGroupID == i)
				{
					stack.Add(j);
				}
			}

			int numNodes = stack.Count;
			if (numNodes == 0)
			{
				Debug.LogError("No bolder nodes in scene for group " + i);
			}

			if (numNodes > 0)
			{
				//pick one node ID to activate for this group
				int idOn = (int)((mNoise.RandomNumberNorm(mSeed + i) * numNodes) * 0.999f);

				//for each node in group
				for (int j = 0; j < numNodes; j++)
				{
					if (j == idOn) //activate
					{
						//instantiate and attach based on individual resource type
						Transform trSrc = nodes[stack[j]].transform;

						// With two koronite templates, an even prefabID picks KoroniteB and an odd
						// one picks KoroniteC; for example, 2400 gives KoroniteB.
						int prefabID = (int)(mNoise.RandomNumberNorm(mSeed + i) * numNodes * 1000);
						nodes[stack[j]].aContentObj = Instantiate(prefablist[prefabID % prefablist.Length], trSrc.position, trSrc.rotation) as GameObject;
						Koronite korScript = nodes[stack[j]].aContentObj.GetComponent("Koronite") as Koronite;
						korScript.aResource = aBolderDefintion[i].resource;
						korScript.aGlobalEnable = true;
						// SetActiveRecursively also sets the active flag of every child of the
						// spawned deposit, whereas the hollow-rock branches use SetActive on the
						// root only.
						korScript.gameObject.SetActiveRecursively( false );

						aKoroniteScripts.Add(korScript);
					}
				}
			}
		}
	}

	/// <summary>
	/// Works like SetBolders but is driven by aVaseDefintion. Both methods key the noise on mSeed +
	/// i, so a vase group and a boulder group with the same index and the same node count pick the
	/// same position in their stacks and the same template.
	/// </summary>
	private void SetVases()
	{
		GameObject[] prefablist = new GameObject[2] 
		{
			LAUX.FindGameObjectFullPath("/SourceObjects/Koronite/KoroniteB"),
			LAUX.FindGameObjectFullPath("/SourceObjects/Koronite/KoroniteC")
		};

		Vase[] nodes = FindObjectsOfType(typeof(Vase)) as Vase[];
		int groups = aVaseDefintion.Length;
		int numAll = nodes.Length;

		//for each group get the number of nodes
		for (int i = 0; i < groups; i++)
		{
			List<int> stack = new List<int>();
			for (int j = 0; j < numAll; j++)
			{
				if (nodes[j].aGroupID == i)
				{
					stack.Add(j);
				}
			}

			int numNodes = stack.Count;
			if (numNodes == 0)
			{
				Debug.LogError("No vase nodes in scene for group " + i);
			}

			if (numNodes > 0)
			{
				//pick one node ID to activate for this group
				int idOn = (int)((mNoise.RandomNumberNorm(mSeed + i) * numNodes) * 0.999f);

				//for each node in group
				for (int j = 0; j < numNodes; j++)
				{
					if (j == idOn) //activate
					{
						//instantiate and attach based on individual resource type
						Transform trSrc = nodes[stack[j]].transform;

						int prefabID = (int)(mNoise.RandomNumberNorm(mSeed + i) * numNodes * 1000);
						nodes[stack[j]].aContentObj = Instantiate(prefablist[prefabID % prefablist.Length], trSrc.position, trSrc.rotation) as GameObject;
						Koronite korScript = nodes[stack[j]].aContentObj.GetComponent("Koronite") as Koronite;
						korScript.aResource = aVaseDefintion[i].resource;
						korScript.aGlobalEnable = true;
						korScript.gameObject.SetActiveRecursively( false );

						aKoroniteScripts.Add(korScript);
					}
				}
			}
		}
	}
  
	/// <summary>
	/// Leaves each crystal group with exactly numNodesRed + numNodesYellow + numNodesBlue active
	/// crystals, typed red first, then yellow, then blue, in stack order. Every node of the group
	/// is disabled first, so any node the walk skips or never reaches stays off. If a group has too
	/// few nodes, the error is logged and the whole group stays disabled.
	/// </summary>
	private void SetCrystals()
	{
		Crystal[] nodes = FindObjectsOfType(typeof(Crystal)) as Crystal[];
		int groups = aCrystalDefinition.Length;
		int numAll = nodes.Length;

		//for each group get the number of nodes
		for (int i = 0; i < groups; i++)
		{
			List<int> stack = new List<int>();
			for (int j = 0; j < numAll; j++)
			{
				if (nodes[j].aGroupID == i)
				{
					stack.Add(j);
					// Every node in the group starts disabled; the walk below re-enables only the
					// nodes it keeps.
					nodes[j].aGlobalEnable = false;
					nodes[j].gameObject.SetActive( false );
				}
			}

			int numNodes = stack.Count;
			int numRed = aCrystalDefinition[i].numNodesRed;
			int numYel = aCrystalDefinition[i].numNodesYellow;
			int numBlu = aCrystalDefinition[i].numNodesBlue;
			int numTotal = numRed + numYel + numBlu;

			//check num nodes to meet requirements
			if (numNodes < numTotal) Debug.LogError("Insufficient crystal nodes in scene for group " + i + " (" + numNodes + "/" + numTotal + ")");
			else
			{

				//decide how many crystals to turn off
				int numOff = numNodes - numTotal;

				//activate / inactivate and set types
				int stackPos = 0;
				// Each pass uses up either one allowed skip (numOff) or one required crystal
				// (numTotal). Their sum starts at numNodes, so stackPos never runs past the group.
				// Once all skips are spent, every remaining node is used. Example: 5 nodes with
				// one crystal of each colour gives numOff 2; a node is skipped when its noise
				// value is below 0.333 and skips remain.
				while (numTotal > 0)
				{
					if (numOff > 0 && mNoise.RandomNumberNorm(mSeed + 4567 + i*1000 + stackPos) < 0.333f)
					{
						numOff--;
					}
					else
					{
						//set type
						if (numRed > 0)
						{
							// Colours are handed out in a fixed order. Only which nodes are
							// skipped is random, so red always lands on the earliest kept nodes
							// and blue on the latest.
							nodes[stack[stackPos]].aCrystalType = Crystal.eCrystalType.kRed;
							numRed--;
						}
						else if (numYel > 0)
						{
							nodes[stack[stackPos]].aCrystalType = Crystal.eCrystalType.kYellow;
							numYel--;
						}
						else
						{
							nodes[stack[stackPos]].aCrystalType = Crystal.eCrystalType.kBlue;
							numBlu--;
						}

						//activate
						nodes[stack[stackPos]].aGlobalEnable = true;
						nodes[stack[stackPos]].gameObject.SetActive( true );
						nodes[stack[stackPos]].aResource = aCrystalDefinition[i].resourcesPerNode;
						numTotal--;
					}

					stackPos++;
				}
			}
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aCrystalScripts = GetActiveCrystals();
	}

	/// <summary>
	/// The same keep-or-skip walk as SetCrystals, with a skip threshold of 0.5. It activates
	/// numNodes deposits per group, recursively, and gives each one the group's resourcesPerNode
	/// and its own seed. Groups with too few nodes stay fully disabled. The GetActiveKoronite call
	/// at the end replaces aKoroniteScripts, so later spawning steps must run after this method.
	/// </summary>
	private void SetKoronite()
	{
		Koronite[] nodes = FindObjectsOfType(typeof(Koronite)) as Koronite[];
		int groups = aKoroniteDefinition.Length;
		int numAll = nodes.Length;

		//for each group get the number of nodes
		for (int i = 0; i < groups; i++)
		{
			List<int> stack = new List<int>();
			for (int j = 0; j < numAll; j++)
			{
				if (nodes[j].aGroupID == i)
				{
					stack.Add(j);
					nodes[j].aGlobalEnable = false;
					nodes[j].gameObject.SetActiveRecursively( false );
				}
			}

			int numNodes = stack.Count;
			int numTotal = aKoroniteDefinition[i].numNodes;

			//check num nodes to meet requirements
			if (numNodes < numTotal) Debug.LogError("Insufficient koronite nodes in scene for group " + i + " (" + numNodes + "/" + numTotal + ")");
			else
			{
				//decide how many nodes to turn off
				int numOff = numNodes - numTotal;

				//activate / inactivate
				int stackPos = 0;
				while (numTotal > 0)
				{
					// The skip threshold here is 0.5, against 0.333 for crystals. The noise key
					// spaces groups 1000 apart and steps by stack position.
					if (numOff > 0 && mNoise.RandomNumberNorm(mSeed + 4567 + i*1000 + stackPos) < 0.5f)
					{
						numOff--;
					}
					else
					{
						//activate
						nodes[stack[stackPos]].aGlobalEnable = true;
						nodes[stack[stackPos]].gameObject.SetActiveRecursively( true );
						nodes[stack[stackPos]].aResource = aKoroniteDefinition[i].resourcesPerNode;
						// The per-deposit seed is the noise value scaled by 678. Its key adds the
						// group index and the stack position directly to mSeed, without the 1000
						// spacing used in the skip test above.
						nodes[stack[stackPos]].aSeed = mNoise.RandomNumber(i + mSeed + stackPos) * 678; //small seed offset

						numTotal--;
					}

					stackPos++;
				}
			}
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aKoroniteScripts = GetActiveKoronite();
	}

	/// <summary>
	/// The same walk as SetKoronite, applied to fossil nodes. Kept fossils always hold a resource
	/// of 1, because sFossil carries only a count. Deactivation here uses SetActive, which, unlike
	/// SetActiveRecursively, leaves the children's own active flags unchanged.
	/// </summary>
	private void SetFossils()
	{
		Fossil[] nodes = FindObjectsOfType(typeof(Fossil)) as Fossil[];
		int groups = aFossilDefinition.Length;
		int numAll = nodes.Length;

		//for each group get the number of nodes
		for (int i = 0; i < groups; i++)
		{
			List<int> stack = new List<int>();
			for (int j = 0; j < numAll; j++)
			{
				if (nodes[j].aGroupID == i)
				{
					stack.Add(j);
					nodes[j].aGlobalEnable = false;
					nodes[j].gameObject.SetActive( false );
				}
			}

			int numNodes = stack.Count;
			int numTotal = aFossilDefinition[i].numNodes;

			//check num nodes to meet requirements
			if (numNodes < numTotal) Debug.LogError("Insufficient fossil nodes in scene for group " + i + " (" + numNodes + "/" + numTotal + ")");
			else
			{
				//decide how many nodes to turn off
				int numOff = numNodes - numTotal;

				//activate / inactivate
				int stackPos = 0;
				while (numTotal > 0)
				{
					if (numOff > 0 && mNoise.RandomNumberNorm(mSeed + 4567 + i*1000 + stackPos) < 0.5f)
					{
						numOff--;
					}
					else
					{
						//activate
						nodes[stack[stackPos]].aGlobalEnable = true;
						nodes[stack[stackPos]].gameObject.SetActive( true );
						nodes[stack[stackPos]].aResource = 1;

						numTotal--;
					}

					stackPos++;
				}
			}
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aFossilScripts = GetActiveFossils();
	}

	/// <summary>
	/// Visits every platform in each group and gives exactly numValid of them the state kValid.
	/// Valid platforms are activated and the MasterFossil on their child named NarulDead is
	/// enabled. The remaining platforms become kOff or kInvalid and their MasterFossil is disabled,
	/// but they are not deactivated. Every platform must have that child carrying a MasterFossil
	/// component before Awake runs.
	/// </summary>
	private void SetLightPlatforms()
	{
		LightPlatform[] nodes = FindObjectsOfType(typeof(LightPlatform)) as LightPlatform[];
		int groups = aLightPlatformDefinition.Length;
		int numAll = nodes.Length;

		//for each group get the number of nodes
		for (int i = 0; i < groups; i++)
		{
			List<int> stack = new List<int>();
			for (int j = 0; j < numAll; j++)
			{
				if (nodes[j].aGroupID == i) stack.Add(j);
			}

			int numNodes = stack.Count;
			int numTotal = aLightPlatformDefinition[i].numValid;

			//check num nodes to meet requirements
			if (numNodes < numTotal) Debug.LogError("Insufficient light platform nodes in scene for group " + i + " (" + numNodes + "/" + numTotal + ")");
			else
			{
				//decide how many platforms to turn off
				int numOff = numNodes - numTotal;

				//activate / inactivate
				for (int stackPos = 0; stackPos < numNodes; stackPos++)
				{
					// The MasterFossil is looked up before the branch because both outcomes set
					// its aGlobalEnable.
					MasterFossil mf = nodes[stack[stackPos]].transform.Find("NarulDead").GetComponent("MasterFossil") as MasterFossil;

					// A platform is rejected while skips remain and the noise value is below 0.5,
					// or unconditionally once all valid slots are filled. Because numOff +
					// numTotal always equals the number of platforms left, both counters reach
					// zero at the end. Example: 4 platforms with numValid 1. If the first draw is
					// 0.5 or more, platform 0 becomes valid, and the other three are rejected by
					// the numTotal == 0 test.
					if ((numOff > 0 && mNoise.RandomNumberNorm(mSeed + 4567 + i*1000 + stackPos) < 0.5f) || numTotal == 0)
					{
						if (mNoise.RandomNumberNorm(mSeed + 3579 + i*1000 + stackPos) < 0.3f)
						{
							nodes[stack[stackPos]].aState = LightPlatform.eState.kOff;
						}
						else
						{
							nodes[stack[stackPos]].aState = LightPlatform.eState.kInvalid;
						}

						//do not activate
						mf.aGlobalEnable = false;
						numOff--;
					}
					else
					{
						nodes[stack[stackPos]].aState = LightPlatform.eState.kValid;
						// Only valid platforms are explicitly activated. Because the activation is
						// recursive, it also activates the NarulDead child.
						nodes[stack[stackPos]].gameObject.SetActiveRecursively(true);

						//do activation
						mf.aGlobalEnable = true;
						numTotal--;
					}
				}
			}
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aMasterFossilScripts = GetActiveMasterFossils();
	}

	/// <summary>
	/// Enables every artifact found and rebuilds aArtifactScripts. FindObjectsOfType returns only
	/// active objects, so artifacts that are already inactive here are neither enabled nor listed.
	/// </summary>
	private void SetArtifacts()
	{
		Artifact[] nodes = FindObjectsOfType(typeof(Artifact)) as Artifact[];

		foreach (Artifact node in nodes)
		{
			node.aGlobalEnable = true;
			node.gameObject.SetActiveRecursively(true);
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aArtifactScripts = GetActiveArtifacts();
	}

	/// <summary>
	/// For every limpet mine, sets a float time offset and fills its neighbour lists with limpets,
	/// proximity mines, boulders, stalagtites and gas plants within cLimpetMineProximityRange. The
	/// lists are appended to and never cleared. Every pair is tested, so the cost grows with the
	/// square of the object counts. aLimpetMineScripts is rebuilt at the end.
	/// </summary>
	private void SetLimpetMines()
	{
		LimpetMine[] limpets = FindObjectsOfType(typeof(LimpetMine)) as LimpetMine[];
		ProximityMine[] proxis = FindObjectsOfType(typeof(ProximityMine)) as ProximityMine[];
		Bolder[] bolders = FindObjectsOfType(typeof(Bolder)) as Bolder[];
		Stalagtite[] stalags = FindObjectsOfType(typeof(Stalagtite)) as Stalagtite[];
		GasPlant[] gasplants = FindObjectsOfType(typeof(GasPlant)) as GasPlant[];

		// seedcounter gives each limpet its own noise key, in array order. The time offset is that
		// noise value times 123.
		int seedcounter = 0;
		foreach (LimpetMine limpet in limpets)
		{
			limpet.aFloatTimeOffset = mNoise.RandomNumber(mSeed + seedcounter++) * 123.0f;

			foreach (LimpetMine limpetFind in limpets)
			{
				// Comparing positions rather than references excludes the mine itself. It also
				// excludes any other limpet placed at exactly the same position.
				if (limpetFind.transform.position != limpet.transform.position)
				{
					if ((limpetFind.transform.position - limpet.transform.position).magnitude <= cLimpetMineProximityRange) 
						limpet.aLimpetMines.Add(limpetFind);
				}
			}

			foreach (ProximityMine proxiFind in proxis)
			{
				if ((proxiFind.transform.position - limpet.transform.position).magnitude <= cLimpetMineProximityRange) 
					limpet.aProximityMines.Add(proxiFind);
			}

			foreach (Bolder bolder in bolders)
			{
				if ((bolder.transform.position - limpet.transform.position).magnitude <= cLimpetMineProximityRange) 
					limpet.aBolders.Add(bolder);
			}

			foreach (Stalagtite stalag in stalags)
			{
				if ((stalag.transform.position - limpet.transform.position).magnitude <= cLimpetMineProximityRange) 
					limpet.aStalagtites.Add(stalag);
			}

			foreach (GasPlant gasplant in gasplants)
			{
				if ((gasplant.transform.position - limpet.transform.position).magnitude <= cLimpetMineProximityRange) 
					limpet.aGasPlants.Add(gasplant);
			}
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aLimpetMineScripts = GetLimpetMines();
	}

	/// <summary>
	/// The same linking as SetLimpetMines, seen from each proximity mine, with the shorter range of
	/// 2.5 units and without a time offset.
	/// </summary>
	private void SetProximityMines()
	{
		ProximityMine[] proxis = FindObjectsOfType(typeof(ProximityMine)) as ProximityMine[];
		LimpetMine[] limpets = FindObjectsOfType(typeof(LimpetMine)) as LimpetMine[];
		Bolder[] bolders = FindObjectsOfType(typeof(Bolder)) as Bolder[];
		Stalagtite[] stalags = FindObjectsOfType(typeof(Stalagtite)) as Stalagtite[];
		GasPlant[] gasplants = FindObjectsOfType(typeof(GasPlant)) as GasPlant[];

		foreach (ProximityMine proxi in proxis)
		{
			foreach (ProximityMine proxiFind in proxis)
			{
				if (proxiFind.transform.position != proxi.transform.position)
				{
					if ((proxiFind.transform.position - proxi.transform.position).magnitude <= cProximityMineProximityRange) 
						proxi.aProximityMines.Add(proxiFind);
				}
			}

			foreach (LimpetMine limpetFind in limpets)
			{
				if ((limpetFind.transform.position - proxi.transform.position).magnitude <= cProximityMineProximityRange) 
					proxi.aLimpetMines.Add(limpetFind);
			}

			foreach (Bolder bolder in bolders)
			{
				if ((bolder.transform.position - proxi.transform.position).magnitude <= cProximityMineProximityRange) 
					proxi.aBolders.Add(bolder);
			}

			foreach (Stalagtite stalag in stalags)
			{
				if ((stalag.transform.position - proxi.transform.position).magnitude <= cProximityMineProximityRange) 
					proxi.aStalagtites.Add(stalag);
			}

			foreach (GasPlant gasplant in gasplants)
			{
				if ((gasplant.transform.position - proxi.transform.position).magnitude <= cProximityMineProximityRange) 
					proxi.aGasPlants.Add(gasplant);
			}
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aProximityMineScripts = GetProximityMines();
	}

	/// <summary>
	/// The same linking again for gas plants: other gas plants, limpet and proximity mines,
	/// boulders and stalagtites within 2.5 units are added to each plant's lists.
	/// </summary>
	private void SetGasPlants()
	{
		GasPlant[] gps = FindObjectsOfType(typeof(GasPlant)) as GasPlant[];
		LimpetMine[] limpets = FindObjectsOfType(typeof(LimpetMine)) as LimpetMine[];
		ProximityMine[] proxis = FindObjectsOfType(typeof(ProximityMine)) as ProximityMine[];
		Bolder[] bolders = FindObjectsOfType(typeof(Bolder)) as Bolder[];
		Stalagtite[] stalags = FindObjectsOfType(typeof(Stalagtite)) as Stalagtite[];

		foreach (GasPlant gp in gps)
		{
			foreach (GasPlant gpFind in gps)
			{
				if (gpFind.transform.position != gp.transform.position)
				{
					if ((gpFind.transform.position - gp.transform.position).magnitude <= cGasPlantProximityRange) 
						gp.aGasPlants.Add(gpFind);
				}
			}

			foreach (LimpetMine limpetFind in limpets)
			{
				if ((limpetFind.transform.position - gp.transform.position).magnitude <= cGasPlantProximityRange) 
					gp.aLimpetMines.Add(limpetFind);
			}

			foreach (ProximityMine proxiFind in proxis)
			{
					if ((proxiFind.transform.position - gp.transform.position).magnitude <= cGasPlantProximityRange) 
						gp.aProximityMines.Add(proxiFind);
			}

			foreach (Bolder bolder in bolders)
			{
				if ((bolder.transform.position - gp.transform.position).magnitude <= cGasPlantProximityRange) 
					gp.aBolders.Add(bolder);
			}

			foreach (Stalagtite stalag in stalags)
			{
				if ((stalag.transform.position - gp.transform.position).magnitude <= cGasPlantProximityRange) 
					gp.aStalagtites.Add(stalag);
			}
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aGasPlantScripts = GetGasPlants();
	}

	/// <summary>
	/// Registers every floating limpet with each gravity core whose own aMaxProximityRadius covers
	/// it. The radius comes from each core, not from a class constant. Limpets placed in hollow
	/// rocks later in Awake are not covered.
	/// </summary>
	private void SetGravityCores()
	{
		GravityCore[] gravityCores = FindObjectsOfType(typeof(GravityCore)) as GravityCore[];
		LimpetMine[] limpets = FindObjectsOfType(typeof(LimpetMine)) as LimpetMine[];

		foreach (GravityCore gravityCore in gravityCores)
		{
			foreach (LimpetMine limpetCandidate in limpets)
			{
				float dist = (limpetCandidate.transform.position - gravityCore.transform.position).magnitude;
				if (dist <= gravityCore.aMaxProximityRadius && limpetCandidate.aIsFloating) 
					gravityCore.aLimpetMines.Add(limpetCandidate);
			}

			//dont care about proximity mines, gas plants, bolders and stalagtites.
		}
	}

	/// <summary>
	/// Wires the energy graph by matching IDs. Each activator gets one EnergySocket per scene
	/// object whose energy ID equals its aEnergyID; for trafos, the input ID is compared. Each
	/// trafo does the same with its output ID, so a trafo is a target on its input side and a
	/// source on its output side. A socket is created for every candidate but added only on a
	/// match, and each socket carries exactly one target. Finally, trafos sharing a link ID other
	/// than -1 list each other.
	/// </summary>
	private void SetEnergySockets()
	{
		Activator[] activators = FindObjectsOfType(typeof(Activator)) as Activator[];
		Trafo[] trafos = FindObjectsOfType(typeof(Trafo)) as Trafo[];
		PlasmaGun[] plasmas = FindObjectsOfType(typeof(PlasmaGun)) as PlasmaGun[];
		GravityCore[] gravityCores = FindObjectsOfType(typeof(GravityCore)) as GravityCore[];
		Door[] doors = FindObjectsOfType(typeof(Door)) as Door[];
		Scanner[] scanners = FindObjectsOfType(typeof(Scanner)) as Scanner[];
		LaserBarrier[] lasers = FindObjectsOfType(typeof(LaserBarrier)) as LaserBarrier[];
		Lamp[] lamps = FindObjectsOfType(typeof(Lamp)) as Lamp[];
		WarpGate[] warps = FindObjectsOfType(typeof(WarpGate)) as WarpGate[];
		Discharger[] dischargers = FindObjectsOfType(typeof(Discharger)) as Discharger[];
		Cable[] cables = FindObjectsOfType(typeof(Cable)) as Cable[];
		Ventilator[] ventilators = FindObjectsOfType(typeof(Ventilator)) as Ventilator[];
    
		//find energy targets inside own scene
		foreach (Activator activator in activators)
		{
			foreach (Trafo trafo in trafos)
			{
				EnergySocket socket = new EnergySocket();
				if (trafo.aInEnergyID == activator.aEnergyID) { socket.aTrafo = trafo; activator.aEnergySocket.Add(socket); }
			}
			foreach (PlasmaGun plasma in plasmas)
			{
				EnergySocket socket = new EnergySocket();
				if (plasma.aEnergyID == activator.aEnergyID) {socket.aPlasmaGun = plasma;activator.aEnergySocket.Add(socket);}
			}
			foreach (GravityCore gravityCore in gravityCores)
			{
				EnergySocket socket = new EnergySocket();
				if (gravityCore.aEnergyID == activator.aEnergyID) { socket.aGravityCore = gravityCore;activator.aEnergySocket.Add(socket);}
			}
			foreach (Door door in doors)
			{
				EnergySocket socket = new EnergySocket();
				if (door.aEnergyID == activator.aEnergyID) {socket.aDoor = door;activator.aEnergySocket.Add(socket);}
			}
			foreach (Scanner scanner in scanners)
			{
				EnergySocket socket = new EnergySocket();
				if (scanner.aEnergyID == activator.aEnergyID) { socket.aScanner = scanner;activator.aEnergySocket.Add(socket);}
			}
			foreach (LaserBarrier laser in lasers)
			{
				EnergySocket socket = new EnergySocket();
				if (laser.aEnergyID == activator.aEnergyID) { socket.aLaserBarrier = laser;activator.aEnergySocket.Add(socket);}
			}
			foreach (Lamp lamp in lamps)
			{
				EnergySocket socket = new EnergySocket();
				if (lamp.aEnergyID == activator.aEnergyID) { socket.aLamp = lamp;activator.aEnergySocket.Add(socket);}
			}
			foreach (WarpGate warp in warps)
			{
				EnergySocket socket = new EnergySocket();
				if (warp.aEnergyID == activator.aEnergyID) { socket.aWarpGate = warp;activator.aEnergySocket.Add(socket);}
			}
			foreach (Discharger discharger in dischargers)
			{
				EnergySocket socket = new EnergySocket();
				if (discharger.aEnergyID == activator.aEnergyID) { socket.aDischarger = discharger;activator.aEnergySocket.Add(socket); }
			}
			foreach (Cable cable in cables)
			{
				EnergySocket socket = new EnergySocket();
				if (cable.aEnergyID == activator.aEnergyID) { socket.aCable = cable;activator.aEnergySocket.Add(socket);}
			}
			foreach (Ventilator ventilator in ventilators)
			{
				EnergySocket socket = new EnergySocket();
				if (ventilator.aEnergyID == activator.aEnergyID) { socket.aVentilator = ventilator;activator.aEnergySocket.Add(socket);}
			}			
		}

		// Chains trafos: trafoOut feeds every trafo whose input ID equals its output ID, along
		// with the same kinds of targets an activator can feed.
		foreach (Trafo trafoOut in trafos)
		{
			foreach (Trafo trafoIn in trafos)
			{
				EnergySocket socket = new EnergySocket();
				if (trafoIn.aInEnergyID == trafoOut.aOutEnergyID) { socket.aTrafo = trafoIn;trafoOut.aEnergySocket.Add(socket); }
			}
			foreach (PlasmaGun plasma in plasmas)
			{
				EnergySocket socket = new EnergySocket();
				if (plasma.aEnergyID == trafoOut.aOutEnergyID) {socket.aPlasmaGun = plasma;trafoOut.aEnergySocket.Add(socket);}
			}
			foreach (GravityCore gravityCore in gravityCores)
			{
				EnergySocket socket = new EnergySocket();
				if (gravityCore.aEnergyID == trafoOut.aOutEnergyID) { socket.aGravityCore = gravityCore;trafoOut.aEnergySocket.Add(socket); }
			}
			foreach (Door door in doors)
			{
				EnergySocket socket = new EnergySocket();
				if (door.aEnergyID == trafoOut.aOutEnergyID) {socket.aDoor = door;trafoOut.aEnergySocket.Add(socket);}
			}
			foreach (Scanner scanner in scanners)
			{
				EnergySocket socket = new EnergySocket();
				if (scanner.aEnergyID == trafoOut.aOutEnergyID) { socket.aScanner = scanner;trafoOut.aEnergySocket.Add(socket);}
			}
			foreach (LaserBarrier laser in lasers)
			{
				EnergySocket socket = new EnergySocket();
				// Laser barriers, and dischargers below, also get a back reference to the feeding
				// trafo. If several trafos output the same ID, the reference set by the last one
				// in array order remains.
				if (laser.aEnergyID == trafoOut.aOutEnergyID) { socket.aLaserBarrier = laser;laser.aTrafo = trafoOut; trafoOut.aEnergySocket.Add(socket);}
			}
			foreach (Lamp lamp in lamps)
			{
				EnergySocket socket = new EnergySocket();
				if (lamp.aEnergyID == trafoOut.aOutEnergyID) { socket.aLamp = lamp;trafoOut.aEnergySocket.Add(socket); }
			}
			foreach (WarpGate warp in warps)
			{
				EnergySocket socket = new EnergySocket();
				if (warp.aEnergyID == trafoOut.aOutEnergyID) { socket.aWarpGate = warp;trafoOut.aEnergySocket.Add(socket);}
			}
			foreach (Discharger discharger in dischargers)
			{
				EnergySocket socket = new EnergySocket();
				if (discharger.aEnergyID == trafoOut.aOutEnergyID) { socket.aDischarger = discharger;discharger.aTrafo = trafoOut; trafoOut.aEnergySocket.Add(socket); }
			}
			foreach (Cable cable in cables)
			{
				EnergySocket socket = new EnergySocket();
				if (cable.aEnergyID == trafoOut.aOutEnergyID) { socket.aCable = cable;trafoOut.aEnergySocket.Add(socket);}
			}
			foreach (Ventilator ventilator in ventilators)
			{
				EnergySocket socket = new EnergySocket();
				if (ventilator.aEnergyID == trafoOut.aOutEnergyID) { socket.aVentilator = ventilator;trafoOut.aEnergySocket.Add(socket);}
			}			
		}

		//resolve trafo trafo link connections
		foreach (Trafo trafo in trafos)
		{
			foreach (Trafo link in trafos)
			{
				// A link ID of -1 is excluded. For three trafos sharing link ID 4, each ends up
				// with the other two in aLinkList.
				if (trafo != link && trafo.aTrafoLinkID != -1 && trafo.aTrafoLinkID == link.aTrafoLinkID) { trafo.aLinkList.Add(link); }
			}
		}
	}

	/// <summary>
	/// Points each door and plasma gun at the scanner with the same aScannerID. When several
	/// scanners share an ID, the one later in array order overwrites the earlier ones. There is no
	/// excluded ID value here, unlike the trafo links.
	/// </summary>
	private void SetScannerConnections()
	{
		Scanner[] scanners = FindObjectsOfType(typeof(Scanner)) as Scanner[];
		Door[] doors = FindObjectsOfType(typeof(Door)) as Door[];
		PlasmaGun[] plasmas = FindObjectsOfType(typeof(PlasmaGun)) as PlasmaGun[];

		foreach (Scanner scanner in scanners)
		{
			foreach (Door door in doors)
			{
				if (door.aScannerID == scanner.aScannerID) door.aScanner = scanner;
			}
			foreach (PlasmaGun plasma in plasmas)
			{
				if (plasma.aScannerID == scanner.aScannerID) plasma.aScanner = scanner;
			}
		}
	}

	/// <summary>
	/// Hands lamps consecutive seeds starting at mSeed, in FindObjectsOfType order.
	/// </summary>
	private void SetLamps()
	{
		Lamp[] lamps = FindObjectsOfType(typeof(Lamp)) as Lamp[];

		int seed = mSeed;
		foreach (Lamp lamp in lamps)
		{
			lamp.aSeed = seed++;
		}
	}

	/// <summary>
	/// Cables get consecutive seeds reduced modulo 100. C#'s % keeps the sign of the dividend, so a
	/// negative mSeed gives values from -99 to 0; for example, -1234 % 100 = -34.
	/// </summary>
	private void SetCables()
	{
		Cable[] cables = FindObjectsOfType(typeof(Cable)) as Cable[];

		int seed = mSeed;
		foreach (Cable cable in cables)
		{
			cable.aSeed = (seed % 100);
			seed++;
		}
	}

	/// <summary>
	/// For each ancient door, collects the switches carrying its aDoorID, keeps three of them and
	/// deactivates the rest. Each kept switch receives a distinct type from 0 to 2 and a reference
	/// to its door. It is also placed in a distinct door slot from 0 to 2, so aSwitches and
	/// aSwitchTypeOrder hold the type for each slot, and the shared HUD receives the same
	/// slot-to-type mapping. With fewer than three switches, an error is logged and all found
	/// switches are kept.
	/// </summary>
	private void SetAncientDoors()
	{
		AncientDoor[] doors = FindObjectsOfType(typeof(AncientDoor)) as AncientDoor[];
		Switch[] switches = FindObjectsOfType(typeof(Switch)) as Switch[];

		int numDoors = doors.Length;
		for (int i = 0; i < numDoors; i++)
		{
			// The noise base for this door. The switch loop adds j for the drop test, j + 2468 for
			// the switch type and j + 3579 for the door slot.
			int seed = (mSeed + i) * 17;
			List<Switch> switchList = new List<Switch>();

			//find all switches responsible for this door
			foreach (Switch sw in switches)
			{
				if (sw.aDoorID == doors[i].aDoorID) switchList.Add(sw);
			}

			int numSwitches = switchList.Count;

			if (numSwitches < 3)
			{
				Debug.LogError("Less than 3 switches available for door ID " + doors[i].aDoorID);
			}

			//disable random switches leave only 3
			int enableMax = 3;
			// This is negative when fewer than three switches exist; in that case the drop test
			// below never fires.
			int numOff = numSwitches - enableMax;

			// Bit masks of the switch types and door slots already handed out for this door; bit k
			// set means value k is taken. Both masks start empty for each door.
			int enadledTypeBits = 0;
			int doorTypeBits = 0;
			// Worked example for 5 switches: numOff is 2. If none of the first three is dropped by
			// chance, then j = 3 and j = 4 are dropped, because numOff then equals the number of
			// switches left. Exactly three switches remain.
			for (int j = 0; j < numSwitches; j++)
			{
				// Switches beyond three are dropped with a one-in-three chance each, and always once
				// the surplus equals the switches left.
				if (numOff > 0 && (numOff >= numSwitches - j || mNoise.RandomNumberNorm(seed + j) < 0.333f))
				{
					numOff--;
					switchList[j].gameObject.SetActiveRecursively(false);
				}
				else
				{
					switchList[j].gameObject.SetActive( true );

					// pick one of the still permitted types
					int colorID = ((int)(mNoise.RandomNumberNorm(seed + j + 2468) * enableMax)) % enableMax;
					// Linear probe to the next free type. With bits 0b011 taken and a draw of 0,
					// it steps from 0 to 1 to 2 and marks 0b111. The loop can end because at most
					// three switches are kept per door, so a free bit always remains.
					for (;(enadledTypeBits & (1 << colorID)) != 0 ; colorID = (colorID + 1) % enableMax);
					enadledTypeBits |= (1 << colorID);
					switchList[j].aSwitchType = colorID;

					//inform door about its own key mask 
					switchList[j].aAncientDoor = doors[i];
					switchList[j].aIsActive = false;

					// define door's open type order randomly
					int colorIDDoor = ((int)(mNoise.RandomNumberNorm(seed + j + 3579) * enableMax)) % enableMax;
					// The same probing for the door slot, drawn from a separate noise key. The
					// order in which the door wants the types is therefore chosen apart from the
					// types themselves.
					for (;(doorTypeBits & (1 << colorIDDoor)) != 0 ; colorIDDoor = (colorIDDoor + 1) % enableMax);
					doorTypeBits |= (1 << colorIDDoor);
					doors[i].aSwitches[colorIDDoor] = switchList[j];
					doors[i].aSwitchTypeOrder[colorIDDoor] = colorID;
					// The HUD has a single set of slots. When a level has several ancient doors,
					// each later door overwrites the slots it fills.
					mHUDAncientDoorScript.aColorID[colorIDDoor] = colorID;
				}
			}
		}

		//needs to be last as the initially activated objects can register with this list themselves during awake.
		aAncientDoorScripts = GetAncientDoors();
		aSwitchScripts = GetActiveSwitches();
	}

	/// <summary>
	/// Converts a switch type, as assigned in SetAncientDoors, into its display colour. Values
	/// outside 0 to 2 fall back to black.
	/// </summary>
	public Color GetSwitchColor(int colorID)
	{
		//has to match atlas
		switch (colorID)
		{
			case 0: return new Color(1.0f, 0.1f, 0.2f, 1); //red
			case 1: return new Color(1.0f, 1.0f, 0.0f, 1); //yellow
			case 2: return new Color(0.1f, 0.5f, 1.0f, 1); //blue
			default: return Color.black;
		}
	}

	/// <summary>
	/// The static helpers below build a fresh list from the scene on every call. They rely on
	/// FindObjectsOfType, which skips inactive objects, and some add a further filter. Hollow rocks
	/// must pass both checks: enabled as a group choice and still active.
	/// </summary>
	static public List<HollowRock> GetActiveHollowRocks()
	{
		HollowRock[] hollowRocks = FindObjectsOfType(typeof(HollowRock)) as HollowRock[];
		List<HollowRock> hollowRockList = new List<HollowRock>();
		foreach (HollowRock hollowRock in hollowRocks)
		{
			if (hollowRock.aGlobalEnable && hollowRock.gameObject.active) hollowRockList.Add(hollowRock);
		}
		return hollowRockList;
	}

	/// <summary>
	/// Crystals are filtered by aGlobalEnable alone, which SetCrystals sets to true for exactly the
	/// kept nodes.
	/// </summary>
	static public List<Crystal> GetActiveCrystals()
	{
		Crystal[] crystals = FindObjectsOfType(typeof(Crystal)) as Crystal[];
		List<Crystal> crystalList = new List<Crystal>();
		foreach (Crystal crystal in crystals)
		{
			if (crystal.aGlobalEnable) crystalList.Add(crystal);
		}
		return crystalList;
	}

	static public List<Koronite> GetActiveKoronite()
	{
		Koronite[] koronites = FindObjectsOfType(typeof(Koronite)) as Koronite[];
		List<Koronite> koroniteList = new List<Koronite>();
		foreach (Koronite koronite in koronites)
		{
			if (koronite.aGlobalEnable) koroniteList.Add(koronite);
		}
		return koroniteList;
	}

	static public List<Fossil> GetActiveFossils()
	{
		Fossil[] fossils = FindObjectsOfType(typeof(Fossil)) as Fossil[];
		List<Fossil> fossilList = new List<Fossil>();
		foreach (Fossil fossil in fossils)
		{
			if (fossil.aGlobalEnable) fossilList.Add(fossil);
		}
		return fossilList;
	}

	static public List<MasterFossil> GetActiveMasterFossils()
	{
		MasterFossil[] masterFossils = FindObjectsOfType(typeof(MasterFossil)) as MasterFossil[];
		List<MasterFossil> masterFossilList = new List<MasterFossil>();
		foreach (MasterFossil masterFossil in masterFossils)
		{
			if (masterFossil.aGlobalEnable) masterFossilList.Add(masterFossil);
		}
		return masterFossilList;
	}

	static public List<Artifact> GetActiveArtifacts()
	{
		Artifact[] artifacts = FindObjectsOfType(typeof(Artifact)) as Artifact[];
		List<Artifact> artifactList = new List<Artifact>();
		foreach (Artifact artifact in artifacts)
		{
			if (artifact.aGlobalEnable) artifactList.Add(artifact);
		}
		return artifactList;
	}

	/// <summary>
	/// Alien discs, relics and T-drone boxes are listed with no extra filter, so every instance
	/// FindObjectsOfType returns is included.
	/// </summary>
	static public List<AlienDisc> GetAlienDiscs()
	{
		AlienDisc[] alienDiscs = FindObjectsOfType(typeof(AlienDisc)) as AlienDisc[];
		List<AlienDisc> alienDiscList = new List<AlienDisc>();
		foreach (AlienDisc alienDisc in alienDiscs)
		{
			alienDiscList.Add(alienDisc);
		}
		return alienDiscList;
	}

	static public List<Relic> GetRelics()
	{
		Relic[] relics = FindObjectsOfType(typeof(Relic)) as Relic[];
		List<Relic> relicList = new List<Relic>();
		foreach (Relic relic in relics)
		{
			relicList.Add(relic);
		}
		return relicList;
	}

  static public List<TDroneBox> GetTDroneBoxes()
  {
    TDroneBox[] tDroneBoxes = FindObjectsOfType(typeof(TDroneBox)) as TDroneBox[];
    List<TDroneBox> tDroneBoxList = new List<TDroneBox>();
    foreach (TDroneBox tDroneBox in tDroneBoxes)
    {
      tDroneBoxList.Add(tDroneBox);
    }
    return tDroneBoxList;
  }

	/// <summary>
	/// Keeps only the energy plants whose game object is flagged active. Awake stores the result in
	/// aEnergyPlantScripts.
	/// </summary>
	static public List<EnergyPlant> GetActiveEnergyPlants()
	{
		EnergyPlant[] energyPlants = FindObjectsOfType(typeof(EnergyPlant)) as EnergyPlant[];
		List<EnergyPlant> energyPlantList = new List<EnergyPlant>();
		foreach (EnergyPlant energyPlant in energyPlants)
		{
			if (energyPlant.gameObject.active) energyPlantList.Add(energyPlant);
		}
		return energyPlantList;
	}

	/// <summary>
	/// aBolderScripts comes from here. It lists boulder nodes, not the koronite deposits spawned
	/// inside them by SetBolders.
	/// </summary>
	static public List<Bolder> GetBolders()
	{
		Bolder[] bolders = FindObjectsOfType(typeof(Bolder)) as Bolder[];
		List<Bolder> bolderList = new List<Bolder>();
		foreach (Bolder bolder in bolders)
		{
			if (bolder.gameObject.active) bolderList.Add(bolder);
		}
		return bolderList;
	}

	static public List<AncientBolder> GetAncientBolders()
	{
		AncientBolder[] ancientBolders = FindObjectsOfType(typeof(AncientBolder)) as AncientBolder[];
		List<AncientBolder> ancientBolderList = new List<AncientBolder>();
		foreach (AncientBolder ancientBolder in ancientBolders)
		{
			if (ancientBolder.gameObject.active) ancientBolderList.Add(ancientBolder);
		}
		return ancientBolderList;
	}

	static public List<Stalagtite> GetStalagtites()
	{
		Stalagtite[] stalagtites = FindObjectsOfType(typeof(Stalagtite)) as Stalagtite[];
		List<Stalagtite> stalagList = new List<Stalagtite>();
		foreach (Stalagtite stalagtite in stalagtites)
		{
			if (stalagtite.gameObject.active) stalagList.Add(stalagtite);
		}
		return stalagList;
	}

	static public List<Trafo> GetTrafos()
	{
		Trafo[] trafos = FindObjectsOfType(typeof(Trafo)) as Trafo[];
		List<Trafo> trafoList = new List<Trafo>();
		foreach (Trafo trafo in trafos)
		{
			if (trafo.gameObject.active) trafoList.Add(trafo);
		}
		return trafoList;
	}

	static public List<Cable> GetCables()
	{
		Cable[] cables = FindObjectsOfType(typeof(Cable)) as Cable[];
		List<Cable> cableList = new List<Cable>();
		foreach (Cable cable in cables)
		{
			if (cable.gameObject.active) cableList.Add(cable);
		}
		return cableList;
	}

	static public List<LimpetMine> GetLimpetMines()
	{
		LimpetMine[] limpetMines = FindObjectsOfType(typeof(LimpetMine)) as LimpetMine[];
		List<LimpetMine> limpetList = new List<LimpetMine>();
		foreach (LimpetMine limpetMine in limpetMines)
		{
			if (limpetMine.gameObject.active) limpetList.Add(limpetMine);
		}
		return limpetList;
	}

	static public List<ProximityMine> GetProximityMines()
	{
		ProximityMine[] proximityMines = FindObjectsOfType(typeof(ProximityMine)) as ProximityMine[];
		List<ProximityMine> proximityList = new List<ProximityMine>();
		foreach (ProximityMine proximityMine in proximityMines)
		{
			if (proximityMine.gameObject.active) proximityList.Add(proximityMine);
		}
		return proximityList;
	}

	static public List<GasPlant> GetGasPlants()
	{
		GasPlant[] gasPlants = FindObjectsOfType(typeof(GasPlant)) as GasPlant[];
		List<GasPlant> gasPlantList = new List<GasPlant>();
		foreach (GasPlant gasPlant in gasPlants)
		{
			if (gasPlant.gameObject.active) gasPlantList.Add(gasPlant);
		}
		return gasPlantList;
	}
  
	static public List<Spore> GetSpores()
	{
		Spore[] spores = FindObjectsOfType(typeof(Spore)) as Spore[];
		List<Spore> sporeList = new List<Spore>();
		foreach (Spore spore in spores)
		{
			if (spore.gameObject.active) sporeList.Add(spore);
		}
		return sporeList;
	}
  
	static public List<IceSpike> GetIceSpikes()
	{
		IceSpike[] iceSpikes = FindObjectsOfType(typeof(IceSpike)) as IceSpike[];
		List<IceSpike> iceSpikeList = new List<IceSpike>();
		foreach (IceSpike iceSpike in iceSpikes)
		{
			if (iceSpike.gameObject.active) iceSpikeList.Add(iceSpike);
		}
		return iceSpikeList;
	}

	static public List<AncientDoor> GetAncientDoors()
	{
		AncientDoor[] ancientDoors = FindObjectsOfType(typeof(AncientDoor)) as AncientDoor[];
		List<AncientDoor> ancientDoorList = new List<AncientDoor>();
		foreach (AncientDoor ancientDoor in ancientDoors)
		{
			if (ancientDoor.gameObject.active) ancientDoorList.Add(ancientDoor);
		}
		return ancientDoorList;
	}

	/// <summary>
	/// Switches that SetAncientDoors dropped were deactivated, so they are left out of this list.
	/// </summary>
	static public List<Switch> GetActiveSwitches()
	{
		Switch[] switches = FindObjectsOfType(typeof(Switch)) as Switch[];
		List<Switch> switchList = new List<Switch>();
		foreach (Switch swtch in switches)
		{
			if (swtch.gameObject.active) switchList.Add(swtch);
		}
		return switchList;
	}

  static public List<Vase> GetVases()
  {
		Vase[] vases = FindObjectsOfType(typeof(Vase)) as Vase[];
		List<Vase> vaseList = new List<Vase>();
		foreach (Vase vase in vases)
		{
			if (vase.gameObject.active) vaseList.Add(vase);
		}
		return vaseList;
  }
	
	static public List<GlassContainer> GetGlassContainer()
  {
		GlassContainer[] glass= FindObjectsOfType(typeof(GlassContainer)) as GlassContainer[];
		List<GlassContainer> glassList = new List<GlassContainer>();
		foreach (GlassContainer container in glass)
		{
			if (container.gameObject.active) glassList.Add(container);
		}
		return glassList;
  }

	/// <summary>
	/// Collects light objects below the _Lights entries under /Level/_Foreground by appending them
	/// to mFGLightArray. Awake calls it once, just before constructing the light sampler that
	/// consumes the list.
	/// </summary>
	private void GetForegroundLights()
	{
		List<GameObject> fgLightArray = LAUX.FindGameObjectsInPath("/Level/_Foreground", "_Lights");
		foreach (GameObject gobj in fgLightArray)
		{
			LAUX.GetHierarchy(ref mFGLightArray, gobj, "Light");
		}
	}

	/// <summary>
	/// Forwards the sampler's own info struct; this works only after Awake has created the sampler.
	/// </summary>
	public void GetLightSamplerInfo(out LLightSampler2D.sInfo info)
	{
		mLightSampler.GetInfo(out info);
	}

	/// <summary>
	/// The result is a fixed warm ambient colour plus 15% of the sampled light field, with alpha
	/// forced to 0.4. A sample of (1, 1, 1, 1) gives (0.30, 0.25, 0.18, 0.4). Colour addition also
	/// sums alpha, which is why alpha is set after the addition.
	/// </summary>
	public Color GetLightSample(Vector3 pos)
	{
		//start with constant ambient intensity
		Color ret = new Color(0.15f, 0.10f, 0.03f);

		//sample light field and apply intensity factor
		ret += mLightSampler.GetLightSample(pos, 2.0f) * 0.15f;

		//fixed amount of rim light
		ret.a = 0.4f;

		return ret;
	}

	/// <summary>
	/// Advances a round-robin sweep over the voxel grid. Each visited voxel is switched on if its
	/// centre lies within cAccelVoxelRadius of pos, and off otherwise. The call stops once the
	/// budget of cAccelMaxObjToggle is spent. A voxel whose call returns 0 still costs one unit, so
	/// at most 10 voxels are visited per call, and fewer when voxels report toggled objects.
	/// </summary>
	public void SetAccelVoxel(Vector2 pos)
	{
		int numToggleOps = cAccelMaxObjToggle;
		int numOps = 0;
		while (numToggleOps > 0)
		{
			// Splits the linear cursor into row and column: with aGridResX 11, cursor 25 gives row
			// 2 and column 3.
			int indy = mVoxelID / aGridResX;
			int indx = mVoxelID - aGridResX * indy;

			if (mGridAccel.GetVoxelCenterDistance(indx, indy, pos) < cAccelVoxelRadius)
			{
				numOps = mGridAccel.SetVoxelState(indx, indy, true, true);
			}
			else
			{
				numOps = mGridAccel.SetVoxelState(indx, indy, false, true);
			}

			//next voxel
			mVoxelID = (mVoxelID + 1) % (aGridResX * aGridResY);

			// A step that reports n toggled objects spends n units of the budget. For example,
			// with a budget of 10, a voxel reporting 12 ends the call at once, leaving the budget
			// at -2.
			if (numOps == 0) numToggleOps--;
			else numToggleOps -= numOps;
		}
	}

	/// <summary>
	/// Pass-through to the grid accelerator, usable only once Awake has built it.
	/// </summary>
	public void GetVoxelInfo(out int indexX, out int indexY, out int numNodes, out int queueSize, Vector2 refPos)
	{
		mGridAccel.GetVoxelInfo(out indexX, out indexY, out numNodes, out queueSize, refPos);
	}

	public void GetAccelInfo(out LGridAccel2D.sInfo info)
	{
		mGridAccel.GetInfo(out info);
	}

  /// <summary>
  /// Destroys objects from layers that do not fit the current difficulty. The hierarchies under the
  /// roots named _DiffNormal, _DiffHard, _DiffEasyInv and _DiffNormalInv are all gathered first,
  /// whatever the difficulty. Easy removes the _DiffNormal and _DiffHard hierarchies; Normal
  /// removes _DiffEasyInv and _DiffHard; Hard removes _DiffEasyInv and _DiffNormalInv. Any other
  /// difficulty value removes nothing.
  /// </summary>
  private void DifficultyAdjustment()
  {
    List<GameObject> diffEasyLayer = LAUX.FindGameObjects("_DiffNormal");
    List<GameObject> toDestroyEasy = new List<GameObject>();
    foreach (GameObject accelRoot in diffEasyLayer)
    {
      LAUX.GetHierarchy(ref toDestroyEasy, accelRoot);
    }

    List<GameObject> diffHardLayer = LAUX.FindGameObjects("_DiffHard");
    List<GameObject> toDestroyHard = new List<GameObject>();
    foreach (GameObject accelRoot in diffHardLayer)
    {
      LAUX.GetHierarchy(ref toDestroyHard, accelRoot);
    }
    
    List<GameObject> diffEasyInvLayer = LAUX.FindGameObjects("_DiffEasyInv");
    List<GameObject> toDestroyEasyInv = new List<GameObject>();
    foreach (GameObject accelRoot in diffEasyInvLayer)
    {
      LAUX.GetHierarchy(ref toDestroyEasyInv, accelRoot);
    }

    List<GameObject> diffNormalInvLayer = LAUX.FindGameObjects("_DiffNormalInv");
    List<GameObject> toDestroyNormalInv = new List<GameObject>();
    foreach (GameObject accelRoot in diffNormalInvLayer)
    {
      LAUX.GetHierarchy(ref toDestroyNormalInv, accelRoot);
    }

		// The difficulty is read from GlobalData, so this method depends on mGlobalDataScript
		// having been assigned at the start of Awake.
		if (mGlobalDataScript.aDifficultyLevel == GlobalData.eDifficulty.kEasy)
		{
			foreach (GameObject accelObj in toDestroyEasy)
			{
				Destroy(accelObj);
			}
			foreach (GameObject accelObj in toDestroyHard)
			{
				Destroy(accelObj);
			}
		}

		if (mGlobalDataScript.aDifficultyLevel == GlobalData.eDifficulty.kNormal)
		{
			foreach (GameObject accelObj in toDestroyEasyInv)
			{
				Destroy(accelObj);
			}
			foreach (GameObject accelObj in toDestroyHard)
			{
				Destroy(accelObj);
			}
		}

		if (mGlobalDataScript.aDifficultyLevel == GlobalData.eDifficulty.kHard)
		{
			foreach (GameObject accelObj in toDestroyEasyInv)
			{
				Destroy(accelObj);
			}
			foreach (GameObject accelObj in toDestroyNormalInv)
			{
				Destroy(accelObj);
			}
		}
  }

	/// <summary>
	/// Registers sound clips with the audio pool: a core set always, then clip groups only when the
	/// level under /Level contains objects of matching script types. Several AddClip calls are
	/// followed by SetClip randomizing or fade calls. These pairs sit next to each other
	/// throughout, so reorder them only as units.
	/// </summary>
	private void InitAudioPool()
	{
		string pathSoundFiles = Defines.gameSFXPath;
		string levelRootPath = "/Level";
		
		//set global volume
		float volume = mGlobalDataScript.aEffectVolume;
		//subject to game master volume switching on and off music - note, if this value goes back on again, the clip will resume (will not be started again)
		if (mGlobalDataScript.aMasterVolume <= 0.0f) volume = 0.0f;
		mAudioPool.SetGlobalVolume(volume);
		// Returning here skips every AddClip below. With silent settings, this method registers no
		// clips with the pool at all.
		if (volume <= 0.0f) return;

		//add clips
		mAudioPool.AddClip(pathSoundFiles + "sfx_engine", 1.0f, 1.0f, 0.0f, true, 11, 1, false, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(false, 0.0f, true, 0.06f, 7.3f);

		// From here on, cAccelMaxObjToggle is passed as an AddClip argument. Changing the
		// accelerator budget therefore also changes this argument for all these clips.
		mAudioPool.AddClip(pathSoundFiles + "sfx_shipWarpIn", 1.0f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, false, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_signal1", 0.7f, 1.0f, 0.0f, true, cAccelMaxObjToggle, 1, false, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_engineFalseStart", 0.3f, 0.9f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_controlRelease", 0.07f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shipExplosion", 1.0f, 0.8f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_ping", 0.3f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shipImpactHigh1", 1.0f, 0.75f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shipImpactHigh2", 1.0f, 0.75f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shipImpactLow1", 1.0f, 0.75f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shipImpactLow2", 1.0f, 0.75f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shipImpactLow3", 1.0f, 0.75f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);

		mAudioPool.AddClip(pathSoundFiles + "sfx_beep1", 0.3f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 8.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_beep2", 0.2f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_beep3", 0.15f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_beep4", 0.7f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_beep5", 0.1f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shieldLoad", 1.0f, 1.0f, 0.0f, true, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shieldLoadStart", 0.3f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shieldPreRelease", 0.3f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_shieldRelease", 1.0f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_noTDrone", 0.4f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 2, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_tDroneCDOver", 0.4f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);

		mAudioPool.AddClip(pathSoundFiles + "sfx_energySpike1", 0.3f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 4.0f);
		mAudioPool.SetClipVolumeRandomizing(true, 0.15f, false, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_energySpike2", 0.3f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 4.0f);
		mAudioPool.SetClipVolumeRandomizing(true, 0.15f, false, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_energySpike3", 0.2f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 4.0f);
		mAudioPool.SetClipVolumeRandomizing(true, 0.15f, false, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_energySpike4", 0.2f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 4.0f);
		mAudioPool.SetClipVolumeRandomizing(true, 0.15f, false, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_energySpike5", 0.3f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 4.0f);
		mAudioPool.SetClipVolumeRandomizing(true, 0.15f, false, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_energySpike6", 0.2f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 4.0f);
		mAudioPool.SetClipVolumeRandomizing(true, 0.15f, false, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);
		mAudioPool.AddClip(pathSoundFiles + "sfx_energySpike7", 0.4f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 4.0f);
		mAudioPool.SetClipVolumeRandomizing(true, 0.15f, false, 0.0f, 0.0f);
		mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 0.0f);

		// Each condition runs fresh scene searches by script type under /Level. HollowRock is
		// tested in five conditions: the rock sound and the fossil, relic, artifact and limpet
		// mine groups. These match content types SetHollowRocks can place in a rock.
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Crystal").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Koronite").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_gatherCrystal", 0.5f, 1.0f, 0.0f, true, cAccelMaxObjToggle, 1, false, true, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.SetClipVolumeRandomizing(false, 0.0f, true, 0.3f, 33.3f);
			mAudioPool.SetClipFade(0.5f, 0.5f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "EnergyPlant").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_gatherEnergy", 0.7f, 1.0f, 0.0f, true, cAccelMaxObjToggle, 1, false, true, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.SetClipVolumeRandomizing(false, 0.0f, true, 0.3f, 33.3f);
			mAudioPool.SetClipFade(0.5f, 0.5f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Activator").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Cable").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_energyLoad", 0.2f, 1.0f, 0.0f, true, cAccelMaxObjToggle, 1, false, true, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.SetClipVolumeRandomizing(false, 0.0f, true, 0.3f, 22.2f);
			mAudioPool.SetClipFade(0.5f, 0.5f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "TDroneBox").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_tDroneCancel", 0.4f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_tDroneEquip", 1.0f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_tDroneExplo", 1.0f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_tDroneLaunch", 1.0f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_tDroneRelease", 0.4f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_tDroneBoxBeep", 0.6f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_tDroneBooster", 1.0f, 1.0f, 0.0f, false, cAccelMaxObjToggle, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "SeismicExplo").Count > 0)
		{
			// From here on, most clips pass 5 where the core clips above pass cAccelMaxObjToggle,
			// so a change to that constant does not affect them.
			mAudioPool.AddClip(pathSoundFiles + "sfx_seismicImpulse", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 3.0f, 12.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_seismicExplo", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 3.0f, 12.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "WindRegion").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_windRegion", 0.15f, 1.0f, 0.0f, true, 5, 1, false, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.SetClipVolumeRandomizing(false, 0.0f, true, 0.08f, 2.1f);
			mAudioPool.SetClipPitchRandomizing(false, 0.0f, true, 0.25f, 1.2f);
		}

		if (
			(LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Bolder").Count > 0)
			|| (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "HollowRock").Count > 0)
			|| (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Stalagtite").Count > 0)
			|| (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AncientBolder").Count > 0)
			|| (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AncientDoor").Count > 0)
			|| (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "InnerAncientDoor").Count > 0)
			|| (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Rockfall").Count > 0)
			)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_hollowRock", 1.0f, 1.0f, 0.0f, false, 5, 4, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 5.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.25f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AncientDoor").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "InnerAncientDoor").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_ancientDoorFalse", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_ancientDoorMove", 1.0f, 1.0f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_ancientDoorWind", 0.06f, 1.0f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 0.0f, 4.0f);
			mAudioPool.SetClipVolumeRandomizing(false, 0.0f, true, 0.07f, 7.1f);
			mAudioPool.SetClipPitchRandomizing(false, 0.0f, true, 0.25f, 11.1f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Rockfall").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_rockfall", 0.5f, 0.9f, 0.0f, false, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 8.0f);
			mAudioPool.SetClipVolumeRandomizing(true, 0.4f, false, 0.0f, 1.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.15f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "WarpGate").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_warp", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_warpServo", 0.4f, 1.0f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 12.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_warpEnergy", 1.0f, 1.0f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 12.0f);
			mAudioPool.SetClipPitchRandomizing(false, 0.0f, true, 0.3f, 19.3f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Gate").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_gateServo", 1.0f, 1.0f, 0.0f, false, 5, 3, true, true, LAudioPool.eSpatialMode.k2D, 1.0f, 11.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "KoroniteDepot").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "voc_koroniteDepotAccess", 1.0f, 1.0f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 4.0f, 12.0f);
			mAudioPool.AddClip(pathSoundFiles + "voc_koroniteDepotCapacity33", 1.0f, 1.0f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 4.0f, 12.0f);
		  mAudioPool.AddClip(pathSoundFiles + "voc_koroniteDepotCapacity66", 1.0f, 1.0f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 4.0f, 12.0f);
			mAudioPool.AddClip(pathSoundFiles + "voc_koroniteDepotLimitReached", 1.0f, 1.0f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 4.0f, 12.0f);
			mAudioPool.AddClip(pathSoundFiles + "voc_koroniteDepotShutdown", 1.0f, 1.0f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 4.0f, 12.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_koroniteDepotOpen", 0.25f, 1.0f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 4.0f, 12.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_koroniteDepotClose", 0.25f, 1.0f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 4.0f, 12.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_koroniteDepotEngine", 0.4f, 1.0f, 0.0f, true, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 4.0f, 12.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_koroniteDepotWithdraw", 0.8f, 0.5f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 4.0f, 12.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "GasPlant").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_gasPlantExplo", 1.0f, 1.0f, 0.0f, false, 5, 3, true, true, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.15f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "EnergyPlant").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_energyPlantEmpty", 0.8f, 0.9f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 0.0f, 4.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.3f, false, 0.0f, 1.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "SensorLogic").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_sensorAllOn", 0.9f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_sensorOn", 0.6f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_sensorOff", 0.6f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "EarthquakeRegion").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_earthquake", 1.0f, 0.9f, 0.0f, false, 0, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Fossil").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "MasterFossil").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "HollowRock").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_extractDNA", 0.9f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Relic").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "HollowRock").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_relic", 0.4f, 1.0f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 0.5f, 3.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_relicCollect", 0.9f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AcidCloudPlant").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AcidPuffPlant").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_leafRustle", 0.5f, 0.85f, 0.0f, false, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 8.0f);
			mAudioPool.SetClipVolumeRandomizing(true, 0.2f, false, 0.0f, 1.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.15f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AcidCloudPlant").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_acidCloud", 0.9f, 1.0f, 0.0f, false, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 7.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AcidPuffPlant").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_acidPuff", 0.8f, 1.0f, 0.0f, false, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 7.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Ventilator").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_ventilator", 0.35f, 0.0f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 3.0f, 11.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Lamp").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_lampSqueak", 1.0f, 0.95f, 0.0f, true, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 7.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Artifact").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "HollowRock").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_artifact", 0.6f, 1.0f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_gatherArtifact", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 10.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Spore").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_sporeStrip", 0.6f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.3f, false, 0.0f, 1.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_sporeExplo", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.3f, false, 0.0f, 1.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Debris").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_debris", 0.7f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 9.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 1.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Fire").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_fire", 0.7f, 1.0f, 0.0f, true, 5, 4, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 7.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Vase").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_vase1", 1.0f, 1.0f, 0.0f, false, 5, 4, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.25f, false, 0.0f, 1.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_vase2", 1.0f, 1.0f, 0.0f, false, 5, 4, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.25f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AlienDisc").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_dataDisc", 1.0f, 1.0f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Switch").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_switchEngine", 0.3f, 1.0f, 0.0f, true, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 8.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_switchActivate", 1.0f, 1.0f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Blocker").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "PathRoller").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Collapse").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_blockerImpact", 1.0f, 0.8f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 3.0f, 12.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 1.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Blocker").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Collapse").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_blockerStart", 0.7f, 1.0f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 3.0f, 12.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 1.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "PathRoller").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_rollingStone", 1.0f, 1.0f, 0.0f, true, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 3.0f, 12.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "ProximityMine").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_proximityMineBeep", 0.5f, 0.5f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 10.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_proximityMineClick", 0.5f, 1.0f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 10.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_proximityMineExplo", 1.0f, 1.0f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 10.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.15f, false, 0.0f, 1.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "LimpetMine").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "HollowRock").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_limpetMineFlight", 1.0f, 1.0f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_limpetMineExplo", 0.9f, 1.0f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.15f, false, 0.0f, 1.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_limpetMineBeep", 0.6f, 0.6f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Activator").Count > 0 || LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AncientCollector").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_activatorEngine", 0.9f, 0.3f, 0.0f, true, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 9.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Timer").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_timerTick", 0.4f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_timerCritical", 0.7f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_timerExplo", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "voc_timerStarted", 0.8f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "voc_timerTwoMinutes", 0.8f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "voc_timerOneMinute", 0.8f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "voc_timerThirtySeconds", 0.8f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "voc_timerTenSeconds", 0.8f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "voc_timerExpired", 0.8f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Scanner").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_scan", 0.6f, 1.0f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "IceSpike").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_iceSpikeExplo", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.1f, false, 0.0f, 1.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_iceSpikeFrozen", 1.0f, 1.0f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_iceSpikeShoot", 1.0f, 1.0f, 0.0f, false, 5, 4, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.1f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "PlasmaGun").Count > 0 
			|| LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Discharger").Count > 0
			|| LAUX.FindGameObjectsByTypeInPath(levelRootPath, "LaserBarrier").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_servoMotor1", 0.7f, 1.0f, 0.0f, true, 8, 3, true, false, LAudioPool.eSpatialMode.k2D, 0.0f, 4.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "PlasmaGun").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_plasmaExplo", 0.8f, 0.95f, 0.0f, false, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 0.0f, 5.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.05f, false, 0.0f, 1.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_plasmaGun1", 0.7f, 1.0f, 0.0f, false, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 10.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.05f, false, 0.0f, 1.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_plasmaGun2", 0.7f, 1.0f, 0.0f, false, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 10.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.05f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "LaserBarrier").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_laserBarrier", 0.8f, 0.9f, 0.0f, true, 5, 6, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "GravityCore").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_gravityCoreRing", 0.8f, 0.7f, 0.0f, true, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 3.0f, 9.0f);
			mAudioPool.SetClipPitchRandomizing(false, 0.0f, true, 0.1f, 62.6f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Discharger").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_dischargerCharge", 1.0f, 1.0f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 8.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_dischargerExplo", 1.0f, 0.6f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 8.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Trafo").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_trafoHumm", 0.9f, 1.0f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 6.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_trafoBreak", 0.7f, 1.0f, 0.0f, false, 5, 3, true, true, LAudioPool.eSpatialMode.k2D, 1.0f, 10.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_trafoServo", 1.0f, 1.0f, 0.0f, false, 5, 3, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 12.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "ShrinkPlant").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_shrinkPlant", 0.3f, 1.0f, 0.0f, false, 5, 4, true, false, LAudioPool.eSpatialMode.k2D, 0.0f, 9.0f);
			mAudioPool.SetClipVolumeRandomizing(true, 0.15f, false, 0.0f, 1.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.1f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Cable").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_cableSpark", 0.4f, 1.0f, 0.0f, false, 5, 4, true, false, LAudioPool.eSpatialMode.k2D, 0.0f, 4.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.1f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Door").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_nanodoor", 1.0f, 1.0f, 0.0f, false, 5, 1, true, true, LAudioPool.eSpatialMode.k2D, 1.0f, 8.0f);
		}
		
		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "GlassContainer").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_glassCrack", 1.0f, 0.8f, 0.0f, false, 5, 4, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 9.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 1.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_waterTank", 0.6f, 1.0f, 0.0f, true, 5, 4, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 5.0f);
			mAudioPool.SetClipPitchRandomizing(false, 0.0f, true, 0.6f, 3.123f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AncientCollector").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_ancientCollectorGate", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 8.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_ancientCollectorWithdraw", 1.0f, 0.6f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 8.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "ExplosionRegion").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_distantExplo", 1.0f, 1.0f, 0.0f, false, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 2.0f, 10.0f);
			mAudioPool.SetClipPitchRandomizing(true, 0.2f, false, 0.0f, 1.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "Radiation").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_radiation", 0.35f, 0.6f, 0.0f, true, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.SetClipVolumeRandomizing(false, 0.0f, true, 0.2f, 123.123f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "PatrolDrone").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_patrolDroneDamage", 0.9f, 0.7f, 0.0f, true, 5, 2, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
			mAudioPool.SetClipVolumeRandomizing(false, 0.0f, true, 0.1f, 89.0f);
			mAudioPool.AddClip(pathSoundFiles + "sfx_patrolDroneEngine", 0.2f, 1.0f, 0.0f, true, 5, 2, true, false, LAudioPool.eSpatialMode.k2D, 1.0f, 8.0f);
		}

		if (LAUX.FindGameObjectsByTypeInPath(levelRootPath, "AncientWarpGate").Count > 0)
		{
			mAudioPool.AddClip(pathSoundFiles + "sfx_ancientWarpRunup", 1.0f, 1.0f, 0.0f, false, 5, 1, true, false, LAudioPool.eSpatialMode.kConstant, 0.0f, 0.0f);
		}
	}

	/// <summary>
	/// Inspector entry for one hollow-rock group. content selects the branch in SetHollowRocks.
	/// resource is copied to spawned koronite or fossils. The two artifact IDs are used only for
	/// artifact content.
	/// </summary>
	[Serializable]
	public class sHollowRock
	{
		public HollowRock.eContent content;

		public int resource = 0;
		public int artifactID = 0;
		public int artifactFragmentID = 0;
	}

	/// <summary>
	/// Inspector entry for one boulder group; resource becomes the spawned koronite's aResource.
	/// </summary>
	[Serializable]
	public class sBolder
	{
		public int resource = 200;
	}

	/// <summary>
	/// Inspector entry for one vase group; resource becomes the spawned koronite's aResource.
	/// </summary>
	[Serializable]
	public class sVase
	{
		public int resource = 200;
	}

	/// <summary>
	/// Crystal group entry. The three counts together must not exceed the number of nodes in the
	/// group, or SetCrystals logs an error and leaves the group off. resourcesPerNode is given to
	/// every kept crystal.
	/// </summary>
	[Serializable]
	public class sCrystal
	{
		public int numNodesRed = 0;
		public int numNodesYellow = 0;
		public int numNodesBlue = 0;
		public int resourcesPerNode = 500;
	}

	/// <summary>
	/// Koronite group entry: the number of deposits to keep active in the group and the resource
	/// each kept deposit receives.
	/// </summary>
	[Serializable]
	public class sKoronite
  {
    public int numNodes = 0;
    public int resourcesPerNode = 200;
  }

	/// <summary>
	/// Fossil group entry. Only the count can be configured; each kept fossil holds a resource of
	/// 1.
	/// </summary>
	[Serializable]
	public class sFossil
  {
    public int numNodes = 0;
  }

	/// <summary>
	/// Light platform group entry: numValid platforms become kValid, and the others become kOff or
	/// kInvalid.
	/// </summary>
	[Serializable]
	public class sLightPlatform
	{
		public int numValid = 0;
	}
}
