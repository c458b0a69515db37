// Stand-in for the Unity engine: Event and EventType, the GUI event of the current OnGUI pass.
namespace UnityEngine
{
	public sealed class Event
	{
		/// Set during OnGUI passes only.
		public static Event current { get; set; }

		public EventType type { get; set; }

		/// GUI pixels from the top left.
		public Vector2 mousePosition { get; set; }

		/// Marks the event handled, so no other control takes it.
		public void Use()
		{
			type = EventType.Used;
		}
	}

	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		Repaint = 7,
		Layout = 8,
		Used = 12,
		repaint = 7,
	}
}
