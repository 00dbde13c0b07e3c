/*
 * Upload command "delfriend" that carries one FriendUDID after the base UploadCmd fields in either
 * direction.
 */
using PelviRio;

public class DelFriendCmd : UploadCmd
{
  public string FriendUDID;

  public DelFriendCmd() :
    base()
  {
    SetUploadCmd("delfriend", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("FriendUDID", ref FriendUDID);
  }
}
