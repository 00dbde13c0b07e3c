/*
 * Upload command that stores the cleared-level count as Progress at construction and writes it
 * only in the sending direction.
 */
using PelviRio;

public class UploadMainLevleCmd : UploadCmd
{
  public int Progress;

  public UploadMainLevleCmd() :
    base()
  {
    SetUploadCmd("uploadmainlevle");
    //Link
    Progress = UserStatusManager.Instance.GetClearedLevel();
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("Progress", ref Progress);
    }
  }
}
