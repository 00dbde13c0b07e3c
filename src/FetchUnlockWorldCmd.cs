/*
 * Fetch command "fetchunlockworld" whose Serialize reads UnlockWorld only when receiving, so the
 * outgoing request holds just the base FetchCmd fields.
 */
using PelviRio;

public class FetchUnlockWorldCmd : FetchCmd
{
  public int UnlockWorld;

  public FetchUnlockWorldCmd()
  {
    SetFetchCmd("fetchunlockworld", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("UnlockWorld", ref UnlockWorld);
    }                                                              
  }
}
