// Stand-in for the Unity engine: GUISkin, a set of named styles.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> mStyles = new Dictionary<string, GUIStyle>();

		public GUISkin()
		{
			box = new GUIStyle { wordWrap = true };
			label = new GUIStyle { wordWrap = true };
			button = new GUIStyle();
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
				style = new GUIStyle { wordWrap = true };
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
