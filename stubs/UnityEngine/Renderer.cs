// Stand-in for the Unity engine: Renderer (state only; nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public Material sharedMaterial { get; set; }

		/// This renderer's own copy of the shared material, made on first use.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.owner != this)
				{
					Material instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Diffuse"));
					instance.owner = this;
					sharedMaterial = instance;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				if (value != null) value.owner = this;
			}
		}

		/// Drawn when enabled on an active object; there is no view test.
		public bool isVisible
		{
			get { return mEnabled && gameObject != null && gameObject.activeInHierarchy; }
		}
	}
}
