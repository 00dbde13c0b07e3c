// Stand-in of Pomelo protobuf: reads a message's fields by its schema into a JsonObject (numbers as long or double, repeated fields as JsonArray, messages as JsonObject).
using System;
using System.Buffers.Binary;
using System.Text;
using SimpleJson;

namespace PomeloProtobuf
{
	internal static class MsgDecoder
	{
		/// <summary>
		/// Reads the bytes from offset up to end. uInt32, sInt32 and int32 give long, float and double
		/// give double, the same types that SimpleJson gives for JSON. Repeated numbers are read packed
		/// or one by one; fields whose tag is not in the schema are skipped. Throws FormatException
		/// when the bytes don't fit the schema.
		/// </summary>
		public static JsonObject Decode(MessageProto proto, byte[] buffer, int offset, int end)
		{
			JsonObject message = new JsonObject();
			while (offset < end)
			{
				uint key = ReadVarint(buffer, ref offset, end);
				uint tag = key >> 3;
				uint wireType = key & 7;
				FieldProto field = proto.FieldByTag(tag);
				if (field == null)
				{
					Skip(buffer, ref offset, end, wireType);
					continue;
				}
				if (field.Option != FieldOption.Repeated)
				{
					message[field.Name] = ReadValue(proto, field, wireType, buffer, ref offset, end);
					continue;
				}
				object existing;
				JsonArray list = message.TryGetValue(field.Name, out existing) ? existing as JsonArray : null;
				if (list == null)
				{
					list = new JsonArray();
					message[field.Name] = list;
				}
				if (wireType == 2 && MessageProto.IsNumber(field.Type))
				{
					int stop = ReadLength(buffer, ref offset, end);
					while (offset < stop)
					{
						list.Add(ReadValue(proto, field, MessageProto.WireType(field.Type), buffer, ref offset, stop));
					}
				}
				else
				{
					list.Add(ReadValue(proto, field, wireType, buffer, ref offset, end));
				}
			}
			return message;
		}

		private static object ReadValue(MessageProto scope, FieldProto field, uint wireType, byte[] buffer, ref int offset, int end)
		{
			if (wireType != MessageProto.WireType(field.Type))
			{
				throw new FormatException("field '" + field.Name + "' has wire type " + wireType);
			}
			switch (field.Type)
			{
				case "uInt32":
					return (long)ReadVarint(buffer, ref offset, end);
				case "sInt32":
				case "int32":
					int start = offset;
					ReadVarint(buffer, ref offset, end);
					byte[] varint = new byte[offset - start];
					Array.Copy(buffer, start, varint, 0, varint.Length);
					return (long)Decoder.decodeSInt32(varint);
				case "float":
					Need(offset, 4, end);
					offset += 4;
					return (double)BinaryPrimitives.ReadSingleLittleEndian(new ReadOnlySpan<byte>(buffer, offset - 4, 4));
				case "double":
					Need(offset, 8, end);
					offset += 8;
					return BinaryPrimitives.ReadDoubleLittleEndian(new ReadOnlySpan<byte>(buffer, offset - 8, 8));
				case "string":
					int stringEnd = ReadLength(buffer, ref offset, end);
					string text = Encoding.UTF8.GetString(buffer, offset, stringEnd - offset);
					offset = stringEnd;
					return text;
				default:
					MessageProto inner = scope.Resolve(field.Type);
					if (inner == null)
					{
						throw new FormatException("unknown type '" + field.Type + "'");
					}
					int messageEnd = ReadLength(buffer, ref offset, end);
					JsonObject message = Decode(inner, buffer, offset, messageEnd);
					offset = messageEnd;
					return message;
			}
		}

		/// <summary>Reads a varint that must end before end.</summary>
		private static uint ReadVarint(byte[] buffer, ref int offset, int end)
		{
			int length;
			uint value = Decoder.decodeUInt32(offset, buffer, out length);
			if (length == 0 || offset + length > end || buffer[offset + length - 1] >= 0x80)
			{
				throw new FormatException("varint runs past the end at " + offset);
			}
			offset += length;
			return value;
		}

		/// <summary>Reads a length and returns where the bytes it counts end.</summary>
		private static int ReadLength(byte[] buffer, ref int offset, int end)
		{
			uint length = ReadVarint(buffer, ref offset, end);
			Need(offset, length, end);
			return offset + (int)length;
		}

		private static void Need(int offset, uint count, int end)
		{
			if (count > (uint)(end - offset))
			{
				throw new FormatException("field runs past the end at " + offset);
			}
		}

		private static void Skip(byte[] buffer, ref int offset, int end, uint wireType)
		{
			switch (wireType)
			{
				case 0:
					while (offset < end && buffer[offset] >= 0x80)
					{
						offset++;
					}
					Need(offset, 1, end);
					offset++;
					break;
				case 1:
					Need(offset, 8, end);
					offset += 8;
					break;
				case 2:
					offset = ReadLength(buffer, ref offset, end);
					break;
				case 5:
					Need(offset, 4, end);
					offset += 4;
					break;
				default:
					throw new FormatException("unknown wire type " + wireType + " at " + offset);
			}
		}
	}
}
