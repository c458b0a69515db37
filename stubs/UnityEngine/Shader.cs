// Stand-in for the Unity engine: Shader (a name only).
namespace UnityEngine
{
	public class Shader : Object
	{
		Shader(string shaderName)
		{
			name = shaderName;
		}

		/// A shader by that name; any name is found.
		public static Shader Find(string name)
		{
			return new Shader(name);
		}
	}
}
