/*
 * Grants the Facebook reward when its animation event is raised: it marks the reward state, adds
 * the configured amount of item 1, refreshes resources, logs, uploads user data and shows the
 * reward popup.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class FacebookRewardAnimationEvent : CitrusGameEvent
{
    public FacebookRewardAnimationEvent()
    {
    }
}

public class UIFacebookTriggerButton : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

	void OnEnable()
	{
        CitrusEventManager.instance.AddListener<FacebookRewardAnimationEvent>(OnFacebookRewardAnimationEvent);
	}

	void OnDisable()
	{
        CitrusEventManager.instance.RemoveListener<FacebookRewardAnimationEvent>(OnFacebookRewardAnimationEvent);
	}

    private void OnFacebookRewardAnimationEvent(FacebookRewardAnimationEvent e)
    {
        // State 2 is set before granting; items are added before ResourceUpdateEvent so listeners
        // read the new total.
        UserStatusManager.Instance.SetFacebookReward(2);

        int reward = GameValueManager.Instance.GetValue(50).Value;

        UserItemManager.Instance.AddItem(1, reward);
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        Singleton<BIUtility>.Instance.GetFacebookRewards(reward);
        Singleton<NetworkHost>.Instance.UploadAllUserData();

        CitrusEventManager.instance.Raise(new ShowRewardEvent(1, reward));
    }
}
