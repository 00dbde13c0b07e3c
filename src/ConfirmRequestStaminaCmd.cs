/*
 * Upload command "confirmrequeststamina" that appends FriendUDID to the base UploadCmd fields and
 * serializes it the same way whether the archive sends or receives.
 */
using PelviRio;

public class ConfirmRequestStaminaCmd : UploadCmd
{
  public string FriendUDID;

  public ConfirmRequestStaminaCmd() :
    base()
  {
    SetUploadCmd("confirmrequeststamina", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("FriendUDID", ref FriendUDID);
  }
}
