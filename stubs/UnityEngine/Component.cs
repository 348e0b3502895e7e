// Stand-in for the Unity engine: Component, Transform and Behaviour.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return (object)m_gameObject == null ? null : m_gameObject.m_transform; }
		}

		public AudioSource audio
		{
			get { return (object)m_gameObject == null ? null : m_gameObject.GetComponent<AudioSource>(); }
		}

		public Animation animation
		{
			get { return (object)m_gameObject == null ? null : m_gameObject.GetComponent<Animation>(); }
		}

		public void SendMessage(string methodName)
		{
			if ((object)m_gameObject != null)
			{
				Engine.SendMessage(m_gameObject, methodName, null, true);
			}
		}

		// Engine components (AudioSource, Animation) hook in here; scripts use messages.
		internal virtual void OnEngineAwake()
		{
		}
	}

	/// <summary>
	/// Transform only stores local position, rotation and scale; unlike Unity's, it has no parent
	/// or children.
	/// </summary>
	public class Transform : Component
	{
		[SerializeField]
		private Vector3 m_localPosition;
		[SerializeField]
		private Quaternion m_rotation = Quaternion.identity;
		[SerializeField]
		private Vector3 m_localScale = new Vector3(1.0f, 1.0f, 1.0f);

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion rotation
		{
			get { return m_rotation; }
			set { m_rotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
	}
}
