/*
 * Fills the preview grid once, on Start, with one cell per lottery entry whose type is not "Paid",
 * and shows at most one entry of RewardType 5. Each cell is scaled by 1.25 and given its reward
 * and its index among the added cells. Its Button is added to buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILottoryPreview : UIMoveAnimationView {
    public GameObject cell;
    void Start() {
        int count = 0;
        bool flag = false;
        for(int i = 0; i < GameLottoryManager.Instance.LottoryDic.Count; ++i) {
            GameDataLottory data = GameLottoryManager.Instance.LottoryDic[i] as GameDataLottory;
            //not the free one
            if(data.LottoryType == "Paid") {
                continue;
            }
            //render only one skill reward
            if(data.RewardType == 5) {
                // flag marks that the first type-5 entry has been shown, so later ones are
                // skipped.
                if(flag) {
                    continue;
                }
                flag = true;
            }

            GameObject item = Instantiate(cell);
            item.transform.SetParent(gridRect, false);
            item.transform.localScale = Vector3.one * 1.25f;
            UIRewardItem reward = item.GetComponent<UIRewardItem>();

            if(data.RewardType == 5) {
                // Type-5 cells get content -1 and amount 1 instead of the entry's first reward.
                reward.UpdateInformation(-1, 1, count, data);
            }
            else {
                reward.UpdateInformation(data.RewardContent[0], data.RewardNumber[0], count, data);

            }
            buttons.Add(item.GetComponent<Button>());
            // count rises only for added cells, so skipped entries leave no gaps in the index.
            ++count;
        }
    }
}
