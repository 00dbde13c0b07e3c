/*
 * Fetch command whose reply is read into RecipeIds, a list created at construction; the request
 * carries only the base FetchCmd fields.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchRecipeIdsCmd : FetchCmd
{
  public List<int> RecipeIds = new List<int>();

  public FetchRecipeIdsCmd()
  {
    SetFetchCmd("fetchrecipeids", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("RecipeIds", RecipeIds);
    }
  }
}
