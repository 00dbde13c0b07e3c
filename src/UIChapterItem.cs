/*
 * Chapter tile. On Start it asks for the star count between id*15 and id*15+15 (id 2 passes 30 and
 * 45), then shows that total and its progress toward the hidden level's required stars. Its
 * buttons forward the id to GameChapterMain.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIChapterItem : MonoBehaviourEx {
	public int id;
	
	public Image image;
	public Image hiddenLevelImg;

	public Transform hiddenStarsNum;
	public Transform nowStarsNum;
	public Button EnterHiddenLevelBtn;
	public Button MaxStarsRewardBtn;

	// Use this for initialization
	void Start () {
		GameDataDeblocking deblockingData = GameLevelManager.Instance.GetDeblockingData(id);
		int stars = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(id*15, id*15+15);
		UIUtility.SetText(nowStarsNum, stars);
		UIUtility.SetText(hiddenStarsNum, UIUtility.GetFractionText(stars, deblockingData.UnlockLevelStars));
	}

	// Update is called once per frame
	void Update () {
	}

	public void OnMaxStarsReward() {
		GameChapterMain.Instance.ShowMaxStarsRewardView(id);
	}

	public void OnEnterHiddenLevel() {
		GameChapterMain.Instance.ShowHiddenLevelView(id);
	}
}
