// Stand-in for the Unity engine: TextAsset.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		/// An asset of that name with its text and raw bytes.
		public TextAsset(string name, string text, byte[] bytes)
		{
			this.name = name;
			this.text = text;
			this.bytes = bytes;
		}

		public string text { get; private set; }
		public byte[] bytes { get; private set; }

		public override string ToString()
		{
			return text;
		}
	}
}
