// Stand-in of Easy Save 2: ES2Writer, which sets tags of a save file in memory and writes the file on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using ES2Internal;

public class ES2Writer : IDisposable
{
	readonly string file;
	readonly JsonObject data;

	/// <summary>A writer of the fields of one object, for an ES2Type; it has no file.</summary>
	internal ES2Writer(JsonObject fields) : this(null, fields)
	{
	}

	ES2Writer(string file, JsonObject data)
	{
		this.file = file;
		this.data = data;
	}

	/// <summary>An existing file keeps the tags that are not written again.</summary>
	public static ES2Writer Create(string path)
	{
		string file;
		string tag;
		ES2File.Split(path, out file, out tag);
		return new ES2Writer(file, File.Exists(file) ? ES2File.Load(file) : new JsonObject());
	}

	public void Write<T>(T param, string tag)
	{
		data[tag] = ES2Value.ToNode(param, typeof(T));
	}

	public void Write<T>(List<T> param, string tag)
	{
		data[tag] = ES2Value.ToNode(param, typeof(List<T>));
	}

	public void Write<T>(HashSet<T> param, string tag)
	{
		data[tag] = ES2Value.ToNode(param, typeof(HashSet<T>));
	}

	public void Write<TKey, TValue>(Dictionary<TKey, TValue> param, string tag)
	{
		data[tag] = ES2Value.ToNode(param, typeof(Dictionary<TKey, TValue>));
	}

	public void Save()
	{
		if (file != null)
		{
			ES2File.Save(file, data);
		}
	}

	public void Dispose()
	{
	}
}
