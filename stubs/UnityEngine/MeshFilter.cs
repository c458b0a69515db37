// Stand-in for the Unity engine: MeshFilter.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		/// This filter's own copy of the shared mesh, made on first use.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || sharedMesh.owner != this)
				{
					Mesh instance = sharedMesh != null ? new Mesh(sharedMesh) : new Mesh();
					instance.owner = this;
					sharedMesh = instance;
				}
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				if (value != null) value.owner = this;
			}
		}
	}
}
