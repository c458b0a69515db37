// Stand-in for the Unity engine: PlayerPrefs, kept in a text file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// The file has one line a key: its kind (i, f or s), the key and the value, tab-separated and
	/// URI-escaped. Save writes it; it is read on first use.
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> sValues;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (sValues == null) Load();
				return sValues;
			}
		}

		static void Load()
		{
			sValues = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Uri.UnescapeDataString(parts[1]);
				string value = Uri.UnescapeDataString(parts[2]);
				if (parts[0] == "i") sValues[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") sValues[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else sValues[key] = value;
			}
		}

		/// Forgets the values in memory; the next use reads the file again.
		internal static void Drop()
		{
			sValues = null;
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(FilePath, text.ToString());
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
	}
}
