// Stand-in for the Unity engine: Material (keeps the values set on it; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> mVectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> mTextureOffsets = new Dictionary<string, Vector2>();

		/// The renderer this material is the own copy of, if any.
		internal Renderer owner;

		/// A material from shader source; the shader takes the name quoted in it.
		public Material(string contents)
		{
			string shaderName = contents;
			int start = contents.IndexOf('"');
			int end = start >= 0 ? contents.IndexOf('"', start + 1) : -1;
			if (end > start) shaderName = contents.Substring(start + 1, end - start - 1);
			shader = Shader.Find(shaderName);
			renderQueue = 2000;
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			renderQueue = 2000;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			mColors = new Dictionary<string, Color>(source.mColors);
			mFloats = new Dictionary<string, float>(source.mFloats);
			mVectors = new Dictionary<string, Vector4>(source.mVectors);
			mTextures = new Dictionary<string, Texture>(source.mTextures);
			mTextureOffsets = new Dictionary<string, Vector2>(source.mTextureOffsets);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return mColors.TryGetValue(propertyName, out c) ? c : default(Color);
		}

		public void SetFloat(string propertyName, float value) { mFloats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float f;
			return mFloats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetVector(string propertyName, Vector4 vector) { mVectors[propertyName] = vector; }

		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			return mVectors.TryGetValue(propertyName, out v) ? v : default(Vector4);
		}

		public void SetTexture(string propertyName, Texture texture) { mTextures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return mTextures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { mTextureOffsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return mTextureOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		/// Nothing is drawn; the pass is always there.
		public bool SetPass(int pass)
		{
			return true;
		}
	}
}
