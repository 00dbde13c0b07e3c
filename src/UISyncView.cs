using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Shown when the server holds another save for this Facebook account: the player keeps either
/// that save or the one on this device. The chosen save is uploaded as the new server copy. The
/// scenes wait while the view is active.
/// </summary>
public class UISyncView : UIMoveAnimationView
{
    public Text localLevel;
    public Text localDiamond;
    public Text remoteLevel;
    public Text remoteDiamond;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Shows the cleared level and coins of both saves, read the way NetworkHost.AutoChooseData
    /// reads them.
    /// </summary>
    public void UpdateInformation()
    {
        JSONObject remote = GetRemoteSave();

        localLevel.text = UserStatusManager.Instance.GetClearedLevel().ToString();
        localDiamond.text = UserItemManager.Instance.GetCount(UserItemManager.diamondId).ToString();
        remoteLevel.text = ((int)remote.GetField("mlv").n).ToString();
        remoteDiamond.text = remote.GetField("items").ToDictionary()[UserItemManager.diamondId.ToString()];
    }

    public void ChooseRemote()
    {
        NetworkHost.Instance.OverwriteData(GetRemoteSave());
        NetworkHost.Instance.UploadAllUserData(true);
        NetworkHost.Instance.ResetRemote();
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        CitrusEventManager.instance.Raise(new UpdateLevelEvent());
        CitrusEventManager.instance.Raise(new EventWindowCloseEvent());
        Close();
    }

    public void ChooseLocal()
    {
        NetworkHost.Instance.UploadAllUserData(true);
        NetworkHost.Instance.ResetRemote();
        Close();
    }

    private JSONObject GetRemoteSave()
    {
        return new JSONObject(NetworkHost.Instance.GetRemoteData()).GetField("Misc");
    }
}
