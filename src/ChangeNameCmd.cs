/*
 * Upload command "changename" that writes NewName after the base class fields, but only when the
 * archive is sending.
 */
using PelviRio;

public class ChangeNameCmd : UploadCmd
{
    public string NewName;

    public ChangeNameCmd()
    {
        SetUploadCmd("changename");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("NewName", ref NewName);
        }
    }
}
