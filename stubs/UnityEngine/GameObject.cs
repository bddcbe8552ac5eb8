// Stand-in for UnityEngine.GameObject: an object in the scene holding a Transform and components,
// with active state (activeSelf / activeInHierarchy), tags, layers, and component lookup by type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAssetRoot;
		internal bool m_DontDestroyOnLoad;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_Name = name;
			EngineCore.RegisterGameObject(this);
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			if (components == null)
				return;
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any tag name is stored here, while Unity throws for a tag that is not defined.
			set { m_Tag = value ?? "Untagged"; }
		}

		/// <summary>
		/// Any int is stored in this stub, unlike Unity, which accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool CompareTag(string tag)
		{
			// This stub only compares strings, while Unity also logs an error when the tag is not
			// defined.
			return m_Tag == tag;
		}

		// ---- active state --------------------------------------------------------------------------

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				}
				return true;
			}
		}

		// Old API: reads whether the object is active in the hierarchy, writes like SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			EngineCore.RefreshHierarchy(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in EngineCore.Subtree(m_Transform))
				t.m_GameObject.m_ActiveSelf = state;
			EngineCore.RefreshHierarchy(this);
		}

		// The object is a host-registered prefab (or part of one): kept out of the frame loop.
		internal bool IsAsset
		{
			get { return m_Transform.root.m_GameObject.m_IsAssetRoot; }
		}

		// ---- components ----------------------------------------------------------------------------

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return EngineCore.AddComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (Transform t in EngineCore.Subtree(m_Transform, includeInactive))
			{
				T c = t.m_GameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T)
					result.Add((T)(object)c);
			}
			return result.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			foreach (Transform t in EngineCore.Subtree(m_Transform, includeInactive))
				result.AddRange(t.m_GameObject.GetComponents<T>());
			return result.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy)
					continue;
				T c = t.m_GameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		// Old shortcut properties.
		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		// ---- messages ------------------------------------------------------------------------------

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineCore.SendMessage(this, methodName, value, options, false);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			EngineCore.SendMessage(this, methodName, parameter, options, true);
		}

		// ---- find ----------------------------------------------------------------------------------

		public static GameObject Find(string name)
		{
			return EngineCore.FindGameObject(name);
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// A tag that is not defined gives null here, and an empty array below, unlike Unity, which
		/// throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineCore.SceneGameObjects())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in EngineCore.SceneGameObjects())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
					result.Add(go);
			}
			return result.ToArray();
		}
	}
}
