/*
 * Upload command that writes the FriendFacebookID list when the archive is sending and otherwise
 * reads FriendUDID, so the request and the reply use separate lists.
 */
using PelviRio;
using System.Collections.Generic;

public class AddFacebookFriendCmd : UploadCmd
{
  public List<string> FriendFacebookID = new List<string>();
  public List<string> FriendUDID = new List<string>();

  public AddFacebookFriendCmd() :
    base()
  {
    SetUploadCmd("addfacebookfriend", isNormalRespond: false); //yes:不確定, no:多次
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("FriendFacebookID", FriendFacebookID);
    }
    else
    {
      ar.DoSomething("FriendUDID", FriendUDID);
    }
  }
}
