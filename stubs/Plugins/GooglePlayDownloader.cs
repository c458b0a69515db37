// Stand-in for the store's expansion-file downloader plugin: finds the main expansion file in a folder that the host sets.
using System.IO;

public static class GooglePlayDownloader
{
	/// The folder that holds the expansion files; null when it is unset, as when storage is missing.
	public static string ExpansionFilePath;

	public static string GetExpansionFilePath()
	{
		return ExpansionFilePath;
	}

	/// The full path of the first "main.*.obb" file in the folder, or null when there is none.
	public static string GetMainOBBPath(string path)
	{
		if (!Directory.Exists(path))
		{
			return null;
		}
		string[] files = Directory.GetFiles(path, "main.*.obb");
		if (files.Length == 0)
		{
			return null;
		}
		return Path.GetFullPath(files[0]);
	}

	/// Nothing can be fetched here; the folder stays as it is.
	public static void FetchOBB()
	{
	}
}
