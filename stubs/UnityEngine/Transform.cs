// Stand-in for the Unity engine: Transform, position, rotation and scale in a parent/child hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		Vector3 mLocalPosition = Vector3.zero;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		/// The product of the scales up the hierarchy (rotation ignored).
		Vector3 LossyScale()
		{
			Vector3 s = mLocalScale;
			for (Transform p = mParent; p != null; p = p.mParent)
			{
				s = new Vector3(s.x * p.mLocalScale.x, s.y * p.mLocalScale.y, s.z * p.mLocalScale.z);
			}
			return s;
		}

		/// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (value == mParent) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = LossyScale();
				GameObject.ChangeActive(gameObject, () => SetParentRaw(value));
				position = pos;
				rotation = rot;
				Vector3 ps = mParent == null ? Vector3.one : mParent.LossyScale();
				// The kept world scale is the axis-by-axis product from LossyScale, so under a
				// rotated parent with uneven scale the result can differ from Unity, which takes
				// the rotation into account.
				mLocalScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = value;
			if (value != null) value.mChildren.Add(this);
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
				return mParent == null ? local : mParent.localToWorldMatrix * local;
			}
		}

		public int childCount { get { return mChildren.Count; } }

		public int GetChildCount()
		{
			return mChildren.Count;
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, where
			// Unity throws a UnityException.
			return mChildren[index];
		}

		/// A child by name, or a descendant by a path such as "Ring/RingA"; inactive ones too.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform child in current.mChildren)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 scaled = new Vector3(position.x * mLocalScale.x, position.y * mLocalScale.y, position.z * mLocalScale.z);
			Vector3 p = mLocalPosition + mLocalRotation * scaled;
			return mParent == null ? p : mParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = mParent == null ? position : mParent.InverseTransformPoint(position);
			p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
			return new Vector3(Divide(p.x, mLocalScale.x), Divide(p.y, mLocalScale.y), Divide(p.z, mLocalScale.z));
		}

		/// A zero scale maps to 0 instead of infinity.
		static float Divide(float v, float s)
		{
			return s == 0f ? 0f : v / s;
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(target.position - position, worldUp);
		}

		/// Moves along the object's own axes.
		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}
	}
}
