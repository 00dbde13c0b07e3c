/*
 * Fetch command that reads UserAllyExps from the reply; the list field starts as null because it
 * is not created at construction.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserAllyExpsCmd : FetchCmd
{
  public List<int> UserAllyExps;

  public FetchUserAllyExpsCmd()
  {
    SetFetchCmd("fetchuserallyexps", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("UserAllyExps", UserAllyExps);
    }
  }
}
