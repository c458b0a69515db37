// Stand-in for the Unity engine: Camera (projects points; nothing is rendered).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Camera()
		{
			fieldOfView = 60f;
		}

		/// Vertical view angle in degrees.
		public float fieldOfView { get; set; }

		public RenderTexture targetTexture { get; set; }

		public void Render()
		{
		}

		/// x and y 0..1 across the view from its bottom left, z the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			float halfWidth = halfHeight * PixelWidth() / PixelHeight();
			return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
		}

		float PixelWidth()
		{
			return targetTexture != null ? targetTexture.width : Screen.width;
		}

		float PixelHeight()
		{
			return targetTexture != null ? targetTexture.height : Screen.height;
		}
	}
}
