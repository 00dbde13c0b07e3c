using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleJson;

namespace PelviRio
{
	/// <summary>
	/// The receiving archive: reads each value out of its JsonObject (as SimpleJson or the protobuf
	/// decoder give them: long, double, string, JsonObject, JsonArray) and converts it to the field's
	/// type. A name that is missing or null leaves the field as it is; a list is cleared and filled
	/// only when its entry is there, and a null list stays null.
	/// </summary>
	public class ArchiveI : IArchive
	{
		private JsonObject m_Json;

		public ArchiveI(JsonObject json)
		{
			m_Json = json;
		}

		public bool IsSending()
		{
			return false;
		}

		public bool IsReceiving()
		{
			return true;
		}

		public void DoSomething(ISerializable t)
		{
			t.Serialize(this);
		}

		public void DoSomething(string tName, ISerializable t)
		{
			object value;
			if (t != null && TryGet(tName, out value) && value is JsonObject)
			{
				t.Serialize(new ArchiveI((JsonObject)value));
			}
		}

		public void DoSomething(string tName, ref byte t)
		{
			object value;
			if (TryGet(tName, out value))
			{
				t = Convert.ToByte(value, CultureInfo.InvariantCulture);
			}
		}

		public void DoSomething(string tName, ref ushort t)
		{
			object value;
			if (TryGet(tName, out value))
			{
				t = Convert.ToUInt16(value, CultureInfo.InvariantCulture);
			}
		}

		public void DoSomething(string tName, ref int t)
		{
			object value;
			if (TryGet(tName, out value))
			{
				t = Convert.ToInt32(value, CultureInfo.InvariantCulture);
			}
		}

		public void DoSomething(string tName, ref uint t)
		{
			object value;
			if (TryGet(tName, out value))
			{
				t = Convert.ToUInt32(value, CultureInfo.InvariantCulture);
			}
		}

		public void DoSomething(string tName, ref long t)
		{
			object value;
			if (TryGet(tName, out value))
			{
				t = Convert.ToInt64(value, CultureInfo.InvariantCulture);
			}
		}

		public void DoSomething(string tName, ref ulong t)
		{
			object value;
			if (TryGet(tName, out value))
			{
				t = Convert.ToUInt64(value, CultureInfo.InvariantCulture);
			}
		}

		public void DoSomething(string tName, ref float t)
		{
			object value;
			if (TryGet(tName, out value))
			{
				t = Convert.ToSingle(value, CultureInfo.InvariantCulture);
			}
		}

		public void DoSomething(string tName, ref double t)
		{
			object value;
			if (TryGet(tName, out value))
			{
				t = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// A number is read as its text; a nested object or array as its JSON.
		/// </summary>
		public void DoSomething(string tName, ref string t)
		{
			object value;
			if (TryGet(tName, out value))
			{
				t = Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		public void DoSomething(string tName, List<string> t)
		{
			IEnumerable items;
			if (TryGetList(tName, t, out items))
			{
				foreach (object item in items)
				{
					t.Add(Convert.ToString(item, CultureInfo.InvariantCulture));
				}
			}
		}

		public void DoSomething(string tName, List<int> t)
		{
			IEnumerable items;
			if (TryGetList(tName, t, out items))
			{
				foreach (object item in items)
				{
					t.Add(Convert.ToInt32(item, CultureInfo.InvariantCulture));
				}
			}
		}

		public void DoSomething(string tName, List<byte> t)
		{
			IEnumerable items;
			if (TryGetList(tName, t, out items))
			{
				foreach (object item in items)
				{
					t.Add(Convert.ToByte(item, CultureInfo.InvariantCulture));
				}
			}
		}

		public void DoSomething(string tName, List<long> t)
		{
			IEnumerable items;
			if (TryGetList(tName, t, out items))
			{
				foreach (object item in items)
				{
					t.Add(Convert.ToInt64(item, CultureInfo.InvariantCulture));
				}
			}
		}

		/// <summary>
		/// Each object of the array becomes a new T that reads itself from it.
		/// </summary>
		public void DoSomething<T>(string tName, List<T> t)
			where T : ISerializable, new()
		{
			IEnumerable items;
			if (TryGetList(tName, t, out items))
			{
				foreach (object item in items)
				{
					JsonObject inner = item as JsonObject;
					if (inner != null)
					{
						T element = new T();
						element.Serialize(new ArchiveI(inner));
						t.Add(element);
					}
				}
			}
		}

		public void DoSomething(string tName, ref ObscuredByte t)
		{
			byte plain = t;
			DoSomething(tName, ref plain);
			t = plain;
		}

		public void DoSomething(string tName, ref ObscuredUShort t)
		{
			ushort plain = t;
			DoSomething(tName, ref plain);
			t = plain;
		}

		public void DoSomething(string tName, ref ObscuredUInt t)
		{
			uint plain = t;
			DoSomething(tName, ref plain);
			t = plain;
		}

		public void DoSomething(string tName, ref ObscuredULong t)
		{
			ulong plain = t;
			DoSomething(tName, ref plain);
			t = plain;
		}

		public void DoSomething(string tName, ref ObscuredFloat t)
		{
			float plain = t;
			DoSomething(tName, ref plain);
			t = plain;
		}

		public void DoSomething(string tName, ref ObscuredDouble t)
		{
			double plain = t;
			DoSomething(tName, ref plain);
			t = plain;
		}

		public void DoSomething(string tName, ref ObscuredString t)
		{
			string plain = t;
			DoSomething(tName, ref plain);
			t = plain;
		}

		private bool TryGet(string tName, out object value)
		{
			return m_Json.TryGetValue(tName, out value) && value != null;
		}

		/// <summary>
		/// True, with the list already cleared, when the list is given and its entry is an array.
		/// </summary>
		private bool TryGetList(string tName, IList list, out IEnumerable items)
		{
			object value;
			items = null;
			if (list == null || !TryGet(tName, out value) || value is string || !(value is IEnumerable))
			{
				return false;
			}
			items = (IEnumerable)value;
			list.Clear();
			return true;
		}
	}
}
