// Stand-in for the Unity engine: TextAsset.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		/// An asset of that name with its text.
		public TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string text { get; private set; }
	}
}
