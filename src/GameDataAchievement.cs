/*
 * Wraps an achievement row and, each time a row is set, copies its fields into an
 * AchievementInformation object that callers read through Achievement, while Id reads the stored
 * row directly.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class GameDataAchievement : GDEDataWrapper<GDEAchievementData>
{
    public class AchievementInformation
    {
        public int Id;
        public string Name;
        public List<int> StarLevel;
        public List<int> DiamondLevel;
        public string Desc;
        public int Priority;
        public int Type;
        public int Icon;
        public int InterfaceId;
        public List<int> RewardType;

        public AchievementInformation(GDEAchievementData data)
        {
            Id = data.id;
            Name = data.name;
            StarLevel = data.star_level;
            DiamondLevel = data.diamond_level;
            Desc = data.desc;
            Priority = data.priority;
            Type = data.type;
            RewardType = data.reward_type;
            InterfaceId = data.interface_id;
            Icon = data.icon;
        }
    }

    private AchievementInformation mAchievement;

    public override void SetData(GDEAchievementData data)
    {
        base.SetData(data);
        // The object is rebuilt on every SetData call, so Achievement stays null until the first
        // call and afterwards matches the row set most recently.
        mAchievement = new AchievementInformation(data);
    }

    public AchievementInformation Achievement
    {
        get { return mAchievement; }
    }

    public override int Id
    {
        get { return mGDEData.id; }
    }
}
