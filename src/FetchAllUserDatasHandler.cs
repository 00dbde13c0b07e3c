/*
 * Applies a full user-data fetch reply. Icon data and progress come from typed fields on the
 * command, and the rest comes from the DataJson string. The status, item and data managers are
 * saved once everything is set, and nothing is applied or saved when the code is not success.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;
using MiniJSON;
using System.Collections.Generic;

public class FetchAllUserDatasHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new FetchAllUserDatasCmd();

    public void Execute(JsonObject param)
    {
        FetchAllUserDatasCmd cmd = new FetchAllUserDatasCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowFetchExecuteLog(cmd);
        if (cmd.code == CmdCode.RespondSuccess)
        {
            UserStatusManager.Instance.SetIconData(cmd.IconData);
            UserStatusManager.Instance.TryToSetClearedLevel(cmd.Progress);

            // MiniJSON returns integers as long and arrays as List<object>, and the casts below
            // rely on that. A missing key throws, and a DataJson that is not a JSON object leaves
            // dataJson null.
            Dictionary<string, object> dataJson = Json.Deserialize(cmd.DataJson) as Dictionary<string, object>;
            UserStatusManager.Instance.SetUnlockWorld((long)dataJson["UnlockWorld"]);
            UserStatusManager.Instance.SetGainedStarReward((long)dataJson["StarRewardID"]);
            UserStatusManager.Instance.SetKitchenUnlockIndex((long)dataJson["KitchenUnlockIndex"]);
            UserStatusManager.Instance.SetKitchenStoreUnlockTimes ((long)dataJson["KitchenStoreUnlockTimes"]);
            UserDataManager.Instance.LevelDataSave.SetLevelStarNums((List<object>)dataJson["UserLevelStarNums"]);
            UserDataManager.Instance.LevelDataSave.SetChapterStarReward((List<object>)dataJson["UserChapterStarReward"]);
            UserItemManager.Instance.SetAllItems((List<object>)dataJson["UserItemsKeys"], (List<object>)dataJson["UserItemsValues"]);

            // Saving comes after all the setters, so each manager persists the combined state
            // once.
            UserStatusManager.Instance.SaveData();
            UserItemManager.Instance.SaveData();
            UserDataManager.Instance.SaveData();
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
