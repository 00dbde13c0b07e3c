/*
 * A handler executes a JSON command object and returns its protocol message.
 */
using SimpleJson;


namespace PelviRio {
	public interface INetworkHandlerBase {
		void Execute(JsonObject cmd);
    	
		IProtocolMessageBase GetProtocolMessage();
	}
	
}
