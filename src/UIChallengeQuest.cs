/*
 * Shows one challenge quest row. SetChallengeQuest fills the name, image, info and rewards from
 * game data and stores the quest type, which ShowQuest compares to hide rows of other types. The
 * locked state is set at Awake, and each frame while locked the lock condition text is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChallengeQuest : MonoBehaviourEx {

	public UIItem targetItem;
	public Transform queseInfo;
	public Transform rewards;
	public Transform lockCondition;
	public GameObject lockedView;
	public GameObject unlockedView;
	private int id;
	private int type;
	private bool unlock;

	public void SetChallengeQuest(int id) {
		this.id = id;
		GameDataChallengeQuest data = GameChallengeManager.Instance.GetChallengeQuest(id);
		targetItem.SetUIObject(id, UIUtilityManager.GetQuestImage(id), data.Name);
		UIUtility.SetText(queseInfo, data.Info);

		string r1=GameItemManager.Instance.GetItem(data.Reward1).Desc;
		string r2=GameItemManager.Instance.GetItem(data.Reward2).Desc;
		UIUtility.SetText(rewards, "rewards:"+r1+" x "+data.Reward1Count+", "+r2+" x "+data.Reward2Count);
		this.type = data.Type;
	}

	// Use this for initialization
	void Awake () {
		// Random.Range with ints excludes the upper bound, so rolls run 1 to 9, and 6 to 9 unlock:
		// four out of nine.
		unlock = Random.Range(1, 10)>5;
		RefreshUnlockView();
	}

	// Update is called once per frame
	void Update () {
		CheckUnlock();
	}

	void CheckUnlock() {
		if(!unlock) {
			UIUtility.SetText(lockCondition, "1/"+GameChallengeManager.Instance.GetChallengeQuest(id).Count);
			RefreshUnlockView();
		}
	}

	void RefreshUnlockView() {
		lockedView.SetActive(!unlock);
		unlockedView.SetActive(unlock);
	}

	public void ShowQuest(int type) {
		gameObject.SetActive(this.type == type);
	}

	public void GetReward() {
		UIPopupPanel.Show("You get the rewards!");
	}
}
