/*
 * Maps protocol message ids to network handlers. Registering a handler also registers its message
 * with the shared protocol factory, and a lookup uses an incoming message's id to return the
 * matching handler.
 */
using System.Collections.Generic;
namespace PelviRio
{
	public class HandlerFactoryBase
	{
		private ProtocolFactoryBase			m_ProtocolFactory;
		private Dictionary<string, INetworkHandlerBase> m_Handlers		   = new  Dictionary<string, INetworkHandlerBase>();
		public  Dictionary<string, INetworkHandlerBase>  Handlers { get { return m_Handlers; } }
		public  ProtocolFactoryBase						 ProtocolFactory { get { return m_ProtocolFactory; } }

		public HandlerFactoryBase(ProtocolFactoryBase factory)
		{
			m_ProtocolFactory = factory;
		}

		public INetworkHandlerBase GetHandler(IProtocolMessageBase cmd)
		{
			INetworkHandlerBase Handler = null;
			try
			{
				// An unregistered id is logged and leaves Handler null, so callers must check the
				// result before using it.
				Handler = m_Handlers[cmd.GetId()];
			}
			catch (KeyNotFoundException)
			{
				GameDebug.LogError("Handler not found,please check the Handler is Register,Id = " + cmd.GetId());
			}
			return Handler;
		}

		public void RegisterHandler(INetworkHandlerBase Handler)
		{
			IProtocolMessageBase message = Handler.GetProtocolMessage();
			m_ProtocolFactory.RegisterMessage(message);
			// A second handler with the same id replaces the first instead of throwing.
			m_Handlers[message.GetId()] = Handler;
		}
	}
}
