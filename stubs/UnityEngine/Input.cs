// Stand-in for the Unity engine: Input, the state the host feeds each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		internal static Touch[] sTouches = new Touch[0];
		internal static bool sMouse;
		internal static HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();
		internal static string[] sJoystickNames = new string[0];

		public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }
		public static int touchCount { get { return sTouches.Length; } }

		/// Touches count as mouse button 0, as on the device.
		public static bool GetMouseButton(int button) { return button == 0 && sMouse; }

		public static bool GetKey(KeyCode key) { return sKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyByName(name)); }

		/// Unity's key names: "p", "space", "escape", "joystick 1 button 0" ...
		static KeyCode KeyByName(string name)
		{
			string n = name.Replace(" ", "").ToLowerInvariant();
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
			{
				if (k.ToString().ToLowerInvariant() == n) return k;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		/// 0 for an axis the host has not set.
		public static float GetAxis(string axisName)
		{
			float v;
			return sAxes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static string[] GetJoystickNames()
		{
			return (string[])sJoystickNames.Clone();
		}
	}
}
