/*
 * Read-only view over one skill target row: a type code, an include-self flag, a value list and a
 * disabled-row list, plus two enums. SkillTargetType runs from Self = 0 to Drops = 5, so Count is
 * 6; SpeciallyTargerValue numbers its members 6 to 11.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataSkillTarget : GDEDataWrapper<GameDataEditor.GDESkillTargetData>
{
    #region Enum and Const

    public enum SkillTargetType
    {
        None = -1,
        Self = 0,
        Other,
        Pick,
        Upper,
        Scene,
        Drops,
        Count,
    }

    /// <summary>
    /// 具体收集类型的配置值
    /// </summary>
    public enum SpeciallyTargerValue
    {
        AllNormalButSelfColor = 6,  // 收集所有无色的目标(跳过自己的颜色)
        Specially = 7,              // 特殊的收集， 把指定的颜色或无色都变换为特殊糖果
        LevelTarget = 8,            // 收集目标队列中的顶部目标颜色
        Debuff = 9,                 // 收集屏幕Debuff对象
        GainSkill = 10,             // 收集屏幕精灵对象
        Max = 11,                   // 只是一个临界标记
    }

    #endregion

    #region Properties

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int Type
    {
        get
        {
            return mGDEData.type;
        }
    }

    public bool IncludeSelf
    {
        get
        {
            // include_self is already a bool in the row, so nothing is converted.
            return mGDEData.include_self;
        }
    }

    public List<int> Values
    {
        get
        {
            // Values and DisableRows return the row's lists as read.
            return mGDEData.value;
        }
    }

    public List<int> DisableRows
    {
        get
        {
            return mGDEData.disable_row;
        }
    }

    #endregion
}
