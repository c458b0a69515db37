// Stand-in for the Unity engine: Graphics (nothing is drawn or copied).
namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}

		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
		{
		}
	}
}
