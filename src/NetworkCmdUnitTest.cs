/*
 * MonoBehaviour that drives network commands by hand. SendRequest copies the fields of a request
 * struct into its own state, then switches on cmdType to call either a NetworkHost method or a
 * private helper. Each helper builds one command, fills it from that stored state and passes it to
 * NetworkManager.Instance.Send. The confirm and delete helpers also change UserSocialManager's
 * local social save and persist it right after Send, without reading any reply. UDID, FriendUDID,
 * LevelId and Score are therefore shared state, and SendRequest must set them before a helper
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;
using CitrusDefines;
using MiniJSON;

public class NetworkCmdUnitTest : MonoBehaviour
{
  int LevelId;
  int Score;

  /// <summary>
  /// Starting ids, used only until SendRequest overwrites them from the request struct.
  /// </summary>
  string UDID = "1000019";
  string FriendUDID = "1000018";

  /// <summary>
  /// Default command type, replaced on every SendRequest call.
  /// </summary>
  CmdType cmdType = CmdType.AddFriend;
  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
  /// <summary>
  /// Copies every request field before the switch, so each helper reads this call's values; a
  /// command type with no case reaches default and sends nothing.
  /// </summary>
  public void SendRequest(CheatPanelMain.RequestStruct requestData)
  {
    UDID = requestData.UDID;
    FriendUDID = requestData.friendUDID;
    LevelId = requestData.levelId;
    Score = requestData.score;
    cmdType = requestData.cmdType;
    switch (cmdType)
    {
      case CmdType.FetchUDID:
        { NetworkHost.Instance.FetchUDID(); }
        break;

      case CmdType.FetchDID:
        { NetworkHost.Instance.FetchDID(); }
        break;

      case CmdType.FetchUserInfo:
        { NetworkHost.Instance.FetchUserInfo(); }
        break;

      case CmdType.FetchServerTime:
        { NetworkHost.Instance.FetchServerTime(); }
        break;

      case CmdType.ChangePortrait:
        { NetworkHost.Instance.ChangePortrait(); }
        break;

      // The new name is built from Score; for example, a score of 42 gives "Tester_42".
      case CmdType.ChangeName:
        { NetworkHost.Instance.ChangeName("Tester_" + Score.ToString()); }
        break;

      case CmdType.UploadData:
        { UploadData(); }
        break;

      case CmdType.FetchData:
        { FetchData(); }
        break;

      case CmdType.AddFriend:
        { AddFriend(); }
        break;

      case CmdType.ConfirmAddFriend:
        { ConfirmAddFriend(); }
        break;

      case CmdType.DelFriend:
        { DelFriend(); }
        break;

      case CmdType.FetchFriends:
        { FetchFriends(); }
        break;

      case CmdType.FetchRecommendFriends:
        { FetchRecommendFriends(); }
        break;

      case CmdType.FetchSocialInfos:
        { FetchSocialInfos(); }
        break;

      case CmdType.RequestStamina:
        { RequestStamina(); }
        break;

      case CmdType.ConfirmRequestStamina:
        { ConfirmRequestStamina(); }
        break;

      case CmdType.FetchNotice:
        { FetchNotice(); }
        break;

      case CmdType.UnlockLevel:
        { UnlockLevel(); }
        break;

      case CmdType.ConfirmUnlockLevel:
        { ConfirmUnlockLevel(); }
        break;

      case CmdType.UpdateScore:
        { UpdateScore(); }
        break;

      case CmdType.FetchFriendsScore:
        { FetchFriendsScore(); }
        break;

      case CmdType.FetchRank:
        { FetchRank(); }
        break;

      case CmdType.LinkToSocial:
        {
          NetworkHost.Instance.LinkToSocial();
        } break;

      case CmdType.LinkFromSocial:
        {
          NetworkHost.Instance.LinkFromSocial();
        } break;

      case CmdType.PurchaseItem:
        { PurchaseItem(); }
        break;

      // These Facebook cases call NetworkHost directly and use none of the stored ids.
      case CmdType.FB_GetProfilePic:
        { NetworkHost.Instance.GetImage(); }
        break;

      case CmdType.FB_ShareApp:
        { NetworkHost.Instance.ShareApp(); }
        break;

      case CmdType.FB_InviteFriends:
        { NetworkHost.Instance.InviteFriends(); }
        break;

      case CmdType.FB_SendGainStamina:
        { NetworkHost.Instance.SendGainStamina(); }
        break;

      case CmdType.FB_SendUnlockLevel:
        { NetworkHost.Instance.SendUnlockLevel(); } break;

      default:
        break;
    }

  }

  /// <summary>
  /// Sets the current user id on UserStatusManager, which is separate from this component's own
  /// UDID field.
  /// </summary>
  public void SetUDID(string id)
  {
    UserStatusManager.Instance.SetCurrentUserId(id);
  }

  void UploadData()
  {
    UploadAllUserDatasCmd temp = new UploadAllUserDatasCmd();
    temp.UDID = UDID;
    NetworkManager.Instance.Send(temp);
  }

  void FetchData()
  {
    FetchAllUserDatasCmd temp = new FetchAllUserDatasCmd();
    temp.UDID = UDID;
    NetworkManager.Instance.Send(temp);
  }

  void AddFriend()
  {
    AddFriendCmd temp = new AddFriendCmd();
    // Assigned after construction, so it replaces the current-user id that SetUploadCmd gave the
    // command.
    temp.UDID = UDID;
    temp.FriendUDID = FriendUDID;
    NetworkManager.Instance.Send(temp);
  }

  void ConfirmAddFriend()
  {
    ConfirmAddFriendCmd temp = new ConfirmAddFriendCmd();
    temp.UDID = UDID;
    temp.FriendUDID = FriendUDID;
    NetworkManager.Instance.Send(temp);
    
    // 本地端狀態
    UserSocialManager.Instance.SocialSave.SetRequestFriends(temp.FriendUDID, MessageData.MState.Confirm);
    // Writes the Confirm state set just above into the social save; this happens whatever the
    // server later answers.
    UserSocialManager.Instance.SaveData();
  }

  void DelFriend()
  {
    DelFriendCmd temp = new DelFriendCmd();
    temp.UDID = UDID;
    temp.FriendUDID = FriendUDID;
    NetworkManager.Instance.Send(temp);
    
    // 本地端狀態
    UserSocialManager.Instance.SocialSave.DelFriend(temp.FriendUDID);
    // Saves the local removal of FriendUDID, done without waiting for the server's answer.
    UserSocialManager.Instance.SaveData();
  }

  void FetchFriends()
  {
    FetchFriendsCmd temp = new FetchFriendsCmd();
    temp.UDID = UDID;
    // This request asks for a fixed list of three friend ids instead of the stored FriendUDID.
    string[] ID = { "1000012", "1000015", "1000018" };
    temp.FriendUDIDs = new List<string>(ID);
    NetworkManager.Instance.Send(temp);
  }

  void FetchRecommendFriends()
  {
    FetchRecommendFriendsCmd temp = new FetchRecommendFriendsCmd();
    temp.UDID = UDID;
    NetworkManager.Instance.Send(temp);
  }

  void FetchSocialInfos()
  {
    FetchSocialInfosCmd temp = new FetchSocialInfosCmd();
    temp.UDID = UDID;
    NetworkManager.Instance.Send(temp);
  }

  void RequestStamina()
  {
    RequestStaminaCmd temp = new RequestStaminaCmd();
    temp.UDID = UDID;
    temp.FriendUDID = FriendUDID;
    NetworkManager.Instance.Send(temp);
  }

  void ConfirmRequestStamina()
  {
    ConfirmRequestStaminaCmd temp = new ConfirmRequestStaminaCmd();
    temp.UDID = UDID;
    temp.FriendUDID = FriendUDID;
    NetworkManager.Instance.Send(temp);
    
    // 本地端狀態
    UserSocialManager.Instance.SocialSave.SetRequestStaminas(FriendUDID, MessageData.MState.Confirm);
    // Persists the locally confirmed stamina request for FriendUDID, independent of any server
    // reply.
    UserSocialManager.Instance.SaveData();
  }

  void UnlockLevel()
  {
    UnlockLevelCmd temp = new UnlockLevelCmd();
    temp.UDID = UDID;
    temp.FriendUDID = FriendUDID;
    temp.LevelId = LevelId;
    NetworkManager.Instance.Send(temp);
  }

  void ConfirmUnlockLevel()
  {
    ConfirmUnlockLevelCmd temp = new ConfirmUnlockLevelCmd();
    temp.UDID = UDID;
    temp.FriendUDID = FriendUDID;
    temp.LevelId = LevelId;
    NetworkManager.Instance.Send(temp);
    
    // 本地端狀態
    UserSocialManager.Instance.SocialSave.SetRequestUnloakLevels(FriendUDID, LevelId, MessageData.MState.Confirm);
    // Persists the confirmed unlock for the pair of FriendUDID and LevelId, set locally right
    // after sending.
    UserSocialManager.Instance.SaveData();
  }

  void FetchNotice()
  {
    FetchNoticeCmd temp = new FetchNoticeCmd();
    temp.UDID = UDID;
    // Version, cleared-level progress and language come from the local managers; LastNoticeID is
    // fixed at "1".
    temp.Version = UserStatusManager.Instance.GetVersion();
    temp.Progress = UserStatusManager.Instance.GetClearedLevel();
    temp.Lang = UserDataManager.Instance.ProfilesSave.Lang;
    temp.LastNoticeID = "1";
    NetworkManager.Instance.Send(temp);
  }

  void UpdateScore()
  {
    UpdateScoreCmd temp = new UpdateScoreCmd();
    temp.UDID = UDID;
    // LevelId and Score are sent as strings; for example, LevelId 7 and Score 1200 become "7" and
    // "1200".
    temp.LevelId = LevelId.ToString();
    temp.Score = Score.ToString();
    NetworkManager.Instance.Send(temp);
  }

  void FetchFriendsScore()
  {
    FetchFriendsScoreCmd temp = new FetchFriendsScoreCmd();
    temp.LevelId = LevelId.ToString();
    // Fixed list of three friend ids; the stored FriendUDID is not used here.
    string[] ID = { "1000016", "1000018", "1000019" };
    temp.FriendIDs = new List<string>(ID);
    NetworkManager.Instance.Send(temp);
  }

  void FetchRank()
  {
    FetchRankCmd temp = new FetchRankCmd();
    temp.LevelId = LevelId.ToString();
    NetworkManager.Instance.Send(temp);
  }

  void PurchaseItem()
  {
    // Builds a receipt dictionary whose originalJson entry is the JSON text of a package name and
    // a product id, plus a fixed token string.
    Dictionary<string, string> dict = new Dictionary<string, string>();
    Dictionary<string, string> original = new Dictionary<string, string>();
    original.Add("packageName", "com.example.game");
    original.Add("productId", "com.example.game.10d");
    dict["originalJson"] = Json.Serialize(original);
    dict["token"] = "TestReceiptToken......";
    
    // The second argument is '_' followed by the current tick count; for example, ticks
    // 638000000000000000 give "_638000000000000000", so calls made at different ticks get
    // different values.
    NetworkHost.Instance.PurchaseItem("com.example.game.10d", '_' + UnbiasedTime.Instance.Now().Ticks.ToString(), dict);
  }
}
