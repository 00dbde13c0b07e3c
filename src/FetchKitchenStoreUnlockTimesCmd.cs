/*
 * Fetch command that reads one KitchenStoreUnlockTimes integer from the reply; when sending, only
 * the base FetchCmd fields are written.
 */
using PelviRio;

public class FetchKitchenStoreUnlockTimesCmd : FetchCmd
{
  public int KitchenStoreUnlockTimes;
  
  public FetchKitchenStoreUnlockTimesCmd()
  {
    SetFetchCmd("fetchkitchenstoreunlocktimes", isNormalRespond: false);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("KitchenStoreUnlockTimes", ref KitchenStoreUnlockTimes);
    }
  }
}
