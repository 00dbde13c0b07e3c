/*
 * Shows or hides the top info panel in response to UITopInfoEvent raised through the event
 * manager. It subscribes in Awake and unsubscribes in OnDestroy. When a banner is present, the
 * panel is moved to a y of 100.
 */
using UnityEngine;
using PelviRio;

public class UIGameTopInfo : MonoBehaviour
{
    [SerializeField]
    private Animator InfoObj;

    public class UITopInfoEvent : CitrusGameEvent
    {
        public enum Type
        {
            /// <summary>
            /// None is -1 and the items run from 0 to 3. SkillBomb is pinned to 4, so the skills
            /// run from 4 to 8 and Count is 9.
            /// </summary>
            None = -1,
            ItemSingle, // 棒棒糖
            ItemH,      // 橫向炸彈
            ItemV,      // 縱向炸彈
            ItemAll,    // 彩球
            SkillBomb = 4,  // 轟炸機
            SkillCombo,     // Combo
            SkillShuffle,   // 打亂
            SkillPaint1,    // 塗色
            SkillPaint2,    // 塗色
            Count,
        }

        public Type InfoType;
        public bool Enabling;
        public string InfoText;
        public Sprite Icon;
        public string TitleText;

        /// <summary>
        /// Only the enabling flag is required; the type defaults to None and the rest to null.
        /// </summary>
        public UITopInfoEvent(bool e, Type t = Type.None, string text = null, Sprite icon = null, string title = null)
        {
            InfoType = t;
            Enabling = e;
            InfoText = text;
            Icon = icon;
            TitleText = title;
        }
    }

    public void OnInfoEvent(UITopInfoEvent e)
    {
        // The object is activated before bOn is set, because an inactive animator does not play.
        // Hiding only clears bOn and leaves the object active.
        if(e.Enabling)
        {
            InfoObj.gameObject.SetActive(true);

            InfoObj.SetBool("bOn", true);
        }
        else
        {
            InfoObj.SetBool("bOn", false);
        }
    }

	void Awake()
	{
		CitrusEventManager.instance.AddListener<UITopInfoEvent>(OnInfoEvent);

        if (GameLevelManager.Instance.HaveBanner)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100);
        }
    }

    void OnDestroy()
    {
        CitrusEventManager.instance.RemoveListener<UITopInfoEvent>(OnInfoEvent);
    }
}
