// Stand-in of Easy Save 2: ES2Reader, which reads the tags of a save file; a missing tag throws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using ES2Internal;

public class ES2Reader : IDisposable
{
	readonly JsonObject data;

	/// <summary>A reader of the fields of one object, for an ES2Type.</summary>
	internal ES2Reader(JsonObject fields)
	{
		data = fields;
	}

	public static ES2Reader Create(string path)
	{
		string file;
		string tag;
		ES2File.Split(path, out file, out tag);
		if (!File.Exists(file))
		{
			throw new FileNotFoundException("ES2: there is no save file " + path, file);
		}
		return new ES2Reader(ES2File.Load(file));
	}

	public T Read<T>(string tag)
	{
		return (T)ES2Value.FromNode(Get(tag), typeof(T));
	}

	public List<T> ReadList<T>(string tag)
	{
		return (List<T>)ES2Value.FromNode(Get(tag), typeof(List<T>));
	}

	public HashSet<T> ReadHashSet<T>(string tag)
	{
		return (HashSet<T>)ES2Value.FromNode(Get(tag), typeof(HashSet<T>));
	}

	public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>(string tag)
	{
		return (Dictionary<TKey, TValue>)ES2Value.FromNode(Get(tag), typeof(Dictionary<TKey, TValue>));
	}

	JsonNode Get(string tag)
	{
		JsonNode node;
		if (!data.TryGetPropertyValue(tag, out node))
		{
			throw new KeyNotFoundException("ES2: the tag \"" + tag + "\" has not been saved");
		}
		return node;
	}

	public void Dispose()
	{
	}
}
