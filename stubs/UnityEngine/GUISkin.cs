// Stand-in for the Unity engine: GUISkin, a set of named styles.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> mStyles = new Dictionary<string, GUIStyle>();

		public GUISkin()
		{
			box = new GUIStyle { name = "box", wordWrap = true };
			label = new GUIStyle { name = "label", wordWrap = true };
			button = new GUIStyle { name = "button" };
		}

		public GUIStyle box { get; set; }
		public GUIStyle label { get; set; }
		public GUIStyle button { get; set; }

		/// A style of that name; one is made on first asking.
		public GUIStyle FindStyle(string styleName)
		{
			if (styleName == "box") return box;
			if (styleName == "label") return label;
			if (styleName == "button") return button;
			GUIStyle style;
			if (!mStyles.TryGetValue(styleName, out style))
			{
				style = new GUIStyle { name = styleName, wordWrap = true };
				mStyles[styleName] = style;
			}
			return style;
		}

		public GUIStyle GetStyle(string styleName)
		{
			return FindStyle(styleName);
		}
	}
}
