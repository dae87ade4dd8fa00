// Stand-in for the game engine (UnityEngine): Resources (assets read from files) and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	// Files under <app dir>/Resources: X.asset is a JSON data asset, X.prefab lists component class
	// names one a line, any other file (a sound, say) gives a blank object of the asked type.
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();
		static readonly Dictionary<(string, Type), Type> types = new Dictionary<(string, Type), Type>();

		public static Object Load(string path) => Find(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Find(path, typeof(T)) as T;
		public static Object Load(string path, Type type) { Object o = Find(path, type); return type.IsInstanceOfType(o) ? o : null; }

		static Object Find(string path, Type type)
		{
			if (cache.TryGetValue(path, out Object o)) return o;
			if (blanks.TryGetValue((path, type), out o)) return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string name = Path.GetFileName(file), dir = Path.GetDirectoryName(file);
			if (File.Exists(file + ".asset")) o = LoadAsset(file + ".asset", name);
			else if (File.Exists(file + ".prefab")) o = LoadPrefab(file + ".prefab", name);
			else
			{
				if (!Directory.Exists(dir) || !Array.Exists(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == name)) return null;
				if (type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
				o = (Object)Activator.CreateInstance(type);
				o.name = name;
				return blanks[(path, type)] = o;
			}
			if (o != null) cache[path] = o;
			return o;
		}

		static Object LoadAsset(string file, string name)
		{
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
			JsonElement root = doc.RootElement;
			// Unity's .asset files are YAML whose m_Script points at a script asset, while here
			// the asset is JSON naming the class by its short name.
			Type t = root.ValueKind == JsonValueKind.Object && root.TryGetProperty("m_Script", out JsonElement s) && s.ValueKind == JsonValueKind.String
				? FindType(s.GetString(), typeof(ScriptableObject)) : null;
			if (t == null) { Debug.LogError("Resources: no ScriptableObject class named in " + file); return null; }
			var o = ScriptableObject.CreateInstance(t);
			Fill(o, root);
			o.name = name;
			return o;
		}

		// A template GameObject outside the scene: never found, updated or awoken; Instantiate it.
		static Object LoadPrefab(string file, string name)
		{
			// Added components keep their default field values, while a Unity prefab restores the
			// values serialized in it.
			var g = new GameObject(name, false);
			foreach (string line in File.ReadAllLines(file))
			{
				string n = line.Trim();
				if (n.Length == 0) continue;
				Type t = FindType(n, typeof(Component));
				if (t == null) Debug.LogError("Resources: no component class " + n + " in " + file);
				else if (t != typeof(Transform)) g.AddComponent(t);
			}
			return g;
		}

		static Type FindType(string name, Type baseType)
		{
			if (types.TryGetValue((name, baseType), out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
				foreach (Type t in ts)
					if (t != null && t.Name == name && !t.IsAbstract && baseType.IsAssignableFrom(t)) return types[(name, baseType)] = t;
			}
			return null;
		}

		// Sets the public instance fields named by the JSON object's keys; other keys are ignored.
		static void Fill(object o, JsonElement e)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = p.Name == "m_Script" ? null : o.GetType().GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
				if (f != null && !f.IsInitOnly) f.SetValue(o, Conv(p.Value, f.FieldType));
			}
		}

		static object Conv(JsonElement e, Type t)
		{
			JsonValueKind k = e.ValueKind;
			if (k == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return k == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool)) return k == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
			if (t.IsEnum) return k == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal))
				return Convert.ChangeType(k == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Conv(x, et), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.GetGenericArguments()[0];
				var l = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) l.Add(Conv(x, et));
				return l;
			}
			// A reference to another asset is given as its Resources path.
			if (typeof(Object).IsAssignableFrom(t)) return k == JsonValueKind.String ? Load(e.GetString(), t) : null;
			if (k != JsonValueKind.Object) return t.IsValueType ? Activator.CreateInstance(t) : null;
			object o = Activator.CreateInstance(t, true);
			Fill(o, e);
			return o;
		}
	}

	// Integer preferences, kept in <app dir>/PlayerPrefs.json (read on first use, written by Save).
	public static class PlayerPrefs
	{
		/// <summary>
		/// Only int values are kept, unlike Unity's PlayerPrefs, which also holds floats and
		/// strings and also writes to disk on application quit, not only on Save.
		/// </summary>
		static Dictionary<string, int> values;
		static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				try { if (File.Exists(FilePath)) values = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) ?? values; }
				catch (JsonException e) { Debug.LogError("PlayerPrefs: " + e.Message); }
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() { Values.Clear(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}
}
