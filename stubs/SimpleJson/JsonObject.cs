// Stand-in of SimpleJson (Pomelo client): JsonObject, a string-keyed dictionary that keeps insertion order, and JsonArray.
using System;
using System.Collections;
using System.Collections.Generic;

namespace SimpleJson
{
	/// <summary>
	/// A JSON object: its keys come back in the order they were first added. ToString gives its JSON.
	/// </summary>
	public class JsonObject : IDictionary<string, object>
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private readonly List<string> order = new List<string>();

		public JsonObject()
		{
		}

		public object this[string key]
		{
			get
			{
				return values[key];
			}
			set
			{
				if (!values.ContainsKey(key))
				{
					order.Add(key);
				}
				values[key] = value;
			}
		}

		public ICollection<string> Keys
		{
			// Keys and Values are copies taken at the call; in SimpleJson they are the inner
			// dictionary's live collections.
			get { return order.ToArray(); }
		}

		public ICollection<object> Values
		{
			get
			{
				List<object> list = new List<object>(order.Count);
				foreach (string key in order)
				{
					list.Add(values[key]);
				}
				return list;
			}
		}

		public int Count
		{
			get { return order.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public void Add(string key, object value)
		{
			values.Add(key, value);
			order.Add(key);
		}

		public void Add(KeyValuePair<string, object> item)
		{
			Add(item.Key, item.Value);
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public bool Contains(KeyValuePair<string, object> item)
		{
			object value;
			return values.TryGetValue(item.Key, out value) && Equals(value, item.Value);
		}

		public bool TryGetValue(string key, out object value)
		{
			return values.TryGetValue(key, out value);
		}

		public bool Remove(string key)
		{
			if (!values.Remove(key))
			{
				return false;
			}
			order.Remove(key);
			return true;
		}

		public bool Remove(KeyValuePair<string, object> item)
		{
			return Contains(item) && Remove(item.Key);
		}

		public void Clear()
		{
			values.Clear();
			order.Clear();
		}

		public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
		{
			foreach (KeyValuePair<string, object> pair in this)
			{
				array[arrayIndex++] = pair;
			}
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			// Enumerating a snapshot of the keys lets the object change during a foreach here,
			// where SimpleJson's dictionary enumerator throws InvalidOperationException.
			foreach (string key in order.ToArray())
			{
				yield return new KeyValuePair<string, object>(key, values[key]);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			return SimpleJson.SerializeObject(this);
		}
	}

	/// <summary>
	/// A JSON array. ToString gives its JSON.
	/// </summary>
	public class JsonArray : List<object>
	{
		public JsonArray()
		{
		}

		public override string ToString()
		{
			return SimpleJson.SerializeObject(this);
		}
	}
}
