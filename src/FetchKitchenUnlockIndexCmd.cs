/*
 * Fetch command that adds nothing to the request and, on receiving, reads KitchenUnlockIndex after
 * the base FetchCmd fields.
 */
using PelviRio;

public class FetchKitchenUnlockIndexCmd : FetchCmd
{
  public int KitchenUnlockIndex;
  
  public FetchKitchenUnlockIndexCmd()
  {
    SetFetchCmd("fetchkitchenunlockindex", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("KitchenUnlockIndex", ref KitchenUnlockIndex);
    }
  }
}
