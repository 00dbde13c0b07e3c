/*
 * Builds JSON from an ISerializable by acting as the archive its Serialize method calls into.
 * IsSending is true and IsReceiving is false, so that method knows values flow out. Each
 * DoSomething overload stores one named value in the JsonObject given to the constructor. Nested
 * objects, and each element of an object list, are written through a new ArchiveO over a fresh
 * JsonObject, so the object tree becomes nested JSON of the same shape.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using SimpleJson;

namespace PelviRio
{
	/// <summary>
	/// The sending archive: writes each value into its JsonObject under the given name. Numbers and
	/// strings go in as they are, a nested ISerializable as a JsonObject, a list as a JsonArray (a
	/// null list as null).
	/// </summary>
	public class ArchiveO : IArchive
	{
		/// <summary>
		/// The caller's object, filled in place; once the top-level Serialize call returns, it
		/// holds every value written.
		/// </summary>
		private JsonObject m_Json;

		public ArchiveO(JsonObject json)
		{
			m_Json = json;
		}

		public bool IsSending()
		{
			return true;
		}

		public bool IsReceiving()
		{
			return false;
		}

		/// <summary>
		/// Writes t's values into this same JsonObject under no name of its own, so its keys sit
		/// beside those already there.
		/// </summary>
		public void DoSomething(ISerializable t)
		{
			t.Serialize(this);
		}

		public void DoSomething(string tName, ISerializable t)
		{
			JsonObject inner = new JsonObject();
			t.Serialize(new ArchiveO(inner));
			m_Json[tName] = inner;
		}

		public void DoSomething(string tName, ref byte t)
		{
			m_Json[tName] = t;
		}

		public void DoSomething(string tName, ref ushort t)
		{
			m_Json[tName] = t;
		}

		public void DoSomething(string tName, ref int t)
		{
			m_Json[tName] = t;
		}

		public void DoSomething(string tName, ref uint t)
		{
			m_Json[tName] = t;
		}

		public void DoSomething(string tName, ref long t)
		{
			m_Json[tName] = t;
		}

		public void DoSomething(string tName, ref ulong t)
		{
			m_Json[tName] = t;
		}

		public void DoSomething(string tName, ref float t)
		{
			m_Json[tName] = t;
		}

		public void DoSomething(string tName, ref double t)
		{
			m_Json[tName] = t;
		}

		public void DoSomething(string tName, ref string t)
		{
			m_Json[tName] = t;
		}

		public void DoSomething(string tName, List<string> t)
		{
			m_Json[tName] = ToArray(t);
		}

		public void DoSomething(string tName, List<int> t)
		{
			m_Json[tName] = ToArray(t);
		}

		public void DoSomething(string tName, List<byte> t)
		{
			m_Json[tName] = ToArray(t);
		}

		public void DoSomething(string tName, List<long> t)
		{
			m_Json[tName] = ToArray(t);
		}

		/// <summary>
		/// A null list is stored as JSON null rather than left out, so the key is always present.
		/// Otherwise each element is written into its own JsonObject, in list order; for example,
		/// two items give an array of two objects.
		/// </summary>
		public void DoSomething<T>(string tName, List<T> t)
			where T : ISerializable, new()
		{
			if (t == null)
			{
				m_Json[tName] = null;
				return;
			}
			JsonArray array = new JsonArray();
			foreach (T item in t)
			{
				JsonObject inner = new JsonObject();
				item.Serialize(new ArchiveO(inner));
				array.Add(inner);
			}
			m_Json[tName] = array;
		}

		/// <summary>
		/// The obscured value is cast to its plain type first, so the JSON holds the number or
		/// string itself rather than the wrapper.
		/// </summary>
		public void DoSomething(string tName, ref ObscuredByte t)
		{
			m_Json[tName] = (byte)t;
		}

		public void DoSomething(string tName, ref ObscuredUShort t)
		{
			m_Json[tName] = (ushort)t;
		}

		public void DoSomething(string tName, ref ObscuredUInt t)
		{
			m_Json[tName] = (uint)t;
		}

		public void DoSomething(string tName, ref ObscuredULong t)
		{
			m_Json[tName] = (ulong)t;
		}

		public void DoSomething(string tName, ref ObscuredFloat t)
		{
			m_Json[tName] = (float)t;
		}

		public void DoSomething(string tName, ref ObscuredDouble t)
		{
			m_Json[tName] = (double)t;
		}

		public void DoSomething(string tName, ref ObscuredString t)
		{
			m_Json[tName] = (string)t;
		}

		/// <summary>
		/// Copies the values in list order into a new JsonArray. A null list returns null, which
		/// the callers store under the key as JSON null.
		/// </summary>
		private static JsonArray ToArray<V>(List<V> list)
		{
			if (list == null)
			{
				return null;
			}
			JsonArray array = new JsonArray();
			foreach (V value in list)
			{
				array.Add(value);
			}
			return array;
		}
	}
}
