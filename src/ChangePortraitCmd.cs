/*
 * Upload command "changeportrait" that sends the current user's icon data after the base class
 * fields when the archive is sending.
 */
using PelviRio;

public class ChangePortraitCmd : UploadCmd
{
    public string IconData;

    public ChangePortraitCmd()
    {
        SetUploadCmd("changeportrait");
        // This value is captured once, at construction. A portrait changed afterwards is sent only
        // if IconData is reassigned.
        IconData = UserStatusManager.Instance.GetIconData();
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);
        if (ar.IsSending())
        {
            ar.DoSomething("IconData", ref IconData);
        }
    }
}
