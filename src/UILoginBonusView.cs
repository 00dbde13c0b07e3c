/*
 * Shows the login-bonus popup, and the Claim button closes it. Init writes the day count, turns on
 * each of the four fixed reward icons whose id appears in bonus, and labels the grid texts with
 * the counts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UILoginBonusView : UIMoveAnimationView {
    [SerializeField]
    private Text EntryText;
    [SerializeField]
    private GridLayoutGroup GiftImages;
    [SerializeField]
    private Button Claim;

    public List<GameObject> items;

    void Start() {
        Claim.onClick.AddListener(delegate
        {
            Close();
        });
    }

    void Update() {

    }

    public void Init(int[] bonus, int[] count, int day) {
        EntryText.text = "You got a gift for logged in <color=#fe69d6><size=60>"
            + day.ToString() + "</size></color> days";

        int[] bonusList = new int[] {
            1, 401, 4, 1001
        };
        // items[i] pairs with bonusList[i], so items needs at least four entries in that order.
        for(int i = 0; i < 4; ++i) {
            int key = bonusList[i];
            bool showFlag = false;
            for(int j = 0; j < bonus.Length; ++j) {
                if(bonus[j] == key) {
                    showFlag = true;
                    break;
                }
            }
            items[i].SetActive(showFlag);
        }

        Text[] texts = GiftImages.GetComponentsInChildren<Text>();
        // Labels follow the order of count and the child order of the texts, so bonus must be at
        // least as long as count. A reward equal to the fourth listed id gets an "h" suffix, so a
        // count of 2 shows "x2h".
        for(int i = 0; i < count.Length; ++i) {
            if(bonus[i] == bonusList[3]) {
                texts[i].text = "x" + count[i].ToString() + "h";
            }
            else {
                texts[i].text = "x" + count[i].ToString();
            }
        }
    }
}
