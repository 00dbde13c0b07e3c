// Stand-in of the Game Data Editor runtime: typed reads of an item's field dictionary as loaded by GDEDataManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameDataEditor
{
	/// <summary>
	/// Each TryGet* converts the stored value to the asked type (numbers between int and float,
	/// numeric strings, 0/1 for bools). A missing key gives false and an empty value: 0, false, "",
	/// an empty list, null GameObject. A value that does not convert gives the same, with a warning.
	/// </summary>
	public static class DictionaryExtensions
	{
		static bool TryGetRaw<TKey, TValue>(Dictionary<TKey, TValue> dict, TKey key, out object raw)
		{
			TValue value;
			if (dict != null && key != null && dict.TryGetValue(key, out value))
			{
				raw = value;
				return true;
			}
			raw = null;
			return false;
		}

		static void WarnUnconverted(object key, object raw, string type)
		{
			Debug.LogWarning("GDE field '" + key + "' holds " + (raw == null ? "null" : "'" + raw + "'") + ", not " + type + ".");
		}

		static bool ToInt(object raw, out int value)
		{
			value = 0;
			if (raw is int)
			{
				value = (int)raw;
				return true;
			}
			if (raw is bool)
			{
				value = (bool)raw ? 1 : 0;
				return true;
			}
			if (raw is string)
				return int.TryParse((string)raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			if (raw is IConvertible)
			{
				try
				{
					value = Convert.ToInt32(raw, CultureInfo.InvariantCulture);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}

		static bool ToFloat(object raw, out float value)
		{
			value = 0f;
			if (raw is string)
				return float.TryParse((string)raw, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			if (raw is bool)
			{
				value = (bool)raw ? 1f : 0f;
				return true;
			}
			if (raw is IConvertible)
			{
				try
				{
					value = Convert.ToSingle(raw, CultureInfo.InvariantCulture);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}

		static bool ToBool(object raw, out bool value)
		{
			value = false;
			if (raw is bool)
			{
				value = (bool)raw;
				return true;
			}
			if (raw is string)
			{
				string s = ((string)raw).Trim();
				if (bool.TryParse(s, out value))
					return true;
				int i;
				if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				{
					value = i != 0;
					return true;
				}
				return false;
			}
			float f;
			if (raw != null && ToFloat(raw, out f))
			{
				value = f != 0f;
				return true;
			}
			return false;
		}

		public static bool TryGetInt<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out int value)
		{
			object raw;
			value = 0;
			if (!TryGetRaw(dict, key, out raw))
				return false;
			if (ToInt(raw, out value))
				return true;
			WarnUnconverted(key, raw, "an int");
			return false;
		}

		public static bool TryGetFloat<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out float value)
		{
			object raw;
			value = 0f;
			if (!TryGetRaw(dict, key, out raw))
				return false;
			if (ToFloat(raw, out value))
				return true;
			WarnUnconverted(key, raw, "a float");
			return false;
		}

		public static bool TryGetBool<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out bool value)
		{
			object raw;
			value = false;
			if (!TryGetRaw(dict, key, out raw))
				return false;
			if (ToBool(raw, out value))
				return true;
			WarnUnconverted(key, raw, "a bool");
			return false;
		}

		/// <summary>A JSON null gives null; a number or bool gives its invariant text.</summary>
		public static bool TryGetString<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out string value)
		{
			object raw;
			value = string.Empty;
			if (!TryGetRaw(dict, key, out raw))
				return false;
			if (raw == null || raw is string)
			{
				value = (string)raw;
				return true;
			}
			if (raw is IConvertible)
			{
				value = Convert.ToString(raw, CultureInfo.InvariantCulture);
				return true;
			}
			WarnUnconverted(key, raw, "a string");
			return false;
		}

		/// <summary>Always a new list, so edits to it do not change the loaded data.</summary>
		public static bool TryGetIntList<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out List<int> value)
		{
			object raw;
			value = new List<int>();
			if (!TryGetRaw(dict, key, out raw))
				return false;
			List<int> list = new List<int>();
			IEnumerable entries = raw as IEnumerable;
			if (entries != null && !(raw is string))
			{
				bool ok = true;
				foreach (object entry in entries)
				{
					int i;
					ok &= ToInt(entry, out i);
					list.Add(i);
				}
				if (ok)
				{
					value = list;
					return true;
				}
			}
			WarnUnconverted(key, raw, "a list of ints");
			return false;
		}

		/// <summary>Always a new list, so edits to it do not change the loaded data.</summary>
		public static bool TryGetFloatList<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out List<float> value)
		{
			object raw;
			value = new List<float>();
			if (!TryGetRaw(dict, key, out raw))
				return false;
			List<float> list = new List<float>();
			IEnumerable entries = raw as IEnumerable;
			if (entries != null && !(raw is string))
			{
				bool ok = true;
				foreach (object entry in entries)
				{
					float f;
					ok &= ToFloat(entry, out f);
					list.Add(f);
				}
				if (ok)
				{
					value = list;
					return true;
				}
			}
			WarnUnconverted(key, raw, "a list of floats");
			return false;
		}

		/// <summary>The value is a GameObject, or a Resources path loaded with Resources.Load; "" or null gives null.</summary>
		public static bool TryGetGameObject<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, out GameObject value)
		{
			object raw;
			value = null;
			if (!TryGetRaw(dict, key, out raw))
				return false;
			if (raw == null || raw is GameObject)
			{
				value = (GameObject)raw;
				return true;
			}
			string path = raw as string;
			if (path == null)
			{
				WarnUnconverted(key, raw, "a GameObject path");
				return false;
			}
			if (path.Length == 0)
				return true;
			value = Resources.Load<GameObject>(path);
			return true;
		}

		/// <summary>
		/// The value is an item: its field dictionary (named by the key) or the name of an item in
		/// GDEDataManager.DataDictionary. Makes a T and loads it from that item.
		/// </summary>
		public static bool TryGetCustom<TKey, TValue, T>(this Dictionary<TKey, TValue> dict, TKey key, out T value) where T : IGDEData, new()
		{
			object raw;
			value = default(T);
			if (!TryGetRaw(dict, key, out raw) || raw == null)
				return false;
			string itemName;
			Dictionary<string, object> item = raw as Dictionary<string, object>;
			if (item != null)
			{
				itemName = key.ToString();
			}
			else
			{
				itemName = raw as string;
				if (itemName == null || !GDEDataManager.Get(itemName, out item))
				{
					WarnUnconverted(key, raw, "an item");
					return false;
				}
			}
			value = new T();
			value.LoadFromDict(itemName, item);
			return true;
		}
	}
}
