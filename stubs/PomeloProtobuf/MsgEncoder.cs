// Stand-in of Pomelo protobuf: writes a message's fields by its schema (key = tag << 3 | wire type; varints, zigzag, little-endian float and double, length-delimited strings and messages, packed repeated numbers).
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PomeloProtobuf
{
	internal static class MsgEncoder
	{
		/// <summary>
		/// The message is a string-keyed dictionary; keys without a field in the schema and null values
		/// are left out. Throws FormatException when a required field is missing or a type is unknown,
		/// and the Convert exceptions when a value doesn't fit its field's type.
		/// </summary>
		public static byte[] Encode(MessageProto proto, object message)
		{
			MemoryStream stream = new MemoryStream();
			WriteMessage(stream, proto, message);
			return stream.ToArray();
		}

		private static void WriteMessage(MemoryStream stream, MessageProto proto, object message)
		{
			foreach (FieldProto field in proto.Fields)
			{
				object value;
				if (!TryGetField(message, field.Name, out value) || value == null)
				{
					if (field.Option == FieldOption.Required)
					{
						throw new FormatException("required field '" + field.Name + "' is missing");
					}
					continue;
				}
				if (field.Option != FieldOption.Repeated)
				{
					WriteKey(stream, field.Tag, MessageProto.WireType(field.Type));
					WriteValue(stream, proto, field.Type, value);
					continue;
				}
				IEnumerable items = value as IEnumerable;
				if (items == null || value is string)
				{
					throw new FormatException("repeated field '" + field.Name + "' is not a list");
				}
				if (MessageProto.IsNumber(field.Type))
				{
					MemoryStream packed = new MemoryStream();
					foreach (object item in items)
					{
						WriteValue(packed, proto, field.Type, item);
					}
					if (packed.Length > 0)
					{
						WriteKey(stream, field.Tag, 2);
						Write(stream, Encoder.encodeUInt32((uint)packed.Length));
						packed.WriteTo(stream);
					}
				}
				else
				{
					foreach (object item in items)
					{
						WriteKey(stream, field.Tag, MessageProto.WireType(field.Type));
						WriteValue(stream, proto, field.Type, item);
					}
				}
			}
		}

		private static void WriteValue(MemoryStream stream, MessageProto scope, string type, object value)
		{
			switch (type)
			{
				case "uInt32":
					Write(stream, Encoder.encodeUInt32(Convert.ToUInt32(value, CultureInfo.InvariantCulture)));
					break;
				case "sInt32":
				case "int32":
					Write(stream, Encoder.encodeSInt32(Convert.ToInt32(value, CultureInfo.InvariantCulture)));
					break;
				case "float":
					byte[] four = new byte[4];
					BinaryPrimitives.WriteSingleLittleEndian(four, Convert.ToSingle(value, CultureInfo.InvariantCulture));
					Write(stream, four);
					break;
				case "double":
					byte[] eight = new byte[8];
					BinaryPrimitives.WriteDoubleLittleEndian(eight, Convert.ToDouble(value, CultureInfo.InvariantCulture));
					Write(stream, eight);
					break;
				case "string":
					WriteDelimited(stream, Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture)));
					break;
				default:
					MessageProto inner = scope.Resolve(type);
					if (inner == null)
					{
						throw new FormatException("unknown type '" + type + "'");
					}
					WriteDelimited(stream, Encode(inner, value));
					break;
			}
		}

		private static bool TryGetField(object message, string name, out object value)
		{
			value = null;
			if (message is IDictionary<string, object> generic)
			{
				return generic.TryGetValue(name, out value);
			}
			if (message is IDictionary plain && plain.Contains(name))
			{
				value = plain[name];
				return true;
			}
			return false;
		}

		private static void WriteKey(MemoryStream stream, uint tag, uint wireType)
		{
			Write(stream, Encoder.encodeUInt32((tag << 3) | wireType));
		}

		private static void WriteDelimited(MemoryStream stream, byte[] bytes)
		{
			Write(stream, Encoder.encodeUInt32((uint)bytes.Length));
			Write(stream, bytes);
		}

		private static void Write(MemoryStream stream, byte[] bytes)
		{
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
