// Stand-in for the Unity engine's Resources and TextAsset: assets read from the project's Resources/ folder (text, images, JSON prefabs and ScriptableObjects).
//
// Folder: env var UNITY_RESOURCES_PATH, else the Resources/ folder beside Assembly-CSharp.csproj, found by walking up from the
// current directory and from the assembly's directory. Resources.Load("a/b") reads Resources/a/b.<ext> (case-insensitive):
//   .txt .bytes  -> TextAsset (any file when a TextAsset is asked for)
//   .png .jpg    -> Texture2D (Sprite when a Sprite is asked for)
//   .json        -> a prefab (GameObject template) or a ScriptableObject asset:
//
// ScriptableObject (or other non-GameObject asset, e.g. RuntimeAnimatorController, RenderTexture): {"type":"CommonConfigScriptableObject","fields":{"name":value,...}}
//   (a ScriptableObject's Awake and OnEnable run after the fields are set)
//
// Prefab (an inactive template: not in the scene, no Awake; Object.Instantiate makes live copies):
//   {"name":"Login", "active":true, "tag":"Untagged", "layer":0,
//    "components":[{"type":"LoginView","fields":{"_title":"Title/Label"}}, {"type":"RectTransform","fields":{"sizeDelta":[200,50]}}],
//    "children":[{"name":"Title","components":[{"type":"UnityEngine.UI.Text","fields":{"text":"Hello"}}],"children":[]}],
//    "events":[{"object":"GuestButton","component":"UnityEngine.UI.Button","event":"onClick",
//               "target":"","targetComponent":"LoginView","method":"loginAsGuest","arg":null}]}
//   The root takes the file's name. Every object has a RectTransform; a component entry of type Transform/RectTransform
//   sets fields of it. "active" (default true), "tag", "layer", "children" are optional.
//   Types: full name, else simple name. Fields (or settable properties, any visibility), values:
//     numbers, strings, bools, enums by name, vectors/colors/rects as number arrays ([x,y], [r,g,b,a], [x,y,w,h]),
//     structs and [Serializable] classes as objects of fields, arrays/lists as arrays, string-keyed dictionaries as objects;
//     GameObject/Component fields: a path relative to the prefab root ("" = the root; a component field takes the
//     component of its type on that object); other assets: {"asset":"prefabs/Spinner"} (or the path string for
//     non-GameObject/Component types).
//   Events: the event field/property `event` of `component` on `object` gets a listener calling the public method `method`
//     (a property's setter too, e.g. "set_enabled") of `targetComponent` (or of the GameObject itself: "UnityEngine.GameObject")
//     on `target` (paths relative to the root) with `arg` (converted to the method's parameter) or, when arg is null, with the
//     event's own arguments (or none).
//   Placeholders: after building, every still-null public/[SerializeField] GameObject or Component field of the game's
//     own components gets a blank child object named after the field, carrying that component (missing art and layout);
//     a field the prefab sets to null ("None" in the inspector) stays null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public byte[] bytes { get { return _bytes; } }
		public string text { get { using (var r = new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true)) return r.ReadToEnd(); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		/// > 0 while a prefab asset is built: GameObjects created then are templates.
		internal static int s_building;
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static string s_root;
		static bool s_rootSearched;

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string file = FindFile(path, type);
			if (file == null) return null;
			Object asset = LoadFile(file, type);
			if (asset is GameObject go && !type.IsAssignableFrom(typeof(GameObject))) return go.GetComponent(type);
			return type.IsInstanceOfType(asset) ? asset : null;
		}
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var k in s_cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList()) s_cache.Remove(k);
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
		internal static void ClearCache() { s_cache.Clear(); }

		static string Root
		{
			get
			{
				if (s_rootSearched) return s_root;
				s_rootSearched = true;
				s_root = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
				foreach (var start in new[] { Directory.GetCurrentDirectory(), System.AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); d != null && s_root == null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj")))
							s_root = Path.Combine(d.FullName, "Resources");
				if (s_root == null) Debug.LogWarning("Resources: no Resources/ folder found");
				return s_root;
			}
		}

		static readonly string[] s_images = { ".png", ".jpg", ".jpeg" };
		static string FindFile(string path, Type type)
		{
			string dir = Root;
			var parts = (path ?? "").Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (dir == null || parts.Length == 0) return null;
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
			if (dir == null) return null;
			var files = Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)).ToList();
			bool image = typeof(Texture).IsAssignableFrom(type) || typeof(Sprite).IsAssignableFrom(type);
			var order = image ? s_images.Concat(new[] { ".json" }).ToArray() : type == typeof(TextAsset) ? new[] { ".txt", ".bytes", ".json" } : new[] { ".json", ".txt", ".bytes", ".png", ".jpg", ".jpeg" };
			return order.Select(e => files.FirstOrDefault(f => Path.GetExtension(f).Equals(e, StringComparison.OrdinalIgnoreCase))).FirstOrDefault(f => f != null);
		}

		static Object LoadFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string kind = type == typeof(TextAsset) ? "text" : s_images.Contains(ext) ? (typeof(Sprite).IsAssignableFrom(type) ? "sprite" : "texture") : ext == ".json" ? "json" : "text";
			string key = file + "|" + kind;
			Object a;
			if (s_cache.TryGetValue(key, out a)) return a;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (kind)
			{
				case "text": a = new TextAsset(File.ReadAllBytes(file)); break;
				case "texture": var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); a = t; break;
				case "sprite": var tex = (Texture2D)LoadFile(file, typeof(Texture2D)); a = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)); break;
				default: a = AssetJson.Load(file, name, o => s_cache[key] = o); break;
			}
			if (a != null) { a.name = name; s_cache[key] = a; }
			return a;
		}
	}

	/// Builds the JSON assets described at the top of this file.
	internal static class AssetJson
	{
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static readonly HashSet<(object, string)> s_setNull = new HashSet<(object, string)>();

		internal static Object Load(string file, string name, Action<Object> register)
		{
			try
			{
				using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				{
					var j = doc.RootElement;
					return j.TryGetProperty("components", out _) || !j.TryGetProperty("type", out _) ? LoadPrefab(j, name, register) : LoadScriptable(j, name, register);
				}
			}
			catch (Exception e) { Debug.LogError("Resources: cannot load " + file + ": " + e.Message); return null; }
		}

		static Object LoadScriptable(JsonElement j, string name, Action<Object> register)
		{
			var type = FindType(Str(j, "type"));
			if (type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) { Debug.LogError("Resources: unknown asset type " + Str(j, "type")); return null; }
			var so = (Object)Activator.CreateInstance(type, true);
			so.name = name;
			register(so);
			EngineSerializer.FillDefaults(so, 0);
			JsonElement f;
			if (j.TryGetProperty("fields", out f)) SetMembers(so, f, null);
			(so as ScriptableObject)?.Wake();
			return so;
		}

		static GameObject LoadPrefab(JsonElement j, string name, Action<Object> register)
		{
			Resources.s_building++;
			try
			{
				var fields = new List<KeyValuePair<object, JsonElement>>();
				var root = BuildObject(j, null, fields);
				register(root);
				foreach (var f in fields) SetMembers(f.Key, f.Value, root);
				JsonElement evs;
				if (j.TryGetProperty("events", out evs)) foreach (var e in evs.EnumerateArray()) Wire(e, root);
				Placeholders(root, 0);
				return root;
			}
			finally { Resources.s_building--; }
		}

		static GameObject BuildObject(JsonElement j, Transform parent, List<KeyValuePair<object, JsonElement>> fields)
		{
			var go = new GameObject(Str(j, "name") ?? "GameObject", typeof(RectTransform));
			if (parent != null) { go.transform._parent = parent; parent._children.Add(go.transform); }
			JsonElement v;
			if (j.TryGetProperty("active", out v)) go._activeSelf = v.GetBoolean();
			if (j.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (j.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			var listed = new List<object>();
			if (j.TryGetProperty("components", out v))
				foreach (var c in v.EnumerateArray())
				{
					var type = FindType(Str(c, "type"));
					if (type == null) { Debug.LogError("Resources: unknown component type " + Str(c, "type")); continue; }
					object comp = typeof(Transform).IsAssignableFrom(type) ? go.transform
						: (object)go._components.FirstOrDefault(x => x.GetType() == type && !listed.Contains(x)) ?? go.AddComponent(type);
					listed.Add(comp);
					JsonElement f;
					if (comp != null && c.TryGetProperty("fields", out f)) fields.Add(new KeyValuePair<object, JsonElement>(comp, f));
				}
			if (j.TryGetProperty("children", out v)) foreach (var ch in v.EnumerateArray()) BuildObject(ch, go.transform, fields);
			return go;
		}

		static void Wire(JsonElement e, GameObject root)
		{
			var src = FindComponent(root, Str(e, "object"), Str(e, "component")) as Component;
			var tgt = FindComponent(root, Str(e, "target"), Str(e, "targetComponent"));
			if (src == null || tgt == null) { Debug.LogError("Resources: event " + e.GetRawText() + ": component not found"); return; }
			JsonElement arg;
			bool hasArg = e.TryGetProperty("arg", out arg) && arg.ValueKind != JsonValueKind.Null;
			var b = EventBinding.Create(src, Str(e, "event"), tgt, Str(e, "method"), hasArg ? t => Convert(arg, t, root) : (Func<Type, object>)null);
			if (b == null) return;
			(src.gameObject._bindings = src.gameObject._bindings ?? new List<EventBinding>()).Add(b);
			b.Apply();
		}
		static Object FindComponent(GameObject root, string path, string typeName)
		{
			var t = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path);
			var type = FindType(typeName);
			return t == null || type == null ? null : type == typeof(GameObject) ? t.gameObject : (Object)t.gameObject.GetComponent(type);
		}

		static void Placeholders(GameObject go, int depth)
		{
			var children = go.transform._children.ToArray();
			foreach (var c in go._components.ToArray())
				foreach (var f in EngineSerializer.PlaceholderFields(c.GetType()))
				{
					if (f.GetValue(c) as Object != null || s_setNull.Contains((c, f.Name))) continue;
					var ph = new GameObject(f.Name, typeof(RectTransform));
					ph.transform._parent = go.transform;
					go.transform._children.Add(ph.transform);
					f.SetValue(c, f.FieldType == typeof(GameObject) ? ph : typeof(Transform).IsAssignableFrom(f.FieldType) ? ph.transform : (object)ph.AddComponent(f.FieldType));
					if (depth < 2) Placeholders(ph, depth + 1);
				}
			foreach (var ch in children) Placeholders(ch.gameObject, depth);
		}

		static void SetMembers(object target, JsonElement fields, GameObject root)
		{
			foreach (var p in fields.EnumerateObject())
			{
				Action<object> set; Func<object> get;
				Type t = EngineSerializer.FindMember(target, p.Name, out set, out get);
				if (t == null) { Debug.LogWarning("Resources: " + target.GetType().Name + " has no field '" + p.Name + "'"); continue; }
				if (p.Value.ValueKind == JsonValueKind.Null) s_setNull.Add((target, p.Name));
				try { set(Convert(p.Value, t, root)); }
				catch (Exception e) { Debug.LogError("Resources: " + target.GetType().Name + "." + p.Name + ": " + (e.InnerException ?? e).Message); }
			}
		}

		static object Convert(JsonElement v, Type t, GameObject root)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : Enum.Parse(t, v.GetString(), true);
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(), t, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t) || t.IsInterface) return ResolveObject(v, t, root);
			if (t.IsArray)
			{
				var items = v.EnumerateArray().Select(x => Convert(x, t.GetElementType(), root)).ToList();
				var a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			if (EngineSerializer.IsList(t))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in v.EnumerateArray()) l.Add(Convert(x, t.GetGenericArguments()[0], root));
				return l;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>) && t.GetGenericArguments()[0] == typeof(string))
			{
				var d = (IDictionary)Activator.CreateInstance(t);
				foreach (var x in v.EnumerateObject()) d[x.Name] = Convert(x.Value, t.GetGenericArguments()[1], root);
				return d;
			}
			if (t.IsValueType && v.ValueKind == JsonValueKind.Array)
			{
				var nums = v.EnumerateArray().Select(x => x.GetDouble()).ToArray();
				var ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == nums.Length && c.GetParameters().All(p => p.ParameterType.IsPrimitive));
				if (ctor == null) throw new FormatException("no constructor of " + t.Name + " takes " + nums.Length + " numbers");
				return ctor.Invoke(ctor.GetParameters().Select((p, i) => System.Convert.ChangeType(nums[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			}
			if (v.ValueKind == JsonValueKind.Object && t != typeof(object))
			{
				object o = t.IsValueType ? Activator.CreateInstance(t) : EngineSerializer.New(t);
				if (!t.IsValueType) EngineSerializer.FillDefaults(o, 0);
				SetMembers(o, v, root);
				return o;
			}
			if (t == typeof(object))
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? (object)v.GetDouble() : v.ValueKind == JsonValueKind.True ? true : v.ValueKind == JsonValueKind.False ? (object)false : v.GetRawText();
			throw new FormatException("cannot read " + v.ValueKind + " as " + t.Name);
		}

		static object ResolveObject(JsonElement v, Type t, GameObject root)
		{
			JsonElement ap;
			Type load = t.IsInterface ? typeof(Object) : t;
			if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("asset", out ap))
			{
				var asset = Resources.Load(ap.GetString(), load);
				if (asset == null) Debug.LogWarning("Resources: asset '" + ap.GetString() + "' not found");
				return asset;
			}
			if (v.ValueKind != JsonValueKind.String) throw new FormatException("cannot read " + v.ValueKind + " as " + t.Name);
			string s = v.GetString();
			if (root != null && (t == typeof(GameObject) || t == typeof(Object) || t.IsInterface || typeof(Component).IsAssignableFrom(t)))
			{
				var tr = s.Length == 0 ? root.transform : root.transform.Find(s);
				if (tr != null) return t == typeof(GameObject) || t == typeof(Object) ? tr.gameObject : (object)tr.gameObject.GetComponent(t);
				if (t != typeof(Object)) { Debug.LogWarning("Resources: no object '" + s + "' in prefab " + root.name); return null; }
			}
			var a = Resources.Load(s, load);
			if (a == null) Debug.LogWarning("Resources: asset '" + s + "' not found");
			return a;
		}

		static string Str(JsonElement j, string name)
		{
			JsonElement v;
			return j.ValueKind == JsonValueKind.Object && j.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}

		/// By full name, else by simple name among engine objects (the game's assembly first).
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Type t;
			if (s_types.TryGetValue(name, out t)) return t;
			var asms = new[] { typeof(Object).Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(Object).Assembly)).ToList();
			t = asms.Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
			if (t == null)
				foreach (var a in asms)
				{
					Type[] all;
					try { all = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
					t = all.FirstOrDefault(x => typeof(Object).IsAssignableFrom(x) && (x.Name == name || x.FullName.Replace('+', '.') == name));
					if (t != null) break;
				}
			return s_types[name] = t;
		}
	}
}
