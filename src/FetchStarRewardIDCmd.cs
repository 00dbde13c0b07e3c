/*
 * Fetch command "fetchstarrewardid" that reads StarRewardID from the reply after the base metadata
 * and adds no request fields of its own.
 */
using PelviRio;

public class FetchStarRewardIDCmd : FetchCmd
{
  public int StarRewardID;

  public FetchStarRewardIDCmd()
  {
    SetFetchCmd("fetchstarrewardid", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsReceiving())
    {
      ar.DoSomething("StarRewardID", ref StarRewardID);
    }
  }
}
