// Stand-in for the Unity engine: Behaviour, a component that can be switched off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (value) OnEnabled();
			}
		}

		internal virtual void OnEnabled()
		{
		}
	}
}
