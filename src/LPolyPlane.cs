using UnityEngine;

/// <summary>
/// A flat mesh of cols x rows quads in the xy plane, centred on the origin, facing -z, with uv 0..1
/// over the whole plane and one vertex color.
/// </summary>
public class LPolyPlane
{
	private Mesh mMesh;

	public LPolyPlane(int cols, int rows, Vector2 size, Color vertexColor, string name)
	{
		int numX = cols + 1;
		int numY = rows + 1;
		Vector3[] vertices = new Vector3[numX * numY];
		Vector3[] normals = new Vector3[numX * numY];
		Vector2[] uv = new Vector2[numX * numY];
		Color[] colors = new Color[numX * numY];

		for (int y = 0; y < numY; y++)
		{
			for (int x = 0; x < numX; x++)
			{
				int i = y * numX + x;
				float u = (float)x / cols;
				float v = (float)y / rows;
				vertices[i] = new Vector3((u - 0.5f) * size.x, (v - 0.5f) * size.y, 0.0f);
				normals[i] = new Vector3(0.0f, 0.0f, -1.0f);
				uv[i] = new Vector2(u, v);
				colors[i] = vertexColor;
			}
		}

		// Two triangles a quad, clockwise as seen from -z.
		int[] triangles = new int[cols * rows * 6];
		int t = 0;
		for (int y = 0; y < rows; y++)
		{
			for (int x = 0; x < cols; x++)
			{
				int i = y * numX + x;
				triangles[t++] = i;
				triangles[t++] = i + numX;
				triangles[t++] = i + numX + 1;
				triangles[t++] = i;
				triangles[t++] = i + numX + 1;
				triangles[t++] = i + 1;
			}
		}

		mMesh = new Mesh();
		mMesh.name = name;
		mMesh.vertices = vertices;
		mMesh.normals = normals;
		mMesh.uv = uv;
		mMesh.colors = colors;
		mMesh.triangles = triangles;
	}

	public Mesh GetMesh()
	{
		return mMesh;
	}
}
