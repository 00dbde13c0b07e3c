/*
 * Upload command that archives LevelId in both directions but writes Score only when sending; both
 * values travel as strings, so callers convert numbers first.
 */
using PelviRio;
using CitrusDefines;

public class UpdateScoreCmd : UploadCmd
{
  public string LevelId;
  public string Score;

  public UpdateScoreCmd() :
    base()
  {
    SetUploadCmd("updatescore", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("LevelId", ref LevelId);
    if (ar.IsSending())
    {
      ar.DoSomething("Score", ref Score);
    }
  }
}
