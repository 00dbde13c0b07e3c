// Stand-in of Pomelo protobuf: the schema of one message, read from its JSON description ("required|optional|repeated <type> <name>": tag, "message <Name>": {...}).
using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJson;

namespace PomeloProtobuf
{
	internal enum FieldOption
	{
		Required,
		Optional,
		Repeated,
	}

	internal class FieldProto
	{
		public FieldOption Option;
		public string Type;
		public string Name;
		public uint Tag;
	}

	/// <summary>
	/// A message's fields in tag order and the messages declared inside it. A field's message type is
	/// looked up in this message, then in the enclosing ones, up to the top level of the schema.
	/// </summary>
	internal class MessageProto
	{
		public readonly List<FieldProto> Fields = new List<FieldProto>();
		private readonly Dictionary<uint, FieldProto> byTag = new Dictionary<uint, FieldProto>();
		private readonly Dictionary<string, MessageProto> nested = new Dictionary<string, MessageProto>();
		private readonly MessageProto parent;

		/// <summary>
		/// Entries that are neither a field nor a "message" are left out; so are fields whose tag is
		/// not a positive number or repeats an earlier tag.
		/// </summary>
		public MessageProto(JsonObject description, MessageProto parent)
		{
			this.parent = parent;
			foreach (KeyValuePair<string, object> entry in description)
			{
				string[] words = entry.Key.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 2 && words[0] == "message" && entry.Value is JsonObject inner)
				{
					nested[words[1]] = new MessageProto(inner, this);
					continue;
				}
				FieldOption option;
				if (words.Length != 3 || !TryOption(words[0], out option))
				{
					continue;
				}
				long tag;
				try
				{
					tag = Convert.ToInt64(entry.Value, CultureInfo.InvariantCulture);
				}
				catch (Exception)
				{
					continue;
				}
				if (tag <= 0 || tag > 0x1FFFFFFF || byTag.ContainsKey((uint)tag))
				{
					continue;
				}
				FieldProto field = new FieldProto();
				field.Option = option;
				field.Type = words[1];
				field.Name = words[2];
				field.Tag = (uint)tag;
				Fields.Add(field);
				byTag[field.Tag] = field;
			}
			Fields.Sort((a, b) => a.Tag.CompareTo(b.Tag));
		}

		public FieldProto FieldByTag(uint tag)
		{
			FieldProto field;
			return byTag.TryGetValue(tag, out field) ? field : null;
		}

		/// <summary>The message type of that name seen from here, or null.</summary>
		public MessageProto Resolve(string typeName)
		{
			for (MessageProto scope = this; scope != null; scope = scope.parent)
			{
				MessageProto found;
				if (scope.nested.TryGetValue(typeName, out found))
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>Types written as varints: uInt32 plainly, sInt32 and int32 zigzag.</summary>
		public static bool IsVarint(string type)
		{
			return type == "uInt32" || type == "sInt32" || type == "int32";
		}

		/// <summary>Types whose repeated values are packed into one length-delimited field.</summary>
		public static bool IsNumber(string type)
		{
			return IsVarint(type) || type == "float" || type == "double";
		}

		/// <summary>Wire type of a field's single value: 0 varint, 1 eight bytes, 5 four bytes, 2 length-delimited.</summary>
		public static uint WireType(string type)
		{
			if (IsVarint(type))
			{
				return 0;
			}
			if (type == "double")
			{
				return 1;
			}
			if (type == "float")
			{
				return 5;
			}
			return 2;
		}

		private static bool TryOption(string word, out FieldOption option)
		{
			switch (word)
			{
				case "required":
					option = FieldOption.Required;
					return true;
				case "optional":
					option = FieldOption.Optional;
					return true;
				case "repeated":
					option = FieldOption.Repeated;
					return true;
				default:
					option = FieldOption.Optional;
					return false;
			}
		}
	}
}
