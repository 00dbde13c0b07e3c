/*
 * Popup that describes the reward tied to the player's most recently cleared level. Show opens the
 * view only when the map reward table has an entry for that level id; otherwise nothing is shown.
 * When the reward's first item is an ally piece, it shows the ally's name and splits that ally's
 * pieces into gained and missing text. Otherwise it lists each reward item with its count. Closing
 * raises MapRewardCollectEvent.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UIMapReward : UIMoveAnimationView
{
    public Text desc;

    public GameObject skinGroup;
    public Text gainText;
    public Text notGainText;
    public Text charName;

    public GameObject itemGroup;
    public Text itemText;
    private int levelId;
    private GameDataMapReward mapReward;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public override void Show()
    {
        levelId = UserStatusManager.Instance.GetClearedLevel();
        // Without an entry, base.Show is skipped, so no popup layer count is raised and the view
        // stays as it was.
        if (GameMapRewardManager.Instance.MapRewardDic.ContainsKey(levelId))
        {
            base.Show();

            mapReward = GameMapRewardManager.Instance.MapRewardDic[levelId] as GameDataMapReward;
            desc.text = mapReward.mapReward.Desc;

            bool shareIsAlly = false;
            // An empty Content list counts as not an ally reward, which leads to the item branch
            // with an empty description.
            if (mapReward.mapReward.Content.Count > 0)
            {
                // Only the first reward item decides which group is shown.
                shareIsAlly = (GameItemManager.Instance.GetItem(mapReward.mapReward.Content[0]).Type == (int)Item_SubType.ALLY_PIECE);
            }
            skinGroup.SetActive(shareIsAlly);
            itemGroup.SetActive(!shareIsAlly);
            if (shareIsAlly)
            {
                int charId = GameItemManager.Instance.GetItem(mapReward.mapReward.Content[0]).Value;
                GameDataCharacterAlly charData = GameSkillManager.Instance.LoadAlly(charId);
                charName.text = charData.Name;

                List<int> unLockPieceList = charData.PieceId;
                List<int> shareList = mapReward.mapReward.Content;
                string gainDesc = string.Empty;
                string notGainDesc = string.Empty;
                for (int i = 0; i < unLockPieceList.Count; i++)
                {
                    // A piece counts as gained if the player owns one or if this reward contains
                    // it. With pieces A, B, C, A owned and B in the reward, the gained text is "A
                    // B " and the missing text is "C ".
                    bool haveUnlockPiece = (UserItemManager.Instance.GetCount(unLockPieceList[i]) >= 1) || shareList.Contains(unLockPieceList[i]);
                    if (haveUnlockPiece == true)
                    {
                        gainDesc += GameItemManager.Instance.GetItem(unLockPieceList[i]).Desc + " ";
                    }
                    else
                    {
                        notGainDesc += GameItemManager.Instance.GetItem(unLockPieceList[i]).Desc + " ";
                    }
                }
                gainText.text = gainDesc;
                notGainText.text = notGainDesc;
            }
            else
            {
                string desc = string.Empty;
                for (int i = 0; i < mapReward.mapReward.Content.Count; ++i)
                {
                    // Count is read at the same index as Content, so both lists must have equal
                    // length, e.g. "Gem Count:3;".
                    desc += GameItemManager.Instance.GetItem(mapReward.mapReward.Content[i]).Desc + " Count:" + mapReward.mapReward.Count[i] + ";";
                }
                itemText.text = desc;
            }
        }
    }

    public override void Close()
    {
        base.Close();

        // The event is raised right after the close animation starts, not when it finishes.
        PelviRio.CitrusEventManager.instance.Raise(new MapRewardCollectEvent());
    }
}
