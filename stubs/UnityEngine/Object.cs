// Stand-in for the Unity engine: Object, the base of everything the engine owns (null when destroyed).
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public string name
		{
			get
			{
				Component component = this as Component;
				if (component != null && (object)component.m_gameObject != null) return component.m_gameObject.name;
				return m_name;
			}
			set
			{
				Component component = this as Component;
				if (component != null && (object)component.m_gameObject != null) component.m_gameObject.name = value;
				else m_name = value;
			}
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.m_destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		// A destroyed object equals null, as in Unity; two live objects are equal only if they are the same.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null;
			bool yNull = (object)y == null;
			if (xNull && yNull) return true;
			if (yNull) return x.m_destroyed;
			if (xNull) return y.m_destroyed;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null) return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// A copy of a plain asset (material, clip...); GameObjects and components are copied by Engine.
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_destroyed = false;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		// Queued: the object goes at the end of the current frame (or of the next one, outside a frame).
		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component component) go = component.m_gameObject;
			if ((object)go == null) return;
			go.transform.root.gameObject.m_dontDestroy = true;
		}

		// The first such object on an active scene object, in creation order.
		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.s_objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}
	}
}
