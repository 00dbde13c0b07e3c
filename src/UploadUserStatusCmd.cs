/*
 * Upload command that writes five status integers in a fixed order when sending; unlike the
 * single-value upload commands, it reads nothing from the managers, so every field stays 0 unless
 * the caller sets it before sending.
 */
using PelviRio;

public class UploadUserStatusCmd: UploadCmd
{
  public int Progress = 0;
  public int UnlockWorld = 0;
  public int StarRewardID = 0;
  public int KitchenUnlockIndex = 0;
  public int KitchenStoreUnlockTimes = 0;

  public UploadUserStatusCmd() :
    base()
  {
    SetUploadCmd("uploaduserstatuscmd");
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("Progress", ref Progress);
      ar.DoSomething("UnlockWorld", ref UnlockWorld);
      ar.DoSomething("StarRewardID", ref StarRewardID);
      ar.DoSomething("KitchenUnlockIndex", ref KitchenUnlockIndex);
      ar.DoSomething("KitchenStoreUnlockTimes", ref KitchenStoreUnlockTimes);
    }
  }
}
