// Stand-in for the Unity engine: GameObject, a named scene object holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps an object's components in a list with the Transform at index 0, registers the object
	/// and its new components with Engine, and answers activity and component lookups by walking
	/// the Transform parent and child links.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_prefabRoot;
		internal bool m_dontDestroy;
		string m_tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.m_gameObject = this;
			m_components.Add(t);
			Engine.Register(this);
			Engine.Register(t);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub keeps any int as the layer, unlike Unity, which only accepts layers 0 to 31
		/// and reports an error for other values.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_tag; }
			set { m_tag = value ?? "Untagged"; }
		}

		public bool activeSelf { get { return m_activeSelf; } }

		// Active itself and all its parents, and part of the scene (not a prefab, not destroyed).
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed) return false;
				Transform t = transform;
				while (true)
				{
					GameObject go = t.m_gameObject;
					if (!go.m_activeSelf) return false;
					if ((object)t.m_parent == null) return !go.m_prefabRoot;
					t = t.m_parent;
				}
			}
		}

		// Active itself and all its parents, whether in the scene or in a prefab.
		internal bool ActiveInTree
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf) return false;
				}
				return true;
			}
		}

		internal bool InScene
		{
			get { return !m_destroyed && !transform.root.gameObject.m_prefabRoot; }
		}

		[Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.Sync(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (c is T t) return t;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// By class name: the exact name first, then a base class of that name.
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (c.GetType().Name == type) return c;
			}
			foreach (Component c in m_components)
			{
				for (Type t = c.GetType().BaseType; t != null; t = t.BaseType)
				{
					if (t.Name == type) return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in m_components)
			{
				if (c is T t) found.Add(t);
			}
			return found.ToArray();
		}

		// Depth first through this object and its children, skipping inactive ones unless asked.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !ActiveInTree) return default(T);
			return FindInChildren<T>(this, includeInactive);
		}

		static T FindInChildren<T>(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.m_activeSelf) return default(T);
			T own = go.GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in go.transform.m_children)
			{
				T found = FindInChildren<T>(child.m_gameObject, includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || ActiveInTree) CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.m_activeSelf) return;
			foreach (Component c in go.m_components)
			{
				if (c is T t) found.Add(t);
			}
			foreach (Transform child in go.transform.m_children)
			{
				CollectInChildren(child.m_gameObject, includeInactive, found);
			}
		}

		// This object or the nearest parent with such a component.
		internal T GetComponentInParent<T>()
		{
			for (Transform t = transform; (object)t != null; t = t.m_parent)
			{
				T found = t.m_gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Outside scene building, an active object's new MonoBehaviour gets Awake and OnEnable at once.
		public Component AddComponent(Type componentType)
		{
			if (m_destroyed) throw new InvalidOperationException("AddComponent on destroyed GameObject '" + name + "'");
			if (componentType == typeof(Transform)) return null;
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type needed = require.m_Type0;
				if (needed != null && !needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			if (c is Transform replacement)
			{
				transform.ReplaceWith(replacement);
				return c;
			}
			m_components.Add(c);
			Engine.Register(c);
			if (c is MonoBehaviour mb) Engine.SyncBehaviour(mb);
			return c;
		}

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, true, options);
		}

		// An active scene object by name, or by a path such as "Parent/Child".
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.s_objects)
				{
					if ((object)go.transform.m_parent != null || go.name != rootName || !go.activeInHierarchy) continue;
					if (slash < 0) return go;
					Transform found = go.transform.Find(path.Substring(slash + 1));
					if ((object)found != null && found.m_gameObject.activeInHierarchy) return found.m_gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// for a tag not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.m_tag == tag && go.activeInHierarchy) found.Add(go);
			}
			return found.ToArray();
		}
	}
}
