/*
 * Drives the challenge menu screen. It has a row of challenge-type buttons, a detail panel for the
 * chosen challenge with its quest rows, and a pet picker that fills up to three selection slots.
 * Awake wires every button and pet view, shows challenge 1 with quest type 1, then hides the pet
 * and quest panels, which GoToSelectPetView and GoToQuestView reopen. Picking a pet toggles its id
 * through TryToSelectPet, and RefreshSelectPets then redraws the slots in pick order. A type click
 * must pass the unlock-score check before RefreshTypeDetail rebuilds the quest grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using PelviRio;
using PelviRio.Extensions;
public class GameChallengeMain : MonoBehaviour {
    /// <summary>
    /// Upper bound on selectedPetIds; TryToSelectPet refuses any new id once this many are held.
    /// </summary>
    public const int CanSelectPetNum = 3;
    
    /// <summary>
    /// Filled by a scene search the first time Instance is read, and again whenever the cached
    /// reference compares equal to null.
    /// </summary>
    private static GameChallengeMain sSelf;
    public static GameChallengeMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = GameObject.FindObjectOfType(typeof(GameChallengeMain)) as GameChallengeMain;
            }
            return sSelf;
        }
    }

    public Transform typeBtnsGrid;
    public UICharacter boss;
    public Transform typeName;
    public Transform bossName;
    public Transform bossInfo;
    public Transform stepsLimit;
    public Transform typeEffect;
    public Transform leftChagllengeTime;
    public Transform selectedPetView;
    public Transform allPetsGrid;
    public Transform questView;
    public Transform questsGrid;

    /// <summary>
    /// Slot views filled from selectedPetIds by index; slots past the selection count are cleared
    /// with character -1.
    /// </summary>
    public List<UICharacter> selectedPets = new List<UICharacter>();
    /// <summary>
    /// Chosen pet ids in pick order; picking an id again removes it, so the list never holds
    /// duplicates.
    /// </summary>
    List<int> selectedPetIds = new List<int>();
    #region main
    public void GoToMainMenu()
    {
        UILoadLevelManager.LoadMainMenu();
    }
    public void GoToSelectPetView()
    {
        selectedPetView.gameObject.SetActive(true);
    }
    public void GoToQuestView()
    {
        questView.gameObject.SetActive(true);
    }
    public void GoToRankingView()
    {
    }
    void HiddenViews()
    {
        selectedPetView.gameObject.SetActive(false);
        questView.gameObject.SetActive(false);
    }
    void Awake()
    {
        for (int i = 0; i < typeBtnsGrid.childCount; i++)
        {
            var child = typeBtnsGrid.GetChild(i);
            Button btn = child.GetComponent<Button>();
            // Only the first two type buttons accept clicks; the rest stay in the grid but are
            // disabled.
            btn.enabled = i < 2;
        }
        for (int i = 0; i < allPetsGrid.childCount; i++)
        {
            var child = allPetsGrid.GetChild(i);
            UICharacter petView = child.GetComponent<UICharacter>();
            // Pet views are numbered from 1 by their grid order, so the third child shows pet 3.
            petView.SetCharacter(i + 1);
            petView.SetSelfButton(SelectPet);
        }
        for (int i = 0; i < selectedPets.Count; i++)
        {
            // Tapping a slot, filled or empty, only reopens the picker; it does not deselect the
            // pet.
            selectedPets[i].SetSelfButton(GoToSelectPetView);
        }
        RefreshTypeDetail(1);
        RefreshQuestView(1);
        // HiddenViews is private and called only here, so both overlay panels start hidden until a
        // Go method reopens them.
        HiddenViews();

    }
    void Update()
    {

    }
    #endregion

    #region typeView

    public void OnTypeClick(int id){
        // The challenge's Unlock value is compared with the player's challenge score: with Unlock
        // 300 and score 250, the popup asks to unlock level 300.
        int levelUnlock = GameChallengeManager.Instance.GetChallenge(id).Unlock;
        if (levelUnlock <= UserStatusManager.Instance.GetChallengeScore())
        {
            RefreshTypeDetail(id);
        }
        else
        {
            UIPopupPanel.Show("Please unlock level " + levelUnlock + ".");
        }
    }
    #endregion
    #region petView
    public void SelectPet(UIObject o, Button btn)
    {
        UICharacter pet = o as UICharacter;
        // The check picture is hidden and the slots redrawn only when the toggle succeeds; a
        // fourth new pick while three are held changes nothing.
        if (TryToSelectPet(pet.Id))
        {
            pet.ShowCheckPic(false);
            RefreshSelectPets();
        }
    }
    /// <summary>
    /// Returns true when the id was removed or added, and false only when the id is new and the
    /// list is already full.
    /// </summary>
    bool TryToSelectPet(int id){
        if (selectedPetIds.Contains(id))
        {
            selectedPetIds.Remove(id);
        } 
        else if (selectedPetIds.Count < CanSelectPetNum)
        {
            selectedPetIds.Add(id);
        }
        else
        {
            return false;
        }
        return true;
    }


    #endregion

    #region questView

 
    void RefreshTypeDetail(int id){
        // The challenge's PetId list decides how many quest rows appear, one per entry.
        GameDataChallenge challenge = GameChallengeManager.Instance.GetChallenge(id);
        typeName.SetText(challenge.Name);
        stepsLimit.SetText(challenge.Limit);
        typeEffect.SetText(challenge.Promote);
        for (int i = 0; i < challenge.PetId.Count; i++)
        {
            // Existing grid children are reused by index; when the challenge has more entries,
            // extra rows are loaded from the prefab.
            if (i < questsGrid.childCount)
            {
                Transform child = questsGrid.GetChild(i);
                UIChallengeQuest quest = child.GetComponent<UIChallengeQuest>();
                quest.SetChallengeQuest(challenge.PetId[i]);
                child.gameObject.SetActive(true);
            }
            else
            {
                //Load.
                UnityEngine.GameObject prefab = GameAssetManager.LoadUIGameObject("Menu/ChallengeQuest");
                UIChallengeQuest quest = prefab.GetComponent<UIChallengeQuest>();
                quest.SetChallengeQuest(challenge.PetId[i]);
                quest.transform.SetParent(questsGrid);
                // Scale is reset after parenting so new rows match the reused ones.
                quest.transform.localScale = Vector3.one;
            }
        }
        // Rows past the challenge's count are deactivated: with 5 children and 3 pet ids, children
        // 3 and 4 are hidden.
        for (int i = challenge.PetId.Count; i < questsGrid.childCount; i++)
        {
            questsGrid.GetChild(i).gameObject.SetActive(false);
        }
    }
    void RefreshSelectPets()
    {
        for (int i = 0; i < selectedPets.Count; i++)
        {
            if (i < selectedPetIds.Count)
            {
                selectedPets[i].SetCharacter(selectedPetIds[i]);
                // The promote percentage is looked up through the slot's Id after SetCharacter has
                // assigned it.
                selectedPets[i].SetBottomText("Promote score " + GameSkillManager.Instance.LoadAlly(selectedPets[i].Id).Promote + "%");
            }
            else
            {
                // -1 marks an empty slot.
                selectedPets[i].SetCharacter(-1);
                selectedPets[i].SetBottomText(string.Empty);// default
            }
        }
    }
    public void RefreshQuestView(int questType)
    {
        // Applies questType to every child in the grid, including rows hidden by
        // RefreshTypeDetail.
        for (int i = 0; i < questsGrid.childCount; i++)
        {
            Transform child = questsGrid.GetChild(i);
            UIChallengeQuest quest = child.GetComponent<UIChallengeQuest>();
            quest.ShowQuest(questType);
        }
    }
    #endregion

    #region start game

    public void StartChallengeGame()
    {
        UILoadLevelManager.LoadLevle(null);
    }
    #endregion
}
