/*
 * Fetch command "fetchmainlevle" that sends the base UDID and reads Progress from the reply.
 */
using PelviRio;

public class FetchMainLevleCmd : FetchCmd
{
    public int Progress;

    public FetchMainLevleCmd()
    {
        SetFetchCmd("fetchmainlevle");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsReceiving())
        {
            ar.DoSomething("Progress", ref Progress);
        }
    }
}
