// The scenes that the engine loads: for each scene name, the objects that the scene's scripts find by name.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// The scene the game starts in.
	public const string FirstScene = "DownloadObb";

	/// The sound objects that MenuSFXControl finds by name.
	static readonly string[] cMenuSounds = {
		"SFX_ClickButton", "SFX_ClickPage", "SFX_ClickPageRepeat", "SFX_CreditsImpact", "ENV_Thunder", "ENV_Wind",
		"SFX_ScoreDrop", "SFX_ScoreBell", "SFX_ScoreCount", "SFX_ScoreTrophy", "SFX_Loop", "SFX_DataDisc",
		"SFX_DiscBodyOpen", "SFX_DiscPanelOpen", "SFX_DiscDNA", "SFX_DiscHelix", "SFX_DiscMotor", "SFX_DiscVoice",
		"SFX_DiscDNAVoice", "SFX_Beep3", "SFX_MenuFadeIn", "SFX_LogoFlash1", "SFX_LogoFlash2", "SFX_Copyright",
		"VOC_Artifacts", "VOC_UpgradeInstalled", "VOC_Missions", "VOC_MainMenu", "VOC_Options", "VOC_Help",
		"VOC_MissionBriefing", "VOC_Chronicles", "VOC_HumanChronicles", "VOC_NarulApoArchive", "VOC_NarulElderArchive",
		"VOC_GraphicsSettings", "VOC_SoundSettings", "VOC_ControlSettings", "VOC_DifficultySettings", "VOC_TritonLog",
		"VOC_Jukebox", "SFX_Event", "SFX_CornerClick", "VOC_DataInitialized", "VOC_DeveloperDisplay", "VOC_GodMode",
		"ENV_Noise"
	};

	/// What the program's start does: a fresh engine, the data folder, the screen, the expansion folder and the first
	/// scene; sceneLoaded (if given) is called after each scene load.
	public static void Start(string dataPath, Action<string> sceneLoaded = null)
	{
		EngineHost.Reset();
		if (sceneLoaded != null)
		{
			EngineHost.SceneLoaded = sceneLoaded;
		}
		EngineHost.SetDataPath(dataPath);
		EngineHost.SetScreen(1280, 720);
		EngineHost.SceneSetup = Setup;
		GooglePlayDownloader.ExpansionFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine("Resources", "Obb"));
		EngineHost.LoadScene(FirstScene);
	}

	/// Creates the objects of the scene named.
	public static void Setup(string name)
	{
		Kept();
		switch (name)
		{
		case "DownloadObb":
			Make("DownloadObb", typeof(DownloadObb));
			break;
		case "_Copyright":			Menu(typeof(CopyrightHUD)); break;
		case "Title":				Menu(typeof(TitleHUD)); break;
		case "DifficultySelection":	Menu(typeof(DifficultySelectionHUD)); break;
		case "Missions":			Menu(typeof(MissionsHUD)); break;
		case "Briefing":			Menu(typeof(BriefingHUD)); break;
		case "LoadLevel":			Menu(typeof(LoadLevelHUD)); break;
		case "Artifacts":			Menu(typeof(ArtifactsHUD)); break;
		case "ChronicleSelection":	Menu(typeof(ChronicleSelectionHUD)); break;
		case "Chronicles":			Menu(typeof(ChroniclesHUD)); break;
		case "Options":				Menu(typeof(OptionsHUD)); break;
		case "OptionsSound":		Menu(typeof(OptionsSoundHUD)); break;
		case "OptionsControl":		Menu(typeof(OptionsControlHUD)); break;
		case "OptionsGraphics":		Menu(typeof(OptionsGraphicsHUD)); break;
		case "OptionsDifficulty":	Menu(typeof(OptionsDifficultyHUD)); break;
		case "Help":				Menu(typeof(HelpHUD)); break;
		case "HelpController":		Menu(typeof(HelpControllerHUD)); break;
		case "Games":				Menu(typeof(GamesHUD)); break;
		case "Event":				Menu(typeof(EventHUD)); break;
		case "Score":				Menu(typeof(ScoreHUD)); break;
		case "Finished":			Menu(typeof(FinishedHUD)); break;
		case "MainMenu":
			Menu(typeof(MainMenuHUD));
			Make("LightMain", typeof(Light));
			Child(Make("CameraGrp"), "Camera", typeof(Camera), typeof(BloomAndLensFlares));
			RenderCamera(typeof(MainMenuCam));
			Make("EFFECT", typeof(Renderer));
			Make("LINE", typeof(Renderer));
			break;
		case "Jukebox":
			Menu(typeof(JukeboxHUD));
			Make("PlasmaPlane", typeof(Renderer));
			break;
		case "GameOver":
			Menu(typeof(GameOverHUD));
			Make("Camera", typeof(Camera), typeof(BloomAndLensFlares), typeof(AntialiasingAsPostEffect));
			RenderCamera(typeof(GameOverCam));
			Make("Fog");
			Make("Light", typeof(Light));
			break;
		case "Debriefing":
			Menu(typeof(DebriefingHUD));
			DataDisc();
			break;
		case "Credits":
			Menu(typeof(CreditsHUD));
			Make("Camera", typeof(Camera), typeof(BloomAndLensFlares));
			RenderCamera(typeof(CreditsCam));
			break;
		default:
			if (name.StartsWith("Level"))
			{
				LevelScene.Setup(name);
			}
			else
			{
				Menu();
				Console.WriteLine("(scene " + name + ": no script of its own in src/)");
			}
			break;
		}
	}

	/// The objects kept from the first scene on: DataTracker keeps itself; LController lives once, on a kept "Controller"
	/// object beside the controller manager that it looks for there, and starts before the screens.
	internal static void Kept()
	{
		if (GameObject.Find("DataTracker") == null)
		{
			Make("DataTracker", typeof(DataTracker));
		}
		if (GameObject.Find("Controller") == null)
		{
			UnityEngine.Object.DontDestroyOnLoad(Make("Controller", typeof(Moga_ControllerManager), typeof(LController)));
		}
	}

	/// The objects every menu scene has, and the screen's script on "GlobalData" after the data and sound controls.
	static void Menu(params Type[] screen)
	{
		Make("AudioListener", typeof(AudioListener));
		foreach (string sound in cMenuSounds)
		{
			Make(sound, typeof(AudioSource));
		}
		// PlayLogoFlash reads the clip's length.
		GameObject.Find("SFX_LogoFlash1").audio.clip = new AudioClip("SFX_LogoFlash1", 0);
		GameObject.Find("SFX_LogoFlash2").audio.clip = new AudioClip("SFX_LogoFlash2", 0);
		// MenuSFXControl keeps this one itself.
		if (GameObject.Find("SFX_TeleSeqInit") == null)
		{
			Make("SFX_TeleSeqInit", typeof(AudioSource));
		}
		// After a level the scenes set GlobalData to load the level's results (events, counts) in its Awake.
		GameObject globalData = Make("GlobalData");
		globalData.SetActive(false);
		((GlobalData)globalData.AddComponent(typeof(GlobalData))).aLoadCurrentLevelData = Array.Exists(screen, type => type == typeof(EventHUD) || type == typeof(ScoreHUD));
		globalData.SetActive(true);
		Blank(globalData.AddComponent(typeof(MenuSFXControl)));
		Blank(globalData.AddComponent(typeof(MenuMusicControl)));
		foreach (Type type in screen)
		{
			Blank(globalData.AddComponent(type));
		}
	}

	/// The triton log's disc and its camera, as DataDisc finds them by path.
	static void DataDisc()
	{
		Child(Child(Make("CameraRoot"), "CameraRotate"), "Camera", typeof(Camera), typeof(BloomAndLensFlares));
		RenderCamera(typeof(DebriefingCam));
		GameObject disc = Make("DataDisc");
		GameObject model = Child(disc, "AlienDiscHigh");
		GameObject body = Child(model, "DeviceBody");
		GameObject left = Child(body, "DeviceBodyL");
		GameObject right = Child(body, "DeviceBodyR");
		Child(left, "PanelL");
		Child(right, "PanelR");
		foreach (string part in new[] { "LenseAL", "LenseBL", "LightL" })
		{
			Child(left, part, typeof(Renderer));
		}
		foreach (string part in new[] { "LenseAR", "LenseBR", "LightR" })
		{
			Child(right, part, typeof(Renderer));
		}
		GameObject lenses = Child(model, "LensesBody");
		foreach (string lens in new[] { "LenseMain", "LenseA", "LenseB", "LenseC" })
		{
			Child(lenses, lens, typeof(Renderer));
		}
		foreach (string arm in new[] { "A", "B" })
		{
			GameObject armObj = Child(model, "Arm" + arm);
			Child(armObj, "LenseArm" + arm, typeof(Renderer));
			Child(armObj, "LightArm" + arm, typeof(Renderer));
		}
		GameObject helix = Child(disc, "DNAHelix");
		Child(helix, "Helix", typeof(Renderer));
		for (int i = 0; i < 10; i++)
		{
			Child(helix, "DNA_string" + i, typeof(Renderer));
		}
		disc.AddComponent(typeof(DataDisc));
	}

	/// A menu camera script switches the "Camera" it finds off and renders it by hand from its OnPreRender, which the
	/// engine calls on scripts beside an enabled camera: the script sits on an enabled camera of its own.
	static void RenderCamera(Type script)
	{
		Make("RenderCamera", typeof(Camera), script);
	}

	static GameObject Make(string name, params Type[] components)
	{
		return Make(name, null, components);
	}

	/// An object under the parent (if any), its components added once it stands there.
	internal static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		foreach (Type type in components)
		{
			Blank(go.AddComponent(type));
		}
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		return Make(name, parent.transform, components);
	}

	/// Gives a renderer a material, and a script's empty texture and skin fields blank assets, named after the field.
	internal static void Blank(Component component)
	{
		Renderer renderer = component as Renderer;
		if (renderer != null)
		{
			renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
			return;
		}
		foreach (FieldInfo field in component.GetType().GetFields())
		{
			if (field.GetValue(component) != null)
			{
				continue;
			}
			if (field.FieldType == typeof(Texture) || field.FieldType == typeof(Texture2D))
			{
				Texture2D texture = new Texture2D(1, 1);
				texture.name = field.Name;
				field.SetValue(component, texture);
			}
			else if (field.FieldType == typeof(GUISkin))
			{
				field.SetValue(component, new GUISkin());
			}
		}
	}
}
