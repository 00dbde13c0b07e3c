/*
 * Receives the server's answer to deleting stored social messages. It only decodes and logs the
 * reply and changes no local state.
 */
using PelviRio;
using SimpleJson;

public class DelSocialInfosHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new DelSocialInfosCmd();

	public DelSocialInfosHandler()
		: base()
	{
	}

	public void Execute(JsonObject param)
	{
		DelSocialInfosCmd cmd = new DelSocialInfosCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowUploadExecuteLog(cmd);

		if (cmd.code == CmdCode.RespondSuccess)
		{
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
