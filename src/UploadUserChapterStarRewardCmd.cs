/*
 * Uploads the chapter star reward list. The constructor fetches it from the level save, so callers
 * need not set it.
 */
using System.Collections.Generic;
using PelviRio;

public class UploadUserChapterStarRewardCmd : UploadCmd
{
    public List<int> UserChapterStarReward;

    public UploadUserChapterStarRewardCmd()
    {
        SetUploadCmd("uploaduseruserchapterStarreward", true, true);
        UserChapterStarReward = UserDataManager.Instance.LevelDataSave.GetChapterStarReward();
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("UserChapterStarReward", UserChapterStarReward);
        }
    }
}
