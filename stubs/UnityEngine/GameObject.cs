// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		/// Every scene object not yet destroyed, in the order made.
		internal static readonly List<GameObject> sAll = new List<GameObject>();
		static readonly Dictionary<string, Type> sTypesByName = new Dictionary<string, Type>();

		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mKeep;
		readonly Transform mTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			sAll.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, whereas Unity throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; }
		public int layer { get; set; }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (mDestroyed || !mActiveSelf) return false;
				Transform p = mTransform.mParent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		/// Reads as activeInHierarchy; setting it is SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SetActive(bool value)
		{
			ChangeActive(this, () => mActiveSelf = value);
		}

		public void SetActiveRecursively(bool state)
		{
			ChangeActive(this, () =>
			{
				foreach (GameObject go in Subtree(this)) go.mActiveSelf = state;
			});
		}

		/// Runs a change to the hierarchy under root, then wakes what became active and stops the
		/// coroutines of what became inactive.
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> nodes = Subtree(root);
			bool[] was = new bool[nodes.Count];
			for (int i = 0; i < nodes.Count; i++) was[i] = nodes[i].activeInHierarchy;
			change();
			for (int i = 0; i < nodes.Count; i++)
			{
				bool now = nodes[i].activeInHierarchy;
				if (!was[i] && now) nodes[i].ActivateComponents();
				else if (was[i] && !now) nodes[i].DeactivateComponents();
			}
		}

		/// The object and all below it, parents first.
		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(root);
			for (int i = 0; i < list.Count; i++)
			{
				foreach (Transform child in list[i].mTransform.mChildren) list.Add(child.gameObject);
			}
			return list;
		}

		internal void ActivateComponents()
		{
			foreach (Component c in mComponents.ToArray())
			{
				if (!activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.mDestroyed) mb.OnBecameActive();
			}
		}

		/// <summary>
		/// In this stub, an object that becomes inactive only has its scripts' coroutines stopped,
		/// whereas Unity also sends OnDisable to each enabled script.
		/// </summary>
		void DeactivateComponents()
		{
			foreach (Component c in mComponents)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Coroutine.StopAll(mb);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// The component whose class has exactly this name.
		public Component GetComponent(string type)
		{
			foreach (Component c in mComponents)
			{
				if (c.GetType().Name == type) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in mComponents)
			{
				T t = c as T;
				if (t != null) list.Add(t);
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return AddComponent(typeof(T)) as T;
		}

		/// The class is looked up by name among the loaded assemblies (the game's or the engine's).
		public Component AddComponent(string className)
		{
			Type type;
			if (!sTypesByName.TryGetValue(className, out type))
			{
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type t = asm.GetType(className) ?? asm.GetType("UnityEngine." + className);
					if (t != null && typeof(Component).IsAssignableFrom(t))
					{
						type = t;
						break;
					}
				}
				sTypesByName[className] = type;
			}
			if (type == null)
			{
				Debug.LogError("AddComponent: class " + className + " not found");
				return null;
			}
			return AddComponent(type);
		}

		/// Awake (and OnEnable) run at once when the object is active.
		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentRaw(componentType);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) mb.OnBecameActive();
			return c;
		}

		internal Component AddComponentRaw(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.mGameObject = this;
			mComponents.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) MonoBehaviour.sAll.Add(mb);
			return c;
		}

		internal override void DestroyNow()
		{
			if (mDestroyed) return;
			foreach (Transform child in mTransform.mChildren.ToArray()) child.gameObject.DestroyNow();
			if (mTransform.mParent != null) mTransform.mParent.mChildren.Remove(mTransform);
			mTransform.mParent = null;
			foreach (Component c in mComponents) c.MarkDestroyed();
			mComponents.Clear();
			base.DestroyNow();
		}

		/// By name, or by path: "/Root/Child" from a root, "Parent/Child" from any object; active objects only.
		public static GameObject Find(string name)
		{
			bool fromRoot = name.StartsWith("/");
			string path = fromRoot ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in sAll)
			{
				if (go.mDestroyed || go.name != first) continue;
				if (fromRoot && go.mTransform.mParent != null) continue;
				GameObject found = go;
				if (slash >= 0)
				{
					Transform t = go.mTransform.Find(path.Substring(slash + 1));
					found = t != null ? t.gameObject : null;
				}
				if (found != null && found.activeInHierarchy) return found;
			}
			return null;
		}

		/// Scene objects and components of the type, as an array of that type.
		internal static Object[] FindAll(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in sAll)
			{
				if (go.mDestroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.mComponents)
				{
					if (type.IsInstanceOfType(c)) list.Add(c);
				}
			}
			Object[] result = (Object[])Array.CreateInstance(type, list.Count);
			list.CopyTo(result);
			return result;
		}
	}
}
