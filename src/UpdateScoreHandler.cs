/*
 * Receives the answer to a score upload. The reply is decoded and logged, but no local data
 * changes on success or failure.
 */
using PelviRio;
using SimpleJson;

public class UpdateScoreHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UpdateScoreCmd();
	
	public UpdateScoreHandler()
		: base()
	{
	}
	
	public void Execute(JsonObject param)
	{
        UpdateScoreCmd cmd = new UpdateScoreCmd();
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
