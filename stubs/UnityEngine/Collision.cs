// Stand-in for the Unity engine: Collision and ContactPoint (made by whoever plays the physics engine's part).
namespace UnityEngine
{
	public class Collision
	{
		public Collision(GameObject gameObject, ContactPoint[] contacts)
		{
			this.gameObject = gameObject;
			this.contacts = contacts;
		}

		/// The other object.
		public GameObject gameObject { get; set; }
		public ContactPoint[] contacts { get; set; }
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal) : this()
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }
	}
}
