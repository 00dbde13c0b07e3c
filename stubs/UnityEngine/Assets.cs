// Stand-in of Unity's assets: ScriptableObject, TextAsset, and Resources.Load, which reads
// Assets/Resources/<path>.<ext> next to the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)Cloner.CreateInstance(typeof(T));
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
		{
		}

		public TextAsset(byte[] bytes)
		{
			data = bytes;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(data); }
		}

		public byte[] bytes
		{
			get { return data; }
		}
	}

	public sealed class Resources
	{
		/// <summary>Readers of the asset files by extension; the first that gives an object of the asked type wins.</summary>
		public static readonly List<Func<string, Type, Object>> Loaders = new List<Func<string, Type, Object>>
		{
			Prefabs.LoadPrefab,
			ScriptableAssets.LoadAsset,
			(file, type) => type.IsAssignableFrom(typeof(TextAsset)) && Path.GetExtension(file) != ".prefab" && Path.GetExtension(file) != ".asset" ? new TextAsset(File.ReadAllBytes(file)) : null,
		};

		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static string Root
		{
			get { return Path.Combine(Application.dataPath, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>Loads the asset at the path, whose names match in any case as in Unity; a component type
		/// gives that component of the prefab.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
				return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(systemTypeInstance);
			if (cache.TryGetValue((path, systemTypeInstance), out Object cached) && cached)
				return cached;
			string dir = Root;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
			string name = parts[parts.Length - 1];
			IEnumerable<string> files = dir != null && Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
			foreach (string file in files.Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)).OrderBy(f => f))
				foreach (Func<string, Type, Object> loader in Loaders)
				{
					Object asset = loader(file, systemTypeInstance);
					if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
					{
						asset.name = Path.GetFileNameWithoutExtension(file);
						cache[(path, systemTypeInstance)] = asset;
						return asset;
					}
				}
			Object blank = Prefabs.Blank(systemTypeInstance);
			if (blank != null)
			{
				blank.name = name;
				cache[(path, systemTypeInstance)] = blank;
			}
			return blank;
		}

		static readonly Dictionary<(Type, string), Object> builtin = new Dictionary<(Type, string), Object>();

		/// <summary>The engine's built-in assets (such as the font "Arial.ttf") are blank assets of the asked type.</summary>
		public static Object GetBuiltinResource(Type type, string path)
		{
			if (!builtin.TryGetValue((type, path), out Object asset) || !asset)
			{
				asset = (Object)Cloner.CreateInstance(type);
				asset.name = Path.GetFileNameWithoutExtension(path);
				builtin[(type, path)] = asset;
			}
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}
}
