// Stand-in for the Unity engine: Component, the base of everything attached to a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }

		public string tag
		{
			get { return mGameObject.tag; }
			set { mGameObject.tag = value; }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() where T : Component
		{
			return mGameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return mGameObject.GetComponent(type);
		}

		internal override string GetName() { return mGameObject.name; }
		internal override void SetName(string value) { mGameObject.name = value; }

		/// A Transform goes only with its GameObject.
		internal override void DestroyNow()
		{
			// Destroying a Transform is skipped silently in this stub, unlike Unity, which logs an
			// error and leaves the Transform in place.
			if (mDestroyed || this is Transform) return;
			mGameObject.mComponents.Remove(this);
			MarkDestroyed();
		}

		internal virtual void MarkDestroyed()
		{
			mDestroyed = true;
		}
	}
}
