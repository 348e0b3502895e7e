// Stand-in for the Unity engine: the runtime. It keeps the scene's objects, calls the MonoBehaviour messages found by
// reflection, runs coroutines, animations and the GUI events, destroys objects and loads scenes at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		/// <summary>
		/// Reset reseeds Random with this fixed value, so every run draws the same numbers; Unity
		/// seeds differently on each start.
		/// </summary>
		internal const int RandomSeed = 20130101;

		private sealed class PendingLoad
		{
			internal string m_name;
			internal bool m_additive;
			internal AsyncOperation m_operation;
		}

		private const BindingFlags MessageFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly List<GameObject> sm_gameObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> sm_behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> sm_pendingStart = new List<MonoBehaviour>();
		private static readonly List<Object> sm_pendingDestroy = new List<Object>();
		private static readonly List<PendingLoad> sm_pendingLoads = new List<PendingLoad>();
		private static readonly List<Coroutine> sm_coroutines = new List<Coroutine>();
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> sm_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		private static readonly HashSet<string> sm_loggedOnce = new HashSet<string>();
		internal static readonly List<Exception> sm_exceptions = new List<Exception>();
		private static int sm_serial;
		private static bool sm_quitRequested;
		internal static bool sm_hasQuit;

		// ---------------------------------------------------------------- output

		internal static void WriteLine(string line)
		{
			Console.Out.WriteLine(line);
		}

		// Data problems the engine finds while reading JSON go to standard error.
		internal static void Warn(string message)
		{
			Console.Error.WriteLine("[engine] " + message);
		}

		internal static void WarnOnce(string message)
		{
			if (sm_loggedOnce.Add(message))
			{
				Debug.LogWarning(message, null);
			}
		}

		internal static void LogException(Exception exception)
		{
			sm_exceptions.Add(exception);
			Debug.LogException(exception);
		}

		internal static int NextInstanceId()
		{
			return Object.NewInstanceId();
		}

		// ---------------------------------------------------------------- objects

		internal static void RegisterGameObject(GameObject go)
		{
			sm_gameObjects.Add(go);
		}

		internal static void RegisterComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour != null)
			{
				behaviour.m_serial = ++sm_serial;
				sm_behaviours.Add(behaviour);
			}
		}

		internal static Component CreateComponent(Type type)
		{
			return (Component)Serialization.CreateSerializable(type);
		}

		// Adds the components a [RequireComponent] asks for and the object lacks.
		internal static void AddRequiredComponents(GameObject go, Component component, bool awaken)
		{
			foreach (RequireComponent attribute in component.GetType().GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type required = attribute.m_Type0;
				if (required == null || (object)go.GetComponent(required) != null)
				{
					continue;
				}
				if (awaken)
				{
					go.AddComponent(required);
				}
				else
				{
					Component added = CreateComponent(required);
					go.Attach(added);
					AddRequiredComponents(go, added, false);
				}
			}
		}

		internal static void AddRequiredComponents(GameObject go, Component component)
		{
			AddRequiredComponents(go, component, true);
		}

		// Awake and OnEnable of a component of an active scene object; Start comes before its first Update.
		internal static void Awaken(Component component)
		{
			GameObject go = component.m_gameObject;
			if ((object)go == null || go.m_isPrefab || !go.m_active || component.m_destroyed || go.m_destroyed)
			{
				return;
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour == null)
			{
				component.OnEngineAwake();
				return;
			}
			if (behaviour.m_awoken)
			{
				return;
			}
			behaviour.m_awoken = true;
			Invoke(behaviour, "Awake");
			if (behaviour.m_destroyed)
			{
				return;
			}
			Invoke(behaviour, "OnEnable");
			sm_pendingStart.Add(behaviour);
		}

		internal static void Destroy(Object obj)
		{
			if (obj.m_destroyPending || obj.m_destroyed)
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
				return;
			}
			obj.m_destroyPending = true;
			sm_pendingDestroy.Add(obj);
		}

		internal static void ProcessDestroys()
		{
			int guard = 0;
			while (sm_pendingDestroy.Count > 0 && guard++ < 1000)
			{
				Object[] batch = sm_pendingDestroy.ToArray();
				sm_pendingDestroy.Clear();
				foreach (Object obj in batch)
				{
					DestroyNow(obj);
				}
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				go.m_destroyPending = true;
				foreach (Component component in go.m_components.ToArray())
				{
					component.m_destroyPending = true;
				}
				foreach (Component component in go.m_components.ToArray())
				{
					DestroyComponent(component, false);
				}
				go.m_components.Clear();
				go.m_destroyed = true;
				sm_gameObjects.Remove(go);
				return;
			}
			Component single = obj as Component;
			if ((object)single != null)
			{
				DestroyComponent(single, true);
				return;
			}
			obj.m_destroyed = true;
		}

		private static void DestroyComponent(Component component, bool detach)
		{
			if (component.m_destroyed)
			{
				return;
			}
			component.m_destroyPending = true;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if ((object)behaviour != null && behaviour.m_awoken)
			{
				GameObject go = behaviour.m_gameObject;
				if ((object)go != null && go.m_active)
				{
					Invoke(behaviour, "OnDisable");
				}
				Invoke(behaviour, "OnDestroy");
			}
			component.m_destroyed = true;
			if ((object)behaviour != null)
			{
				sm_behaviours.Remove(behaviour);
				sm_pendingStart.Remove(behaviour);
				StopAllCoroutines(behaviour);
			}
			if (detach && (object)component.m_gameObject != null)
			{
				component.m_gameObject.m_components.Remove(component);
			}
		}

		internal static GameObject FindGameObject(string name)
		{
			foreach (GameObject go in sm_gameObjects)
			{
				if (go.IsActiveInScene && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		internal static Object FindObjectOfType(Type type)
		{
			if (type == null)
			{
				return null;
			}
			foreach (GameObject go in sm_gameObjects)
			{
				if (!go.IsActiveInScene)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					return go;
				}
				foreach (Component component in go.m_components)
				{
					if (component.IsLiving && type.IsInstanceOfType(component))
					{
						return component;
					}
				}
			}
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				foreach (Object asset in Resources.CachedAssets)
				{
					if (asset.IsLiving && type.IsInstanceOfType(asset))
					{
						return asset;
					}
				}
			}
			return null;
		}

		internal static IEnumerable<object> ReachabilityRoots()
		{
			List<object> roots = new List<object>();
			foreach (GameObject go in sm_gameObjects)
			{
				if (go.IsAlive)
				{
					roots.Add(go);
				}
			}
			foreach (Coroutine coroutine in sm_coroutines)
			{
				roots.Add(coroutine);
			}
			return roots;
		}

		// ---------------------------------------------------------------- messages

		private static MethodInfo FindMethod(Type type, string name, Type[] parameters)
		{
			string signature = name + "(";
			foreach (Type parameter in parameters)
			{
				signature += parameter.FullName + ",";
			}
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, signature + ")");
			MethodInfo method;
			if (sm_methods.TryGetValue(key, out method))
			{
				return method;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				method = t.GetMethod(name, MessageFlags, null, parameters, null);
				if (method != null)
				{
					break;
				}
			}
			sm_methods[key] = method;
			return method;
		}

		internal static bool HasMessage(MonoBehaviour behaviour, string name)
		{
			return FindMethod(behaviour.GetType(), name, Type.EmptyTypes) != null;
		}

		// Calls a message (any access, virtual dispatch) and logs what it throws, as Unity does.
		internal static bool Invoke(MonoBehaviour behaviour, string name, params object[] args)
		{
			Type[] parameters = new Type[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				parameters[i] = args[i] == null ? typeof(object) : args[i].GetType();
			}
			MethodInfo method = FindMethod(behaviour.GetType(), name, parameters);
			if (method == null)
			{
				return false;
			}
			Call(behaviour, method, args);
			return true;
		}

		private static void Call(MonoBehaviour behaviour, MethodInfo method, object[] args)
		{
			try
			{
				object result = method.Invoke(behaviour, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && behaviour.IsAlive)
				{
					StartCoroutine(behaviour, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool requireReceiver)
		{
			bool received = false;
			foreach (Component component in go.m_components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour == null || behaviour.m_destroyed)
				{
					continue;
				}
				MethodInfo method = value == null ? null : FindMethod(behaviour.GetType(), methodName, new[] { value.GetType() });
				object[] args = value == null ? new object[0] : new[] { value };
				if (method == null)
				{
					method = FindMethod(behaviour.GetType(), methodName, Type.EmptyTypes);
					args = new object[0];
				}
				if (method != null)
				{
					received = true;
					Call(behaviour, method, args);
				}
			}
			if (!received && requireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal static void SendAnimationEvent(GameObject go, AnimationEvent evt)
		{
			bool received = false;
			foreach (Component component in go.m_components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if ((object)behaviour == null || behaviour.m_destroyed)
				{
					continue;
				}
				object[][] candidates =
				{
					new object[0],
					new object[] { evt.m_stringParameter },
					new object[] { evt.m_floatParameter },
					new object[] { evt.m_intParameter }
				};
				foreach (object[] args in candidates)
				{
					Type[] parameters = new Type[args.Length];
					for (int i = 0; i < args.Length; i++)
					{
						parameters[i] = args[i].GetType();
					}
					MethodInfo method = FindMethod(behaviour.GetType(), evt.m_functionName, parameters);
					if (method != null)
					{
						received = true;
						Call(behaviour, method, args);
						break;
					}
				}
			}
			if (!received)
			{
				Debug.LogError("AnimationEvent '" + evt.m_functionName + "' on animation '" + go.name + "' has no receiver! Are you missing a component?");
			}
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			Coroutine coroutine = new Coroutine();
			coroutine.m_owner = owner;
			coroutine.m_routine = routine;
			GameObject go = owner.m_gameObject;
			if ((object)go == null || !go.m_active || owner.m_destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				coroutine.m_done = true;
				return coroutine;
			}
			sm_coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in sm_coroutines.ToArray())
			{
				if (ReferenceEquals(coroutine.m_owner, owner))
				{
					coroutine.m_done = true;
					sm_coroutines.Remove(coroutine);
				}
			}
		}

		private static void Step(Coroutine coroutine)
		{
			bool more;
			try
			{
				more = coroutine.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (coroutine.m_done)
			{
				return;
			}
			if (!more)
			{
				coroutine.m_done = true;
				sm_coroutines.Remove(coroutine);
				return;
			}
			object current = coroutine.m_routine.Current;
			coroutine.m_waitFor = current;
			coroutine.m_yieldFrame = Time.frameCount;
			WaitForSeconds wait = current as WaitForSeconds;
			if (wait != null)
			{
				coroutine.m_waitUntil = Time.time + wait.m_Seconds;
			}
		}

		private static bool IsReady(Coroutine coroutine)
		{
			if (coroutine.m_yieldFrame >= Time.frameCount)
			{
				return false;
			}
			object wait = coroutine.m_waitFor;
			if (wait is WaitForSeconds)
			{
				return Time.time >= coroutine.m_waitUntil;
			}
			AsyncOperation operation = wait as AsyncOperation;
			if (operation != null)
			{
				return operation.m_isDone;
			}
			Coroutine inner = wait as Coroutine;
			if (inner != null)
			{
				return inner.m_done;
			}
			// Any other yielded value, WaitForEndOfFrame included, resumes on the next frame here;
			// Unity resumes WaitForEndOfFrame at the end of the same frame.
			return true;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine coroutine in sm_coroutines.ToArray())
			{
				if (coroutine.m_done)
				{
					continue;
				}
				MonoBehaviour owner = coroutine.m_owner;
				if (owner.m_destroyed || (object)owner.m_gameObject == null || !owner.m_gameObject.m_active)
				{
					coroutine.m_done = true;
					sm_coroutines.Remove(coroutine);
					continue;
				}
				if (IsReady(coroutine))
				{
					Step(coroutine);
				}
			}
		}

		// ---------------------------------------------------------------- scenes and quitting

		internal static string ScenePath(string name)
		{
			// Scenes here are JSON files under Assets/Scenes rather than Unity's built scenes; a
			// missing file gets the same error that Unity gives for a scene left out of the build
			// settings.
			return Path.Combine(Application.dataPath, "Scenes", name + ".json");
		}

		internal static bool QueueLoad(string name, bool additive, AsyncOperation operation)
		{
			if (string.IsNullOrEmpty(name) || !File.Exists(ScenePath(name)))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			PendingLoad load = new PendingLoad();
			load.m_name = name;
			load.m_additive = additive;
			load.m_operation = operation;
			sm_pendingLoads.Add(load);
			return true;
		}

		private static void ProcessLoads()
		{
			// Loads asked for while these load (from Awake) wait for the next frame.
			PendingLoad[] batch = sm_pendingLoads.ToArray();
			sm_pendingLoads.Clear();
			foreach (PendingLoad load in batch)
			{
				LoadScene(load.m_name, load.m_additive);
				if (load.m_operation != null)
				{
					load.m_operation.m_isDone = true;
				}
			}
		}

		// Loads a scene now: a single load destroys what is not DontDestroyOnLoad first.
		internal static void LoadScene(string name, bool additive)
		{
			string path = ScenePath(name);
			if (string.IsNullOrEmpty(name) || !File.Exists(path))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in sm_gameObjects.ToArray())
				{
					if (!go.m_dontDestroyOnLoad && !go.m_destroyed)
					{
						Destroy(go);
					}
				}
				ProcessDestroys();
			}
			WriteLine("scene " + name);
			List<GameObject> created = new List<GameObject>();
			using (System.Text.Json.JsonDocument doc = Serialization.ParseFile(path))
			{
				if (doc != null)
				{
					System.Text.Json.JsonElement root = doc.RootElement;
					if (root.ValueKind == System.Text.Json.JsonValueKind.Array)
					{
						foreach (System.Text.Json.JsonElement entry in root.EnumerateArray())
						{
							if (entry.ValueKind == System.Text.Json.JsonValueKind.Object)
							{
								created.Add(Serialization.CreateGameObject(entry, false, path, null));
							}
						}
					}
					else
					{
						Debug.LogError(path + ": a scene is a JSON array of GameObjects.");
					}
				}
			}
			if (!additive)
			{
				Application.sm_loadedLevelName = name;
			}
			foreach (GameObject go in created)
			{
				foreach (Component component in go.m_components.ToArray())
				{
					Awaken(component);
				}
			}
		}

		internal static void RequestQuit()
		{
			sm_quitRequested = true;
		}

		private static void ProcessQuit()
		{
			if (!sm_quitRequested || sm_hasQuit)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in LiveBehaviours(false))
			{
				Invoke(behaviour, "OnApplicationQuit");
			}
			DestroyEverything();
			sm_hasQuit = true;
		}

		private static void DestroyEverything()
		{
			for (int pass = 0; pass < 10 && sm_gameObjects.Count > 0; pass++)
			{
				foreach (GameObject go in sm_gameObjects.ToArray())
				{
					Destroy(go);
				}
				ProcessDestroys();
			}
			foreach (GameObject go in sm_gameObjects.ToArray())
			{
				go.m_destroyed = true;
				foreach (Component component in go.m_components)
				{
					component.m_destroyed = true;
				}
			}
			sm_gameObjects.Clear();
			sm_behaviours.Clear();
			sm_pendingStart.Clear();
			sm_pendingDestroy.Clear();
			sm_coroutines.Clear();
		}

		// ---------------------------------------------------------------- the frame

		private static List<MonoBehaviour> LiveBehaviours(bool startedOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in sm_behaviours)
			{
				GameObject go = behaviour.m_gameObject;
				if (behaviour.m_destroyed || !behaviour.m_awoken || (object)go == null || !go.m_active || go.m_destroyed)
				{
					continue;
				}
				if (startedOnly && !behaviour.m_started)
				{
					continue;
				}
				list.Add(behaviour);
			}
			return list;
		}

		private static void RunStarts()
		{
			int guard = 0;
			while (sm_pendingStart.Count > 0 && guard++ < 100)
			{
				MonoBehaviour[] batch = sm_pendingStart.ToArray();
				sm_pendingStart.Clear();
				foreach (MonoBehaviour behaviour in batch)
				{
					if (behaviour.m_started || behaviour.m_destroyed || (object)behaviour.m_gameObject == null || !behaviour.m_gameObject.m_active)
					{
						continue;
					}
					behaviour.m_started = true;
					Invoke(behaviour, "Start");
				}
			}
		}

		private static void RunUpdates()
		{
			foreach (MonoBehaviour behaviour in LiveBehaviours(true))
			{
				if (!behaviour.m_destroyed)
				{
					Invoke(behaviour, "Update");
				}
			}
		}

		private static void RunEngineComponents()
		{
			foreach (GameObject go in sm_gameObjects.ToArray())
			{
				if (!go.m_active || go.m_destroyed)
				{
					continue;
				}
				foreach (Component component in go.m_components.ToArray())
				{
					if (component.m_destroyed)
					{
						continue;
					}
					Animation animation = component as Animation;
					if ((object)animation != null)
					{
						animation.Advance(Time.deltaTime);
						continue;
					}
					AudioSource source = component as AudioSource;
					if ((object)source != null)
					{
						source.Advance(Time.FrameDuration);
					}
				}
			}
		}

		internal static void SendApplicationFocus(bool focus)
		{
			foreach (MonoBehaviour behaviour in LiveBehaviours(false))
			{
				if (!behaviour.m_destroyed)
				{
					Invoke(behaviour, "OnApplicationFocus", focus);
				}
			}
			foreach (MonoBehaviour behaviour in LiveBehaviours(false))
			{
				if (!behaviour.m_destroyed)
				{
					Invoke(behaviour, "OnApplicationPause", !focus);
				}
			}
		}

		// OnGUI once per event, ordered by GUI.depth: lower depth is drawn last (on top) and gets input first.
		private static void RunGUI(List<Event> inputEvents)
		{
			GuiSystem.BeginFrame();
			foreach (Event evt in inputEvents)
			{
				DispatchGUI(new Event(EventType.Layout));
				DispatchGUI(evt);
			}
			DispatchGUI(new Event(EventType.Layout));
			DispatchGUI(new Event(EventType.Repaint));
			GuiSystem.EndFrame();
		}

		private static void DispatchGUI(Event evt)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in LiveBehaviours(true))
			{
				if (HasMessage(behaviour, "OnGUI"))
				{
					list.Add(behaviour);
				}
			}
			// Drawing order: higher depth first; equal depths in creation order.
			List<KeyValuePair<int, MonoBehaviour>> indexed = new List<KeyValuePair<int, MonoBehaviour>>();
			for (int i = 0; i < list.Count; i++)
			{
				indexed.Add(new KeyValuePair<int, MonoBehaviour>(i, list[i]));
			}
			indexed.Sort((a, b) =>
			{
				int byDepth = b.Value.m_guiDepth.CompareTo(a.Value.m_guiDepth);
				return byDepth != 0 ? byDepth : a.Key.CompareTo(b.Key);
			});
			bool isInput = evt.type != EventType.Layout && evt.type != EventType.Repaint;
			if (isInput)
			{
				indexed.Reverse();
			}
			foreach (KeyValuePair<int, MonoBehaviour> pair in indexed)
			{
				MonoBehaviour behaviour = pair.Value;
				if (behaviour.m_destroyed || (object)behaviour.m_gameObject == null || !behaviour.m_gameObject.m_active)
				{
					continue;
				}
				Event.current = evt;
				GuiSystem.BeginOnGUI(behaviour);
				try
				{
					Invoke(behaviour, "OnGUI");
				}
				finally
				{
					GuiSystem.EndOnGUI(behaviour);
					Event.current = null;
				}
				if (evt.type == EventType.Used)
				{
					break;
				}
			}
		}

		// One frame: time, input, Start, Update, coroutines, animation and audio, destroys, Start of new objects,
		// OnGUI per event, then the end of the frame: destroys, scene loads, quitting.
		internal static void Frame(List<Event> inputEvents, bool? focus)
		{
			// Unlike Unity, a frame calls no FixedUpdate and no LateUpdate.
			if (sm_hasQuit)
			{
				return;
			}
			Time.Advance();
			if (focus.HasValue)
			{
				SendApplicationFocus(focus.Value);
			}
			RunStarts();
			RunUpdates();
			RunCoroutines();
			RunEngineComponents();
			ProcessDestroys();
			RunStarts();
			RunGUI(inputEvents);
			ProcessDestroys();
			ProcessLoads();
			ProcessQuit();
			Input.ClearFrame();
		}

		internal static void Reset()
		{
			DestroyEverything();
			sm_pendingLoads.Clear();
			sm_quitRequested = false;
			sm_hasQuit = false;
			sm_loggedOnce.Clear();
			sm_exceptions.Clear();
			sm_serial = 0;
			Resources.Reset();
			GuiSystem.Reset();
			Input.Reset();
			Time.Reset();
			Screen.Reset();
			Application.sm_loadedLevelName = string.Empty;
			Application.sm_openedUrls.Clear();
			Random.Reseed(RandomSeed);
		}
	}
}
