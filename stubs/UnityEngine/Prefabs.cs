// Stand-in for the Unity engine (UnityEngine): Resources.Load of the plain prefab files in Resources/ and Instantiate,
// which builds a fresh object tree from a template, sets the fields the file gives, wires the rest by name and applies
// Unity's serialization defaults (public arrays and lists empty, public strings "").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// The returned template holds only a Transform and is named by the whole path, whereas a
		/// prefab loaded in Unity already holds its components and is named after its file.
		/// </summary>
		public static Object Load(string path) { return Prefabs.Template(path); }
	}

	internal class PrefabNode
	{
		public string name;
		public List<string> types = new List<string>();
		public List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public List<PrefabNode> children = new List<PrefabNode>();
	}

	internal static class Prefabs
	{
		internal static bool building;
		static readonly Dictionary<string, GameObject> _templates = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
		static readonly Regex Line = new Regex(@"^( *)([^:]+):\s*(.*)$");
		static readonly Regex Key = new Regex(@"(?:^|\s)(\w+)=");

		internal static void Clear() { _templates.Clear(); }

		internal static GameObject Template(string path)
		{
			GameObject t;
			if (_templates.TryGetValue(path, out t)) return t;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
			if (!File.Exists(file)) return null;
			t = new GameObject(path, false) { _prefab = Parse(File.ReadAllLines(file)) };
			_templates[path] = t;
			return t;
		}

		static PrefabNode Parse(string[] lines)
		{
			List<PrefabNode> stack = new List<PrefabNode>();
			PrefabNode root = null;
			foreach (string raw in lines)
			{
				if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
				Match m = Line.Match(raw);
				if (!m.Success) throw new FormatException("Bad prefab line: " + raw);
				int level = m.Groups[1].Length / 2;
				PrefabNode node = new PrefabNode { name = m.Groups[2].Value.Trim() };
				string rest = m.Groups[3].Value;
				MatchCollection keys = Key.Matches(rest);
				string types = keys.Count == 0 ? rest : rest.Substring(0, keys[0].Index);
				node.types.AddRange(types.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
				for (int i = 0; i < keys.Count; i++)
				{
					int start = keys[i].Index + keys[i].Length;
					int end = i + 1 < keys.Count ? keys[i + 1].Index : rest.Length;
					node.fields.Add(new KeyValuePair<string, string>(keys[i].Groups[1].Value, rest.Substring(start, end - start).Trim()));
				}
				if (level == 0) root = node;
				else stack[level - 1].children.Add(node);
				if (stack.Count > level) stack.RemoveRange(level, stack.Count - level);
				stack.Add(node);
			}
			return root;
		}

		internal static Object Instantiate(Object original, Vector3? position)
		{
			GameObject template = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (template == null) throw new ArgumentException("The Object you want to instantiate is null.");
			// Unlike Unity, which can clone any object, only templates that come from
			// Resources.Load can be copied here.
			if (template._prefab == null) throw new NotSupportedException("Only prefab templates can be instantiated: " + template.name);
			List<KeyValuePair<GameObject, PrefabNode>> built = new List<KeyValuePair<GameObject, PrefabNode>>();
			building = true;
			GameObject root;
			try
			{
				root = Build(template._prefab, null, built);
				if (position.HasValue) root.transform.localPosition = position.Value;
				HashSet<(Component, string)> set = new HashSet<(Component, string)>();
				foreach (var pair in built) ApplyFields(pair.Key, pair.Value, built, set);
				foreach (var pair in built)
					foreach (Component c in pair.Key._components) Wire(c, set);
			}
			finally { building = false; }
			if (root.activeInHierarchy) Engine.Activate(root);
			if (original is Component) return root.GetComponent(original.GetType());
			return root;
		}

		static GameObject Build(PrefabNode node, Transform parent, List<KeyValuePair<GameObject, PrefabNode>> built)
		{
			GameObject go = new GameObject(node.name);
			if (parent != null) go.transform.SetParent(parent, false);
			built.Add(new KeyValuePair<GameObject, PrefabNode>(go, node));
			foreach (string t in node.types)
			{
				Type type = FindType(t);
				// A type listed twice on a node is added once, AudioSource excepted, whereas a
				// Unity prefab can hold several components of one type.
				if (go.GetComponent(type) == null || type == typeof(AudioSource)) go.AddComponent(type);
			}
			foreach (PrefabNode child in node.children) Build(child, go.transform, built);
			return go;
		}

		static Type FindType(string name)
		{
			Type t;
			if (_types.TryGetValue(name, out t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x))).FirstOrDefault(x => x != null);
			if (t == null) throw new TypeLoadException("No component type " + name);
			return _types[name] = t;
		}

		static void ApplyFields(GameObject go, PrefabNode node, List<KeyValuePair<GameObject, PrefabNode>> built, HashSet<(Component, string)> set)
		{
			foreach (var f in node.fields)
			{
				switch (f.Key)
				{
					case "pos": go.transform.localPosition = (Vector3)Parse(f.Value, typeof(Vector3), built); continue;
					case "active": go._activeSelf = bool.Parse(f.Value); continue;
					case "layer": go.layer = int.Parse(f.Value); continue;
					case "clip": go.GetComponent<Animation>().AddClip(f.Value); continue;
				}
				bool done = false;
				foreach (Component c in go._components)
				{
					MemberInfo m = Member(c.GetType(), f.Key);
					if (m == null) continue;
					Type type = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
					object value = Parse(f.Value, type, built);
					if (m is FieldInfo) ((FieldInfo)m).SetValue(c, value); else ((PropertyInfo)m).SetValue(c, value);
					set.Add((c, f.Key));
					done = true;
					break;
				}
				if (!done) throw new MissingFieldException(node.name + ": no component has a field " + f.Key);
			}
		}

		static MemberInfo Member(Type type, string name)
		{
			MemberInfo m = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
			if (m != null) return m;
			PropertyInfo p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			return p != null && p.CanWrite ? p : null;
		}

		static object Parse(string text, Type type, List<KeyValuePair<GameObject, PrefabNode>> built)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (type == typeof(string)) return text;
			if (type == typeof(bool)) return bool.Parse(text);
			if (type.IsEnum) return Enum.Parse(type, text);
			if (type.IsPrimitive) return System.Convert.ChangeType(text, type, inv);
			float[] n = type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color) ? text.Split(',').Select(s => float.Parse(s, inv)).ToArray() : null;
			if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			if (type == typeof(AudioClip)) return new AudioClip(text);
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				return Parse(text.Split(',').Select(s => Parse(s.Trim(), element, built)).ToList(), type);
			}
			if (text.StartsWith("@")) return Template(text.Substring(1));
			GameObject target = built.Select(p => p.Key).FirstOrDefault(g => g.name == text);
			if (target == null) throw new MissingReferenceException("No object named " + text);
			return Pick(target, type);
		}

		static object Pick(GameObject go, Type type)
		{
			if (type == typeof(GameObject)) return go;
			return go.GetComponent(type);
		}

		static bool IsReference(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		/// <summary>Fills the reference fields not set by hand with the descendants named like the field.</summary>
		static void Wire(Component c, HashSet<(Component, string)> set)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (set.Contains((c, f.Name)) || f.IsInitOnly) continue;
				Type t = f.FieldType;
				bool many = t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
				Type element = t.IsArray ? t.GetElementType() : many ? t.GetGenericArguments()[0] : t;
				if (!IsReference(element)) continue;
				object current = f.GetValue(c);
				if (!many && current is Object && (Object)current != null) continue;
				if (many && current != null && ((ICollection)current).Count > 0) continue;
				List<object> found = c.gameObject.transform.Subtree().Skip(1).Where(g => g.name == f.Name)
					.Select(g => Pick(g, element)).Where(o => o != null).ToList();
				if (many)
				{
					if (found.Count == 0) continue;
					f.SetValue(c, Parse(found, t));
				}
				else if (found.Count > 0) f.SetValue(c, found[0]);
				else if (element != typeof(GameObject) && element != typeof(Transform))
				{
					Component near = c.gameObject.GetComponent(element);
					bool gameType = element.Assembly != typeof(Prefabs).Assembly;
					for (Transform p = c.transform.parent; near == null && gameType && p != null; p = p.parent) near = p.gameObject.GetComponent(element);
					if (near != null) f.SetValue(c, near);
				}
			}
		}

		static object Parse(List<object> items, Type type)
		{
			Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object o in items) list.Add(o);
			return list;
		}

		/// <summary>As the engine serializes them, public arrays and lists are never null and public strings never null.</summary>
		internal static void SerializedDefaults(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Public fields of other serializable class types are left null here, while Unity
				// gives them a new instance.
				if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }
}
