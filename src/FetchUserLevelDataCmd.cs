/*
 * Fetch command that, on receiving, reads UserLevelStarNums under the archive key
 * "KitchenStoreUnlockTimes" and then UserChapterStarReward; both are byte lists that start as
 * null.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserLevelDataCmd : FetchCmd
{
  public List<byte> UserLevelStarNums;
  public List<byte> UserChapterStarReward;

  public FetchUserLevelDataCmd()
  {
    SetFetchCmd("fetchuserleveldata", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("KitchenStoreUnlockTimes", UserLevelStarNums);
      ar.DoSomething("UserChapterStarReward", UserChapterStarReward);
    }
  }
}
