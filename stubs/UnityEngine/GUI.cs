// Stand-in for the Unity engine: GUI, immediate-mode controls that record what they draw and answer clicks.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUI
	{
		static GUISkin sSkin;
		static GUISkin sDefaultSkin;
		/// Offsets of the open scroll views.
		static readonly List<Vector2> sScrollOffsets = new List<Vector2>();

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = Color.white;

		/// Null sets the default skin.
		public static GUISkin skin
		{
			get
			{
				if (sSkin != null) return sSkin;
				if (sDefaultSkin == null) sDefaultSkin = new GUISkin();
				return sDefaultSkin;
			}
			set { sSkin = value; }
		}

		/// The state each OnGUI call starts with.
		internal static void BeginOnGUI()
		{
			matrix = Matrix4x4.identity;
			color = Color.white;
			sSkin = null;
			sScrollOffsets.Clear();
		}

		public static void Label(Rect position, string text)
		{
			Record("Label", position, text);
		}

		public static void Box(Rect position, string text)
		{
			Record("Box", position, text);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", position, text);
		}

		/// True in the pass of a click inside the rect, once.
		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text);
			Event e = Event.current;
			if (e.type != EventType.MouseUp || !Hit(position)) return false;
			e.Use();
			return true;
		}

		/// A click inside the rect sets the value from where it lands across the rect.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Event e = Event.current;
			if (e.type != EventType.MouseDown || !Hit(position)) return value;
			e.Use();
			float t = Mathf.Clamp01((Local(e.mousePosition).x - position.x) / position.width);
			return leftValue + (rightValue - leftValue) * t;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			RecordTexture(position, image);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			RecordTexture(position, image);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			RecordTexture(position, image);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			RecordTexture(position, image);
		}

		/// The content is drawn shifted by the scroll position; it does not scroll by itself.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Vector2 offset = Offset();
			sScrollOffsets.Add(new Vector2(offset.x + position.x - scrollPosition.x, offset.y + position.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			if (sScrollOffsets.Count > 0) sScrollOffsets.RemoveAt(sScrollOffsets.Count - 1);
		}

		static Vector2 Offset()
		{
			return sScrollOffsets.Count > 0 ? sScrollOffsets[sScrollOffsets.Count - 1] : Vector2.zero;
		}

		/// A GUI point (top-left origin, screen pixels) in the coordinates of the current matrix and scroll view.
		static Vector2 Local(Vector2 p)
		{
			Matrix4x4 m = matrix;
			float det = m.m00 * m.m11 - m.m01 * m.m10;
			float dx = p.x - m.m03, dy = p.y - m.m13;
			Vector2 offset = Offset();
			return new Vector2((m.m11 * dx - m.m01 * dy) / det - offset.x, (m.m00 * dy - m.m10 * dx) / det - offset.y);
		}

		static bool Hit(Rect r)
		{
			Vector2 p = Local(Event.current.mousePosition);
			return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}

		static void RecordTexture(Rect position, Texture image)
		{
			if (image != null) Record("Texture", position, image.name);
		}

		/// In the Repaint pass: the kind, the rect on screen (the bounds after scroll view and matrix), the text.
		static void Record(string kind, Rect r, string text)
		{
			if (Event.current.type != EventType.Repaint) return;
			Vector2 offset = Offset();
			Matrix4x4 m = matrix;
			float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
			for (int i = 0; i < 4; i++)
			{
				float x = r.x + offset.x + (i % 2 == 0 ? 0f : r.width);
				float y = r.y + offset.y + (i < 2 ? 0f : r.height);
				float sx = m.m00 * x + m.m01 * y + m.m03;
				float sy = m.m10 * x + m.m11 * y + m.m13;
				xMin = Math.Min(xMin, sx);
				xMax = Math.Max(xMax, sx);
				yMin = Math.Min(yMin, sy);
				yMax = Math.Max(yMax, sy);
			}
			string line = string.Format(CultureInfo.InvariantCulture, "{0} {1},{2},{3},{4}", kind,
				(int)Math.Round(xMin), (int)Math.Round(yMin), (int)Math.Round(xMax - xMin), (int)Math.Round(yMax - yMin));
			if (!string.IsNullOrEmpty(text)) line += " " + text.Replace("\r", "").Replace('\n', ' ');
			EngineHost.GuiRecord.Add(line);
		}
	}
}
