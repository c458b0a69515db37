using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts from a text resource. Each entry starts with a line "[KEY]" and takes the lines up to the
/// next such line; leading and trailing blank lines are dropped, and lines before the first key
/// are ignored.
/// </summary>
public class TextParser
{
	private Dictionary<string, string> mTexts = new Dictionary<string, string>();

	public TextParser(string resourceName)
	{
		TextAsset asset = Resources.Load(resourceName) as TextAsset;

		string key = null;
		List<string> lines = new List<string>();
		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				Store(key, lines);
				key = line.Substring(1, line.Length - 2);
				lines.Clear();
			}
			else
			{
				lines.Add(line);
			}
		}
		Store(key, lines);
	}

	private void Store(string key, List<string> lines)
	{
		if (key != null)
			mTexts[key] = string.Join("\n", lines.ToArray()).Trim();
	}

	/// <summary>
	/// The text for a key such as "L5.BRIEF.EN"; a key that is not there comes back as it is.
	/// </summary>
	public string FindText(string key)
	{
		string text;
		if (mTexts.TryGetValue(key, out text))
			return text;
		return key;
	}
}
