/*
 * Upload command that captures KitchenUnlockIndex from UserStatusManager when constructed and
 * sends it after the base fields; nothing extra is read from the reply.
 */
using PelviRio;

public class UploadKitchenUnlockIndexCmd : UploadCmd
{
  public int KitchenUnlockIndex;

  public UploadKitchenUnlockIndexCmd() :
    base()
  {
    SetUploadCmd("uploadkitchenunlockindex");
    //Link
    KitchenUnlockIndex = UserStatusManager.Instance.GetKitchenUnlockIndex();
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("KitchenUnlockIndex", ref KitchenUnlockIndex);
    }
  }
}
