// Stand-in for the Unity engine: Texture and Texture2D (pixels are kept in memory; nothing is drawn).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] mPixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			mPixels = new Color[width * height];
		}

		/// A copy of all pixels, row by row from the bottom.
		public Color[] GetPixels()
		{
			return (Color[])mPixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != mPixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, mPixels, mPixels.Length);
		}

		/// The pixel at x, y; outside the texture the coordinates wrap or clamp as wrapMode says.
		public Color GetPixel(int x, int y)
		{
			if (mPixels.Length == 0) return default(Color);
			if (wrapMode == TextureWrapMode.Clamp)
			{
				x = Mathf.Clamp(x, 0, width - 1);
				y = Mathf.Clamp(y, 0, height - 1);
			}
			else
			{
				x = ((x % width) + width) % width;
				y = ((y % height) + height) % height;
			}
			return mPixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			mPixels[y * width + x] = color;
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}
	}
}
