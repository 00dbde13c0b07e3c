/*
 * Provides shared logging for fetch and upload replies. Each method logs a done message tagged
 * UserLog/user when the code is success, and otherwise logs the command id and code as an error;
 * neither method changes the command.
 */
using UnityEngine;
using PelviRio;


public class HandlerLog {

    public static void ShowUploadExecuteLog(UploadCmd cmd)
    {
        if (cmd.code == CmdCode.RespondSuccess)
        {
            GameDebug.Log("UserLog", "user", "cmd:" + cmd.GetId() + " Upload data done.");
        }
        else
        {
            GameDebug.LogError("cmd:" + cmd.GetId() + ",receive error:" + cmd.code);
        }
    }

    public static void ShowFetchExecuteLog(FetchCmd cmd)
    {
        if (cmd.code == CmdCode.RespondSuccess)
        {
            GameDebug.Log("UserLog", "user", "cmd:" + cmd.GetId() + " Fetch data done.");
        }
        else
        {
            GameDebug.LogError("cmd:" + cmd.GetId() + ",receive error:" + cmd.code);
        }
    }
    
}
