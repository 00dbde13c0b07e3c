/*
 * Upload command that captures a full snapshot of local user data when it is constructed and
 * writes it only when sending. The constructor reads the device id, the total star count and
 * cleared-level progress into their own fields. It packs the rest of the status into one JSON
 * string, DataJson, through MiniJSON. Because capture happens at construction, changes made
 * between building and sending the command are not included. It is registered with canSendMulti
 * set to false.
 */
using PelviRio;
using System.Collections.Generic;
using CitrusDefines;

public class UploadAllUserDatasCmd : UploadCmd
{
  public string DID;
  public int TotalStar;
  public int Progress;
  public string DataJson;

  public UploadAllUserDatasCmd() :
    base()
  {
    SetUploadCmd("uploadalluserdatas",
                 isNormalRespond: true,
                 canSendMulti: false);
    Dictionary<string, object> UserStatus = new Dictionary<string, object>();
    DID = UserStatusManager.Instance.GetDeviceID();
    TotalStar = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount());
    Progress = UserStatusManager.Instance.GetClearedLevel();
    UserStatus.Add("UnlockWorld", UserStatusManager.Instance.GetUnlockWorld());
    UserStatus.Add("StarRewardID", UserStatusManager.Instance.GetGainedStarReward());
    UserStatus.Add("KitchenUnlockIndex", UserStatusManager.Instance.GetKitchenUnlockIndex());
    UserStatus.Add("KitchenStoreUnlockTimes", UserStatusManager.Instance.GetKitchenStoreUnlockTimes());
    UserStatus.Add("UserLevelStarNums", UserDataManager.Instance.LevelDataSave.GetLevelStarNums());
    UserStatus.Add("UserChapterStarReward", UserDataManager.Instance.LevelDataSave.GetChapterStarReward());
    // Item keys and values are stored as two lists paired by index; that pairing relies on both
    // calls returning the same unchanged dictionary, whose Keys and Values enumerate in matching
    // order.
    UserStatus.Add("UserItemsKeys", new List<int>(UserItemManager.Instance.GetCurrentUserItems().Keys));
    UserStatus.Add("UserItemsValues", new List<int>(UserItemManager.Instance.GetCurrentUserItems().Values));
    DataJson = MiniJSON.Json.Serialize(UserStatus);
  }
  
  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar); //meta information
    if (ar.IsSending())
    {
      ar.DoSomething("DID", ref DID);
      ar.DoSomething("TotalStar", ref TotalStar);
      ar.DoSomething("Progress", ref Progress);
      ar.DoSomething("DataJson", ref DataJson);
    }
  }
}
