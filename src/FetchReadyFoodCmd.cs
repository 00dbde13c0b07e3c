/*
 * Fetch command that, on receiving, reads ReadyFoodKeys and then ReadyFoodValues as two int lists;
 * both lists are created at construction, so they are non-null when read into.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchReadyFoodCmd : FetchCmd
{
  public List<int> ReadyFoodKeys = new List<int>();
  public List<int> ReadyFoodValues = new List<int>();

  public FetchReadyFoodCmd()
  {
    SetFetchCmd("fetchreadyfood", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("ReadyFoodKeys", ReadyFoodKeys);
      ar.DoSomething("ReadyFoodValues", ReadyFoodValues);
    }
  }
}
