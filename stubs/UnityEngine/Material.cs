// Stand-in for the Unity engine: Material (keeps the colors and textures set on it; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

		/// The renderer this material is the own copy of, if any.
		internal Renderer owner;

		/// A material from shader source.
		public Material(string contents)
		{
			renderQueue = 2000;
		}

		public Material(Shader shader)
		{
			renderQueue = 2000;
		}

		public Material(Material source)
		{
			name = source.name;
			renderQueue = source.renderQueue;
			mColors = new Dictionary<string, Color>(source.mColors);
			mTextures = new Dictionary<string, Texture>(source.mTextures);
		}

		public int renderQueue { get; set; }

		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return mColors.TryGetValue(propertyName, out c) ? c : default(Color);
		}

		public void SetFloat(string propertyName, float value) { }

		public void SetVector(string propertyName, Vector4 vector) { }

		public void SetTexture(string propertyName, Texture texture) { mTextures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return mTextures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { }

		/// Nothing is drawn; the pass is always there.
		public bool SetPass(int pass)
		{
			return true;
		}
	}
}
