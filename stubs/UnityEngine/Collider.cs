// Stand-in for the Unity engine: the colliders (state only; nothing collides).
namespace UnityEngine
{
	public class Collider : Component
	{
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
	}
}
