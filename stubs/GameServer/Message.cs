// The fields of a request that the command and web routes read, as text, a number or a list of texts; a
// missing or unreadable field gives "", 0 or an empty list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleJson;

namespace GameServer
{
	internal static class Message
	{
		public static string Text(JsonObject message, string name)
		{
			object value;
			if (message.TryGetValue(name, out value) && value != null)
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			return string.Empty;
		}

		public static int Int(JsonObject message, string name)
		{
			object value;
			if (message.TryGetValue(name, out value) && value != null)
			{
				try
				{
					return Convert.ToInt32(value, CultureInfo.InvariantCulture);
				}
				catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
				{
				}
			}
			return 0;
		}

		public static List<string> Texts(JsonObject message, string name)
		{
			List<string> texts = new List<string>();
			object value;
			if (message.TryGetValue(name, out value) && value is IEnumerable && !(value is string))
			{
				foreach (object item in (IEnumerable)value)
				{
					if (item != null)
					{
						texts.Add(Convert.ToString(item, CultureInfo.InvariantCulture));
					}
				}
			}
			return texts;
		}
	}
}
