/*
 * Upload command "requeststamina" that adds one FriendUDID after the base UploadCmd fields in both
 * archive directions.
 */
using PelviRio;

public class RequestStaminaCmd : UploadCmd
{
  public string FriendUDID;

  public RequestStaminaCmd() :
    base()
  {
    SetUploadCmd("requeststamina", isNormalRespond: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    ar.DoSomething("FriendUDID", ref FriendUDID);
  }
}
