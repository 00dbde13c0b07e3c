/*
 * Upload command that copies the gained star reward id from UserStatusManager at construction and
 * writes it as StarRewardID only when sending.
 */
using PelviRio;

public class UploadStarRewardIDCmd : UploadCmd
{
  public int StarRewardID;

  public UploadStarRewardIDCmd() :
    base()
  {
    SetUploadCmd("uploadstarrewardid");
    //Link
    StarRewardID = UserStatusManager.Instance.GetGainedStarReward();
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("StarRewardID", ref StarRewardID);
    }
  }
}
