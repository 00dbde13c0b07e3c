/*
 * Fetch command "fetchcookingbegins" that reads the long CookingBegin after the base FetchCmd
 * fields, and only when the archive is receiving.
 */
using PelviRio;

public class FetchCookingBeginsCmd : FetchCmd
{
  public long CookingBegin;

  public FetchCookingBeginsCmd()
  {
    SetFetchCmd("fetchcookingbegins", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsReceiving())
    {
      ar.DoSomething("CookingBegin", ref CookingBegin);
    }
  }
}
