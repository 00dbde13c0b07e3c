/*
 * Upload command "ignorerequeststamina" that carries FriendUDID after the base fields and archives
 * it the same way for sending and receiving.
 */
using PelviRio;

public class IgnoreRequestStaminaCmd : UploadCmd
{
  public string FriendUDID;

  public IgnoreRequestStaminaCmd() :
    base()
  {
    SetUploadCmd("ignorerequeststamina", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("FriendUDID", ref FriendUDID);
  }
}
