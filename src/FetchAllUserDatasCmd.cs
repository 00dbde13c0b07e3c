/*
 * Fetch command "fetchalluserdatas". It sends only the base UDID, and on receipt it fills
 * IconData, Progress and DataJson from the reply.
 */
using PelviRio;

public class FetchAllUserDatasCmd : FetchCmd
{
    public string IconData;
    public int Progress;
    public string DataJson;

    public FetchAllUserDatasCmd()
    {
        SetFetchCmd("fetchalluserdatas");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsReceiving())
        {
            ar.DoSomething("IconData", ref IconData);
            ar.DoSomething("Progress", ref Progress);
            ar.DoSomething("DataJson", ref DataJson);
        }
    }
}
