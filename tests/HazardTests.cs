using System;
using UnityEngine;
using Xunit;

/// Hazards placed under "Level" as a level places them, with the ship at its start (the origin), at rest.
public class HazardTests : IDisposable
{
	const int kEasy = 0, kNormal = 1, kHard = 2;

	static int sDifficulty;

	[Fact]
	public void MinesTakeTheHardDamage()
	{
		LimpetMine limpet = null;
		ProximityMine proximity = null;
		ShipControl ship = Open(kHard, level =>
		{
			limpet = Limpet(level.transform, Vector3.zero);
			limpet.aIsFloating = false;
			// The mine's blast centre lies 0.3 along its up axis: here at the ship.
			proximity = Proximity(level.transform, new Vector3(0f, -0.3f, 0f));
		});

		Assert.Equal(Defines.limpetMineDamage[kHard], Loss(ship, 5), 3);
		Assert.Equal(Defines.proximityMineDamage[kHard], Loss(ship, 30), 3);
		Assert.True(limpet == null && proximity == null);
	}

	[Fact]
	public void MinesAndPlantsExplodeOnceInAFrameOfSeveralSteps()
	{
		// A mine that stays put, 1.9 from the ship, with frames of 1/30 s as the start runs them: every other
		// frame holds two fixed steps, and the fuse runs out on the first of two.
		Open(kHard, level =>
		{
			LimpetMine mine = Limpet(level.transform, new Vector3(-1.9f, 0f, 0f));
			mine.aGlobalDelay = 3f;
			mine.aIsFloating = false;
		});
		EngineHost.FrameTime = 1f / 30f;
		EngineHost.Run(5f);
		Assert.Equal(1, Play.Find<GameControl>("GameControl").GetGoalState()[(int)LevelData.eGoal.kMine]);

		// A gas plant, a spore and a proximity mine at the ship, in frames of five steps.
		Open(kEasy, level => Play.Place("GasPlant", level.transform, Vector3.zero, typeof(GasPlant)));
		Assert.Equal(1, Blasts("GasPlantExploPT"));
		Open(kEasy, level =>
		{
			Transform plant = Play.Place("Spore", level.transform, Vector3.zero).transform;
			Play.Place("SporePlantBall", plant, Vector3.zero);
			plant.gameObject.AddComponent<Spore>();
		});
		Assert.Equal(1, Blasts("SporeExploPT"));
		Open(kEasy, level => Proximity(level.transform, new Vector3(0f, -0.3f, 0f)));
		Assert.Equal(1, Blasts("ProximityMineExploPT"));
	}

	[Fact]
	public void PlantCloudsTakeTheEasyDamage()
	{
		// The gas plant shivers and the spore flies: their blasts fall off with the distance at the time.
		GasPlant gas = null;
		ShipControl ship = Open(kEasy, level => gas = Play.Place("GasPlant", level.transform, Vector3.zero, typeof(GasPlant)).GetComponent<GasPlant>());
		Vector3 at = Vector3.zero;
		float loss = Loss(ship, 30, () => at = gas.GetPosition());
		Assert.Equal((1f - (ship.GetShipPosition() - at).magnitude / 2f) * Defines.gasPlantDamage[kEasy], loss, 3);

		Spore spore = null;
		ship = Open(kEasy, level =>
		{
			Transform plant = Play.Place("Spore", level.transform, Vector3.zero).transform;
			Play.Place("SporePlantBall", plant, Vector3.zero);
			spore = plant.gameObject.AddComponent<Spore>();
		});
		loss = Loss(ship, 100, () => at = spore.GetPosition());
		Assert.Equal((1f - (ship.GetShipPosition() - at).magnitude / spore.aExplodeRadius) * Defines.sporeDamage[kEasy], loss, 3);

		// The acid plants take energy on every step inside their cloud.
		ship = Open(kEasy, level =>
		{
			Transform plant = Play.Place("AcidCloudPlant", level.transform, Vector3.zero).transform;
			Play.Place("Knot", plant, Vector3.zero);
			Play.Place("Body", plant, Vector3.zero, typeof(Renderer));
			plant.gameObject.AddComponent<AcidCloudPlant>();
		});
		Assert.Equal(Defines.acidCloudDamage[kEasy], Loss(ship, 5), 3);

		ship = Open(kEasy, level =>
		{
			Transform plant = Play.Place("AcidPuffPlant", level.transform, Vector3.zero).transform;
			Play.Place("DamageArea", Play.Place("EmitPos", plant, Vector3.zero).transform, Vector3.zero);
			Play.Place("Tube", plant, Vector3.zero, typeof(Renderer));
			plant.gameObject.AddComponent<AcidPuffPlant>();
		});
		Assert.Equal(Defines.acidPuffDamage[kEasy], Loss(ship, 40), 3);
	}

	[Fact]
	public void FallingRockAndIceTakeTheNormalDamage()
	{
		ShipControl ship = Open(kNormal, level =>
		{
			Rockfall rockfall = Play.Place("Rockfall", level.transform, new Vector3(0f, 0.3f, 0f), typeof(Rockfall)).GetComponent<Rockfall>();
			// A box of size zero: the rock falls from its centre.
			rockfall.transform.localScale = Vector3.zero;
			RockfallRegion region = Play.Place("RockfallRegion", level.transform, Vector3.zero, typeof(RockfallRegion)).GetComponent<RockfallRegion>();
			region.aOnce = true;
			region.aRockfalls = new[] { new RockfallRegion.sRockfall { rockfall = rockfall, numRocks = 1, emissionDuration = 0f } };
		});
		Assert.Equal(Defines.rockfallDamage[kNormal], Loss(ship, 30), 3);

		ship = Open(kNormal, level =>
		{
			Transform spike = Play.Place("IceSpike", level.transform, Vector3.zero).transform;
			Transform main = Play.Place("MainSpike", spike, Vector3.zero).transform;
			Play.Place("IceSpike", main, Vector3.zero);
			Play.Place("IceSpikeCore", main, Vector3.zero);
			Play.Place("LinkedSpikes", spike, Vector3.zero);
			spike.gameObject.AddComponent<IceSpike>();
		});
		Assert.Equal(Defines.iceSpikeDamage[kNormal], Loss(ship, 5), 3);

		// A boulder touching the ship at rest: the least rock damage, and the 200 that a build that is not
		// genuine adds to every rock contact.
		GameObject bolder = null;
		ship = Open(kNormal, level =>
		{
			bolder = Play.Place("Bolder", Play.Place("Bolders", level.transform, Vector3.zero).transform, new Vector3(0.5f, 0f, 0f), typeof(Bolder));
			bolder.layer = 9;
		});
		EngineHost.Run(0.4f);
		float loss = LossOf(ship, () => Touch(bolder, new Vector3(0.2f, 0f, 0f), Vector3.left));
		Assert.Equal(Defines.rockCollisionDamage[kNormal] * 0.3f + 200f, loss, 3);
	}

	[Fact]
	public void EnergyFieldsTakeTheHardDamage()
	{
		// The discharger opens at once and lets its plasma sphere go 0.4 above it: at the ship.
		ShipControl ship = Open(kHard, level =>
		{
			GameObject discharger = Play.Place("Discharger", level.transform, new Vector3(0f, -0.4f, 0f));
			foreach (string arm in new[] { "A", "B", "C", "D", "E", "F" })
			{
				Play.Place("DischargerArm" + arm, discharger.transform, discharger.transform.position, typeof(Renderer));
			}
			discharger.AddComponent<Discharger>().aTimeOffset = 2.5f;
		});
		Assert.Equal(Defines.dischargerDamage[kHard], Loss(ship, 10), 3);

		ship = Open(kHard, level =>
		{
			GameObject barrier = Play.Place("LaserBarrier", level.transform, Vector3.zero);
			Play.Place("ToggleU", Play.Place("Upper", barrier.transform, Vector3.zero).transform, new Vector3(0f, 2f, 0f), typeof(Renderer));
			Transform lower = Play.Place("Lower", barrier.transform, Vector3.zero).transform;
			Play.Place("ToggleL", lower, new Vector3(0f, -2f, 0f), typeof(Renderer));
			Play.Place("Laser", lower, Vector3.zero, typeof(Renderer));
			LaserBarrier script = barrier.AddComponent<LaserBarrier>();
			script.aKeepActive = true;
			script.aTriggered = false;
			LaserBarrierRegion region = Play.Place("LaserBarrierRegion", level.transform, Vector3.zero, typeof(LaserBarrierRegion)).GetComponent<LaserBarrierRegion>();
			region.aLaserBarrier = new[] { new LaserBarrierRegion.sLaserBarrier { laserBarrier = script } };
		});
		Assert.Equal(50f, Loss(ship, 5), 3);

		RadiationRegion radiation = null;
		ship = Open(kHard, level =>
		{
			Play.Place("Radiation", level.transform, Vector3.zero, typeof(Radiation));
			radiation = Play.Place("RadiationRegion", level.transform, Vector3.zero, typeof(RadiationRegion)).GetComponent<RadiationRegion>();
		});
		// A step's share of the region's damage per second, once the radiation's delay of two seconds is over.
		Assert.Equal(radiation.aDPSCore * Time.fixedDeltaTime, Loss(ship, 110), 3);
	}

	[Fact]
	public void RadiationTintLeavesWithTheShip()
	{
		Transform region = null;
		Open(kHard, level =>
		{
			Play.Place("Radiation", level.transform, Vector3.zero, typeof(Radiation));
			region = Play.Place("RadiationRegion", level.transform, Vector3.zero, typeof(RadiationRegion)).transform;
		});
		Material body = GameObject.Find("Spacecraft").transform.Find("Body").renderer.sharedMaterial;
		EngineHost.Run(3f);
		Assert.NotEqual(Color.white, body.GetColor("_Tint"));
		// The ship out of the region.
		region.position = new Vector3(5f, 0f, 0f);
		EngineHost.Run(0.5f);
		Assert.Equal(Color.white, body.GetColor("_Tint"));
	}

	[Fact]
	public void GunsAndDronesTakeTheNormalDamage()
	{
		// A plasma gun's projectile meeting the ship, fresh: its full damage. The gun fires only where its ray
		// meets the ship, and no ray meets anything here: the projectile is let go as the gun lets it go.
		ShipControl ship = Open(kNormal, level =>
		{
			Vector3 gunAt = new Vector3(-3f, 0f, 0f);
			GameObject gun = Play.Place("PlasmaGun", level.transform, gunAt);
			Transform head = Play.Place("Head", Play.Place("Gun", Play.Place("PlasmaGunTrs", gun.transform, gunAt).transform, gunAt).transform, gunAt).transform;
			Play.Place("Glow", head, gunAt, typeof(Renderer));
			gun.AddComponent<PlasmaGun>();
		});
		GameObject projectile = UnityEngine.Object.Instantiate(LAUX.FindGameObjectFullPath("/SourceObjects/PlasmaProjectile"), new Vector3(-0.3f, 0f, 0f), Quaternion.identity) as GameObject;
		projectile.SetActive(true);
		projectile.GetComponent<PlasmaProjectile>().SetDirection(Vector3.left);
		EngineHost.Step();
		float loss = LossOf(ship, () => projectile.GetComponent<PlasmaProjectileCollision>().OnCollisionStay(
			new Collision(GameObject.Find("Ship"), new[] { new ContactPoint(new Vector3(-0.3f, 0f, 0f), Vector3.right) })));
		Assert.Equal(projectile.GetComponent<PlasmaProjectile>().cDamageMax * Defines.plasmaProjectileDamage[kNormal], loss, 3);

		// A patrol drone set off by its region, at the start of its path: the ship.
		PatrolDrone drone = null;
		ship = Open(kNormal, level =>
		{
			drone = Play.Place("PatrolDrone", level.transform, Vector3.zero).AddComponent<PatrolDrone>();
			foreach (string part in new[] { "DroneHead", "DroneTail", "DroneFlame" })
			{
				Play.Place(part, drone.transform, Vector3.zero, typeof(Renderer));
			}
			drone.aPathObj = Path(level.transform, Vector3.zero, new Vector3(5f, 0f, 0f));
			PatrolDroneRegion region = Play.Place("PatrolDroneRegion", level.transform, Vector3.zero, typeof(PatrolDroneRegion)).GetComponent<PatrolDroneRegion>();
			region.aPatrolDrones = new[] { drone };
		});
		Vector3 at = Vector3.zero;
		loss = Loss(ship, 5, () => at = drone.transform.position);
		Assert.Equal(Defines.patrolDroneDamage[kNormal] * (1f - (ship.GetShipPosition() - at).magnitude / 3.5f), loss, 3);

		// A path roller rolling onto the ship crushes it.
		GameObject roller = null;
		ship = Open(kNormal, level =>
		{
			roller = Play.Place("PathRoller", Play.Place("Rollers", level.transform, Vector3.zero).transform, Vector3.zero);
			roller.layer = 9;
			roller.AddComponent<PathRoller>().aPathObj = Path(level.transform, new Vector3(-3f, 0f, 0f), Vector3.zero);
			PathRollerRegion region = Play.Place("PathRollerRegion", level.transform, Vector3.zero, typeof(PathRollerRegion)).GetComponent<PathRollerRegion>();
			region.aPathRoller = new[] { new PathRollerRegion.sPathRoller { pathRoller = roller.GetComponent<PathRoller>() } };
		});
		EngineHost.Run(0.2f);
		Assert.Equal(200f, LossOf(ship, () => Touch(roller, new Vector3(-0.3f, 0f, 0f), Vector3.right)), 3);

		// So does a blocker slamming down onto it.
		GameObject rock = null;
		ship = Open(kNormal, level =>
		{
			GameObject blocker = Play.Place("Blocker", level.transform, Vector3.zero);
			rock = Play.Place("Rock", Play.Place("BlockerGrp", blocker.transform, new Vector3(0f, 3f, 0f)).transform, new Vector3(0f, 3f, 0f));
			rock.layer = 9;
			Play.Place("TargetPosition", blocker.transform, Vector3.zero);
			Blocker script = blocker.AddComponent<Blocker>();
			script.aSourceParticle = Play.Place("SourceParticle", blocker.transform, new Vector3(0f, 3f, 0f)).transform;
			script.aTargetParticle = Play.Place("TargetParticle", blocker.transform, Vector3.zero).transform;
			BlockerRegion region = Play.Place("BlockerRegion", level.transform, Vector3.zero, typeof(BlockerRegion)).GetComponent<BlockerRegion>();
			region.aBlocker = new[] { new BlockerRegion.sBlocker { blocker = script } };
		});
		EngineHost.Run(1f);
		Assert.Equal(200f, LossOf(ship, () => Touch(rock, new Vector3(0f, 0.3f, 0f), Vector3.down)), 3);
	}

	[Fact]
	public void PlasmaProjectileNeverTakesMoreThanAFreshOne()
	{
		// Let go 2.5 left of the ship, it meets the ship after 0.64 s, past the first half second.
		ShipControl ship = Open(kNormal, null);
		GameObject projectile = UnityEngine.Object.Instantiate(LAUX.FindGameObjectFullPath("/SourceObjects/PlasmaProjectile"), new Vector3(-2.5f, 0f, 0f), Quaternion.identity) as GameObject;
		projectile.SetActive(true);
		projectile.GetComponent<PlasmaProjectile>().SetDirection(Vector3.left);
		EngineHost.Run(0.64f);
		float loss = LossOf(ship, () => projectile.GetComponent<PlasmaProjectileCollision>().OnCollisionStay(
			new Collision(GameObject.Find("Ship"), new[] { new ContactPoint(projectile.transform.position, Vector3.right) })));
		Assert.Equal(projectile.GetComponent<PlasmaProjectile>().cDamageMax * Defines.plasmaProjectileDamage[kNormal], loss, 3);
	}

	[Fact]
	public void DronesMoveWhileOnAfterTheirDelayAndWaitAtThePathEnds()
	{
		// Drone a is switched off by its region at once; drone b, off, is switched on by its own.
		Drone a = null, b = null;
		LPath path = null;
		Open(kNormal, level =>
		{
			DroneRegion off = Play.Place("DroneRegion", level.transform, Vector3.zero, typeof(DroneRegion)).GetComponent<DroneRegion>();
			off.aDroneState = false;
			DroneRegion on = Play.Place("DroneRegion", level.transform, Vector3.zero, typeof(DroneRegion)).GetComponent<DroneRegion>();
			path = Path(level.transform, new Vector3(-5f, 5f, 0f), new Vector3(5f, 5f, 0f));
			a = Play.Place("Drone", level.transform, Vector3.zero, typeof(Drone)).GetComponent<Drone>();
			a.aPathObj = path;
			b = Play.Place("Drone", level.transform, Vector3.zero, typeof(Drone)).GetComponent<Drone>();
			b.aPathObj = path;
			b.aState = false;
			b.aDelay = 3f;
			b.aSpeed = 0.02f;
			b.aStartParam = 0.5f;
			b.aWaitAtStart = 0.5f;
			b.aWaitAtEnd = 0.5f;
			b.aLoopPath = true;
			off.aDrone[0] = new DroneRegion.sDrone { drone = a };
			on.aDrone[0] = new DroneRegion.sDrone { drone = b };
		});

		EngineHost.Run(2.88f);
		Assert.Equal(path.GetPointOnPath(0f), a.transform.position);
		Assert.Equal(path.GetPointOnPath(0.5f), b.transform.position);
		// Its delay over at 3 s, b goes 0.02 a step: past 0.7 at 3.26 s, at the end at 3.5 s, where it waits
		// half a second, then starts over and waits half a second at the start.
		EngineHost.Run(0.36f);
		Assert.InRange(b.transform.position.x, path.GetPointOnPath(0.7f).x, path.GetPointOnPath(0.8f).x);
		EngineHost.Run(0.54f);
		Assert.Equal(path.GetPointOnPath(1f), b.transform.position);
		EngineHost.Run(0.5f);
		Assert.Equal(path.GetPointOnPath(0f), b.transform.position);
	}

	[Fact]
	public void QuakesShakeAndWindPushesWithoutTakingEnergy()
	{
		GameObject target = null;
		ShipControl ship = Open(kNormal, level =>
		{
			// A level with an earthquake region has the earthquake on its GameControl.
			GameObject.Find("GameControl").AddComponent<Earthquake>();
			EarthquakeRegion quake = Play.Place("EarthquakeRegion", level.transform, Vector3.zero, typeof(EarthquakeRegion)).GetComponent<EarthquakeRegion>();
			quake.aTriggerMode = EarthquakeRegion.eTriggerMode.kOnce;
			quake.aInitialDelay = 0f;

			GameObject explo = Play.Place("SeismicExplo", level.transform, new Vector3(3f, 0f, 0f));
			Play.Place("MarkerPlane", Play.Place("SeismicExploMarker", explo.transform, explo.transform.position).transform, explo.transform.position, typeof(Renderer));
			target = Play.Place("Rock", level.transform, new Vector3(3f, 1f, 0f));
			SeismicExplo script = explo.AddComponent<SeismicExplo>();
			script.aTargetObjects = new[] { new SeismicExplo.sTargetObject { obj = target } };
			SeismicExploRegion region = Play.Place("SeismicExploRegion", level.transform, Vector3.zero, typeof(SeismicExploRegion)).GetComponent<SeismicExploRegion>();
			region.aSeismicExplo = new[] { new SeismicExploRegion.sSeismicExplo { seismicExplo = script } };
		});

		// The quake shakes the camera's look target off its place below the ship at rest.
		Transform camTarget = GameObject.Find("ShipCamTarget").transform;
		float shake = 0f;
		for (int i = 0; i < 30; i++)
		{
			EngineHost.Step();
			shake = Math.Max(shake, (camTarget.localPosition - new Vector3(0f, -0.5f, 0f)).magnitude);
		}
		Assert.True(shake > 0.05f, "shake " + shake);
		// The seismic explosion blows its target away after its countdown.
		EngineHost.Run(9f);
		Assert.True(target == null);
		Assert.Equal(Defines.energyGatherMax, ship.GetEnergy());

		ship = Open(kNormal, level => Play.Place("WindPlane", Play.Place("WindRegion", level.transform, Vector3.zero, typeof(WindRegion)).transform, Vector3.zero, typeof(Renderer)));
		EngineHost.Run(0.6f);
		Assert.True(ship.GetShipPosition().y < -0.1f, "ship at " + ship.GetShipPosition());
		Assert.Equal(Defines.energyGatherMax, ship.GetEnergy());
	}

	[Fact]
	public void GodModeKeepsTheEnergy()
	{
		LimpetMine limpet = null;
		ShipControl ship = Open(kHard, level =>
		{
			limpet = Limpet(level.transform, Vector3.zero);
			limpet.aIsFloating = false;
		}, godMode: true);

		Assert.Equal(0f, Loss(ship, 10));
		Assert.True(limpet == null);
		Assert.Equal(Defines.energyGatherMax, ship.GetEnergy());
	}

	[Fact]
	public void ShipOutOfRangeTakesNothing()
	{
		// A limpet mine just beyond its reach, and a proximity mine that its region arms but that the ship at rest
		// is too far from to set off (the mine takes the stand-in's build for genuine: ProximityMine.cs:52).
		LimpetMine limpet = null;
		ProximityMine proximity = null;
		ShipControl ship = Open(kHard, level =>
		{
			limpet = Limpet(level.transform, new Vector3(-2.05f, 0f, 0f));
			proximity = Proximity(level.transform, new Vector3(2f, -0.3f, 0f));
			ProximityMineRegion region = Play.Place("ProximityMineRegion", level.transform, Vector3.zero, typeof(ProximityMineRegion)).GetComponent<ProximityMineRegion>();
			region.aProximityMines = new[] { proximity };
		});

		Assert.Equal(0f, Loss(ship, 60));
		Assert.True(limpet != null && proximity != null);
		Assert.True(proximity.transform.Find("LED").renderer.material.GetColor("_Tint").r > 0f);
	}

	public void Dispose()
	{
		EngineHost.FrameTime = 1f / 30f;
	}

	/// Level 1 at the difficulty given, with the content placed under "Level", after its first frame. One fixed
	/// step a frame, so that a frame's energy drop is one step's damage.
	static ShipControl Open(int difficulty, Action<GameObject> content, bool godMode = false)
	{
		sDifficulty = difficulty;
		Play.OpenLevel(1, content, Play.Saved("DLevel", difficulty, "CGM", godMode ? 1 : 0));
		EngineHost.FrameTime = Time.fixedDeltaTime;
		EngineHost.Step();
		return Play.Find<ShipControl>("GameControl");
	}

	/// Steps frames until the ship's energy falls (at most maxFrames): the damage of that step (the fall, with
	/// the step's regeneration added back below full energy), or 0.
	static float Loss(ShipControl ship, int maxFrames, Action beforeEachFrame = null)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (beforeEachFrame != null)
			{
				beforeEachFrame();
			}
			float before = ship.GetEnergy();
			EngineHost.Step();
			if (ship.GetEnergy() < before)
			{
				return before - ship.GetEnergy() + (before < Defines.energyGatherMax ? Defines.energyRegen[sDifficulty] : 0f);
			}
		}
		return 0f;
	}

	/// Three seconds in frames of 0.1 s, five fixed steps each: the copies made of the particle prefab named.
	static int Blasts(string prefab)
	{
		EngineHost.FrameTime = 0.1f;
		EngineHost.Run(3f);
		return Play.Copies(prefab);
	}

	static float LossOf(ShipControl ship, Action hit)
	{
		float before = ship.GetEnergy();
		hit();
		return before - ship.GetEnergy();
	}

	/// The ship's collision callback with a rock, as the physics engine calls it.
	static void Touch(GameObject rock, Vector3 point, Vector3 normal)
	{
		GameObject.Find("Ship").GetComponent<ShipCollision>().OnCollisionStay(new Collision(rock, new[] { new ContactPoint(point, normal) }));
	}

	static LimpetMine Limpet(Transform parent, Vector3 position)
	{
		GameObject mine = Play.Place("LimpetMine", parent, position);
		Play.Place("LimpetMineGeo", mine.transform, position);
		return mine.AddComponent<LimpetMine>();
	}

	static ProximityMine Proximity(Transform parent, Vector3 position)
	{
		GameObject mine = Play.Place("ProximityMine", parent, position);
		Play.Place("LED", mine.transform, position, typeof(Renderer));
		return mine.AddComponent<ProximityMine>();
	}

	/// A path through the points given, each of value 1.
	static LPath Path(Transform parent, params Vector3[] points)
	{
		GameObject path = Play.Place("Path", parent, Vector3.zero);
		for (int i = 0; i < points.Length; i++)
		{
			Play.Place("P" + i, path.transform, points[i]);
		}
		return path.AddComponent<LPath>();
	}
}
