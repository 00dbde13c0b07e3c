/*
 * Shows one reward: the image whose list index equals the GiftType value is activated, and the
 * amount is written as text. UpdateInformation turns an item id and count into a MyReward and then
 * calls Setup.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using DG.Tweening;

public class UIReward : MonoBehaviour
{
    public List<GameObject> images;
    public Text number;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Setup(MyReward reward, string extraText = "x")
    {
        for (int i = 0; i < images.Count; ++i)
        {
            // Relies on images being ordered by GiftType value; exactly one image is active when
            // the index falls inside the list.
            images[i].SetActive(i == (int)reward.type);
        }
        if (reward.type == GiftType.UnlimitedLive)
        {
            // Unlimited lives show as hours, so value 2 gives "2h"; other types get the prefix, so
            // 2 gives "x2".
            number.text = reward.value.ToString() + "h";
        }
        else
        {
            number.text = extraText + reward.value.ToString();
        }
    }

    public void UpdateInformation(int id, int count)
    {
        MyReward reward = new MyReward();

        reward.value = count;

        if (id == (int)eItemID.Gold)
        {
            reward.type = GiftType.Coins;
        }
        else if (id == 401)
        {
            // Item id 401 maps to Hammers. An unmatched id keeps MyReward's initial type, and
            // Setup is skipped only if that type is GiftType.error.
            reward.type = GiftType.Hammers;
        }
        else if (id == (int)eItemID.Stamina)
        {
            reward.type = GiftType.Lives;
        }
        else if (id == (int)eItemID.Limited)
        {
            reward.type = GiftType.UnlimitedLive;
        }


        if (reward.type != GiftType.error)
        {
            Setup(reward);
        }

    }
}
