// Stand-in of SimpleJson (Pomelo client): writes values as JSON and reads JSON into JsonObject, JsonArray, string, long, double, bool and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace SimpleJson
{
	public static class SimpleJson
	{
		/// <summary>
		/// Objects become JsonObject, arrays JsonArray, whole numbers long (double when they don't fit),
		/// other numbers double. Text that is not one JSON value throws SerializationException.
		/// </summary>
		public static object DeserializeObject(string json)
		{
			if (json == null)
			{
				// Null throws here; SimpleJson itself returns null for null text.
				throw new ArgumentNullException("json");
			}
			Reader reader = new Reader(json);
			reader.SkipSpace();
			object value = reader.ReadValue();
			reader.SkipSpace();
			// Text left after the value throws here; SimpleJson itself returns the first value and
			// ignores what follows.
			if (!reader.AtEnd)
			{
				throw reader.Error();
			}
			return value;
		}

		/// <summary>
		/// Dictionaries become objects (keys in their order), other enumerables arrays, enums their
		/// number; numbers are written in the invariant culture, NaN and infinities as null. Any other
		/// value is written as the JSON string of its ToString().
		/// </summary>
		public static string SerializeObject(object value)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, value);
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
				JsonText.Quote(sb, s);
			}
			else if (value is char c)
			{
				JsonText.Quote(sb, c.ToString());
			}
			else if (value is bool b)
			{
				sb.Append(b ? "true" : "false");
			}
			else if (value is Enum)
			{
				sb.Append(Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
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
			else if (value is IDictionary<string, object> obj)
			{
				sb.Append('{');
				bool first = true;
				foreach (KeyValuePair<string, object> pair in obj)
				{
					if (!first)
					{
						sb.Append(',');
					}
					first = false;
					JsonText.Quote(sb, pair.Key);
					sb.Append(':');
					Write(sb, pair.Value);
				}
				sb.Append('}');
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
					JsonText.Quote(sb, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					sb.Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
			}
			else if (value is IEnumerable list)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in list)
				{
					if (!first)
					{
						sb.Append(',');
					}
					first = false;
					Write(sb, item);
				}
				sb.Append(']');
			}
			else
			{
				JsonText.Quote(sb, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Reads one JSON text, strictly: no comments, no trailing commas, no single quotes.
		/// </summary>
		private class Reader
		{
			private readonly string text;
			private int pos;

			public Reader(string text)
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

			public SerializationException Error()
			{
				return new SerializationException("Invalid JSON string at position " + pos);
			}

			public void SkipSpace()
			{
				// Only space, tab, line feed and carriage return are skipped here; SimpleJson also
				// skips backspace and form feed.
				while (pos < text.Length && (text[pos] == ' ' || text[pos] == '\t' || text[pos] == '\n' || text[pos] == '\r'))
				{
					pos++;
				}
			}

			private char Next()
			{
				if (pos >= text.Length)
				{
					throw Error();
				}
				return text[pos++];
			}

			private void Expect(char c)
			{
				SkipSpace();
				if (Next() != c)
				{
					pos--;
					throw Error();
				}
			}

			public object ReadValue()
			{
				if (AtEnd)
				{
					throw Error();
				}
				char c = text[pos];
				switch (c)
				{
					case '{':
						return ReadObject();
					case '[':
						return ReadArray();
					case '"':
						return ReadString();
					case 't':
						return ReadWord("true", true);
					case 'f':
						return ReadWord("false", false);
					case 'n':
						return ReadWord("null", null);
					default:
						if (c == '-' || (c >= '0' && c <= '9'))
						{
							return ReadNumber();
						}
						throw Error();
				}
			}

			private JsonObject ReadObject()
			{
				JsonObject obj = new JsonObject();
				pos++;
				SkipSpace();
				if (!AtEnd && text[pos] == '}')
				{
					pos++;
					return obj;
				}
				while (true)
				{
					SkipSpace();
					if (AtEnd || text[pos] != '"')
					{
						throw Error();
					}
					string key = ReadString();
					Expect(':');
					SkipSpace();
					obj[key] = ReadValue();
					SkipSpace();
					char c = Next();
					if (c == '}')
					{
						return obj;
					}
					if (c != ',')
					{
						pos--;
						throw Error();
					}
				}
			}

			private JsonArray ReadArray()
			{
				JsonArray array = new JsonArray();
				pos++;
				SkipSpace();
				if (!AtEnd && text[pos] == ']')
				{
					pos++;
					return array;
				}
				while (true)
				{
					SkipSpace();
					array.Add(ReadValue());
					SkipSpace();
					char c = Next();
					if (c == ']')
					{
						return array;
					}
					if (c != ',')
					{
						pos--;
						throw Error();
					}
				}
			}

			private string ReadString()
			{
				string value = JsonText.Unquote(text, ref pos, true);
				if (value == null)
				{
					throw Error();
				}
				return value;
			}

			private object ReadWord(string word, object value)
			{
				if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
				{
					throw Error();
				}
				pos += word.Length;
				return value;
			}

			private object ReadNumber()
			{
				int start = pos;
				bool integral = true;
				if (text[pos] == '-')
				{
					pos++;
				}
				int digits = SkipDigits();
				if (digits == 0)
				{
					throw Error();
				}
				if (pos < text.Length && text[pos] == '.')
				{
					integral = false;
					pos++;
					if (SkipDigits() == 0)
					{
						throw Error();
					}
				}
				if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
				{
					integral = false;
					pos++;
					if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
					{
						pos++;
					}
					if (SkipDigits() == 0)
					{
						throw Error();
					}
				}
				string number = text.Substring(start, pos - start);
				long whole;
				if (integral && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
				{
					return whole;
				}
				// A whole number too large for long becomes a double here; SimpleJson itself fails
				// the whole read for it.
				return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
			}

			private int SkipDigits()
			{
				int start = pos;
				while (pos < text.Length && text[pos] >= '0' && text[pos] <= '9')
				{
					pos++;
				}
				return pos - start;
			}
		}
	}
}
