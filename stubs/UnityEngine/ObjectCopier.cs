// Stand-in for the Unity engine: how Instantiate copies an object, its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	/// Scripts get their serialized fields (public ones of the kinds Unity stores) copied; engine
	/// components all their state. References into the copied hierarchy point to the copies.
	internal static class ObjectCopier
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			Component component = original as Component;
			if (component != null) source = component.gameObject;
			if (source == null)
			{
				Object asset = original.ShallowCopy();
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform)) CopyComponent(from, (Component)pair.Value, map);
			}
			root.transform.position = place ? position : source.transform.position;
			root.transform.rotation = place ? rotation : source.transform.rotation;
			foreach (GameObject go in GameObject.Subtree(root))
			{
				if (go.activeInHierarchy) go.ActivateComponents();
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.mActiveSelf = source.mActiveSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null) copy.transform.SetParentRaw(parent.transform);
			foreach (Component c in source.mComponents)
			{
				if (!(c is Transform)) map[c] = copy.AddComponentRaw(c.GetType());
			}
			foreach (Transform child in source.transform.mChildren) CopyTree(child.gameObject, copy, map);
			return copy;
		}

		static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			Behaviour b = from as Behaviour;
			if (b != null) ((Behaviour)to).mEnabled = b.mEnabled;
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (script) CopySerialized(f, from, to, map);
					else f.SetValue(to, CopyState(f.GetValue(from), map));
				}
			}
		}

		/// Engine state: object references remapped, arrays copied, the rest as is.
		static object CopyState(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) return Remap(o, map);
			Array a = value as Array;
			return a != null ? a.Clone() : value;
		}

		static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			Object copy;
			return map.TryGetValue(o, out copy) ? copy : o;
		}

		static void CopySerialized(FieldInfo f, object from, object to, Dictionary<Object, Object> map)
		{
			// Only public fields are copied for scripts, so a private field marked with
			// SerializeField keeps its default in the copy, unlike Unity, which copies such fields
			// too.
			if (!f.IsPublic || f.IsInitOnly || f.IsNotSerialized || !Serializable(f.FieldType)) return;
			f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			// A null value stays null in the copy, unlike Unity, whose serializer turns a null
			// string, array, list or custom serializable object in a serialized field into an
			// empty or new one.
			if (value == null) return null;
			Object o = value as Object;
			if (o != null) return Remap(o, map);
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (IsList(t))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (IsCustom(t))
			{
				object copy = t.IsValueType || t.GetConstructor(Fields, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true)
					: FormatterServices.GetUninitializedObject(t);
				for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
				{
					foreach (FieldInfo f in k.GetFields(Fields)) CopySerialized(f, value, copy, map);
				}
				return copy;
			}
			return value;
		}

		/// The field kinds Unity serializes.
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (IsList(t)) return Element(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return IsCustom(t);
		}

		static bool Element(Type t)
		{
			return !t.IsArray && !IsList(t) && Serializable(t);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		/// The game's own [Serializable] classes and structs.
		static bool IsCustom(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType
				&& t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}
	}
}
