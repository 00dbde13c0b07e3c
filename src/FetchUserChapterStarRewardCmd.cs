/*
 * Fetch command that, on receiving, reads UserChapterStarReward as a list of bytes after the base
 * FetchCmd fields; the list starts as null and the request adds nothing.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserChapterStarRewardCmd : FetchCmd
{
  public List<byte> UserChapterStarReward;

  public FetchUserChapterStarRewardCmd()
  {
    SetFetchCmd("fetchuseruserchapterStarreward", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("UserChapterStarReward", UserChapterStarReward);
    }
  }
}
