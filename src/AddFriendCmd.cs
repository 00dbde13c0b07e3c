/*
 * Upload command "addfriend" that archives FriendUDID after the base UploadCmd fields in both
 * directions.
 */
using PelviRio;

public class AddFriendCmd : UploadCmd
{
  public string FriendUDID;

  public AddFriendCmd() :
    base()
  {
    SetUploadCmd("addfriend", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("FriendUDID", ref FriendUDID);
  }
}
