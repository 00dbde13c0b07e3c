/*
 * Upload command that, on sending, writes UserLevelStarNums under the key
 * "KitchenStoreUnlockTimes" and then UserChapterStarReward; unlike sibling upload commands, its
 * constructor leaves both lists null for the caller to fill.
 */
using System.Collections.Generic;
using PelviRio;

public class UploadUserLevelDataCmd : UploadCmd
{
  public List<int> UserLevelStarNums;
  public List<int> UserChapterStarReward;

  public UploadUserLevelDataCmd() :
    base()
  {
    SetUploadCmd("uploaduserleveldata");
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("KitchenStoreUnlockTimes", UserLevelStarNums);
      ar.DoSomething("UserChapterStarReward", UserChapterStarReward);
    }
  }
}
