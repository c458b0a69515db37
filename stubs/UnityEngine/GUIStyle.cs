// Stand-in for the Unity engine: GUIStyle, with a plain estimate of text size.
using System;

namespace UnityEngine
{
	public class GUIStyle
	{
		public GUIStyle()
		{
			padding = new RectOffset(0, 0, 0, 0);
			alignment = TextAnchor.UpperLeft;
		}

		public bool wordWrap { get; set; }
		public RectOffset padding { get; set; }
		public TextAnchor alignment { get; set; }
		/// 0 is the default size.
		public int fontSize { get; set; }

		/// Characters are taken as half the font size wide, lines as 1.25 times it high.
		float CharWidth { get { return (fontSize > 0 ? fontSize : 14) * 0.5f; } }
		float LineHeight { get { return (fontSize > 0 ? fontSize : 14) * 1.25f; } }

		/// The height the text needs at that width, wrapped when wordWrap is on.
		public float CalcHeight(GUIContent content, float width)
		{
			float inner = Math.Max(1f, width - padding.left - padding.right);
			int lines = 0;
			foreach (string line in (content.text ?? "").Split('\n'))
			{
				lines += wordWrap ? Math.Max(1, (int)Math.Ceiling(line.Length * CharWidth / inner)) : 1;
			}
			return lines * LineHeight + padding.top + padding.bottom;
		}

		/// The size of the text unwrapped.
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			return new Vector2(longest * CharWidth + padding.left + padding.right, lines.Length * LineHeight + padding.top + padding.bottom);
		}
	}
}
