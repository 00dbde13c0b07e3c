/*
 * Shows one social mail row and acts on it. UpdateInformation reads a request dictionary and sets
 * the mail type from its object id and action type. It also stores the request, sender and message
 * ids, then picks one of four row groups and a localized line. SetMail instead takes the type from
 * its caller and draws the name from friend info. OnConfirmBtn deletes or answers the message
 * through NetworkHost according to the type, and raises UpdateMailEvent unless a notice was shown
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using I2.Loc;
using PelviRio;

public class UIMailItem : MonoBehaviourEx {
    public Image typeImg;
    public Image img;
    public Text nameText;
    /// <summary>
    /// The message id deleted on confirm; only UpdateInformation sets it.
    /// </summary>
    private string requestID;

    /// <summary>
    /// Needs at least four entries: 0 for a stamina request, 1 for a stamina result, 2 for an
    /// unlock request and 3 for an unlock result.
    /// </summary>
    public List<GameObject> RequestGroups;
    private string udid;
    private int levelId;
    private MailType mailType;

    private bool done;
    /// <summary>
    /// Copied from the request's "data" field and passed to FacebookGrantUnlock; it is empty when
    /// that field is absent.
    /// </summary>
    private string worldId = string.Empty; // 1. add worldId for new mail message 2. if mailType == RequestUnlockLevel

    void OnEnable() {
    }

    void OnDisable() {

    }

    public void SetMail(string id, MailType type, int level = 0) {
        udid = id;

        //set by mailtype
        mailType = type;

        levelId = level;

        // Null is accepted because the event argument is never read; the name comes from friend
        // info for udid.
        SetFriendInfo(null);
        this.ShowMailGroup(type);
    }

    public void SetFriendInfo(SetFriendInfoEvent e) {
        FriendInfo info = UserSocialManager.Instance.GetFriendInfo(udid, true);
        // Without friend info, the text keeps its previous value.
        if(info == null) {
            return;
        }
        string s = string.Empty;
        switch(mailType) {
            case MailType.RequestStamina:
                s = string.Format(ScriptLocalization.Get("Email_Remain_Des_1"), info.Name);
                break;

            case MailType.RequestUnlockLevel:
                s = string.Format(ScriptLocalization.Get("Email_Remain_Des_3"), info.Name);
                break;

            case MailType.StaminaResult:
                s = string.Format(ScriptLocalization.Get("Email_Remain_Des_2"), info.Name);
                break;

            case MailType.UnlockResult:
                s = string.Format(ScriptLocalization.Get("Email_Remain_Des_4"), info.Name);
                break;
        }
        nameText.text = s;
    }

    private void ShowMailGroup(MailType type) {

        RequestGroups[0].SetActive(type == MailType.RequestStamina);
        RequestGroups[2].SetActive(type == MailType.RequestUnlockLevel);
        RequestGroups[1].SetActive(type == MailType.StaminaResult);
        RequestGroups[3].SetActive(type == MailType.UnlockResult);
    }

    public void OnIgnoreBtn() {
    }

    /// <summary>
    /// confirm to do these actions
    /// </summary>
    public void OnConfirmBtn() {
        bool bBlockPopText = false; // Label and sound

        List<string> ids = new List<string>();
        // The grant calls take a list, which here holds only the sender stored by
        // UpdateInformation.
        ids.Add(senderID);
        switch(mailType) {
            case MailType.RequestStamina:
                // Request mails delete the message with false, grant the sender stamina or an
                // unlock, and drop the stored request from the saved list.
                PelviRio.Singleton<NetworkHost>.Instance.DeleteMessage(requestID, false);
                PelviRio.Singleton<NetworkHost>.Instance.FacebookGrantStamina(ids);
				UserSocialManager.Instance.SocialSave.RequestsList.Remove(currentRequest);
                break;

            case MailType.RequestUnlockLevel:
                PelviRio.Singleton<NetworkHost>.Instance.DeleteMessage(requestID, false);
                PelviRio.Singleton<NetworkHost>.Instance.FacebookGrantUnlock(ids, worldId);
				UserSocialManager.Instance.SocialSave.RequestsList.Remove(currentRequest);
                break;

            case MailType.StaminaResult:
                // Receiving stops once ReceiveStaminaCount reaches game value 55.
                bool infLimitChecking = UserSocialManager.Instance.SocialSave.ReceiveStaminaCount < GameValueManager.Instance.GetValue(55).Value;
                // Pending receipts count as already held when checking against the maximum.
                int staminaCount = UserItemManager.Instance.GetCount(4) + PelviRio.Singleton<NetworkHost>.Instance.pendingReceiveStaminaCount;
                int maxStamina = GameValueManager.Instance.GetValue(11).Value;
                // With a maximum of 5, a held-plus-pending count of 3 plays the earn sound, 4
                // plays the fill sound, and 5 plays the invalid sound.
                if(!infLimitChecking ) {
                    Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.defaultButtonInvalidSoundName);

                }else if (staminaCount + 1 < maxStamina) {
                    Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.earnLifeSoundName);

                }else if(staminaCount + 1 == maxStamina) {
                    Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.fillLifeSoundName);

                }else {
                    Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.defaultButtonInvalidSoundName);

				}
                // The mail is accepted only when one more heart fits and the limit is not reached.
                // The message is then deleted with true, the counter raised and the save written.
                if(staminaCount + 1 <= maxStamina && infLimitChecking == true) {
                    PelviRio.Singleton<NetworkHost>.Instance.DeleteMessage(requestID, true);
                    UserSocialManager.Instance.SocialSave.RequestsList.Remove(currentRequest);
                    UserSocialManager.Instance.SocialSave.ReceiveStaminaCount++;
                    UserSocialManager.Instance.SocialSave.Save();
                }
                else if(!infLimitChecking) {
                    PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("Max_Notice", null));
                    // Setting this flag skips UpdateMailEvent, so the row stays listed after a
                    // refused receipt.
                    bBlockPopText = true;
                }
                else {
                    PelviRio.CitrusEventManager.instance.Raise(new ShowMessageEvent("HeartFull_Notice", null));
                    bBlockPopText = true;
                }

                break;

            case MailType.UnlockResult:
                // Unlock results only need the message deleted and the stored request dropped.
                PelviRio.Singleton<NetworkHost>.Instance.DeleteMessage(requestID, false);
				UserSocialManager.Instance.SocialSave.RequestsList.Remove(currentRequest);
                break;
        }

        if(!bBlockPopText) {
            PelviRio.CitrusEventManager.instance.Raise(new UpdateMailEvent());
        }
    }

    public void OnReturnStamina() {
        PelviRio.Singleton<NetworkHost>.Instance.ConfirmRequestStamina(udid);
    }

    private string senderID;
    private object currentRequest;
    public void UpdateInformation(object request) {
        currentRequest = request;
        Dictionary<string, object> dict = request as Dictionary<string, object>;
        // Without "object", or with an id or action that matches no case, the mail falls back to
        // RequestStamina.
        if(dict.ContainsKey("object")) {
            Dictionary<string, object> obj = dict["object"] as Dictionary<string, object>;
            string s = obj["id"] as string;
            string action_type = dict["action_type"] as string;

            if(s == NetworkHost.staminaID && action_type == "askfor") {
                mailType = MailType.RequestStamina;

            }
            else if(s == NetworkHost.unlockID && action_type == "askfor") {
                mailType = MailType.RequestUnlockLevel;
            }
            else if(s == NetworkHost.staminaID && action_type == "send") {
                mailType = MailType.StaminaResult;
            }
            else if(s == NetworkHost.unlockID && action_type == "send") {
                mailType = MailType.UnlockResult;
            }
            else {
                mailType = MailType.RequestStamina;
            }

        }
        else {
            mailType = MailType.RequestStamina;
        }

        // "id", "from", "from.name" and "from.id" are read without checks, so the request must
        // carry all of them.
        requestID = dict["id"] as string;

        if(dict.ContainsKey("data")) {
            worldId = dict["data"] as string;
        }
        else {
            worldId = string.Empty;
        }

        this.ShowMailGroup(mailType);
        Dictionary<string, object> from = dict["from"] as Dictionary<string, object>;
        string sName = from["name"] as string;

        senderID = from["id"] as string;

        // Uses the same localized keys as SetFriendInfo, but with the name taken from the request.
        switch(mailType) {
            case MailType.RequestStamina:
                nameText.text = string.Format(ScriptLocalization.Get("Email_Remain_Des_1"), sName);
                break;

            case MailType.RequestUnlockLevel:
                nameText.text = string.Format(ScriptLocalization.Get("Email_Remain_Des_3"), sName);
                break;

            case MailType.StaminaResult:
                nameText.text = string.Format(ScriptLocalization.Get("Email_Remain_Des_2"), sName);
                break;

            case MailType.UnlockResult:
                nameText.text = string.Format(ScriptLocalization.Get("Email_Remain_Des_4"), sName);
                break;
        }
    }
}
