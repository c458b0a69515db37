// Stand-in for the Unity engine: the texture enums.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
	}

	public enum RenderTextureFormat
	{
		Default = 7,
	}

	public enum RenderTextureReadWrite
	{
		Default = 0,
	}

	public enum ScaleMode
	{
		StretchToFill = 0,
		ScaleAndCrop = 1,
		ScaleToFit = 2,
	}
}
