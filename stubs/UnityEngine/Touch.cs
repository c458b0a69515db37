// Stand-in for the Unity engine: Touch and TouchPhase.
namespace UnityEngine
{
	public struct Touch
	{
		internal int mFingerId;
		internal Vector2 mPosition;
		internal TouchPhase mPhase;

		public int fingerId { get { return mFingerId; } }
		/// Screen pixels from the bottom left.
		public Vector2 position { get { return mPosition; } }
		public TouchPhase phase { get { return mPhase; } }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}
}
