// Stand-in for the Unity engine: ScriptableObject, a data asset made by CreateInstance or loaded from JSON.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("Instance of " + type + " couldn't be created because it is not a ScriptableObject type.");
				return null;
			}
			return (ScriptableObject)Serialization.CreateSerializable(type);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}
}
