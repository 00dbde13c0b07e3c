/*
 * Fetch command that, on receiving, reads UserAllyExps and then UserAllySkillIndexes; unlike some
 * sibling fetch commands, neither list is created at construction, so both start as null.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserAllyCmd : FetchCmd
{
  public List<int> UserAllyExps;
  public List<int> UserAllySkillIndexes;

  public FetchUserAllyCmd()
  {
    SetFetchCmd("fetchuserally", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("UserAllyExps", UserAllyExps);             
      ar.DoSomething("UserAllySkillIndexes", UserAllySkillIndexes); 
    }
  }
}
