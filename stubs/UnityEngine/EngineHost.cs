// Stand-in for the Unity engine: EngineHost, not a Unity class; the host loads scenes, steps frames and feeds input through it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// Called with a scene's name when it loads, after the objects not kept are gone; the host makes the scene's objects.
		public static Action<string> SceneSetup;
		/// Called after each scene load with its name.
		public static Action<string> SceneLoaded;
		/// Length of one frame in seconds.
		public static float FrameTime = 1f / 30f;

		static bool sScreenSet;
		static int sScreenWidth = 1280, sScreenHeight = 720;
		static readonly List<Vector2> sClicks = new List<Vector2>();
		static Vector2[] sHeldTouches = new Vector2[0];
		static readonly HashSet<KeyCode> sHeldKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sPressedKeys = new HashSet<KeyCode>();

		public static string CurrentScene { get; private set; }
		public static bool QuitRequested { get; internal set; }
		/// What the last OnGUI Repaint pass drew, one line an item.
		public static List<string> GuiRecord { get; } = new List<string>();

		/// Back to a fresh engine, as at a second start of the program.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.sAll.ToArray()) go.DestroyNow();
			GameObject.sAll.Clear();
			MonoBehaviour.sAll.Clear();
			Coroutine.Clear();
			Object.sPendingDestroys.Clear();
			Application.sPendingLevel = null;
			Application.targetFrameRate = -1;
			CurrentScene = null;
			Time.Reset();
			ClearInput();
			QuitRequested = false;
			GuiRecord.Clear();
			GUI.BeginOnGUI();
			Event.current = null;
			if (!sScreenSet)
			{
				sScreenWidth = 1280;
				sScreenHeight = 720;
			}
			Screen.width = sScreenWidth;
			Screen.height = sScreenHeight;
			PlayerPrefs.Drop();
			Resources.Clear();
		}

		static void ClearInput()
		{
			sClicks.Clear();
			sHeldTouches = new Vector2[0];
			sHeldKeys.Clear();
			sPressedKeys.Clear();
			Input.sTouches = new Touch[0];
			Input.sMouse = false;
			Input.sKeys = new HashSet<KeyCode>();
			Input.sKeysDown = new HashSet<KeyCode>();
			Input.sAxes.Clear();
			Input.sJoystickNames = new string[0];
		}

		/// Application.persistentDataPath; the folder is made if missing.
		public static void SetDataPath(string path)
		{
			Directory.CreateDirectory(path);
			Application.sDataPath = path;
			PlayerPrefs.Drop();
		}

		public static void SetScreen(int width, int height)
		{
			sScreenSet = true;
			sScreenWidth = width;
			sScreenHeight = height;
			Screen.width = width;
			Screen.height = height;
		}

		/// Loads a scene at once: the objects not kept go, SceneSetup(name) runs, then SceneLoaded(name).
		public static void LoadScene(string name)
		{
			Application.sPendingLevel = null;
			foreach (GameObject go in GameObject.sAll.ToArray())
			{
				if (!go.mDestroyed && go.transform.mParent == null && !go.mKeep) go.DestroyNow();
			}
			Sweep();
			Time.sLevelLoadTime = Time.sTime;
			CurrentScene = name;
			if (SceneSetup != null) SceneSetup(name);
			if (SceneLoaded != null) SceneLoaded(name);
		}

		/// Drops destroyed objects from the engine's lists.
		static void Sweep()
		{
			GameObject.sAll.RemoveAll(go => go.mDestroyed);
			MonoBehaviour.sAll.RemoveAll(mb => mb.mDestroyed);
		}

		/// One frame of the engine's loop.
		public static void Step()
		{
			BeginInput();
			Time.BeginFrame(FrameTime);

			// Start, in the order the scripts were added (scripts added by a Start start too).
			for (int i = 0; i < MonoBehaviour.sAll.Count; i++)
			{
				MonoBehaviour mb = MonoBehaviour.sAll[i];
				if (mb.mStarted || !mb.Runs) continue;
				mb.mStarted = true;
				mb.Call("Start");
			}

			// Fixed steps for the game time that has passed.
			Time.sInFixedUpdate = true;
			while (Time.sFixedTime + Time.fixedDeltaTime <= Time.sTime + 1e-6)
			{
				Time.sFixedTime += Time.fixedDeltaTime;
				CallAll("FixedUpdate");
			}
			Time.sInFixedUpdate = false;

			CallAll("Update");
			Coroutine.ResumeAll();
			CallAll("LateUpdate");
			RenderCameras();
			RunGUI();

			Object.ProcessDestroys();
			Sweep();
			if (Application.sPendingLevel != null) LoadScene(Application.sPendingLevel);

			sClicks.Clear();
			sPressedKeys.Clear();
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in MonoBehaviour.sAll.ToArray())
			{
				if (mb.mStarted && mb.Runs && mb.Has(message)) mb.Call(message);
			}
		}

		/// The cameras' render: nothing is drawn, but scripts on an enabled camera get OnPreRender.
		static void RenderCameras()
		{
			foreach (MonoBehaviour mb in MonoBehaviour.sAll.ToArray())
			{
				if (!mb.mStarted || !mb.Runs || !mb.Has("OnPreRender")) continue;
				Camera camera = mb.GetComponent<Camera>();
				if (camera != null && camera.enabled) mb.Call("OnPreRender");
			}
		}

		/// OnGUI passes: Layout, MouseDown and MouseUp for each click, then Repaint.
		static void RunGUI()
		{
			List<MonoBehaviour> scripts = MonoBehaviour.sAll.FindAll(mb => mb.Has("OnGUI"));
			GUIPass(scripts, EventType.Layout, Vector2.zero);
			foreach (Vector2 click in sClicks)
			{
				Vector2 p = new Vector2(click.x, Screen.height - click.y);
				GUIPass(scripts, EventType.MouseDown, p);
				GUIPass(scripts, EventType.MouseUp, p);
			}
			GuiRecord.Clear();
			GUIPass(scripts, EventType.Repaint, Vector2.zero);
			Event.current = null;
		}

		static void GUIPass(List<MonoBehaviour> scripts, EventType type, Vector2 mouse)
		{
			Event e = new Event();
			e.type = type;
			e.mousePosition = mouse;
			foreach (MonoBehaviour mb in scripts)
			{
				if (!mb.mStarted || !mb.Runs) continue;
				Event.current = e;
				GUI.BeginOnGUI();
				mb.Call("OnGUI");
			}
		}

		/// Input for this frame from what the host set.
		static void BeginInput()
		{
			HashSet<KeyCode> keys = new HashSet<KeyCode>(sHeldKeys);
			keys.UnionWith(sPressedKeys);
			HashSet<KeyCode> down = new HashSet<KeyCode>(keys);
			down.ExceptWith(Input.sKeys);
			Input.sKeys = keys;
			Input.sKeysDown = down;

			List<Touch> touches = new List<Touch>();
			foreach (Vector2 p in sHeldTouches) AddTouch(touches, p);
			foreach (Vector2 p in sClicks) AddTouch(touches, p);
			Input.sTouches = touches.ToArray();

			Input.sMouse = touches.Count > 0;
		}

		static void AddTouch(List<Touch> touches, Vector2 position)
		{
			Touch t = new Touch();
			t.mPosition = position;
			touches.Add(t);
		}

		/// Steps frames until `seconds` of frame time have passed.
		public static void Run(float seconds)
		{
			double end = Time.sRealtime + seconds - 1e-6;
			while (Time.sRealtime < end) Step();
		}

		/// A touch and mouse button 0 at (x, y), screen pixels from the bottom left, during the next Step only.
		public static void Click(float x, float y)
		{
			sClicks.Add(new Vector2(x, y));
		}

		/// Touches held across frames until changed; none without arguments.
		public static void SetTouches(params Vector2[] positions)
		{
			sHeldTouches = (Vector2[])positions.Clone();
		}

		/// A key down during the next Step only.
		public static void PressKey(KeyCode key)
		{
			sPressedKeys.Add(key);
		}

		/// A key held until released.
		public static void HoldKey(KeyCode key, bool held)
		{
			if (held) sHeldKeys.Add(key);
			else sHeldKeys.Remove(key);
		}

		public static void SetJoystickNames(params string[] names)
		{
			Input.sJoystickNames = (string[])names.Clone();
		}

		public static void SetAxis(string name, float value)
		{
			Input.sAxes[name] = value;
		}
	}
}
