using UnityEngine;
using System;

/// <summary>
/// A smooth path (Catmull-Rom) through the child transforms, in child order. t runs from 0 at the
/// first point to 1 at the end, each segment taking an equal share of t. A closed path joins the
/// last point to the first and wraps t, so t = 1.25 is t = 0.25; an open path holds t in 0..1.
/// Each point's localScale.x is its value, blended linearly between points.
/// </summary>
public class LPath : MonoBehaviour
{
	public bool aClosed;

	public Vector3 GetPointOnPath(float t)
	{
		Vector3 p0, p1, p2, p3;
		float f = GetSegmentPoints(t, out p0, out p1, out p2, out p3);

		return (p1 * 2.0f
			+ (p2 - p0) * f
			+ (p0 * 2.0f - p1 * 5.0f + p2 * 4.0f - p3) * (f * f)
			+ (p1 * 3.0f - p0 - p2 * 3.0f + p3) * (f * f * f)) * 0.5f;
	}

	/// <summary>
	/// Direction of travel at t, of length 1.
	/// </summary>
	public Vector3 GetTangentOnPath(float t)
	{
		Vector3 p0, p1, p2, p3;
		float f = GetSegmentPoints(t, out p0, out p1, out p2, out p3);

		Vector3 tangent = ((p2 - p0)
			+ (p0 * 2.0f - p1 * 5.0f + p2 * 4.0f - p3) * (2.0f * f)
			+ (p1 * 3.0f - p0 - p2 * 3.0f + p3) * (3.0f * f * f)) * 0.5f;
		return tangent.normalized;
	}

	public float GetValueOnPath(float t)
	{
		int i;
		float f;
		GetSegment(t, out i, out f);
		float a = GetPoint(i).localScale.x;
		float b = GetPoint(i + 1).localScale.x;
		return a + (b - a) * f;
	}

	/// <summary>
	/// The segment that t falls in (it runs from point i to point i + 1) and the fraction f along it.
	/// </summary>
	private void GetSegment(float t, out int i, out float f)
	{
		int numPoints = transform.childCount;
		int numSegments = aClosed ? numPoints : numPoints - 1;

		if (aClosed)
			t -= (float)Math.Floor(t);
		else
			t = Math.Max(0.0f, Math.Min(t, 1.0f));

		float s = t * numSegments;
		i = Math.Min((int)s, numSegments - 1);
		f = s - i;
	}

	/// <summary>
	/// The four points around the segment that t falls in (p1 to p2 is the segment); returns the fraction along it.
	/// </summary>
	private float GetSegmentPoints(float t, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
	{
		int i;
		float f;
		GetSegment(t, out i, out f);
		p0 = GetPoint(i - 1).position;
		p1 = GetPoint(i).position;
		p2 = GetPoint(i + 1).position;
		p3 = GetPoint(i + 2).position;
		return f;
	}

	/// <summary>
	/// Point by index, wrapped on a closed path and held at the ends on an open one.
	/// </summary>
	private Transform GetPoint(int index)
	{
		int numPoints = transform.childCount;
		if (aClosed)
			index = (index % numPoints + numPoints) % numPoints;
		else
			index = Math.Max(0, Math.Min(index, numPoints - 1));
		return transform.GetChild(index);
	}
}
