// The frame of a level scene ("Level1".."Level25"): the objects that every level's scripts find by name.
using System;
using System.Reflection;
using UnityEngine;

public static class LevelScene
{
	/// Where the ship starts, and the corners of the level's map.
	static readonly Vector3 cShipStart = Vector3.zero;
	static readonly Vector3 cMapMin = new Vector3(-50.0f, -50.0f, 0.0f);
	static readonly Vector3 cMapMax = new Vector3(50.0f, 50.0f, 0.0f);

	/// Sets up the frame of the level scene named; the level's content is level design and is not written.
	public static void Setup(string sceneName)
	{
		Setup(sceneName, null);
	}

	/// The same, with content (if given) placed under the "Level" root before its LevelBuilder wakes up, as a
	/// level scene holds its content when it loads.
	public static void Setup(string sceneName, Action<GameObject> content)
	{
		// Kept from the first scene on; made here only when the level is set up on its own.
		Scenes.Kept();

		// Scripts start in the order they are added: data and sound first (LevelBuilder wakes up with them), then
		// GameControl, whose level data the objective list and the pause screen take at their start.
		Scenes.Make("GlobalData", null, typeof(GlobalData));
		Scenes.Make("AudioControl", null, typeof(LAudioPool), typeof(VoiceControl), typeof(GameMusicControl), typeof(EnvSoundControl));
		GameObject gameControl = Scenes.Make("GameControl", null, typeof(GameControl), typeof(ShipControl), typeof(GameHUD), typeof(PauseHUD), typeof(HUDMarker));
		Prefabs(gameControl.GetComponent<GameControl>());

		SourceObjects();
		Transform camera = Cameras();
		Hud(camera);
		Ship();
		Level(content);
	}

	/// The templates that scripts copy, found by full path; the root is inactive so none of them runs.
	static void SourceObjects()
	{
		GameObject root = new GameObject("SourceObjects");
		root.SetActive(false);
		Transform src = root.transform;

		Transform koronite = Scenes.Make("Koronite", src).transform;
		foreach (string name in new[] { "KoroniteA", "KoroniteB", "KoroniteC" })
		{
			Transform k = Scenes.Make(name, koronite, typeof(Koronite)).transform;
			Scenes.Make("Geo", k, typeof(Renderer));
			Scenes.Make("Streaks", k, typeof(Renderer));
		}

		Transform fossils = Scenes.Make("Fossils", src).transform;
		Scenes.Make("FossilA", fossils, typeof(Renderer), typeof(Fossil));
		Scenes.Make("FossilB", fossils, typeof(Renderer), typeof(Fossil));

		Transform artifact = Scenes.Make("ArtifactA", Scenes.Make("Artifacts", src).transform, typeof(Artifact)).transform;
		Scenes.Make("Core", artifact, typeof(Renderer));
		Scenes.Make("Hull1", artifact, typeof(Renderer));
		Scenes.Make("Hull2", artifact, typeof(Renderer));

		Scenes.Make("LimpetMineGeo", Scenes.Make("LimpetMine", src, typeof(LimpetMine)).transform);
		Scenes.Make("RelictA", src, typeof(Relic));

		Transform drone = Scenes.Make("TDrone", src, typeof(TDrone)).transform;
		Scenes.Make("TDroneBody", drone);
		Scenes.Make("TDroneFlame", drone, typeof(Renderer));
		Scenes.Make("TDroneExplo", drone, typeof(Renderer));
		Scenes.Make("TDroneMarker", src, typeof(Renderer));

		Transform marker = Scenes.Make("Marker", src).transform;
		Scenes.Make("MarkerPlaneA", marker, typeof(Renderer));
		Scenes.Make("MarkerPlaneB", marker, typeof(Renderer));

		Scenes.Make("ScorePopup", src, typeof(Renderer), typeof(TextMesh), typeof(ScorePopup));
		Scenes.Make("LightningPlane", src, typeof(Renderer), typeof(Lightning));

		Transform projectile = Scenes.Make("PlasmaProjectile", src, typeof(BoxCollider), typeof(PlasmaProjectile), typeof(PlasmaProjectileCollision)).transform;
		Scenes.Make("Core", projectile, typeof(Renderer));
		Scenes.Make("Streaks", projectile, typeof(Renderer));

		Scenes.Make("PlasmaSphere", src, typeof(Renderer), typeof(PlasmaSphere));
		Scenes.Make("PatrolDroneLaser", src, typeof(Renderer));
		Scenes.Make("CollisionCore", Scenes.Make("RockfallBolderA", Scenes.Make("RockfallBolder", src).transform, typeof(Renderer)).transform);
	}

	/// The ship camera with the camera that shows its picture, and the camera that takes the whole level once.
	static Transform Cameras()
	{
		GameObject shipCamera = Scenes.Make("ShipCamera", null, typeof(Camera));
		shipCamera.transform.position = cShipStart + new Vector3(0.0f, 0.0f, -13.5f);
		Scenes.Make("TotalCam", null, typeof(Camera));
		return Scenes.Make("Camera", shipCamera.transform, typeof(Camera), typeof(GameCam)).transform;
	}

	/// The HUD in front of the camera: objectives and timer, map, score, elder gate code, energy, DNA, tanks, shield.
	static void Hud(Transform camera)
	{
		Transform objective = Scenes.Make("Objective", camera, typeof(Objective)).transform;
		for (int i = 1; i <= 4; i++)
		{
			Transform group = Scenes.Make("ObjectiveGrp" + i, objective).transform;
			Scenes.Make("ObjectiveText" + i, group, typeof(Renderer), typeof(TextMesh));
			Scenes.Make("ObjectiveIcon" + i, group, typeof(Renderer));
		}
		Transform timer = Scenes.Make("TimerGrp", objective).transform;
		Scenes.Make("TimerText", timer, typeof(Renderer), typeof(TextMesh));
		Scenes.Make("TimerIcon", timer, typeof(Renderer));

		Transform map = Scenes.Make("Map", camera, typeof(Renderer), typeof(HUDMap)).transform;
		foreach (string name in new[] { "MapPointerShip", "MapPointerSwitchA", "MapPointerSwitchB", "MapPointerSwitchC", "MapPointerUniversal" })
		{
			Scenes.Make(name, map, typeof(Renderer));
		}

		Scenes.Make("ScoreText", camera, typeof(Renderer), typeof(TextMesh), typeof(HUDScore));

		// The elder gate symbol is recoloured from a 256 x 256 texture.
		GameObject doorHud = Scenes.Make("AncientDoorHUD", camera, typeof(Renderer), typeof(HUDAncientDoor));
		doorHud.renderer.sharedMaterial.SetTexture("_EmitTex", new Texture2D(256, 256, TextureFormat.ARGB32, false));

		Scenes.Make("BackgroundPlane", camera, typeof(Renderer));

		Transform energy = Scenes.Make("EnergyGrp", camera, typeof(HUDEnergy)).transform;
		Scenes.Make("EnergyCirclePlane", energy, typeof(Renderer));
		Scenes.Make("EnergyText", energy, typeof(Renderer), typeof(TextMesh));

		// HUDDNA switches its plane on and off, so it sits on the group above it.
		Transform dna = Scenes.Make("DNAGrp", camera, typeof(HUDDNA)).transform;
		Vertices(Scenes.Make("DNAPlane", dna, typeof(MeshFilter), typeof(Renderer)), 12);

		Tank("TankRedHUD", HUDTank.eTankType.kCrystaliteRed, new Color(1.0f, 0.1f, 0.2f, 1.0f), camera);
		Tank("TankYellowHUD", HUDTank.eTankType.kCrystaliteYellow, new Color(1.0f, 1.0f, 0.0f, 1.0f), camera);
		Tank("TankBlueHUD", HUDTank.eTankType.kCrystaliteBlue, new Color(0.1f, 0.5f, 1.0f, 1.0f), camera);
		Tank("TankKoroniteHUD", HUDTank.eTankType.kKoronite, new Color(1.0f, 0.6f, 0.2f, 1.0f), camera);

		GameObject repulsor = Scenes.Make("RepulsorHUD", camera);
		HUDRepulsor repulsorScript = repulsor.AddComponent<HUDRepulsor>();
		repulsorScript.aRepulsorObj = Scenes.Make("RepulsorBar", repulsor.transform, typeof(MeshFilter), typeof(Renderer));
		Vertices(repulsorScript.aRepulsorObj, 13 * 4);
	}

	/// A resource gauge of twelve segments with its load ring.
	static void Tank(string name, HUDTank.eTankType type, Color color, Transform parent)
	{
		GameObject tank = Scenes.Make(name, parent);
		HUDTank script = tank.AddComponent<HUDTank>();
		script.aTankType = type;
		script.aColor = color;
		script.aFillMesh = Scenes.Make(name + "Fill", tank.transform, typeof(MeshFilter), typeof(Renderer));
		Vertices(script.aFillMesh, 12 * 4);
		script.aCircleMesh = Scenes.Make(name + "Circle", tank.transform, typeof(Renderer));
	}

	/// The ship (layer 10) with its collider, body, engines, sonar, shield and the point its camera looks at.
	static void Ship()
	{
		GameObject ship = Scenes.Make("Ship", null);
		ship.layer = 10;
		ship.transform.position = cShipStart;
		ship.AddComponent<BoxCollider>();
		ship.AddComponent<ShipCollision>();
		ship.AddComponent<Explosion>();

		Transform craft = Scenes.Make("Spacecraft", ship.transform).transform;
		Scenes.Make("Body", craft, typeof(Renderer));
		Scenes.Make("FlameL", Scenes.Make("EngineL", craft).transform, typeof(Renderer));
		Scenes.Make("FlameR", Scenes.Make("EngineR", craft).transform, typeof(Renderer));
		Scenes.Make("Tank", craft, typeof(Renderer));

		Scenes.Make("SonarRing", ship.transform, typeof(Renderer), typeof(Sonar));
		Scenes.Make("ShieldLight", ship.transform, typeof(Light));
		Scenes.Make("EnergyShield", ship.transform, typeof(Renderer), typeof(Shield));
		Scenes.Make("ShipCamTarget", ship.transform);
	}

	/// GameControl's particle prefabs: each a blank particle object under an inactive holder, so that the
	/// copies the scripts make are active while the prefab itself stays out of the running level.
	static void Prefabs(GameControl gameControl)
	{
		GameObject holder = new GameObject("ParticlePrefabs");
		holder.SetActive(false);
		foreach (FieldInfo field in typeof(GameControl).GetFields())
		{
			if (field.FieldType == typeof(GameObject))
			{
				GameObject prefab = Scenes.Make(field.Name.Substring(1), holder.transform, typeof(ParticleEmitter), typeof(ParticleAnimator), typeof(Renderer));
				field.SetValue(gameControl, prefab);
			}
		}
	}

	/// The level root with its LevelBuilder, set up while the root is inactive and woken up at the end.
	static void Level(Action<GameObject> content)
	{
		GameObject level = new GameObject("Level");
		level.SetActive(false);
		LevelBuilder builder = level.AddComponent<LevelBuilder>();
		builder.aShipStartPos = Scenes.Make("ShipStartPos", level.transform).transform;
		builder.aShipStartPos.position = cShipStart;
		builder.aMapBoundingBoxMin = Scenes.Make("MapBoundingBoxMin", level.transform).transform;
		builder.aMapBoundingBoxMin.position = cMapMin;
		builder.aMapBoundingBoxMax = Scenes.Make("MapBoundingBoxMax", level.transform).transform;
		builder.aMapBoundingBoxMax.position = cMapMax;
		builder.aCrystalDefinition = new LevelBuilder.sCrystal[0];
		builder.aKoroniteDefinition = new LevelBuilder.sKoronite[0];
		builder.aFossilDefinition = new LevelBuilder.sFossil[0];
		builder.aLightPlatformDefinition = new LevelBuilder.sLightPlatform[0];
		builder.aHollowRockDefintion = new LevelBuilder.sHollowRock[0];
		builder.aBolderDefintion = new LevelBuilder.sBolder[0];
		builder.aVaseDefintion = new LevelBuilder.sVase[0];
		if (content != null)
		{
			content(level);
		}
		level.SetActive(true);
	}

	/// A mesh of the given number of vertices, for the HUD scripts that colour them.
	static void Vertices(GameObject go, int count)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[count];
		go.GetComponent<MeshFilter>().sharedMesh = mesh;
	}
}
