/*
 * Fetch command "fetchuserallyskillindexes" that, on receiving, reads UserAllySkillIndexes after
 * the base fields; the request carries no extra data and the list starts as null.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserAllySkillIndexesCmd : FetchCmd
{
  public List<int> UserAllySkillIndexes;

  public FetchUserAllySkillIndexesCmd()
  {
    SetFetchCmd("fetchuserallyskillindexes", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("UserAllySkillIndexes", UserAllySkillIndexes);
    }
  }
}
