// Stand-in of the Game Data Editor runtime: loads GDE's plain JSON data (items keyed by name, each naming its schema in "_gdeSchema") and keeps set values in memory.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
	/// <summary>
	/// The data file is one JSON object: item name -> object of that item's fields, one of which,
	/// "_gdeSchema", names the item's schema. Objects become Dictionary&lt;string, object&gt;, arrays
	/// List&lt;object&gt;, whole numbers int (long when too large), other numbers double; the TryGet*
	/// extensions convert to the asked type. Values set through Set* live in memory only and
	/// override the file's defaults for Get* until ResetToDefault.
	/// </summary>
	public class GDEDataManager
	{
		const string SchemaFieldName = "_gdeSchema";

		static Dictionary<string, object> dataDictionary = new Dictionary<string, object>();
		static Dictionary<string, List<string>> keysBySchema = new Dictionary<string, List<string>>();
		static readonly Dictionary<string, object> savedData = new Dictionary<string, object>();

		public static Dictionary<string, object> DataDictionary
		{
			get { return dataDictionary; }
		}

		/// <summary>
		/// Replaces the loaded data with the asset's. Encrypted data is refused (false). A null asset
		/// or malformed JSON throws, so a caller that retries on failure can retry.
		/// </summary>
		public static bool Init(TextAsset dataAsset, bool encrypted = false)
		{
			if (encrypted)
			{
				Debug.LogError("GDEDataManager: encrypted data is not supported; load the plain data file.");
				return false;
			}
			if (dataAsset == null)
				throw new ArgumentNullException(nameof(dataAsset), "GDEDataManager: no data asset to load.");
			return InitFromText(dataAsset.text);
		}

		static bool InitFromText(string json)
		{
			json = json.TrimStart('\uFEFF');
			JsonDocumentOptions options = new JsonDocumentOptions
			{
				AllowTrailingCommas = true,
				CommentHandling = JsonCommentHandling.Skip,
			};

			Dictionary<string, object> items = new Dictionary<string, object>();
			Dictionary<string, List<string>> schemas = new Dictionary<string, List<string>>();
			using (JsonDocument document = JsonDocument.Parse(json, options))
			{
				if (document.RootElement.ValueKind != JsonValueKind.Object)
					throw new FormatException("GDEDataManager: the data file must be a JSON object of items keyed by name.");
				foreach (JsonProperty item in document.RootElement.EnumerateObject())
				{
					Dictionary<string, object> fields = ToValue(item.Value) as Dictionary<string, object>;
					if (fields == null)
						continue;
					items[item.Name] = fields;
					object schemaValue;
					string schema = fields.TryGetValue(SchemaFieldName, out schemaValue) ? schemaValue as string : null;
					if (string.IsNullOrEmpty(schema))
						continue;
					List<string> keys;
					if (!schemas.TryGetValue(schema, out keys))
					{
						keys = new List<string>();
						schemas.Add(schema, keys);
					}
					if (!keys.Contains(item.Name))
						keys.Add(item.Name);
				}
			}

			dataDictionary = items;
			keysBySchema = schemas;
			return true;
		}

		static object ToValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dict[property.Name] = ToValue(property.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement entry in element.EnumerateArray())
						list.Add(ToValue(entry));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					int i;
					if (element.TryGetInt32(out i))
						return i;
					long l;
					if (element.TryGetInt64(out l))
						return l;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		/// <summary>Names of the items of a schema, in file order; an empty list (and false) when it has none.</summary>
		public static bool GetAllDataKeysBySchema(string schema, out List<string> dataKeys)
		{
			List<string> keys;
			if (schema != null && keysBySchema.TryGetValue(schema, out keys))
			{
				dataKeys = new List<string>(keys);
				return true;
			}
			dataKeys = new List<string>();
			return false;
		}

		/// <summary>The item's field dictionary as loaded (defaults, without set values).</summary>
		public static bool Get(string key, out Dictionary<string, object> data)
		{
			object item;
			if (key != null && dataDictionary.TryGetValue(key, out item))
			{
				data = item as Dictionary<string, object>;
				return data != null;
			}
			data = null;
			return false;
		}

		/// <summary>Drops the value set for the item's field, so Get* returns the default again.</summary>
		public static void ResetToDefault(string itemName, string fieldName)
		{
			savedData.Remove(itemName + "_" + fieldName);
		}

		static bool TryGetSaved<T>(string key, out T value)
		{
			object saved;
			if (key != null && savedData.TryGetValue(key, out saved) && (saved == null ? !typeof(T).IsValueType : saved is T))
			{
				value = (T)saved;
				return true;
			}
			value = default(T);
			return false;
		}

		static void Save(string key, object value)
		{
			if (key != null)
				savedData[key] = value;
		}

		public static int GetInt(string key, int defaultVal)
		{
			int value;
			return TryGetSaved(key, out value) ? value : defaultVal;
		}

		public static void SetInt(string key, int val)
		{
			Save(key, val);
		}

		public static float GetFloat(string key, float defaultVal)
		{
			float value;
			return TryGetSaved(key, out value) ? value : defaultVal;
		}

		public static void SetFloat(string key, float val)
		{
			Save(key, val);
		}

		public static bool GetBool(string key, bool defaultVal)
		{
			bool value;
			return TryGetSaved(key, out value) ? value : defaultVal;
		}

		public static void SetBool(string key, bool val)
		{
			Save(key, val);
		}

		public static string GetString(string key, string defaultVal)
		{
			string value;
			return TryGetSaved(key, out value) ? value : defaultVal;
		}

		public static void SetString(string key, string val)
		{
			Save(key, val);
		}

		/// <summary>A copy of the saved list, so edits in place stay unsaved until SetIntList.</summary>
		public static List<int> GetIntList(string key, List<int> defaultVal)
		{
			List<int> value;
			if (!TryGetSaved(key, out value))
				return defaultVal;
			return value == null ? null : new List<int>(value);
		}

		public static void SetIntList(string key, List<int> val)
		{
			Save(key, val == null ? null : new List<int>(val));
		}

		public static List<float> GetFloatList(string key, List<float> defaultVal)
		{
			List<float> value;
			if (!TryGetSaved(key, out value))
				return defaultVal;
			return value == null ? null : new List<float>(value);
		}

		public static void SetFloatList(string key, List<float> val)
		{
			Save(key, val == null ? null : new List<float>(val));
		}

		public static GameObject GetGameObject(string key, GameObject defaultVal)
		{
			GameObject value;
			return TryGetSaved(key, out value) ? value : defaultVal;
		}

		public static void SetGameObject(string key, GameObject val)
		{
			Save(key, val);
		}
	}
}
