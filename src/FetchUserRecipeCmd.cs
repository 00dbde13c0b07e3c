/*
 * Fetch command that, on receiving, reads RecipeLevelKeys as ints and then RecipeLevelValues as
 * bytes; the two lists are read separately and both start as null.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserRecipeCmd : FetchCmd
{
  public List<int> RecipeLevelKeys;
  public List<byte> RecipeLevelValues;

  public FetchUserRecipeCmd()
  {
    SetFetchCmd("fetchuserrecipe", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("RecipeLevelKeys", RecipeLevelKeys);
      ar.DoSomething("RecipeLevelValues", RecipeLevelValues);
    }
  }
}
