// Resources read from the folder "Resources" beside the program, and the prefab format (see Core.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class Font : Object
	{
		public Material material { get; set; }
	}

	public static class Resources
	{
		static readonly string[] extensions = { ".prefab", ".xml", ".wav" };
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// The first file <path>.prefab/.xml/.wav that gives an object of that type, else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string ext in extensions)
			{
				string file = Path.Combine(Folder, path + ext);
				if (!File.Exists(file)) continue;
				Object o = LoadFile(file);
				if (systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		// Everything of that type in the folder (and below it); empty when none.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Folder, path);
			if (!Directory.Exists(dir)) return new T[0];
			List<T> found = new List<T>();
			foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				if (Array.IndexOf(extensions, Path.GetExtension(file).ToLowerInvariant()) < 0) continue;
				T t = LoadFile(file) as T;
				if (t != null) found.Add(t);
			}
			return found.ToArray();
		}

		// The same file gives the same object each time, as in Unity.
		static Object LoadFile(string file)
		{
			Object o;
			if (cache.TryGetValue(file, out o)) return o;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".prefab": o = Prefab.Asset(XDocument.Load(file).Root); break;
				case ".xml": o = new TextAsset(File.ReadAllText(file)); break;
				default: o = new AudioClip(); break;
			}
			if (!(o is GameObject)) o.name = name;
			cache[file] = o;
			return o;
		}
	}

	// A prefab file is XML: nested <GameObject name= layer= position=> elements; any other element
	// adds the component of that class name (from any loaded assembly) and its attributes set the
	// component's public fields or properties of those names.
	internal static class Prefab
	{
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		// The asset: not live, not found by GameObject.Find, no life cycle.
		internal static GameObject Asset(XElement root) { return Build(root, null, true); }

		// A live copy: built with its root inactive, then activated, so Awake on the root sees the whole tree.
		internal static GameObject Instantiate(GameObject original)
		{
			GameObject g = Build(original.source, null, false);
			g.objName = original.objName + "(Clone)";
			g.SetActive(true);
			return g;
		}

		static GameObject Build(XElement e, Transform parent, bool asset)
		{
			if (e.Name.LocalName != "GameObject")
				throw new FormatException("Prefab: expected a GameObject element, found <" + e.Name.LocalName + ">");
			GameObject g = new GameObject((string)e.Attribute("name") ?? "GameObject", asset);
			g.source = e;
			// The root stays inactive so nothing wakes up before the tree is complete.
			if (parent == null) g.selfActive = false;
			else { g.tr.parentT = parent; parent.children.Add(g.tr); }
			foreach (XAttribute a in e.Attributes())
			{
				switch (a.Name.LocalName)
				{
					case "name": break;
					case "layer":
						g.layer = int.Parse(a.Value);
						break;
					case "position": g.tr.localPosition = (Vector3)Convert(a.Value, typeof(Vector3)); break;
					default: throw new FormatException("Prefab: unknown GameObject attribute '" + a.Name.LocalName + "' on " + g.objName);
				}
			}
			foreach (XElement child in e.Elements())
			{
				if (child.Name.LocalName == "GameObject") { Build(child, g.tr, asset); continue; }
				Type type = ComponentType(child.Name.LocalName);
				Component c = g.AddComponent(type);
				foreach (XAttribute a in child.Attributes()) Set(c, a.Name.LocalName, a.Value);
			}
			return g;
		}

		static Type ComponentType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			Assembly engine = typeof(Component).Assembly;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm != engine && !asm.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name)) continue;
				Type[] all;
				try { all = asm.GetTypes(); }
				catch (ReflectionTypeLoadException ex) { all = ex.Types; }
				foreach (Type t in all)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) found = t;
				if (found != null) break;
			}
			if (found == null)
				throw new FormatException("Prefab: unknown component type <" + name + "> (no Component class of that name in the loaded assemblies)");
			types[name] = found;
			return found;
		}

		static void Set(Component c, string member, string value)
		{
			FieldInfo f = c.GetType().GetField(member);
			PropertyInfo p = c.GetType().GetProperty(member);
			if (f != null) f.SetValue(c, Convert(value, f.FieldType));
			else if (p != null && p.CanWrite) p.SetValue(c, Convert(value, p.PropertyType));
			else throw new FormatException("Prefab: " + c.GetType().Name + " has no public field or property '" + member + "'");
		}

		static object Convert(string s, Type type)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (type == typeof(float)) return float.Parse(s, inv);
			float[] n = s.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, inv)).ToArray();
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n[3]);
			throw new FormatException("Prefab: cannot set a value of type " + type.Name + " from \"" + s + "\"");
		}
	}
}
