// Stand-in of MiniJSON: reads JSON into Dictionary<string, object>, List<object>, string, long, double, bool and null, and writes values as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, whole numbers long,
		/// other numbers double. Returns null for null or text that is not one JSON value.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			Parser parser = new Parser(json);
			object value;
			if (!parser.TryReadValue(out value))
			{
				return null;
			}
			parser.SkipSpace();
			// Text left after the value makes the result null here; MiniJSON itself returns the
			// first value and ignores what follows.
			return parser.AtEnd ? value : null;
		}

		/// <summary>
		/// Dictionaries (Hashtable too) become objects with their keys as strings, lists arrays;
		/// numbers are written in the invariant culture; characters outside printable ASCII are
		/// escaped. Any other value is written as the JSON string of its ToString().
		/// </summary>
		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		private static void Write(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string s)
			{
				JsonText.Quote(sb, s, true);
			}
			else if (value is char c)
			{
				JsonText.Quote(sb, c.ToString(), true);
			}
			else if (value is bool b)
			{
				sb.Append(b ? "true" : "false");
			}
			else if (value is float f)
			{
				sb.Append(float.IsNaN(f) || float.IsInfinity(f) ? "null" : f.ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is double d)
			{
				sb.Append(double.IsNaN(d) || double.IsInfinity(d) ? "null" : d.ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is decimal)
			{
				sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
			}
			else if (value is IDictionary dict)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict)
				{
					if (!first)
					{
						sb.Append(',');
					}
					first = false;
					JsonText.Quote(sb, Convert.ToString(entry.Key, CultureInfo.InvariantCulture), true);
					sb.Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
			}
			else if (value is IList list)
			{
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
					{
						sb.Append(',');
					}
					Write(sb, list[i]);
				}
				sb.Append(']');
			}
			else
			{
				JsonText.Quote(sb, Convert.ToString(value, CultureInfo.InvariantCulture), true);
			}
		}

		/// <summary>
		/// Reads one JSON value; any malformed part makes the whole read fail.
		/// </summary>
		private class Parser
		{
			private readonly string text;
			private int pos;

			public Parser(string text)
			{
				this.text = text;
				if (text.Length > 0 && text[0] == '\uFEFF')
				{
					pos = 1;
				}
			}

			public bool AtEnd
			{
				get { return pos >= text.Length; }
			}

			public void SkipSpace()
			{
				while (pos < text.Length && char.IsWhiteSpace(text[pos]))
				{
					pos++;
				}
			}

			private bool Take(char c)
			{
				SkipSpace();
				if (pos < text.Length && text[pos] == c)
				{
					pos++;
					return true;
				}
				return false;
			}

			public bool TryReadValue(out object value)
			{
				value = null;
				SkipSpace();
				if (AtEnd)
				{
					return false;
				}
				char c = text[pos];
				if (c == '{')
				{
					return TryReadObject(out value);
				}
				if (c == '[')
				{
					return TryReadArray(out value);
				}
				if (c == '"')
				{
					string s;
					bool ok = TryReadString(out s);
					value = s;
					return ok;
				}
				if (c == '-' || (c >= '0' && c <= '9'))
				{
					return TryReadNumber(out value);
				}
				if (TakeWord("true"))
				{
					value = true;
					return true;
				}
				if (TakeWord("false"))
				{
					value = false;
					return true;
				}
				return TakeWord("null");
			}

			private bool TakeWord(string word)
			{
				if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
				{
					return false;
				}
				pos += word.Length;
				return true;
			}

			private bool TryReadObject(out object value)
			{
				Dictionary<string, object> obj = new Dictionary<string, object>();
				value = obj;
				pos++;
				if (Take('}'))
				{
					return true;
				}
				// Members here must be split by exactly one comma, with none trailing; MiniJSON
				// itself skips any comma it meets in an object or array, so [1,,2,] parses there
				// but fails here.
				do
				{
					SkipSpace();
					string key;
					object item;
					if (AtEnd || text[pos] != '"' || !TryReadString(out key) || !Take(':') || !TryReadValue(out item))
					{
						return false;
					}
					obj[key] = item;
				}
				while (Take(','));
				return Take('}');
			}

			private bool TryReadArray(out object value)
			{
				List<object> list = new List<object>();
				value = list;
				pos++;
				if (Take(']'))
				{
					return true;
				}
				do
				{
					object item;
					if (!TryReadValue(out item))
					{
						return false;
					}
					list.Add(item);
				}
				while (Take(','));
				return Take(']');
			}

			private bool TryReadString(out string value)
			{
				value = JsonText.Unquote(text, ref pos);
				return value != null;
			}

			private bool TryReadNumber(out object value)
			{
				value = null;
				int start = pos;
				bool integral = true;
				while (pos < text.Length && "0123456789+-.eE".IndexOf(text[pos]) >= 0)
				{
					if (text[pos] == '.' || text[pos] == 'e' || text[pos] == 'E')
					{
						integral = false;
					}
					pos++;
				}
				string number = text.Substring(start, pos - start);
				long whole;
				// Whole numbers too large for long, and those written with an exponent, come back
				// as double here; MiniJSON itself picks long whenever there is no decimal point
				// and gives 0 when that parse fails.
				if (integral && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
				{
					value = whole;
					return true;
				}
				double d;
				if (double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				{
					value = d;
					return true;
				}
				return false;
			}
		}
	}
}
