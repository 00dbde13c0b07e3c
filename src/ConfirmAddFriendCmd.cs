/*
 * Upload command "confirmaddfriend" that carries FriendUDID after the base UploadCmd fields and
 * archives it the same way when sending and receiving.
 */
using PelviRio;

public class ConfirmAddFriendCmd : UploadCmd
{
  public string FriendUDID;

  public ConfirmAddFriendCmd() :
    base()
  {
    SetUploadCmd("confirmaddfriend", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("FriendUDID", ref FriendUDID);
  }
}
