/*
 * Upload command that captures UnlockWorld from UserStatusManager at construction; Serialize
 * writes it after the base fields only when sending.
 */
using PelviRio;

public class UploadUnlockWorldCmd : UploadCmd
{
  public int UnlockWorld;

  public UploadUnlockWorldCmd() :
    base()
  {
    SetUploadCmd("uploadunlockworld");
    //Link
    UnlockWorld = UserStatusManager.Instance.GetUnlockWorld();
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("UnlockWorld", ref UnlockWorld);
    }
  }
}
