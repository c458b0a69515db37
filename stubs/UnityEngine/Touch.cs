// Stand-in for the Unity engine: Touch.
namespace UnityEngine
{
	public struct Touch
	{
		internal Vector2 mPosition;

		/// Screen pixels from the bottom left.
		public Vector2 position { get { return mPosition; } }
	}
}
