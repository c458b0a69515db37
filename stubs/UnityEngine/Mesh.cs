// Stand-in for the Unity engine: Mesh (vertex data is kept; nothing is drawn).
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];
		Vector3[] mNormals = new Vector3[0];
		Vector2[] mUv = new Vector2[0];
		Color[] mColors = new Color[0];
		int[] mTriangles = new int[0];

		/// The MeshFilter this mesh is the own copy of, if any.
		internal MeshFilter owner;

		public Mesh()
		{
		}

		internal Mesh(Mesh source)
		{
			name = source.name;
			mVertices = source.vertices;
			mNormals = source.normals;
			mUv = source.uv;
			mColors = source.colors;
			mTriangles = source.triangles;
			bounds = source.bounds;
		}

		/// Set with the vertices: the box around them.
		public Bounds bounds { get; set; }

		public Vector3[] vertices
		{
			get { return (Vector3[])mVertices.Clone(); }
			set
			{
				mVertices = (Vector3[])value.Clone();
				RecalculateBounds();
			}
		}

		public Vector3[] normals
		{
			get { return (Vector3[])mNormals.Clone(); }
			set { mNormals = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])mUv.Clone(); }
			set { mUv = (Vector2[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return (Color[])mColors.Clone(); }
			set { mColors = (Color[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])mTriangles.Clone(); }
			set { mTriangles = (int[])value.Clone(); }
		}

		public void RecalculateBounds()
		{
			if (mVertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(mVertices[0], Vector3.zero);
			for (int i = 1; i < mVertices.Length; i++) b.Encapsulate(mVertices[i]);
			bounds = b;
		}
	}
}
