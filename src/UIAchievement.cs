/*
 * Achievement list panel. Refresh builds one entry for each achievement that has a next tier. The
 * tier index comes from user status and progress comes from a counter picked by InterfaceId.
 * Entries that are ready to collect are sorted first, then grid cells are filled, reusing existing
 * cells and creating more from cellPrefab. Show refreshes before displaying.
 * AchievementUpdateEvent refreshes only while Mask is active in the hierarchy, and
 * AchievementCloseEvent closes the panel. HaveCollectable applies the same readiness test and
 * returns at the first match.
 */
using PelviRio;
using System.Collections.Generic;
using UnityEngine;

public class UIAchievement : UIMoveAnimationView
{
    /// <summary>
    /// Snapshot of one achievement for a cell: its data, its progress count, and whether the next
    /// tier's target is met.
    /// </summary>
    public class AchievementComponent
    {
        public int nCurrentCount;
        public GameDataAchievement oAchievement;
        public bool bFinished;
        public AchievementComponent(GameDataAchievement achievement, int currentCount, bool finished)
        {
            nCurrentCount = currentCount;
            oAchievement = achievement;
            bFinished = finished;
        }
    }

    List<AchievementComponent> achievements = new List<AchievementComponent>();
    public GameObject grid;
    public GameObject cellPrefab;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Rebuilds the list before base.Show so the panel opens with current progress.
    /// </summary>
    public override void Show()
    {
        Refresh();
        base.Show();
    }

    public override void Close()
    {
        base.Close();
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<AchievementCloseEvent>(this.OnAchievementCloseEvent, false);
        CitrusEventManager.instance.AddListener<AchievementUpdateEvent>(this.OnAchievementUpdateEvent, false);
        CitrusEventManager.instance.AddListener<FireWorkEvent>(this.OnFireWorkEvent, false);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<AchievementCloseEvent>(this.OnAchievementCloseEvent);
        CitrusEventManager.instance.RemoveListener<AchievementUpdateEvent>(this.OnAchievementUpdateEvent);
        CitrusEventManager.instance.RemoveListener<FireWorkEvent>(this.OnFireWorkEvent);
    }

    private void OnFireWorkEvent(FireWorkEvent e)
    {
    }

    private void OnAchievementCloseEvent(AchievementCloseEvent e)
    {
        Close();
    }
    private void OnAchievementUpdateEvent(AchievementUpdateEvent e)
    {
        // While the panel is hidden, updates are ignored; Show refreshes anyway when it opens.
        if (Mask.activeInHierarchy == true)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        achievements.Clear();
        List<int> statusList = UserStatusManager.Instance.GetAchievements();
        // statusList is indexed by the dictionary key, so a key past the end of the list makes the
        // indexer throw.
        foreach (KeyValuePair<int, GameDataManager.IDataWrapper> pair in GameAchievementManager.Instance.AchievementDic)
        {
            int id = pair.Key;
            int statusIndex = statusList[id];
            GameDataAchievement achievement = GameAchievementManager.Instance.AchievementDic[id] as GameDataAchievement;
            // A negative Type keeps an achievement out of the list.
            if (achievement.Achievement.Type < 0)
            {
                continue;
            }
            int currentCount = GetCurrentCount(achievement.Achievement.InterfaceId);
            // statusIndex is the tier already claimed and StarLevel[statusIndex + 1] is the next
            // target. With status 2 and three StarLevel entries, 3 >= 3, so the achievement has no
            // next tier and is skipped.
            if (statusIndex + 1 >= achievement.Achievement.StarLevel.Count) continue;

            // Finished once progress reaches the next target, e.g. a count of 12 against a target
            // of 10.
            bool finished = currentCount >= achievement.Achievement.StarLevel[statusIndex + 1];
            achievements.Add(new AchievementComponent(achievement, currentCount, finished));
        }

        // Finished entries come first; within each group, entries are in ascending Priority.
        achievements.Sort((x, y) =>
        {
            if (x.bFinished && !y.bFinished)
            {
                return -1;
            }
            else if (!x.bFinished && y.bFinished)
            {
                return 1;
            }
            else
            {
                return x.oAchievement.Achievement.Priority.CompareTo(y.oAchievement.Achievement.Priority);
            }
        });
        // Includes inactive cells so that cells hidden by an earlier refresh are reused; cells
        // beyond the list are hidden after the loop.
        UIAchievementCell[] cells = grid.GetComponentsInChildren<UIAchievementCell>(true);
        for (int index = 0; index < achievements.Count; ++index)
        {
            UIAchievementCell cell = null;
            if (index < cells.Length)
            {
                cell = cells[index];
                cell.gameObject.SetActive(true);
            }
            else
            {
                GameObject go = GameObject.Instantiate(cellPrefab);
                // Passing false keeps the prefab's local position, rotation and scale under the
                // grid.
                go.transform.SetParent(grid.transform, false);
                cell = go.GetComponent<UIAchievementCell>();
            }
            cell.UpdateInformation(achievements[index]);
        }
        for (int index = achievements.Count; index < cells.Length; ++index)
        {
            cells[index].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps InterfaceId to a progress counter: 0 is the LevelDataSave star count, 1 is available
    /// allies, and 2 to 7 are user status counters. Any other id falls back to the same star count
    /// as 0.
    /// </summary>
    private static int GetCurrentCount(int id)
    {
        if (id == 0)
        {
            return UserDataManager.Instance.LevelDataSave.GetLevelStarCount(1, int.MaxValue);
        }
        if (id == 1)
        {
            return GameSkillManager.Instance.GetTotalAvailableAllies();
        }
        if (id == 2)
        {
            return UserStatusManager.Instance.GetSendLife();
        }
        if (id == 3)
        {
            return UserStatusManager.Instance.GetReceiveLife();
        }

        if (id == 4)
        {
            return UserStatusManager.Instance.GetSendUnlock();
        }

        if (id == 5)
        {
            return UserStatusManager.Instance.GetAccumulateLogin();
        }

        if (id == 6)
        {
            return UserStatusManager.Instance.GetSkinUses();
        }

        if (id == 7)
        {
            return UserStatusManager.Instance.GetConsecutiveLogin();
        }

        return UserDataManager.Instance.LevelDataSave.GetLevelStarCount(1, int.MaxValue);
    }

    public static bool HaveCollectable()
    {
        List<int> statusList = UserStatusManager.Instance.GetAchievements();
        // Walks status indices rather than dictionary keys and skips ids with no data, so unlike
        // Refresh it never indexes past statusList.
        for (int id = 0; id < statusList.Count; ++id)
        {
            if (!GameAchievementManager.Instance.AchievementDic.ContainsKey(id))
            {
                continue;
            }
            int statusIndex = statusList[id];
            GameDataAchievement achievement = GameAchievementManager.Instance.AchievementDic[id] as GameDataAchievement;
            if (achievement.Achievement.Type < 0)
            {
                continue;
            }
            int currentCount = GetCurrentCount(achievement.Achievement.InterfaceId);
            if (statusIndex + 1 >= achievement.Achievement.StarLevel.Count) continue;

            // Returns at the first achievement whose next target is met.
            if(currentCount >= achievement.Achievement.StarLevel[statusIndex + 1])
            {
                return true;
            }
        }
        return false;
    }
}
