// Stand-in for the Unity engine: RectOffset.
namespace UnityEngine
{
	/// Insets of a rectangle, as GUI styles use for padding and margins.
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}
}
