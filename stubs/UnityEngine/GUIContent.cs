// Stand-in for the Unity engine: GUIContent.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}
}
