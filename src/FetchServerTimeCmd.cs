/*
 * Fetch command "fetchservertime" that sends the base UDID and reads TimeStamp from the reply,
 * keeping it as a string.
 */
using PelviRio;

public class FetchServerTimeCmd : FetchCmd
{
    public string TimeStamp;

    public FetchServerTimeCmd()
    {
        SetFetchCmd("fetchservertime");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);
        if (ar.IsReceiving())
        {
            ar.DoSomething("TimeStamp", ref TimeStamp);
        }
    }
}
