using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GatheringTests
{
	/// Frames from a level's load until GameControl's warm-up has switched the controls on.
	const int cWarmUpFrames = 80;
	/// Normal difficulty: scores count twice.
	const int cScoreFactor = 2;

	[Fact]
	public void CrystalsOfEachColourAndKoroniteFillTheTanksCountersAndScore()
	{
		Crystal red = null;
		OpenLevel(1, level =>
		{
			red = PlaceCrystal(level.transform, new Vector3(0.4f, 0f, 0f), Crystal.eCrystalType.kRed, 500);
			PlaceCrystal(level.transform, Vector3.zero, Crystal.eCrystalType.kYellow, 20);
			PlaceCrystal(level.transform, new Vector3(0.2f, 0f, 0f), Crystal.eCrystalType.kBlue, 20);
			PlaceKoronite(level.transform, new Vector3(0f, 0.5f, 0f), 50);
		});
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		GameControl game = Play.Find<GameControl>("GameControl");

		// Five units a step from the nearest crystal in turn (20 + 20 + 500 take 108 steps); the koronite beside it.
		Play.Steps(70);
		int[] goals = game.GetGoalState();
		int max;
		Assert.Equal(500, goals[(int)LevelData.eGoal.kCrystalliteRed]);
		Assert.Equal(20, goals[(int)LevelData.eGoal.kCrystalliteYellow]);
		Assert.Equal(20, goals[(int)LevelData.eGoal.kCrystalliteBlue]);
		Assert.Equal(500, ship.GetCrystalRed(out max));
		Assert.Equal(1000, max);
		// Koronite is credited and scored when its deposit runs dry: 50 units x 10 x 2.
		Assert.Equal(50, goals[(int)LevelData.eGoal.kKoronite]);
		Assert.Equal(50, ship.GetKoronite(out max));
		Assert.Equal(50 * Defines.scoreKoronite * cScoreFactor, game.GetScore());
		Assert.Equal("+1,000", GameObject.Find("ScorePopup(Clone)").GetComponent<TextMesh>().text);

		// The emptied crystal shrinks away; the HUD counts the score up and shows the tanks after their delay.
		Play.Steps(110);
		Assert.Equal(Vector3.zero, red.transform.localScale);
		Assert.Equal("1,000", Play.Find<TextMesh>("ScoreText").text);
		// Half the red tank: six of its twelve segments lit.
		Color[] tank = GameObject.Find("TankRedHUDFill").GetComponent<MeshFilter>().mesh.colors;
		Assert.Equal(1f, tank[5 * 4].a);
		Assert.Equal(0.2f, tank[6 * 4].a, 3);
	}

	[Fact]
	public void FossilsArtifactFragmentAndRelicAreCountedScoredAndSavedWithTheWonLevel()
	{
		OpenLevel(1, level =>
		{
			Transform root = level.transform;
			Node<Fossil>(root, "Fossil", new Vector3(0.5f, 0f, 0f), typeof(Renderer)).aGlobalEnable = true;
			Node<MasterFossil>(root, "NarulDead", new Vector3(-0.5f, 0f, 0f), typeof(Renderer)).aGlobalEnable = true;
			PlaceArtifact(root, new Vector3(0f, -0.5f, 0f), 0, 1);
			Node<Relic>(root, "Relic", new Vector3(0f, 0.5f, 0f));
			AlienDisc disc = Node<AlienDisc>(root, "AlienDisc", new Vector3(0.4f, 0.4f, 0f));
			Transform group = Node(disc.transform, "AlienDiscGrp", disc.transform.position).transform;
			Node(group, "Body", group.position, typeof(Renderer));
			Node(group, "Lights", group.position, typeof(Renderer));
		});
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		GameControl game = Play.Find<GameControl>("GameControl");

		Play.Steps(2);
		int[] goals = game.GetGoalState();
		Assert.Equal(1, goals[(int)LevelData.eGoal.kFossil]);
		Assert.Equal(1, goals[(int)LevelData.eGoal.kMasterFossil]);
		Assert.Equal(1, goals[(int)LevelData.eGoal.kArtifact]);
		Assert.Equal(1, goals[(int)LevelData.eGoal.kRelic]);
		// Not a genuine build: the elder archive is taken but never counted.
		Assert.Equal(0, goals[(int)LevelData.eGoal.kAlienDevice]);
		Assert.Equal(1, ship.GetFossils());
		Assert.Equal((2 * Defines.scoreFossil + Defines.scoreArtifactFragment + Defines.scoreRelic) * cScoreFactor, game.GetScore());
		// The first DNA strand of the HUD lights up; the first message is on screen.
		Assert.True(GameObject.Find("DNAGrp").transform.Find("DNAPlane").gameObject.activeSelf);
		Assert.Contains(EngineHost.GuiRecord, line => line.StartsWith("Label ") && line.EndsWith(" DNA extracted from fossil (1/3)"));

		// Each fades out and is gone after its animation.
		Play.Steps(100);
		Assert.Empty(GameObject.FindObjectsOfType(typeof(Fossil)));
		Assert.Empty(GameObject.FindObjectsOfType(typeof(MasterFossil)));
		Assert.Empty(GameObject.FindObjectsOfType(typeof(Artifact)));
		Assert.Empty(GameObject.FindObjectsOfType(typeof(Relic)));
		Assert.Empty(GameObject.FindObjectsOfType(typeof(AlienDisc)));

		game.GameOver(true);
		Assert.True(Play.Until("Event", 3f));
		// Normal difficulty ("DLevel1"), level 1: the fragment B of the first artifact, the elder fossil, the relic.
		Assert.Equal(1, PlayerPrefs.GetInt("DLevel1A01"));
		Assert.Equal(0, PlayerPrefs.GetInt("DLevel1A00"));
		Assert.Equal(1, PlayerPrefs.GetInt("DLevel1MF0"));
		Assert.Equal(1, PlayerPrefs.GetInt("DLevel1L0RC"));
		Assert.Equal(1, PlayerPrefs.GetInt("DLevel1STATFC"));
		Assert.Equal(1, PlayerPrefs.GetInt("DLevel1STATMFC"));
	}

	[Fact]
	public void EnergyPlantThenPoweredCableRefillTheShipAndItsEnergyDisplay()
	{
		EnergyPlant plant = null;
		Cable cable = null;
		OpenLevel(1, level =>
		{
			plant = Node<EnergyPlant>(level.transform, "EnergyPlant", new Vector3(0.5f, 0f, 0f), typeof(Renderer));
			plant.aResource = 20f;
			cable = Node<Cable>(level.transform, "Cable", new Vector3(0f, 0.5f, 0f));
			cable.aCableObj = Node(cable.transform, "CableGeo", cable.transform.position, typeof(Renderer));
		});
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		TextMesh display = Play.Find<TextMesh>("EnergyText");
		EngineHost.Step();
		ship.ChangeEnergy(-60f);

		// The plant gives half a unit a step until its 20 are used up; the cable without power gives nothing.
		Play.Steps(60);
		float energy = ship.GetEnergy();
		Assert.InRange(energy, 60f, 62f);
		Assert.Equal(1000f, plant.GetDistance(ship.GetShipPosition()));

		// Once its reactor powers it, the cable fills the ship up to the top.
		cable.aHasEnergy = true;
		Play.Steps(120);
		Assert.Equal(100f, ship.GetEnergy());
		Assert.Equal("100", display.text);
	}

	[Fact]
	public void LevelBuilderKeepsOnlyTheChosenNumberOfEachGroupLive()
	{
		LevelBuilder builder = null;
		OpenLevel(1, level =>
		{
			builder = level.GetComponent<LevelBuilder>();
			// Out of the ship's reach: crystal group 0 of five nodes, group 1 of one node; three koronite nodes, four fossils.
			for (int i = 0; i < 5; i++)
			{
				PlaceCrystal(level.transform, new Vector3(20f + i, 0f, 0f), Crystal.eCrystalType.kNone, 1).aGroupID = 0;
			}
			PlaceCrystal(level.transform, new Vector3(20f, 5f, 0f), Crystal.eCrystalType.kNone, 1).aGroupID = 1;
			for (int i = 0; i < 3; i++)
			{
				PlaceKoronite(level.transform, new Vector3(20f + i, 10f, 0f), 1).aGroupID = 0;
			}
			for (int i = 0; i < 4; i++)
			{
				Node<Fossil>(level.transform, "Fossil", new Vector3(20f + i, 15f, 0f), typeof(Renderer)).aGroupID = 0;
			}
			builder.aCrystalDefinition = new[]
			{
				new LevelBuilder.sCrystal { numNodesRed = 1, numNodesYellow = 1, resourcesPerNode = 300 },
				// More than the group has: none of it is placed.
				new LevelBuilder.sCrystal { numNodesBlue = 2 }
			};
			builder.aKoroniteDefinition = new[] { new LevelBuilder.sKoronite { numNodes = 1, resourcesPerNode = 150 } };
			builder.aFossilDefinition = new[] { new LevelBuilder.sFossil { numNodes = 2 } };
		});

		Crystal[] crystals = (Crystal[])GameObject.FindObjectsOfType(typeof(Crystal));
		Assert.Equal(2, crystals.Length);
		Assert.Equal(2, builder.aCrystalScripts.Count);
		Assert.Contains(crystals, c => c.aCrystalType == Crystal.eCrystalType.kRed && c.aResource == 300);
		Assert.Contains(crystals, c => c.aCrystalType == Crystal.eCrystalType.kYellow && c.aResource == 300);
		Assert.All(crystals, c => Assert.Equal(0, c.aGroupID));

		Koronite koronite = Assert.Single((Koronite[])GameObject.FindObjectsOfType(typeof(Koronite)));
		Assert.Equal(150, koronite.aResource);
		Assert.Same(koronite, Assert.Single(builder.aKoroniteScripts));

		Assert.Equal(2, GameObject.FindObjectsOfType(typeof(Fossil)).Length);
		Assert.Equal(2, builder.aFossilScripts.Count);
	}

	[Fact]
	public void ShieldBurstBreaksARockAndSetsOffAMineAHalfChargeDoesNot()
	{
		Bolder rock = null;
		LimpetMine mine = null;
		OpenLevel(1, level =>
		{
			rock = Node<Bolder>(level.transform, "Bolder", new Vector3(-1.5f, 0f, 0f));
			// Two ancient boulders side by side within reach, the first linked to the second.
			AncientBolder linked = Node<AncientBolder>(level.transform, "AncientBolder", new Vector3(0f, 1.2f, 0f));
			Node<AncientBolder>(level.transform, "AncientBolder", new Vector3(0f, 1.2f, 0f)).aLink = new[] { new AncientBolder.sAncientBolder { ancientBolder = linked } };
			linked.aLink = new AncientBolder.sAncientBolder[0];
			// Beyond the mine's own trigger radius of 2, within the burst's reach.
			mine = Node<LimpetMine>(level.transform, "LimpetMine", new Vector3(2.6f, 0f, 0f));
			Node(mine.transform, "LimpetMineGeo", mine.transform.position);
		});
		GameControl game = Play.Find<GameControl>("GameControl");
		Play.Steps(cWarmUpFrames);

		// Let go before the shield is full: the charge drains away without a burst.
		EngineHost.HoldKey(KeyCode.Space, true);
		Play.Steps(15);
		EngineHost.HoldKey(KeyCode.Space, false);
		Play.Steps(30);
		Assert.True(rock != null);
		Assert.True(mine != null);

		// Full after about 56 steps; released, the burst grows from the ship.
		EngineHost.HoldKey(KeyCode.Space, true);
		Play.Steps(40);
		EngineHost.HoldKey(KeyCode.Space, false);
		Play.Steps(20);
		Assert.True(rock == null);
		Assert.True(mine != null);
		// Each breaks once, the linked one too.
		Assert.Equal(2, Play.Copies("AncientBolderSmokePT"));

		// The mine, set off by the burst, flies at the ship and blows up.
		Play.Steps(60);
		Assert.True(mine == null);
		int[] goals = game.GetGoalState();
		Assert.Equal(1, goals[(int)LevelData.eGoal.kMine]);
		Assert.Equal(1, goals[(int)LevelData.eGoal.kLimpetMine]);
		Assert.Equal(Defines.scoreMine * cScoreFactor, game.GetScore());
	}

	[Fact]
	public void SonarPingMarksAHiddenHollowRockInRangeOnlyOnce()
	{
		HollowRock near = null;
		HollowRock far = null;
		OpenLevel(1, level =>
		{
			near = PlaceHollowRock(level.transform, new Vector3(1.5f, 0f, 0f), 0);
			// Beyond the ping's radius of 3.
			far = PlaceHollowRock(level.transform, new Vector3(0f, 4f, 0f), 1);
			level.GetComponent<LevelBuilder>().aHollowRockDefintion = new[] { new LevelBuilder.sHollowRock(), new LevelBuilder.sHollowRock() };
		});

		// The first ping goes out 1.2 s in and reaches 1.5 after 0.9 s more.
		Play.Steps(60);
		Assert.Equal(HollowRock.eState.kHidden, near.aState);
		Play.Steps(5);
		Assert.Equal(HollowRock.eState.kFound, near.aState);
		Assert.Equal(HollowRock.eState.kHidden, far.aState);
		Transform marker = Assert.Single(Named("Marker(Clone)"));
		Assert.Equal(1.5f, marker.position.x, 3);
		Assert.True(marker.Find("MarkerPlaneA").gameObject.activeInHierarchy);

		// The next ping finds nothing new.
		Play.Steps(100);
		Assert.Single(Named("Marker(Clone)"));
		Assert.Equal(HollowRock.eState.kHidden, far.aState);
	}

	[Fact]
	public void TDroneBoxIsGatheredAndTheDroneReleasedAtAMineBlowsItUp()
	{
		LimpetMine mine = null;
		OpenLevel(1, level =>
		{
			Node<TDroneBox>(level.transform, "TDroneBox", new Vector3(0.5f, 0f, 0f), typeof(Renderer));
			// Within the drone's target range of 4, beyond the mine's own trigger radius.
			mine = Node<LimpetMine>(level.transform, "LimpetMine", new Vector3(3.5f, 0f, 0f));
			Node(mine.transform, "LimpetMineGeo", mine.transform.position);
		});
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		GameControl game = Play.Find<GameControl>("GameControl");

		Play.Steps(2);
		Assert.Equal(1, ship.GetNumTDrones());
		// The box flies into the ship and is credited once its animation ends.
		Play.Steps(cWarmUpFrames);
		Assert.Empty(GameObject.FindObjectsOfType(typeof(TDroneBox)));
		Assert.Equal(1, game.GetGoalState()[(int)LevelData.eGoal.kTDrone]);
		Assert.Equal(Defines.scoreTDrone * cScoreFactor, game.GetScore());

		// Held for 3.7 s the button locks the target and launches the drone.
		EngineHost.HoldKey(KeyCode.T, true);
		Play.Steps(110);
		Assert.Equal(1, ship.GetNumTDrones());
		Play.Steps(5);
		Assert.Equal(0, ship.GetNumTDrones());
		EngineHost.HoldKey(KeyCode.T, false);
		Assert.True(GameObject.Find("TDrone(Clone)").activeSelf);

		// It flies to the mine and its blast sets the mine off at once.
		Play.Steps(90);
		Assert.True(mine == null);
		Assert.Equal(1, game.GetGoalState()[(int)LevelData.eGoal.kLimpetMine]);
		Assert.Equal((Defines.scoreTDrone + Defines.scoreMine) * cScoreFactor, game.GetScore());
	}

	[Fact]
	public void MapClearsFogWhereTheShipIsAndCyclesPointersToRegionAndDepotUntilTheRegionIsReached()
	{
		OpenLevel(1, level =>
		{
			TargetRegion region = Node<TargetRegion>(level.transform, "TargetRegion", new Vector3(1.8f, 0f, 0f));
			region.aShowPointer = true;
			// The inspector's empty text.
			region.aMessage = "";
			KoroniteDepot depot = Node<KoroniteDepot>(level.transform, "KoroniteDepot", new Vector3(-20f, -20f, 0f));
			foreach (string part in new[] { "KoroniteTank1", "KoroniteTank2", "KoroniteTank3", "KoroniteDepotStatus", "KoroniteDepotBody" })
			{
				Node(depot.transform, part, depot.transform.position, typeof(Renderer));
			}
			depot.aShowPointerAlways = true;
		});
		Transform map = GameObject.Find("Map").transform;
		GameObject pointer = map.Find("MapPointerUniversal").gameObject;

		// The map spans -50..50 in 16 cells: the ship at the centre is in cell 8,8; every tenth frame the fog around
		// the ship thins a bit more (the sinking ship soon sits in cell 8,7).
		EngineHost.Step();
		Texture2D fog = (Texture2D)map.renderer.material.GetTexture("_AlphaTex");
		Assert.Equal(0.1f, fog.GetPixel(8, 8).a, 3);
		Assert.Equal(0f, fog.GetPixel(4, 4).a);
		Play.Steps(29);
		Assert.True(fog.GetPixel(8, 8).a > 0.1f);
		Assert.Equal(0f, fog.GetPixel(4, 4).a);

		// Each pointer is shown for a second in turn.
		Assert.True(pointer.activeSelf);
		List<string> shown = new List<string>();
		for (int i = 0; i < 60; i++)
		{
			EngineHost.Step();
			shown.Add(pointer.renderer.material.GetTexture("_EmitTex").name);
		}
		Assert.Contains("aTexRegion", shown);
		Assert.Contains("aTexKoroniteDepot", shown);

		// Flown into the region, its pointer goes once the one on show has had its second; the depot's stays.
		Play.Steps(cWarmUpFrames - 90);
		EngineHost.SetTouches(new Vector2(290, 150));
		Play.Steps(30);
		EngineHost.SetTouches();
		Play.Steps(30);
		shown.Clear();
		for (int i = 0; i < 60; i++)
		{
			EngineHost.Step();
			shown.Add(pointer.renderer.material.GetTexture("_EmitTex").name);
		}
		Assert.All(shown, name => Assert.Equal("aTexKoroniteDepot", name));
		Assert.Equal(-0.002f, pointer.transform.localPosition.x, 4);
	}

	[Fact]
	public void ObjectiveListCountsDownAsAFossilIsFlownToAndTheHudSaysSo()
	{
		OpenLevel(11, level =>
		{
			Node<Fossil>(level.transform, "Fossil", new Vector3(2f, 0f, 0f), typeof(Renderer)).aGlobalEnable = true;
		});
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		Play.Steps(cWarmUpFrames);
		// Level 11: gather 2.200 units of koronite, collect 3 DNA probes.
		Assert.Equal("2.200", Play.Find<TextMesh>("ObjectiveText1").text);
		Assert.Equal("3", Play.Find<TextMesh>("ObjectiveText2").text);
		Assert.False(GameObject.Find("Objective").transform.Find("ObjectiveGrp3").gameObject.activeSelf);

		EngineHost.SetTouches(new Vector2(290, 150));
		for (int i = 0; i < 60 && ship.GetFossils() == 0; i++)
		{
			EngineHost.Step();
		}
		EngineHost.SetTouches();
		Assert.Equal(1, ship.GetFossils());
		EngineHost.Step();
		Assert.Equal("2", Play.Find<TextMesh>("ObjectiveText2").text);
		Assert.Contains(EngineHost.GuiRecord, line => line.StartsWith("Label ") && line.EndsWith(" DNA extracted from fossil (1/3)"));
	}

	[Fact]
	public void ThingsJustOutOfReachAreNotGathered()
	{
		OpenLevel(1, level =>
		{
			Transform root = level.transform;
			PlaceCrystal(root, new Vector3(1.6f, 0f, 0f), Crystal.eCrystalType.kRed, 100);
			PlaceKoronite(root, new Vector3(-1.6f, 0f, 0f), 100);
			Node<Fossil>(root, "Fossil", new Vector3(0f, 1.1f, 0f), typeof(Renderer)).aGlobalEnable = true;
			PlaceArtifact(root, new Vector3(1.1f, 0.5f, 0f), 0, 0);
			Node<Relic>(root, "Relic", new Vector3(-1.1f, 0.5f, 0f));
		});
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		GameControl game = Play.Find<GameControl>("GameControl");

		Play.Steps(100);
		int max;
		Assert.Equal(0, ship.GetCrystalRed(out max));
		Assert.Equal(0, ship.GetKoronite(out max));
		Assert.Equal(0, ship.GetFossils());
		Assert.Equal(new int[game.GetGoalState().Length], game.GetGoalState());
		Assert.Equal(0, game.GetScore());
		Assert.NotNull(GameObject.Find("Artifact"));
		Assert.NotNull(GameObject.Find("Relic"));
		Assert.Empty(Named("ScorePopup(Clone)"));
	}

	/// Level n at normal difficulty, its content placed by the callback.
	static void OpenLevel(int n, Action<GameObject> content)
	{
		Play.OpenLevel(n, content, Play.Saved("DLevel", (int)GlobalData.eDifficulty.kNormal));
	}

	static Crystal PlaceCrystal(Transform parent, Vector3 pos, Crystal.eCrystalType type, int resource)
	{
		Crystal crystal = Node<Crystal>(parent, "Crystal", pos, typeof(Renderer));
		crystal.aCrystalType = type;
		crystal.aResource = resource;
		crystal.aGlobalEnable = true;
		return crystal;
	}

	static Koronite PlaceKoronite(Transform parent, Vector3 pos, int resource)
	{
		Koronite koronite = Node<Koronite>(parent, "Koronite", pos);
		Node(koronite.transform, "Geo", pos, typeof(Renderer));
		koronite.aResource = resource;
		koronite.aGlobalEnable = true;
		return koronite;
	}

	static Artifact PlaceArtifact(Transform parent, Vector3 pos, int artifactID, int fragmentID)
	{
		Artifact artifact = Node<Artifact>(parent, "Artifact", pos);
		foreach (string part in new[] { "Core", "Hull1", "Hull2" })
		{
			Node(artifact.transform, part, pos, typeof(Renderer));
		}
		artifact.aArtifactID = artifactID;
		artifact.aFragmentID = fragmentID;
		return artifact;
	}

	/// The active objects of that name.
	static List<Transform> Named(string name)
	{
		List<Transform> found = new List<Transform>();
		foreach (Transform t in GameObject.FindObjectsOfType(typeof(Transform)))
		{
			if (t.name == name)
			{
				found.Add(t);
			}
		}
		return found;
	}

	/// A closed hollow rock of the given group, with its cap and its hollow inside.
	static HollowRock PlaceHollowRock(Transform parent, Vector3 pos, int group)
	{
		HollowRock rock = Node<HollowRock>(parent, "HollowRockA", pos);
		Node(rock.transform, "HollowRockGeoACap", pos);
		Node(rock.transform, "HollowRockGeoA", pos);
		rock.aGroupID = group;
		return rock;
	}

	static T Node<T>(Transform parent, string name, Vector3 pos, params Type[] components) where T : Component
	{
		GameObject go = Node(parent, name, pos, components);
		return go.AddComponent<T>();
	}

	static GameObject Node(Transform parent, string name, Vector3 pos, params Type[] components)
	{
		return Play.Place(name, parent, pos, components);
	}
}
