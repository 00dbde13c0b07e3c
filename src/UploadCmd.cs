/*
 * Base class for upload commands. SetUploadCmd registers the command id and flags and stamps the
 * current user id. Serialize writes that UDID when sending and only logs when receiving.
 */
using PelviRio;
using CitrusDefines;

/// <summary>
/// 所有上傳指令都繼承這個，並填入屬於自己的命令
/// </summary>
public class UploadCmd : ProtocolMessage
{
  public string UDID;

  public UploadCmd() : base() {}

  /// 設定公用的上傳命令
  /// cmdId : 命令ID
  /// isNormalRespond : 是否伺服器有正常回應
  /// canSendMulti : 能否被重複送出
  public void SetUploadCmd(string cmdId, bool isNormalRespond = true, bool canSendMulti = true)
  {
    this.SetMessage(cmdId, isNormalRespond);
    this.CanSendMulti = canSendMulti;
    // Overwrites any UDID set before this call; a caller that needs another id must assign it
    // afterwards.
    this.UDID = UserStatusManager.Instance.GetCurrentUserId();
  }

  public override void Serialize(IArchive ar)
  {
    base.Serialize(ar);
    if (ar.IsSending())
    {
      ar.DoSomething("UDID", ref UDID);
    }
    else if (ar.IsReceiving())
    {
      GameDebug.Log("Upload Finished!");
    }
  }
}
