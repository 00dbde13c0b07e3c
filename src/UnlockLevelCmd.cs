/*
 * Upload command "unlocklevel" that archives FriendUDID and then LevelId after the base fields,
 * the same layout ConfirmUnlockLevelCmd uses.
 */
using PelviRio;

public class UnlockLevelCmd : UploadCmd
{
  public string FriendUDID;
  public int LevelId;

  public UnlockLevelCmd() :
    base()
  {
    SetUploadCmd("unlocklevel", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("FriendUDID", ref FriendUDID);
    ar.DoSomething("LevelId", ref LevelId);
  }
}
