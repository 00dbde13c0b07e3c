/*
 * Upload command "confirmunlocklevel" that archives FriendUDID and then LevelId after the base
 * fields, in that fixed order for both sending and receiving.
 */
using PelviRio;

public class ConfirmUnlockLevelCmd : UploadCmd
{
  public string FriendUDID;
  public int LevelId;

  public ConfirmUnlockLevelCmd() :
    base()
  {
    SetUploadCmd("confirmunlocklevel", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("FriendUDID", ref FriendUDID);
    ar.DoSomething("LevelId", ref LevelId);
  }
}
