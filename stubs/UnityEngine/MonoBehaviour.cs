// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts, and its lifecycle calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// Every script not yet destroyed, in the order added.
		internal static readonly List<MonoBehaviour> sAll = new List<MonoBehaviour>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly string[] sMessageNames = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnPreRender", "OnGUI" };

		internal bool mAwoken;
		internal bool mStarted;
		Dictionary<string, Action> mCalls;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine);
		}

		/// Awake the first time the object is active, then OnEnable if enabled.
		internal void OnBecameActive()
		{
			if (!mAwoken)
			{
				mAwoken = true;
				Call("Awake");
			}
			if (mEnabled && !mDestroyed && gameObject.activeInHierarchy) Call("OnEnable");
		}

		internal override void OnEnabled()
		{
			if (mAwoken && !mDestroyed && gameObject.activeInHierarchy) Call("OnEnable");
		}

		/// Live, enabled, on an active object.
		internal bool Runs
		{
			get { return !mDestroyed && mEnabled && mAwoken && gameObject.activeInHierarchy; }
		}

		internal override void MarkDestroyed()
		{
			base.MarkDestroyed();
			Coroutine.StopAll(this);
		}

		internal bool Has(string message)
		{
			return Methods(GetType()).ContainsKey(message);
		}

		/// Calls a message method if the class has one; an exception is logged and play goes on.
		internal void Call(string message)
		{
			if (mCalls == null) mCalls = new Dictionary<string, Action>();
			Action call;
			if (!mCalls.TryGetValue(message, out call))
			{
				MethodInfo m;
				if (Methods(GetType()).TryGetValue(message, out m))
				{
					if (m.ReturnType == typeof(IEnumerator))
					{
						Func<IEnumerator> routine = (Func<IEnumerator>)Delegate.CreateDelegate(typeof(Func<IEnumerator>), this, m);
						call = () => StartCoroutine(routine());
					}
					else call = (Action)Delegate.CreateDelegate(typeof(Action), this, m);
				}
				mCalls[message] = call;
			}
			if (call == null) return;
			try
			{
				call();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		/// The message methods a class has, public or not, its own or inherited.
		static Dictionary<string, MethodInfo> Methods(Type type)
		{
			Dictionary<string, MethodInfo> found;
			if (sMethods.TryGetValue(type, out found)) return found;
			found = new Dictionary<string, MethodInfo>();
			foreach (string name in sMessageNames)
			{
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null && (m.ReturnType == typeof(void) || (name == "Start" && m.ReturnType == typeof(IEnumerator))))
					{
						found[name] = m;
						break;
					}
				}
			}
			sMethods[type] = found;
			return found;
		}
	}
}
