// Stand-in for the Unity engine: Event, the GUI event OnGUI is handling (null outside OnGUI).
namespace UnityEngine
{
	public sealed class Event
	{
		private static Event sm_current;

		private EventType m_type;
		private KeyCode m_keyCode;
		/// <summary>
		/// Unity exposes character, mousePosition, button and delta as public properties; here they
		/// are internal fields the scripts cannot read.
		/// </summary>
		internal char m_character;
		// Mouse position in screen pixels, origin top-left.
		internal Vector2 m_screenMousePosition;
		internal int m_button;
		internal float m_scrollDelta;

		internal Event(EventType type)
		{
			m_type = type;
		}

		public static Event current
		{
			get { return sm_current; }
			set { sm_current = value; }
		}

		public EventType type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public KeyCode keyCode
		{
			get { return m_keyCode; }
			set { m_keyCode = value; }
		}

		internal void Use()
		{
			m_type = EventType.Used;
		}

		internal Event Copy()
		{
			Event copy = new Event(m_type);
			copy.m_keyCode = m_keyCode;
			copy.m_character = m_character;
			copy.m_screenMousePosition = m_screenMousePosition;
			copy.m_button = m_button;
			copy.m_scrollDelta = m_scrollDelta;
			return copy;
		}

		public override string ToString()
		{
			return "Event:" + m_type + (m_type == EventType.KeyDown ? " " + m_keyCode + " '" + m_character + "'" : string.Empty);
		}
	}
}
