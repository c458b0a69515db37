// Stand-in for the Unity engine: Application.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static string sPendingLevel;
		internal static string sDataPath;

		/// The stand-in can't vouch for the build.
		public static bool genuine { get { return false; } }
		public static bool genuineCheckAvailable { get { return false; } }

		public static int targetFrameRate { get; set; } = -1;

		/// The folder the host set, else "Data" next to the program; made when missing.
		public static string persistentDataPath
		{
			get
			{
				if (sDataPath == null) sDataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
				Directory.CreateDirectory(sDataPath);
				return sDataPath;
			}
		}

		/// The scene loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			sPendingLevel = name;
		}

		/// Saves PlayerPrefs, as quitting does.
		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}
	}
}
