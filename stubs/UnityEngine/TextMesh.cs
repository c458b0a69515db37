// Stand-in for the Unity engine: TextMesh (the text is kept; nothing is drawn).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; }
	}
}
