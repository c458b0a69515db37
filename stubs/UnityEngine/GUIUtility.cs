// Stand-in for the Unity engine: GUIUtility, helpers that change GUI.matrix.
using System;

namespace UnityEngine
{
	public class GUIUtility
	{
		/// Rotates what follows by `angle` degrees (clockwise on screen) around a point in screen pixels.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			float a = angle * (float)Math.PI / 180f;
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			Matrix4x4 m = Matrix4x4.identity;
			m.m00 = c;
			m.m01 = -s;
			m.m10 = s;
			m.m11 = c;
			m.m03 = pivotPoint.x - c * pivotPoint.x + s * pivotPoint.y;
			m.m13 = pivotPoint.y - s * pivotPoint.x - c * pivotPoint.y;
			GUI.matrix = m * GUI.matrix;
		}

		/// Scales what follows around a point in screen pixels.
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.identity;
			m.m00 = scale.x;
			m.m11 = scale.y;
			m.m03 = pivotPoint.x - scale.x * pivotPoint.x;
			m.m13 = pivotPoint.y - scale.y * pivotPoint.y;
			GUI.matrix = m * GUI.matrix;
		}
	}
}
