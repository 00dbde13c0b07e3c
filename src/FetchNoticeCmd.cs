/*
 * Fetch command "fetchnotice". The request carries Version, Progress, Lang and LastNoticeID, and
 * the reply fills Datas with NoticeData records.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchNoticeCmd : FetchCmd
{
    public string Version;
    public int Progress;
    public string Lang;
    public string LastNoticeID;
    public List<NoticeData> Datas = new List<NoticeData>();
    public FetchNoticeCmd()
    {
        SetFetchCmd("fetchnotice");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("Version", ref Version);
            ar.DoSomething("Progress", ref Progress);
            ar.DoSomething("Lang", ref Lang);
            ar.DoSomething("LastNoticeID", ref LastNoticeID);
        }
        else if (ar.IsReceiving())
        {
            // The wire key is "Data" while the field is named Datas. Renaming either side breaks
            // the mapping.
            ar.DoSomething<NoticeData>("Data", Datas);
        }
    }
}
