/*
 * Quest detail panel. It starts on the first quest in GameQuestMain and shows the bonus and one
 * item view per required source. Submit and give-up act on whichever quest was set last.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIQuestDetail : MonoBehaviour {

    [SerializeField]
    private GridLayoutGroup Items;

    [SerializeField]
    private UIItem ItemPrefeb;

    [SerializeField]
    private Button Submit;

    public Button GiveUp;

    [SerializeField]
    private Transform Coins;

    private Quest mCurrentQuest;

    private void Start()
    {
        Set(GameQuestMain.Instance.Quests[0]);
        Submit.onClick.AddListener(() => 
        {
            GameQuestMain.Instance.SubmitQuest(mCurrentQuest);
        });

        GiveUp.onClick.AddListener(()=> 
        {
            GameQuestMain.Instance.GiveUpQuest(mCurrentQuest);
        });
    }

    private void Update()
    {

    }

    public void Set( Quest q)
    {
        mCurrentQuest = q;

        UIUtility.SetText(Coins, q.Bonus.ToString());

        //清除之前的内容
        while (Items.transform.childCount > 0)
        {
            // DestroyImmediate is needed here, because a deferred Destroy would leave childCount
            // unchanged and the loop would never end.
            DestroyImmediate(Items.transform.GetChild(0).gameObject);
        }

        // Source and SourceCount are read at the same index, so SourceCount must be at least as
        // long as Source.
        for (int i = 0; i < q.Source.Count; ++i)
        {
            int id = q.Source[i];
            UIItem item = Instantiate(ItemPrefeb);
            item.transform.SetParent(Items.transform, false);
            item.SetItem(id, q.SourceCount[i], true);
        }
    }

}
