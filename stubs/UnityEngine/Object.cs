// Stand-in for the Unity engine: Object, the base of everything the engine owns.
// A destroyed object compares equal to null, as in Unity.
using System;

namespace UnityEngine
{
	public class Object
	{
		private static int sm_nextInstanceId = 1;

		internal int m_instanceId;
		internal bool m_destroyed;
		internal bool m_destroyPending;
		private string m_name = string.Empty;

		public Object()
		{
			m_instanceId = sm_nextInstanceId++;
		}

		public string name
		{
			get
			{
				Component component = this as Component;
				if (component != null && (object)component.m_gameObject != null)
				{
					return component.m_gameObject.name;
				}
				return m_name;
			}
			set
			{
				Component component = this as Component;
				if (component != null && (object)component.m_gameObject != null)
				{
					component.m_gameObject.name = value;
					return;
				}
				m_name = value ?? string.Empty;
			}
		}

		internal bool IsAlive
		{
			get { return !m_destroyed; }
		}

		// True when the object is alive and not marked for destruction at the end of the frame.
		internal bool IsLiving
		{
			get { return !m_destroyed && !m_destroyPending; }
		}

		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed)
			{
				return;
			}
			Engine.Destroy(obj);
		}

		public static Object Instantiate(Object original)
		{
			if ((object)original == null || original.m_destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			return Serialization.Instantiate(original);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if ((object)target == null)
			{
				return;
			}
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
			{
				go = ((Component)target).m_gameObject;
			}
			// This stub marks any GameObject and logs nothing. Unity keeps only root GameObjects
			// this way and warns when given a child or a component on one.
			if ((object)go != null)
			{
				go.m_dontDestroyOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.FindObjectOfType(type);
		}

		// Copies an object that is neither a GameObject, a Component nor a ScriptableObject.
		internal virtual Object CloneObject()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_instanceId = sm_nextInstanceId++;
			copy.m_destroyed = false;
			copy.m_destroyPending = false;
			return copy;
		}

		internal static int NewInstanceId()
		{
			return sm_nextInstanceId++;
		}

		private static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = (object)lhs == null;
			bool rhsNull = (object)rhs == null;
			if (lhsNull && rhsNull)
			{
				return true;
			}
			if (rhsNull)
			{
				return !lhs.IsAlive;
			}
			if (lhsNull)
			{
				return !rhs.IsAlive;
			}
			return ReferenceEquals(lhs, rhs);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !CompareBaseObjects(exists, null);
		}

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			if (obj == null && other != null && !(other is Object))
			{
				return false;
			}
			return CompareBaseObjects(this, obj);
		}

		public override int GetHashCode()
		{
			return m_instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}
