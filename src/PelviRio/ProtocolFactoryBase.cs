using System;
using System.Collections.Generic;

namespace PelviRio
{
	/// <summary>
	/// Knows one message type per command id and makes fresh messages of it.
	/// </summary>
	public class ProtocolFactoryBase
	{
		private Dictionary<string, Type> m_Messages = new Dictionary<string, Type>();

		public ProtocolFactoryBase()
		{
		}

		/// <summary>
		/// Registers the message's type under its id; a second message with the same id replaces the first.
		/// </summary>
		public void RegisterMessage(IProtocolMessageBase message)
		{
			m_Messages[message.GetId()] = message.GetType();
		}

		/// <summary>
		/// A fresh message for a registered id, or null for an unknown one.
		/// </summary>
		public ProtocolMessage CreateProtocolMessage(string id)
		{
			Type type;
			if (id != null && m_Messages.TryGetValue(id, out type))
			{
				return Activator.CreateInstance(type) as ProtocolMessage;
			}
			return null;
		}
	}
}
