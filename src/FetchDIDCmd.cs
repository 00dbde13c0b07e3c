/*
 * Fetch command "fetchdid" that sends the base UDID and reads DID from the reply.
 */
using PelviRio;

public class FetchDIDCmd : FetchCmd
{
    public string DID;

    public FetchDIDCmd()
    {
        SetFetchCmd("fetchdid");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsReceiving())
        {
            ar.DoSomething("DID", ref DID);
        }
    }
}
