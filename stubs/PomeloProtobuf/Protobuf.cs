// Stand-in of Pomelo protobuf: Protobuf, which encodes a route's message by the schema given for that route and decodes it back.
using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

namespace PomeloProtobuf
{
	/// <summary>
	/// The schema is a JSON object with one entry per route, "route": { "required uInt32 Id": 1,
	/// "repeated Item Items": 2, "message Item": { ... } }; top-level "message X" entries are seen by
	/// every route. Types: uInt32, sInt32, int32 (zigzag, as sInt32), float, double, string and messages.
	/// </summary>
	public class Protobuf
	{
		private readonly Dictionary<string, MessageProto> encodeRoutes;
		private readonly Dictionary<string, MessageProto> decodeRoutes;

		public Protobuf(JsonObject encodeProtos, JsonObject decodeProtos)
		{
			encodeRoutes = Routes(encodeProtos);
			decodeRoutes = ReferenceEquals(encodeProtos, decodeProtos) ? encodeRoutes : Routes(decodeProtos);
		}

		/// <summary>The message's bytes, or null when the route has no schema or the message doesn't fit it.</summary>
		public byte[] encode(string route, JsonObject msg)
		{
			MessageProto proto;
			if (route == null || msg == null || !encodeRoutes.TryGetValue(route, out proto))
			{
				Debug.LogWarning("Protobuf: no message or no schema to encode route '" + route + "'");
				return null;
			}
			try
			{
				return MsgEncoder.Encode(proto, msg);
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
			{
				Debug.LogWarning("Protobuf: can't encode route '" + route + "': " + e.Message);
				return null;
			}
		}

		/// <summary>The message read from the bytes; throws when the route has no schema or the bytes don't fit it.</summary>
		public JsonObject decode(string route, byte[] buffer)
		{
			MessageProto proto;
			if (route == null || !decodeRoutes.TryGetValue(route, out proto))
			{
				throw new ArgumentException("Protobuf: no schema to decode route '" + route + "'");
			}
			return MsgDecoder.Decode(proto, buffer, 0, buffer.Length);
		}

		private static Dictionary<string, MessageProto> Routes(JsonObject protos)
		{
			Dictionary<string, MessageProto> routes = new Dictionary<string, MessageProto>();
			if (protos == null)
			{
				return routes;
			}
			MessageProto top = new MessageProto(protos, null);
			foreach (KeyValuePair<string, object> entry in protos)
			{
				if (entry.Value is JsonObject description && !entry.Key.StartsWith("message ", StringComparison.Ordinal))
				{
					routes[entry.Key] = new MessageProto(description, top);
				}
			}
			return routes;
		}
	}
}
