/*
 * Fetch command that reads UserItemsValues, an int list, from the reply; the request carries only
 * the base FetchCmd fields.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserItemsCmd : FetchCmd
{
  public List<int> UserItemsValues;

  public FetchUserItemsCmd()
  {
    SetFetchCmd("fetchuseritems", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("UserItemsValues", UserItemsValues);
    }
  }
}
