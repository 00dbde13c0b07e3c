/*
 * Fetch command that, on receiving, reads kitchen state in a fixed order (CookingBegin, RecipeIds,
 * ReadyFoodKeys, ReadyFoodValues), the same values the single-value kitchen fetch commands read
 * one at a time; the three lists start as null.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserKitchenCmd : FetchCmd
{
  public long CookingBegin;
  public List<int> RecipeIds;
  public List<int> ReadyFoodKeys;
  public List<int> ReadyFoodValues;

  public FetchUserKitchenCmd()
  {
    SetFetchCmd("fetchuserkitchen",false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("CookingBegin", ref CookingBegin);
      ar.DoSomething("RecipeIds", RecipeIds);         
      ar.DoSomething("ReadyFoodKeys", ReadyFoodKeys);
      ar.DoSomething("ReadyFoodValues", ReadyFoodValues); 
    }
  }
}
