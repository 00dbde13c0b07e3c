/*
 * Upload command "delsocialinfos" with no fields beyond the base UDID, registered with
 * canSendMulti set to false.
 */
using PelviRio;

public class DelSocialInfosCmd : UploadCmd
{
  public DelSocialInfosCmd()
    : base()
  {
    SetUploadCmd("delsocialinfos", isNormalRespond: true, canSendMulti: false);
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
  }
}
