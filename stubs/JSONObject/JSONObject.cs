// Stand-in of JSONObject (Defective Studios): a JSON value tree parsed from text, read by field name or index and written back as JSON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// One JSON value: an object (fields in their order), an array, a string, a number, a bool or null.
/// Text that does not parse gives a null value.
/// </summary>
public class JSONObject
{
	private enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL,
	}

	private Type type = Type.NULL;
	private List<string> keys;
	private List<JSONObject> items;
	private string text;
	private float number;
	private bool flag;

	public JSONObject()
	{
	}

	/// <summary>
	/// Parses the text. The depth and strictness arguments are accepted and have no effect: nesting is
	/// read to any depth and malformed text always gives a null value.
	/// </summary>
	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		if (string.IsNullOrEmpty(str))
		{
			return;
		}
		int pos = 0;
		JSONObject parsed = Parse(str, ref pos);
		SkipSpace(str, ref pos);
		if (parsed == null || pos < str.Length)
		{
			return;
		}
		type = parsed.type;
		keys = parsed.keys;
		items = parsed.items;
		text = parsed.text;
		number = parsed.number;
		flag = parsed.flag;
	}

	/// <summary>The values of an object's fields, or an array's items; null for other values.</summary>
	public List<JSONObject> list
	{
		get { return items; }
	}

	/// <summary>The number, or 0 for other values.</summary>
	public float n
	{
		get { return number; }
	}

	public bool b
	{
		get { return flag; }
	}

	/// <summary>The string without its quotes and escapes, or null for other values.</summary>
	public string str
	{
		get { return text; }
	}

	public int Count
	{
		get { return items == null ? 0 : items.Count; }
	}

	public JSONObject this[int index]
	{
		get { return items != null && index >= 0 && index < items.Count ? items[index] : null; }
	}

	public JSONObject this[string name]
	{
		get { return GetField(name); }
	}

	/// <summary>The first field of that name, or null.</summary>
	public JSONObject GetField(string name)
	{
		int index = IndexOf(name);
		return index < 0 ? null : items[index];
	}

	public bool HasField(string name)
	{
		return IndexOf(name) >= 0;
	}

	/// <summary>Sets a string field, adding it if missing; a null value becomes an object first.</summary>
	public void SetField(string name, string value)
	{
		JSONObject field = new JSONObject();
		field.type = Type.STRING;
		field.text = value;
		if (type == Type.NULL)
		{
			type = Type.OBJECT;
			keys = new List<string>();
			items = new List<JSONObject>();
		}
		if (type != Type.OBJECT)
		{
			return;
		}
		int index = IndexOf(name);
		if (index >= 0)
		{
			items[index] = field;
		}
		else
		{
			keys.Add(name);
			items.Add(field);
		}
	}

	/// <summary>An object's string, number and bool fields as text; other fields are left out.</summary>
	public Dictionary<string, string> ToDictionary()
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		if (type != Type.OBJECT)
		{
			return result;
		}
		for (int i = 0; i < keys.Count; i++)
		{
			JSONObject value = items[i];
			if (value.type == Type.STRING)
			{
				result[keys[i]] = value.text;
			}
			else if (value.type == Type.NUMBER)
			{
				result[keys[i]] = value.number.ToString(CultureInfo.InvariantCulture);
			}
			else if (value.type == Type.BOOL)
			{
				result[keys[i]] = value.flag ? "True" : "False";
			}
		}
		return result;
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	private int IndexOf(string name)
	{
		return type == Type.OBJECT ? keys.IndexOf(name) : -1;
	}

	private void Write(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING:
				JsonText.Quote(sb, text);
				break;
			case Type.NUMBER:
				sb.Append(float.IsNaN(number) || float.IsInfinity(number) ? "null" : number.ToString("R", CultureInfo.InvariantCulture));
				break;
			case Type.BOOL:
				sb.Append(flag ? "true" : "false");
				break;
			case Type.OBJECT:
				sb.Append('{');
				for (int i = 0; i < keys.Count; i++)
				{
					if (i > 0)
					{
						sb.Append(',');
					}
					JsonText.Quote(sb, keys[i]);
					sb.Append(':');
					items[i].Write(sb);
				}
				sb.Append('}');
				break;
			case Type.ARRAY:
				sb.Append('[');
				for (int i = 0; i < items.Count; i++)
				{
					if (i > 0)
					{
						sb.Append(',');
					}
					items[i].Write(sb);
				}
				sb.Append(']');
				break;
			default:
				sb.Append("null");
				break;
		}
	}

	private static void SkipSpace(string s, ref int pos)
	{
		while (pos < s.Length && (char.IsWhiteSpace(s[pos]) || s[pos] == '\uFEFF'))
		{
			pos++;
		}
	}

	/// <summary>Reads one value at pos; null when the text there is malformed.</summary>
	private static JSONObject Parse(string s, ref int pos)
	{
		SkipSpace(s, ref pos);
		if (pos >= s.Length)
		{
			return null;
		}
		JSONObject result = new JSONObject();
		char c = s[pos];
		if (c == '{' || c == '[')
		{
			bool isObject = c == '{';
			char close = isObject ? '}' : ']';
			result.type = isObject ? Type.OBJECT : Type.ARRAY;
			result.keys = isObject ? new List<string>() : null;
			result.items = new List<JSONObject>();
			pos++;
			SkipSpace(s, ref pos);
			if (pos < s.Length && s[pos] == close)
			{
				pos++;
				return result;
			}
			while (true)
			{
				if (isObject)
				{
					SkipSpace(s, ref pos);
					string key = pos < s.Length && s[pos] == '"' ? JsonText.Unquote(s, ref pos) : null;
					SkipSpace(s, ref pos);
					if (key == null || pos >= s.Length || s[pos] != ':')
					{
						return null;
					}
					pos++;
					result.keys.Add(key);
				}
				JSONObject item = Parse(s, ref pos);
				if (item == null)
				{
					return null;
				}
				result.items.Add(item);
				SkipSpace(s, ref pos);
				if (pos >= s.Length)
				{
					return null;
				}
				if (s[pos] == close)
				{
					pos++;
					return result;
				}
				if (s[pos] != ',')
				{
					return null;
				}
				pos++;
			}
		}
		if (c == '"')
		{
			result.text = JsonText.Unquote(s, ref pos);
			result.type = Type.STRING;
			return result.text == null ? null : result;
		}
		if (string.CompareOrdinal(s, pos, "true", 0, 4) == 0 || string.CompareOrdinal(s, pos, "false", 0, 5) == 0)
		{
			result.flag = c == 't';
			result.type = Type.BOOL;
			pos += result.flag ? 4 : 5;
			return result;
		}
		if (string.CompareOrdinal(s, pos, "null", 0, 4) == 0)
		{
			pos += 4;
			return result;
		}
		int start = pos;
		while (pos < s.Length && "0123456789+-.eE".IndexOf(s[pos]) >= 0)
		{
			pos++;
		}
		if (!float.TryParse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out result.number))
		{
			return null;
		}
		result.type = Type.NUMBER;
		return result;
	}
}
