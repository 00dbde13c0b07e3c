// Stand-in of Easy Save 2: turns saved values into JSON and back (basic types, enums by name, List, HashSet, Dictionary; other classes through their ES2Type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace ES2Internal
{
	/// <summary>
	/// A Dictionary is a JSON object keyed by the key's text (string, int, long, byte, bool or enum keys).
	/// </summary>
	internal static class ES2Value
	{
		public static JsonNode ToNode(object value, Type type)
		{
			if (value == null)
			{
				return null;
			}
			if (type == typeof(object) || type.IsInterface || type.IsAbstract)
			{
				type = value.GetType();
			}
			if (type == typeof(string))
			{
				return JsonValue.Create((string)value);
			}
			if (type.IsEnum)
			{
				return JsonValue.Create(value.ToString());
			}
			if (type == typeof(bool))
			{
				return JsonValue.Create((bool)value);
			}
			if (type == typeof(byte))
			{
				return JsonValue.Create((byte)value);
			}
			if (type == typeof(int))
			{
				return JsonValue.Create((int)value);
			}
			if (type == typeof(long))
			{
				return JsonValue.Create((long)value);
			}
			if (type == typeof(float))
			{
				return JsonValue.Create((float)value);
			}
			if (type == typeof(double))
			{
				return JsonValue.Create((double)value);
			}
			if (IsGeneric(type, typeof(List<>)) || IsGeneric(type, typeof(HashSet<>)))
			{
				Type itemType = type.GetGenericArguments()[0];
				var array = new JsonArray();
				foreach (object item in (IEnumerable)value)
				{
					array.Add(ToNode(item, itemType));
				}
				return array;
			}
			if (IsGeneric(type, typeof(Dictionary<,>)))
			{
				Type[] arguments = type.GetGenericArguments();
				var entries = new JsonObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					entries[KeyToText(entry.Key, arguments[0])] = ToNode(entry.Value, arguments[1]);
				}
				return entries;
			}
			var fields = new JsonObject();
			ES2Type.Get(type).Write(value, new ES2Writer(fields));
			return fields;
		}

		public static object FromNode(JsonNode node, Type type)
		{
			if (node == null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type == typeof(string))
			{
				return node.GetValue<string>();
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, node.GetValue<string>());
			}
			if (type == typeof(bool))
			{
				return node.GetValue<bool>();
			}
			if (type == typeof(byte))
			{
				return node.GetValue<byte>();
			}
			if (type == typeof(int))
			{
				return node.GetValue<int>();
			}
			if (type == typeof(long))
			{
				return node.GetValue<long>();
			}
			if (type == typeof(float))
			{
				return node.GetValue<float>();
			}
			if (type == typeof(double))
			{
				return node.GetValue<double>();
			}
			if (IsGeneric(type, typeof(List<>)))
			{
				Type itemType = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				foreach (JsonNode item in node.AsArray())
				{
					list.Add(FromNode(item, itemType));
				}
				return list;
			}
			if (IsGeneric(type, typeof(HashSet<>)))
			{
				Type itemType = type.GetGenericArguments()[0];
				object set = Activator.CreateInstance(type);
				var add = type.GetMethod("Add");
				foreach (JsonNode item in node.AsArray())
				{
					add.Invoke(set, new object[] { FromNode(item, itemType) });
				}
				return set;
			}
			if (IsGeneric(type, typeof(Dictionary<,>)))
			{
				Type[] arguments = type.GetGenericArguments();
				var dictionary = (IDictionary)Activator.CreateInstance(type);
				foreach (KeyValuePair<string, JsonNode> entry in node.AsObject())
				{
					dictionary[KeyFromText(entry.Key, arguments[0])] = FromNode(entry.Value, arguments[1]);
				}
				return dictionary;
			}
			return ES2Type.Get(type).Read(new ES2Reader(node.AsObject()));
		}

		static bool IsGeneric(Type type, Type definition)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == definition;
		}

		static string KeyToText(object key, Type type)
		{
			if (type == typeof(string) || type.IsEnum)
			{
				return key.ToString();
			}
			if (type == typeof(int) || type == typeof(long) || type == typeof(byte) || type == typeof(bool))
			{
				return Convert.ToString(key, CultureInfo.InvariantCulture);
			}
			// Other key types throw here, whereas Easy Save 2 saves dictionary keys of any type it
			// supports.
			throw new NotSupportedException("ES2: a dictionary key of type " + type + " cannot be saved");
		}

		static object KeyFromText(string text, Type type)
		{
			if (type == typeof(string))
			{
				return text;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text);
			}
			if (type == typeof(int) || type == typeof(long) || type == typeof(byte) || type == typeof(bool))
			{
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}
			throw new NotSupportedException("ES2: a dictionary key of type " + type + " cannot be read");
		}
	}
}
