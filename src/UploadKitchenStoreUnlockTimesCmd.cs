/*
 * Upload command that reads KitchenStoreUnlockTimes from UserStatusManager at construction and
 * writes that captured value only when sending, using SetUploadCmd's default flags.
 */
using PelviRio;

public class UploadKitchenStoreUnlockTimesCmd : UploadCmd
{
  public int KitchenStoreUnlockTimes;

  public UploadKitchenStoreUnlockTimesCmd() :
    base()
  {
    SetUploadCmd("uploadkitchenstoreunlocktimes");
    //Link
    KitchenStoreUnlockTimes = UserStatusManager.Instance.GetKitchenStoreUnlockTimes();
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("KitchenStoreUnlockTimes", ref KitchenStoreUnlockTimes);
    }
  }
}
