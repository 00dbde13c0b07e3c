using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// One row of the team rewards panel: a member-count reward that is ready, still waiting or
/// already claimed, or a life a teammate sent. Claiming updates the save and asks the team view to
/// rebuild the panel.
/// </summary>
public class UITeamRewardCell : MonoBehaviour
{
    public enum Type
    {
        Ready,
        Life,
        Wait,
        Complete
    }

    public GameObject readyGroup;
    public GameObject lifeGroup;
    public GameObject waitGroup;
    public GameObject completeGroup;

    public Image rewardIcon;
    public Text rewardCount;
    public Text memberText;
    public Text senderName;

    private Type type;
    private GameDataTeam teamData;
    private JSONObject lifeReward;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// A Life row has no data and gets the teammate's entry ("UDID", "Name") as reward; the other
    /// rows show the data's reward and the team size it needs.
    /// </summary>
    public void UpdateCell(Type type, GameDataTeam data, int currentTeamMember, JSONObject reward = null)
    {
        this.type = type;
        teamData = data;
        lifeReward = reward;

        readyGroup.SetActive(type == Type.Ready);
        lifeGroup.SetActive(type == Type.Life);
        waitGroup.SetActive(type == Type.Wait);
        completeGroup.SetActive(type == Type.Complete);

        if (type == Type.Life)
        {
            rewardIcon.sprite = UIUtilityManager.GetItemImage(UserItemManager.staminaId);
            rewardCount.text = "x1";
            senderName.text = reward.GetField("Name").str;
        }
        else
        {
            rewardIcon.sprite = UIUtilityManager.GetItemImage(data.Reward);
            // Unlimited lives are counted in hours.
            if (data.Reward == UserItemManager.infiniteId)
            {
                rewardCount.text = data.Count.ToString() + "h";
            }
            else
            {
                rewardCount.text = "x" + data.Count.ToString();
            }
            // For example, 3 of 5 members shows "3/5"; a reached goal shows the goal.
            memberText.text = Mathf.Min(currentTeamMember, data.Member) + "/" + data.Member;
        }
    }

    public void Claim()
    {
        if (type == Type.Ready)
        {
            ClaimTeamReward();
        }
        else if (type == Type.Life)
        {
            ClaimLife();
        }
    }

    /// <summary>
    /// Reward id 1001 is turned into unlimited time (count × 60) instead of being added as an
    /// item, as the daily spin does.
    /// </summary>
    private void ClaimTeamReward()
    {
        UserStatusManager.Instance.SetTeamRewards(teamData.Id, true);

        int hammerCount = 0;
        int coinCount = 0;
        int heartCount = 0;
        int unlimitedCount = 0;
        if (teamData.Reward == UserItemManager.infiniteId)
        {
            UserStatusManager.Instance.AddUnlimited(teamData.Count * 60);
            unlimitedCount = teamData.Count;
        }
        else
        {
            UserItemManager.Instance.AddItem(teamData.Reward, teamData.Count);
            if (teamData.Reward == UserItemManager.hammerId)
                hammerCount = teamData.Count;
            else if (teamData.Reward == UserItemManager.diamondId)
                coinCount = teamData.Count;
            else if (teamData.Reward == UserItemManager.staminaId)
                heartCount = teamData.Count;
        }
        Singleton<BIUtility>.Instance.GetTeamRewards(hammerCount, coinCount, heartCount, unlimitedCount, teamData.Member);

        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        CitrusEventManager.instance.Raise(new ShowRewardEvent(teamData.Reward, teamData.Count));
        NetworkHost.Instance.UploadAllUserData(false);
        CitrusEventManager.instance.Raise(new UpdateRewardsPanelEvent());
    }

    /// <summary>
    /// A life is taken only below the lives maximum; otherwise it stays in the inbox.
    /// </summary>
    private void ClaimLife()
    {
        int maxStamina = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.StaminaLimit).Value;
        if (UserItemManager.Instance.GetCount(UserItemManager.staminaId) >= maxStamina)
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("HeartFull_Notice", null));
            return;
        }

        UserItemManager.Instance.TryToAddStamina(1);
        UserSocialManager.Instance.SocialSave.ExtraLives.Remove(lifeReward);
        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.earnLifeSoundName);

        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        CitrusEventManager.instance.Raise(new UpdateRewardsPanelEvent());
    }
}
