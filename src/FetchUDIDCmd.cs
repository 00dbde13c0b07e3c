/*
 * Fetch command "fetchudid". It sends IconData, Progress, TotalStar and DID alongside the base
 * UDID. On receipt it overwrites the inherited UDID with the one in the reply.
 */
using PelviRio;

public class FetchUDIDCmd : FetchCmd
{
    public string IconData;
    public int Progress;
    public int TotalStar;
    public string DID;

    public FetchUDIDCmd()
    {
        SetFetchCmd("fetchudid");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("IconData", ref IconData);
            ar.DoSomething("Progress", ref Progress);
            ar.DoSomething("TotalStar", ref TotalStar);
            ar.DoSomething("DID", ref DID);
        }
        else if (ar.IsReceiving())
        {
            // The base class only writes UDID when sending, so reading it back has to happen here.
            ar.DoSomething("UDID", ref UDID);
        }
    }
}
