// Stand-in for the Unity engine: Resources. Load(path) reads <dataPath>/Resources/<path>.<ext>:
//   .json  a ScriptableObject or another asset ("type"), or a prefab ("components")
//   .png/.jpg  Texture2D (size from the file header)   .xml/.txt  TextAsset   .ttf/.otf  Font   .wav  AudioClip
// The same path gives the same object until UnloadAsset or UnloadUnusedAssets lets it go.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public sealed class Resources
	{
		private static readonly string[] sm_extensions = { ".json", ".png", ".jpg", ".jpeg", ".xml", ".txt", ".bytes", ".ttf", ".otf", ".wav", ".ogg", ".mp3" };
		private static readonly Dictionary<string, Object> sm_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		private Resources()
		{
		}

		public static Object Load(string path)
		{
			if (path == null)
			{
				return null;
			}
			string key = path.Replace('\\', '/').Trim('/');
			Object cached;
			if (sm_cache.TryGetValue(key, out cached))
			{
				if (cached != null)
				{
					return cached;
				}
				sm_cache.Remove(key);
			}
			string file = FindFile(key);
			if (file == null)
			{
				return null;
			}
			// Placed in the cache before its data is read so that assets referring to each other resolve to one object.
			return LoadFile(key, file);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if ((object)assetToUnload == null)
			{
				return;
			}
			if (assetToUnload is GameObject || assetToUnload is Component)
			{
				Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components or AssetBundles");
				return;
			}
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(sm_cache))
			{
				if (ReferenceEquals(pair.Value, assetToUnload))
				{
					sm_cache.Remove(pair.Key);
				}
			}
		}

		// Lets go of every cached asset that no live object, running coroutine or static field still reaches.
		public static AsyncOperation UnloadUnusedAssets()
		{
			HashSet<object> reached = AssetReachability.Walk();
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(sm_cache))
			{
				if (!reached.Contains(pair.Value))
				{
					sm_cache.Remove(pair.Key);
				}
			}
			// The operation is returned already done. In Unity the unloading runs asynchronously,
			// so isDone turns true only later.
			AsyncOperation operation = new AsyncOperation();
			operation.m_isDone = true;
			return operation;
		}

		internal static void Reset()
		{
			sm_cache.Clear();
		}

		internal static IEnumerable<Object> CachedAssets
		{
			get { return new List<Object>(sm_cache.Values); }
		}

		// Resources paths are not case-sensitive in Unity: an exact match first, then one ignoring case.
		private static string FindFile(string key)
		{
			// Only the Resources folder directly under dataPath is searched. Unity treats every
			// folder named Resources in the project as one.
			string basePath = Path.Combine(Application.dataPath, "Resources", key);
			foreach (string ext in sm_extensions)
			{
				string candidate = basePath + ext;
				if (File.Exists(candidate))
				{
					return candidate;
				}
			}
			string directory = Path.Combine(Application.dataPath, "Resources");
			string[] parts = key.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				directory = FindEntry(Directory.Exists(directory) ? Directory.GetDirectories(directory) : new string[0], parts[i]);
				if (directory == null)
				{
					return null;
				}
			}
			string[] files = Directory.GetFiles(directory);
			foreach (string ext in sm_extensions)
			{
				string found = FindEntry(files, parts[parts.Length - 1] + ext);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static string FindEntry(string[] entries, string name)
		{
			foreach (string entry in entries)
			{
				if (string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase))
				{
					return entry;
				}
			}
			return null;
		}

		private static Object LoadFile(string key, string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string assetName = Path.GetFileNameWithoutExtension(file);
			Object asset;
			switch (ext)
			{
				case ".json":
					return Serialization.LoadJsonAsset(key, file, assetName, sm_cache);
				case ".png":
				case ".jpg":
				case ".jpeg":
				{
					Texture2D texture = new Texture2D(0, 0);
					if (!texture.LoadImage(File.ReadAllBytes(file)))
					{
						Debug.LogError("Resources.Load: " + file + " is not a PNG or JPG image.");
					}
					asset = texture;
					break;
				}
				case ".xml":
				case ".txt":
				case ".bytes":
				{
					TextAsset text = new TextAsset();
					text.m_text = File.ReadAllText(file, Encoding.UTF8);
					asset = text;
					break;
				}
				case ".ttf":
				case ".otf":
					// The font file is never read, so this Font carries none of the file's data,
					// unlike a font Unity imports.
					asset = new Font();
					break;
				default:
				{
					AudioClip clip = new AudioClip();
					// Only a WAV header gives a length here. An OGG or MP3 clip has length 0,
					// where Unity reports the clip's real length.
					clip.m_length = ext == ".wav" ? AudioClip.ReadWavLength(File.ReadAllBytes(file)) : 0.0f;
					asset = clip;
					break;
				}
			}
			asset.name = assetName;
			sm_cache[key] = asset;
			return asset;
		}
	}

	// What UnloadUnusedAssets keeps: every object reached from the scene, the running coroutines and static fields.
	internal static class AssetReachability
	{
		private const BindingFlags StaticFields = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static HashSet<object> Walk()
		{
			HashSet<object> seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
			Stack<object> pending = new Stack<object>();
			HashSet<Type> staticTypes = new HashSet<Type>();
			foreach (object root in Engine.ReachabilityRoots())
			{
				Push(root, seen, pending);
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!Serialization.IsProjectAssembly(assembly))
				{
					continue;
				}
				foreach (Type declared in Serialization.TypesOf(assembly))
				{
					// Closed generic bases (Singleton<T>) keep their statics apart from the open definition.
					for (Type type = declared; type != null && type != typeof(object); type = type.BaseType)
					{
						if (!type.ContainsGenericParameters && staticTypes.Add(type))
						{
							PushStatics(type, seen, pending);
						}
					}
				}
			}
			while (pending.Count > 0)
			{
				Visit(pending.Pop(), seen, pending);
			}
			return seen;
		}

		private static void PushStatics(Type type, HashSet<object> seen, Stack<object> pending)
		{
			FieldInfo[] fields;
			try
			{
				fields = type.GetFields(StaticFields);
			}
			catch (Exception)
			{
				return;
			}
			foreach (FieldInfo field in fields)
			{
				if (field.IsLiteral)
				{
					continue;
				}
				try
				{
					Push(field.GetValue(null), seen, pending);
				}
				catch (Exception)
				{
				}
			}
		}

		private static void Visit(object current, HashSet<object> seen, Stack<object> pending)
		{
			if (current is Type || current is Assembly || current is MemberInfo)
			{
				return;
			}
			Delegate del = current as Delegate;
			if (del != null)
			{
				foreach (Delegate single in del.GetInvocationList())
				{
					Push(single.Target, seen, pending);
				}
				return;
			}
			Type type = current.GetType();
			IEnumerable enumerable = current as IEnumerable;
			if (enumerable != null && (type.IsArray || type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic"))
			{
				if (type.IsArray && (type.GetElementType().IsPrimitive || type.GetElementType().IsEnum))
				{
					return;
				}
				try
				{
					foreach (object item in enumerable)
					{
						if (item is DictionaryEntry)
						{
							Push(((DictionaryEntry)item).Key, seen, pending);
							Push(((DictionaryEntry)item).Value, seen, pending);
						}
						else if (item != null && item.GetType().IsGenericType && item.GetType().GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
						{
							Push(item.GetType().GetProperty("Key").GetValue(item), seen, pending);
							Push(item.GetType().GetProperty("Value").GetValue(item), seen, pending);
						}
						else
						{
							Push(item, seen, pending);
						}
					}
				}
				catch (Exception)
				{
				}
				return;
			}
			if (type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal))
			{
				return;
			}
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(InstanceFields))
				{
					Type ft = field.FieldType;
					if (ft.IsPrimitive || ft.IsEnum || ft.IsPointer || ft == typeof(string))
					{
						continue;
					}
					try
					{
						Push(field.GetValue(current), seen, pending);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private static void Push(object value, HashSet<object> seen, Stack<object> pending)
		{
			if (value == null)
			{
				return;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsPointer)
			{
				return;
			}
			Object unityObject = value as Object;
			if ((object)unityObject != null && unityObject.m_destroyed)
			{
				return;
			}
			if (seen.Add(value))
			{
				pending.Push(value);
			}
		}
	}
}
