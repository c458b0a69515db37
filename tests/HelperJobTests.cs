using System;
using UnityEngine;
using Xunit;

/// The jobs that run through the game's helpers: mission texts, paths, the grid that streams the level, sensor targets.
public class HelperJobTests
{
	[Fact]
	public void BriefingShowsTheSavedLevelsMissionText()
	{
		Play.Open("Briefing", Play.Saved("LID", 4));
		EngineHost.Step();

		// The entry L5.BRIEF.EN of Resources/Text/Missions.
		const string brief = "Our first real shaft. Explore the marked region and bring back 1,500 units of koronite.";
		Assert.Contains(EngineHost.GuiRecord, line => line.StartsWith("Box ") && line.EndsWith(" " + brief));
	}

	[Fact]
	public void PatrolDroneFliesAlongItsPathOnceTheShipPassesItsRegion()
	{
		Vector3[] points = { new Vector3(10, 5, 0), new Vector3(20, 5, 0), new Vector3(20, 15, 0), new Vector3(10, 15, 0) };
		Transform drone = null;
		Play.OpenLevel(1, level =>
		{
			LPath path = Play.Place("PatrolPath", level.transform, Vector3.zero).AddComponent<LPath>();
			for (int i = 0; i < points.Length; i++)
			{
				Play.Place("Point" + i, path.transform, points[i]);
			}
			GameObject droneObj = Play.Place("PatrolDrone", level.transform, Vector3.zero);
			Play.Place("DroneHead", droneObj.transform, Vector3.zero, typeof(Renderer));
			Play.Place("DroneTail", droneObj.transform, Vector3.zero, typeof(Renderer));
			Play.Place("DroneFlame", droneObj.transform, Vector3.zero, typeof(Renderer));
			PatrolDrone script = droneObj.AddComponent<PatrolDrone>();
			script.aPathObj = path;
			drone = droneObj.transform;
			// The region at the ship's start sets the drone off.
			Play.Place("PatrolDroneRegion", level.transform, Vector3.zero).AddComponent<PatrolDroneRegion>().aPatrolDrones = new[] { script };
		});

		// It starts at the first point, passes each point in turn and stops at the last.
		float[] closest = { float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue };
		int[] frameOfClosest = new int[points.Length];
		for (int frame = 0; frame < 70; frame++)
		{
			EngineHost.Step();
			for (int i = 0; i < points.Length; i++)
			{
				float d = (drone.position - points[i]).magnitude;
				if (d < closest[i])
				{
					closest[i] = d;
					frameOfClosest[i] = frame;
				}
			}
		}
		Assert.All(closest, d => Assert.True(d < 0.3f, "closest " + d));
		Assert.True(frameOfClosest[0] < frameOfClosest[1] && frameOfClosest[1] < frameOfClosest[2] && frameOfClosest[2] < frameOfClosest[3]);
		Assert.True((drone.position - points[3]).magnitude < 0.001f);
	}

	[Fact]
	public void GridSwitchesFarObjectsOffAndNearOnesOnAsTheShipMoves()
	{
		GameObject left = null, right = null;
		Play.OpenLevel(1, level =>
		{
			// The grid is 11 x 11 cells over the map box -50..50; cells whose centre is within 14 of the ship are on.
			// From the start at x 3.9 the cell centred at x -9.09 is 13.0 away and the one at 18.18 is 14.3 away.
			level.GetComponent<LevelBuilder>().aShipStartPos.position = new Vector3(3.9f, 0, 0);
			Transform accel = Play.Place("_Accel", level.transform, Vector3.zero).transform;
			left = Play.Place("RockLeft", accel, new Vector3(-9, 0, 0), typeof(BoxCollider));
			right = Play.Place("RockRight", accel, new Vector3(18, 0, 0), typeof(BoxCollider));
		});
		Transform ship = GameObject.Find("Ship").transform;

		Play.Steps(81);
		Assert.True(left.activeSelf);
		Assert.False(right.activeSelf);

		// Flown right past x 5.1 the two cells change places.
		EngineHost.SetTouches(new Vector2(290, 150));
		for (int frame = 0; frame < 120 && ship.position.x < 5.2f; frame++)
		{
			EngineHost.Step();
		}
		EngineHost.SetTouches();
		Play.Steps(10);
		Assert.False(left.activeSelf);
		Assert.True(right.activeSelf);
	}

	[Fact]
	public void CompletedSensorGroupSwitchesItsTargetOn()
	{
		Sensor[] sensors = null;
		TargetSensor target = null;
		Play.OpenLevel(1, level => SensorGroup(level, out sensors, out target));

		// The first sensor is at the ship's start; the ship flies right into the second.
		Play.Steps(80);
		EngineHost.SetTouches(new Vector2(290, 150));
		for (int frame = 0; frame < 90 && !sensors[1].GetState(); frame++)
		{
			EngineHost.Step();
		}
		EngineHost.SetTouches();
		EngineHost.Step();

		Assert.True(target.aState);
	}

	[Fact]
	public void GroupWithASensorLeftOffLeavesItsTargetOff()
	{
		Sensor[] sensors = null;
		TargetSensor target = null;
		Play.OpenLevel(1, level => SensorGroup(level, out sensors, out target));

		Play.Steps(30);

		Assert.True(sensors[0].GetState());
		Assert.False(target.aState);
	}

	/// Two sensors, at the ship's start and 1.5 to its right, whose group switches a target.
	static void SensorGroup(GameObject level, out Sensor[] sensors, out TargetSensor target)
	{
		sensors = new[]
		{
			Play.Place("SensorA", level.transform, Vector3.zero, typeof(Renderer)).AddComponent<Sensor>(),
			Play.Place("SensorB", level.transform, new Vector3(1.5f, 0, 0), typeof(Renderer)).AddComponent<Sensor>(),
		};
		target = Play.Place("Target", level.transform, new Vector3(3, 3, 0), typeof(Renderer)).AddComponent<TargetSensor>();

		SensorLogic.sSensorGroup group = new SensorLogic.sSensorGroup();
		group.aActivationSensors = sensors;
		group.aTargetSensors = new[] { target };
		group.aOpenGates = new Gate[0];
		group.aCloseGates = new Gate[0];
		group.aMessage = "";
		SensorLogic logic = Play.Place("SensorLogic", level.transform, Vector3.zero).AddComponent<SensorLogic>();
		logic.aSensorGroups = new[] { group };
		logic.aDeactivationSensors = new Sensor[0];
	}
}
