using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Drives the game as the start does: the example's scene set-up, a data folder of the test's own, frames.
static class Play
{
	public static string NewDataFolder()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	/// A program start at the first scene.
	public static string Boot(string dataPath = null)
	{
		dataPath = dataPath ?? NewDataFolder();
		Scenes.Start(dataPath);
		return dataPath;
	}

	/// A fresh engine with the scene named set up at once, as if the engine had loaded it.
	public static void Open(string scene, string dataPath = null)
	{
		EngineHost.Reset();
		EngineHost.SetDataPath(dataPath ?? NewDataFolder());
		EngineHost.SetScreen(1280, 720);
		EngineHost.SceneSetup = Scenes.Setup;
		EngineHost.LoadScene(scene);
	}

	/// A new data folder whose save data holds these int values (key, value, key, value...).
	public static string Saved(params object[] keysAndValues)
	{
		string dataPath = NewDataFolder();
		EngineHost.SetDataPath(dataPath);
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			PlayerPrefs.SetInt((string)keysAndValues[i], (int)keysAndValues[i + 1]);
		}
		PlayerPrefs.Save();
		return dataPath;
	}

	/// A fresh engine with level n loaded as LoadLevel loads it (its number saved), content placed into the
	/// level's frame before LevelBuilder wakes; the scenes it goes on to are set up as the start does.
	public static string OpenLevel(int n, Action<GameObject> content = null, string dataPath = null)
	{
		dataPath = dataPath ?? NewDataFolder();
		EngineHost.Reset();
		EngineHost.SetDataPath(dataPath);
		EngineHost.SetScreen(1280, 720);
		PlayerPrefs.SetInt("LID", n - 1);
		PlayerPrefs.Save();
		EngineHost.SceneSetup = name =>
		{
			if (name.StartsWith("Level"))
			{
				LevelScene.Setup(name, content);
			}
			else
			{
				Scenes.Setup(name);
			}
		};
		EngineHost.LoadScene("Level" + n);
		return dataPath;
	}

	/// Steps frames until the scene named is loaded; false after maxSeconds.
	public static bool Until(string scene, float maxSeconds = 20f)
	{
		for (float t = 0; t < maxSeconds; t += EngineHost.FrameTime)
		{
			if (EngineHost.CurrentScene == scene)
			{
				return true;
			}
			EngineHost.Step();
		}
		return EngineHost.CurrentScene == scene;
	}

	/// A click at pixel x, y (origin bottom-left), then two frames.
	public static void Click(float x, float y)
	{
		EngineHost.Click(x, y);
		EngineHost.Step();
		EngineHost.Step();
	}

	public static void Steps(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Step();
		}
	}

	/// An object placed into the scene as a level holds it: a name, a parent, a world position, components.
	public static GameObject Place(string name, Transform parent, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	/// The copies made of the prefab named.
	public static int Copies(string prefab)
	{
		return Array.FindAll((Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform)), t => t.name == prefab + "(Clone)").Length;
	}

	public static T Find<T>(string objectName) where T : Component
	{
		return GameObject.Find(objectName).GetComponent<T>();
	}
}
