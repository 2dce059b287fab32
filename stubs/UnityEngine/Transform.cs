// Stand-in for the Unity engine: Transform, an object's place in the hierarchy and in space.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Transform keeps local position, rotation and scale and derives world values by walking up
	/// the parent chain, as Unity does. Unlike Unity's public lossyScale, it is internal here, and
	/// this stub has no eulerAngles, forward or right property.
	/// </summary>
	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		protected internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		/// <summary>
		/// Here up can only be read; Unity also lets it be set, turning the transform so that its
		/// up axis points along the given direction.
		/// </summary>
		public Vector3 up { get { return rotation * Vector3.up; } }

		// A point in this transform's local space, in world space.
		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_localRotation * Vector3.Scale(m_localScale, position) + m_localPosition;
			return (object)m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		internal Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = (object)m_parent == null ? position : m_parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Divide(p.x, m_localScale.x), Divide(p.y, m_localScale.y), Divide(p.z, m_localScale.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// Turns by the euler angles (degrees) about this transform's own axes.
		public void Rotate(Vector3 eulers)
		{
			m_localRotation = m_localRotation * Quaternion.Euler(eulers);
		}

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		// worldPositionStays keeps the world position, rotation and scale; else the local values stay.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == m_parent) return;
			for (Transform t = p; (object)t != null; t = t.m_parent)
			{
				if ((object)t == this)
				{
					Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = (object)m_parent == null ? Vector3.one : m_parent.lossyScale;
				m_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			Engine.Sync(m_gameObject);
		}

		internal void SetParentRaw(Transform p)
		{
			if ((object)m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if ((object)p != null) p.m_children.Add(this);
		}

		// Puts another Transform (a subclass such as RectTransform) in this one's place on the object.
		internal void ReplaceWith(Transform replacement)
		{
			replacement.m_localPosition = m_localPosition;
			replacement.m_localRotation = m_localRotation;
			replacement.m_localScale = m_localScale;
			replacement.m_parent = m_parent;
			if ((object)m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = replacement;
			replacement.m_children = m_children;
			foreach (Transform child in m_children) child.m_parent = replacement;
			m_children = new List<Transform>();
			m_parent = null;
			m_gameObject.m_components[0] = replacement;
			Engine.Unregister(this);
			Engine.Register(replacement);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_parent != null) t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException in this stub, where
		/// Unity throws its own exception.
		/// </summary>
		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		// A child by name, or a descendant by a path such as "a/b"; inactive ones are found too.
		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null) return null;
				current = next;
			}
			return current;
		}

		[System.Obsolete("FindChild has been deprecated. Use Transform.Find instead.")]
		public Transform FindChild(string n)
		{
			return Find(n);
		}
	}
}
