/*
 * Serializable sub-level setup: targets, limits and bonuses as arrays of count-and-type entries,
 * plus grid and dropping-set prefabs looked up by this object's name.
 */
using System;

using UnityEngine;
public class GameSubLevel : MonoBehaviourEx
{
    [System.Serializable]
    public class LevelTarget
    {
        public int Count;
        public int Id;
        public GameMain.TargetType Type = GameMain.TargetType.None;
    }
    [System.Serializable]
    public class LevelLimit
    {
        public int Count;
        public GameMain.LimitType Type = GameMain.LimitType.None;
    }
    [System.Serializable]
    public class LevelBonus
    {
        public int Count;
        public GameMain.SubLevelBonusType Type = GameMain.SubLevelBonusType.None;
    }
    public LevelTarget[] Targets;
    public LevelLimit[] Limits;
    public LevelBonus[] Bonus;
    /// <summary>
    /// Both properties load on every access from a path ending in the transform's name, so an
    /// object named L5 reads Level/Grids/L5 and Level/DroppingSet/L5.
    /// </summary>
    public GameObject Level { get { return GameAssetManager.LoadPrefab("Level/Grids/" + this.transform.name); } }
    public GameDroppingSet DroppingSet { get { return GameAssetManager.LoadPrefab("Level/DroppingSet/" + this.transform.name).GetComponent<GameDroppingSet>(); } }
}
