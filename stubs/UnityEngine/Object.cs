// Stand-in for the Unity engine: Object, the base of scene objects and assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string mName = "";
		internal bool mDestroyed;

		/// Objects waiting for Destroy, with the game time at which they go.
		internal static readonly List<KeyValuePair<Object, double>> sPendingDestroys = new List<KeyValuePair<Object, double>>();

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return mName; }
		internal virtual void SetName(string value) { mName = value; }

		/// Marks the object gone; scene objects also leave their hierarchy.
		internal virtual void DestroyNow()
		{
			mDestroyed = true;
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.mDestroyed = false;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return ObjectCopier.Copy(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return ObjectCopier.Copy(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// Takes effect at the end of the frame in which `t` seconds of game time have passed.
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			sPendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.sTime + t));
		}

		public static void DestroyObject(Object obj, float t)
		{
			Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null) obj.DestroyNow();
		}

		/// Destroys what is due at the end of a frame.
		internal static void ProcessDestroys()
		{
			List<KeyValuePair<Object, double>> due = sPendingDestroys.FindAll(p => p.Value <= Time.sTime);
			sPendingDestroys.RemoveAll(p => p.Value <= Time.sTime);
			foreach (KeyValuePair<Object, double> p in due)
			{
				if (p.Key != null) p.Key.DestroyNow();
			}
		}

		/// Keeps the object's whole hierarchy when a scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null) go = c.gameObject;
			if (go == null) return;
			Transform t = go.transform;
			while (t.mParent != null) t = t.mParent;
			t.gameObject.mKeep = true;
		}

		/// Active scene objects of the type, in the order they were made.
		public static Object[] FindObjectsOfType(Type type)
		{
			return GameObject.FindAll(type, false);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return Same(this, (Object)other);
		}

		/// As Unity compares: a destroyed object equals null.
		static bool Same(Object a, Object b)
		{
			bool aNull = (object)a == null;
			bool bNull = (object)b == null;
			if (aNull && bNull) return true;
			if (bNull) return a.mDestroyed;
			if (aNull) return b.mDestroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b)
		{
			return Same(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !Same(a, b);
		}

		public static implicit operator bool(Object exists)
		{
			return !Same(exists, null);
		}
	}
}
