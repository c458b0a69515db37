// Stand-in for the Unity engine: Coroutine, a running IEnumerator that the frame loop resumes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> sAll = new List<Coroutine>();

		readonly MonoBehaviour mOwner;
		readonly IEnumerator mRoutine;
		object mWait;
		int mYieldFrame;
		double mResumeTime;
		internal bool mDone;

		Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			mOwner = owner;
			mRoutine = routine;
		}

		/// Runs the routine up to its first yield at once, as Unity does.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			c.Advance();
			if (!c.mDone) sAll.Add(c);
			return c;
		}

		void Advance()
		{
			bool more;
			try
			{
				more = mRoutine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				mDone = true;
				return;
			}
			mWait = mRoutine.Current;
			mYieldFrame = Time.frameCount;
			WaitForSeconds w = mWait as WaitForSeconds;
			if (w != null) mResumeTime = Time.sTime + w.mSeconds;
		}

		/// Waits end in a later frame than the yield. A request is waited for then, so it takes one
		/// frame whatever the speed of the machine.
		bool Ready()
		{
			if (Time.frameCount <= mYieldFrame) return false;
			if (mWait is WaitForSeconds) return Time.sTime >= mResumeTime;
			if (mWait is Coroutine) return ((Coroutine)mWait).mDone;
			if (mWait is WWW) ((WWW)mWait).Wait();
			return true;
		}

		/// The frame loop's coroutine step, after Update.
		internal static void ResumeAll()
		{
			foreach (Coroutine c in sAll.ToArray())
			{
				if (c.mDone || !c.Ready()) continue;
				c.Advance();
			}
			sAll.RemoveAll(c => c.mDone);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in sAll)
			{
				if (c.mOwner == (object)owner) c.mDone = true;
			}
		}

		internal static void Clear()
		{
			sAll.Clear();
		}
	}
}
