/*
 * Shows the character just gained. UpdateInformation fills the name and skill text from the ally,
 * hides the pet and both buttons, and opens the window. StartAnimation then spawns the ally's
 * model from the pool and reveals one button; it relies on the ally loaded by UpdateInformation.
 * PostClose returns the spawned model to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

using PelviRio;
using I2.Loc;

public class UISkinCollectionView : UIMoveAnimationView {
	[SerializeField] public Text name;
	[SerializeField] public Text desc;
	[SerializeField] public GameObject petGroup;
	[SerializeField] public Transform petAnchor;
	[SerializeField] public Button okButton;
	[SerializeField] public Button closeButton;

    public string soundName;

	int id;
	GameDataCharacterAlly ally;
	GameDataSkill skill;
	GameObject pet;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void UpdateInformation(int petId)
	{
		id = petId;

		ally = GameSkillManager.Instance.LoadAlly(id);
		name.text = ScriptLocalization.Get(ally.Name);

		skill = GameSkillManager.Instance.LoadSkill(ally.SkillId[0]);
		desc.text = ScriptLocalization.Get(skill.Desc);
		// The pet and both buttons stay hidden until StartAnimation.
		petGroup.SetActive(false);

		okButton.gameObject.SetActive(false);
		closeButton.gameObject.SetActive(false);

        Show();

        BIUtility.Instance.ShareContent("outfit_page");
	}

	public override void PostClose()
	{
		if (pet != null)
        {
			PoolManager.Despawn(pet.transform);
			pet = null;
		}

		base.PostClose();
	}

	public void StartAnimation()
	{
		GameSoundManager.Instance.PlaySFX(soundName);

        petGroup.SetActive(true);

		// Spawned from ally.Info and reset under the anchor so it takes the anchor's position with
		// unit scale and no local rotation.
		pet = ((Transform) PoolManager.Spawn(ally.Info, Vector3.zero, Quaternion.identity)).gameObject;
		pet.transform.SetParent(petAnchor, false);
		pet.transform.position = petAnchor.position;
		pet.transform.localScale = Vector3.one;
		pet.transform.localRotation = Quaternion.identity;

		pet.GetComponent<CharacterAnimControll>().GetAllSkin();

		bool isTutorial = false;
		if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
		{
			isTutorial = GameMenuMain.Instance.LottoryView.IsInTutor();
		}
		else
		{
			isTutorial = GameMain.Instance.LottoryView.IsInTutor();
		}

        // During the lottery tutorial only the close button appears; otherwise only the OK button
        // does.
        okButton.gameObject.SetActive(!isTutorial);
        closeButton.gameObject.SetActive(isTutorial);
	}

	public override void Close()
	{
		base.Close();
        CitrusEventManager.instance.Raise(
            new ShareFinishedEvent(FacebookShareMode.GetCharacter));
	}

	public void Share()
	{

		// Share calls base.Close directly, so no ShareFinishedEvent is raised on this path.
		base.Close();
		NetworkHost.Instance.TryToShare(FacebookShareMode.GetCharacter, 0, id, string.Empty);
        BIUtility.Instance.ShareContent("share_outfits");
	}
}
