/*
 * Pet screen controller: Start binds one character slot to each ally key in order, hides pets
 * whose pieces are incomplete and shows the first slot. Choosing a pet shows its skill once all
 * pieces are owned; otherwise it shows the piece grid, with owned pieces drawn and the rest drawn
 * as item -1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePetMain : MonoBehaviourEx
{
	private static GamePetMain sSelf = null;
	public static GamePetMain Instance
	{
		get
		{
			if (sSelf == null)
			{
				sSelf = FindObjectOfType<GamePetMain>();
			}
			return sSelf;
        }
	}

    public Transform petMainView;
    public Transform petPieceView;

    public List<Image> petPieces = new List<Image>();

    public Image petImg;
    public UISkill petSkill;
    public Transform petDetail;
    public List<UICharacter> pets = new List<UICharacter>();

    private void Start()
    {
        var list = GameSkillManager.Instance.Allies.Keys;
       
        // Slots are filled by position, so pets must hold at least as many entries as there are
        // ally keys.
        int count = 0;
        foreach(int id in list)
        {
            pets[count].SetCharacter(id, true);
            pets[count].SetSelfButton(ShowPetPieces);
            count++;
        }
        CheckUnlockPet();
        // Runs after CheckUnlockPet, so the first slot's details are shown even when that pet is
        // hidden.
        ShowPetPieces(pets[0].Id);
    }

    
	// Update is called once per frame
	void Update ()
    {

	}

    public void GotoMainMenu()
    {
        UILoadLevelManager.LoadMainMenu(true, null);
    }

    public void ShowPetPieces(int petId)
    {
        var data = GameSkillManager.Instance.LoadAlly(petId);

        if(UserItemManager.Instance.HasAllAllyPieces(petId))
        {
            petMainView.gameObject.SetActive(true);
            petPieceView.gameObject.SetActive(false);
            // Only the ally's first skill is shown.
            petSkill.SetSkill(data.SkillId[0]);
            petSkill.ShowDetail(null);
        }
        else
        {
            petMainView.gameObject.SetActive(false);
            petPieceView.gameObject.SetActive(true);
            // Slot i maps to piece index i and to PieceId[i].
            for (int i = 0; i < petPieces.Count; i++)
            {
                if(UserItemManager.Instance.HasAllyPiece(petId, i))
                {
                    var item = GameItemManager.Instance.GetItem(data.PieceId[i]);
                    petPieces[i].sprite = UIUtilityManager.GetItemImage(item.Id);
                }
                else
                {
                    petPieces[i].sprite = UIUtilityManager.GetItemImage(-1);
                }
            }
            UIUtility.SetText(petDetail, "Please collect all pieces.");
        }
    }


    /// <summary>
    /// Both gem handlers only show popup text; UseAllGems reports the count currently held.
    /// </summary>
    public void UseGem(int id)
    {
        UIPopupPanel.Show("Use Gem " + id + " " + 1);
    }

    public void UseAllGems(int id)
    {
        UIPopupPanel.Show("Remove Gem " + id + " " + UserItemManager.Instance.GetCount(id));
    }

    public void CheckUnlockPet()
    {
        for(int i = 0; i < pets.Count; i++)
        {
            if (!UserItemManager.Instance.HasAllAllyPieces(pets[i].Id))
            {
                pets[i].HiddenPet();
            }
        }
    }
}
