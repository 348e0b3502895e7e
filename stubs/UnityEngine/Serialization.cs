// Stand-in for the Unity engine: Unity serialization.
// * Serialized fields: public or [SerializeField], not static/const/readonly/[NonSerialized], of a serializable type.
// * Defaults: a serialized field of a [Serializable] class type is never null, strings are "", arrays and lists empty.
//   Objects are made with their constructor (field initialisers keep their values), or without one when the class
//   has no parameterless constructor.
// * JSON data (scenes, prefabs, assets) is applied on top of the defaults; Instantiate deep-copies serialized data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	internal sealed class LoadContext
	{
		// The components of the GameObject being read, in the order of its "components" list ("#N").
		internal List<Component> m_components;
		internal string m_source;
	}

	internal static class Serialization
	{
		// Unity stops serializing nested plain classes beyond this depth.
		private const int MaxDepth = 7;

		private static readonly Dictionary<Type, FieldInfo[]> sm_fields = new Dictionary<Type, FieldInfo[]>();
		private static readonly Dictionary<Type, bool> sm_serializable = new Dictionary<Type, bool>();
		private static readonly Dictionary<string, Type> sm_types = new Dictionary<string, Type>(StringComparer.Ordinal);
		private static bool sm_assembliesLoaded;

		internal static readonly JsonDocumentOptions JsonOptions = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		// ---------------------------------------------------------------- fields and types

		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (sm_fields.TryGetValue(type, out fields))
			{
				return fields;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerializedField(field))
					{
						list.Add(field);
					}
				}
			}
			fields = list.ToArray();
			sm_fields[type] = fields;
			return fields;
		}

		private static bool IsSerializedField(FieldInfo field)
		{
#pragma warning disable SYSLIB0050
			bool notSerialized = field.IsNotSerialized;
#pragma warning restore SYSLIB0050
			if (field.IsStatic || field.IsLiteral || field.IsInitOnly || notSerialized)
			{
				return false;
			}
			// A private field counts only when it has [SerializeField]. A [SerializeReference]
			// field is skipped here unless it is public and of a type this stub accepts. Unity
			// serializes such fields by reference, interface and abstract types included.
			if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
			{
				return false;
			}
			return IsSerializableType(field.FieldType);
		}

		internal static bool IsSerializableType(Type type)
		{
			bool result;
			if (sm_serializable.TryGetValue(type, out result))
			{
				return result;
			}
			sm_serializable[type] = false;
			result = ComputeSerializable(type);
			sm_serializable[type] = result;
			return result;
		}

		private static bool ComputeSerializable(Type type)
		{
			if (type.IsPointer || type.IsByRef || type == typeof(IntPtr) || type == typeof(UIntPtr))
			{
				return false;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string))
			{
				return true;
			}
			if (IsEngineValueType(type) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				return type.GetArrayRank() == 1 && !IsCollection(element) && IsSerializableType(element);
			}
			if (IsList(type))
			{
				Type element = type.GetGenericArguments()[0];
				return !IsCollection(element) && IsSerializableType(element);
			}
			return IsPlainSerializable(type);
		}

		internal static bool IsEngineValueType(Type type)
		{
			return type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Quaternion)
				|| type == typeof(Rect) || type == typeof(Color) || type == typeof(Matrix4x4);
		}

		private static bool IsList(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		private static bool IsCollection(Type type)
		{
			return type.IsArray || IsList(type);
		}

		// A [Serializable] class or struct of the project (or a serializable engine class such as GUIStyle).
		internal static bool IsPlainSerializable(Type type)
		{
			// Generic types are refused here, so a field of a generic [Serializable] class such as
			// Pair<int, string> is not serialized. Unity does serialize fields of concrete generic
			// [Serializable] types.
			if (type.IsPrimitive || type.IsEnum || type.IsInterface || type.IsAbstract || type.IsGenericType || type.IsArray)
			{
				return false;
			}
			if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
#pragma warning disable SYSLIB0050
			bool serializable = (type.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
			if (!serializable)
			{
				return false;
			}
			if (type.Assembly == typeof(object).Assembly || (type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal)))
			{
				return false;
			}
			return true;
		}

		// The types of an assembly, those that load when some of them do not.
		internal static Type[] TypesOf(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types;
			}
		}

		internal static bool IsProjectAssembly(Assembly assembly)
		{
			if (assembly.IsDynamic || assembly == typeof(Object).Assembly)
			{
				return false;
			}
			string name = assembly.GetName().Name ?? string.Empty;
			string[] framework = { "System", "Microsoft", "mscorlib", "netstandard", "xunit", "testhost", "NuGet", "Newtonsoft", "Castle", "Moq", "FluentAssertions", "JetBrains" };
			foreach (string prefix in framework)
			{
				if (name.StartsWith(prefix, StringComparison.Ordinal))
				{
					return false;
				}
			}
			return true;
		}

		// Finds a type by full or simple name in every loaded assembly (the game's scripts included).
		internal static Type ResolveType(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			Type type;
			if (sm_types.TryGetValue(name, out type))
			{
				return type;
			}
			type = SearchType(name);
			if (type == null && !sm_assembliesLoaded)
			{
				LoadAssemblies();
				type = SearchType(name);
			}
			if (type != null)
			{
				sm_types[name] = type;
			}
			return type;
		}

		private static Type SearchType(string name)
		{
			string fullName = name.Replace('.', '+');
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			List<Type> topLevel = new List<Type>();
			List<Type> nested = new List<Type>();
			foreach (Assembly assembly in assemblies)
			{
				if (assembly.IsDynamic)
				{
					continue;
				}
				Type exact = assembly.GetType(name, false) ?? assembly.GetType(fullName, false);
				if (exact != null && (assembly == typeof(Object).Assembly || IsProjectAssembly(assembly)))
				{
					return exact;
				}
			}
			foreach (Assembly assembly in assemblies)
			{
				if (assembly.IsDynamic || !(assembly == typeof(Object).Assembly || IsProjectAssembly(assembly)))
				{
					continue;
				}
				foreach (Type t in TypesOf(assembly))
				{
					if (t == null || t.Name != name)
					{
						continue;
					}
					if (t.IsNested)
					{
						nested.Add(t);
					}
					else
					{
						topLevel.Add(t);
					}
				}
			}
			List<Type> found = topLevel.Count > 0 ? topLevel : nested;
			if (found.Count == 0)
			{
				return null;
			}
			foreach (Type t in found)
			{
				if (t.Assembly == typeof(Object).Assembly)
				{
					return t;
				}
			}
			return found[0];
		}

		// The game's scripts are not referenced by the engine: load every assembly of the application folder.
		private static void LoadAssemblies()
		{
			sm_assembliesLoaded = true;
			HashSet<string> loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				loaded.Add(assembly.GetName().Name ?? string.Empty);
			}
			string[] files;
			try
			{
				files = Directory.GetFiles(AppContext.BaseDirectory, "*.dll");
			}
			catch (Exception)
			{
				return;
			}
			foreach (string file in files)
			{
				string simple = Path.GetFileNameWithoutExtension(file);
				if (loaded.Contains(simple) || simple.StartsWith("System.", StringComparison.Ordinal) || simple.StartsWith("Microsoft.", StringComparison.Ordinal))
				{
					continue;
				}
				try
				{
					Assembly.Load(AssemblyName.GetAssemblyName(file));
				}
				catch (Exception)
				{
				}
			}
		}

		// ---------------------------------------------------------------- creation and defaults

		internal static object CreatePlain(Type type)
		{
			if (type.IsValueType)
			{
				return Activator.CreateInstance(type);
			}
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				try
				{
					return ctor.Invoke(null);
				}
				catch (TargetInvocationException e)
				{
					Engine.LogException(e.InnerException ?? e);
				}
			}
			object instance = RuntimeHelpers.GetUninitializedObject(type);
			Object unityObject = instance as Object;
			if ((object)unityObject != null)
			{
				unityObject.m_instanceId = Engine.NextInstanceId();
			}
			return instance;
		}

		// A component or asset object with its serialization defaults.
		internal static Object CreateSerializable(Type type)
		{
			Object obj = (Object)CreatePlain(type);
			FillDefaults(obj, 0);
			return obj;
		}

		/// <summary>
		/// Nested plain objects are only created while depth stays under MaxDepth, which is 7 here.
		/// Unity's own nesting limit for serialized classes is 10 levels, so levels 8 to 10 are not
		/// filled in by this stub.
		/// </summary>
		internal static void FillDefaults(object target, int depth)
		{
			if (target == null)
			{
				return;
			}
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (type == typeof(string))
				{
					if (value == null)
					{
						field.SetValue(target, string.Empty);
					}
				}
				else if (type.IsArray)
				{
					if (value == null)
					{
						field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
					}
				}
				else if (IsList(type))
				{
					if (value == null)
					{
						field.SetValue(target, Activator.CreateInstance(type));
					}
				}
				else if (IsPlainSerializable(type) && depth < MaxDepth)
				{
					if (value == null)
					{
						value = CreatePlain(type);
					}
					FillDefaults(value, depth + 1);
					field.SetValue(target, value);
				}
			}
		}

		// ---------------------------------------------------------------- JSON

		internal static JsonDocument ParseFile(string file)
		{
			try
			{
				return JsonDocument.Parse(File.ReadAllText(file), JsonOptions);
			}
			catch (JsonException e)
			{
				Debug.LogError("Can't read " + file + ": " + e.Message);
				return null;
			}
		}

		internal static void Warn(string message)
		{
			Engine.Warn(message);
		}

		private static string GetString(JsonElement obj, string name)
		{
			JsonElement value;
			if (obj.ValueKind == JsonValueKind.Object && obj.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String)
			{
				return value.GetString();
			}
			return null;
		}

		// Reads a .json file of Resources: an asset with "type", or a prefab with "components".
		internal static Object LoadJsonAsset(string key, string file, string assetName, Dictionary<string, Object> cache)
		{
			// Unity's Resources.Load returns a TextAsset for a .json file. In this stub the JSON
			// instead becomes a prefab GameObject, or an asset of the type its "type" names.
			using (JsonDocument doc = ParseFile(file))
			{
				if (doc == null)
				{
					return null;
				}
				JsonElement root = doc.RootElement;
				if (root.ValueKind != JsonValueKind.Object)
				{
					Debug.LogError("Resources.Load: " + file + " must hold a JSON object.");
					return null;
				}
				if (root.TryGetProperty("components", out _))
				{
					GameObject prefab = CreateGameObject(root, true, file, assetName);
					cache[key] = prefab;
					return prefab;
				}
				string typeName = GetString(root, "type");
				Type type = ResolveType(typeName);
				if (type == null)
				{
					Debug.LogError("Resources.Load: " + file + (typeName == null ? " has neither \"type\" nor \"components\"." : ": unknown type " + typeName + "."));
					return null;
				}
				if (typeof(Component).IsAssignableFrom(type))
				{
					// A prefab made of one component.
					GameObject prefab = new GameObject(assetName, true);
					LoadContext ctx = new LoadContext();
					ctx.m_components = new List<Component>();
					ctx.m_source = file;
					Component component = type == typeof(Transform) ? prefab.m_transform : Engine.CreateComponent(type);
					if (component != prefab.m_transform)
					{
						prefab.Attach(component);
					}
					ctx.m_components.Add(component);
					Apply(component, root, ctx, "type");
					Engine.AddRequiredComponents(prefab, component, false);
					cache[key] = prefab;
					return prefab;
				}
				if (!typeof(Object).IsAssignableFrom(type) || typeof(GameObject).IsAssignableFrom(type) || type.IsAbstract)
				{
					Debug.LogError("Resources.Load: " + file + ": " + typeName + " is not an asset type.");
					return null;
				}
				Object asset = CreateSerializable(type);
				asset.name = assetName;
				// Cached before its data is read, so that assets referring to each other resolve to this object.
				cache[key] = asset;
				LoadContext assetCtx = new LoadContext();
				assetCtx.m_source = file;
				Apply(asset, root, assetCtx, "type");
				return asset;
			}
		}

		// Creates a GameObject from a scene or prefab entry { "name", "active", "components": [ { "type", fields... } ] }.
		// Scene objects are not awakened here: the scene loader does it once every object exists.
		internal static GameObject CreateGameObject(JsonElement entry, bool prefab, string source, string defaultName)
		{
			// Unity's own scene and prefab files are YAML or binary, and they link objects by
			// fileID. This stub reads JSON and links components by their "#N" position in the list
			// instead.
			string name = GetString(entry, "name") ?? defaultName ?? "GameObject";
			GameObject go = new GameObject(name, prefab);
			JsonElement active;
			if (entry.TryGetProperty("active", out active) && (active.ValueKind == JsonValueKind.True || active.ValueKind == JsonValueKind.False))
			{
				go.m_active = active.GetBoolean();
			}
			LoadContext ctx = new LoadContext();
			ctx.m_components = new List<Component>();
			ctx.m_source = source + " (" + name + ")";
			List<JsonElement> entries = new List<JsonElement>();
			JsonElement components;
			if (entry.TryGetProperty("components", out components) && components.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement componentEntry in components.EnumerateArray())
				{
					entries.Add(componentEntry);
					string typeName = GetString(componentEntry, "type");
					Type type = ResolveType(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
					{
						// For a component whose class cannot be found, Unity keeps a
						// missing-script placeholder. This stub attaches nothing and stores a null
						// slot, so that later "#N" indexes still line up.
						Debug.LogError(ctx.m_source + ": unknown component type '" + typeName + "'.");
						ctx.m_components.Add(null);
						continue;
					}
					Component component;
					if (type == typeof(Transform))
					{
						component = go.m_transform;
					}
					else
					{
						component = Engine.CreateComponent(type);
						go.Attach(component);
					}
					ctx.m_components.Add(component);
				}
			}
			for (int i = 0; i < entries.Count; i++)
			{
				if ((object)ctx.m_components[i] != null)
				{
					Apply(ctx.m_components[i], entries[i], ctx, "type");
				}
			}
			foreach (Component component in go.m_components.ToArray())
			{
				Engine.AddRequiredComponents(go, component, false);
			}
			return go;
		}

		private static FieldInfo FindField(Type type, string name)
		{
			FieldInfo[] fields = SerializedFields(type);
			foreach (FieldInfo field in fields)
			{
				if (field.Name == name)
				{
					return field;
				}
			}
			// Engine components name their fields m_<property> ("clip" is m_clip).
			string prefixed = "m_" + name;
			foreach (FieldInfo field in fields)
			{
				if (field.Name == prefixed)
				{
					return field;
				}
			}
			return null;
		}

		internal static void Apply(object target, JsonElement json, LoadContext ctx, string skip)
		{
			Type type = target.GetType();
			foreach (JsonProperty property in json.EnumerateObject())
			{
				if (property.Name == skip)
				{
					continue;
				}
				FieldInfo field = FindField(type, property.Name);
				if (field == null)
				{
					Warn(ctx.m_source + ": " + type.Name + " has no serialized field '" + property.Name + "'.");
					continue;
				}
				object current = field.GetValue(target);
				object value = Convert(property.Value, field.FieldType, current, ctx, type.Name + "." + field.Name);
				try
				{
					field.SetValue(target, value);
				}
				catch (ArgumentException e)
				{
					Warn(ctx.m_source + ": " + type.Name + "." + field.Name + ": " + e.Message);
				}
			}
		}

		private static object Convert(JsonElement json, Type type, object current, LoadContext ctx, string where)
		{
			try
			{
				return ConvertValue(json, type, current, ctx, where);
			}
			catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is ArgumentException || e is OverflowException)
			{
				Warn(ctx.m_source + ": " + where + ": can't read " + json.GetRawText() + " as " + type.Name + " (" + e.Message + ").");
				return current;
			}
		}

		private static object ConvertValue(JsonElement json, Type type, object current, LoadContext ctx, string where)
		{
			if (json.ValueKind == JsonValueKind.Null)
			{
				if (type == typeof(string))
				{
					return string.Empty;
				}
				return type.IsValueType ? current : null;
			}
			if (type == typeof(string))
			{
				return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			}
			if (type == typeof(bool))
			{
				switch (json.ValueKind)
				{
					case JsonValueKind.True: return true;
					case JsonValueKind.False: return false;
					case JsonValueKind.Number: return json.GetDouble() != 0.0;
					default: return bool.Parse(json.GetString());
				}
			}
			if (type.IsEnum)
			{
				if (json.ValueKind == JsonValueKind.Number)
				{
					return Enum.ToObject(type, json.GetInt64());
				}
				return Enum.Parse(type, json.GetString().Replace('|', ','), true);
			}
			if (type == typeof(char))
			{
				string s = json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
				return s.Length > 0 ? s[0] : '\0';
			}
			if (type.IsPrimitive)
			{
				return ConvertNumber(json, type);
			}
			if (IsEngineValueType(type))
			{
				return ConvertEngineStruct(json, type, current, where, ctx);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return ConvertReference(json, type, ctx, where);
			}
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				List<object> items = ConvertItems(json, element, ctx, where);
				if (items == null)
				{
					return current;
				}
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					array.SetValue(items[i], i);
				}
				return array;
			}
			if (IsList(type))
			{
				Type element = type.GetGenericArguments()[0];
				List<object> items = ConvertItems(json, element, ctx, where);
				if (items == null)
				{
					return current;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in items)
				{
					list.Add(item);
				}
				return list;
			}
			if (IsPlainSerializable(type))
			{
				return ConvertPlain(json, type, current, ctx, where);
			}
			Warn(ctx.m_source + ": " + where + ": fields of type " + type.Name + " are not serialized.");
			return current;
		}

		private static object ConvertNumber(JsonElement json, Type type)
		{
			if (json.ValueKind == JsonValueKind.String)
			{
				return System.Convert.ChangeType(double.Parse(json.GetString(), CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
			}
			if (json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False)
			{
				return System.Convert.ChangeType(json.GetBoolean() ? 1 : 0, type, CultureInfo.InvariantCulture);
			}
			if (type == typeof(float))
			{
				return (float)json.GetDouble();
			}
			if (type == typeof(double))
			{
				return json.GetDouble();
			}
			long integral;
			if (json.TryGetInt64(out integral))
			{
				return System.Convert.ChangeType(integral, type, CultureInfo.InvariantCulture);
			}
			return System.Convert.ChangeType(Math.Round(json.GetDouble()), type, CultureInfo.InvariantCulture);
		}

		private static readonly Dictionary<Type, string[]> sm_structMembers = new Dictionary<Type, string[]>
		{
			{ typeof(Vector2), new[] { "x", "y" } },
			{ typeof(Vector3), new[] { "x", "y", "z" } },
			{ typeof(Vector4), new[] { "x", "y", "z", "w" } },
			{ typeof(Quaternion), new[] { "x", "y", "z", "w" } },
			{ typeof(Rect), new[] { "x", "y", "width", "height" } },
			{ typeof(Color), new[] { "r", "g", "b", "a" } },
			{ typeof(Matrix4x4), new[] { "m00", "m10", "m20", "m30", "m01", "m11", "m21", "m31", "m02", "m12", "m22", "m32", "m03", "m13", "m23", "m33" } }
		};

		// Vector2 {"x","y"}, Rect {"x","y","width","height"}, Color {"r","g","b","a"} ... (or an array in that order).
		// Components the data leaves out keep the field's current value.
		private static object ConvertEngineStruct(JsonElement json, Type type, object current, string where, LoadContext ctx)
		{
			object boxed = current ?? Activator.CreateInstance(type);
			string[] members = sm_structMembers[type];
			if (json.ValueKind == JsonValueKind.Array)
			{
				int i = 0;
				foreach (JsonElement item in json.EnumerateArray())
				{
					if (i < members.Length)
					{
						SetStructMember(boxed, members[i], (float)item.GetDouble());
					}
					i++;
				}
				return boxed;
			}
			if (json.ValueKind != JsonValueKind.Object)
			{
				throw new FormatException("expected an object");
			}
			foreach (JsonProperty property in json.EnumerateObject())
			{
				if (Array.IndexOf(members, property.Name) < 0)
				{
					Warn(ctx.m_source + ": " + where + ": " + type.Name + " has no member '" + property.Name + "'.");
					continue;
				}
				SetStructMember(boxed, property.Name, (float)ConvertNumber(property.Value, typeof(float)));
			}
			return boxed;
		}

		private static void SetStructMember(object boxed, string member, float value)
		{
			Type type = boxed.GetType();
			FieldInfo field = type.GetField(member, BindingFlags.Instance | BindingFlags.Public);
			if (field != null)
			{
				field.SetValue(boxed, value);
				return;
			}
			PropertyInfo property = type.GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
			property.SetValue(boxed, value);
		}

		// An engine object: "#N" is the N-th component of the same GameObject's "components" list; any other string is
		// a Resources path (a prefab gives its GameObject or its component of the field's type); an object is an
		// inline asset ({"type": ...}).
		private static object ConvertReference(JsonElement json, Type type, LoadContext ctx, string where)
		{
			if (json.ValueKind == JsonValueKind.Object)
			{
				if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
				{
					Warn(ctx.m_source + ": " + where + ": a " + type.Name + " is referenced with \"#N\" or a Resources path, not inline.");
					return null;
				}
				Type concrete = type;
				string typeName = GetString(json, "type");
				if (typeName != null)
				{
					Type named = ResolveType(typeName);
					if (named == null || !type.IsAssignableFrom(named))
					{
						Warn(ctx.m_source + ": " + where + ": '" + typeName + "' is not a " + type.Name + ".");
						return null;
					}
					concrete = named;
				}
				if (concrete.IsAbstract)
				{
					Warn(ctx.m_source + ": " + where + ": " + concrete.Name + " is abstract; give \"type\".");
					return null;
				}
				Object inline = CreateSerializable(concrete);
				string inlineName = GetString(json, "name");
				if (inlineName != null && FindField(concrete, "name") == null)
				{
					inline.name = inlineName;
				}
				Apply(inline, WithoutName(json, concrete), ctx, "type");
				return inline;
			}
			if (json.ValueKind != JsonValueKind.String)
			{
				throw new FormatException("expected a \"#N\" component index or a Resources path");
			}
			string text = json.GetString();
			if (text.Length == 0)
			{
				return null;
			}
			if (text[0] == '#')
			{
				int index;
				if (!int.TryParse(text.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out index) || ctx.m_components == null
					|| index < 0 || index >= ctx.m_components.Count || (object)ctx.m_components[index] == null)
				{
					Warn(ctx.m_source + ": " + where + ": no component " + text + " on this object.");
					return null;
				}
				Component component = ctx.m_components[index];
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
				if (type == typeof(GameObject))
				{
					return component.m_gameObject;
				}
				Warn(ctx.m_source + ": " + where + ": component " + text + " is a " + component.GetType().Name + ", not a " + type.Name + ".");
				return null;
			}
			Object asset = Resources.Load(text);
			if ((object)asset == null)
			{
				Warn(ctx.m_source + ": " + where + ": no asset at Resources path '" + text + "'.");
				return null;
			}
			if (type.IsInstanceOfType(asset))
			{
				return asset;
			}
			GameObject go = asset as GameObject;
			if ((object)go != null && typeof(Component).IsAssignableFrom(type))
			{
				Component component = go.GetComponent(type);
				if ((object)component != null)
				{
					return component;
				}
			}
			Warn(ctx.m_source + ": " + where + ": the asset '" + text + "' is a " + asset.GetType().Name + ", not a " + type.Name + ".");
			return null;
		}

		private static JsonElement WithoutName(JsonElement json, Type type)
		{
			if (!json.TryGetProperty("name", out _) || FindField(type, "name") != null)
			{
				return json;
			}
			Dictionary<string, JsonElement> copy = new Dictionary<string, JsonElement>();
			foreach (JsonProperty property in json.EnumerateObject())
			{
				if (property.Name != "name")
				{
					copy[property.Name] = property.Value;
				}
			}
			return JsonSerializer.SerializeToElement(copy);
		}

		private static List<object> ConvertItems(JsonElement json, Type element, LoadContext ctx, string where)
		{
			if (json.ValueKind != JsonValueKind.Array)
			{
				Warn(ctx.m_source + ": " + where + ": expected a JSON array.");
				return null;
			}
			List<object> items = new List<object>();
			int i = 0;
			foreach (JsonElement item in json.EnumerateArray())
			{
				object start = element.IsValueType ? Activator.CreateInstance(element) : null;
				object value = Convert(item, element, start, ctx, where + "[" + i + "]");
				if (value == null && element == typeof(string))
				{
					value = string.Empty;
				}
				if (value == null && IsPlainSerializable(element))
				{
					value = CreatePlain(element);
					FillDefaults(value, 1);
				}
				items.Add(value);
				i++;
			}
			return items;
		}

		// A nested [Serializable] object; "type" may name a subclass of the field's type.
		private static object ConvertPlain(JsonElement json, Type type, object current, LoadContext ctx, string where)
		{
			if (json.ValueKind != JsonValueKind.Object)
			{
				throw new FormatException("expected a JSON object");
			}
			Type concrete = type;
			string skip = null;
			string typeName = GetString(json, "type");
			if (typeName != null)
			{
				Type named = ResolveType(typeName);
				if (named != null && type.IsAssignableFrom(named) && !named.IsAbstract)
				{
					concrete = named;
					skip = "type";
				}
			}
			object target = current;
			if (target == null || target.GetType() != concrete)
			{
				target = CreatePlain(concrete);
				FillDefaults(target, 1);
			}
			Apply(target, json, ctx, skip);
			return target;
		}

		// ---------------------------------------------------------------- Instantiate

		internal static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if ((object)go != null)
			{
				return CloneGameObject(go);
			}
			Component component = original as Component;
			if ((object)component != null)
			{
				GameObject source = component.m_gameObject;
				int index = source.m_components.IndexOf(component);
				GameObject clone = CloneGameObject(source);
				return index >= 0 && index < clone.m_components.Count ? clone.m_components[index] : clone.GetComponent(component.GetType());
			}
			Object copy;
			if (original is ScriptableObject || original is AnimationClip)
			{
				copy = (Object)CreatePlain(original.GetType());
				Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				map[original] = copy;
				CopySerialized(original, copy, map, 0);
				FillDefaults(copy, 0);
			}
			else
			{
				copy = original.CloneObject();
			}
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static GameObject CloneGameObject(GameObject original)
		{
			GameObject clone = new GameObject(original.name + "(Clone)", false);
			clone.m_active = original.m_active;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			map[original] = clone;
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			foreach (Component component in original.m_components)
			{
				if (component.m_destroyed)
				{
					continue;
				}
				Component copy;
				if (component is Transform)
				{
					copy = clone.m_transform;
				}
				else
				{
					copy = (Component)CreatePlain(component.GetType());
					clone.Attach(copy);
				}
				map[component] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(component, copy));
			}
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				CopySerialized(pair.Key, pair.Value, map, 0);
				FillDefaults(pair.Value, 0);
			}
			foreach (Component component in clone.m_components.ToArray())
			{
				Engine.Awaken(component);
			}
			return clone;
		}

		private static void CopySerialized(object source, object target, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo field in SerializedFields(source.GetType()))
			{
				field.SetValue(target, DeepCopy(field.GetValue(source), map, depth));
			}
		}

		private static object DeepCopy(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			Object unityObject = value as Object;
			if ((object)unityObject != null)
			{
				object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || IsEngineValueType(type))
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(DeepCopy(array.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (IsList(type))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					list.Add(DeepCopy(item, map, depth));
				}
				return list;
			}
			if (IsPlainSerializable(type))
			{
				if (depth >= MaxDepth)
				{
					return type.IsValueType ? value : null;
				}
				object copy = CreatePlain(type);
				CopySerialized(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}

		internal static void Reset()
		{
			sm_types.Clear();
			sm_assembliesLoaded = false;
		}
	}
}
