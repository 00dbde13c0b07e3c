using UnityEngine;
using PelviRio;

/// <summary>
/// Passes the protocol factory to the base class and adds nothing of its own.
/// </summary>
public class HandlerFactory : HandlerFactoryBase
{
	public HandlerFactory(ProtocolFactoryBase factory) : base(factory)
	{

	}
}
