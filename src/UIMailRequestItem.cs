/*
 * Shows a friend row for returning stamina. SetFriend shows the row only when the save allows
 * returning stamina to that friend, then fills the name; SetFriendInfoEvent refreshes the name
 * while the row is enabled. Tapping toggles a check mark and reports the choice to GameMailMain.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIMailRequestItem : MonoBehaviourEx {
    public Image img;
    public Transform nameText;
    public GameObject checkPic;

    private string udid;

    void OnEnable() {
        PelviRio.CitrusEventManager.instance.AddListener<SetFriendInfoEvent>(this.SetFriendInfo);
    }

    void OnDisable() {
        // Disabling clears the check, so the row is unchecked when it appears again.
        checkPic.SetActive(false);
        PelviRio.CitrusEventManager.instance.RemoveListener<SetFriendInfoEvent>(this.SetFriendInfo);
    }

    public void SetFriend(string id) {
        udid = id;

        if(UserSocialManager.Instance.SocialSave.CouldReturnStamina(udid)) {
            gameObject.SetActive(true);
        }
        else {
            // Hiding the row also runs OnDisable, which drops its SetFriendInfoEvent listener.
            gameObject.SetActive(false);
        }

        this.SetFriendInfo(null);
    }

    public void SetFriendInfo(SetFriendInfoEvent e) {
        FriendInfo info = UserSocialManager.Instance.GetFriendInfo(udid, true);
        if(info == null) {
            return;
        }
        UIUtility.SetText(nameText, info.Name);
    }

    public void OnSelcetedItem() {
        if(checkPic.activeInHierarchy) {
            checkPic.SetActive(false);
        }
        else {
            checkPic.SetActive(true);
        }
        // The state is read back from checkPic after the toggle, so true means the friend was just
        // selected.
        GameMailMain.Instance.ChangeSelectFriend(udid, checkPic.activeInHierarchy);
    }
}
