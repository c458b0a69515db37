/*
 * Builds small scenes of level mechanisms by hand and runs them on the engine host's clock to
 * check how the game's scripts treat them. Each test opens level 1 through Play.OpenLevel with a
 * callback that places nodes under the level root. It then advances time with EngineHost.Run or
 * Step and asserts on component fields, child renderers, colliders, lights, the GUI record and the
 * current scene. The Place helpers at the end build each mechanism's named children before adding
 * its script, so later lookups by child name find them. Fields the tests cannot reach are written
 * through reflection, and only after the first step.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// Level mechanisms placed under the level root as a level holds them, run by the game's own scripts.
public class MechanismTests
{
	/// Where the ship starts in the level frame.
	static readonly Vector3 cShip = Vector3.zero;

	/// <summary>
	/// The reactor feeds energy ID 1, the trafo turns ID 1 into ID 2, and the door, lamp and
	/// ventilator all hang on ID 2, so none of them can have energy before the trafo passes it on;
	/// the checks at 2.5 s and at 4 s fall on either side of the trafo's 3 s opening.
	/// </summary>
	[Fact]
	public void ReactorFeedsTrafoWhichPowersDoorLampAndVentilator()
	{
		Door door = null;
		Trafo trafo = null;
		Lamp lamp = null;
		Ventilator ventilator = null;
		Play.OpenLevel(1, level =>
		{
			// aActiveAtStart lets this reactor supply ID 1 without crystals; the reactor in the
			// next test is left inactive, and its door stays without energy.
			PlaceReactor(level.transform, new Vector3(5, 0, 0), 1).aActiveAtStart = true;
			trafo = PlaceTrafo(level.transform, new Vector3(-5, 0, 0), 1, 2);
			door = PlaceDoor(level.transform, cShip, 2);
			lamp = PlaceLamp(level.transform, new Vector3(0, 4, 0), 2);
			ventilator = Node<Ventilator>(level.transform, "Ventilator", new Vector3(0, -4, 0));
			ventilator.aEnergyID = 2;
			// The ventilator turns this child, and the test later compares its local rotation
			// against identity.
			Node(ventilator.transform, "Blades", Vector3.zero);
		});
		// These lookups run after OpenLevel returns, because the nodes exist only once the
		// callback has placed them.
		Collider doorCollider = door.transform.Find("DoorGeo").GetComponent<BoxCollider>();
		Light lampLight = lamp.transform.Find("Light").light;
		Transform blades = ventilator.transform.Find("Blades");

		// The trafo takes 3 s to open before it passes the reactor's energy on.
		EngineHost.Run(2.5f);
		// Before the trafo is open: the door has no energy and its collider still blocks, the lamp
		// is dark and the blades have not turned.
		Assert.False(door.aHasEnergy);
		Assert.True(doorCollider.enabled);
		Assert.Equal(0f, lampLight.intensity);
		Assert.Equal(Quaternion.identity, blades.localRotation);

		EngineHost.Run(1.5f);
		// By 4 s the trafo's own light is up, and everything on ID 2 has energy: the door drops
		// its collider, the lamp lights and the blades have turned.
		Assert.True(trafo.transform.Find("Light").light.intensity > 3.9f);
		Assert.True(door.aHasEnergy);
		Assert.False(doorCollider.enabled);
		Assert.True(lampLight.intensity > 0f);
		Assert.NotEqual(Quaternion.identity, blades.localRotation);
	}

	/// <summary>
	/// The reactor and the door `unpowered` share energy ID 1, and the reactor is not active at
	/// start; the door `locked` uses ID 0 and depends only on scanner 3.
	/// </summary>
	[Fact]
	public void DoorsOfReactorWithoutCrystalsAndOfScannerThatNeverScansStayShut()
	{
		Activator reactor = null;
		Door unpowered = null;
		Door locked = null;
		Play.OpenLevel(1, level =>
		{
			reactor = PlaceReactor(level.transform, cShip, 1);
			unpowered = PlaceDoor(level.transform, cShip, 1);
			// Not wired to any energy, so powered from the start, but bound to the scanner.
			locked = PlaceDoor(level.transform, new Vector3(0, 0, 1), 0);
			// Matching scanner IDs bind the door to the scanner; the door's aScanner field is read
			// at the end of the test.
			locked.aScannerID = 3;
			Scanner scanner = Node<Scanner>(level.transform, "Scanner", cShip);
			scanner.aScannerID = 3;
			// The scanner's parts are placed under it by name, with Renderer and Light components
			// where the script uses them.
			Node(scanner.transform, "ScannerFX", Vector3.zero);
			Node(scanner.transform, "ScannerLense", Vector3.zero);
			Node(scanner.transform, "ScannerLights", Vector3.zero, typeof(Renderer));
			Node(scanner.transform, "Light", Vector3.zero, typeof(Light));
		});
		// The ship's controller lives on the GameControl object.
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		// Stocked once the ship has started (its start empties it).
		EngineHost.Step();
		// The private stock fields are set by name through reflection: 1000 of each crystal colour
		// and 3 DNA probes.
		SetField(ship, "mCrystalRedResource", 1000);
		SetField(ship, "mCrystalYellowResource", 1000);
		SetField(ship, "mCrystalBlueResource", 1000);
		SetField(ship, "mFossilResource", 3);

		EngineHost.Run(1f);
		// Within the first second, the door bound to the never-scanning scanner has drawn its
		// locked notice.
		Assert.Contains(EngineHost.GuiRecord, line => line.EndsWith("Nanodoor locked"));

		// The ship waits at both with crystals and three DNA probes. A build that is not genuine has its
		// crystals taken but not credited, and its scanner never scans.
		EngineHost.Run(3.5f);
		int max;
		Assert.Equal(0, ship.GetCrystalRed(out max));
		Assert.Equal(0, reactor.aCrystalResourceRed);
		Assert.False(unpowered.aHasEnergy);
		Assert.True(unpowered.transform.Find("DoorGeo").GetComponent<BoxCollider>().enabled);
		Assert.True(locked.aHasEnergy);
		Assert.False(locked.aScanner.IsScanSuccessful());
		// The fossil count is still 3, so no DNA probe was used on the scanner.
		Assert.Equal(3, ship.GetFossilCount());
		Assert.True(locked.transform.Find("DoorGeo").GetComponent<BoxCollider>().enabled);
	}

	/// <summary>
	/// Two regions act on one gate. The near region sets it open once, and the far region at x 20
	/// is out of the ship's reach. A third region switches on a laser barrier that starts
	/// untriggered.
	/// </summary>
	[Fact]
	public void RegionsOpenGateAndSwitchOnLaserBarrierOnceShipIsInside()
	{
		Gate gate = null;
		GateRegion region = null;
		GateRegion farRegion = null;
		LaserBarrier barrier = null;
		Play.OpenLevel(1, level =>
		{
			// Beside the ship, out of its beam; it waits for its region.
			barrier = PlaceLaserBarrier(level.transform, new Vector3(2, 0, 0));
			// aTriggered false keeps the barrier waiting for its region, and aKeepActive keeps it
			// on once triggered.
			barrier.aTriggered = false;
			barrier.aKeepActive = true;
			LaserBarrierRegion laserRegion = Node<LaserBarrierRegion>(level.transform, "LaserBarrierRegion", cShip);
			// Writing slot 0 relies on the component's array being allocated already; only that
			// slot is filled.
			laserRegion.aLaserBarrier[0] = new LaserBarrierRegion.sLaserBarrier { laserBarrier = barrier };

			gate = PlaceGate(level.transform, new Vector3(4, 0, 0));
			gate.aOpen = false;
			region = Node<GateRegion>(level.transform, "GateRegion", cShip);
			region.aGates[0] = new GateRegion.sGate { gate = gate };
			region.aGateState = true;
			region.aOnce = true;
			// A region out of the ship's reach that would close the gate again.
			farRegion = Node<GateRegion>(level.transform, "GateRegionFar", new Vector3(20, 0, 0));
			farRegion.aGates[0] = new GateRegion.sGate { gate = gate };
		});
		Transform segment = gate.transform.Find("Segment1");
		Renderer laser = barrier.transform.Find("Lower/Laser").renderer;

		EngineHost.Step();
		// Segment1 is at y 0.25 on the first step and at 0.10 once the gate is open, a drop of
		// 0.15.
		Assert.Equal(0.25f, segment.localPosition.y, 3);
		// The region triggers the barrier on the first step, and its laser renderer is only
		// enabled one step later.
		Assert.True(barrier.aTriggered);
		EngineHost.Step();
		Assert.True(laser.enabled);

		// Opening takes 3.4 s; the region goes once it has fired.
		EngineHost.Run(3.6f);
		// Unity's overloaded == reports a destroyed object as null, which is why this compares
		// with == and not Assert.Null.
		Assert.True(region == null);
		Assert.True(farRegion != null);
		Assert.Equal(0.10f, segment.localPosition.y, 3);
		// The ship's energy is still 100 after 3.6 s beside the barrier and the gate.
		Assert.Equal(100f, Play.Find<ShipControl>("GameControl").GetEnergy());
	}

	[Fact]
	public void ElderGateRejectsEvenTheShownSwitchOrderInBuildThatIsNotGenuine()
	{
		AncientDoor door = null;
		InnerAncientDoor inner = null;
		Play.OpenLevel(1, level =>
		{
			inner = Node<InnerAncientDoor>(level.transform, "InnerAncientDoor", new Vector3(-0.5f, 0, 0));
			Node(Node(inner.transform, "DoorAnim", Vector3.zero).transform, "DoorB", Vector3.zero, typeof(Renderer));
			door = PlaceAncientDoor(level.transform, new Vector3(0.5f, 0, 0), 0);
			// kFound is the state the gate is expected to keep after the rejected order.
			door.aState = AncientDoor.eState.kFound;
			PlaceSwitch(level.transform, new Vector3(-6, 3, 0), 0);
			PlaceSwitch(level.transform, new Vector3(-6, 0, 0), 0);
			PlaceSwitch(level.transform, new Vector3(-6, -3, 0), 0);
		});
		HUDAncientDoor hud = Play.Find<HUDAncientDoor>("AncientDoorHUD");
		EngineHost.Run(3f);
		// An inner door needs no code: it slides open while the ship is near.
		Assert.Equal(2f, inner.transform.Find("DoorAnim").localPosition.z);

		// LevelBuilder gives the three switches one colour each and the door (and the HUD code) an order.
		Assert.Equal(new[] { 0, 1, 2 }, Sorted(door.aSwitchTypeOrder));
		// The HUD shows the same order as the door holds.
		Assert.Equal(door.aSwitchTypeOrder, hud.aColorID);
		for (int k = 0; k < 3; k++)
		{
			// aSwitches is kept in the order shown: switch k has colour order[k] and is active.
			Assert.Equal(door.aSwitchTypeOrder[k], door.aSwitches[k].aSwitchType);
			Assert.True(door.aSwitches[k].aIsActive);
		}

		// Two switches on: nothing is judged yet.
		for (int k = 0; k < 2; k++)
		{
			Switch sw = door.aSwitches[k];
			// CheckShield is called at the switch's own position with 0.5 as its second argument,
			// as a shield burst centred on the switch.
			sw.CheckShield(sw.transform.position, 0.5f);
			EngineHost.Step();
		}
		Assert.DoesNotContain(EngineHost.GuiRecord, line => line.EndsWith("Incorrect switch activation order"));

		// The third in the order shown: an elder gate never opens in a build that is not genuine.
		Switch last = door.aSwitches[2];
		last.CheckShield(last.transform.position, 0.5f);
		EngineHost.Run(0.5f);
		Assert.Equal(AncientDoor.eState.kFound, door.aState);
		Assert.Contains(EngineHost.GuiRecord, line => line.EndsWith("Incorrect switch activation order"));
		// The ship starts at x 0 and ends left of -0.1, away from the gate at x 0.5.
		Assert.True(Play.Find<ShipControl>("GameControl").GetShipPosition().x < -0.1f);
	}

	/// <summary>
	/// xUnit enforces Timeout only on async tests, hence the async Task signature and the awaited
	/// Task.Run.
	/// </summary>
	[Fact(Timeout = 10000)]
	public async Task ElderGateWithTwelveSwitchesKeepsThreeAndTheLevelLoads()
	{
		AncientDoor door = null;
		Switch[] switches = new Switch[12];
		// Run aside, so a level that never loads fails the test instead of holding the run.
		await Task.Run(() => Play.OpenLevel(1, level =>
		{
			door = PlaceAncientDoor(level.transform, new Vector3(0.5f, 0, 0), 0);
			for (int k = 0; k < switches.Length; k++)
			{
				// Twelve switches at y -6 to 5 are all bound to the gate's door ID 0.
				switches[k] = PlaceSwitch(level.transform, new Vector3(-6, k - 6, 0), 0);
			}
		}));
		// Level building leaves exactly three of the twelve active.
		Assert.Equal(3, Array.FindAll(switches, sw => sw.gameObject.activeSelf).Length);
		// The gate's order is still a permutation of the three colours 0, 1 and 2.
		Assert.Equal(new[] { 0, 1, 2 }, Sorted(door.aSwitchTypeOrder));
	}

	/// <summary>
	/// The exit's condition (energy greater than 0) holds as long as the ship has energy, so the
	/// exit ends the level as soon as the timer activates it. The marker shows when the time event
	/// fires.
	/// </summary>
	[Fact]
	public void TimerRunsOutAndItsExitConditionEndsTheLevel()
	{
		Timer timer = null;
		GameObject marker = null;
		GameObject exit = null;
		Play.OpenLevel(1, level =>
		{
			marker = Node(level.transform, "TimeMarker", cShip);
			marker.SetActive(false);
			exit = Node(level.transform, "Exit", cShip);
			exit.SetActive(false);
			Condition condition = exit.AddComponent<Condition>();
			condition.aConditions[0] = new Condition.sCondition { type = Condition.eConditionType.kEnergy, rule = Condition.eRule.kGreater, amount = 0 };
			condition.aMessage = "Leave now";
			condition.aIsExit = true;
			condition.aExitDelay = 0.5f;

			timer = Node<Timer>(level.transform, "Timer", cShip);
			timer.aDelay = 0.5f;
			// All three entries are 2.5 s, so the timer counts 2.5 s whichever entry it uses.
			timer.aTime = new[] { 2.5f, 2.5f, 2.5f };
			timer.aActivationList[0] = exit;

			TimeEvent timeEvent = Node<TimeEvent>(level.transform, "TimeEvent", cShip);
			timeEvent.aTimer = timer;
			// A kLess rule at 1.5 s fires once the remaining time drops below 1.5 s, activating
			// the marker.
			TimeEvent.cCondition early = new TimeEvent.cCondition { rule = TimeEvent.eRule.kLess, time = 1.5f };
			early.activationList[0] = marker;
			timeEvent.aConditions.Add(early);
		});
		TextMesh text = GameObject.Find("TimerText").GetComponent<TextMesh>();

		EngineHost.Run(1f);
		// The timer text shows minutes and whole seconds; at 1 s it reads 0:02 and the marker is
		// still hidden.
		Assert.Equal("0:02", text.text);
		Assert.False(marker.activeSelf);

		// The time event fires as the timer drops below 1.5 s; the exit wakes when it reaches zero.
		EngineHost.Run(1.2f);
		Assert.True(marker.activeSelf);
		Assert.False(exit.activeSelf);
		EngineHost.Run(1f);
		Assert.Equal("0:00", text.text);
		Assert.True(exit.activeSelf);
		// The exit's 0.5 s delay passes, and the Event scene loads within 3 s.
		Assert.True(Play.Until("Event", 3f));
	}

	/// <summary>
	/// The depot and the collector both sit one unit below the ship. The link ends the level once
	/// the red collector holds its full 100.
	/// </summary>
	[Fact]
	public void DepotTakesKoroniteAndFullCollectorEndsTheLevelThroughItsLink()
	{
		AncientCollector collector = null;
		Play.OpenLevel(1, level =>
		{
			KoroniteDepot depot = Node<KoroniteDepot>(level.transform, "KoroniteDepot", new Vector3(0, -1, 0));
			foreach (string name in new[] { "KoroniteTank1", "KoroniteTank2", "KoroniteTank3", "KoroniteDepotStatus", "KoroniteDepotBody" })
			{
				Node(depot.transform, name, Vector3.zero, typeof(Renderer));
			}
			collector = Node<AncientCollector>(level.transform, "AncientCollector", new Vector3(0, -1, 0));
			collector.aCrystalType = Crystal.eCrystalType.kRed;
			collector.aTankSize = 100;
			foreach (string name in new[] { "CollectorGateA", "CollectorGateB", "LightElement" })
			{
				Node(collector.transform, name, Vector3.zero, typeof(Renderer));
			}
			AncientCollectorLink link = Node<AncientCollectorLink>(level.transform, "CollectorLink", cShip);
			link.aCollectors = new[] { new AncientCollectorLink.cCollector { collector = collector, amount = 100 } };
			link.aMessage = "Collector full";
			link.aIsExit = true;
			link.aExitDelay = 0.5f;
		});
		ShipControl ship = Play.Find<ShipControl>("GameControl");
		EngineHost.Step();
		// Set after the first step, so the ship's start does not reset it.
		SetField(ship, "mKoroniteResource", 100);
		int max;

		// The depot grants access after 3.6 s and takes koronite from 1.6 s after it opens; the empty
		// collector keeps the link waiting.
		EngineHost.Run(5f);
		// At 5 s the depot has opened (3.6 s) but has not started taking (3.6 + 1.6 = 5.2 s); by 6
		// s all 100 koronite is gone.
		Assert.Equal(100, ship.GetKoronite(out max));
		EngineHost.Run(1f);
		Assert.Equal(0, ship.GetKoronite(out max));
		// Koronite does not go into a red crystal collector, so the collector stays empty and the
		// scene is unchanged.
		Assert.Equal(0, collector.GetAmount());
		Assert.Equal("Level1", EngineHost.CurrentScene);

		// Red crystals on board: the collector fills, counts them as delivered and its link ends the level.
		SetField(ship, "mCrystalRedResource", 150);
		EngineHost.Run(1f);
		Assert.Equal(100, collector.GetAmount());
		// The tank holds 100 of the 150 red crystals, leaving 150 - 100 = 50 on the ship.
		Assert.Equal(50, ship.GetCrystalRed(out max));
		// The delivered amount is recorded in the kCollectorRed slot of the goal state.
		Assert.Equal(100, Play.Find<GameControl>("GameControl").GetGoalState()[(int)LevelData.eGoal.kCollectorRed]);
		Assert.Contains(EngineHost.GuiRecord, line => line.EndsWith("Collector full"));
		Assert.True(Play.Until("Event", 3f));
	}

	/// <summary>
	/// One region at the ship sets a waterfall ambience, and a once-only region replaces the music
	/// with kAncientA. The rest of the test calls the voice control and the sound pool directly.
	/// </summary>
	[Fact]
	public void MusicAndAmbientRegionsPlayTheirSoundsVoicesQueueByPriorityAndPoolLimitsInstances()
	{
		MusicRegion region = null;
		Play.OpenLevel(1, level =>
		{
			Node<EnvSoundRegion>(level.transform, "EnvSoundRegion", cShip).aSound = EnvSoundControl.eSound.kWaterfall;
			region = Node<MusicRegion>(level.transform, "MusicRegion", cShip);
			region.aTracks[0] = new MusicRegion.cTrackData { track = GameMusicControl.eTrack.kAncientA, playMode = GameMusicControl.ePlayMode.kReplaceAll };
			region.aTriggerOnce = true;
		});
		GameMusicControl music = Play.Find<GameMusicControl>("AudioControl");
		VoiceControl voice = Play.Find<VoiceControl>("AudioControl");

		EngineHost.Run(0.2f);
		// The once-only region is destroyed after it fires.
		Assert.True(region == null);
		Assert.Equal("kAncientA", music.GetTrackName());
		AudioSource musicSource = GameObject.Find("MusicAudioSource").GetComponent<AudioSource>();
		Assert.Equal("trk_ancientA", musicSource.clip.name);
		Assert.True(musicSource.isPlaying);
		Assert.Equal("kWaterfall", Play.Find<EnvSoundControl>("AudioControl").GetClipName());
		Assert.Equal("env_waterfall", GameObject.Find("EnvAudioSource").GetComponent<AudioSource>().clip.name);

		// After the start-up voice (a blank clip plays until stopped): a caution plays; a lower request is dropped,
		// not kept for later.
		EngineHost.Run(3f);
		voice.StopAll();
		EngineHost.Step();
		// The second argument is the priority: 10 for the caution, then 5 and 30 for the requests
		// that follow.
		voice.Play(VoiceControl.eAudioClips.kCaution, 10, 0f, 0f);
		EngineHost.Step();
		Assert.Equal("kCaution", voice.GetClipName());
		voice.Play(VoiceControl.eAudioClips.kWarning, 5, 0f, 0f);
		EngineHost.Step();
		Assert.Equal("kCaution", voice.GetClipName());
		voice.StopAll();
		EngineHost.Step();
		// After StopAll the voice reports "None", so the dropped warning did not start.
		Assert.Equal("None", voice.GetClipName());

		// A higher one cuts in.
		voice.Play(VoiceControl.eAudioClips.kCaution, 10, 0f, 0f);
		EngineHost.Step();
		voice.Play(VoiceControl.eAudioClips.kEnergyCritical, 30, 0f, 0f);
		EngineHost.Step();
		Assert.Equal("kEnergyCritical", voice.GetClipName());

		// The sound pool: a clip out of hearing is not played; a clip of one instance at most replaces it.
		LAudioPool pool = Play.Find<LAudioPool>("AudioControl");
		LAudioPool.sClipID beep = new LAudioPool.sClipID(pool.GetClipID(Defines.gameSFXPath + "sfx_beep1"));
		// A play request 30 units from the ship is out of hearing and returns -1 instead of a
		// channel.
		Assert.Equal(-1, pool.Play(beep, new Vector3(30, 0, 0)));
		int used, usedAfter, total;
		int first = pool.Play(beep, cShip);
		pool.GetChannelInfo(out used, out total);
		int second = pool.Play(beep, cShip);
		pool.GetChannelInfo(out usedAfter, out total);
		Assert.True(first >= 0);
		Assert.True(second > first);
		// The second beep gets a higher id but the used channel count is unchanged, so it replaced
		// the first instance.
		Assert.Equal(used, usedAfter);
	}

	[Fact]
	public void ShieldBurstOpensAnEmptyHollowRockAndAFossilRockAndCountsBoth()
	{
		HollowRock empty = null;
		HollowRock fossil = null;
		Play.OpenLevel(1, level =>
		{
			// Definition 0 is a default (empty) rock and definition 1 holds a fossil; each rock's
			// group ID picks its definition.
			level.GetComponent<LevelBuilder>().aHollowRockDefintion = new[] { new LevelBuilder.sHollowRock(), new LevelBuilder.sHollowRock { content = HollowRock.eContent.kFossil } };
			empty = PlaceHollowRock(level.transform, new Vector3(1, 0.5f, 0), 0);
			fossil = PlaceHollowRock(level.transform, new Vector3(-1, 0.5f, 0), 1);
		});
		// The statistics kept for each difficulty, which the tests assembly cannot see.
		List<GlobalData.sDifficulty> stats = (List<GlobalData.sDifficulty>)typeof(GlobalData).GetField("aDifficultyData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Play.Find<GlobalData>("GlobalData"));

		// Past the warm-up, the shield is loaded by holding Space and bursts when let go.
		EngineHost.Run(3f);
		EngineHost.HoldKey(KeyCode.Space, true);
		EngineHost.Run(1.5f);
		EngineHost.HoldKey(KeyCode.Space, false);
		EngineHost.Run(0.5f);

		Assert.Equal(HollowRock.eState.kOpen, empty.aState);
		Assert.Equal(HollowRock.eState.kOpen, fossil.aState);
		// Both rocks are counted in the kNormal entry, the difficulty this level runs at here.
		Assert.Equal(2, stats[(int)GlobalData.eDifficulty.kNormal].statHollowRocksDestroyed);
	}

	[Fact]
	public void VoiceQueuedForLaterGoesBeforeLowerPriority()
	{
		// The last DNA probe completes an objective: the DNA voice, then the objective's, both for later.
		Play.OpenLevel(1);
		VoiceControl voice = Play.Find<VoiceControl>("AudioControl");
		EngineHost.Run(3f);
		voice.StopAll();
		// The trailing true queues each clip for later; the DNA clip has priority 0 and a 1 s
		// first float, and the objective clip has priority 20.
		voice.Play(VoiceControl.eAudioClips.kExtractingDNA, 0, 1f, 3f, true);
		voice.Play(VoiceControl.eAudioClips.kPrimaryObjectiveAchieved, 20, 0f, 3f, true);
		EngineHost.Step();
		// After one step the higher-priority clip plays first, although it was queued second.
		Assert.Equal("kPrimaryObjectiveAchieved", voice.GetClipName());
	}

	[Fact]
	public void OnceOnlyMusicRegionQueuesItsTracksOnce()
	{
		Play.OpenLevel(1, level =>
		{
			MusicRegion region = Node<MusicRegion>(level.transform, "MusicRegion", cShip);
			region.aTracks[0] = new MusicRegion.cTrackData { track = GameMusicControl.eTrack.kCalmA };
			region.aTriggerOnce = true;
		});
		EngineHost.Run(0.2f);
		Assert.Equal("kCalmA", Play.Find<GameMusicControl>("AudioControl").GetTrackName());
		// The track ends: nothing more is queued.
		AudioSource musicSource = GameObject.Find("MusicAudioSource").GetComponent<AudioSource>();
		// Stopping the source stands in for the track ending.
		musicSource.Stop();
		EngineHost.Run(0.2f);
		// The region fired once and is gone, so nothing starts the music again.
		Assert.False(musicSource.isPlaying);
	}

	[Fact]
	public void SceneryGivesWayToShipAndShieldBurstReleasesContentOfRockVaseAndGlass()
	{
		HollowRock rock = null;
		Vase vase = null;
		GlassContainer glass = null;
		GameObject overlay = null;
		ShrinkPlant plant = null;
		Play.OpenLevel(1, level =>
		{
			// The overlay is placed one unit in front on z, over the ship, and the region at the
			// ship lists it.
			overlay = Node(level.transform, "Overlay", new Vector3(0, 0, -1), typeof(Renderer));
			Node<OverlayRegion>(level.transform, "OverlayRegion", cShip).aOverlayList[0] = overlay.AddComponent<Overlay>();
			plant = Node<ShrinkPlant>(level.transform, "ShrinkPlant", new Vector3(1.5f, 0, 0));
			GameObject container = Node(level.transform, "GlassContainer", new Vector3(0, -1, 0));
			foreach (string name in new[] { "Glass", "GlassCracked", "Fluid" })
			{
				Node(container.transform, name, Vector3.zero, typeof(Renderer));
			}
			glass = container.AddComponent<GlassContainer>();
			LevelBuilder builder = level.GetComponent<LevelBuilder>();
			// The rock holds 300 koronite and the vase 150; group ID 0 picks each first
			// definition.
			builder.aHollowRockDefintion = new[] { new LevelBuilder.sHollowRock { content = HollowRock.eContent.kKoronite, resource = 300 } };
			builder.aVaseDefintion = new[] { new LevelBuilder.sVase { resource = 150 } };
			rock = PlaceHollowRock(level.transform, new Vector3(1, 0.5f, 0), 0);
			vase = Node<Vase>(level.transform, "Vase", new Vector3(-1, 0.5f, 0));
			vase.aGroupID = 0;
		});
		// Both content objects exist right after loading, hidden until their container breaks.
		GameObject rockContent = rock.aContentObj;
		GameObject vaseContent = vase.aContentObj;
		Assert.False(rockContent.activeSelf);
		Assert.False(vaseContent.activeSelf);
		Assert.Equal(300, rockContent.GetComponent<Koronite>().aResource);

		// The overlay lifts where the ship is; the plant shrinks back from it.
		EngineHost.Run(1.5f);
		Assert.True(overlay == null);
		Assert.True(plant.transform.localScale.y < 0.5f);
		Assert.True(glass.transform.Find("Glass").gameObject.activeSelf);

		// Past the warm-up, the shield is loaded by holding Space and bursts when let go.
		EngineHost.Run(1.5f);
		EngineHost.HoldKey(KeyCode.Space, true);
		EngineHost.Run(1.5f);
		EngineHost.HoldKey(KeyCode.Space, false);
		EngineHost.Run(0.5f);

		Assert.Equal(HollowRock.eState.kOpen, rock.aState);
		// An open rock hides its cap child and shows its content.
		Assert.False(rock.transform.Find("HollowRockGeoACap").gameObject.activeSelf);
		Assert.True(rockContent.activeSelf);
		Assert.True(vase == null);
		Assert.True(vaseContent.activeSelf);
		Assert.False(glass.transform.Find("Glass").gameObject.activeSelf);
		Assert.True(glass.transform.Find("GlassCracked").gameObject.activeSelf);
		int max;
		// The ship picks up the released koronite.
		Assert.True(Play.Find<ShipControl>("GameControl").GetKoronite(out max) > 0);
	}

	// ---- The level frame and placed parts ----

	static Activator PlaceReactor(Transform parent, Vector3 pos, int energyID)
	{
		// The reactor node is named Activator and carries eight renderer children and a Light,
		// which its script looks up by name.
		Transform t = Node(parent, "Activator", pos).transform;
		foreach (string name in new[] { "LightningSphere", "LightPlaneR", "LightPlaneY", "LightPlaneB", "MonitorA", "MonitorB", "MonitorC", "MonitorD" })
		{
			Node(t, name, Vector3.zero, typeof(Renderer));
		}
		Node(t, "Light", Vector3.zero, typeof(Light));
		Activator a = t.gameObject.AddComponent<Activator>();
		a.aEnergyID = energyID;
		return a;
	}

	/// <summary>
	/// The trafo takes energy on inID and passes it on outID once it is open.
	/// </summary>
	static Trafo PlaceTrafo(Transform parent, Vector3 pos, int inID, int outID)
	{
		Transform t = Node(parent, "Trafo", pos).transform;
		Node(Node(t, "TrafoAnim", Vector3.zero).transform, "TrafoGlas", Vector3.zero, typeof(Renderer));
		Node(t, "Light", Vector3.zero, typeof(Light));
		Trafo trafo = t.gameObject.AddComponent<Trafo>();
		trafo.aInEnergyID = inID;
		trafo.aOutEnergyID = outID;
		return trafo;
	}

	/// <summary>
	/// DoorGeo carries both the renderer and the BoxCollider whose enabled flag tells closed (true)
	/// from open (false).
	/// </summary>
	static Door PlaceDoor(Transform parent, Vector3 pos, int energyID)
	{
		Transform t = Node(parent, "Door", pos).transform;
		Node(t, "DoorGeo", Vector3.zero, typeof(Renderer), typeof(BoxCollider));
		Node(t, "Socket", Vector3.zero, typeof(Renderer));
		Door door = t.gameObject.AddComponent<Door>();
		door.aEnergyID = energyID;
		return door;
	}

	static Lamp PlaceLamp(Transform parent, Vector3 pos, int energyID)
	{
		Transform t = Node(parent, "Lamp", pos).transform;
		Node(t, "LampGlass", Vector3.zero, typeof(Renderer));
		Node(t, "Light", Vector3.zero, typeof(Light));
		Lamp lamp = t.gameObject.AddComponent<Lamp>();
		// A fixed lamp, so only its light changes.
		lamp.aIsSwingingLamp = false;
		lamp.aEnergyID = energyID;
		return lamp;
	}

	static LaserBarrier PlaceLaserBarrier(Transform parent, Vector3 pos)
	{
		Transform t = Node(parent, "LaserBarrier", pos).transform;
		// Upper and Lower sit 2 units above and below the node; the laser renderer is found later
		// through the path "Lower/Laser".
		Node(Node(t, "Upper", new Vector3(0, 2, 0)).transform, "ToggleU", Vector3.zero, typeof(Renderer));
		Transform lower = Node(t, "Lower", new Vector3(0, -2, 0)).transform;
		Node(lower, "ToggleL", Vector3.zero, typeof(Renderer));
		Node(lower, "Laser", Vector3.zero, typeof(Renderer));
		return t.gameObject.AddComponent<LaserBarrier>();
	}

	static Gate PlaceGate(Transform parent, Vector3 pos)
	{
		Transform t = Node(parent, "Gate", pos).transform;
		// Six segments, Segment1 to Segment6.
		for (int i = 1; i <= 6; i++)
		{
			Node(t, "Segment" + i, Vector3.zero, typeof(Renderer));
		}
		Node(t, "GateLights", Vector3.zero, typeof(Renderer));
		return t.gameObject.AddComponent<Gate>();
	}

	static AncientDoor PlaceAncientDoor(Transform parent, Vector3 pos, int doorID)
	{
		Transform t = Node(parent, "AncientDoor", pos).transform;
		Transform anim = Node(t, "DoorAnim", Vector3.zero).transform;
		foreach (string name in new[] { "CrossA", "CrossB", "CrossC", "DoorA" })
		{
			Node(anim, name, Vector3.zero, typeof(Renderer));
		}
		foreach (string name in new[] { "RockCapDoorA", "RockGeoDoorL", "RockGeoDoorR" })
		{
			Node(t, name, Vector3.zero, typeof(Renderer));
		}
		AncientDoor door = t.gameObject.AddComponent<AncientDoor>();
		// The door ID ties the gate to switches that carry the same aDoorID.
		door.aDoorID = doorID;
		return door;
	}

	static Switch PlaceSwitch(Transform parent, Vector3 pos, int doorID)
	{
		Transform t = Node(parent, "Switch", pos).transform;
		Node(t, "Cross", Vector3.zero, typeof(Renderer));
		Node(t, "Bolt", Vector3.zero, typeof(Renderer));
		Transform ring = Node(t, "Ring", Vector3.zero).transform;
		foreach (string name in new[] { "RingA", "RingB", "RingC", "RingD", "RingE", "RingF", "RingG", "RingH" })
		{
			Node(ring, name, Vector3.zero, typeof(Renderer));
		}
		Transform lights = Node(t, "LightElements", Vector3.zero).transform;
		Node(lights, "LightElementA", Vector3.zero, typeof(Renderer));
		Node(lights, "LightElementB", Vector3.zero, typeof(Renderer));
		Node(t, "Light", Vector3.zero, typeof(Light));
		Switch sw = t.gameObject.AddComponent<Switch>();
		sw.aDoorID = doorID;
		return sw;
	}

	/// A hollow rock node; the name's last letter picks its geometry pair.
	static HollowRock PlaceHollowRock(Transform parent, Vector3 pos, int groupID)
	{
		// The cap child is hidden once the rock opens.
		Transform t = Node(parent, "HollowRockA", pos).transform;
		Node(t, "HollowRockGeoACap", Vector3.zero, typeof(Renderer));
		Node(t, "HollowRockGeoA", Vector3.zero, typeof(Renderer));
		HollowRock rock = t.gameObject.AddComponent<HollowRock>();
		rock.aGroupID = groupID;
		return rock;
	}

	static int[] Sorted(int[] values)
	{
		// Sorting a clone leaves the door's own order untouched for the comparisons that follow.
		int[] copy = (int[])values.Clone();
		Array.Sort(copy);
		return copy;
	}

	static T Node<T>(Transform parent, string name, Vector3 pos) where T : Component
	{
		// The component is added after the node is placed under its parent.
		return Node(parent, name, pos).AddComponent<T>();
	}

	static GameObject Node(Transform parent, string name, Vector3 pos, params Type[] components)
	{
		// Positions are local to the parent: TransformPoint applies the parent's position,
		// rotation and scale, so (1, 0, 0) under a parent at (5, 0, 0) with no rotation or scale
		// lands at (6, 0, 0); with no parent the position is used as is.
		return Play.Place(name, parent, parent == null ? pos : parent.TransformPoint(pos), components);
	}

	/// Sets a field the tests assembly cannot see (the ship's stock of crystals, koronite and DNA probes).
	static void SetField(object target, string name, object value)
	{
		// GetField returns null for a name that matches no private instance field, so a wrong name
		// throws here.
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
