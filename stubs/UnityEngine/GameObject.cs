// Stand-in for the Unity engine: GameObject, a named bag of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active = true;
		internal bool m_dontDestroyOnLoad;
		// A prefab lives in the asset cache: it gets no messages and is not found in the scene.
		internal bool m_isPrefab;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			m_isPrefab = prefab;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!prefab)
			{
				Engine.RegisterGameObject(this);
			}
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		/// <summary>
		/// In Unity, transform, AddComponent(Type) and GetComponent(Type) are public. Here they are
		/// internal, so scripts get only the generic forms and no transform.
		/// </summary>
		internal Transform transform
		{
			get { return m_transform; }
		}

		// Active in the scene: receives messages and is found by Find.
		internal bool IsActiveInScene
		{
			get { return m_active && !m_isPrefab && IsLiving; }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				throw new ArgumentException("AddComponent: " + type + " is not a component type");
			}
			if (type == typeof(Transform))
			{
				return m_transform;
			}
			Component component = Engine.CreateComponent(type);
			Attach(component);
			Engine.AddRequiredComponents(this, component);
			if (!m_isPrefab)
			{
				Engine.Awaken(component);
			}
			return component;
		}

		internal void Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
			if (!m_isPrefab)
			{
				Engine.RegisterComponent(component);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component component in m_components)
			{
				if (type.IsInstanceOfType(component) && !component.m_destroyed)
				{
					return component;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null, true);
		}

		public static GameObject Find(string name)
		{
			return Engine.FindGameObject(name);
		}
	}
}
