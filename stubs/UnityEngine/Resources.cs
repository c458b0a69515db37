// Stand-in for the Unity engine: Resources, assets read from the Resources folder next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// `Resources/<path>.*`: .txt gives a TextAsset, .wav/.ogg/.mp3 an AudioClip, .png/.jpg a
		/// Texture2D, .mat a Material; null when there is none. The same asset comes back each time.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			Object asset;
			if (sLoaded.TryGetValue(key, out asset) && asset != null) return asset;
			string full = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"), path);
			string dir = Path.GetDirectoryName(full);
			string stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				if (!string.Equals(Path.GetFileNameWithoutExtension(file), stem, StringComparison.OrdinalIgnoreCase)) continue;
				asset = LoadFile(file);
				if (asset == null || !systemTypeInstance.IsInstanceOfType(asset)) continue;
				asset.name = Path.GetFileNameWithoutExtension(file);
				sLoaded[key] = asset;
				return asset;
			}
			return null;
		}

		static Object LoadFile(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt":
					byte[] bytes = File.ReadAllBytes(file);
					return new TextAsset(Path.GetFileNameWithoutExtension(file), Encoding.UTF8.GetString(bytes));
				case ".wav":
				case ".ogg":
				case ".mp3":
					return new AudioClip(Path.GetFileNameWithoutExtension(file), 0f);
				case ".png":
				case ".jpg":
					int width = 1, height = 1;
					byte[] head = File.ReadAllBytes(file);
					// A PNG header holds the size at bytes 16..23, big-endian.
					if (head.Length >= 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
					{
						width = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
						height = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
					}
					return new Texture2D(width, height, TextureFormat.ARGB32, false);
				case ".mat":
					return new Material(File.ReadAllText(file));
			}
			return null;
		}

		internal static void Clear()
		{
			sLoaded.Clear();
		}

		/// Scene objects and components of the type, inactive ones too.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return GameObject.FindAll(type, true);
		}
	}
}
