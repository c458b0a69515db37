// Stand-in for the Unity engine: Rect.
namespace UnityEngine
{
	/// A rectangle from its top-left corner (x, y) and size, in GUI space.
	public struct Rect
	{
		float mX;
		float mY;
		float mWidth;
		float mHeight;

		public Rect(float x, float y, float width, float height)
		{
			mX = x;
			mY = y;
			mWidth = width;
			mHeight = height;
		}

		public float x { get { return mX; } set { mX = value; } }
		public float y { get { return mY; } set { mY = value; } }
		public float width { get { return mWidth; } set { mWidth = value; } }
		public float height { get { return mHeight; } set { mHeight = value; } }
	}
}
